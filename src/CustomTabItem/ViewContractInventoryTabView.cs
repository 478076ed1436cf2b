/*
 * Builds the "Inventory" tab of a contract view: a fixed header row of column captions above a
 * list that shows one row per inventory item. CreateControls builds the header grid and the list
 * and places both in the page grid. SetupBindings binds the list's items to "Inventory", and
 * InitlizeView wraps the page grid in a white StackLayout and sets it as the tab's content.
 * SetupBindings and InitlizeView both use controls that CreateControls creates, so CreateControls
 * has to run before either of them.
 */
using Xamarin.Forms;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.CustomControls;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class ViewContractInventoryTabView<VM> : BaseTabItem<VM>
    {

        /// <summary>
        /// Caption row for the list, kept in row 0 of viewPage.
        /// </summary>
        Grid tableHeader;
        Grid viewPage;
        /// <summary>
        /// Public so that code outside the tab can reach the list; its ItemsSource is set in
        /// SetupBindings.
        /// </summary>
        public ListView inventoryItems;


        /// <summary>
        /// Factory that only calls the constructor, so the tab is built with the same view model
        /// either way.
        /// </summary>
        public static ViewContractInventoryTabView<VM> Create(VM viewModel)
        {
            return new ViewContractInventoryTabView<VM>(viewModel);
        }

        /// <summary>
        /// Only the tab title is set here; no controls exist until CreateControls runs.
        /// </summary>
        public ViewContractInventoryTabView(VM viewModel) : base(viewModel)
        {
            Title = "Inventory";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // The first row is a fixed 30 units for the header. Because the second row is the only
            // star row, the 400 is just a weight and that row takes all the height that is left.
            viewPage = new Grid()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions = {
                    new RowDefinition { Height = 30 },                                           // page header
                    new RowDefinition { Height = new GridLength(400, GridUnitType.Star)},    // content
                },
                ColumnDefinitions ={
                    new ColumnDefinition { Width = GridLength.Star }
                }

            };


            // Star weights 30:50:90:30 add up to 200, so the columns get 15%, 25%, 45% and 15% of
            // the header width.
            tableHeader = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,

                RowDefinitions ={
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) },
                        }
            };

            var qtyLabel = new Label
            {
                Text = "Qty",
                WidthRequest = 20,
                FontSize = 14,
                TextColor = Color.SteelBlue, FontAttributes = FontAttributes.Bold
            };

            var skuLabel = new Label
            {
                Text = "Sku/Serial",
                WidthRequest = 150,
                FontSize = 14,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold

            };

            var descLabel = new Label
            {
                Text = "Description",
                WidthRequest = 125,
                FontSize = 14,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold
            };

            var priceLabel = new Label
            {
                Text = "Price",
                WidthRequest = 50,
                FontSize = 14,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold
            };


            // Column indices 0 to 3 follow the same order as the cells in each list row: quantity,
            // SKU/serial, description and price.
            tableHeader.Children.Add(qtyLabel, 0, 0);
            tableHeader.Children.Add(skuLabel, 1, 0);
            tableHeader.Children.Add(descLabel, 2, 0);
            tableHeader.Children.Add(priceLabel, 3, 0);
           

            // The template factory runs for each cell the list creates. The bindings inside it
            // resolve against that cell's item, not against the tab's binding context.
            inventoryItems = new ListView()
            {
                ItemTemplate = new DataTemplate(() =>
                {

                    var qty = new Label
                    {
                        WidthRequest = 30,
                        Padding = new Thickness(5, 0, 0, 0),
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    qty.SetBinding(Label.TextProperty, "Qty");
                    qty.FontSize = 14;

                    var skuSerial = new Label
                    {
                        WidthRequest = 140,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    skuSerial.SetBinding(Label.TextProperty, "SkuSerial");
                    skuSerial.FontSize = 14;

                    var desc = new Label
                    {
                        WidthRequest = 160,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    desc.SetBinding(Label.TextProperty, "Description");
                    desc.FontSize = 14;


                    var price = new Label
                    {
                        WidthRequest = 70,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    // The "F2" format gives a numeric price two decimal places, for example 12.5
                    // shows as "12.50", using the current culture's decimal separator.
                    price.SetBinding(Label.TextProperty, "OurPrice", stringFormat:"{0:F2}");
                    price.FontSize = 14;

                    ViewCell viewCell = new ViewCell();
                    // Row cells use fixed widths of 30, 140, 160 and 70 in a horizontal
                    // StackLayout, not the header's proportional grid columns. How well they line
                    // up with the header therefore depends on the screen width, and resizing one
                    // side does not resize the other.
                    viewCell.View = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children ={


                            qty,
                            skuSerial,
                            desc,
                            price

                        },
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    return viewCell;
                })

            };



            // Header goes in the fixed 30-unit row 0 and the list in the star row 1, so the list
            // fills the remaining height.
            viewPage.Children.Add(tableHeader,0,0);
            viewPage.Children.Add(inventoryItems, 0, 1);
           


        }

        /// <summary>
        /// Binds the list to "Inventory" on the tab's binding context, and each element of that
        /// collection becomes one templated row. inventoryItems must already exist, so
        /// CreateControls has to run first.
        /// </summary>
        public override void SetupBindings()
        {

            base.SetupBindings();

            inventoryItems.SetBinding(ListView.ItemsSourceProperty, new Binding("Inventory"));

        }


        /// <summary>
        /// Needs viewPage from CreateControls. Without it, a null child would be added to the
        /// wrapper.
        /// </summary>
        public override void InitlizeView()
        {



            base.InitlizeView();


            var frame = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = 0
            };

            frame.Children.Add(viewPage);

            // Replaces whatever content the base class set with the white wrapper holding the page
            // grid.
            Content = frame;



        }


    }

}
