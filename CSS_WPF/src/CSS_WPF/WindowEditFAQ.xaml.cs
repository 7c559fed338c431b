/*
 * Hosts an FAQ editor control and starts its adaptor either on a new entry or on editing an
 * existing one; both methods always return true.
 */
using System.Windows;
using System.Windows.Controls;
using KnowlegeLib;

namespace CSS_WPF
{
    /// <summary>
    /// Interaction logic for WindowEditFAQ.xaml
    /// </summary>
    public partial class WindowEditFAQ : Window
    {
        public WindowEditFAQ()
        {
            InitializeComponent();
        }

        public bool CreateNewFAQ( string question, string answer)
        {
            if (  answer == null )
            {
                answer = "该FAQ的回复";
            }

            // The adaptor takes the answer first and the question second.
            FAQEditorControl.Adaptor.NewFaq(answer, question);
            return true;
        }

        public bool EditFaq(FAQEntry faq)
        {
            FAQEditorControl.Adaptor.BeginEdit(faq);
            return true;
        }
    }
}
