/*
 * Builds a tab titled "Rent Due" that lists rows bound from a RentDueInfo collection, each pairing
 * an item's Display text with its Value at two decimals. CreateControls creates a padded page grid
 * and a ListView, putting the list in the grid's lower row. SetupBindings assigns the list's
 * ItemsSource. InitlizeView puts the grid into a white stack layout as the tab's content. The
 * later two methods rely on fields set by CreateControls, so it must come first.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public class ViewContractRentDueTabView<VM> : BaseTabItem<VM>
    {

        private Grid tableHeader;
        private Grid viewPage;
        /// <summary>
        /// Stays null until CreateControls runs; it is filled through the RentDueInfo binding added
        /// in SetupBindings.
        /// </summary>
        public ListView rentDueInfo;

        public static ViewContractRentDueTabView<VM> Create(VM viewModel)
        {
            return new ViewContractRentDueTabView<VM>(viewModel);
        }

        public ViewContractRentDueTabView(VM viewModel) : base(viewModel)
        {
            Title = "Rent Due";
        }
        public override void CreateControls()
        {
            base.CreateControls();

            // The top row is a fixed, empty 35 units. The second row is the single star row, so it
            // takes all the height left after that row, the 1-unit spacing and 10 units of padding
            // top and bottom.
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

            rentDueInfo = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    // Each cell gets its own pair of labels: a 260-unit one for the Display text
                    // and a 70-unit one for the amount.
                    var lblText = new Label { WidthRequest = 260, VerticalOptions = LayoutOptions.CenterAndExpand };
                    lblText.SetBinding(Label.TextProperty, "Display");
                    lblText.FontSize = 14;
                    var lblValue = new Label { WidthRequest = 70, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.End };
                    // Two-decimal format: a value of 75 shows as "75.00" and 12.345 as "12.35" or
                    // "12.34", depending on how the number rounds.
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

            // Row 1 of the single column, below the empty top row.
            viewPage.Children.Add(rentDueInfo, 0, 1);
        }

        public override void SetupBindings()
        {

            base.SetupBindings();
            // The items come from the RentDueInfo path on the tab's binding context, and each item
            // needs Display and Value properties for its row to show text.
            rentDueInfo.SetBinding(ListView.ItemsSourceProperty, new Binding("RentDueInfo"));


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
            // The grid already holds the list, so it is the only child the content stack needs.
            Content = content;
        }


    }
}
