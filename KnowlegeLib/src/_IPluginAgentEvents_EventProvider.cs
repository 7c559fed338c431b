/*
 * Keeps a COM connection point container for the plugin agent events interface. Init finds that
 * interface's connection point by a fixed GUID and creates an empty sink list. Dispose delegates
 * cleanup to Finalize and then suppresses finalization.
 */
#pragma warning disable 108
namespace KnowlegeLib {
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
internal sealed partial class _IPluginAgentEvents_EventProvider : _IPluginAgentEvents_Event, IDisposable {
    /// <summary>
    /// Each call overwrites m_ConnectionPoint and replaces the sink list with an empty one.
    /// </summary>
    private void Init() {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        System.Guid eventGuid = new System.Guid(new byte[] { 0xD8, 0x4A, 0xCE, 0xE6, 0x52, 0x5D, 0x75, 0x4E, 0xAE, 0x86, 0x7F, 0xD9, 0x75, 0x78, 0xC5, 0x3D });
        m_ConnectionPointContainer.FindConnectionPoint(ref eventGuid, out connectionPoint);
        m_ConnectionPoint = connectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }

    /// <summary>
    /// The cast throws InvalidCastException if the object lacks IConnectionPointContainer.
    /// </summary>
    public _IPluginAgentEvents_EventProvider(object container) {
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
