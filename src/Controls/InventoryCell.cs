/*
 * List cell for an inventory item: a photo on the left and model, description, price and available
 * quantity on the right, all filled by binding to the BindingContext. Which price is shown is
 * decided once, in the constructor, from the cached admin flag.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class InventoryCell : ViewCell
    {
        /// <summary>
        /// RowHeight (80) and GetHeight (55) are separate constants; neither is computed from the
        /// grid, whose rows total 18 + 36 + 14 + 1 = 69 plus 10 of padding.
        /// </summary>
        public static new int RowHeight { get { return 80; } }

        public static new int GetHeight()
        {
            return 55;
        }

        public InventoryCell() : base()
        {
            var infoImage = new Image
            {
                WidthRequest = 64,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var lblModel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            var lblDescription = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            var lblPrice = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,                                    
                FontSize = 12,
                TextColor = Color.Black
            };

            var lblQty = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            infoImage.SetBinding(Image.SourceProperty, "Photo");
            lblModel.SetBinding(Label.TextProperty, "Model");
            lblDescription.SetBinding(Label.TextProperty, "Description");

            // Admins see OurPrice and others see CustomerPrice; F2 gives two decimals, so 12.5
            // shows as "Our Price: $ 12.50" or "Price: $ 12.50". The flag is not checked again if
            // it changes later.
            if(IOC.Services.Cache.IsAdmin)
            {
                lblPrice.SetBinding(Label.TextProperty, "OurPrice", stringFormat: "Our Price: $ {0:F2}");
            }
            else
            {
                lblPrice.SetBinding(Label.TextProperty, "CustomerPrice", stringFormat: "Price: $ {0:F2}");            
            }
            
            // Quantity gets no number format, so 3 becomes "Quantity: 3".
            lblQty.SetBinding(Label.TextProperty, "AvailableQuantity", stringFormat: "Quantity: {0}");

            var Layout = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Rows hold the model, the description, the shared price and quantity line, and a
            // 1-high bottom strip.
            Layout.RowDefinitions.Add(new RowDefinition { Height = 18 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 36 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 14 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 1 });

            // Column 0 is fixed at 64 to match the image's 64 by 64 request; column 1 takes the
            // rest.
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = 64 });
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            // The image spans rows 0 to 2, because the bottom edge 3 is exclusive.
            Layout.Children.Add(infoImage, 0, 1, 0, 3);
            Layout.Children.Add(lblModel, 1, 2, 0, 1);
            Layout.Children.Add(lblDescription, 1, 2, 1, 2);
            // Price and quantity share column 1, row 2; Start and End alignment keep them at
            // opposite ends of the cell.
            Layout.Children.Add(lblPrice, 1, 2, 2, 3);
            Layout.Children.Add(lblQty, 1, 2, 2, 3);

            View = Layout;
        }
    }
}
