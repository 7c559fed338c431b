/*
 * Window with one dependency property, CurrentFAQ, which holds the FAQ whose questions are picked;
 * XAML bindings read and set it.
 */
using System.Windows;
using KnowlegeLib;

namespace CSS_WPF
{
    /// <summary>
    /// Picks the questions of the current FAQ.
    /// </summary>
    public partial class WindowSelectQuestions : Window
    {
        /// <summary>
        /// It is registered with no default metadata, so CurrentFAQ is null until something sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty CurrentFAQProperty = DependencyProperty.Register("CurrentFAQ", typeof(FAQEntry), typeof(WindowSelectQuestions));

        public WindowSelectQuestions()
        {
            InitializeComponent();
        }

        public FAQEntry CurrentFAQ
        {
            get { return (FAQEntry)GetValue(CurrentFAQProperty); }
            set { SetValue(CurrentFAQProperty, value); }
        }
    }
}
