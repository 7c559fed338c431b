/*
 * Hosts an editor for one FAQEntry whose state lives in a FAQEditorAdaptor that is also the
 * DataContext. Values bound to the FAQEntry dependency property reach the adaptor through the
 * change callback. The adaptor's IsEditing notifications make the control detach that binding when
 * editing starts and reattach it when editing ends, so outside updates cannot replace the entry
 * under edit. Further dependency properties expose Target and the enable flags, and a hyperlink
 * opens a question-selection window over Target.
 */
using Common;
using Knowledge;
using KnowlegeLib;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace CSS_WPF
{
    public partial class UserControlFAQEditor : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields

        private FAQEditorAdaptor _adaptor = null;
        /// <summary>
        /// Holds the FAQEntry binding while the adaptor is editing; it is null at every other time.
        /// </summary>
        private Binding _binding2FAQEntry;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Read-only: the instance is created once in the constructor and lives as long as the
        /// control.
        /// </summary>
        public FAQEditorAdaptor Adaptor
        {
            get { return _adaptor; }
        }

        #endregion Public Properties

        #region Callbacks
        /// <summary>
        /// Routes bound values into the adaptor. The CLR FAQEntry property reads and writes the
        /// adaptor and not the dependency property, so this callback is the only path from a
        /// binding to the editor. While editing, the binding is cleared and the property falls back
        /// to null, which must not replace the entry under edit.
        /// </summary>
        private static void PropertyChangedCallbackHandler(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var owner = (obj as UserControlFAQEditor);
            if (owner != null && !owner._adaptor.IsEditing)
            {
                owner._adaptor.FAQEntry = args.NewValue as FAQEntry;                                       
            }
        }
        #endregion Callbacks

        #region Constructor

        public UserControlFAQEditor()
        {
            // Sets the DataContext to the adaptor, so the XAML bindings resolve against the
            // adaptor and not against the control's own properties.
            InitializeComponent();

            _adaptor = new FAQEditorAdaptor();
            this.DataContext = _adaptor;
            // This subscription drives the binding suspend and restore in PropertyChangedHandler;
            // Dispose removes it.
            _adaptor.PropertyChanged += new PropertyChangedEventHandler(PropertyChangedHandler);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // With no entry there is nothing to pass to the window, so the click does nothing.
            if (FAQEntry == null) return;

            WindowSelectQuestions window = new WindowSelectQuestions();
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            Window owner = Utility.TryFindParent<Window>(this);
            // Gets the top-left corner of Target relative to the owning window. This throws if
            // Target is null or is not inside the owner's visual tree.
            GeneralTransform tf = this.Target.TransformToAncestor(owner);
            var pp = tf.Transform(new Point(0, 0));

            // Set the owner and position of the pop-up window 
            window.Owner = owner;
            window.CurrentFAQ = FAQEntry;
            window.Width = ((FrameworkElement)this.Target).ActualWidth;
            window.Height = ((FrameworkElement)this.Target).ActualHeight; 
            // Screen position is the owner's position plus Target's offset plus fixed amounts. For
            // example, owner.Top 100 and pp.Y 50 give Top 180, and owner.Left 200 and pp.X 10 give
            // Left 218.
            window.Top = owner.Top + pp.Y + 30;
            window.Left = owner.Left + pp.X + 8;

            // Show is modeless, so the editor stays usable while the window is open.
            window.Show();
        }

        #endregion Constructor

        #region Dependency Property

        public static DependencyProperty FAQEntryProperty =
            DependencyProperty.Register("FAQEntry",
                typeof(KnowlegeLib.FAQEntry), typeof(UserControlFAQEditor), 
                new FrameworkPropertyMetadata(PropertyChangedCallbackHandler));

        #endregion Dependency Property

        #region Public Properties

        /// <summary>
        /// The getter returns the adaptor's entry, not GetValue, so it can differ from the
        /// dependency property's stored value. The setter raises PropertyChanged but does not call
        /// SetValue.
        /// </summary>
        public FAQEntry FAQEntry
        {
            get { return _adaptor.FAQEntry; }
            set 
            { 
                _adaptor.FAQEntry = value; 
                OnProertyChanged("FAQEntry"); 
            }            
        }

        #endregion Public Properties

        #region new faq from main window
        public static DependencyProperty TargetProperty =
            DependencyProperty.Register("Target",
                typeof(UIElement), typeof(UserControlFAQEditor));

        public UIElement Target
        {
            get { return (UIElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public static DependencyProperty IsNewEnabledProperty =
            DependencyProperty.Register("IsNewEnabled",
                typeof(bool), typeof(UserControlFAQEditor),
                new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Bindings call SetValue directly and bypass this setter, so PropertyChanged is raised
        /// only when the CLR property is assigned in code.
        /// </summary>
        public bool IsNewEnabled 
        {
            get { return (bool)GetValue(IsNewEnabledProperty); }
            set
            {
                SetValue(IsNewEnabledProperty, value);
                OnProertyChanged("IsNewEnabled");
            }
        }


        public static DependencyProperty IsCreatingAndNewEnabledProperty =
            DependencyProperty.Register("IsCreatingAndNewEnabled",
                typeof(bool), typeof(UserControlFAQEditor),
                new FrameworkPropertyMetadata(true));

        public bool IsCreatingAndNewEnabled
        {
            get { return (bool)GetValue(IsCreatingAndNewEnabledProperty); }
            set
            {
                SetValue(IsCreatingAndNewEnabledProperty, value);
                OnProertyChanged("IsCreatingAndNewEnabled");
            }
        }

        public static DependencyProperty IsEditEnabledProperty =
           DependencyProperty.Register("IsEditEnabled",
               typeof(bool), typeof(UserControlFAQEditor),
               new FrameworkPropertyMetadata(true));

        public bool IsEditEnabled
        {
            get { return (bool)GetValue(IsEditEnabledProperty); }
            set
            {
                SetValue(IsEditEnabledProperty, value);
                OnProertyChanged("IsEditEnabled");
            }
        }

        #endregion #region new faq from main window

        #region Event Handler

        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
        }

        private void PropertyChangedHandler(object obj, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "IsEditing":

                    if (_adaptor.IsEditing                         
                       )
                    {
                        // Saves the binding before clearing it, because ClearBinding drops it and
                        // only this saved copy can bring it back.
                        _binding2FAQEntry = BindingOperations.GetBinding(this, FAQEntryProperty);
                        if (_binding2FAQEntry != null)
                        {
                            // If a valid binding exists, clear it
                            BindingOperations.ClearBinding(this, FAQEntryProperty);
                        }
                    }
                    else 
                    {
                        // If a binding was saved, restore it
                        if (_binding2FAQEntry != null)
                        {
                            // Reattaching pushes the source's current value through
                            // PropertyChangedCallbackHandler. IsEditing is false by now, so that
                            // value reaches the adaptor. The field is reset so a later false
                            // notification does not bind again.
                            SetBinding(FAQEntryProperty, _binding2FAQEntry);
                            _binding2FAQEntry = null;
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        #endregion Event Handler

        #region INotifyPropertyChanged support 

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local so a handler removed between the null check and the call
        /// cannot cause a null invocation.
        /// </summary>
        protected void OnProertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion INotifyPropertyChanged support 



        #region IDispose suporrt

        public void Dispose()
        {
            // Removes the handler added in the constructor, so the adaptor no longer holds a
            // reference back to this control.
            _adaptor.PropertyChanged -= PropertyChangedHandler;
            // Clearing the DataContext detaches the XAML bindings from the adaptor.
            DataContext = null;
        }

        #endregion IDispose suporrt

        private void textblockCheckSimilar_Click(object sender, RoutedEventArgs e)
        {
            // Runs the similarity command on the current title text, then opens the popup that
            // shows its results.
            userControlFAQSense.CommandSense.Execute(textboxTitle.Text);
            popupCheckSimilarFaq.IsOpen = true;
        }
    }
}
