/*
 * Connects .NET delegates to the NewContextCreated event of a COM connection point container. The
 * first add finds the connection point by a fixed GUID and creates the sink list. Each add advises
 * a new sink helper holding one delegate and its cookie. Remove unadvises the first helper whose
 * delegate is equal, and after the only remaining helper goes, it releases the connection point
 * and clears the state so a later add reinitializes. Add and remove lock on the instance.
 */
#pragma warning disable 108
namespace KnowlegeLib {
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
internal sealed partial class _IKnowledgeMasterEvents_EventProvider : _IKnowledgeMasterEvents_Event, IDisposable {
    /// <summary>
    /// Reached only from add, under the lock, while m_ConnectionPoint is null.
    /// </summary>
    private void Init() {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        System.Guid eventGuid = new System.Guid(new byte[] { 0xBA, 0xD0, 0xF9, 0x95, 0x22, 0x8E, 0xE4, 0x40, 0x82, 0xCC, 0xFE, 0x71, 0x9A, 0x03, 0x0A, 0xE6 });
        m_ConnectionPointContainer.FindConnectionPoint(ref eventGuid, out connectionPoint);
        m_ConnectionPoint = connectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    public void add_NewContextCreated(_IKnowledgeMasterEvents_NewContextCreatedEventHandler handler) {
        // Locking on this instance keeps the list and the connection point consistent across
        // threads.
        System.Threading.Monitor.Enter(this);
        try {
            if (m_ConnectionPoint == null)
                Init();
            // Every call advises its own sink, so duplicate subscriptions get distinct cookies.
            _IKnowledgeMasterEvents_SinkHelper eventSink = new _IKnowledgeMasterEvents_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            // The cookie is what remove hands to Unadvise for this sink.
            eventSink.m_dwCookie = cookie;
            eventSink.m_NewContextCreatedDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }
    public void remove_NewContextCreated(_IKnowledgeMasterEvents_NewContextCreatedEventHandler handler) {
        System.Threading.Monitor.Enter(this);
        try {
            if ((m_aEventSinkHelpers != null)) {
                // Counted before removal. With 2 helpers, removing one keeps the connection point;
                // with 1, it is released.
                int numHelpers = m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < numHelpers)) {
                    do {
                        _IKnowledgeMasterEvents_SinkHelper helper = ((_IKnowledgeMasterEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        // Only the first helper with an equal delegate is removed on each call.
                        if (((helper.m_NewContextCreatedDelegate != null) 
                                    && helper.m_NewContextCreatedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((numHelpers > 1)) {
                                break;
                            }
                            // No helpers remain, so the connection point is released and both
                            // fields are nulled, which makes the next add call Init.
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
    /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer. The
    /// connection point lookup is deferred to the first add.
    /// </summary>
    public _IKnowledgeMasterEvents_EventProvider(object container) {
        m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose() {
        // SuppressFinalize prevents a second run of Finalize by the garbage collector.
        Finalize();
        System.GC.SuppressFinalize(this);
    }

    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Null before the first add and after the last remove, and remove does nothing while it is
    /// null.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
}
}
