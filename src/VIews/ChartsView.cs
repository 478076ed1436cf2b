/*
 * Shows a dashboard page with a pie chart of report items above a list of each item's description
 * and total, stacked inside a scroll view. CreateControls builds the chart, the list and the
 * nested layouts and keeps them in fields. StyleView then makes chartView the page content and
 * OnAppearing fills the list, so both rely on CreateControls having run first. While the page is
 * visible it broadcasts messages asking for landscape orientation, and when it goes away it asks
 * for portrait again.
 */
using System.Collections.Generic;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using ItemsView = Xamarin.Forms.ItemsView;

namespace ZendaDex.Core.Views
{
    public partial class ChartsView : BaseContentPage<ChartsViewModel>, IBaseContentPage
    {
        IList<View> controls = ViewList.Create();
        Grid mGrid;
        StackLayout salesReportView;
        private StackLayout chartView;
        SfChart chart;
        public ListView salesReport;
        ScrollView scrollView;
        private StackLayout stack;

        public ChartsView(IAppServices service) :base(service)
        {
            // Removes the view model's scan toolbar item so this page has no scan button; Remove
            // just returns false if the item is not in the collection.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Refreshes the view model's items from the dashboard service each time the page
            // appears, so returning to the page shows current data.
            ViewModel.ReportItems = Services.Dashboard.ReportItems;
            // The list reads ReportItemsWithColor, the same path the pie series binds to, so chart
            // and list describe the same items; salesReport is null unless CreateControls has
            // already run.
            salesReport.ItemsSource = ViewModel.ReportItemsWithColor;
            // These two messages are paired with the two in OnDisappearing, which undo them, so
            // any subscriber sees landscape requested only while this page is on screen.
            MessagingCenter.Send(this, "allowLandScapePortrait");
            MessagingCenter.Send<object, string>(this, "ChangeOrientation", "Landscape");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "preventLandScape");
            MessagingCenter.Send<object, string>(this, "ChangeOrientation", "Portrait");
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Title = "Dashboard";
        }

        public override void LocalizeView()
        {
            base.LocalizeView();
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Declaring SfChart and Legend
            chart = new SfChart()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // The chart title is separate from the page Title set in LoadContent.
            chart.Title.Text = "Analytic Chart";
            chart.Title.FontSize = 22;
            chart.Title.FontAttributes = FontAttributes.Bold;
            // Initializing ChartZoomPanBehavior
            ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior()
            {
                EnablePanning = true,
                EnableZooming = false,
                EnableDoubleTap = false,
                EnableDirectionalZooming = false,
                EnableSelectionZooming = false,
                ZoomMode = ZoomMode.XY,
            };

            // Initializing ChartTooltipBehavior
            ChartTooltipBehavior tooltipBehavior = new ChartTooltipBehavior();
            // Read as a custom numeric format, so 12.5 shows as "$12.5" and 1234.567 as
            // "$1234.57": the integer digits are kept, at most two decimals are shown and trailing
            // zeros are dropped.
            tooltipBehavior.LabelFormat = "$##.##";

            // Adding ChartBehavior to the behavior collection
            chart.ChartBehaviors.Add(zoomPanBehavior);
            // Panning is on but every zoom option is off, so the user can drag the plot but cannot
            // zoom it.
            chart.ChartBehaviors.Add(tooltipBehavior);

            // Intializing new instance of PieSeries
            PieSeries piesSeries = new PieSeries()
            {
                XBindingPath = "Description",
                YBindingPath = "Total",
                ColorModel =
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = ViewModel.ChartColors
                },
                EnableAnimation = true,
                ExplodeOnTouch = true,
                CircularCoefficient = 0.7,
                GroupMode = PieGroupMode.Value,
                DataMarker = new ChartDataMarker()
                {
                    ShowLabel = true,
                    LabelContent = LabelContent.YValue,
                    LabelStyle = new DataMarkerLabelStyle()
                    {
                        LabelFormat = "$##.##"
                    }
                },
                EnableTooltip = true, // Shows the tooltip
                TooltipTemplate = new DataTemplate(() =>
                {
                    // The tooltip is a single label inside two nested vertical stacks; it shows
                    // the Percentage value of its binding context with a percent sign, so 25
                    // renders as "25%".
                    var stackLayout1 = new StackLayout() { Orientation = StackOrientation.Vertical };
                    var stackLayout2 = new StackLayout() { Orientation = StackOrientation.Vertical };
                    var label = new Label() { FontSize = 12 };
                    label.SetBinding(Label.TextProperty, new Binding("Percentage", stringFormat: "{0}%"));

                    stackLayout2.Children.Add(label);
                    stackLayout1.Children.Add(stackLayout2);
                    return stackLayout1;
                })
            };
            // Bound by path rather than assigned, so the series follows the binding context's
            // ReportItemsWithColor; each item's Description names a slice and its Total sizes it.
            piesSeries.SetBinding(ChartSeries.ItemsSourceProperty, new Binding("ReportItemsWithColor"));

            // Adding the legend to Chart
            chart.Legend = new ChartLegend()
            {
                OverflowMode = ChartLegendOverflowMode.Wrap,
                DockPosition = LegendPlacement.Bottom,
            };
            // Wrapped legend entries at the bottom keep every label visible when there are many
            // slices.
            chart.Legend.LabelStyle.FontSize = 14;
            chart.Legend.LabelStyle.Margin = new Thickness(5, 0, 5, 5);

            // Adding the series to chart
            chart.Series.Add(piesSeries);

            salesReport = new ListView()
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    // Fixed widths of 130 and 140 line the description and total columns up from
                    // row to row.
                    var productNameLabel = new Label() { WidthRequest = 130.0 };
                    productNameLabel.SetBinding(Label.TextProperty, "Description");
                    productNameLabel.FontSize = 14;
                    var productQntLabel = new Label() { WidthRequest = 140.0 };
                    productQntLabel.SetBinding(Label.TextProperty, "Total");
                    productQntLabel.FontSize = 14;
                    var viewCell = new ViewCell();
                    viewCell.View = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 20,
                        Margin = new Thickness(5,5,5,5),
                        Children = { productNameLabel,productQntLabel}
                    };
                    return viewCell;
                })
            };


            salesReportView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Children = { salesReport }
            };

            // One star column and two Auto rows, with the chart in row 0 and the list in row 1, so
            // each row takes the height of its content.
            mGrid = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = (5),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star }
                },
            };

            mGrid.Children.Add(chart, 0, 0);
            mGrid.Children.Add(salesReportView, 0, 1);
            controls.Add(mGrid);

            scrollView = new ScrollView
            {
                Content = mGrid
            };
            // The chart's requested height follows the page's own Height, so the chart fills one
            // screen and the list sits below it, reached by scrolling; until the page is laid out
            // Height is -1, which means no height request.
            chart.SetBinding(VisualElement.HeightRequestProperty, new Binding(nameof(Height), source: this));

            chartView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Children = { scrollView }
            };
        }


        public override void StyleView()
        {
            base.StyleView();

            // Wraps chartView, the stack holding the scroll view, and makes it the page content;
            // chartView must already exist from CreateControls.
            var stack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = 0.0,
                Children = { chartView}
            };

            Content = stack;
        }
    }
}
