/*
 * Import page for chat history and FAQs. The chat history group binds to one history adaptor, and
 * the FAQ import and export groups share one FAQ adaptor. Both adaptors are disposed when the page
 * unloads.
 */
using System.Windows;
using System.Windows.Controls;
using Knowledge;

namespace CSS_WPF
{
    /// <summary>
    /// ImportHistory.xaml 的交互逻辑
    /// </summary>
    public partial class ImportHistory : Page
    {
        ImportQQHistoryAdaptor _historyAdaptor;
        ImportExportFaq _faqAdaptor;

        public ImportHistory()
        {
            InitializeComponent();
            _historyAdaptor = new ImportQQHistoryAdaptor();
            _faqAdaptor = new ImportExportFaq();
            groupboxChatHistory.DataContext = _historyAdaptor;
            groupboxImportFaq.DataContext = _faqAdaptor;
            // Export uses the same adaptor as import, so both groups see one state.
            groupboxExportFaq.DataContext = _faqAdaptor;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            _historyAdaptor.Dispose();
            _faqAdaptor.Dispose();
        }
    }
}
