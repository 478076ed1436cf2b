/*
 * Provides a list row for inventory lookup items showing scanned quantity, SKU or serial,
 * description and an ellipsis icon, all filled by data binding from the cell's BindingContext. Two
 * constructors build different layouts. The parameterless one lays out a one-row Grid that also
 * shows the inventory type, while the one taking an item builds a narrower horizontal StackLayout
 * without the type. The item argument is only stored; the labels bind to ScanQuantity, SkuSerial,
 * Description and InventoryType on whatever object the cell is bound to.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Models;
using ZendaDex.Core.Helpers;
using PCLStorage;


namespace ZendaDex.Core.Controls
{
    public class PhysicalInventoryCell : ViewCell
    {
        private InventoryLookupModel CurrentItem;
        /// <summary>
        /// Height for this custom cell
        /// </summary>
        /// <returns></returns>
        public static int GetHeight()
        {
            // A constant 100 whichever constructor built the row.
            return 100;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PhysicalInventoryCell()
        {
            // The fixed WidthRequest values give the Auto columns below their widths: 30 + 130 +
            // 150 + 40 for the labels plus 22 for the icon with its margins, about 372 units
            // before spacing and padding.
            Label lblQty = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 30
            };

            Label lblSKU = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 130
            };
            Label lblDesc = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 150
            };
            Label lblType = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 40
            };

            Image actionImg = new Image
            {
                Source = "ellipsis.png",
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(1, 0, 1, 0)
            };


            lblQty.SetBinding(Label.TextProperty, "ScanQuantity");
            lblSKU.SetBinding(Label.TextProperty, "SkuSerial");
            lblDesc.SetBinding(Label.TextProperty, "Description");


            // Only this layout shows the inventory type.
            lblType.SetBinding(Label.TextProperty, "InventoryType");


            // Though named stackLayout this is a Grid, whose single 20-unit row holds all five
            // views side by side.
            Grid stackLayout = new Grid
            {
                ColumnSpacing = 1,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            stackLayout.RowDefinitions.Add(new RowDefinition { Height = 20 });
            stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            stackLayout.Children.Add(lblQty, 0, 0);
            stackLayout.Children.Add(lblSKU, 1, 0);
            stackLayout.Children.Add(lblDesc, 2, 0);
            stackLayout.Children.Add(lblType, 3, 0);
            stackLayout.Children.Add(actionImg, 4, 0);

            View = stackLayout;
        }

        /// <summary>
        /// For new PhysicalInventoryCell(), C# overload resolution picks the parameterless
        /// constructor, so this one runs only when an argument is passed, even though both
        /// parameters have defaults.
        /// </summary>
        public PhysicalInventoryCell(InventoryLookupModel CurrentItem = null, int index = 0)
        {
            this.CurrentItem = CurrentItem;

            Label lblQty = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 30
            };

            // The SKU and description widths (80 and 130) are narrower than in the Grid layout
            // (130 and 150), and there is no type label, so this row needs less width.
            Label lblSKU = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 80
            };
            

            Label lblDesc = new Label
            {
                TextColor = Color.Black,
                WidthRequest = 130
            };

            Image actionImg = new Image
            {
                Source = "ellipsis.png",
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(1, 0, 1, 0)
            };


            lblQty.SetBinding(Label.TextProperty, "ScanQuantity");
            lblSKU.SetBinding(Label.TextProperty, "SkuSerial");
            lblDesc.SetBinding(Label.TextProperty, "Description");


            // Children go left to right in list order; there are no column definitions here, so
            // rows line up only through the fixed WidthRequest values.
            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                               lblQty
                              ,lblSKU
                              ,lblDesc
                              ,actionImg
                            }
            };


            View = stackLayout;
        }

    }
}
