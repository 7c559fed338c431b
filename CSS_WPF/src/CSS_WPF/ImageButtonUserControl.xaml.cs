/*
 * A user control that exposes an image URI and a title as dependency properties for its XAML to
 * bind to. Both are null until set. Each CLR setter stores the value first and then raises
 * PropertyChanged with the property's name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace CSS_WPF
{
    public partial class ImageButtonUserControl : UserControl, INotifyPropertyChanged
    {
        public ImageButtonUserControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(Uri), typeof(ImageButtonUserControl));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ImageButtonUserControl));

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                // Bindings, styles and XAML set dependency properties without calling this setter,
                // so PropertyChanged is raised only when code assigns through this property.
                SetValue(TitleProperty, value);
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Title"));
                }
            }
        }

        public Uri ImageSource
        {
            get
            {
                return (Uri)GetValue(ImageSourceProperty);
            }
            set
            {
                // Same pattern as Title: the value is stored before the event, so handlers that
                // read ImageSource see the new URI.
                SetValue(ImageSourceProperty, value);
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ImageSource"));
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
