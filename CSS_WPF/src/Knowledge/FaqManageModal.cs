/*
 * View model for searching, creating and disabling FAQ entries through the shared KnowledgeMaster.
 * It also shows the total FAQ count and whether creating an FAQ is advised. Both values are kept
 * in step with the master through the import, new-FAQ and FAQ-changed events of
 * KnowledbgModal.Modal. If advising is on at construction, a timer also re-reads the flag every
 * five minutes. Search results sit in an observable collection that views bind to and the commands
 * act on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using KnowlegeLib;
using Common;
using static Knowledge.KnowledbgModal;
using System.Windows.Input;
using CSS_WPF;
using System.Timers;

namespace Knowledge
{
    // 主要是用来管理创建FAQ提示的模型
    class FaqManageModal : NotifyPropertyChanged
    {
        KnowledgeMaster _master;

        FAQEntry _currentEntry = new FAQEntryClass();
        FAQEntry _editingEntry;
        bool _isEditing;
        bool _isNewEntry;
        ObservableCollection<FAQEntry> _listSearchResult = new ObservableCollection<FAQEntry>();
        bool _adviseCreatingFaq;
        int _totalFaqCount;

        Command<String> _CommandSearchFAQ;
        Command<FAQEntry> _CommandRemoveFaq;
        Command _CommandSuppressAdvertiseTemporary;
        
        public FaqManageModal()
        {
            _master = KnowledbgModal.Modal.Master;
            Modal.FaqImportedEvent += OnFaqImportedHandler;
            Modal.NewFAQEvent += this.OnNewFaqHandler;
            // A changed FAQ only refreshes the count and the advise flag; the search results are
            // left as they are.
            Modal.FaqChangedEvent += faq => OnFaqImportedHandler();
            AdviseCreatingFaq = _master.AdviseCreatingFaq;
            // The timer exists only when advising is on at construction; otherwise the flag is
            // refreshed only by the knowledge events.
            if (AdviseCreatingFaq)
            {
                Timer timer = new Timer();
                timer.Interval =  5 * 60 * 1000; // read the flag every 5 minutes
                timer.Elapsed += TimerEvent;
                timer.Start();
            }
            TotalFaqCount = _master.FaqCount;
        }

        public FAQEntry LoadFaq(String subject)
        {
            return KnowledbgModal.Modal.Master.get_FAQ(subject);
        }

        public void SearchFaq(String keyword)
        {
            SearchCondition cond = new SearchConditionClass();
            cond.Keyword = keyword;
            IFAQEntryCollection coll = _master.SearchFAQEntries(cond);
            // The collection is replaced rather than refilled, so the setter raises SearchResult
            // and bound views switch to the new list.
            this.SearchResult = Utility.KnowlegeCollectionToList(coll);
        }

        // new faq
        public void NewFaq(String answer, String question)
        {
            // Shows the edit dialog modally over the main window, so this call returns only after
            // the dialog closes.
            WindowEditFAQ wnd = new WindowEditFAQ();
            wnd.Owner = App.Current.MainWindow;
            wnd.CreateNewFAQ(question, answer);
            wnd.ShowDialog();
        }

        void RemoveFaq(FAQEntry faq)
        {
            if (faq == null)
            {
                return;
            }
            // The entry is taken out of the visible results, then marked disabled and passed to
            // UpdateFAQ rather than deleted.
            this.SearchResult.Remove(faq);
            faq.Status = FAQStatus.FAQStatusDisabled;
            _master.UpdateFAQ(faq);
        }

        void TimerEvent(Object obj, ElapsedEventArgs arg)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the flag is set
            // through the UI dispatcher, where bound property changes belong.
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AdviseCreatingFaq = _master.AdviseCreatingFaq;
                }));
        }

        public ObservableCollection<FAQEntry> SearchResult
        {
            get { return _listSearchResult; }
            private set { _listSearchResult = value; OnProertyChanged("SearchResult"); }
        }

        public bool AdviseCreatingFaq
        {
            get { return _adviseCreatingFaq; }
            set
            {
                _adviseCreatingFaq = value;
                OnProertyChanged("AdviseCreatingFaq");
            }
        }

        void SuppressAdvertising()
        {
            // Hides the advice only locally; the next event or timer tick reads the master's flag
            // again and can turn it back on.
            this.AdviseCreatingFaq = false;
        }

        public int TotalFaqCount
        {
            get { return _totalFaqCount; }
            set
            {
                _totalFaqCount = value;
                OnProertyChanged("TotalFaqCount");
            }
        }

        #region Commands
        public ICommand CommandSearchFaq
        {
            get
            {
                if (_CommandSearchFAQ == null)
                {
                    _CommandSearchFAQ = new Command<String>(SearchFaq, () => { return true; });
                }
                return _CommandSearchFAQ;
            }
        }

        public ICommand CommandRemoveFaq
        {
            get
            {
                if (_CommandRemoveFaq == null)
                {
                    _CommandRemoveFaq = new Command<FAQEntry>(this.RemoveFaq);
                }
                return _CommandRemoveFaq;
            }
        }

        public ICommand CommandSuppressAdvertising
        {
            get
            {
                if (_CommandSuppressAdvertiseTemporary == null)
                {
                    _CommandSuppressAdvertiseTemporary = new Command(this.SuppressAdvertising);
                }
                return _CommandSuppressAdvertiseTemporary;
            }
        }
        #endregion commands

        void OnFaqImportedHandler()
        {
            this.TotalFaqCount = _master.FaqCount;
            this.AdviseCreatingFaq = _master.AdviseCreatingFaq;
        }

        void OnNewFaqHandler(FAQEntry faq)
        {
            this.TotalFaqCount = _master.FaqCount;
            this.AdviseCreatingFaq = _master.AdviseCreatingFaq;
            // The new entry is appended to whichever result list is current, whether or not it
            // matches the last keyword.
            _listSearchResult.Add(faq);
        }
    }
}
