/*
 * Builds a tab titled "Payments" that lists payments, each row showing a date, a reference and an
 * amount under a bold steel-blue column header. CreateControls puts the header grid into a padded
 * page grid and builds a ListView whose template makes one horizontal row per item. SetupBindings
 * binds the list's items to a Payments collection. InitlizeView stacks the page grid above the
 * list as the tab's content. Both later methods use fields that CreateControls creates, so it must
 * run first.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public class ViewContractPaymentTabView<VM> : BaseTabItem<VM>
    {

        private Grid tableHeader;
        private Grid viewPage;
        /// <summary>
        /// Null until CreateControls runs; it gets its items from the ItemsSource binding set in
        /// SetupBindings.
        /// </summary>
        public ListView payments;

        public static ViewContractPaymentTabView<VM> Create(VM viewModel)
        {
            return new ViewContractPaymentTabView<VM>(viewModel);
        }

        public ViewContractPaymentTabView(VM viewModel) : base(viewModel)
        {
            Title = "Payments";
        }
        public override void CreateControls()
        {
            base.CreateControls();

            // Row 0 holds the header at a fixed 30 units, and row 1 is the sole star row, taking
            // whatever height remains.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,

                RowDefinitions = {   new RowDefinition{ Height=30},
                                new RowDefinition{ Height = new GridLength(400, GridUnitType.Star)}},


                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }

            };

            // Star widths of 50:100:50 split the header into a quarter, a half and a quarter of
            // its width, so a 400-unit-wide header gets 100, 200 and 100.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) } ,
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star)}}
            };
            var lblPayDate = new Label { WidthRequest = 100, Text = "Pay Date", FontSize = 14, TextColor = Color.SteelBlue, FontAttributes = FontAttributes.Bold };
            var lblAmount = new Label { WidthRequest = 70, Text = "Amount", FontSize = 14, TextColor = Color.SteelBlue, FontAttributes = FontAttributes.Bold };
            var lblWasDue = new Label { WidthRequest = 100, Text = "Was Due", FontSize = 14, TextColor = Color.SteelBlue, FontAttributes = FontAttributes.Bold };
            var lblPayRefNo = new Label { WidthRequest = 100, Text = "Pay Ref #", FontSize = 14, TextColor = Color.SteelBlue, FontAttributes = FontAttributes.Bold };

            // The header order is date, reference, amount, which matches the order of the labels
            // in each list row.
            tableHeader.Children.Add(lblPayDate, 0, 0);
            tableHeader.Children.Add(lblPayRefNo, 1, 0);
            tableHeader.Children.Add(lblAmount, 2, 0);


            payments = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var lblPayDate = new Label { WidthRequest = 170, VerticalOptions = LayoutOptions.CenterAndExpand };
                    // The date shows as the month abbreviation, the day without a leading zero and
                    // a four-digit year; the space before the closing brace carries into the text
                    // as a trailing space.
                    lblPayDate.SetBinding(Label.TextProperty, "Date", stringFormat: "{0:MMM d, yyyy }");
                    lblPayDate.FontSize = 14;
                    var lblPayRef = new Label { WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
                    lblPayRef.SetBinding(Label.TextProperty, "Ref");
                    lblPayRef.FontSize = 14;
                    var lblAmount = new Label { WidthRequest = 170, VerticalOptions = LayoutOptions.CenterAndExpand };
                    // F2 prints two decimals, so an amount of 1234.5 becomes "1234.50" and 12
                    // becomes "12.00".
                    lblAmount.SetBinding(Label.TextProperty, "Amount", stringFormat: "{0:F2}");

                    lblAmount.FontSize = 14;

                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                lblPayDate,
                                lblPayRef,
                                lblAmount
                            }
                        }
                    };
                })
            };

            // Only the header goes into the page grid; InitlizeView adds the list to the outer
            // stack layout instead.
            viewPage.Children.Add(tableHeader, 0, 0);
        }

        public override void SetupBindings()
        {

            base.SetupBindings();
            // The path is resolved against the tab's binding context; if that object raises change
            // notification for Payments, assigning a new collection refreshes the list.
            payments.SetBinding(ListView.ItemsSourceProperty, new Binding("Payments"));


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
            // Adding the page grid before the list keeps the header above the rows.
            content.Children.Add(viewPage);
            content.Children.Add(payments);
            Content = content;
        }
    }
}
