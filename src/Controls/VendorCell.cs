/*
 * List cell that shows a vendor's name, bound from the cell's binding context, in a white
 * single-row grid.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class VendorCell : ViewCell
    {
        private VendorInfo vendor;

        /// <summary>
        /// Reports 19 units, while the grid asks for a 22-unit row plus 1-unit padding above and
        /// below, 24 in all.
        /// </summary>
        public static int GetHeight()
        {
            return 19;
        }

        public VendorCell(VendorInfo _vendor = null, int index = 0)
        {
            vendor = _vendor;
            var title = new Label
            {

                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                TextColor = Color.Black
            };
            // Looks up Name on the binding context, which a list view sets to the row's item.
            title.SetBinding(Label.TextProperty, "Name");

            // The single star column fills the full width whatever its weight of 10.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(22, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) }
                },
            };

            grid.Children.Add(title, 0, 0);

            View = grid;
        }
    }
}
