/*
 * Receives each chart event from the connection point and passes its six arguments unchanged to
 * the stored delegate, skipping the call when none is set. The provider fills in the cookie and
 * delegate after advising.
 */
namespace JCHARTLib
{
    using System.Runtime.InteropServices;

 [ClassInterface(ClassInterfaceType.None),TypeLibType(TypeLibTypeFlags.FHidden)]
 public sealed class _DJChartEvents_SinkHelper : _DJChartEvents
 {
  public _DJChartEvents_JChartEventEventHandler m_JChartEventDelegate;
  public int m_dwCookie;

  // Methods
  public void JChartEvent(int lEventNo, int lParam1, int lParam2, int lParam3, double dValue1, double dValue2)
  {
   if (m_JChartEventDelegate != null)
   {
    m_JChartEventDelegate(lEventNo, lParam1, lParam2, lParam3, dValue1, dValue2);
   }
  }

  internal _DJChartEvents_SinkHelper()
  {
   m_dwCookie = 0;
   m_JChartEventDelegate = null;
  }
 }
}
