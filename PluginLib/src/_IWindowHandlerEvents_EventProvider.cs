/*
 * Holds the COM connection-point state for the window-handler events: the container passed to the
 * constructor, plus a connection point and sink-helper list that Init fills in from a fixed
 * interface ID. No method in this file calls Init, so after construction both of those fields stay
 * null here.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace PluginLib
{
    internal sealed partial class _IWindowHandlerEvents_EventProvider : _IWindowHandlerEvents_Event, IDisposable
    {
        //Variable storing the reference to the container:
        private IConnectionPointContainer m_ConnectionPointContainer;
        //List for storing event sinks connected to connection points
        private ArrayList m_aEventSinkHelpers;
        //Connection point for sending events
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Asks the container for the connection point matching the 16-byte ID and starts an empty
        /// helper list, setting both fields together.
        /// </summary>
        private void Init() {
            IConnectionPoint tempConnectionPoint = null;
            Guid tempGuid = new Guid(
                new byte[] {
                    0x92,0xAC,0x1D,0x83,0x86,0x67,0xEC,0x44,0x9E,0x9D,
                    0xC1,0x9B,0x50,0x4E,0xE7,0xD8
                });
            m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        //Constructor setting the container:
        public _IWindowHandlerEvents_EventProvider(Object ConnectionPointContainer) {
            // Throws InvalidCastException if the object is not an IConnectionPointContainer; no
            // lookup happens here.
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
