namespace KnowlegeLib
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Event sink for _IPluginAgentEvents; it has no handler fields, so connecting it forwards no
	/// calls. m_dwCookie holds the connection-point cookie, which stays 0 until a connection is
	/// made.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IPluginAgentEvents_SinkHelper : _IPluginAgentEvents
	{
		public int m_dwCookie;

		internal _IPluginAgentEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
		}
	}

	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IContexEvents_SinkHelper : _IContexEvents
	{
		public _IContexEvents_NewQuestionAvailableEventHandler m_NewQuestionAvailableDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Called by the engine on its own thread. With no handler set the event is dropped, so
		/// events that arrive before a handler is assigned are lost.
		/// </summary>
		public void NewQuestionAvailable()
		{
			// The delegate is read twice, so clearing the field from another thread between the
			// check and the call can still throw.
			if (this.m_NewQuestionAvailableDelegate != null)
			{
				this.m_NewQuestionAvailableDelegate();
			}
		}

		/// <summary>
		/// Cookie 0 means the sink is not connected yet. The cookie is needed later to unadvise, so
		/// it must be kept after connecting.
		/// </summary>
		internal _IContexEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NewQuestionAvailableDelegate = null;
		}
	}

	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IPluginManageEvents_SinkHelper : _IPluginManageEvents
	{
		public _IPluginManageEvents_NewConnectionEventHandler m_NewConnectionDelegate;

		public int m_dwCookie;

		/// <summary>
		/// The engine's plugin object is passed to the handler as it is. The sink does no null
		/// check on it.
		/// </summary>
		public void NewConnection(IPluginBase a)
		{
			if (this.m_NewConnectionDelegate != null)
			{
				this.m_NewConnectionDelegate(a);
			}
		}

		internal _IPluginManageEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NewConnectionDelegate = null;
		}
	}

	/// <summary>
	/// Like the plugin-agent sink, this has no handler fields, so thread events are not forwarded
	/// to managed code.
	/// </summary>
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
		public _IAutoServiceEvents_AutoServiceStateChangedEventHandler m_AutoServiceStateChangedDelegate;

		public _IAutoServiceEvents_NewSessionEventHandler m_NewSessionDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Forwards the new state value unchanged, including values outside AutoServiceState,
		/// because COM does not check enum values.
		/// </summary>
		public void AutoServiceStateChanged(AutoServiceState a)
		{
			if (this.m_AutoServiceStateChangedDelegate != null)
			{
				this.m_AutoServiceStateChangedDelegate(a);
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
		/// Both strings come from BSTRs and are passed on in the same order, a then b. Swapping
		/// them changes their meaning for every handler.
		/// </summary>
		public void NewContextCreated(string a, string b)
		{
			if (this.m_NewContextCreatedDelegate != null)
			{
				this.m_NewContextCreatedDelegate(a, b);
			}
		}

		internal _IKnowledgeMasterEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_NewContextCreatedDelegate = null;
		}
	}

	/// <summary>
	/// A COM coclass. Its members are implemented by the registered engine, so creating it fails if
	/// the class with this GUID is not registered.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None), Guid("E2E92F96-1637-4A79-893B-304C783EBFFC")]
	public class AnalyzeCallbackClass : IAnalyzeCallback, AnalyzeCallback
	{
		/// <summary>
		/// The misspelling Pregress is part of the COM interface. Renaming it breaks the binding to
		/// the engine.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Pregress([ComAliasName("KnowlegeLib.ProgressCode"), In] ProgressCode lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrItem, [In, MarshalAs(UnmanagedType.BStr)] string bstrStatus);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void DownloadShopPregress([ComAliasName("KnowlegeLib.ProgressCode"), In] ProgressCode lCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrItem, [In] int lProgress);
	}

	[Guid("5B1BC9B6-3D60-446B-B4BC-7A6BA11E8710"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComImport]
	public class AutoServiceItemClass : IAutoServiceItem, AutoServiceItem, IAutoServiceItemCollection
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] AutoServiceItem pWord);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Clear();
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

	[Guid("AA0F4373-4A3E-4164-8A51-6BF976363AE7")]
	public enum AutoServiceRecordFlag
	{
		/// <summary>
		/// The values start at 1, and no value is defined for 0.
		/// </summary>
		AutoServiceRecordFlagInitialQustion = 1,
		AutoServiceRecordFlagOptions = 2,
		AutoServiceRecordFlagChoise = 3,
		AutoServiceRecordFlagChoiseDetail = 4,
		AutoServiceRecordFlagExactMatch = 5,
		/// <summary>
		/// The misspelling Autu matches the type library and must stay as it is.
		/// </summary>
		AutuServiceRecordFlagNotFound = 6
	}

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
	[ClassInterface(ClassInterfaceType.None), ComImport, ComSourceInterfaces("KnowlegeLib._IAutoServiceThreadEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("D916FF44-2F12-4D1A-A37C-FD46B56B9638")]
	public class AutoServiceThreadClass : IAutoServiceThread, AutoServiceThread, _IAutoServiceThreadEvents_Event, IAutoServiceThreadCollection
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReviewAs([ComAliasName("KnowlegeLib.AutoServiceItemStatus"), In] AutoServiceItemStatus reviewResult);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] AutoServiceThread pWord);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Clear();
	}

	[Guid("5A699EE2-BB2E-450D-A437-8B4308554BDA"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComImport]
	public class ChatRecordClass : IChatRecord, ChatRecord, IChatRecordCollection
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Put([In, MarshalAs(UnmanagedType.Interface)] ChatRecord pWord);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Clear();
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

	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, Guid("BB35DF0A-8050-4381-9EFE-7FA74A279776")]
	public class CollectionClass : ICollection, Collection
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object Get([In] int lIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Add([In, MarshalAs(UnmanagedType.Struct)] object pItem);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Clear();
	}
}
