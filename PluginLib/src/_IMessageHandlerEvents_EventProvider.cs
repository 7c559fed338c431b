/*
 * Connects .NET handlers for a single chat-message event to a COM connection point that Init finds
 * lazily in the container given to the constructor. Each add creates a sink helper, registers it
 * with Advise, and keeps the cookie and handler on it. Each remove unadvises the first helper with
 * an equal delegate; when that was the last one, it releases the connection point so the next add
 * looks it up again. Both run under a lock on the provider.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace PluginLib
{
    internal sealed partial class _IMessageHandlerEvents_EventProvider : _IMessageHandlerEvents_Event, IDisposable
    {
        //Variable storing the reference to the container:
        private IConnectionPointContainer m_ConnectionPointContainer;
        //List for storing event sinks connected to connection points
        private ArrayList m_aEventSinkHelpers;
        //Connection point for sending events
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Builds the 16-byte interface ID and fetches its connection point. This is only reached
        /// from add while m_ConnectionPoint is null.
        /// </summary>
        private void Init() {
            IConnectionPoint tempConnectionPoint = null;
            Guid tempGuid = new Guid(
                new byte[] {
                    0x1F,0xAA,0xBF,0xC7,0x77,0x40,0x6F,0x4A,0x88,0x5E,
                    0x29,0x31,0xF5,0x13,0xA2,0x1B
                });
            m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        public void add_OnChatMessage(_IMessageHandlerEvents_OnChatMessageEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IMessageHandlerEvents_SinkHelper sinkHelper = new _IMessageHandlerEvents_SinkHelper();
                int dwCookie = 0;
                // If Advise throws, the helper is never listed, so the list holds only helpers
                // that were advised.
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_OnChatMessageDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        public void remove_OnChatMessage(_IMessageHandlerEvents_OnChatMessageEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // Count is taken before RemoveAt, so 1 means this removal empties the list.
                    // For example, one handler added and then removed releases the point; with two
                    // added, it is kept until the second goes.
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IMessageHandlerEvents_SinkHelper sinkHelper = (_IMessageHandlerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // An equal delegate created separately still matches, since delegate
                        // equality compares target and method.
                        if (sinkHelper.m_OnChatMessageDelegate != null && sinkHelper.m_OnChatMessageDelegate.Equals(handler) == true)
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
        public _IMessageHandlerEvents_EventProvider(Object ConnectionPointContainer) {
            // Throws InvalidCastException if the object is not an IConnectionPointContainer.
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
