/*
 * Closes the event providers of the six event interfaces, each with the same Finalize. Under a
 * lock on the provider, it unadvises every sink helper's cookie from the connection point, then
 * drops both the point and the helper list. A call on a provider that is already closed finds the
 * point null and does nothing. The directive lets these classes declare an ordinary method named
 * Finalize, which C# otherwise warns about as a look-alike of a destructor.
 */
#pragma warning disable 465
namespace KnowlegeLib
{
    /// <summary>
    /// The other halves of the event providers: Finalize unadvises every sink and drops the
    /// connection point, as each provider's Dispose expects.
    /// </summary>
    internal sealed partial class _IAutoServiceEvents_EventProvider
    {
        private void Finalize()
        {
            // Locking the provider keeps this teardown from interleaving with other code that
            // locks it.
            lock (this)
            {
                // Null means the provider is already closed. The list is dropped together with the
                // point, so it is only walked while the point is set.
                if (m_ConnectionPoint != null)
                {
                    // Each helper's cookie identifies its own advice, so only these sinks are
                    // removed.
                    foreach (_IAutoServiceEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IAutoServiceThreadEvents_EventProvider
    {
        /// <summary>
        /// Same teardown as the _IAutoServiceEvents provider's.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IAutoServiceThreadEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IContexEvents_EventProvider
    {
        /// <summary>
        /// Same teardown, for the _IContexEvents provider.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IContexEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IKnowledgeMasterEvents_EventProvider
    {
        /// <summary>
        /// Same teardown, for the knowledge master events.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IKnowledgeMasterEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IPluginAgentEvents_EventProvider
    {
        /// <summary>
        /// Same teardown, for the plugin agent events.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IPluginAgentEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IPluginManageEvents_EventProvider
    {
        /// <summary>
        /// Same teardown, for the plugin manage events.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IPluginManageEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
