/*
 * Base class that raises PropertyChanged for a given property name and does nothing when no
 * handler is attached.
 */
using System.ComponentModel;

namespace Knowledge
{
    internal class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnProertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
