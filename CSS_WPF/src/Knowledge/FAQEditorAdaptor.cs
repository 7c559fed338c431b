/*
 * A view model for an FAQ editor that holds the entry being shown, IsNew and IsEditing flags, and
 * commands that move between viewing and editing. BeginEdit and the NewFaq methods enter edit
 * mode. SaveChanges writes through the knowledge master taken from Modal.Master and raises the
 * matching Modal event, while CancelChanges restores a snapshot kept in _editingEntry; both end in
 * SwitchReadOnlyMode. Every property setter raises PropertyChanged, and the instance listens to
 * its own event to query its commands' CanExecute.
 */
using System.ComponentModel;
using KnowlegeLib;
using static Knowledge.KnowledbgModal;
using System.Windows;
using System.Windows.Input;

namespace Knowledge
{
    public partial class FAQEditorAdaptor : DependencyObject , INotifyPropertyChanged
    {
        private KnowledgeMaster _master;
        /// <summary>
        /// Snapshot of the subject and answer taken by BeginEdit; it is a separate object, not the
        /// entry being edited.
        /// </summary>
        private FAQEntry _editingEntry;

        public FAQEditorAdaptor()
        {
            _master = Modal.Master;
            // Subscribing to its own event routes every property notification into
            // OnProertyChangedHandler.
            PropertyChanged += OnProertyChangedHandler;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The callback raises PropertyChanged on every value change, including changes made by
        /// bindings. A change through the FAQEntry setter therefore notifies twice.
        /// </summary>
        public static DependencyProperty FAQEntryProperty = DependencyProperty.Register("FAQEntry", typeof(FAQEntry), typeof(FAQEditorAdaptor), new FrameworkPropertyMetadata(new PropertyChangedCallback(PropertyChangedCallbackHandler)));
        /// <summary>
        /// Registered under the name IsEditing, which is the name the handler switches on.
        /// </summary>
        public static DependencyProperty IsEditingPropety = DependencyProperty.Register("IsEditing", typeof(bool), typeof(FAQEditorAdaptor));
        public static DependencyProperty IsNewProperty = DependencyProperty.Register("IsNew", typeof(bool), typeof(FAQEditorAdaptor));
        public static DependencyProperty IsChangedProperty = DependencyProperty.Register("IsChanged", typeof(bool), typeof(FAQEditorAdaptor));

        private static void PropertyChangedCallbackHandler(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FAQEditorAdaptor adaptor = obj as FAQEditorAdaptor;
            if (adaptor != null)
            {
                adaptor.OnProertyChanged(args.Property.Name);
            }
        }

        private void OnProertyChangedHandler(object o, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "FAQEntry":
                    // Only CanExecute is called, and its result is not used. Reading each command
                    // property also creates that command on first use.
                    CommandBeginEdit.CanExecute(null);
                    break;

                case "IsEditing":
                    CommandNewEntry.CanExecute(null);
                    CommandSaveChanges.CanExecute(null);
                    CommandCancelChanges.CanExecute(null);
                    CommandBeginEdit.CanExecute(null);
                    CommandSaveAndCreateAnother.CanExecute(null);
                    break;
            }
        }

        public FAQEntry FAQEntry
        {
            get
            {
                return (FAQEntry)GetValue(FAQEntryProperty);
            }

            set
            {
                // SetValue runs the callback only when the value differs, but the next call
                // notifies even when the same entry is set again.
                SetValue(FAQEntryProperty, value);
                OnProertyChanged("FAQEntry");
            }
        }

        public bool IsNew
        {
            get
            {
                return (bool)GetValue(IsNewProperty);
            }

            set
            {
                SetValue(IsNewProperty, value);
                OnProertyChanged("IsNew");
            }
        }

        public bool IsEditing
        {
            get
            {
                return (bool)GetValue(IsEditingPropety);
            }

            set
            {
                SetValue(IsEditingPropety, value);
                OnProertyChanged("IsEditing");
            }
        }

        protected void OnProertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        
        /// <summary>
        /// Backing fields for the commands; each is built on the first read of its property and
        /// reused after that.
        /// </summary>
        Common.Command _CommandNewEntry;
        Common.Command _CommandSaveChanges;
        Common.Command _CommandSaveAncCreateAnother;
        Common.Command _CommandCancelChange;
        Common.Command<FAQEntry> _CommandBeginEdit;
        Common.Command<FAQEntry> _CommandNewFaqFromExisting;

        
        public ICommand CommandNewEntry
        {
            get
            {
                if (_CommandNewEntry == null)
                {
                    _CommandNewEntry = new Common.Command(NewFaq, CanNewEntry);
                }

                return _CommandNewEntry;
            }
        }

        public ICommand CommandSaveChanges
        {
            get
            {
                if (_CommandSaveChanges == null)
                {
                    _CommandSaveChanges = new Common.Command(SaveChanges, CanSaveChanges);
                }
                return _CommandSaveChanges;
            }
        }

        public ICommand CommandCancelChanges
        {
            get
            {
                if (_CommandCancelChange == null)
                {
                    _CommandCancelChange = new Common.Command(CancelChanges, CanCancelChanges);
                }

                return _CommandCancelChange;
            }
        }

