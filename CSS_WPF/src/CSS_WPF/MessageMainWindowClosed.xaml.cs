/*
 * Shows a modal notice when the main window closes, displaying the application's current shortcut
 * key name read through ShortcutManager. The window binds to itself, so its XAML reads ShortcutKey
 * and DontShowAgain directly. The button records a suppression under
 * DontShowAgainMainWindowClosing when DontShowAgain is true, then closes with DialogResult true.
 * The hyperlink instead switches the main window to MainWindowStatus.ShowSetupMisc and closes
 * without setting a result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Common;
using Knowledge;

namespace CSS_WPF
{
    /// <summary>
    /// Interaction logic for MessageMainWindowClosed.xaml
    /// </summary>
    public partial class MessageMainWindowClosed : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Key that Button_Click passes to DontShowAgainManager when the user opts out of this
        /// message.
        /// </summary>
        public static readonly string DontShowAgainMainWindowClosing = "MainWindowClosing";
        private string _shortcutKey;
        private bool _dontShowAgain;
        public MessageMainWindowClosed()
        {
            InitializeComponent();
            // The manager is created only to read Name and is disposed at once. ShortcutKey is set
            // before DataContext, so the first binding pass already sees the loaded value.
            ShortcutManager sManager = new ShortcutManager();
            sManager.Load();
            ShortcutKey = sManager.Name;
            sManager.Dispose();
            this.DataContext = this;
        }

        public string ShortcutKey
        {
            get { return _shortcutKey; }
            set
            {
                _shortcutKey = value;
                FirePropertyChanged("ShortcutKey");
            }
        }

        public bool DontShowAgain
        {
            get { return _dontShowAgain; }
            set
            {
                _dontShowAgain = value;
                FirePropertyChanged("DontShowAgain");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        /// The status is changed only when the application's main window really is a MainWindow.
        /// Closing without setting DialogResult makes a ShowDialog caller get false.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = System.Windows.Application.Current.MainWindow as MainWindow;
            if (main != null)
            {
                main.MainWindowStatus = MainWindowStatus.ShowSetupMisc;
            }
            this.Close();
        }

        /// <summary>
        /// The suppression is stored only when DontShowAgain is true; otherwise closing has no
        /// lasting effect.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (DontShowAgain)
            {
                Common.DontShowAgainManager.Manager.SupressMessageg(MessageMainWindowClosed.DontShowAgainMainWindowClosing);
            }
            DialogResult = true;
            Close();
        }
    }
}
