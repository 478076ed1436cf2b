// Stand-in for Syncfusion's SfChart (Syncfusion.SfChart.XForms package): a chart holding a title,
// a legend, behaviours and series; its series share its binding context.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Nothing is drawn in this stub: its series, title, legend and behaviours are only held as
    /// data, unlike Syncfusion's chart, which renders them.
    /// </summary>
    public class SfChart : View
    {
        public SfChart()
        {
            Series.CollectionChanged += OnSeriesChanged;
        }

        public ChartTitle Title { get; set; } = new ChartTitle();
        public ChartLegend Legend { get; set; }
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
        public ChartBehaviorCollection ChartBehaviors { get; } = new ChartBehaviorCollection();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series)
            {
                SetInheritedBindingContext(series, BindingContext);
            }
        }

        private void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
            {
                return;
            }
            foreach (ChartSeries series in e.NewItems)
            {
                SetInheritedBindingContext(series, BindingContext);
            }
        }
    }

    public class ChartTitle
    {
        public string Text { get; set; } = "";
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }
    }

    public class ChartLegend
    {
        public ChartLegendOverflowMode OverflowMode { get; set; }
        public LegendPlacement DockPosition { get; set; }
        public ChartLegendLabelStyle LabelStyle { get; } = new ChartLegendLabelStyle();
    }

    public class ChartLegendLabelStyle
    {
        public double FontSize { get; set; } = 12;
        public Thickness Margin { get; set; }
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public class ChartBehaviorCollection : ObservableCollection<ChartBehavior>
    {
    }

    public enum ChartLegendOverflowMode
    {
        Wrap,
        Scroll
    }

    public enum LegendPlacement
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
