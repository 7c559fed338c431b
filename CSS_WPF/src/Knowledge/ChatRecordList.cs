/*
 * Flattens a chat-record search result into a list that also carries the result's brief, the first
 * record's time, the distinct contact names and a lazily built text of all message bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KnowlegeLib;
using System.Collections;

namespace Knowledge
{
    class ChatRecordList : List<ChatRecord>
    {
        String _content;

        public ChatRecordList(ISearchResultChatRecords chatRecordColl)
        {
            ProcessRecords(chatRecordColl);
        }

        void ProcessRecords(ISearchResultChatRecords chatRecordColl)
        {
            // A null result leaves an empty list with Brief and Contacts null and DateTime at its
            // default.
            if (chatRecordColl == null)
                return;
            ArrayList contacts = new ArrayList();
            this.Brief = chatRecordColl.Brief;
            IChatRecordCollection records = chatRecordColl.ChatRecords;
            int count = records.ItemCount;
            for (int i = 0; i < count; i++)
            {
                ChatRecord record = records[i];
                this.Add(record);
                if (i == 0)
                    this.DateTime = record.Time;
                // The literal "null" contact is skipped and repeats are dropped, so contacts A,
                // "null", A, B give [A, B] in first-seen order.
                if (record.Contact != "null" && contacts.IndexOf(record.Contact) == -1)
                    contacts.Add(record.Contact);
            }
            this.Contacts = contacts;
        }

        public String Brief
        {
            get;
            set;
        }

        public String Title
        {
            get;
            set;
        }

        public IList Contacts { get; set; }

        public DateTime DateTime { get; set; }

        public String Content
        {
            get
            {
                // Built on first read and then cached, so records added afterwards do not change
                // it; each body is followed by a newline.
                if (_content == null)
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (ChatRecord rec in this)
                    {
                        builder.Append(rec.Body);
                        builder.Append("\n");
                    }
                    _content = builder.ToString();
                }
                return _content;
            }
        }
    }
}
