/*
 * Connects .NET delegates to the NewQuestionAvailable event of a COM connection point container.
 * The connection point and sink list are created lazily on the first add. Each add advises its own
 * sink helper carrying the delegate and cookie. Remove unadvises the first helper with an equal
 * delegate and, when no helpers remain, releases the connection point so the next add starts over.
 * Add and remove lock on the instance.
 */
#pragma warning disable 108
namespace KnowlegeLib {
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
internal sealed partial class _IContexEvents_EventProvider : _IContexEvents_Event, IDisposable {
    /// <summary>
    /// Called only from add under the lock, and only while m_ConnectionPoint is null.
    /// </summary>
    private void Init() {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        System.Guid eventGuid = new System.Guid(new byte[] { 0x6D, 0xD5, 0x34, 0x50, 0x81, 0xE1, 0x29, 0x4B, 0x9A, 0x77, 0x42, 0x8F, 0x6F, 0xBD, 0x76, 0x0D });
        m_ConnectionPointContainer.FindConnectionPoint(ref eventGuid, out connectionPoint);
        m_ConnectionPoint = connectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }
    public void add_NewQuestionAvailable(_IContexEvents_NewQuestionAvailableEventHandler handler) {
        // Locking on this instance serializes subscribers on different threads.
        System.Threading.Monitor.Enter(this);
        try {
            if (m_ConnectionPoint == null)
                Init();
            // A separate sink and Advise per call, so one handler added twice receives two
            // cookies.
            _IContexEvents_SinkHelper eventSink = new _IContexEvents_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            eventSink.m_dwCookie = cookie;
            eventSink.m_NewQuestionAvailableDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        finally {
            System.Threading.Monitor.Exit(this);
        }
    }
    public void remove_NewQuestionAvailable(_IContexEvents_NewQuestionAvailableEventHandler handler) {
        System.Threading.Monitor.Enter(this);
        try {
            if ((m_aEventSinkHelpers != null)) {
                // Counted before removal. With 1 helper, removing it releases the connection
                // point; with 3, one is removed and 2 remain advised.
                int numHelpers = m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < numHelpers)) {
                    do {
                        _IContexEvents_SinkHelper helper = ((_IContexEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        // Only the first equal delegate is removed per call.
                        if (((helper.m_NewQuestionAvailableDelegate != null) 
                                    && helper.m_NewQuestionAvailableDelegate.Equals(handler))) {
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
                        // If nothing matches, the call ends without changes.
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
    /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer, and no
    /// lookup happens yet.
    /// </summary>
    public _IContexEvents_EventProvider(object container) {
        m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose() {
        // SuppressFinalize stops the garbage collector from repeating Finalize.
        Finalize();
        System.GC.SuppressFinalize(this);
    }

    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Null before the first add and after the last remove. An empty or missing list makes remove a
    /// no-op.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
}
}
