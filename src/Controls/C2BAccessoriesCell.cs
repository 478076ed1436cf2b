/*
 * Builds a list row for an accessory entry on a white grid. The first line holds a bold
 * description with a switch on its right, and the SKU and a formatted price sit beneath. Every
 * label and the switch take their values by name from the BindingContext the cell receives, so the
 * row shows no data until that context is set. Both constructors build the same layout, and a call
 * with no arguments picks the parameterless one because C# prefers it over a constructor whose
 * parameters are all optional. GetHeight gives callers a fixed row height that matches the grid's
 * rows.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class C2BAccessoriesCell : ViewCell
    {
        /// <summary>
        /// Holds the accessory passed to the second constructor; the bindings below read from the
        /// cell's BindingContext, not from this field.
        /// </summary>
        C2BAccessory CurrentContract;
        /// <summary>
        /// The four grid rows add up to 18 + 18 + 18 + 1 = 55, the figure returned here.
        /// </summary>
        public static int GetHeight()
        {
            return 55;
        }
        public C2BAccessoriesCell()
        {

            // IsToggled = true shows only until the Delivered binding supplies a value.
            // Switch.IsToggled binds two-way by default, so flipping the switch writes back to
            // Delivered on the context object.
            var DeliveredSwitch = new Switch
            {
                IsToggled = true,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            Label DescriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
            };

            Label SkuLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            Label ItemPriceLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };

            DescriptionLabel.SetBinding(Label.TextProperty, "Description");
            SkuLabel.SetBinding(Label.TextProperty, "Sku");
            // N2 groups thousands, so a numeric 1234.5 shows as "Price: $ 1,234.50". If PriceStr
            // holds a string, the specifier has no effect and the text is inserted as it is after
            // the prefix.
            ItemPriceLabel.SetBinding(Label.TextProperty, "PriceStr", stringFormat: "Price: $ {0:N2}");
            DeliveredSwitch.SetBinding(Switch.IsToggledProperty, "Delivered");

            Grid TextGrid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                        {
                            new RowDefinition { Height = 18 },
                            new RowDefinition { Height = 18 },
                            new RowDefinition { Height = 18 },
                            new RowDefinition { Height = 1 }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star)}
                        }
            };
            // The arguments are left, right, top, bottom. The description and the switch both
            // occupy row 0, and the switch's End alignment keeps it at the right edge.
            TextGrid.Children.Add(DescriptionLabel, 0, 1, 0, 1);
            TextGrid.Children.Add(DeliveredSwitch, 0, 2, 0, 1);
            // The SKU spans rows 1 and 2 while the price sits in row 2, so they share the lower
            // row. The SKU's StartAndExpand alignment keeps its text at the top of that span.
            TextGrid.Children.Add(SkuLabel, 0, 1, 1, 3);
            TextGrid.Children.Add(ItemPriceLabel, 0, 1, 2, 3);


            View = TextGrid;
        }
        /// <summary>
        /// Builds the same rows as the parameterless constructor with two differences: the grid
        /// uses CenterAndExpand, and the price uses F2. F2 prints a numeric 1234.5 as "Price: $
        /// 1234.50" without a group separator.
        /// </summary>
        public C2BAccessoriesCell(C2BAccessory CurrentContract = null, int index = 0)
        {
            this.CurrentContract = CurrentContract;

            var DeliveredSwitch = new Switch
            {
                IsToggled = true,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            Label DescriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
            };

            Label SkuLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            Label ItemPriceLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };

            DescriptionLabel.SetBinding(Label.TextProperty, "Description");
            SkuLabel.SetBinding(Label.TextProperty, "Sku");
            ItemPriceLabel.SetBinding(Label.TextProperty, "PriceStr", stringFormat: "Price: $ {0:F2}");
            DeliveredSwitch.SetBinding(Switch.IsToggledProperty, "Delivered");

            Grid TextGrid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                        {
                            new RowDefinition { Height = 18 },
                            new RowDefinition { Height = 18 },
                            new RowDefinition { Height = 18 },
                            new RowDefinition { Height = 1 }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star)}
                        }
            };
            TextGrid.Children.Add(DescriptionLabel, 0, 1, 0, 1);
            TextGrid.Children.Add(DeliveredSwitch, 0, 2, 0, 1);
            TextGrid.Children.Add(SkuLabel, 0, 1, 1, 3);
            TextGrid.Children.Add(ItemPriceLabel, 0, 1, 2, 3);


            View = TextGrid;
        }

    }
}
