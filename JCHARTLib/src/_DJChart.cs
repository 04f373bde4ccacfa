/*
 * Declares the managed view of a chart control's COM dispatch interface, so .NET code can drive
 * the control through late-bound calls picked out by the DispId numbers. Points are keyed by an
 * int ID that the caller chooses. Type labels and bubbles are keyed by Int16 IDs that the Add
 * methods hand back through a ref parameter and that later calls take as sID. Zoom and range calls
 * set the visible region, and the Get methods write their results into caller-supplied ref
 * variables.
 */
namespace JCHARTLib
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport with this Guid binds the interface to the existing COM type rather than defining a
    /// new one. Because of InterfaceIsIDispatch, each call is dispatched by its DispId, so every
    /// DispId must match the control's own numbering. Reordering or renaming the C# members leaves
    /// calls working, but changing a DispId sends the call to a different method.
    /// </summary>
    [ComImport()]
    [Guid("F9A76E4F-EDF6-4AF4-B16A-90D35E03D014")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DJChart
    {
        
        /// <summary>
        /// PreserveSig makes the bool a direct return value, so the caller must check for false
        /// itself; colors such as ulRGB travel as plain int values.
        /// </summary>
        [PreserveSig()]
        [DispId(1)]
        bool AddPoint(int dwID, double dX, double dY, double dZ, [MarshalAs(UnmanagedType.BStr)] string lpLabel, int ulRGB);
        
        [PreserveSig()]
        [DispId(2)]
        bool DeletePoint(int dwID);
        
        [PreserveSig()]
        [DispId(3)]
        bool DeleteAllPoint();
        
        [PreserveSig()]
        [DispId(4)]
        bool ClearData();
        
        [PreserveSig()]
        [DispId(5)]
        bool SetLabel(int dwID, [MarshalAs(UnmanagedType.BStr)] string lpLabel);
        
        /// <summary>
        /// Enable flags are declared as int rather than bool to match the COM signature.
        /// </summary>
        [PreserveSig()]
        [DispId(6)]
        void EnableLabel(int dwID, int bEnable);
        
        [PreserveSig()]
        [DispId(7)]
        void EnableAllLabel(int bEnable);
        
        [PreserveSig()]
        [DispId(8)]
        bool SetPoint(int dwID, double dX, double dY, double dZ);
        
        [PreserveSig()]
        [DispId(9)]
        bool SetPointColor(int dwID, int ulRGB);
        
        [PreserveSig()]
        [DispId(10)]
        bool Zoom(int dwID, double dRadius);
        
        [PreserveSig()]
        [DispId(11)]
        bool ZoomArea(double dLeft, double dTop, double dRight, double dBottom);
        
        [PreserveSig()]
        [DispId(12)]
        void ZoomCancel();
        
        [PreserveSig()]
        [DispId(13)]
        bool EnableZoom(int bEnable);
        
        [PreserveSig()]
        [DispId(14)]
        bool SetRange(double dxMin, double dxMax, double dyMin, double dyMax, double dzMin, double dzMax);
        
        /// <summary>
        /// The window handle is passed as a 32-bit int.
        /// </summary>
        [PreserveSig()]
        [DispId(15)]
        bool GetMapHandle(int hWnd);
        
        [PreserveSig()]
        [DispId(16)]
        void SetMouseEvent(int ulConfig);
        
        [PreserveSig()]
        [DispId(17)]
        void SetAutoZoom(int ulConfig);
        
        /// <summary>
        /// The new label's Int16 identifier comes back through pusID. The caller must pass a
        /// variable by ref and keep the result for the calls that take sID: SetTypeLabelPoint,
        /// SetTypeLabelColor, EnableTypeLabel and DeleteTypeLabel.
        /// </summary>
        [PreserveSig()]
        [DispId(18)]
        bool AddTypeLabel([MarshalAs(UnmanagedType.BStr)] string lpLabel, int ulTextRGB, int ulBackRGB, int ulFrameRGB, ref System.Int16 pusID);
        
        [PreserveSig()]
        [DispId(19)]
        void SetTypeLabelPoint(System.Int16 sID, double dX, double dY, double dZ);
        
        [PreserveSig()]
        [DispId(20)]
        void SetTypeLabelColor(System.Int16 sID, int ulTextRGB, int ulBackRGB, int ulFrameRGB);
        
        [PreserveSig()]
        [DispId(21)]
        bool DeleteTypeLabel(System.Int16 sID);
        
        [PreserveSig()]
        [DispId(22)]
        void DeleteAllTypeLabel();
        
        [PreserveSig()]
        [DispId(23)]
        void EnableTypeLabel(System.Int16 sID, int bEnable);
        
        [PreserveSig()]
        [DispId(24)]
        void EnableAllTypeLabel(int bEnable);
        
        /// <summary>
        /// The six ref variables receive the bounds in the same min/max order in which SetRange
        /// takes them.
        /// </summary>
        [PreserveSig()]
        [DispId(25)]
        bool GetRange(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax);
        
        [PreserveSig()]
        [DispId(26)]
        void DeleteAllBubble();
        
        [PreserveSig()]
        [DispId(27)]
        void Move(double dxOffset, double dyOffset, double dzOffset);
        
        /// <summary>
        /// AddBubble places the bubble by a point's dwID, while AddBubblePoint takes explicit
        /// coordinates. Both hand the new bubble's Int16 ID back through psID.
        /// </summary>
        [PreserveSig()]
        [DispId(28)]
        bool AddBubble(int dwID, double dRadius, int ulRGB, ref System.Int16 psID);
        
        [PreserveSig()]
        [DispId(29)]
        bool AddBubblePoint(double dX, double dY, double dZ, double dRadius, int ulRGB, ref System.Int16 psID);
        
        [PreserveSig()]
        [DispId(30)]
        bool DeleteBubble(System.Int16 sID);
        
        [PreserveSig()]
        [DispId(31)]
        bool SetBubbleColor(System.Int16 sID, int ulRGB);
        
        [PreserveSig()]
        [DispId(32)]
        bool SetBubbleOrder(System.Int16 sCount, ref System.Int16 psID);
        
        [PreserveSig()]
        [DispId(33)]
        bool EnableBubble(System.Int16 sID, int bEnable);
        
        [PreserveSig()]
        [DispId(34)]
        void EnableAllBubble(int bEnable);
        
        [PreserveSig()]
        [DispId(35)]
        bool SetBubble(System.Int16 sID, double dX, double dY, double dZ);
        
        [PreserveSig()]
        [DispId(36)]
        bool SetBubbleRadius(System.Int16 sID, double dRadius);
        
        [PreserveSig()]
        [DispId(37)]
        bool GetDisplayArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax);
        
        [PreserveSig()]
        [DispId(38)]
        bool GetValidArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax);
        
        [PreserveSig()]
        [DispId(39)]
        bool EnablePoint(int dwID, int bEnable);
        
        [PreserveSig()]
        [DispId(40)]
        int GetEnablePointCnt();
        
        [PreserveSig()]
        [DispId(41)]
        void SetBkGndColor(int ulRGB);
        
        [PreserveSig()]
        [DispId(42)]
        int GetEnableLabelCnt();
        
        [PreserveSig()]
        [DispId(43)]
        bool GetEnableLabelID(ref int plCnt, ref int pdwID);
        
        [PreserveSig()]
        [DispId(44)]
        bool SetPointRadius(System.Int16 sRadius);
        
        [PreserveSig()]
        [DispId(45)]
        bool SetPointLabelInfo(System.Int16 nHeight, [MarshalAs(UnmanagedType.BStr)] string lpszFace, int ulTextRGB, int ulBackRGB, int ulFrameRGB);
        
        [PreserveSig()]
        [DispId(46)]
        bool GetPointRadius(ref System.Int16 psRadius);
        
        /// <summary>
        /// The face name comes back as a BSTR through a ref string, which the interop marshaller
        /// turns into a managed string on return.
        /// </summary>
        [PreserveSig()]
        [DispId(47)]
        bool GetPointLabelInfo(ref System.Int16 pnHeight, [MarshalAs(UnmanagedType.BStr)] ref string pstrFace, ref int pulTextRGB, ref int pulBackRGB, ref int pulFrameRGB);
        
        [PreserveSig()]
        [DispId(48)]
        bool SetAllPointColor(int ulRGB);
    }
}
