/*
 * Declares the library's COM contract: enums, dual interfaces with fixed IIDs and dispatch ids,
 * coclass interfaces, and connection-point event interfaces. A coclass interface lets C# code
 * write new on the interface to create the named class. Script callers reach members by DispId
 * through IDispatch, while early-bound callers use vtable slots set by declaration order, so
 * reordering members or changing ids breaks existing clients. Callback interfaces such as
 * ExportFaqCallback and ImportCallback are implemented by the caller and invoked by library
 * classes like ExporterClass and ImorterClass, which implement Exporter and Imorter.
 */
using System;
using System.Runtime.InteropServices;

namespace KnowlegeLib {
    [Guid("D2728CA0-7F8A-4E37-81F7-68143944F8BF")]
    public enum FAQStatus {
        /// <summary>
        /// Zero means no status; each other value is a single bit.
        /// </summary>
        FAQStatusNone = 0,
        FAQStatusNormal = 1,
        FAQStatusExprired = 2,
        FAQStatusDisabled = 4
    }

    /// <summary>
    /// Every code is a single bit, so a reported value can be tested with &amp;. Failure sits at
    /// 0x1000, apart from the progress bits.
    /// </summary>
    [Guid("3A698335-95C9-4F4A-A933-D65F63CF3926")]
    public enum ProgressCode {
        ProgressItempdated = 1,
        ProgressNextPage = 2,
        ProgressCompleted = 4,
        ProgressShopRemoved = 8,
        ProgressShopItemRemoved = 0x10,
        ProgressShopItemUpdated = 0x20,
        ProgressShopDownloading = 0x40,
        ProgressShopUpdated = 0x80,
        ProgressFailed = 0x1000
    }

