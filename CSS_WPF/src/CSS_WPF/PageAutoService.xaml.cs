/*
 * Code-behind for the auto-service page, which binds to the shared auto-service adaptor and
 * refreshes it when loaded. When the user picks a FAQ from a combo box in a reply, the page raises
 * that FAQ's affinity. It also opens a FAQ picker window laid over the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace CSS_WPF
{
    /// <summary>
    /// Interaction logic for PageAutoService.xaml
    /// </summary>
    public partial class PageAutoService : Page, IDisposable
    {
        public PageAutoService()
        {
            InitializeComponent();
            DataContext = Knowledge.KnowledbgModal.Modal.AutoServiceAdaptor;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs the adaptor's refresh command each time the page is loaded.
            Knowledge.KnowledbgModal.Modal.AutoServiceAdaptor.CommandRefresh.Execute(null);
        }

        /// <summary>
        /// 选中某个FAQ后，提高亲合度
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }
            Knowledge.AutoServiceItem asi = cb.DataContext as Knowledge.AutoServiceItem;
            if (asi != null)
            {
                int index = listboxAutoServiceItems.Items.IndexOf(asi);
                // The entry just above the combo box's entry supplies the question text; the first
                // entry has no such entry, so index 0 is skipped.
                if (index > 0)
                {
                    Knowledge.AutoServiceItem item = listboxAutoServiceItems.Items[index - 1] as Knowledge.AutoServiceItem;
                    // The selected item is used as the FAQ key, and a null result from LoadFaq
                    // leaves affinity unchanged.
                    KnowlegeLib.FAQEntry faq = Knowledge.KnowledbgModal.Modal.FaqManageModal.LoadFaq(cb.SelectedItem as string);
                    if (faq != null)
                    {
                        faq.IncreaseAffinity(item.Content);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Detaches the page from the shared adaptor.
            DataContext = null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Knowledge.AutoServiceItem asi = (sender as Button).DataContext as Knowledge.AutoServiceItem;
            if (asi == null)
            {
                return;
            }
            WindowSelectFAQ wSelFAQ = new WindowSelectFAQ();
            // 在指定位置显示FAQ
            wSelFAQ.WindowStartupLocation = WindowStartupLocation.Manual;
            wSelFAQ.Question = asi.Content;
            Window wMain = Utility.TryFindParent<Window>(this);
            GeneralTransform tfAnchor = this.TransformToAncestor(wMain);
            // Converts the page's top-left corner to window coordinates: a window at Left 100, Top
            // 50 with a page offset of (0, 40) places the picker at Left 108, Top 120.
            Point offset = tfAnchor.Transform(new Point());
			wSelFAQ.Owner = wMain;
            wSelFAQ.Width = ActualWidth;
            wSelFAQ.Height = ActualHeight;
            wSelFAQ.Top = wMain.Top + offset.Y + 30;
            wSelFAQ.Left = wMain.Left + offset.X + 8;
            // Shown modelessly, so the page stays usable while the picker is open.
            wSelFAQ.Show();
        }
    }
}
