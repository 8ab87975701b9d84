/*
 * Declares the terminal's event interface, the answer, init and logon parameter interfaces, and
 * the event provider's teardown. When finalized, the provider unadvises the cookie of every sink
 * helper it holds at the terminal's connection point and then releases that point.
 */
namespace jalnoZa
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of the terminal object. The COM runtime reads ComEventInterface when a
    /// terminal object is cast to this interface and creates the named provider for it.
    /// </summary>
    [ComEventInterface(typeof(_ImacxZVTTerminalEvents), typeof(_ImacxZVTTerminalEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ImacxZVTTerminalEvents_Event
    {
        event _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler PrintTerminalData;

        event _ImacxZVTTerminalEvents_NotifyIntermediateStatusEventHandler NotifyIntermediateStatus;
    }

    internal sealed partial class _ImacxZVTTerminalEvents_EventProvider
    {
        ~_ImacxZVTTerminalEvents_EventProvider()
        {
            // An exception escaping a finalizer ends the process, so any failure while releasing
            // is swallowed.
            try
            {
                this.ReleaseConnections();
            }
            catch (Exception)
            {
            }
        }

        private void ReleaseConnections()
        {
            lock (this)
            {
                // The connection point is null once released, so a later call returns here and
                // never unadvises or releases a second time.
                if (this.m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_ImacxZVTTerminalEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
        }
    }

    /// <summary>
    /// CoClass lets code write new on this interface to create the named coclass.
    /// </summary>
    [ComImport, Guid("CF89271D-1449-44A9-8CEE-CFE15B2CACB9"), CoClass(typeof(gardavanZVTTerminalAnswerCollectionClass))]
    public interface gardavanZVTTerminalAnswerCollection : ImacxZVTTerminalAnswerCollection
    {
    }

    public interface gardavanZVTTerminalAnswerItem
    {
    }

    public interface gardavanZVTTerminalInitParam
    {
    }

    public interface gardavanZVTTerminalLogonParam
    {
    }
}
