/*
 * Keeps one COM connection-point subscription. Advise finds the connection point for an interface
 * GUID on a container, registers the sink and stores the cookie. Unadvise, Dispose or the
 * finalizer release it, and a zero cookie or null point means not connected.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Knowledge
{
    internal class COMConnectedSink : IDisposable
    {        
        public IConnectionPoint ConnectionPoint { get; set; }
        public int Cookie { get; set; }

        ~COMConnectedSink()
        {
            Dispose(false);
        }
        /// <summary>
        /// Unlike the public Unadvise, this path swallows any exception from the COM call. If the
        /// call fails, the fields keep their values.
        /// </summary>
        private void Dispose(bool suppressFinalize)
        {
            if (ConnectionPoint != null && Cookie != 0)
            {
                try
                {
                    ConnectionPoint.Unadvise(Cookie);
                    ConnectionPoint = null;
                    Cookie = 0;
                }
                catch (Exception){}
            }
            if (suppressFinalize)
            {
                GC.SuppressFinalize(this);
            }
        }
        public void Unadvise()
        {
            if (ConnectionPoint != null && Cookie != 0)
            {
                ConnectionPoint.Unadvise(Cookie);
                ConnectionPoint = null;
                Cookie = 0;
            }
        }
        public void Advise(IConnectionPointContainer icpc, object sinker, Guid guid)
        {
            IConnectionPoint cp = null;
            icpc.FindConnectionPoint(ref guid, out cp);
            int cookie;
            cp.Advise(sinker, out cookie);
            // A zero cookie leaves the previous ConnectionPoint and Cookie untouched, so the sink
            // is not recorded as connected.
            if (cookie != 0)
            {
                Cookie = cookie;
                ConnectionPoint = cp;
            }
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

}
