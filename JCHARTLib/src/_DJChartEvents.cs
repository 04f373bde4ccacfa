/*
 * Declares the chart control's outgoing event dispinterface and a matching delegate, so that each
 * JChartEvent firing can reach .NET handlers.
 */
namespace JCHARTLib
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("22EC98C4-5A5C-49EE-BBFE-2DE9F67A5458")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DJChartEvents
    {
        
        [PreserveSig()]
        [DispId(1)]
        void JChartEvent(int nActionID, int dwID, int nX, int nY, double dX, double dY);
    }
    
    /// <summary>
    /// ComVisible(false) keeps the delegate out of COM's view; its parameters mirror JChartEvent
    /// one for one.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DJChartEvents_JChartEventEventHandler(int nActionID, int dwID, int nX, int nY, double dX, double dY);
}
