/*
 * Keyword search over the knowledge base. The Sense command passes the typed text to the engine's
 * FAQ search and replaces Results with a UIFAQEntry wrapper for each FAQ returned, in the engine's
 * order.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using KnowlegeLib;

namespace Knowledge
{
    /// <summary>
    /// One FAQ in a list of the screens.
    /// </summary>
    class UIFAQEntry
    {
        public UIFAQEntry(FAQEntry faq)
        {
            FAQEntry = faq;
        }

        public FAQEntry FAQEntry { get; private set; }
    }

    /// <summary>
    /// Finds the FAQs that fit a text, best first.
    /// </summary>
    class FAQSenseAdaptor
    {
        /// <summary>
        /// Kept as one instance so bindings see both the clear and the refill.
        /// </summary>
        private ObservableCollection<UIFAQEntry> _results = new ObservableCollection<UIFAQEntry>();
        private Common.Command<string> _CommandSense;

        public ObservableCollection<UIFAQEntry> Results
        {
            get { return _results; }
        }

        public ICommand CommandSense
        {
            get
            {
                if (_CommandSense == null)
                {
                    _CommandSense = new Common.Command<string>(Sense);
                }
                return _CommandSense;
            }
        }

        private void Sense(string text)
        {
            // Only the keyword is set; the other conditions keep their defaults.
            SearchCondition cond = new SearchConditionClass();
            cond.Keyword = text;
            IFAQEntryCollection coll = KnowledbgModal.Modal.Master.SearchFAQEntries(cond);
            // Cleared only after the search returns, so a search that throws leaves the old
            // results in place.
            _results.Clear();
            for (int i = 0; i < coll.ItemCount; i++)
            {
                _results.Add(new UIFAQEntry(coll[i]));
            }
        }
    }
}
