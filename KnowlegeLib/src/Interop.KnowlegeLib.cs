/*
 * Declares the managed side of a COM type library: state enums, coclass wrappers whose extern
 * methods run inside the COM object created from each class's Guid, and dispatch event interfaces
 * paired with delegates of the same signature. SystemKeeperClass and TestServiceClass have managed
 * bodies instead. SystemKeeperClass resets the cache folder under Engine.DataFolder and tests a
 * TCP connection to the configured proxy. TestServiceClass sends a contact's message to a thread
 * kept in Engine.Threads and passes the reply to whatever callback SetCallback stored. Several
 * underscore-prefixed enums repeat the numbers of their Guid-tagged namesakes, so a cast between a
 * pair keeps its meaning.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace KnowlegeLib {
    /// <summary>
    /// Each member is a distinct bit, so a combined value such as 1 | 2 = 3 (content and image
    /// download failed) never collides with a single member.
    /// </summary>
    [Guid("EA0974D6-CD40-47F0-B9BF-99063D3CA805")]
    public enum ShopItemStatus {
        ShopItemStatusNone = 0,
        ShopItemStatusContentDownloadFailed = 1,
        ShopItemStatusImageDownloadFailed = 2,
        ShopItemStatusContentParseFailed = 4,
        ShopItemStatusOK = 8,
        ShopItemStatusDownloading = 0x10
    }

    /// <summary>
    /// ComImport means the runtime creates the COM object registered under this Guid, and every
    /// extern method here is carried out by that object. Because of that, managed bodies cannot be
    /// added here; new behaviour belongs on the COM side.
    /// </summary>
    [ComImport, Guid("1289F9F6-1696-4235-95A2-54D1CA3F20C9"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ShopManagerClass : IShopManager, ShopManager {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddItem([In, MarshalAs(UnmanagedType.BStr)] string bstrURL);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RegisterCallback([In, MarshalAs(UnmanagedType.Interface)] AnalyzeCallback pCallback);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Remove([In, MarshalAs(UnmanagedType.BStr)] string bstrItemURL);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OnlineShop LoadShopInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrShopUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ShopItem LoadShopItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrItemURL);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Refresh([In, MarshalAs(UnmanagedType.BStr)] string bstrURL);
    }

    /// <summary>
    /// Values are distinct bits from 1 to 0x40, with None as 0, matching _ShopStatus value for
    /// value.
    /// </summary>
    [Guid("F8A0EF0D-14B5-4DE5-99FD-F29429F92BD1")]
    public enum ShopStatus {
        ShopStatusNone = 0,
        ShopStatusDownloading = 1,
        ShopStatusDownloadPartialFailed = 2,
        ShopStatusDownloadSuccess = 4,
        ShopStatusContentParseFailed = 8,
        ShopStatusNotFound = 0x10,
        ShopStatusFinished = 0x20,
        ShopStatusFinishedWithErrors = 0x40
    }

    /// <summary>
    /// Not ComImport, so this managed class is itself exposed to COM under its Guid.
    /// ClassInterfaceType.None means clients reach it only through ISystemKeeper or SystemKeeper.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("B57B0A97-2302-4BCB-9E3D-1780376F1559"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SystemKeeperClass : ISystemKeeper, SystemKeeper {
        /// <summary>
        /// Empties the Cache folder of the engine's data folder.
        /// </summary>
        public virtual void ClearCache() {
            // Nothing catches exceptions here, so a Delete that fails on a locked file propagates
            // to the COM caller and leaves the folder partly emptied.
            string cache = System.IO.Path.Combine(Engine.DataFolder, "Cache");
            if (System.IO.Directory.Exists(cache))
                System.IO.Directory.Delete(cache, true);
            // Runs whether or not the folder existed, so after a successful call the Cache folder
            // is always present and empty.
            System.IO.Directory.CreateDirectory(cache);
        }
        /// <summary>
        /// Returns an empty string on success and otherwise the exception message, so callers must
        /// treat any non-empty result as failure.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual string TestCurrentProxy() {
            try {
                // Only opens a TCP connection to the server and port settings and speaks no proxy
                // protocol; the using block disposes the client before the success return.
                using (var client = new System.Net.Sockets.TcpClient())
                    client.Connect(Engine.Setting("/Network/Proxy/Server"), int.Parse(Engine.Setting("/Network/Proxy/Port")));
                return "";
            }
            catch (Exception e) {
                return e.Message;
            }
        }
    }

    /// <summary>
    /// The COM object behind this Guid receives the replies; TestServiceClass holds one through the
    /// TestServiceCallback interface.
    /// </summary>
    [ComImport, Guid("565188B4-3B12-4F07-A65B-4BE26A8696F6"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class TestServiceCallbackClass : ITestServiceCallback, TestServiceCallback {
        /// <summary>
        /// DispId 1 is the identity late-bound callers dispatch on, so it must stay fixed.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnResults([In, MarshalAs(UnmanagedType.BStr)] string bstrContent);
    }

    /// <summary>
    /// Managed implementation exposed to COM under its Guid, reachable only through ITestService or
    /// TestService.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("E71FB1CC-E20A-4488-916A-80762D68D1DA"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class TestServiceClass : ITestService, TestService {
        /// <summary>
        /// Stays null until SetCallback runs; replies computed before then are dropped.
        /// </summary>
        private TestServiceCallback _callback;

        /// <summary>
        /// A customer's message: the contact's live conversation answers it, or a new one when
        /// none is alive, and the reply goes to the callback.
        /// </summary>
        public virtual void PushMessage([In, MarshalAs(UnmanagedType.BStr)] string bstrContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrContent) {
            // Runs on every message, before Engine.Threads is searched.
            Engine.Load();
            // Picks the first thread in Engine.Threads whose Contact equals the given contact and
            // that is still alive; dead threads for the same contact are passed over.
            AutoServiceThreadClass thread = Engine.Threads.Find(t => t.Contact == bstrContact && t.IsAlive);
            if (thread == null) {
                thread = new AutoServiceThreadClass(bstrContact);
                // New threads are placed at the front of Engine.Threads rather than appended.
                Engine.Threads.Insert(0, thread);
            }
            // The reply is computed even when no callback is set, so the thread still records the
            // exchange.
            string reply = thread.Answer(bstrContent);
            // The callback is called synchronously on the caller's thread, so PushMessage returns
            // only after OnResults does.
            if (_callback != null)
                _callback.OnResults(reply);
        }
        /// <summary>
        /// Replaces any earlier callback; passing null stops delivery without affecting message
        /// handling.
        /// </summary>
        public virtual void SetCallback([In, MarshalAs(UnmanagedType.Interface)] TestServiceCallback pCallback) {
            _callback = pCallback;
        }
    }

    /// <summary>
    /// Implements both the single-item and collection interfaces on one COM object; Put and Clear
    /// run inside that object.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("78EC2E88-2AD4-45BB-903F-1E5D8370EC22"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class TrashItemClass : ITrashItem, TrashItem, ITrashItemCollection {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] TrashItem pWord);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();
    }

    /// <summary>
    /// Implicit values 0, 1, 2, the same numbers as _TrashItemStatus.
    /// </summary>
    [Guid("9E5C79F4-4344-4CCD-B086-A72B0DF981B9")]
    public enum TrashItemStatus {
        TrashItemStatusNone,
        TrashItemStatusNormal,
        TrashItemStatusExpired
    }

    /// <summary>
    /// Implicit values 0 to 3, the same numbers as _TrashItemType.
    /// </summary>
    [Guid("B2BD1DD3-D87E-48DE-867B-BAE0C5C1A930")]
    public enum TrashItemType {
        TrashItemTypeNone,
        TrashItemTypeTrial,
        TrashItemTypeRetail,
        TrashItemTypePartner
    }

    /// <summary>
    /// Implicit values 0 to 5; UserStatusNoSerial is 5, matching _UserStatus.
    /// </summary>
    [Guid("88B512C1-8045-4CDD-B006-6A8B845C4C8F")]
    public enum UserStatus {
        UserStatusNone,
        UserStatusNormal,
        UserStatusTrial,
        UserStatusTrialExpired,
        UserStatusExpired,
        UserStatusNoSerial
    }

    /// <summary>
    /// Coclass whose Put and Clear are carried out by the COM object registered under this Guid.
    /// </summary>
    [ComImport, Guid("B92B29AD-D246-4107-801D-53E68CA8CB46"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class WordCollectionClass : IWordCollection, WordCollection {
        /// <summary>
        /// The explicit DispIds must match the COM object's dispatch table, or late-bound calls
        /// reach the wrong member.
        /// </summary>
        [DispId(1610678275), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] Word pWord);
        [DispId(1610678276), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();
    }

    /// <summary>
    /// Like TrashItemClass, one object serves as a single user and as a user collection.
    /// </summary>
    [ComImport, Guid("6DC23771-2435-4B11-9847-BEF51E532140"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class UserClass : IUser, User, IUserCollection {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] User pWord);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();
    }

    public enum _AutoServiceItemStatus {
        AutoServiceItemStatusNone,
        AutoServiceItemStatusReviewedAsGood,
        AutoServiceItemStatusReviewedAsBad,
        AutoServiceItemStatusReviewed
    }

    public enum _AutoServiceItemType {
        AutoServiceItemNone,
        AutoServiceItemReply,
        AutoServiceItemRequest
    }

    /// <summary>
    /// Numbering starts at 1, so 0 names no flag; the following members are 2 through 6.
    /// </summary>
    public enum _AutoServiceRecordFlag {
        AutoServiceRecordFlagInitialQustion = 1,
        AutoServiceRecordFlagOptions,
        AutoServiceRecordFlagChoise,
        AutoServiceRecordFlagChoiseDetail,
        AutoServiceRecordFlagExactMatch,
        AutuServiceRecordFlagNotFound
    }

    public enum _AutoServiceRecordResult {
        AutoServiceRecordResultNone,
        AutoServiceRecordResultOptionsReplied,
        AutoServiceRecordResultExactMatch,
        AutoServiceRecordResultOptionDetailReplied,
        AutoServiceRecordResultPending
    }

    public enum _AutoServiceState {
        AutoServiceStateDisabled,
        AutoServiceStateSemi,
        AutoServiceStateAuto
    }

    public enum _ChatWindowStyle {
        WindowStyleNone,
        WindowStyleWW2008,
        WindowStyleWW2010
    }

    /// <summary>
    /// FAQStatusDisabled is 4 and 3 is unused, so code that compares these values numerically must
    /// not assume they are consecutive.
    /// </summary>
    public enum _FAQStatus {
        FAQStatusNone,
        FAQStatusNormal,
        FAQStatusExprired,
        FAQStatusDisabled = 4
    }

    /// <summary>
    /// These numbers do not line up with _SentenceType: FAQTypeWhatIs is 1 there but 2 in
    /// _SentenceType, while Price is 4 in both. A direct cast between the two enums therefore
    /// mislabels everything except Price.
    /// </summary>
    public enum _FAQType {
        FAQTypeNone,
        FAQTypeWhatIs,
        FAQTypeHowTo,
        FAQTypePrice = 4
    }

    /// <summary>
    /// Dispatch-only event source; handlers are matched by DispId, so the numbers 1 and 2 must stay
    /// as they are.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("67DCA362-116F-481F-BA7D-F3A65DB819D2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IAutoServiceEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void AutoServiceStateChanged([In, ComAliasName("KnowlegeLib.AutoServiceState")] AutoServiceState newState);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void NewSession();
    }

    /// <summary>
    /// Kept out of COM, this delegate mirrors AutoServiceStateChanged's parameter so managed
    /// handlers can subscribe.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAutoServiceEvents_AutoServiceStateChangedEventHandler([In, ComAliasName("KnowlegeLib.AutoServiceState")] AutoServiceState newState);

    [ComVisible(false)]
    public delegate void _IAutoServiceEvents_NewSessionEventHandler();

    /// <summary>
    /// Single event, DispId 1, with no arguments; a handler must query for the new question itself.
    /// </summary>
    [ComImport, Guid("5034D56D-E181-4B29-9A77-428F6FBD760D"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IContexEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void NewQuestionAvailable();
    }

    [ComVisible(false)]
    public delegate void _IContexEvents_NewQuestionAvailableEventHandler();

    /// <summary>
    /// Events for a batch run; StartProcessing reports the file's index and the total file count,
    /// and Completed reports total, succeeded and failed counts.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("2E4782F4-474C-460F-8175-A08F25A70C49")]
    public interface _IImorterEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void StartProcessing([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, int lIndex, int lTotalFiles);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void UnderProcessing([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] int lIndex, [In] int lPercentage);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Completed([In] int lTotal, [In] int lSucceed, [In] int lFailure);
        /// <summary>
        /// Reports a file's index together with a numeric code and a description string for the
        /// failure.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void ProcessFailure([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] int lIndex, [In] int lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrDesc);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void CompleteOneFile([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename);
    }

    /// <summary>
    /// Its one event passes the user and the contact for the new context.
    /// </summary>
    [ComImport, Guid("95F9D0BA-8E22-40E4-82CC-FE719A030AE6"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IKnowledgeMasterEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void NewContextCreated([In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In, MarshalAs(UnmanagedType.BStr)] string bstrContact);
    }

    [ComVisible(false)]
    public delegate void _IKnowledgeMasterEvents_NewContextCreatedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In, MarshalAs(UnmanagedType.BStr)] string bstrContact);

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("BC337B42-962E-4DF9-9D92-2286B20EB4CF")]
    public interface _IPluginManageEvents {
        /// <summary>
        /// The only member uses DispId 2, not 1, and dispatch is by that number.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void NewConnection([In, MarshalAs(UnmanagedType.Interface)] IPluginBase pPlguin);
    }

    [ComVisible(false)]
    public delegate void _IPluginManageEvents_NewConnectionEventHandler([In, MarshalAs(UnmanagedType.Interface)] IPluginBase pPlguin);

    /// <summary>
    /// SettingChangedEx names the changed item, while SettingChanged carries no detail.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("8FBDE6A0-EF8C-44AC-950E-0DC5D8870CF6")]
    public interface _ISettingsChangedEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void SettingChanged();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void SettingChangedEx([In, MarshalAs(UnmanagedType.BStr)] string bstrSettingItem);
    }

    /// <summary>
    /// Priorities jump from Lower at 1 to Normal at 0x100 (256) and High at 0x200 (512), which
    /// leaves room for values in between.
    /// </summary>
    public enum _MsgFilterPriority {
        MsgFilterPriorityNone,
        MsgFilterPriorityLower,
        MsgFilterPriorityNormal = 0x100,
        MsgFilterPriorityHigh = 0x200
    }

    /// <summary>
    /// Distinct bits; ProgressNextPage is 2 implicitly, and ProgressFailed sits well apart at
    /// 0x1000 (4096).
    /// </summary>
    public enum _ProgressCode {
        ProgressItempdated = 1,
        ProgressNextPage,
        ProgressCompleted = 4,
        ProgressShopRemoved = 8,
        ProgressShopItemRemoved = 0x10,
        ProgressShopItemUpdated = 0x20,
        ProgressShopDownloading = 0x40,
        ProgressShopUpdated = 0x80,
        ProgressFailed = 0x1000
    }

    /// <summary>
    /// Implicit values 0 to 4, so SentenceTypePrice is 4.
    /// </summary>
    public enum _SentenceType {
        SentenceTypeUnknown,
        SentenceTypeStatement,
        SentenceTypeWhatIs,
        SentenceTypeHowTo,
        SentenceTypePrice
    }

    /// <summary>
    /// Same numbers as ShopItemStatus, so casting between them preserves each state.
    /// </summary>
    public enum _ShopItemStatus {
        ShopItemStatusNone = 0,
        ShopItemStatusContentDownloadFailed = 1,
        ShopItemStatusImageDownloadFailed = 2,
        ShopItemStatusContentParseFailed = 4,
        ShopItemStatusOK = 8,
        ShopItemStatusDownloading = 0x10
    }

    /// <summary>
    /// Same numbers as ShopStatus, member for member.
    /// </summary>
    public enum _ShopStatus {
        ShopStatusNone = 0,
        ShopStatusDownloading = 1,
        ShopStatusDownloadPartialFailed = 2,
        ShopStatusDownloadSuccess = 4,
        ShopStatusContentParseFailed = 8,
        ShopStatusNotFound = 0x10,
        ShopStatusFinished = 0x20,
        ShopStatusFinishedWithErrors = 0x40
    }

    /// <summary>
    /// Same values as TrashItemStatus.
    /// </summary>
    public enum _TrashItemStatus {
        TrashItemStatusNone,
        TrashItemStatusNormal,
        TrashItemStatusExpired
    }

    /// <summary>
    /// Same values as TrashItemType.
    /// </summary>
    public enum _TrashItemType {
        TrashItemTypeNone,
        TrashItemTypeTrial,
        TrashItemTypeRetail,
        TrashItemTypePartner
    }

    /// <summary>
    /// Same values as UserStatus, 0 to 5.
    /// </summary>
    public enum _UserStatus {
        UserStatusNone,
        UserStatusNormal,
        UserStatusTrial,
        UserStatusTrialExpired,
        UserStatusExpired,
        UserStatusNoSerial
    }
}
