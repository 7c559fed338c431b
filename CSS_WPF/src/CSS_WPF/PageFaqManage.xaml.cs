/*
 * Binds the FAQ management page to the Modal's shared FaqManageModal, so every page instance shows
 * the same data.
 */
using System.Windows.Controls;

namespace CSS_WPF
{
    /// <summary>
    /// PageFaqManage.xaml 的交互逻辑
    /// </summary>
    public partial class PageFaqManage : Page
    {
        public PageFaqManage()
        {
            InitializeComponent();
            DataContext = Knowledge.KnowledbgModal.Modal.FaqManageModal;
        }
    }
}
