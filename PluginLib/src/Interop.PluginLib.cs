/*
 * Declares the COM event interfaces that plugins raise: login and logout, chat-window activity,
 * and incoming chat messages, plus an event interface with no methods for the window handler. Each
 * interface comes with delegate types and a hidden _Event interface whose ComEventInterface
 * attribute ties .NET add_ and remove_ calls to an event provider. The provider advises a sink
 * helper on the COM connection point. The helper implements the source interface and forwards each
 * incoming call to the delegate stored for it, keeping the cookie that teardown later passes to
 * Unadvise.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PluginLib {
    /// <summary>
    /// A dispatch-only source interface: callers reach Login and Logout by DispId 1 and 2, so those
    /// numbers must stay as they are.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("46020B5B-0B82-410A-B75D-91497480E584")]
    public interface _IPluginBaseEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Login();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Logout();
    }

    /// <summary>
    /// Handler types are hidden from COM and are used only on the .NET side, as the targets that
    /// the sink helper calls.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IPluginBaseEvents_LoginEventHandler();

    [ComVisible(false)]
    public delegate void _IPluginBaseEvents_LogoutEventHandler();

    /// <summary>
    /// Through ComEventInterface, adding or removing a handler on an object cast to this interface
    /// goes to _IPluginBaseEvents_EventProvider.
    /// </summary>
    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IPluginBaseEvents), typeof(_IPluginBaseEvents_EventProvider))]
    public interface _IPluginBaseEvents_Event {
        void add_Login(_IPluginBaseEvents_LoginEventHandler handler);
        void remove_Login(_IPluginBaseEvents_LoginEventHandler handler);
        void add_Logout(_IPluginBaseEvents_LogoutEventHandler handler);
        void remove_Logout(_IPluginBaseEvents_LogoutEventHandler handler);
    }

    /// <summary>
    /// This helper is the sink object the connection point calls; it holds one delegate slot for
    /// each event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IPluginBaseEvents_SinkHelper : _IPluginBaseEvents {
        public _IPluginBaseEvents_LoginEventHandler m_LoginDelegate;
        public _IPluginBaseEvents_LogoutEventHandler m_LogoutDelegate;
        /// <summary>
        /// This is the cookie the connection point returned when the helper was advised; the
        /// provider's Finalize passes it to Unadvise.
        /// </summary>
        public int m_dwCookie;

        public void Login() {
            // A null delegate means no handler is attached for this event, so the incoming call is
            // ignored rather than throwing.
            if (m_LoginDelegate != null)
                m_LoginDelegate();
        }

        public void Logout() {
            if (m_LogoutDelegate != null)
                m_LogoutDelegate();
        }
    }

    /// <summary>
    /// The interface has no methods, so it has no delegates or sink helper, and its _Event
    /// interface below is empty.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("831DAC92-6786-44EC-9E9D-C19B504EE7D8")]
    public interface _IWindowHandlerEvents {
    }

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IWindowHandlerEvents), typeof(_IWindowHandlerEvents_EventProvider))]
    public interface _IWindowHandlerEvents_Event {
    }

    /// <summary>
    /// Each window event carries the window handle as an int, with DispIds 1 to 4 in declaration
    /// order.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0CFCDB17-57B9-4DBF-B604-CE2FF59887F3")]
    public interface _IChatWindowManagerEvents {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void ChatWindowActivated(int hWnd);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void WindowMoved(int hWnd);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void WindowSized(int hWnd);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void WindowClosed(int hWnd);
    }

    [ComVisible(false)]
    public delegate void _IChatWindowManagerEvents_ChatWindowActivatedEventHandler(int hWnd);

    [ComVisible(false)]
    public delegate void _IChatWindowManagerEvents_WindowMovedEventHandler(int hWnd);

    [ComVisible(false)]
    public delegate void _IChatWindowManagerEvents_WindowSizedEventHandler(int hWnd);

    [ComVisible(false)]
    public delegate void _IChatWindowManagerEvents_WindowClosedEventHandler(int hWnd);

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IChatWindowManagerEvents), typeof(_IChatWindowManagerEvents_EventProvider))]
    public interface _IChatWindowManagerEvents_Event {
        void add_ChatWindowActivated(_IChatWindowManagerEvents_ChatWindowActivatedEventHandler handler);
        void remove_ChatWindowActivated(_IChatWindowManagerEvents_ChatWindowActivatedEventHandler handler);
        void add_WindowMoved(_IChatWindowManagerEvents_WindowMovedEventHandler handler);
        void remove_WindowMoved(_IChatWindowManagerEvents_WindowMovedEventHandler handler);
        void add_WindowSized(_IChatWindowManagerEvents_WindowSizedEventHandler handler);
        void remove_WindowSized(_IChatWindowManagerEvents_WindowSizedEventHandler handler);
        void add_WindowClosed(_IChatWindowManagerEvents_WindowClosedEventHandler handler);
        void remove_WindowClosed(_IChatWindowManagerEvents_WindowClosedEventHandler handler);
    }

    /// <summary>
    /// One helper carries all four window-event delegates; any that are left null are skipped when
    /// their event arrives.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IChatWindowManagerEvents_SinkHelper : _IChatWindowManagerEvents {
        public _IChatWindowManagerEvents_ChatWindowActivatedEventHandler m_ChatWindowActivatedDelegate;
        public _IChatWindowManagerEvents_WindowMovedEventHandler m_WindowMovedDelegate;
        public _IChatWindowManagerEvents_WindowSizedEventHandler m_WindowSizedDelegate;
        public _IChatWindowManagerEvents_WindowClosedEventHandler m_WindowClosedDelegate;
        /// <summary>
        /// This cookie is unadvised by the chat-window provider's Finalize.
        /// </summary>
        public int m_dwCookie;

        public void ChatWindowActivated(int hWnd) {
            if (m_ChatWindowActivatedDelegate != null)
                m_ChatWindowActivatedDelegate(hWnd);
        }

        public void WindowMoved(int hWnd) {
            if (m_WindowMovedDelegate != null)
                m_WindowMovedDelegate(hWnd);
        }

        public void WindowSized(int hWnd) {
            if (m_WindowSizedDelegate != null)
                m_WindowSizedDelegate(hWnd);
        }

        public void WindowClosed(int hWnd) {
            if (m_WindowClosedDelegate != null)
                m_WindowClosedDelegate(hWnd);
        }
    }

    /// <summary>
    /// This interface has a single event, which carries the contact and the message text.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("C7BFAA1F-4077-4A6F-885E-2931F513A21B")]
    public interface _IMessageHandlerEvents {
        /// <summary>
        /// Both strings are marshalled in as BSTRs, and the delegate below carries the same
        /// marshalling.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnChatMessage([In, MarshalAs(UnmanagedType.BStr)] string bstrContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrMessage);
    }

    [ComVisible(false)]
    public delegate void _IMessageHandlerEvents_OnChatMessageEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrMessage);

    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IMessageHandlerEvents), typeof(_IMessageHandlerEvents_EventProvider))]
    public interface _IMessageHandlerEvents_Event {
        void add_OnChatMessage(_IMessageHandlerEvents_OnChatMessageEventHandler handler);
        void remove_OnChatMessage(_IMessageHandlerEvents_OnChatMessageEventHandler handler);
    }

    /// <summary>
    /// The sink helper for chat messages forwards the contact and message unchanged to
    /// m_OnChatMessageDelegate.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IMessageHandlerEvents_SinkHelper : _IMessageHandlerEvents {
        public _IMessageHandlerEvents_OnChatMessageEventHandler m_OnChatMessageDelegate;
        public int m_dwCookie;

        /// <summary>
        /// Nothing is forwarded when no handler has been added for OnChatMessage.
        /// </summary>
        public void OnChatMessage(string bstrContact, string bstrMessage) {
            if (m_OnChatMessageDelegate != null)
                m_OnChatMessageDelegate(bstrContact, bstrMessage);
        }
    }
}
