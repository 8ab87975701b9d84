/*
 * Declares the managed COM interop surface for an external component: ImacxZVTTerminal holds the
 * commands, twelve of its nineteen methods returning a gardavanZVTTerminalAnswerCollection, and
 * _ImacxZVTTerminalEvents is the outgoing callback interface. Callbacks reach managed handlers
 * through _ImacxZVTTerminalEvents_EventProvider. On the first subscription it finds the
 * component's connection point for the events GUID, then advises one
 * _ImacxZVTTerminalEvents_SinkHelper per handler, and each sink forwards to the one delegate it
 * holds. The sinks, their cookies and the connection point are shared state kept under a lock and
 * dropped when the last sink is removed.
 */
namespace jalnoZa
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Because no InterfaceType is given, the runtime treats this as a dual interface and binds
    /// early-bound calls to vtable slots in declaration order, so reordering, inserting or removing
    /// members here misaligns every later call; the DispIds only matter for late-bound IDispatch
    /// callers.
    /// </summary>
    [ComImport, Guid("BE9BF651-04B4-4B5D-B7D8-0D02A91B6974")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ImacxZVTTerminal
    {
        /// <summary>
        /// Every member is runtime-implemented: the call marshals its arguments and goes straight
        /// to the COM object, and a failing HRESULT surfaces as a managed exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void Initialize([In, MarshalAs(UnmanagedType.Interface)] gardavanZVTTerminalInitParam pInitParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void UnInitialize();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void QuitError();
        /// <summary>
        /// The returned collection is marshaled as a COM interface pointer, so the caller receives
        /// a runtime-callable wrapper around the component's own result object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTLogon([MarshalAs(UnmanagedType.Interface)] gardavanZVTTerminalLogonParam pLogonParameter);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void BZTLogoff();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTDiagnose();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTGetStatus([In] int Passwort);
        /// <summary>
        /// pAwaitWarenausgabe is an out parameter, so the component writes the flag back and the
        /// caller reads it after the call returns, alongside the returned collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTAuthorisierung([In] double Betrag, out bool pAwaitWarenausgabe);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTStorno([In] int Passwort, [In] int Belegnummer, [In] double Betrag);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTGutschrift([In] int Passwort, [In] double Betrag);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTKassenabschluss([In] int Passwort);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTUmsatzbelegeDrucken([In] int Passwort, [In] int VonBelegnummer, [In] int BisBelegnummer);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTBelegeWiederholen([In] int Passwort);
        /// <summary>
        /// A System.DateTime argument crosses COM as an OLE DATE, a double counting days from 30
        /// December 1899, so precision below a millisecond is lost.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTSetDateTime([In] int Passwort, [In] DateTime DateTime);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        void BZTAbbruch();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(16)]
        void BZTInitialisierung([In] int Passwort);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTOPTAktionStarten();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(18)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerCollection BZTWarenausgabeErfolgt([In] bool Fehler);
        /// <summary>
        /// The error text comes back as a BSTR that the marshaler copies into a managed string and
        /// frees.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(19)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBZTErrorMessage([In] int ErrorNumber);
    }
    
    /// <summary>
    /// DefaultMember("Item") with DispId(0) on Item makes Item the default member for late-bound
    /// callers, and DispId(-4) on GetEnumerator is the standard new-enum id that COM clients use
    /// for enumeration.
    /// </summary>
    [ComImport, Guid("CF89271D-1449-44A9-8CEE-CFE15B2CACB9"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), DefaultMember("Item")]
    public interface ImacxZVTTerminalAnswerCollection : IEnumerable
    {
        /// <summary>
        /// The custom marshaler wraps the IEnumVARIANT that the component returns in a managed
        /// IEnumerator so that foreach works. The new modifier replaces IEnumerable.GetEnumerator
        /// so that this marshaled version is the one called.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Both the index and the result travel as VARIANTs, so the index may be a number or a
        /// string, and the result comes back as a boxed value or a wrapped COM object that the
        /// caller has to cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        gardavanZVTTerminalAnswerItem Add([In] int Key);
        /// <summary>
        /// Each SetValue overload takes the same Key and Name pair and differs only in how newVal
        /// is marshaled: a 32-bit int, a double, an OLE DATE or a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void SetValueLong([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void SetValueDouble([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] double newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void SetValueDate([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name,[In] DateTime newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void SetValueBstr([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string newVal);
    }

    /// <summary>
    /// This is a dispatch-only source interface, so the component calls it through
    /// IDispatch::Invoke by DispId. Those ids must match the component's definition, while member
    /// order here does not matter. Its GUID is also the key that Init uses to find the connection
    /// point.
    /// </summary>
    [ComImport, Guid("D8C498DC-970E-41D6-8B07-CB3E85A6830D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ImacxZVTTerminalEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void PrintTerminalData([In, MarshalAs(UnmanagedType.BStr)] string Data, [In] bool LastLine);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void NotifyIntermediateStatus([In] int Status, [In, MarshalAs(UnmanagedType.BStr)] string StatusText);
    }

    /// <summary>
    /// The delegate is kept out of COM, which sees only the sink, so handlers are plain managed
    /// callbacks with the same arguments as the event method.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ImacxZVTTerminalEvents_NotifyIntermediateStatusEventHandler([In] int Status, [In, MarshalAs(UnmanagedType.BStr)] string StatusText);

    [ComVisible(false)]
    public delegate void _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Data, [In] bool LastLine);

    /// <summary>
    /// One sink exists per subscribed handler. The connection point delivers both events to every
    /// sink, but each sink has only one of its two delegate fields set, so it forwards one event
    /// kind and ignores the other.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ImacxZVTTerminalEvents_SinkHelper : _ImacxZVTTerminalEvents
    {
        /// <summary>
        /// Starts with no cookie and no delegates. The add accessor fills in the cookie through
        /// Advise and then assigns exactly one delegate.
        /// </summary>
        internal _ImacxZVTTerminalEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PrintTerminalDataDelegate = null;
            this.m_NotifyIntermediateStatusDelegate = null;
        }

        /// <summary>
        /// When the delegate field is null, the callback returns without doing anything, which
        /// covers a sink that was advised for the other event.
        /// </summary>
        public void PrintTerminalData([In, MarshalAs(UnmanagedType.BStr)] string Data, [In] bool LastLine)
        {
            if (this.m_PrintTerminalDataDelegate != null)
            {
                this.m_PrintTerminalDataDelegate(Data, LastLine);
            }
        }
        
        public void NotifyIntermediateStatus([In] int Status, [In, MarshalAs(UnmanagedType.BStr)] string StatusText)
        {
            if (this.m_NotifyIntermediateStatusDelegate != null)
            {
                this.m_NotifyIntermediateStatusDelegate(Status, StatusText);
            }
        }
        
        /// <summary>
        /// The remove accessor compares this field with Equals to find the sink that belongs to a
        /// given handler.
        /// </summary>
        public _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler m_PrintTerminalDataDelegate;
        
        public _ImacxZVTTerminalEvents_NotifyIntermediateStatusEventHandler m_NotifyIntermediateStatusDelegate;
        
        /// <summary>
        /// The cookie returned by IConnectionPoint.Advise. It is passed back to Unadvise to detach
        /// exactly this sink.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class _ImacxZVTTerminalEvents_EventProvider : _ImacxZVTTerminalEvents_Event, IDisposable
    {
        /// <summary>
        /// The cast throws InvalidCastException at construction if the object passed in does not
        /// implement IConnectionPointContainer.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Null until the first add and null again after the last remove. The remove accessors test
        /// this field to see whether any subscription exists.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Both events share this one connection point, so the sink list is a mixed list of print
        /// and status sinks.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        public _ImacxZVTTerminalEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)connectionPointContainer;
        }

        /// <summary>
        /// Resolves the connection point for the events interface and creates an empty sink list.
        /// Both adds call it lazily, which is why nothing is advised before a handler is attached.
        /// </summary>
        private void Init()
        {
            Guid eventsGuid = typeof(_ImacxZVTTerminalEvents).GUID;
            // FindConnectionPoint returns a failing HRESULT when the component has no connection
            // point for this GUID, and that surfaces here as an exception during the first add.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out this.m_ConnectionPoint);
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event _ImacxZVTTerminalEvents_PrintTerminalDataEventHandler PrintTerminalData
        {
            add
            {
                // Locking on this serializes every add and remove, so Init runs once and the list
                // and connection point are never seen half-updated.
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _ImacxZVTTerminalEvents_SinkHelper sinkHelper = new _ImacxZVTTerminalEvents_SinkHelper();
                    // Advise hands the sink to the component and stores the returned cookie on the
                    // sink before the delegate is assigned.
                    this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                    sinkHelper.m_PrintTerminalDataDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int count = this.m_aEventSinkHelpers.Count;
                    // The loop is a linear search for the first sink whose delegate equals the
                    // handler. When the handler is not found, nothing changes, and when the same
                    // handler was added twice, only one sink is removed per call.
                    for (int i = 0; i < count; i++)
                    {
                        _ImacxZVTTerminalEvents_SinkHelper sinkHelper = (_ImacxZVTTerminalEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (sinkHelper.m_PrintTerminalDataDelegate != null && sinkHelper.m_PrintTerminalDataDelegate.Equals(value))
                        {
                            // Removing at i is safe even though count was read earlier, because
                            // the loop breaks right after.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // count was taken before the removal, so a value of 1 means the list
                            // is now empty. Example: with one print sink and one status sink,
                            // removing the print handler sees count 2 and keeps the connection,
                            // while removing the status handler afterwards sees count 1 and
                            // releases it.
                            if (count <= 1)
                            {
                                // Releasing the wrapper and nulling both fields returns the
                                // provider to its initial state, so the next add calls Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        public event _ImacxZVTTerminalEvents_NotifyIntermediateStatusEventHandler NotifyIntermediateStatus
        {
            add
            {
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _ImacxZVTTerminalEvents_SinkHelper sinkHelper = new _ImacxZVTTerminalEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                    sinkHelper.m_NotifyIntermediateStatusDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _ImacxZVTTerminalEvents_SinkHelper sinkHelper = (_ImacxZVTTerminalEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Only status sinks can match here, because a print sink leaves this field
                        // null.
                        if (sinkHelper.m_NotifyIntermediateStatusDelegate != null && sinkHelper.m_NotifyIntermediateStatusDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls ReleaseConnections and then tells the runtime not to run this object's finalizer,
        /// because the cleanup has already been done.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseConnections();
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Declaring the class with ComImport and a GUID makes new create the COM object from this
    /// CLSID through COM activation. ClassInterfaceType.None means that callers reach the object
    /// only through the interfaces it lists.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("2969C5BB-78AC-4149-B5D6-995593C0D36F"), TypeLibType(TypeLibTypeFlags.FCanCreate), DefaultMember("Item")]
    public class gardavanZVTTerminalAnswerCollectionClass : ImacxZVTTerminalAnswerCollection, gardavanZVTTerminalAnswerCollection, IEnumerable
    {
        /// <summary>
        /// These extern members have no managed body. Each call is dispatched to the created COM
        /// object with the same DispIds and marshaling as ImacxZVTTerminalAnswerCollection, so the
        /// two declarations have to stay in step.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern gardavanZVTTerminalAnswerItem Add([In] int Key);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void SetValueLong([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name,[In] int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern void SetValueDouble([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] double newVal);
        /// <summary>
        /// The attribute order differs from the neighbouring members, but that has no effect:
        /// SetValueDate and SetValueBstr keep DispIds 7 and 8.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetValueDate([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In] DateTime newVal);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetValueBstr([In] int Key, [In, MarshalAs(UnmanagedType.BStr)] string Name,[In, MarshalAs(UnmanagedType.BStr)] string newVal);
    }
}
