#pragma warning disable 465
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace PluginLib
{
    /// <summary>
    /// The other halves of the event providers: Finalize unadvises every sink and drops the
    /// connection point, as each provider's Dispose expects.
    /// </summary>
    internal sealed partial class _IPluginBaseEvents_EventProvider
    {
        /// <summary>
        /// Every sink helper was advised with its own cookie, so each is unadvised by that cookie
        /// before the point is dropped.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                // After a first call the point is null, so a repeat call skips the loop and does
                // nothing.
                if (m_ConnectionPoint != null)
                {
                    foreach (_IPluginBaseEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    // The helper list is cleared only after the loop, because the loop reads it.
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IWindowHandlerEvents_EventProvider
    {
        /// <summary>
        /// _IWindowHandlerEvents declares no events, so this provider only clears its fields and
        /// calls no Unadvise.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }

    internal sealed partial class _IChatWindowManagerEvents_EventProvider
    {
        /// <summary>
        /// Same order as the plugin-base provider: unadvise each cookie first, then drop the point
        /// and the list.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IChatWindowManagerEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IMessageHandlerEvents_EventProvider
    {
        /// <summary>
        /// Same order again, for the single OnChatMessage sink helper type.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IMessageHandlerEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
