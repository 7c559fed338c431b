/*
 * Holds font settings for message text: size, family, and italic, bold and underline flags. Each
 * setter stores the value and raises PropertyChanged with the property name, so bound views
 * refresh. It derives from DependencyObject, but the values are kept in plain fields rather than
 * dependency properties.
 */
using System.Windows;
using System.ComponentModel;

namespace Knowledge
{
    class MessageFont : DependencyObject, INotifyPropertyChanged
    {
        private double _fontSize;
        private bool _italic;
        private bool _bold;
        private bool _underline;
        private string _fontFamily;
        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
                OnProertyChanged("FontSize");
            }
        }
        public bool Italic
        {
            get
            {
                return _italic;
            }
            set
            {
                _italic = value;
                OnProertyChanged("Italic");
            }
        }
        public bool Bold
        {
            get
            {
                return _bold;
            }
            set
            {
                _bold = value;
                OnProertyChanged("Bold");
            }
        }
        public bool Underline
        {
            get
            {
                return _underline;
            }
            set
            {
                _underline = value;
                OnProertyChanged("Underline");
            }
        }

        public string FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
                OnProertyChanged("FontFamily");
            }
        }

        /// <summary>
        /// Checks for subscribers before invoking the event. It is called by every setter, even
        /// when the new value equals the old one, so listeners may get notifications where nothing
        /// changed.
        /// </summary>
        private void OnProertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
