// Stand-in for the behaviours of Syncfusion's SfChart (Syncfusion.SfChart.XForms package): what
// touch does to a chart.
namespace Syncfusion.SfChart.XForms
{
    public class ChartBehavior
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnablePanning { get; set; } = true;
        public bool EnableZooming { get; set; } = true;
        public bool EnableDoubleTap { get; set; } = true;
        public bool EnableDirectionalZooming { get; set; }
        public bool EnableSelectionZooming { get; set; }
        public ZoomMode ZoomMode { get; set; } = ZoomMode.XY;
    }

    public class ChartTooltipBehavior : ChartBehavior
    {
        /// <summary>
        /// .NET format of the value a tooltip shows.
        /// </summary>
        public string LabelFormat { get; set; }
    }

    public enum ZoomMode
    {
        X,
        Y,
        XY
    }
}
