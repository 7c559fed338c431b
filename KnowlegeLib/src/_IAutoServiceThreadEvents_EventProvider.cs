/*
 * Keeps a COM connection point container for the thread events interface. Init looks up that
 * interface's connection point by a fixed GUID and starts an empty sink list. Dispose hands
 * cleanup to Finalize and then suppresses finalization.
 */
#pragma warning disable 108
namespace KnowlegeLib {
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
internal sealed partial class _IAutoServiceThreadEvents_EventProvider : _IAutoServiceThreadEvents_Event, IDisposable {
    /// <summary>
    /// Each run overwrites m_ConnectionPoint and replaces the sink list with a new empty one.
    /// </summary>
    private void Init() {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        System.Guid eventGuid = new System.Guid(new byte[] { 0xB3, 0x03, 0x17, 0x52, 0xF2, 0x18, 0xAA, 0x40, 0x96, 0x0C, 0x00, 0x20, 0x9C, 0x74, 0x14, 0x07 });
        m_ConnectionPointContainer.FindConnectionPoint(ref eventGuid, out connectionPoint);
        m_ConnectionPoint = connectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }

    /// <summary>
    /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer. Only the
    /// container is stored here.
    /// </summary>
    public _IAutoServiceThreadEvents_EventProvider(object container) {
        m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose() {
        Finalize();
        System.GC.SuppressFinalize(this);
    }

    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    private System.Collections.ArrayList m_aEventSinkHelpers;
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
}
}
