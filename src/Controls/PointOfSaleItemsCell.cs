/*
 * Builds list cells for point-of-sale items, with labels bound by property name to the cell's
 * BindingContext. The parameterless constructor lays out two lines. The top line shows quantity,
 * SKU/serial, description and an ellipsis image, and the bottom line shows price each, discount
 * and amount. The second constructor lays out only the top line, with narrower columns, and keeps
 * the item it was given. GetHeight gives callers one fixed height for any cell.
 */
using System.Runtime;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class PointOfSaleItemsCell : ViewCell
    {
        /// <summary>
        /// Set only by the second constructor; the parameterless constructor leaves it null.
        /// </summary>
        POSItem CurrentItem;

        /// <summary>
        /// Returns 100 no matter which constructor built the cell or what item it shows.
        /// </summary>
        public static int GetHeight()
        {
            return 100;
        }

        /// <summary>
        /// Every label binds by property name, so the text appears only once a BindingContext
        /// carrying those properties is assigned. Until then the labels stay empty.
        /// </summary>
        public PointOfSaleItemsCell()
        {
            var quantityText = new Label
            {
                WidthRequest = 30,
                TextColor = Color.Black
            };
            quantityText.SetBinding(Label.TextProperty, "ScanQuantity");

            var skuText = new Label
            {
                WidthRequest = 130,
                TextColor = Color.Black
            };

            skuText.SetBinding(Label.TextProperty, "SkuSerial");

            var descriptionText = new Label
            {
                WidthRequest = 150,
                TextColor = Color.Black
            };

            descriptionText.SetBinding(Label.TextProperty, "Description");

            var item3p = new Image
            {
                Source = "ellipsis.png",
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(1, 0, 1, 0)
            };
            var priceLabel = new Label
            {
                WidthRequest = 150,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Center
            };
            var priceEachLabel = new Label
            {
                WidthRequest = 150,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start
            };
            var discountLabel = new Label
            {
                WidthRequest = 150,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.End
            };
            // The literal "$" is followed by a two-decimal value, so a Price of 12.5 shows "Amt:
            // $12.50" and 3.456 shows "Amt: $3.46".
            priceLabel.SetBinding(Label.TextProperty, "Price", stringFormat: "Amt: ${0:F2}");
            priceEachLabel.SetBinding(Label.TextProperty, "PriceEach", stringFormat: "Price Ea: ${0:F2}");
            discountLabel.SetBinding(Label.TextProperty, "Discount", stringFormat: "Disc: ${0:F2}");
            // Visibility comes from a separate DiscVisible property, so the discount can hide
            // while both price labels stay shown.
            discountLabel.SetBinding(Label.IsVisibleProperty, "DiscVisible");

            // All four columns are Auto, so each one takes its child's requested width: 30, 130,
            // 150 and 20.
            var topGrid = new Grid
            {
                ColumnSpacing = 1,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = 20 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };
            var bottomGrid = new Grid
            {
                ColumnSpacing = 1,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = 20 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = 10},
                    new ColumnDefinition {Width = GridLength.Auto},
                }
            };
            topGrid.Children.Add(quantityText, 0, 0);
            topGrid.Children.Add(skuText, 1, 0);
            topGrid.Children.Add(descriptionText, 2, 0);
            topGrid.Children.Add(item3p, 3, 0);
            // Nothing is placed in column 0, so its fixed width of 10 acts as a left indent before
            // the price-each label.
            bottomGrid.Children.Add(priceEachLabel, 1, 0);
            bottomGrid.Children.Add(discountLabel, 2, 0);
            bottomGrid.Children.Add(priceLabel, 3, 0);

            // Stacks the top grid in row 0 and the bottom grid in row 1, each row 20 high, inside
            // a single auto-width column.
            var box = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = 20 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto}
                }

            };

            box.Children.Add(topGrid, 0, 0);
            box.Children.Add(bottomGrid, 0, 1);

            View = box;
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, not this one, because
        /// C# prefers the overload that needs no optional defaults. This overload builds a single
        /// horizontal line with narrower SKU (80) and description (130) widths and no price labels.
        /// </summary>
        public PointOfSaleItemsCell(POSItem CurrentItem = null, int index = 0)
        {
            this.CurrentItem = CurrentItem;
            var quantityText = new Label
            {
                WidthRequest = 30,
                TextColor = Color.Black
            };
            quantityText.SetBinding(Label.TextProperty, "ScanQuantity");

            var skuText = new Label
            {
                WidthRequest = 80,
                TextColor = Color.Black
            };

            skuText.SetBinding(Label.TextProperty, "SkuSerial");

            var descriptionText = new Label
            {
                WidthRequest = 130,
                TextColor = Color.Black
            };

            descriptionText.SetBinding(Label.TextProperty, "Description");

            var item3p = new Image
            {
                Source = "ellipsis.png",
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(1, 0, 1, 0)
            };

            // The children lay out left to right in this order, requesting 30 + 80 + 130 + 20 =
            // 260 width plus default spacing.
            var box = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { quantityText, skuText, descriptionText, item3p }
            };
            View = box;
        }


    }
}
