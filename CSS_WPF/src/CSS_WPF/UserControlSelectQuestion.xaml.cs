/*
 * A user control for picking or entering a question, with a SelectQuestionAdaptor as its
 * DataContext. An FAQEntry set on the control, by code or by a binding, reaches the adaptor
 * through the property-changed callback. Typing in textboxNewQuestion sends the text to the
 * adaptor's similar-question query. Pressing Return runs whatever command buttonAddQuestion holds,
 * and Dispose detaches the DataContext.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Common;
using Knowledge;
using KnowlegeLib;
using static Knowledge.KnowledbgModal;

namespace CSS_WPF
{
    public partial class UserControlSelectQuestion : UserControl, INotifyPropertyChanged, IDisposable
    {
        private SelectQuestionAdaptor _adaptor;

        public static readonly DependencyProperty FAQEntryProperty = DependencyProperty.Register("FAQEntry", typeof(KnowlegeLib.FAQEntry), typeof(UserControlSelectQuestion), new FrameworkPropertyMetadata(new PropertyChangedCallback(FAQEntryPropertyChangedCallback)));

        public FAQEntry FAQEntry
        {
            get
            {
                return (FAQEntry) GetValue(FAQEntryProperty);
            }

            set
            {
                SetValue(FAQEntryProperty, value);
                // The callback already runs on every value change. This extra event reaches only
                // PropertyChanged listeners, and only for assignments made through this setter.
                OnPropertyCanged("FAQEntry");
            }
        }

        public UserControlSelectQuestion()
        {
            InitializeComponent();
            _adaptor = new SelectQuestionAdaptor();
            DataContext = _adaptor;
        }

        private void textboxNewQuestion_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This runs on every text change, so the query gets each intermediate text. CanExecute
            // is asked with null, while Execute receives the text.
            if (_adaptor.CommandQuerySimilarQuestions.CanExecute(null))
            {
                _adaptor.CommandQuerySimilarQuestions.Execute(textboxNewQuestion.Text);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-creates the adaptor only when _adaptor is null; the constructor normally sets it.
            if (_adaptor == null)
            {
                _adaptor = new SelectQuestionAdaptor();
                DataContext = _adaptor;
            }
        }

        private static void FAQEntryPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserControlSelectQuestion question = d as UserControlSelectQuestion;
            if (question != null)
            {
                // If e.NewValue is null or not an FAQEntry, the adaptor receives null.
                question._adaptor.FAQEntry = e.NewValue as FAQEntry;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyCanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private void textboxNewQuestion_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (buttonAddQuestion.Command != null && buttonAddQuestion.Command.CanExecute(buttonAddQuestion.CommandParameter))
                {
                    buttonAddQuestion.Command.Execute(buttonAddQuestion.CommandParameter);
                }

                // Return is marked handled even when the command is missing or cannot run, so the
                // key event stops routing here either way.
                e.Handled = true;
            }
        }

        public void Dispose()
        {
            // Clearing DataContext detaches the bindings from the adaptor; the _adaptor field
            // itself is kept.
            DataContext = null;
        }
    }
}
