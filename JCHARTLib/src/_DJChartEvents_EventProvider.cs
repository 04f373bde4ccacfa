/*
 * Connects .NET event subscription to the COM connection point for the chart's event interface.
 * The first handler added looks up the connection point from the container given to the
 * constructor. Each handler then gets its own advised sink helper, kept with its cookie in a list.
 * Removing a handler unadvises the first helper holding an equal delegate. If that helper was the
 * only one, the connection point is released and both fields are nulled, so the next add repeats
 * the lookup. Add and remove both lock on the provider instance.
 */
namespace JCHARTLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

 internal sealed partial class _DJChartEvents_EventProvider : _DJChartEvents_Event, IDisposable
 {
  // Fields
  private IConnectionPointContainer m_ConnectionPointContainer;
  private ArrayList m_aEventSinkHelpers;
  private IConnectionPoint m_ConnectionPoint;

  // Methods
  private void Init()
  {
   IConnectionPoint point1 = null;
   // FindConnectionPoint looks up the connection point for the interface with this IID. The helper
   // list is created only here, so it stays null until the first add.
   Guid guid1 = new Guid(new byte[] { 0xc4, 0x98, 0xec, 0x22, 0x5c, 0x5a, 0xee, 0x49, 0xbb, 0xfe, 0x2d, 0xe9, 0xf6, 0x7a, 0x54, 0x58 });
   this.m_ConnectionPointContainer.FindConnectionPoint(ref guid1, out point1);
   this.m_ConnectionPoint = (IConnectionPoint) point1;
   this.m_aEventSinkHelpers = new ArrayList();
  }

  public void add_JChartEvent(_DJChartEvents_JChartEventEventHandler JChartEventDelegate)
  {
   Monitor.Enter(this);
   try
   {
    if (this.m_ConnectionPoint == null)
    {
     this.Init();
    }
    _DJChartEvents_SinkHelper helper1 = new _DJChartEvents_SinkHelper();
    int num1 = 0;
    this.m_ConnectionPoint.Advise(helper1, out num1);
    // The Advise cookie is kept on the helper because Unadvise in remove_JChartEvent needs it to
    // detach that exact sink.
    helper1.m_dwCookie = num1;
    helper1.m_JChartEventDelegate = JChartEventDelegate;
    this.m_aEventSinkHelpers.Add(helper1);
   }
   finally
   {
    Monitor.Exit(this);
   }
  }

  public void remove_JChartEvent(_DJChartEvents_JChartEventEventHandler JChartEventDelegate)
  {
   Monitor.Enter(this);
   try
   {
    if (this.m_aEventSinkHelpers != null)
    {
     int num1 = this.m_aEventSinkHelpers.Count;
     int num2 = 0;
     if (0 < num1)
     {
      do
      {
       _DJChartEvents_SinkHelper helper1 = (_DJChartEvents_SinkHelper) this.m_aEventSinkHelpers[num2];
       if ((helper1.m_JChartEventDelegate != null) && helper1.m_JChartEventDelegate.Equals(JChartEventDelegate))
       {
        this.m_aEventSinkHelpers.RemoveAt(num2);
        this.m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
        if (num1 <= 1)
        {
         Marshal.ReleaseComObject(this.m_ConnectionPoint);
         this.m_ConnectionPoint = null;
         this.m_aEventSinkHelpers = null;
        }
        break;
       }
       num2++;
      }
      while (num2 < num1);
     }
    }
   }
   finally
   {
    Monitor.Exit(this);
   }
  }

  public _DJChartEvents_EventProvider(object container)
  {
   this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
  }

  public  void Dispose()
  {
   typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
   GC.SuppressFinalize(this);
  }
 }
}
