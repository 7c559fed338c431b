/*
 * Routes .NET Login and Logout subscriptions to one COM connection point, found lazily through the
 * container object passed to the constructor. Add methods create one sink helper per handler,
 * Advise it, and keep the cookie and delegate. Remove methods search the shared helper list for
 * the first helper whose matching field equals the handler, Unadvise it, and release the
 * connection point once no helper remains. Because Login and Logout helpers share one list, the
 * point stays alive while either event has a subscriber. A lock on the provider orders all these
 * calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace PluginLib
{
    internal sealed partial class _IPluginBaseEvents_EventProvider : _IPluginBaseEvents_Event, IDisposable
    {
        //Variable storing the reference to the container:
        private IConnectionPointContainer m_ConnectionPointContainer;
        //List for storing event sinks connected to connection points
        private ArrayList m_aEventSinkHelpers;
        //Connection point for sending events
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Sets the connection point and a new empty list together, from within an add's lock,
        /// whenever no connection point is held.
        /// </summary>
        private void Init() {
            IConnectionPoint tempConnectionPoint = null;
            Guid tempGuid = new Guid(
                new byte[] {
                    0x5B,0x0B,0x02,0x46,0x82,0x0B,0x0A,0x41,0xB7,0x5D,
                    0x91,0x49,0x74,0x80,0xE5,0x84
                });
            m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Adding the same handler twice creates two helpers with separate cookies; each needs its
        /// own remove.
        /// </summary>
        public void add_Logout(_IPluginBaseEvents_LogoutEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IPluginBaseEvents_SinkHelper sinkHelper = new _IPluginBaseEvents_SinkHelper();
                int dwCookie = 0;
                // Advise comes before the helper is listed, so a failing Advise leaves the list
                // unchanged.
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_LogoutDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Has no effect when the list is null or no helper holds an equal delegate; only the first
        /// match is removed.
        /// </summary>
        public void remove_Logout(_IPluginBaseEvents_LogoutEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // With one Login and one Logout handler, removing Logout reads count 2 and
                    // keeps the point; removing Login next reads 1 and releases it.
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IPluginBaseEvents_SinkHelper sinkHelper = (_IPluginBaseEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // The null check skips Login helpers, whose Logout field is never set.
                        if (sinkHelper.m_LogoutDelegate != null && sinkHelper.m_LogoutDelegate.Equals(handler) == true)
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                // Nulling both fields makes the next add call Init again.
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
        /// Same steps as add_Logout, but the handler goes into the helper's Login field.
        /// </summary>
        public void add_Login(_IPluginBaseEvents_LoginEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IPluginBaseEvents_SinkHelper sinkHelper = new _IPluginBaseEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                sinkHelper.m_dwCookie = dwCookie;
                sinkHelper.m_LoginDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Matches only helpers with a Login delegate; the release on count 1 counts Logout helpers
        /// too.
        /// </summary>
        public void remove_Login(_IPluginBaseEvents_LoginEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _IPluginBaseEvents_SinkHelper sinkHelper = (_IPluginBaseEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_LoginDelegate != null && sinkHelper.m_LoginDelegate.Equals(handler) == true)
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
        public _IPluginBaseEvents_EventProvider(Object ConnectionPointContainer) {
            // Throws InvalidCastException if the object does not implement
            // IConnectionPointContainer.
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
