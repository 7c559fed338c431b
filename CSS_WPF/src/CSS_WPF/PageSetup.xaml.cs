/*
 * Settings page with network, auto-service, misc and account tabs, whose selected tab follows the
 * main window's MainWindowStatus. The constructor subscribes to the main window's PropertyChanged.
 * Page_Loaded binds three tabs to sub-adaptors of SettingsAdaptor.Instance. Each status change
 * re-runs the tab selection, and Dispose must be called to detach the handler again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Knowledge;

namespace CSS_WPF
{
    /// <summary>
    /// PageSetup.xaml 的交互逻辑
    /// </summary>
    public partial class PageSetup : Page, IDisposable
    {
        SettingsAdaptor _adaptor;
        
        public PageSetup()
        {
            InitializeComponent();
            MainWindow wnd = App.Current.MainWindow as MainWindow;
            if (wnd != null)
            {
                // Only a MainWindow instance is subscribed; under any other main window type the
                // page never follows status changes.
                wnd.PropertyChanged += new PropertyChangedEventHandler(OnWindowStatusChanged);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The adaptor is fetched once and kept, so later Loaded events rebind the same
            // instance.
            if (_adaptor == null)
            {
                _adaptor = SettingsAdaptor.Instance;
            }
            tabitemNetwork.DataContext = _adaptor.NetworkAdaptor;
            tabitemAutoService.DataContext = _adaptor.AutoServiceAdaptor;
            tabitemMisc.DataContext = _adaptor.MiscAdaptor;
            // Applies a status that was already set before the constructor subscribed to changes.
            CheckShowItem();
        }

        private void buttonAddSerial_Click(object sender, RoutedEventArgs e)
        {
            // Opens the dialog modally, owned by the window hosting this page, so the handler
            // returns only after it closes.
            new WindowAddTrash { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        #region OnWindowStatusChanged
        void OnWindowStatusChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "MainWindowStatus":
                    this.CheckShowItem();
                    break;
            }
        }
        #endregion

        #region CheckShowItem
        void CheckShowItem()
        {
            MainWindow wnd = App.Current.MainWindow as MainWindow;
            if (wnd == null)
                return;
            // The import-chat-history and auto-service statuses leave the current tab unchanged,
            // as does any status not listed.
            switch (wnd.MainWindowStatus)
            {
                case MainWindowStatus.ShowSetupMisc:
                    tabControl.SelectedItem = tabitemMisc;
                    break;
                case MainWindowStatus.ShowImportChatHistory:
                case MainWindowStatus.ShowAutoService:
                    break;
                case MainWindowStatus.ShowSetupNetwork:
                    tabControl.SelectedItem = tabitemNetwork;
                    break;
                case MainWindowStatus.ShowSetupAutoService:
                    tabControl.SelectedItem = tabitemAutoService;
                    break;
                case MainWindowStatus.ShowSetupAccount:
                    tabControl.SelectedItem = tabitemAccount;
                    break;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            MainWindow wnd = App.Current.MainWindow as MainWindow;
            if (wnd != null)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in the constructor; without it the main window keeps calling
                // into this page.
                wnd.PropertyChanged -= new PropertyChangedEventHandler(OnWindowStatusChanged);
            }
        }

        #endregion
    }
}
