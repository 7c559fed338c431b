/*
 * A popup window for choosing an FAQ that matches a question, with a FAQSenseAdaptor as its
 * DataContext. Changes to the query text box, and assignments to Question, run the adaptor's
 * CommandSense with the box's current text. Choosing an entry by button or by double-click raises
 * that entry's affinity for Question and then closes the window. Losing activation plays the
 * OnDecativated storyboard, and the window closes once it completes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Knowledge;
using System.Windows.Threading;
using KnowlegeLib;
using static Knowledge.KnowledbgModal;

namespace CSS_WPF
{
    public partial class WindowSelectFAQ : Window , INotifyPropertyChanged
    {

        private Knowledge.FAQSenseAdaptor _adaptor;

        public static readonly DependencyProperty QuestionProperty = DependencyProperty.Register("Question", typeof(string), typeof(WindowSelectFAQ));

        public string Question
        {
            get
            {
                return (string)GetValue(QuestionProperty);
            }

            set
            {
                SetValue(QuestionProperty, value);
                FirePropertyChanged("Question");

                // This passes textboxQueryFaq.Text, not the value just assigned, so the search
                // uses whatever the box holds at that moment.
                _adaptor.CommandSense.Execute(textboxQueryFaq.Text);
            }
        }

        public WindowSelectFAQ()
        {
            InitializeComponent();
            _adaptor = new FAQSenseAdaptor();
            DataContext = _adaptor;
        }

        private void DeactivatedAnimationCompleted( object sender , EventArgs e)
        {
            Storyboard deactivated = FindResource("OnDecativated") as Storyboard;
            if (deactivated != null)
            {
                // Unsubscribing stops the storyboard resource from calling this handler again on
                // later runs.
                deactivated.Completed -= new EventHandler(DeactivatedAnimationCompleted);
            }

            Close();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            Storyboard deactivated = FindResource("OnDecativated") as Storyboard;
            if (deactivated != null)
            {
                // The handler is attached before the storyboard starts, so its Completed event is
                // caught.
                deactivated.Completed += new EventHandler(DeactivatedAnimationCompleted);
                BeginStoryboard(deactivated);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void FirePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private void textboxQueryFaq_TextChanged(object sender, TextChangedEventArgs e)
        {
            _adaptor.CommandSense.Execute(textboxQueryFaq.Text);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            UIFAQEntry selecedFaq = listboxFAQs.SelectedItem as UIFAQEntry;

            if (selecedFaq != null)
            {
                // With no selection nothing is recorded, but the window still closes.
                selecedFaq.FAQEntry.IncreaseAffinity( Question ) ;
            }

            Close();
        }

        private void listboxFAQs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            UIFAQEntry selecedFaq = listboxFAQs.SelectedItem as UIFAQEntry;

            if (selecedFaq != null)
            {
                selecedFaq.FAQEntry.IncreaseAffinity(Question);
            }

            Close();
        }
    }
}
