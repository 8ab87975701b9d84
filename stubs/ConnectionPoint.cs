// Stand-in for the terminal COM server's connection point for _ImacxZVTTerminalEvents: it keeps the
// advised sinks under their cookies so that the stand-in terminal can call them. Only the members
// that the event provider calls do anything.
namespace jalnoZa.Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices.ComTypes;

    public sealed class ConnectionPoint : IConnectionPoint
    {
        private readonly SortedDictionary<int, _ImacxZVTTerminalEvents> m_Sinks = new SortedDictionary<int, _ImacxZVTTerminalEvents>();

        private int m_LastCookie;

        /// <summary>
        /// A copy, so that a handler may add or remove handlers while an event is raised.
        /// </summary>
        internal List<_ImacxZVTTerminalEvents> Sinks
        {
            get
            {
                lock (this.m_Sinks)
                {
                    return new List<_ImacxZVTTerminalEvents>(this.m_Sinks.Values);
                }
            }
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (this.m_Sinks)
            {
                pdwCookie = ++this.m_LastCookie;
                this.m_Sinks.Add(pdwCookie, (_ImacxZVTTerminalEvents)pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (this.m_Sinks)
            {
                this.m_Sinks.Remove(dwCookie);
            }
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            throw new NotImplementedException();
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            throw new NotImplementedException();
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }
}
