/*
 * Wraps a library conversation thread for display, copying its contact, user, time, item count and
 * live flag once when constructed and wrapping each of its items. While copying, it takes the
 * thread's state from the items and notes whether any item is still pending. CommandReviewed is
 * enabled only when the thread is not alive, and marks the library thread as reviewed good. When a
 * pending question exists, it first asks for confirmation in a dialog, unless DontShowAgainManager
 * reports that message as suppressed.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using KnowlegeLib;
using Common;

namespace Knowledge
{
    class AutoServiceThread:NotifyPropertyChanged
   {
       private KnowlegeLib.AutoServiceThread _autoServiceThread;

       private String _contact;
       private String _user;
       private DateTime _dateTime;
       private int _countRecords;
       private KnowlegeLib.AutoServiceItemStatus _status;
       private  bool _hasPendingQuestion;
       private  bool _isReviewed;
       private  bool _isAlive;

       /// <summary>
       /// Holds AutoServiceItem wrappers in the library's item index order.
       /// </summary>
       private ArrayList _listItems = new ArrayList();

       public AutoServiceThread(KnowlegeLib.AutoServiceThread autoServiceThread)
        {
            _autoServiceThread = autoServiceThread;

            Init();

        }
    

        /// <summary>
        /// With a null thread every field keeps its default, so the thread shows as not alive with
        /// zero records and an empty item list.
        /// </summary>
        private void Init()
        {
            if (_autoServiceThread == null)
            { return; }

            _contact = _autoServiceThread.Contact;
            _user = _autoServiceThread.User;
            _countRecords = _autoServiceThread.Items.ItemCount;
            _dateTime = _autoServiceThread.DateTime;
            _isAlive = _autoServiceThread.IsAlive;

            IAutoServiceItemCollection items = _autoServiceThread.Items;
            AutoServiceItem   item = null;
            // The loop runs up to the count copied above. With zero items, _status keeps its
            // default value and the pending flag stays false.
            for (int i = 0; i < _countRecords; i++)
            {
                item = new AutoServiceItem(items[i]);
                // A review marks every item alike, so the item's status is the conversation's.
                _status = item.Status;
                // One item whose result is Pending is enough to mark the whole conversation as
                // having a pending question.
                if (item.Result == AutoServiceRecordResult.AutoServiceRecordResultPending)
                {
                    _hasPendingQuestion = true;
                }
                _listItems.Add(item);
            }

        }


        public String  Contact 
       {
           get { return _contact; }
       }
       public String  User
       {
           get { return _user; }
       }
       public DateTime DateTime 
        {
           get { return _dateTime; }
       }
       public int CountRecords
       {
           get { return _countRecords; }
       }
       public AutoServiceItemStatus ThreadState 
       {
           get { return _status; }
        }
        public ArrayList Items 
        {
            get { return _listItems; }
        }

        /// <summary>
        /// The setter raises a change notification so bound views refresh. ReviewAsOK sets it after
        /// the library call succeeds.
        /// </summary>
        public bool IsReviewed 
        {
            get { return _isReviewed; }
            set
            {
                _isReviewed = value;
                OnProertyChanged("IsReviewed");
            }
        }

        public bool IsAlive
        {
            get { return _isAlive; }
        }
        
        /// <summary>
        /// If there is no pending question, or that message was suppressed, the review goes ahead
        /// at once. Otherwise it goes ahead only when the dialog confirms, and closing or
        /// cancelling leaves the thread unreviewed.
        /// </summary>
        private void ReviewAsOK()
        {
            if (_autoServiceThread != null)
            {
                bool review = true;

                if (_hasPendingQuestion &&
                    DontShowAgainManager.Manager.IfShowMessage("ReviewAsOkOnPendingThread"))
                {
                    review = false;
                    CSS_WPF.WindowMessageBox dialog = new CSS_WPF.WindowMessageBox();
                    dialog.MessageIdentity = "ReviewAsOkOnPendingThread";
                    dialog.Owner = CSS_WPF.App.Current.MainWindow;
                    dialog.MessageTitle = "当前的会话中含有助手不能处理的提问";
                    dialog.MessageDescription = "您的客户可能还在等待您的回复中。\r\n同时助手会学习您的处理方法，可以提高服务质量，让您的客户更加满意！\r\n如果您已经完成处理，请点击确定,如果没有处理，可以直接关闭窗口";
                    // ShowDialog returns a nullable bool, and only an explicit true counts as
                    // confirmation.
                    bool? result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        review = true;
                    }
                }

                if (review)
                {
                    _autoServiceThread.ReviewAs(AutoServiceItemStatus.AutoServiceItemStatusReviewedAsGood);
                    IsReviewed = true;
                }
            }
        }

        /// <summary>
        /// Uses the live flag captured in Init, so the command is enabled only for threads that
        /// were not alive when wrapped.
        /// </summary>
        private Boolean CanReviewedAsOK()
        {
            return (!_isAlive);
        }


        private  Common.Command   _CommandReviewed;

        /// <summary>
        /// Created on first access and then reused, so every binding shares one command instance.
        /// </summary>
        public ICommand CommandReviewed
        {
            get
            {
                if (_CommandReviewed == null)
                { _CommandReviewed = new Common.Command(ReviewAsOK, CanReviewedAsOK); }
                return _CommandReviewed;
            }
        }


        public bool HasPendingQuestion 
        {
            get { return _hasPendingQuestion; }
        }

    }
}
