namespace JCHARTLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the chart control, as the type-library import declares it: the
    /// dispatch interface plus the event interface, created as JChartClass.
    /// </summary>
    [ComImport()]
    [Guid("F9A76E4F-EDF6-4AF4-B16A-90D35E03D014")]
    [CoClass(typeof(JChartClass))]
    public interface JChart : _DJChart, _DJChartEvents_Event
    {
    }

    /// <summary>
    /// Managed event interface for _DJChartEvents, served by _DJChartEvents_EventProvider. Its
    /// JChartEvent event is not declared: JChartClass and the provider carry the accessors as the
    /// plain methods add_JChartEvent/remove_JChartEvent, which C# cannot bind to an event.
    /// </summary>
    [ComEventInterface(typeof(_DJChartEvents), typeof(_DJChartEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DJChartEvents_Event
    {
    }
}
