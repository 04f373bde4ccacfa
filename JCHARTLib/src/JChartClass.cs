/*
 * Declares the managed class for a COM chart control, which the runtime binds to a COM object
 * through its class GUID. All 48 members are extern calls that the runtime forwards to that
 * object. Callers use them to add, move, color, label, enable and delete plotted points (keyed by
 * int), bubbles and type labels (keyed by short), and to set ranges and zoom. Several members
 * return data through ref parameters rather than return values. Events come back through the
 * separate event interface named on the class.
 */
namespace JCHARTLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

 /// <summary>
 /// ComImport with this GUID makes the runtime create and bind the COM class instead of a managed
 /// one. ComSourceInterfaces names the event interface in a null-separated list ended by a double
 /// null. ClassInterface None generates no class interface, so callers reach members through the
 /// implemented interfaces.
 /// </summary>
 [ComImport, Guid("1BE5DA52-F5BB-477A-BE83-7F0B15D4F339"), ComSourceInterfaces("JCHARTLib._DJChartEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None)]
 public class JChartClass : _DJChart, JChart, _DJChartEvents_Event
 {
  /// <summary>
  /// No member has a body: with ComImport and InternalCall, each call is routed to the COM object.
  /// The DispId values run consecutively from 1 to 0x30, one for each of the 48 methods. AddPoint's
  /// string crosses as a BSTR, and its result returns as a bool.
  /// </summary>
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
  public virtual extern bool AddPoint(int dwID, double dX, double dY, double dZ, [MarshalAs(UnmanagedType.BStr)] string lpLabel, int ulRGB);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
  public virtual extern bool DeletePoint(int dwID);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
  public virtual extern bool DeleteAllPoint();
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
  public virtual extern bool ClearData();
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
  public virtual extern bool SetLabel(int dwID, [MarshalAs(UnmanagedType.BStr)] string lpLabel);
  /// <summary>
  /// Here, and in the other methods taking bEnable, the flag is an int, not a bool.
  /// </summary>
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
  public virtual extern void EnableLabel(int dwID, int bEnable);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
  public virtual extern void EnableAllLabel(int bEnable);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
  public virtual extern bool SetPoint(int dwID, double dX, double dY, double dZ);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(9)]
  public virtual extern bool SetPointColor(int dwID, int ulRGB);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
  public virtual extern bool Zoom(int dwID, double dRadius);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
  public virtual extern bool ZoomArea(double dLeft, double dTop, double dRight, double dBottom);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
  public virtual extern void ZoomCancel();
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(13)]
  public virtual extern bool EnableZoom(int bEnable);
  /// <summary>
  /// The six limits go in per-axis min/max pairs, x then y then z. GetRange, GetDisplayArea and
  /// GetValidArea use the same order and types, so values read from them can be passed straight
  /// back here.
  /// </summary>
  [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool SetRange(double dxMin, double dxMax, double dyMin, double dyMax, double dzMin, double dzMax);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(15)]
  public virtual extern bool GetMapHandle(int hWnd);
  /// <summary>
  /// Hex and decimal DispIds are mixed from here on: 0x10 is 16, continuing right after 15, and
  /// 0x13 is 19, just before 20.
  /// </summary>
  [DispId(0x10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern void SetMouseEvent(int ulConfig);
  [DispId(0x11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern void SetAutoZoom(int ulConfig);
  /// <summary>
  /// The short written back through pusID has the same type that SetTypeLabelPoint,
  /// SetTypeLabelColor, DeleteTypeLabel and EnableTypeLabel take as sID. Because the parameter is
  /// ref, the caller's initial value also travels in.
  /// </summary>
  [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool AddTypeLabel([MarshalAs(UnmanagedType.BStr)] string lpLabel, int ulTextRGB, int ulBackRGB, int ulFrameRGB, ref short pusID);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
  public virtual extern void SetTypeLabelPoint(short sID, double dX, double dY, double dZ);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
  public virtual extern void SetTypeLabelColor(short sID, int ulTextRGB, int ulBackRGB, int ulFrameRGB);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x15)]
  public virtual extern bool DeleteTypeLabel(short sID);
  [DispId(0x16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern void DeleteAllTypeLabel();
  [DispId(0x17), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern void EnableTypeLabel(short sID, int bEnable);
  [DispId(0x18), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern void EnableAllTypeLabel(int bEnable);
  /// <summary>
  /// These are ref rather than out parameters, so C# requires each double to be assigned before the
  /// call, even though the values are read afterwards.
  /// </summary>
  [DispId(0x19), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool GetRange(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
  public virtual extern void DeleteAllBubble();
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1b)]
  public virtual extern void Move(double dxOffset, double dyOffset, double dzOffset);
  /// <summary>
  /// AddBubble takes an int dwID, but reports through psID a short, which is the type the remaining
  /// bubble methods take as sID.
  /// </summary>
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1c)]
  public virtual extern bool AddBubble(int dwID, double dRadius, int ulRGB, ref short psID);
  /// <summary>
  /// Takes explicit coordinates where AddBubble takes an int dwID. It reports through the same ref
  /// short psID.
  /// </summary>
  [DispId(0x1d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool AddBubblePoint(double dX, double dY, double dZ, double dRadius, int ulRGB, ref short psID);
  [DispId(30), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool DeleteBubble(short sID);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1f)]
  public virtual extern bool SetBubbleColor(short sID, int ulRGB);
  [DispId(0x20), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool SetBubbleOrder(short sCount, ref short psID);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x21)]
  public virtual extern bool EnableBubble(short sID, int bEnable);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x22)]
  public virtual extern void EnableAllBubble(int bEnable);
  [DispId(0x23), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool SetBubble(short sID, double dX, double dY, double dZ);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x24)]
  public virtual extern bool SetBubbleRadius(short sID, double dRadius);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x25)]
  public virtual extern bool GetDisplayArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax);
  [DispId(0x26), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool GetValidArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax);
  [DispId(0x27), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool EnablePoint(int dwID, int bEnable);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(40)]
  public virtual extern int GetEnablePointCnt();
  [DispId(0x29), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern void SetBkGndColor(int ulRGB);
  [DispId(0x2a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern int GetEnableLabelCnt();
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2b)]
  public virtual extern bool GetEnableLabelID(ref int plCnt, ref int pdwID);
  [DispId(0x2c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool SetPointRadius(short sRadius);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2d)]
  public virtual extern bool SetPointLabelInfo(short nHeight, [MarshalAs(UnmanagedType.BStr)] string lpszFace, int ulTextRGB, int ulBackRGB, int ulFrameRGB);
  /// <summary>
  /// The short read through psRadius is the type SetPointRadius takes, so a value read here can be
  /// set again unchanged.
  /// </summary>
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2e)]
  public virtual extern bool GetPointRadius(ref short psRadius);
  /// <summary>
  /// pstrFace is marshalled as a BSTR in both directions: the caller's string goes in, and the
  /// string written back replaces the caller's variable.
  /// </summary>
  [DispId(0x2f), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
  public virtual extern bool GetPointLabelInfo(ref short pnHeight, [MarshalAs(UnmanagedType.BStr)] ref string pstrFace, ref int pulTextRGB, ref int pulBackRGB, ref int pulFrameRGB);
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x30)]
  public virtual extern bool SetAllPointColor(int ulRGB);
 }
}