        public ICommand CommandBeginEdit
        {
            get
            {
                if (_CommandBeginEdit == null)
                {
                    _CommandBeginEdit = new Common.Command<FAQEntry>(BeginEdit, CanBeginEdit);
                }

                return _CommandBeginEdit;
            }
        }

        public ICommand CommandSaveAndCreateAnother
        {
            get
            {
                if (_CommandSaveAncCreateAnother == null)
                {
                    // Enabled exactly while an edit is in progress, the same rule as saving.
                    _CommandSaveAncCreateAnother = new Common.Command(SaveChangesAndCreateAnother,
                        () =>
                        {
                            return IsEditing;
                        });
                }

                return _CommandSaveAncCreateAnother;
            }
        }

        public ICommand CommandCreateFromExisting
        {
            get
            {
                if (_CommandNewFaqFromExisting == null)
                {
                    _CommandNewFaqFromExisting = new Common.Command<FAQEntry>(NewFaqFromExisting, CanCreateNewFaqFromExisting);
                }

                return _CommandNewFaqFromExisting;
            }
        }

        public void  NewFaq(string answer, string question)
        {
            // Null arguments leave the defaults of FAQEntryClass in place.
            FAQEntry entry = new FAQEntryClass();
            if (question != null)
            {
                entry.Subject = question;
            }

            if (answer != null)
            {
                entry.Answer = answer;
            }

            // The flags are set before FAQEntry, so listeners reacting to the new entry already
            // see edit mode.
            IsNew = true;
            IsEditing = true;
            FAQEntry = entry;
        }

        public void NewFaq()
        {
            FAQEntry entry = new FAQEntryClass() ;
            // Placeholder subject and answer for a blank entry.
            entry.Subject = "输入FAQ的标题";
            entry.Answer = "请这里输入这个FAQ的解答.";
            IsNew = true;
            IsEditing = true;
            FAQEntry = entry;
        }

        public bool CanNewEntry()
        {
            return !IsEditing;
        }
            
        public void SaveChanges()
        {
            // IsNew decides between adding and updating, so it must still be true here for an
            // entry from NewFaq; the mode switch comes last.
            if (IsNew)
            {
                _master.AddFAQ(FAQEntry);
                Modal.FireNewFaqEvent(FAQEntry);
            }
            else
            {
                _master.UpdateFAQ(FAQEntry);
                Modal.FireFaqChangedEvent(FAQEntry);
            }

            // Clears both IsEditing and IsNew, so a later save of the same entry updates it
            // instead of adding it.
            SwitchReadOnlyMode();
        }

        public bool CanSaveChanges()
        {
            return IsEditing;
        }

        public bool CanCancelChanges()
        {
            return IsEditing;
        }

        /// <summary>
        /// Only an existing entry gets its subject and answer back from _editingEntry, and is shown
        /// again through it. A new, unsaved entry stays in FAQEntry while edit mode ends.
        /// </summary>
        public void CancelChanges()
        {
            if (!IsNew)
            {
                FAQEntry faq = FAQEntry;
                faq.Subject = _editingEntry.Subject;
                faq.Answer = _editingEntry.Answer;
                // faq is the same object that is already set, so assigning it alone would not
                // change the property. Going through the snapshot first makes both assignments
                // real changes, and bindings re-read the restored Subject and Answer.
                FAQEntry = _editingEntry;
                FAQEntry = faq;
            }

            SwitchReadOnlyMode();
        }

        /// <summary>
        /// Keeps a copy of the subject and answer of the entry being edited so CancelChanges can
        /// restore them.
        /// </summary>
        public void BeginEdit(FAQEntry faq)
        {
            // faq must not be null, because its Subject and Answer are read right away.
            _editingEntry = new FAQEntryClass();
            _editingEntry.Subject = faq.Subject;
            _editingEntry.Answer = faq.Answer;
            // Edit mode is switched on before the entry is assigned, the same order NewFaq uses.
            IsEditing = true;
            FAQEntry = faq;
        }

        public bool CanBeginEdit()
        {
            // For example, right after SaveChanges IsEditing is false, so editing is allowed as
            // soon as an entry is shown.
            return !IsEditing && FAQEntry != null;
        }

        private void SwitchReadOnlyMode()
        {
            // IsEditing changes first, so its handler checks the commands while IsNew may still be
            // true.
            IsEditing = false;
            IsNew = false;
        }

        private void SaveChangesAndCreateAnother()
        {
            // SaveChanges sets IsEditing from true to false, which is what lets CanNewEntry return
            // true. The new-entry command then starts a fresh entry with IsNew and IsEditing true
            // again.
            SaveChanges();
            if (CommandNewEntry.CanExecute(null))
            {
                CommandNewEntry.Execute(null);
            }
        }

        /// <summary>
        /// Starts a new entry with the subject and answer of an existing one.
        /// </summary>
        private void NewFaqFromExisting(FAQEntry faq)
        {
            // NewFaq takes the answer first, so the arguments are swapped here. The result is a
            // separate FAQEntryClass, and saving it adds a new entry rather than updating the
            // existing one.
            NewFaq(faq.Answer, faq.Subject);
        }

        private bool CanCreateNewFaqFromExisting()
        {
            // Same rule as CanNewEntry: a copy can only start when no edit is open.
            return !IsEditing;
        }
    }
}