    /// <summary>
    /// Dual: each DispId is the number IDispatch callers invoke, and member order fixes the vtable
    /// slots early-bound callers use.
    /// </summary>
    [ComImport, Guid("D1FFE824-7B39-49AA-994D-256991E0D923"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IKnowledgeMaster {
        [DispId(1)]
        PluginManage GetPluginMgr();
        [DispId(2)]
        bool AdviseCreatingFaq { get; }
        [DispId(3)]
        int FaqCount { get; }
        /// <summary>
        /// The FAQ of that subject, or null when there is none.
        /// </summary>
        [DispId(4)]
        FAQEntry get_FAQ([In, MarshalAs(UnmanagedType.BStr)] string bstrSubject);
        /// <summary>
        /// The condition is passed as an interface pointer: the caller fills a SearchCondition, and
        /// the matches come back as a collection.
        /// </summary>
        [DispId(5)]
        IFAQEntryCollection SearchFAQEntries([In, MarshalAs(UnmanagedType.Interface)] SearchCondition pCondition);
        [DispId(6)]
        void AddFAQ([In, MarshalAs(UnmanagedType.Interface)] FAQEntry pFaq);
        [DispId(7)]
        void UpdateFAQ([In, MarshalAs(UnmanagedType.Interface)] FAQEntry pFaq);
        /// <summary>
        /// The auto service conversations, newest first.
        /// </summary>
        [DispId(8)]
        IAutoServiceThreadCollection AutoServiceThreads { get; }
    }

    /// <summary>
    /// Shares the IID of IKnowledgeMaster. With ComImport and CoClass, new KnowledgeMaster() in C#
    /// creates KnowledgeMasterClass and returns it through this interface.
    /// </summary>
    [ComImport, Guid("D1FFE824-7B39-49AA-994D-256991E0D923"), CoClass(typeof(KnowledgeMasterClass))]
    public interface KnowledgeMaster : IKnowledgeMaster {
    }

    [ComImport, Guid("4326410C-E821-4DD3-B18A-A6725C89568B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPluginManage {
        /// <summary>
        /// Called by an IM client's plugin; raises _IPluginManageEvents.NewConnection.
        /// </summary>
        [DispId(1)]
        void Connect([In, MarshalAs(UnmanagedType.Interface)] IPluginBase pPlugin);
    }

    /// <summary>
    /// Same pairing as KnowledgeMaster: new PluginManage() creates PluginManageClass.
    /// </summary>
    [ComImport, Guid("4326410C-E821-4DD3-B18A-A6725C89568B"), CoClass(typeof(PluginManageClass))]
    public interface PluginManage : IPluginManage {
    }

    /// <summary>
    /// Declares no members, so through this type a plugin is only an object to hand to Connect;
    /// anything further goes through IDispatch or QueryInterface.
    /// </summary>
    [ComImport, Guid("A098310C-6A67-4AC9-AD29-E6ACF09DB08C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPluginBase {
    }

    [ComImport, Guid("9888325E-1C32-4AC0-8DFA-7B68D2778F59"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFAQEntry {
        [DispId(1)]
        string Subject { get; set; }
        [DispId(2)]
        string Answer { get; set; }
        [DispId(3)]
        FAQStatus Status { get; set; }
        /// <summary>
        /// Get-only, so the collection itself cannot be replaced. Questions are added by text
        /// through AddQuestion and removed by object through RemoveQuestion.
        /// </summary>
        [DispId(4)]
        IQuestionCollection Questions { get; }
        [DispId(5)]
        void AddQuestion([In, MarshalAs(UnmanagedType.BStr)] string bstrQuestion);
        [DispId(6)]
        void RemoveQuestion([In, MarshalAs(UnmanagedType.Interface)] Question pQuestion);
        [DispId(7)]
        void IncreaseAffinity([In, MarshalAs(UnmanagedType.BStr)] string bstrQuestion);
    }

    [ComImport, Guid("9888325E-1C32-4AC0-8DFA-7B68D2778F59"), CoClass(typeof(FAQEntryClass))]
    public interface FAQEntry : IFAQEntry {
    }

    /// <summary>
    /// Put, Clear, ItemCount and an indexer. DispId 0 makes the indexer the default member, so
    /// script callers can index the collection object directly. The same shape repeats for
    /// questions, auto-service items, threads and chat records.
    /// </summary>
    [ComImport, Guid("38A8BEAE-AA54-4C97-9B73-15D74FF926C3"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFAQEntryCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] FAQEntry pWord);
        [DispId(2)]
        void Clear();
        [DispId(3)]
        int ItemCount { get; }
        [DispId(0)]
        FAQEntry this[int lIndex] { get; }
    }

    /// <summary>
    /// Both members are get-only, so through these interfaces a question's text changes only by
    /// RemoveQuestion and AddQuestion on its FAQ.
    /// </summary>
    [ComImport, Guid("FFE93604-9358-4A28-80CA-598E331F3ED6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IQuestion {
        [DispId(1)]
        int QuestionID { get; }
        [DispId(2)]
        string Question { get; }
    }

    [ComImport, Guid("FFE93604-9358-4A28-80CA-598E331F3ED6"), CoClass(typeof(QuestionClass))]
    public interface Question : IQuestion {
    }

    [ComImport, Guid("DD49020F-96E0-4022-830F-69DEFB70F12B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IQuestionCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] Question pWord);
        [DispId(2)]
        void Clear();
        [DispId(3)]
        int ItemCount { get; }
        [DispId(0)]
        Question this[int lIndex] { get; }
    }

    [ComImport, Guid("0D65A878-CA31-482B-9B89-43FC03F36B2D"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IQuestionSense {
        /// <summary>
        /// Takes text and returns the same collection type that IFAQEntry.Questions exposes.
        /// </summary>
        [DispId(1)]
        IQuestionCollection QueryQuestions([In, MarshalAs(UnmanagedType.BStr)] string bstrQuestion);
    }

    [ComImport, Guid("0D65A878-CA31-482B-9B89-43FC03F36B2D"), CoClass(typeof(QuestionSenseClass))]
    public interface QuestionSense : IQuestionSense {
    }

    [ComImport, Guid("BA6D6173-40BE-47A4-B240-CCDAA2D91077"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchCondition {
        /// <summary>
        /// The keyword is the only search criterion this interface exposes.
        /// </summary>
        [DispId(1)]
        string Keyword { get; set; }
    }

    [ComImport, Guid("BA6D6173-40BE-47A4-B240-CCDAA2D91077"), CoClass(typeof(SearchConditionClass))]
    public interface SearchCondition : ISearchCondition {
    }

    [ComImport, Guid("839C74D5-14CF-42D0-AEB2-9A51424E0A0F"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISettings {
        /// <summary>
        /// Null when the key has no value.
        /// </summary>
        [DispId(1)]
        string GetSetting([In, MarshalAs(UnmanagedType.BStr)] string bstrKey);
        [DispId(2)]
        void SetSetting([In, MarshalAs(UnmanagedType.BStr)] string bstrKey, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [DispId(3)]
        void Begin([In, MarshalAs(UnmanagedType.BStr)] string bstrGroup);
        [DispId(4)]
        void Commit();
    }

    [ComImport, Guid("839C74D5-14CF-42D0-AEB2-9A51424E0A0F"), CoClass(typeof(SettingsClass))]
    public interface Settings : ISettings {
    }

    [ComImport, Guid("5913D8DA-C8DB-40FB-8EBE-EA57790C88E6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISystemKeeper {
        [DispId(1)]
        void ClearCache();
        /// <summary>
        /// An empty string when the stored proxy answers, else the error's text.
        /// </summary>
        [DispId(2)]
        string TestCurrentProxy();
    }

    [ComImport, Guid("5913D8DA-C8DB-40FB-8EBE-EA57790C88E6"), CoClass(typeof(SystemKeeperClass))]
    public interface SystemKeeper : ISystemKeeper {
    }

    /// <summary>
    /// Implemented by ExporterClass; the callback is passed with each call rather than registered,
    /// unlike IImorter.SetCallback.
    /// </summary>
    [ComImport, Guid("7D140AF2-86A6-4A59-AE17-CA7EEFA82518"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExporter {
        [DispId(1)]
        void ExportToXML2([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.Interface)] ExportFaqCallback pCallback);
    }

    [ComImport, Guid("7D140AF2-86A6-4A59-AE17-CA7EEFA82518"), CoClass(typeof(ExporterClass))]
    public interface Exporter : IExporter {
    }

    /// <summary>
    /// Implemented by the caller. ExporterClass calls Begin once with the FAQ count and Progress
    /// after each row with a 1-based index. It then calls Finished once the save succeeds, with
    /// lResult 0, or throws, with the exception's HResult.
    /// </summary>
    [ComImport, Guid("3BD6B006-3FB0-4E8E-8C68-03F60241200B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ExportFaqCallback {
        [DispId(1)]
        void Begin([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, int lTotal);
        [DispId(2)]
        void Progress([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, int iCurrent, int iTotal);
        [DispId(3)]
        void Finished([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, int lResult, [In, MarshalAs(UnmanagedType.BStr)] string bstrResultDesc);
    }

    /// <summary>
    /// Implemented by ImorterClass. SetCallback must come before ImportHistory for any history
    /// progress to be reported; ImportFAQ2 reports through its return value instead.
    /// </summary>
    [ComImport, Guid("9359369A-1F67-4CE7-AB62-F38BFAE46F44"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IImorter {
        [DispId(1)]
        void SetCallback([In, MarshalAs(UnmanagedType.Interface)] ImportCallback pCallback);
        /// <summary>
        /// The files of a history import that has not finished yet.
        /// </summary>
        [DispId(2)]
        ICollection CurrentFiles { get; }
        /// <summary>
        /// bstrFiles holds the paths, each followed by ';'.
        /// </summary>
        [DispId(3)]
        void ImportHistory([In, MarshalAs(UnmanagedType.BStr)] string bstrFiles);
        /// <summary>
        /// ImorterClass throws a COMException for malformed content or a missing header, and
        /// returns Result -1 only when the file cannot be read.
        /// </summary>
        [DispId(4)]
        ImportFaqResult ImportFAQ2([In, MarshalAs(UnmanagedType.BStr)] string bstrFile);
    }

    [ComImport, Guid("9359369A-1F67-4CE7-AB62-F38BFAE46F44"), CoClass(typeof(ImorterClass))]
    public interface Imorter : IImorter {
    }

    /// <summary>
    /// Order of calls from ImportHistory: for each file, StartProcessing, Progress once per line,
    /// then CompleteOneFile or OneFileFailed. Finished comes once after all files, and its two
    /// counts add up to the number of paths.
    /// </summary>
    [ComImport, Guid("2E6D3949-7FAC-4EC1-8151-C5F74997D42E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ImportCallback {
        /// <summary>
        /// lIndex is 0-based, and lTotal counts the paths left after empty entries are removed.
        /// </summary>
        [DispId(1)]
        void StartProcessing([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, int lTotal, int lIndex);
        /// <summary>
        /// lPercentage comes from integer division, so a long file can start at 0: the first of
        /// 1000 lines reports 0.
        /// </summary>
        [DispId(2)]
        void Progress([In, MarshalAs(UnmanagedType.BStr)] string bstrStatus, int lPercentage, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile);
        /// <summary>
        /// ImorterClass passes 0 as lResult.
        /// </summary>
        [DispId(3)]
        void CompleteOneFile([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, int lResult);
        /// <summary>
        /// The description comes before the code in the argument order; ImorterClass passes the
        /// exception's message and HResult.
        /// </summary>
        [DispId(4)]
        void OneFileFailed([In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrDesc, int lCode);
        [DispId(5)]
        void Finished(int lSucceed, int lFailed);
    }

    /// <summary>
    /// Result is 0 when every FAQ was added, 1 when some were skipped and -1 when the file could
    /// not be read.
    /// </summary>
    [ComImport, Guid("ADCFBFF0-91C6-49F9-83AE-3434EE13477E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IImportFaqResult {
        [DispId(1)]
        int Result { get; }
        /// <summary>
        /// Counts the FAQs added, not the rows read; it stays 0 when Result is -1.
        /// </summary>
        [DispId(2)]
        int CountFaq { get; }
        /// <summary>
        /// From ImorterClass this is null when Result is 0, a count summary when Result is 1, and
        /// the read error when Result is -1.
        /// </summary>
        [DispId(3)]
        string Description { get; }
    }

    [ComImport, Guid("ADCFBFF0-91C6-49F9-83AE-3434EE13477E"), CoClass(typeof(ImportFaqResultClass))]
    public interface ImportFaqResult : IImportFaqResult {
    }

    /// <summary>
    /// Items cross as VARIANTs, so one collection can hold strings, numbers or objects;
    /// CurrentFiles fills it with paths.
    /// </summary>
    [ComImport, Guid("46DD3438-E48D-4F98-8281-0A78488A97C0"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICollection {
        [DispId(1)]
        int Count { get; }
        [DispId(2)]
        object Get([In] int lIndex);
        [DispId(3)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object pItem);
        [DispId(4)]
        void Clear();
    }

    [ComImport, Guid("BB35DF0A-8050-4381-9EFE-7FA74A279776"), CoClass(typeof(CollectionClass))]
    public interface Collection : ICollection {
    }

    /// <summary>
    /// All members are get-only: an item is a read-only record inside an auto-service thread's
    /// Items.
    /// </summary>
    [ComImport, Guid("D3569507-7256-4AE3-A381-9E8A86F5A94A"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAutoServiceItem {
        [DispId(1)]
        AutoServiceItemStatus Status { get; }
        [DispId(2)]
        AutoServiceRecordFlag Flag { get; }
        [DispId(3)]
        AutoServiceItemType ItemType { get; }
        [DispId(4)]
        AutoServiceRecordResult Result { get; }
        [DispId(5)]
        string Content { get; }
        [DispId(6)]
        string Contact { get; }
        [DispId(7)]
        string User { get; }
        [DispId(8)]
        string FAQSubject { get; }
        [DispId(9)]
        string FAQAnswer { get; }
        /// <summary>
        /// The FAQ subjects offered by an Options reply, else null.
        /// </summary>
        [DispId(10)]
        ICollection Options { get; }
    }

    [ComImport, Guid("D3569507-7256-4AE3-A381-9E8A86F5A94A"), CoClass(typeof(AutoServiceItemClass))]
    public interface AutoServiceItem : IAutoServiceItem {
    }

    [ComImport, Guid("ACACF23D-40E7-4541-9F72-3246F33A246D"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAutoServiceItemCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] AutoServiceItem pWord);
        [DispId(2)]
        void Clear();
        [DispId(3)]
        int ItemCount { get; }
        [DispId(0)]
        AutoServiceItem this[int lIndex] { get; }
    }

    /// <summary>
    /// DateTime crosses COM as an OLE DATE. ReviewAs is the only method, and ComAliasName keeps the
    /// enum's name in the type library.
    /// </summary>
    [ComImport, Guid("6F050708-B949-4574-8AAA-4EEC9EA1181C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAutoServiceThread {
        [DispId(1)]
        string Contact { get; }
        [DispId(2)]
        string User { get; }
        [DispId(3)]
        IAutoServiceItemCollection Items { get; }
        /// <summary>
        /// When the conversation started.
        /// </summary>
        [DispId(4)]
        DateTime DateTime { get; }
        [DispId(5)]
        bool IsAlive { get; }
        [DispId(6)]
        void ReviewAs([ComAliasName("KnowlegeLib.AutoServiceItemStatus"), In] AutoServiceItemStatus reviewResult);
    }

    [ComImport, Guid("6F050708-B949-4574-8AAA-4EEC9EA1181C"), CoClass(typeof(AutoServiceThreadClass))]
    public interface AutoServiceThread : IAutoServiceThread {
    }

    [ComImport, Guid("9A777E2D-B164-4600-99AD-5ACB178DD9FE"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAutoServiceThreadCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] AutoServiceThread pWord);
        [DispId(2)]
        void Clear();
        [DispId(3)]
        int ItemCount { get; }
        [DispId(0)]
        AutoServiceThread this[int lIndex] { get; }
    }

    /// <summary>
    /// PushMessage takes a contact and message text. Anything the service reports comes back
    /// through the callback set by SetCallback, whose only method is OnResults.
    /// </summary>
    [ComImport, Guid("784BF545-05FF-4414-A634-B712CDFB90DB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITestService {
        [DispId(1)]
        void PushMessage([In, MarshalAs(UnmanagedType.BStr)] string bstrContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrContent);
        [DispId(2)]
        void SetCallback([In, MarshalAs(UnmanagedType.Interface)] TestServiceCallback pCallback);
    }

    [ComImport, Guid("784BF545-05FF-4414-A634-B712CDFB90DB"), CoClass(typeof(TestServiceClass))]
    public interface TestService : ITestService {
    }

    [ComImport, Guid("5535BBC5-DE9D-4343-BDCB-3BBDA0FB67E0"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITestServiceCallback {
        [DispId(1)]
        void OnResults([In, MarshalAs(UnmanagedType.BStr)] string bstrContent);
    }

    [ComImport, Guid("5535BBC5-DE9D-4343-BDCB-3BBDA0FB67E0"), CoClass(typeof(TestServiceCallbackClass))]
    public interface TestServiceCallback : ITestServiceCallback {
    }

    /// <summary>
    /// Time marshals as an OLE DATE; Contact and Body are plain strings.
    /// </summary>
    [ComImport, Guid("CF1A2992-1CAA-4B91-A7FE-22B0B6A7F936"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IChatRecord {
        [DispId(1)]
        DateTime Time { get; }
        [DispId(2)]
        string Contact { get; }
        [DispId(3)]
        string Body { get; }
    }

    [ComImport, Guid("5A699EE2-BB2E-450D-A437-8B4308554BDA"), CoClass(typeof(ChatRecordClass))]
    public interface ChatRecord : IChatRecord {
    }

    [ComImport, Guid("C680C27F-560A-490D-AA1F-4D628F6B1972"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IChatRecordCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] ChatRecord pWord);
        [DispId(2)]
        void Clear();
        [DispId(3)]
        int ItemCount { get; }
        [DispId(0)]
        ChatRecord this[int lIndex] { get; }
    }

    /// <summary>
    /// Has no coclass interface, so C# code cannot create it with new; it can only be obtained from
    /// other calls.
    /// </summary>
    [ComImport, Guid("F7A24C43-ABB2-4992-8921-30CE9ADD4EFB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchResultChatRecords {
        [DispId(1)]
        string Brief { get; }
        [DispId(2)]
        IChatRecordCollection ChatRecords { get; }
    }

    /// <summary>
    /// Declared directly as the dual interface, with no I-prefixed partner or coclass interface;
    /// Price is a double.
    /// </summary>
    [ComImport, Guid("EC2C4C1D-D8C4-4045-A070-C3A90F08EDEB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ShopItem {
        [DispId(1)]
        string Image { get; }
        [DispId(2)]
        string Name { get; }
        [DispId(3)]
        double Price { get; }
        [DispId(4)]
        string URL { get; }
        [DispId(5)]
        ShopItemStatus Status { get; }
    }

    /// <summary>
    /// Empty as declared: LoadShopInfo returns it, but no members can be called through this type.
    /// </summary>
    [ComImport, Guid("D4F74658-D588-4A52-BAFC-AA9FA66282AB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface OnlineShop {
    }

    /// <summary>
    /// AddItem, Remove and Refresh return nothing; the only way this interface offers to follow
    /// their progress is the AnalyzeCallback passed to RegisterCallback.
    /// </summary>
    [ComImport, Guid("E4DA6250-D0B9-49DE-A1FB-4931D8FA670B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IShopManager {
        [DispId(1)]
        void AddItem([In, MarshalAs(UnmanagedType.BStr)] string bstrURL);
        [DispId(2)]
        void RegisterCallback([In, MarshalAs(UnmanagedType.Interface)] AnalyzeCallback pCallback);
        [DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string bstrItemURL);
        [DispId(4)]
        OnlineShop LoadShopInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrShopUrl);
        [DispId(5)]
        ShopItem LoadShopItemInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrItemURL);
        [DispId(6)]
        void Refresh([In, MarshalAs(UnmanagedType.BStr)] string bstrURL);
    }

    [ComImport, Guid("E4DA6250-D0B9-49DE-A1FB-4931D8FA670B"), CoClass(typeof(ShopManagerClass))]
    public interface ShopManager : IShopManager {
    }

    [ComImport, Guid("0A4D543E-FD92-4F11-949A-531A3C11CE38"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAnalyzeCallback {
        /// <summary>
        /// Pregress carries a ProgressCode with a text status, and DownloadShopPregress carries the
        /// same code with an integer progress instead. ComAliasName keeps the enum's name in the
        /// type library while the value crosses as an integer.
        /// </summary>
        [DispId(1)]
        void Pregress([ComAliasName("KnowlegeLib.ProgressCode"), In] ProgressCode lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrItem, [In, MarshalAs(UnmanagedType.BStr)] string bstrStatus);
        [DispId(2)]
        void DownloadShopPregress([ComAliasName("KnowlegeLib.ProgressCode"), In] ProgressCode lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrItem, [In] int lProgress);
    }

    [ComImport, Guid("0A4D543E-FD92-4F11-949A-531A3C11CE38"), CoClass(typeof(AnalyzeCallbackClass))]
    public interface AnalyzeCallback : IAnalyzeCallback {
    }

    [ComImport, Guid("D02A5692-627C-4498-ACEB-279BA40CFCEB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClonable {
        /// <summary>
        /// The argument crosses as a raw IUnknown, so any COM object can be passed, not only dual
        /// interfaces.
        /// </summary>
        [DispId(1)]
        void Clone([In, MarshalAs(UnmanagedType.IUnknown)] object pObj);
    }

    [ComImport, Guid("D02A5692-627C-4498-ACEB-279BA40CFCEB"), CoClass(typeof(ClonableClass))]
    public interface Clonable : IClonable {
    }

    [ComImport, Guid("EAC74676-11E0-46D2-8007-CCDBB0D7BD86"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITrashItem {
    }

    [ComImport, Guid("EAC74676-11E0-46D2-8007-CCDBB0D7BD86"), CoClass(typeof(TrashItemClass))]
    public interface TrashItem : ITrashItem {
    }

    /// <summary>
    /// Unlike the indexed collections, only Put and Clear are declared, so a COM client can fill or
    /// empty it but cannot count or read it.
    /// </summary>
    [ComImport, Guid("F3D00452-9E14-4C49-B125-038C946253F1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITrashItemCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] TrashItem pWord);
        [DispId(2)]
        void Clear();
    }

    [ComImport, Guid("505E3405-68E8-4DBA-A5BA-8D2DC899897B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUser {
    }

    [ComImport, Guid("505E3405-68E8-4DBA-A5BA-8D2DC899897B"), CoClass(typeof(UserClass))]
    public interface User : IUser {
    }

    /// <summary>
    /// Same two-member shape as ITrashItemCollection.
    /// </summary>
    [ComImport, Guid("315B4B4E-2D0E-496E-855C-0B596BB0F5E5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserCollection {
        [DispId(1)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] User pWord);
        [DispId(2)]
        void Clear();
    }

    [ComImport, Guid("B0339639-5BC4-4DAD-BBF0-381F22A7B68D"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Word {
    }

    /// <summary>
    /// Same two-member shape. Its dispatch ids are far larger than the small ids used elsewhere,
    /// and late-bound callers depend on them exactly as declared.
    /// </summary>
    [ComImport, Guid("4264437E-87C0-4FF5-BE93-307EF6A44C8C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWordCollection {
        [DispId(1610678275)]
        void Put([In, MarshalAs(UnmanagedType.Interface)] Word pWord);
        [DispId(1610678276)]
        void Clear();
    }

    [ComImport, Guid("4264437E-87C0-4FF5-BE93-307EF6A44C8C"), CoClass(typeof(WordCollectionClass))]
    public interface WordCollection : IWordCollection {
    }

    /// <summary>
    /// A pure dispinterface: FDispatchable with InterfaceIsIDispatch means its members are reached
    /// only through IDispatch.Invoke, and it declares none here.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("521703B3-18F2-40AA-960C-00209C741407")]
    public interface _IAutoServiceThreadEvents {
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("E6CE4AD8-5D52-4E75-AE86-7FD97578C53D")]
    public interface _IPluginAgentEvents {
    }

    /// <summary>
    /// ComVisible(false) keeps these event interfaces out of the exported type library, and FHidden
    /// hides them in type browsers. ComEventInterface ties each one to its source interface and to
    /// the provider class that manages the connection-point subscription.
    /// </summary>
    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IAutoServiceThreadEvents), typeof(_IAutoServiceThreadEvents_EventProvider))]
    public interface _IAutoServiceThreadEvents_Event {
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IPluginAgentEvents), typeof(_IPluginAgentEvents_EventProvider))]
    public interface _IPluginAgentEvents_Event {
    }

    /// <summary>
    /// AutoServiceStateChanged and NewSession each get an add_/remove_ pair that takes that event's
    /// delegate type.
    /// </summary>
    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IAutoServiceEvents), typeof(_IAutoServiceEvents_EventProvider))]
    public interface _IAutoServiceEvents_Event {
        void add_AutoServiceStateChanged(_IAutoServiceEvents_AutoServiceStateChangedEventHandler handler);
        void remove_AutoServiceStateChanged(_IAutoServiceEvents_AutoServiceStateChangedEventHandler handler);
        void add_NewSession(_IAutoServiceEvents_NewSessionEventHandler handler);
        void remove_NewSession(_IAutoServiceEvents_NewSessionEventHandler handler);
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IContexEvents), typeof(_IContexEvents_EventProvider))]
    public interface _IContexEvents_Event {
        /// <summary>
        /// The same add_/remove_ pattern, here for a single event.
        /// </summary>
        void add_NewQuestionAvailable(_IContexEvents_NewQuestionAvailableEventHandler handler);
        void remove_NewQuestionAvailable(_IContexEvents_NewQuestionAvailableEventHandler handler);
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IKnowledgeMasterEvents), typeof(_IKnowledgeMasterEvents_EventProvider))]
    public interface _IKnowledgeMasterEvents_Event {
        void add_NewContextCreated(_IKnowledgeMasterEvents_NewContextCreatedEventHandler handler);
        void remove_NewContextCreated(_IKnowledgeMasterEvents_NewContextCreatedEventHandler handler);
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IPluginManageEvents), typeof(_IPluginManageEvents_EventProvider))]
    public interface _IPluginManageEvents_Event {
        void add_NewConnection(_IPluginManageEvents_NewConnectionEventHandler handler);
        void remove_NewConnection(_IPluginManageEvents_NewConnectionEventHandler handler);
    }
}
