/*
 * Wraps a library auto-service record in a read-only view object whose values are copied once,
 * when the constructor calls Init. Every getter returns those cached fields, and nothing later
 * re-reads the wrapped record. Which fields get filled depends on the record's type and flag.
 */
using System;
using System.Collections;
using KnowlegeLib;

namespace Knowledge
{
    class AutoServiceItem : NotifyPropertyChanged
    {
        private KnowlegeLib.AutoServiceItem _autoServiceItem;
        private AutoServiceItemStatus _status;
        private AutoServiceItemType _type;
        private AutoServiceRecordFlag _flag;
        private AutoServiceRecordResult _result;
        private String _receiver;
        private String _sender;
        private String _faqSubject;
        private String _faqAnswer;
        private String _content;
        private ArrayList _options;

        void Init()
        {
            // With a null item, every field keeps its default: the strings and Options are null
            // and the enums are zero-valued.
            if (_autoServiceItem == null)
                return;

            _status = _autoServiceItem.Status;
            _flag = _autoServiceItem.Flag;
            _type = _autoServiceItem.ItemType;
            _result = _autoServiceItem.Result;
            _content = _autoServiceItem.Content;
            // For a reply, the contact is the receiver and the user is the sender; any other item
            // type reverses the two.
            if (_type == AutoServiceItemType.AutoServiceItemReply)
            {
                _receiver = _autoServiceItem.Contact;
                _sender = _autoServiceItem.User;
            }
            else
            {
                _receiver = _autoServiceItem.User;
                _sender = _autoServiceItem.Contact;
            }
            // Under any other flag, FAQSubject and FAQAnswer stay null.
            if (_flag == AutoServiceRecordFlag.AutoServiceRecordFlagExactMatch || _flag == AutoServiceRecordFlag.AutoServiceRecordFlagChoiseDetail)
            {
                _faqSubject = _autoServiceItem.FAQSubject;
                _faqAnswer = _autoServiceItem.FAQAnswer;
            }

            if (_flag == AutoServiceRecordFlag.AutoServiceRecordFlagOptions)
            {
                KnowlegeLib.ICollection options = _autoServiceItem.Options;

                // A null collection leaves Options null rather than empty.
                if (options != null)
                {
                    _options = new ArrayList();
                    // Count is read once into i. The as cast turns any non-string entry into null
                    // instead of skipping it, so a three-entry collection always yields three list
                    // slots at indexes 0 to 2.
                    for (int i = options.Count, j = 0; j < i; ++j)
                    {
                        _options.Add(options.Get(j) as String);
                    }
                }
            }
        }

        public AutoServiceItem(KnowlegeLib.AutoServiceItem item)
        {
            _autoServiceItem = item;
            Init();
        }

        public AutoServiceRecordFlag Flag
        {
            get { return _flag; }
        }
        public AutoServiceItemType ItemType
        {
            get { return _type; }
        }

        public AutoServiceItemStatus Status
        {
            get { return _status; }
        }

        public string Reciever
        {
            get { return _receiver; }
        }

        public string Sender
        {
            get { return _sender; }
        }

        public string Content
        {
            get { return _content; }
        }

        public AutoServiceRecordResult Result
        {
            get { return _result; }
        }

        public string FAQSubject
        {
            get { return _faqSubject; }
        }

        public string FAQAnswer
        {
            get { return _faqAnswer; }
        }

        public System.Collections.IList Options
        {
            get { return _options; }
        }
    }
}
