/*
 * Hosts an FAQSenseAdaptor created in the constructor as the control's data context, so XAML
 * bindings resolve against it, and passes that adaptor's sense command on to outside callers
 * through CommandSense.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Knowledge;

namespace CSS_WPF
{
    public partial class UserControlFAQSense : UserControl
    {
        private FAQSenseAdaptor _adaptor;

        public UserControlFAQSense()
        {
            InitializeComponent();

            _adaptor = new FAQSenseAdaptor();
            DataContext = _adaptor;
        }

        public ICommand CommandSense
        {
            get { return _adaptor.CommandSense; }
        }
    }
}
