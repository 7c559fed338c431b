/*
 * Holds the observable state of one export run: the file, the current phase, the item total, the
 * progress count and a finished flag. Each setter stores the value and then raises a change
 * notification named after the property, so bound views refresh on every assignment, even when the
 * value is unchanged.
 */
using System;
using KnowlegeLib;

namespace Knowledge
{
    class ExportFaqItem : NotifyPropertyChanged
    {
        private string _file;
        private string _phase;
        private int _totalItems;
        private int _progress;
        private bool _finished;

        public string File
        {
            get { return _file; }
            set
            {
                _file = value;
                // The string passed must match the property name exactly, or bindings to this
                // property will not refresh.
                OnProertyChanged("File");
            }
        }

        public string Phase
        {
            get { return _phase; }
            set
            {
                _phase = value;
                OnProertyChanged("Phase");
            }
        }

        public int TotalItems
        {
            get { return _totalItems; }
            set
            {
                _totalItems = value;
                OnProertyChanged("TotalItems");
            }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnProertyChanged("Progress");
            }
        }
        public bool Finished
        {
            get { return _finished; }
            set
            {
                _finished = value;
                OnProertyChanged("Finished");
            }
        }
    }
}
