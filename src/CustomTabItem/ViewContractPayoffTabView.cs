/*
 * Builds a tab titled "Payoff" that lists rows bound from a PayoffInfo collection, each showing an
 * item's Display text beside its Value with two decimals. CreateControls places the ListView in
 * the second row of a padded page grid. SetupBindings then sets the list's ItemsSource.
 * InitlizeView wraps the grid in a white stack layout as the tab's content. Both later methods use
 * the fields CreateControls creates, so it must run first.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public class ViewContractPayoffTabView<VM> : BaseTabItem<VM>
    {

        private Grid tableHeader;
        private Grid viewPage;
        /// <summary>
        /// Null until CreateControls runs; its rows come from the PayoffInfo binding set in
        /// SetupBindings.
        /// </summary>
        public ListView payoffInfo;

        public static ViewContractPayoffTabView<VM> Create(VM viewModel)
        {
            return new ViewContractPayoffTabView<VM>(viewModel);
        }

        public ViewContractPayoffTabView(VM viewModel) : base(viewModel)
        {
            Title = "Payoff";
        }
        public override void CreateControls()
        {
            base.CreateControls();

            // Row 0 is a fixed 35-unit gap with nothing placed in it. The list sits in row 1, the
            // only star row, which takes all remaining height.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,

                RowDefinitions = {   new RowDefinition{ Height= 35},
                                new RowDefinition{ Height = new GridLength(400, GridUnitType.Star)}},


                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }

            };

            payoffInfo = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    // The 260-unit text label takes most of each row and leaves the narrower
                    // 70-unit label for the number.
                    var lblText = new Label { WidthRequest = 260, VerticalOptions = LayoutOptions.CenterAndExpand };
                    lblText.SetBinding(Label.TextProperty, "Display");
                    lblText.FontSize = 14;
                    var lblValue = new Label { WidthRequest = 70, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.End };
                    // Value shows with two decimals, so 250 becomes "250.00" and 99.999 rounds to
                    // "100.00".
                    lblValue.SetBinding(Label.TextProperty, "Value", stringFormat: "{0:F2}");
                    lblValue.FontSize = 14;

                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                lblText,
                                lblValue
                            }
                        }
                    };
                })
            };

            // The list goes in column 0, row 1, so it starts below the empty 35-unit top row.
            viewPage.Children.Add(payoffInfo, 0, 1);
        }

        public override void SetupBindings()
        {

            base.SetupBindings();
            // The path is resolved against the tab's binding context; each item must expose
            // Display and Value for the template's labels to show text.
            payoffInfo.SetBinding(ListView.ItemsSourceProperty, new Binding("PayoffInfo"));


        }

        public override void InitlizeView()
        {
            base.InitlizeView();


            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = 0
            };
            content.Children.Add(viewPage);
            // Only the page grid is added here because the list already lives inside it.
            Content = content;
        }


    }
}
