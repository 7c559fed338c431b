/*
 * Model of the auto service page. Refresh copies the engine's conversations into Threads as
 * wrappers, and choosing one in SelectedThread exposes its Items through AutoServiceItems.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;
using KnowlegeLib;

namespace Knowledge
{
    /// <summary>
    /// The auto service page's model: the engine's conversations and the items of the selected one.
    /// </summary>
    class AutoServiceAdaptor : NotifyPropertyChanged
    {
        /// <summary>
        /// One collection for the object's lifetime; Refresh clears and refills it so bindings stay
        /// attached.
        /// </summary>
        private ObservableCollection<AutoServiceThread> _threads = new ObservableCollection<AutoServiceThread>();
        private AutoServiceThread _selectedThread;
        private Common.Command _CommandRefresh;

        public ObservableCollection<AutoServiceThread> Threads
        {
            get { return _threads; }
        }

        public AutoServiceThread SelectedThread
        {
            get { return _selectedThread; }
            set
            {
                _selectedThread = value;
                OnProertyChanged("SelectedThread");
                // AutoServiceItems is derived from the selection, so its change is announced
                // together with the selection's.
                OnProertyChanged("AutoServiceItems");
            }
        }

        public ArrayList AutoServiceItems
        {
            // Null while nothing is selected, which is the case after every refresh.
            get { return _selectedThread == null ? null : _selectedThread.Items; }
        }

        public ICommand CommandRefresh
        {
            get
            {
                if (_CommandRefresh == null)
                {
                    _CommandRefresh = new Common.Command(Refresh);
                }
                return _CommandRefresh;
            }
        }

        /// <summary>
        /// Reads the engine's collection by index from 0 to ItemCount - 1; with no conversations,
        /// Threads ends up empty.
        /// </summary>
        private void Refresh()
        {
            IAutoServiceThreadCollection threads = KnowledbgModal.Modal.Master.AutoServiceThreads;
            _threads.Clear();
            for (int i = 0; i < threads.ItemCount; i++)
            {
                _threads.Add(new AutoServiceThread(threads[i]));
            }
            // The old wrappers are gone, so the selection is cleared rather than left pointing at
            // one of them.
            SelectedThread = null;
        }
    }
}
