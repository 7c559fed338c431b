/*
 * Defines the COM-visible types of a knowledge and auto-service library. The event sink helpers
 * forward COM event calls to delegates, and the ComImport classes send every call to their native
 * COM objects. AutoServiceThreadClass and CollectionClass run the automatic FAQ conversation in
 * managed code. Answer takes a contact's message and checks whether it picks a number from the
 * previous options reply; if not, it matches the text through Engine.Match. Exchange then appends
 * a request item and a reply item to the thread and returns the reply text. Engine.Setting values
 * set the session lifetime and whether the FAQ subject comes before the answer.
 */
namespace KnowlegeLib
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// This sink declares no event methods, so it carries only the connection cookie.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IPluginAgentEvents_SinkHelper : _IPluginAgentEvents
	{
		/// <summary>
		/// Starts at 0 in the constructor; nothing shown in this class reads or changes it.
		/// </summary>
		public int m_dwCookie;

		internal _IPluginAgentEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
		}
	}

	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IContexEvents_SinkHelper : _IContexEvents
	{
		/// <summary>
		/// Stays null until assigned; while it is null, NewQuestionAvailable does nothing.
		/// </summary>
		public _IContexEvents_NewQuestionAvailableEventHandler m_NewQuestionAvailableDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Calls the handler only when one is set, so an event with no listener returns quietly.
		/// </summary>
		public void NewQuestionAvailable()
		{
			if (this.m_NewQuestionAvailableDelegate != null)
			{
				this.m_NewQuestionAvailableDelegate();
			}
		}

		internal _IContexEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NewQuestionAvailableDelegate = null;
		}
	}

	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IPluginManageEvents_SinkHelper : _IPluginManageEvents
	{
		/// <summary>
		/// Receives the plugin object exactly as the event passes it; NewConnection does not check
		/// it.
		/// </summary>
		public _IPluginManageEvents_NewConnectionEventHandler m_NewConnectionDelegate;

		public int m_dwCookie;

		public void NewConnection(IPluginBase pPlugin)
		{
			if (this.m_NewConnectionDelegate != null)
			{
				this.m_NewConnectionDelegate(pPlugin);
			}
		}

		internal _IPluginManageEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NewConnectionDelegate = null;
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IAutoServiceThreadEvents_SinkHelper : _IAutoServiceThreadEvents
	{
		public int m_dwCookie;

		internal _IAutoServiceThreadEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IAutoServiceEvents_SinkHelper : _IAutoServiceEvents
	{
		/// <summary>
		/// The two delegates are independent, so a listener can subscribe to state changes, new
		/// sessions, or both.
		/// </summary>
		public _IAutoServiceEvents_AutoServiceStateChangedEventHandler m_AutoServiceStateChangedDelegate;

		public _IAutoServiceEvents_NewSessionEventHandler m_NewSessionDelegate;

		public int m_dwCookie;

		/// <summary>
		/// The new state is passed on unchanged as one of the AutoServiceState values.
		/// </summary>
		public void AutoServiceStateChanged(AutoServiceState newState)
		{
			if (this.m_AutoServiceStateChangedDelegate != null)
			{
				this.m_AutoServiceStateChangedDelegate(newState);
			}
		}

		public void NewSession()
		{
			if (this.m_NewSessionDelegate != null)
			{
				this.m_NewSessionDelegate();
			}
		}

		internal _IAutoServiceEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_AutoServiceStateChangedDelegate = null;
			this.m_NewSessionDelegate = null;
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IKnowledgeMasterEvents_SinkHelper : _IKnowledgeMasterEvents
	{
		public _IKnowledgeMasterEvents_NewContextCreatedEventHandler m_NewContextCreatedDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Both strings come from BSTRs and are passed on in the same order, user then
		/// contact. Swapping them changes their meaning for every handler.
		/// </summary>
		public void NewContextCreated(string bstrUser, string bstrContact)
		{
			if (this.m_NewContextCreatedDelegate != null)
			{
				this.m_NewContextCreatedDelegate(bstrUser, bstrContact);
			}
		}

		internal _IKnowledgeMasterEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NewContextCreatedDelegate = null;
		}
	}

	/// <summary>
	/// With ComImport and extern InternalCall members, every call goes to the COM class named by
	/// the Guid, not to managed code.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None), Guid("E2E92F96-1637-4A79-893B-304C783EBFFC")]
	public class AnalyzeCallbackClass : IAnalyzeCallback, AnalyzeCallback
	{
		/// <summary>
		/// Pregress and DownloadShopPregress send the item and status as BSTRs; the download
		/// variant sends an integer progress in place of a status string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Pregress([ComAliasName("KnowlegeLib.ProgressCode"), In] ProgressCode lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrItem, [In, MarshalAs(UnmanagedType.BStr)] string bstrStatus);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void DownloadShopPregress([ComAliasName("KnowlegeLib.ProgressCode"), In] ProgressCode lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrItem, [In] int lProgress);
	}

	/// <summary>
	/// One message of a conversation, and also the collection of a conversation's messages.
	/// </summary>
	[Guid("5B1BC9B6-3D60-446B-B4BC-7A6BA11E8710"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
	public class AutoServiceItemClass : ItemCollection<AutoServiceItem>, IAutoServiceItem, AutoServiceItem, IAutoServiceItemCollection
	{
		/// <summary>
		/// Only code in this assembly can set these; Exchange fills them in when it creates each
		/// request and reply.
		/// </summary>
		public virtual AutoServiceItemStatus Status { get; internal set; }

		public virtual AutoServiceRecordFlag Flag { get; internal set; }

		public virtual AutoServiceItemType ItemType { get; internal set; }

		public virtual AutoServiceRecordResult Result { get; internal set; }

		public virtual string Content { get; internal set; }

		public virtual string Contact { get; internal set; }

		public virtual string User { get; internal set; }

		public virtual string FAQSubject { get; internal set; }

		public virtual string FAQAnswer { get; internal set; }

		/// <summary>
		/// Holds the numbered FAQ subjects on an Options reply and is null on every other item.
		/// </summary>
		public virtual ICollection Options { get; internal set; }
	}

	[Guid("055437B9-14E9-46FF-B1A3-726A40258118")]
	public enum AutoServiceItemStatus
	{
		AutoServiceItemStatusNone = 0,
		AutoServiceItemStatusReviewedAsGood = 1,
		AutoServiceItemStatusReviewedAsBad = 2,
		AutoServiceItemStatusReviewed = 3
	}

	[Guid("78CCE5BE-E169-43AF-A7B7-52978A6F31CD")]
	public enum AutoServiceItemType
	{
		AutoServiceItemNone = 0,
		AutoServiceItemReply = 1,
		AutoServiceItemRequest = 2
	}

	/// <summary>
	/// No member has the value 0, so an item whose Flag was never set holds a value outside the
	/// named ones.
	/// </summary>
	[Guid("AA0F4373-4A3E-4164-8A51-6BF976363AE7")]
	public enum AutoServiceRecordFlag
	{
		AutoServiceRecordFlagInitialQustion = 1,
		AutoServiceRecordFlagOptions = 2,
		AutoServiceRecordFlagChoise = 3,
		AutoServiceRecordFlagChoiseDetail = 4,
		AutoServiceRecordFlagExactMatch = 5,
		AutuServiceRecordFlagNotFound = 6
	}

	/// <summary>
	/// Pending marks a question that matched no FAQ, and HasPendingQuestion looks for it.
	/// </summary>
	[Guid("045D9F46-EDEE-44F7-A915-9A2650CD9E7C")]
	public enum AutoServiceRecordResult
	{
		AutoServiceRecordResultNone = 0,
		AutoServiceRecordResultOptionsReplied = 1,
		AutoServiceRecordResultExactMatch = 2,
		AutoServiceRecordResultOptionDetailReplied = 3,
		AutoServiceRecordResultPending = 4
	}

	[Guid("9DEA1FE4-7CFE-4D72-997F-897EA126DA18")]
	public enum AutoServiceState
	{
		AutoServiceStateDisabled = 0,
		AutoServiceStateSemi = 1,
		AutoServiceStateAuto = 2
	}

	/// <summary>
	/// The ComSourceInterfaces string is double-null-terminated, as the attribute requires when
	/// several names are listed in one string.
	/// </summary>
	/// <summary>
	/// One conversation of the auto service with a contact, and also a collection of
	/// conversations. A question gets an InitialQustion request and a reply: ExactMatch for one
	/// clear FAQ, Options for several, NotFound for none, which leaves the question Pending. A
	/// number answering Options gets a Choise request and a ChoiseDetail reply.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("KnowlegeLib._IAutoServiceThreadEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("D916FF44-2F12-4D1A-A37C-FD46B56B9638")]
	public class AutoServiceThreadClass : ItemCollection<AutoServiceThread>, IAutoServiceThread, AutoServiceThread, _IAutoServiceThreadEvents_Event, IAutoServiceThreadCollection
	{
		/// <summary>
		/// Items in the order Put added them; the Items property hands out this same instance, so
		/// callers see live contents.
		/// </summary>
		private readonly AutoServiceItemClass _items = new AutoServiceItemClass();
		/// <summary>
		/// Updated by every Answer, while DateTime keeps the creation time.
		/// </summary>
		private System.DateTime _lastMessage;

		public AutoServiceThreadClass()
		{
		}

		/// <summary>
		/// User is the operating-system account running the process. The parameterless constructor
		/// sets neither the names nor _lastMessage, so IsAlive measures from the default DateTime.
		/// </summary>
		internal AutoServiceThreadClass(string contact)
		{
			Contact = contact;
			User = System.Environment.UserName;
			DateTime = _lastMessage = System.DateTime.Now;
		}

		public virtual string Contact { get; private set; }

		public virtual string User { get; private set; }

		public virtual IAutoServiceItemCollection Items
		{
			get { return _items; }
		}

		public virtual System.DateTime DateTime { get; private set; }

		/// <summary>
		/// Alive while its last message is younger than /AutoService/SessionLifeTime minutes, 10
		/// when that is not set.
		/// </summary>
		public virtual bool IsAlive
		{
			get
			{
				int minutes;
				// A missing or non-numeric setting falls back to 10, and a value of 0 or below
				// makes the thread never alive.
				if (!int.TryParse(Engine.Setting("/AutoService/SessionLifeTime"), out minutes))
					minutes = 10;
				// The comparison is strict: with the default of 10, a last message 9.5 minutes old
				// is alive and one exactly 10 minutes old is not.
				return (System.DateTime.Now - _lastMessage).TotalMinutes < minutes;
			}
		}

		internal bool HasPendingQuestion
		{
			// Request and reply both carry the Result, so one NotFound exchange adds two pending
			// items. Any review other than None stops them counting.
			get { return _items.List.Any(item => item.Result == AutoServiceRecordResult.AutoServiceRecordResultPending && item.Status == AutoServiceItemStatus.AutoServiceItemStatusNone); }
		}

		public virtual void ReviewAs([ComAliasName("KnowlegeLib.AutoServiceItemStatus"), In] AutoServiceItemStatus reviewResult)
		{
			// Every item, request or reply, gets the same status; reviewing as None makes
			// unanswered questions count as pending again.
			foreach (AutoServiceItemClass item in _items.List)
				item.Status = reviewResult;
		}

		/// <summary>
		/// One FAQ is clear when it is the only match or scores at least twice the next one.
		/// </summary>
		internal string Answer(string text)
		{
			_lastMessage = System.DateTime.Now;
			// Exchange always puts the reply last, so this is the previous reply, and only an
			// Options reply accepts a number.
			var offer = _items.List.LastOrDefault() as AutoServiceItemClass;
			int choice;
			// Example: with three options, " 2 " trims to 2 and picks Options.Get(1), while "0",
			// "4" or "two" go on to normal matching.
			if (offer != null && offer.Flag == AutoServiceRecordFlag.AutoServiceRecordFlagOptions
				&& int.TryParse(text.Trim(), out choice) && choice >= 1 && choice <= offer.Options.Count)
			{
				// The stored subject string is looked up through Engine.Faq; a null result sends
				// the text on to normal matching as a new question.
				FAQEntryClass chosen = Engine.Faq(offer.Options.Get(choice - 1) as string);
				if (chosen != null)
					return Exchange(text, AutoServiceRecordFlag.AutoServiceRecordFlagChoise, AutoServiceRecordFlag.AutoServiceRecordFlagChoiseDetail, AutoServiceRecordResult.AutoServiceRecordResultOptionDetailReplied, chosen, null);
			}
			var matches = Engine.Match(text);
			// Key is the FAQ entry and Value its score. Example: scores 6 and 3 give 6 >= 6, a
			// clear match on the first; scores 5 and 3 fall through to options.
			if (matches.Count == 1 || matches.Count > 1 && matches[0].Value >= 2 * matches[1].Value)
				return Exchange(text, AutoServiceRecordFlag.AutoServiceRecordFlagInitialQustion, AutoServiceRecordFlag.AutoServiceRecordFlagExactMatch, AutoServiceRecordResult.AutoServiceRecordResultExactMatch, matches[0].Key, null);
			if (matches.Count > 1)
			{
				// Subjects keep the order of matches, so the number a contact sends maps back to
				// the same entry in Answer.
				var options = new CollectionClass();
				foreach (var match in matches)
					options.Add(match.Key.Subject);
				return Exchange(text, AutoServiceRecordFlag.AutoServiceRecordFlagInitialQustion, AutoServiceRecordFlag.AutoServiceRecordFlagOptions, AutoServiceRecordResult.AutoServiceRecordResultOptionsReplied, null, options);
			}
			// No match at all gives a NotFound reply and leaves the question Pending.
			return Exchange(text, AutoServiceRecordFlag.AutoServiceRecordFlagInitialQustion, AutoServiceRecordFlag.AutuServiceRecordFlagNotFound, AutoServiceRecordResult.AutoServiceRecordResultPending, null, null);
		}

		private string Exchange(string text, AutoServiceRecordFlag asked, AutoServiceRecordFlag replied, AutoServiceRecordResult result, FAQEntryClass faq, CollectionClass options)
		{
			var reply = new StringBuilder();
			bool includeSubject;
			if (faq != null)
			{
				// bool.TryParse ignores case, so "true" or "True" adds the subject line; a missing
				// or other value gives the answer alone.
				if (bool.TryParse(Engine.Setting("/AutoService/IncludeFaqSubject"), out includeSubject) && includeSubject)
					reply.Append(faq.Subject).Append("\r\n");
				reply.Append(faq.Answer);
			}
			else if (options != null)
			{
				// Asks which of the listed questions is meant and to reply with its number. Each
				// option follows on its own line, for example "\r\n1. A\r\n2. B".
				reply.Append("您想咨询的是以下哪个问题？请回复序号：");
				for (int i = 0; i < options.Count; i++)
					reply.Append("\r\n").Append(i + 1).Append(". ").Append(options.Get(i));
			}
			else
			{
				// Tells the contact that the question was received and that staff will reply soon.
				reply.Append("您的问题已经收到，客服人员会尽快回复您。");
			}
			// The request must go in before the reply, because Answer treats the last item as the
			// reply to pick options from.
			_items.Put(new AutoServiceItemClass { ItemType = AutoServiceItemType.AutoServiceItemRequest, Flag = asked, Result = result, Content = text, Contact = Contact, User = User });
			// The FAQ fields are filled only when an entry was chosen; Options is stored so that
			// the next numeric message can index it.
			_items.Put(new AutoServiceItemClass { ItemType = AutoServiceItemType.AutoServiceItemReply, Flag = replied, Result = result, Content = reply.ToString(), Contact = Contact, User = User, FAQSubject = faq == null ? null : faq.Subject, FAQAnswer = faq == null ? null : faq.Answer, Options = options });
			return reply.ToString();
		}
	}

	/// <summary>
	/// One native object serves both as a single chat record and as the collection, and the runtime
	/// sends all of its members to COM.
	/// </summary>
	[Guid("5A699EE2-BB2E-450D-A437-8B4308554BDA"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComImport]
	public class ChatRecordClass : IChatRecord, ChatRecord, IChatRecordCollection
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] ChatRecord pWord);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Clear();

		public virtual extern System.DateTime Time { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		public virtual extern string Contact { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		public virtual extern string Body { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		public virtual extern int ItemCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		public virtual extern ChatRecord this[int lIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
	}

	[Guid("AB74DD3F-E5A1-4759-B212-C3C9DEA0FDED")]
	public enum ChatWindowStyle
	{
		WindowStyleNone = 0,
		WindowStyleWW2008 = 1,
		WindowStyleWW2010 = 2
	}

	[Guid("EB32CDC9-6A5A-47E3-A2B0-05F8B30D9F11"), ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class ClonableClass : IClonable, Clonable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Clone([In, MarshalAs(UnmanagedType.IUnknown)] object pObj);
	}

	/// <summary>
	/// A managed list exposed through COM; items are marshalled as VARIANTs, as the Struct
	/// marshalling on Get and Add shows.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("BB35DF0A-8050-4381-9EFE-7FA74A279776")]
	public class CollectionClass : ICollection, Collection
	{
		private readonly List<object> _items = new List<object>();

		public virtual int Count
		{
			get { return _items.Count; }
		}

		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual object Get([In] int lIndex)
		{
			// Zero-based, while the numbers shown to contacts start at 1; an index outside 0 to
			// Count - 1 makes List throw ArgumentOutOfRangeException.
			return _items[lIndex];
		}

		public virtual void Add([In, MarshalAs(UnmanagedType.Struct)] object pItem)
		{
			_items.Add(pItem);
		}

		public virtual void Clear()
		{
			_items.Clear();
		}
	}
}
