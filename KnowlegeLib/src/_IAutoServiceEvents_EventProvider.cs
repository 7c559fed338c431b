/*
 * Connects .NET delegates to the AutoServiceStateChanged and NewSession events of a COM object
 * that exposes connection points. The constructor keeps the container. The first add looks up the
 * connection point by a fixed interface GUID and creates the sink list. Every add advises a fresh
 * sink helper that holds one delegate and its cookie. Remove unadvises the first helper with an
 * equal delegate, and if that helper was the last of either event it releases the connection point
 * so the next add starts over. All add and remove calls lock on the instance.
 */
#pragma warning disable 108
namespace KnowlegeLib {
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
internal sealed partial class _IAutoServiceEvents_EventProvider : _IAutoServiceEvents_Event, IDisposable {
    /// <summary>
    /// Runs lazily under the lock from the add methods, only when m_ConnectionPoint is null, and it
    /// also replaces the sink list with an empty one.
    /// </summary>
    private void Init() {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        // Identifies the outgoing event interface whose connection point the container is asked
        // for.
        System.Guid eventGuid = new System.Guid(new byte[] { 0x62, 0xA3, 0xDC, 0x67, 0x6F, 0x11, 0x1F, 0x48, 0xBA, 0x7D, 0xF3, 0xA6, 0x5D, 0xB8, 0x19, 0xD2 });
        m_ConnectionPointContainer.FindConnectionPoint(ref eventGuid, out connectionPoint);
        m_ConnectionPoint = connectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    public void add_AutoServiceStateChanged(_IAutoServiceEvents_AutoServiceStateChangedEventHandler handler) {
        // Locks on this instance so concurrent adds and removes cannot interleave their updates to
        // the list and the connection point.
        System.Threading.Monitor.Enter(this);
        try {
            // Null before the first add, and again after the last remove has released the
            // connection point.
            if (m_ConnectionPoint == null)
                Init();
            // Each subscription gets its own sink and its own Advise call, so adding the same
            // handler twice yields two sinks with two cookies.
            _IAutoServiceEvents_SinkHelper eventSink = new _IAutoServiceEvents_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            // Remove later passes this cookie to Unadvise to detach exactly this sink.
            eventSink.m_dwCookie = cookie;
            eventSink.m_AutoServiceStateChangedDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }
    public void remove_AutoServiceStateChanged(_IAutoServiceEvents_AutoServiceStateChangedEventHandler handler) {
        System.Threading.Monitor.Enter(this);
        try {
            // Null until the first add and after the last sink is gone, and in that case removing
            // does nothing.
            if ((m_aEventSinkHelpers != null)) {
                // Taken before removal, this counts helpers of both events because they share one
                // list. For example, with one AutoServiceStateChanged helper and one NewSession
                // helper it is 2, so removing either one keeps the connection point alive.
                int numHelpers = m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < numHelpers)) {
                    do {
                        _IAutoServiceEvents_SinkHelper helper = ((_IAutoServiceEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        // NewSession helpers have a null delegate here and are skipped. Only the
                        // first equal delegate is removed, so duplicates need one remove call
                        // each.
                        if (((helper.m_AutoServiceStateChangedDelegate != null) 
                                    && helper.m_AutoServiceStateChangedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Other helpers remain, so the connection point is still needed.
                            if ((numHelpers > 1)) {
                                break;
                            }
                            // The removed helper was the only one, so the connection point is
                            // released and both fields are nulled, which makes a later add run
                            // Init again.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        // With no match, the loop ends after numHelpers steps and changes nothing.
                        index = (index + 1);
                    }
                    while ((index < numHelpers));
                }
            }
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }
    /// <summary>
    /// Same flow as add_AutoServiceStateChanged, except that the delegate goes into the NewSession
    /// slot of its own sink.
    /// </summary>
    public void add_NewSession(_IAutoServiceEvents_NewSessionEventHandler handler) {
        System.Threading.Monitor.Enter(this);
        try {
            if (m_ConnectionPoint == null)
                Init();
            _IAutoServiceEvents_SinkHelper eventSink = new _IAutoServiceEvents_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            eventSink.m_dwCookie = cookie;
            eventSink.m_NewSessionDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }
    public void remove_NewSession(_IAutoServiceEvents_NewSessionEventHandler handler) {
        System.Threading.Monitor.Enter(this);
        try {
            if ((m_aEventSinkHelpers != null)) {
                int numHelpers = m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < numHelpers)) {
                    do {
                        _IAutoServiceEvents_SinkHelper helper = ((_IAutoServiceEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        // Matching looks only at the NewSession slot, so an equal handler
                        // registered for the other event is left in place.
                        if (((helper.m_NewSessionDelegate != null) 
                                    && helper.m_NewSessionDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((numHelpers > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < numHelpers));
                }
            }
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer. No
    /// connection point is looked up until the first add.
    /// </summary>
    public _IAutoServiceEvents_EventProvider(object container) {
        m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose() {
        // Finalize does the cleanup, and SuppressFinalize keeps the garbage collector from running
        // it again.
        Finalize();
        System.GC.SuppressFinalize(this);
    }

    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Sink helpers for both events, in add order. It is null before the first add and after the
    /// last remove.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
}
}
