/*
 * Bridges .NET event subscriptions for four chat-window events onto a COM connection point found
 * through the container passed to the constructor. The connection point is looked up lazily by
 * Init on the first add call. Each add then creates its own sink helper, registers it with Advise,
 * and stores the returned cookie and the handler in it. All four event types share one list of
 * sink helpers. Each remove finds the first helper holding an equal delegate, unadvises it by
 * cookie, and releases the connection point once the list empties, so a later add starts again
 * from Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace PluginLib
{
    internal sealed partial class _IChatWindowManagerEvents_EventProvider : _IChatWindowManagerEvents_Event, IDisposable
    {
        //Variable storing the reference to the container:
        private IConnectionPointContainer m_ConnectionPointContainer;
        //List for storing event sinks connected to connection points
        private ArrayList m_aEventSinkHelpers;
        //Connection point for sending events
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only while m_ConnectionPoint is null, from inside an add method's lock. It asks
        /// the container for the connection point matching a fixed interface ID and starts an empty
        /// helper list, so the two fields are set together.
        /// </summary>
        private void Init() {
            IConnectionPoint tempConnectionPoint = null;
            // Guid(byte[]) requires exactly 16 bytes.
            Guid tempGuid = new Guid(
                new byte[] {
                    0x17,0xDB,0xFC,0x0C,0xB9,0x57,0xBF,0x4D,0xB6,0x04,
                    0xCE,0x2F,0xF5,0x98,0x87,0xF3
                });
            m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            // A fresh list is created here each time; after the last remove the list is null, so
            // this call is also what makes adding possible again.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each call adds a separate subscription, even for a handler already added: adding the
        /// same handler twice yields two helpers and two cookies, each needing its own remove.
        /// </summary>
        public void add_ChatWindowActivated(_IChatWindowManagerEvents_ChatWindowActivatedEventHandler handler)
        {
            // Locking on the instance serializes every add and remove on this provider, so Init
            // cannot run twice at once and the shared list is never changed concurrently.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IChatWindowManagerEvents_SinkHelper sinkHelper = new _IChatWindowManagerEvents_SinkHelper();
                int dwCookie = 0;
                // Advise runs before the helper is listed, so if it throws, the list is left
                // unchanged. The cookie it returns identifies this one subscription.
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                // Kept on the helper because remove must pass it to Unadvise.
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_ChatWindowActivatedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Does nothing if the list is null (nothing added yet, or everything already removed) or
        /// if no helper holds an equal delegate. Because of the break, only the first match is
        /// removed.
        /// </summary>
        public void remove_ChatWindowActivated(_IChatWindowManagerEvents_ChatWindowActivatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // Count is read before removal, so a value of 1 means the list is empty after
                    // RemoveAt. Helpers for all four events share this list: with one
                    // ChatWindowActivated and one WindowMoved handler, removing the first sees
                    // count 2 and keeps the connection point.
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IChatWindowManagerEvents_SinkHelper sinkHelper = (_IChatWindowManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Delegate equality compares target and method, so an equal delegate built
                        // anew still matches. Helpers made for other events have this field null
                        // and are skipped.
                        if (sinkHelper.m_ChatWindowActivatedDelegate != null && sinkHelper.m_ChatWindowActivatedDelegate.Equals(handler) == true)
                        {
                            // The loop ends right after this removal, so the shifted indexes are
                            // never read.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                // The last subscriber is gone: release the COM connection point
                                // and null both fields so the next add calls Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_ChatWindowActivated, but the handler goes into the helper's
        /// WindowMoved field.
        /// </summary>
        public void add_WindowMoved(_IChatWindowManagerEvents_WindowMovedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IChatWindowManagerEvents_SinkHelper sinkHelper = new _IChatWindowManagerEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_WindowMovedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Matches only helpers whose WindowMoved field is set; the release on count 1 still counts
        /// helpers of every event.
        /// </summary>
        public void remove_WindowMoved(_IChatWindowManagerEvents_WindowMovedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IChatWindowManagerEvents_SinkHelper sinkHelper = (_IChatWindowManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowMovedDelegate != null && sinkHelper.m_WindowMovedDelegate.Equals(handler) == true)
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the other adds, storing the handler in the WindowSized field.
        /// </summary>
        public void add_WindowSized(_IChatWindowManagerEvents_WindowSizedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IChatWindowManagerEvents_SinkHelper sinkHelper = new _IChatWindowManagerEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_WindowSizedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        public void remove_WindowSized(_IChatWindowManagerEvents_WindowSizedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IChatWindowManagerEvents_SinkHelper sinkHelper = (_IChatWindowManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowSizedDelegate != null && sinkHelper.m_WindowSizedDelegate.Equals(handler) == true)
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the other adds, storing the handler in the WindowClosed field.
        /// </summary>
        public void add_WindowClosed(_IChatWindowManagerEvents_WindowClosedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IChatWindowManagerEvents_SinkHelper sinkHelper = new _IChatWindowManagerEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_WindowClosedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        public void remove_WindowClosed(_IChatWindowManagerEvents_WindowClosedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IChatWindowManagerEvents_SinkHelper sinkHelper = (_IChatWindowManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_WindowClosedDelegate != null && sinkHelper.m_WindowClosedDelegate.Equals(handler) == true)
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Constructor setting the container:
        public _IChatWindowManagerEvents_EventProvider(Object ConnectionPointContainer) {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer. Nothing is looked up until the first add.
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
