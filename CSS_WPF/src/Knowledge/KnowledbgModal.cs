/*
 * Holds the application's link to the KnowlegeLib knowledge core through the single static
 * instance Modal. Initialize creates the KnowledgeMaster, takes its plugin manager, and subscribes
 * this object to plugin-manager events through a COM connection point and to settings-change
 * events through a COMConnectedSink. Incoming NewConnection calls and the Fire methods are
 * forwarded to .NET events. Settings changes for the shortcut group or the chat-record search
 * option are handled on the WPF dispatcher. Dispose unadvises and releases everything inside one
 * try block.
 */
using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using System.Windows;

using Common;

namespace Knowledge
{
    delegate void OnNewIMClientConnection(KnowlegeLib.IPluginBase plugin);
    delegate void OnNewFaq(KnowlegeLib.FAQEntry faq);
    delegate void OnFaqImported();
    delegate void OnFaqChanged(KnowlegeLib.FAQEntry faq);

    class KnowledbgModal : KnowlegeLib._IPluginManageEvents, IDisposable, KnowlegeLib._ISettingsChangedEvents
    {
        private ChatWindowTrackerAdaptor _chatWindowTrackerAdaptor;
        private FaqManageModal _faqManageModal;
        private AutoServiceAdaptor _autoServiceAdaptor;
        private int _connectionCookie;
        private ComTypes.IConnectionPoint _pluginManageEventCP;

        /// <summary>
        /// Created when the type is first used. Master, IMConnection and FaqManageModal stay null
        /// until Initialize runs.
        /// </summary>
        public static KnowledbgModal Modal = new KnowledbgModal();
        public KnowledbgModal()
        { }
        public event OnNewIMClientConnection NewConnectionEvent;
        public event OnNewFaq NewFAQEvent;
        public event OnFaqImported FaqImportedEvent;
        public event OnFaqChanged FaqChangedEvent;

        /// <summary>
        /// Each Fire method invokes its event directly, with no null check, so a handler must be
        /// attached before it is called.
        /// </summary>
        public void FireFaqImportedEvent()
        {
            FaqImportedEvent();
        }
        public void FireNewFaqEvent(KnowlegeLib.FAQEntry faq)
        {
            NewFAQEvent(faq);
        }
        public void FireFaqChangedEvent(KnowlegeLib.FAQEntry faq)
        {
            FaqChangedEvent(faq);
        }

        /// <summary>
        /// The order matters: IMConnection comes from Master, and InitIMClientConnections needs
        /// IMConnection. The only value returned is true; failures surface as exceptions.
        /// </summary>
        public bool Initialize()
        {
            Master = new KnowlegeLib.KnowledgeMaster();
            IMConnection = Master.GetPluginMgr();
            _faqManageModal = new FaqManageModal();
            InitIMClientConnections();
            ErrorsAdaptor.KBError.Init();

            _sink2SettingChanged.Advise(Master as ComTypes.IConnectionPointContainer, this, typeof(KnowlegeLib._ISettingsChangedEvents).GUID);
            return true;
        }

        public KnowlegeLib.KnowledgeMaster Master { get; private set; }
        public KnowlegeLib.PluginManage IMConnection { get; private set; }
        public FaqManageModal FaqManageModal { get { return _faqManageModal; } }
        /// <summary>
        /// Created on first access and cached, as is ChatWindowTrackerAdaptor below.
        /// </summary>
        public AutoServiceAdaptor AutoServiceAdaptor
        {
            get
            {
                return _autoServiceAdaptor ?? ( _autoServiceAdaptor = new Knowledge.AutoServiceAdaptor() );
            }
        }
        public ChatWindowTrackerAdaptor ChatWindowTrackerAdaptor
        {
            get {
                return _chatWindowTrackerAdaptor ?? (_chatWindowTrackerAdaptor = new ChatWindowTrackerAdaptor());
            }
        }
        /// <summary>
        /// Finds the _IPluginManageEvents connection point on the plugin manager and advises this
        /// object; the cookie is kept so Dispose can unadvise.
        /// </summary>
        void InitIMClientConnections()
        {
            ComTypes.IConnectionPointContainer cpContainer = IMConnection as ComTypes.IConnectionPointContainer;
            Guid pluginMgrEvents = typeof(KnowlegeLib._IPluginManageEvents).GUID;
            cpContainer.FindConnectionPoint(ref pluginMgrEvents, out _pluginManageEventCP);
            _pluginManageEventCP.Advise(this, out _connectionCookie);
        }
        /// <summary>
        /// Called by the plugin manager through COM and forwarded to NewConnectionEvent, which must
        /// have a handler.
        /// </summary>
        public void NewConnection(KnowlegeLib.IPluginBase pPlguin)
        {
            NewConnectionEvent(pPlguin);
        }
        ~KnowledbgModal()
        {
            Dispose(false);
        }
        /// <summary>
        /// All steps share one try block, so the first exception skips the rest; for example, if
        /// Unadvise throws, Master and IMConnection are not released. The finally block still
        /// suppresses finalization when asked.
        /// </summary>
        void Dispose(bool bSupressFinalize)
        {
            try
            {
                if (_pluginManageEventCP != null)
                {
                    _pluginManageEventCP.Unadvise(_connectionCookie);
                }
                _sink2SettingChanged.Dispose();
                _chatWindowTrackerAdaptor?.Dispose();
                ErrorsAdaptor.KBError.Dispose();
                Marshal.ReleaseComObject(Master);
                Marshal.ReleaseComObject(IMConnection);
            }
            catch (Exception)
            { }
            finally
            {
                if (bSupressFinalize)
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region ISettingsChangedEvents Members

        /// <summary>
        /// Created with the object but advised only in Initialize.
        /// </summary>
        COMConnectedSink _sink2SettingChanged = new COMConnectedSink();
        public void SettingChanged()
        {
        }

        /// <summary>
        /// Work is queued with BeginInvoke onto the application's dispatcher, so the COM callback
        /// returns without waiting. Setting items other than these two are ignored.
        /// </summary>
        public void SettingChangedEx(string bstrSettingItem)
        {
            if (bstrSettingItem == SettingMiscAdaptor.SettingApplicationShortcutGroup)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
                {
                    // A fresh manager reloads the stored shortcut and applies it, then is
                    // disposed.
                    ShortcutManager manager = new ShortcutManager();
                    manager.Load();
                    manager.ApplyShortcutKey();
                    manager.Dispose();
                }),null);
            }
            else if (bstrSettingItem == SettingMiscAdaptor.SettingSearchIncludeChatRecords)
            {
                // The ChatWindowTrackerAdaptor getter runs here, on the calling thread, creating
                // the adaptor if needed; only LoadSettings runs on the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(ChatWindowTrackerAdaptor.LoadSettings), null);
            }
        }
        #endregion
    }
}
