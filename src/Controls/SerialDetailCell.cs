/*
 * Builds a list row for an inventory lookup item in a single-column white grid. A bold SKU fills
 * the first line and a description the second. Both labels read their text through bindings
 * against the cell's BindingContext. The InventoryLookupObj argument is kept in a field.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class SerialDetailCell : ViewCell
        {
            InventoryLookupObj Serials;
            /// <summary>
            /// Returns 55, the sum of the 18 + 18 + 18 + 1 row heights.
            /// </summary>
            public static int GetHeight()
            {
                return 55;
            }
            public SerialDetailCell(InventoryLookupObj Serials = null, int index = 0)
            {

                this.Serials = Serials;

                // CenterAndExpand centres the SKU vertically within its 18-unit row, while the
                // smaller labels keep to the top of theirs.
                Label SkuLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                };


                Label DescriptionLabel = new Label
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 12,
                    TextColor = Color.Black
                };

                Label InfoLabel = new Label
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 12,
                    TextColor = Color.Black
                };

                SkuLabel.SetBinding(Label.TextProperty, "Sku");
                DescriptionLabel.SetBinding(Label.TextProperty, "Description");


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
                // The arguments are left, right, top, bottom. Each label takes one full-width row
                // in order, and the 1-unit fourth row stays empty.
                TextGrid.Children.Add(SkuLabel, 0, 1, 0, 1);
                TextGrid.Children.Add(DescriptionLabel, 0, 1, 1, 2);
                TextGrid.Children.Add(InfoLabel, 0, 1, 2, 3);

                View = TextGrid;
            }
        }
    }
