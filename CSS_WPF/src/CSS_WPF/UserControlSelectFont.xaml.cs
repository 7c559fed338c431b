/*
 * A font picker control that exposes Family, Size, Bold, Italic and Underline as dependency
 * properties, so a parent can bind to the chosen font. It also offers a fixed list of family names
 * through the static SystemFonts. The control is its own DataContext, so its XAML binds to these
 * same properties. Each CLR setter writes the dependency property and also raises PropertyChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CSS_WPF
{
    /// <summary>
    /// Interaction logic for UserControlSelectFont.xaml
    /// </summary>
    public partial class UserControlSelectFont : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// No metadata is given, so the defaults are the type defaults: false for the flags, 0 for
        /// Size and null for Family. Bindings set values through SetValue directly and skip the CLR
        /// setters, so PropertyChanged fires only when code assigns a property.
        /// </summary>
        public static readonly DependencyProperty UnderlineProperty = DependencyProperty.Register("Underline", typeof(Boolean), typeof(UserControlSelectFont));
        public static readonly DependencyProperty ItalicProperty = DependencyProperty.Register("Italic", typeof(Boolean), typeof(UserControlSelectFont));
        public static readonly DependencyProperty BoldProperty = DependencyProperty.Register("Bold", typeof(Boolean), typeof(UserControlSelectFont));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(Int32), typeof(UserControlSelectFont));
        public static readonly DependencyProperty FamilyProperty = DependencyProperty.Register("Family", typeof(String), typeof(UserControlSelectFont));

        /// <summary>
        /// Built on the first read of SystemFonts and reused for every later read and every
        /// instance.
        /// </summary>
        private static ArrayList _systemFonts = null;

        /// <summary>
        /// Returns a fixed list of six names, five in Chinese script followed by Arial; the list is
        /// not read from the fonts installed on the machine. It is returned as a writable IList, so
        /// an entry added by any caller is seen by all instances.
        /// </summary>
        public static IList SystemFonts
        {
            get
            {
                if (_systemFonts == null)
                {
                    _systemFonts = new ArrayList();
                    _systemFonts.Add("宋体");
                    _systemFonts.Add("仿宋");
                    _systemFonts.Add("黑体");
                    _systemFonts.Add("微软雅黑");
                    _systemFonts.Add("新宋体");
                    _systemFonts.Add("Arial");
                }
                return _systemFonts;
            }
        }

        public UserControlSelectFont()
        {
            InitializeComponent();
            // Pointing DataContext at the control lets the inner XAML bind to Family, Size and the
            // style flags without naming a source.
            this.DataContext = this;
        }

        public Boolean Underline
        {
            get { return (Boolean)GetValue(UnderlineProperty); }
            set
            {
                SetValue(UnderlineProperty, value);
                OnPropertyChanged("Underline");
            }
        }
        public Boolean Italic
        {
            get { return (Boolean)GetValue(ItalicProperty); }
            set
            {
                SetValue(ItalicProperty, value);
                OnPropertyChanged("Italic");
            }
        }
        public Boolean Bold
        {
            get { return (Boolean)GetValue(BoldProperty); }
            set
            {
                SetValue(BoldProperty, value);
                OnPropertyChanged("Bold");
            }
        }
        public Int32 Size
        {
            get { return (Int32)GetValue(SizeProperty); }
            set
            {
                SetValue(SizeProperty, value);
                OnPropertyChanged("Size");
            }
        }
        public String Family
        {
            get { return (String)GetValue(FamilyProperty); }
            set
            {
                SetValue(FamilyProperty, value);
                OnPropertyChanged("Family");
            }
        }

        /// <summary>
        /// Raises the event only when a handler is attached; the name must match the property's
        /// spelling for bindings to refresh.
        /// </summary>
        private void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
