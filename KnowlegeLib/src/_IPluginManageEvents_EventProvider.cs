/*
 * Connects .NET delegates to the NewConnection event of a COM connection point container. The
 * connection point and sink list are set up on the first add. Each add advises a separate sink
 * helper with the delegate and its cookie. Remove unadvises the first helper with an equal
 * delegate and, if it was the only one left, releases the connection point and resets the fields
 * so a later add starts fresh. Add and remove serialize on the instance lock.
 */
#pragma warning disable 108
namespace KnowlegeLib {
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
internal sealed partial class _IPluginManageEvents_EventProvider : _IPluginManageEvents_Event, IDisposable {
    /// <summary>
    /// Only invoked from add under the lock, while m_ConnectionPoint is null.
    /// </summary>
    private void Init() {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        System.Guid eventGuid = new System.Guid(new byte[] { 0x42, 0x7B, 0x33, 0xBC, 0x2E, 0x96, 0xF9, 0x4D, 0x9D, 0x92, 0x22, 0x86, 0xB2, 0x0E, 0xB4, 0xCF });
        m_ConnectionPointContainer.FindConnectionPoint(ref eventGuid, out connectionPoint);
        m_ConnectionPoint = connectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    public void add_NewConnection(_IPluginManageEvents_NewConnectionEventHandler handler) {
        // Locking on this instance keeps concurrent subscribe and unsubscribe calls from racing on
        // the shared fields.
        System.Threading.Monitor.Enter(this);
        try {
            if (m_ConnectionPoint == null)
                Init();
            // One sink and one Advise per call, so adding the same handler twice creates two
            // sinks.
            _IPluginManageEvents_SinkHelper eventSink = new _IPluginManageEvents_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            eventSink.m_dwCookie = cookie;
            eventSink.m_NewConnectionDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }
    public void remove_NewConnection(_IPluginManageEvents_NewConnectionEventHandler handler) {
        System.Threading.Monitor.Enter(this);
        try {
            if ((m_aEventSinkHelpers != null)) {
                // Counted before removal. With 1 helper, the connection point is released; with
                // more, only the matching helper goes.
                int numHelpers = m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < numHelpers)) {
                    do {
                        _IPluginManageEvents_SinkHelper helper = ((_IPluginManageEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        // Only the first equal delegate is removed, so duplicates need one remove
                        // call each.
                        if (((helper.m_NewConnectionDelegate != null) 
                                    && helper.m_NewConnectionDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((numHelpers > 1)) {
                                break;
                            }
                            // The last helper is gone, so the connection point is released and
                            // both fields are nulled, and the next add runs Init again.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        // Without a match, the loop finishes and nothing changes.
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
    /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer. Nothing
    /// is looked up until the first add.
    /// </summary>
    public _IPluginManageEvents_EventProvider(object container) {
        m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose() {
        // SuppressFinalize keeps the garbage collector from calling Finalize again.
        Finalize();
        System.GC.SuppressFinalize(this);
    }

    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Null before the first add and after the last remove, and remove is a no-op then.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
}
}
