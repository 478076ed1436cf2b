// Stand-in for the series of Syncfusion's SfChart (Syncfusion.SfChart.XForms package): a series
// reads its x and y values from the items of ItemsSource by property name.
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), null);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Name of the item property that gives the x value (the category).
        /// </summary>
        public string XBindingPath { get; set; }

        /// <summary>
        /// Name of the item property that gives the y value.
        /// </summary>
        public string YBindingPath { get; set; }

        public ChartColorModel ColorModel { get; } = new ChartColorModel();
        public ChartDataMarker DataMarker { get; set; }
        public bool EnableAnimation { get; set; }
        public bool EnableTooltip { get; set; }
        public DataTemplate TooltipTemplate { get; set; }
    }

    /// <summary>
    /// A series drawn as a circle of segments.
    /// </summary>
    public class CircularSeries : ChartSeries
    {
        public bool ExplodeOnTouch { get; set; }
        public double CircularCoefficient { get; set; } = 0.8;
        public PieGroupMode GroupMode { get; set; }
    }

    public class PieSeries : CircularSeries
    {
    }

    /// <summary>
    /// The colours of a series' segments: the palette's, or CustomBrushes in order.
    /// </summary>
    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; }
        public List<Color> CustomBrushes { get; set; } = new List<Color>();
    }

    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }
        public LabelContent LabelContent { get; set; }
        public DataMarkerLabelStyle LabelStyle { get; set; } = new DataMarkerLabelStyle();
    }

    public class DataMarkerLabelStyle
    {
        public string LabelFormat { get; set; }
    }

    public enum ChartColorPalette
    {
        Metro,
        Natural,
        Pineapple,
        TomotoSpectrum,
        Custom,
        None
    }

    public enum PieGroupMode
    {
        Value,
        Percentage,
        Angle
    }

    public enum LabelContent
    {
        YValue,
        Percentage
    }
}
