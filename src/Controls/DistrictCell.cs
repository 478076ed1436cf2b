/*
 * Builds a single-column list row for a district: the name in bold above a smaller line of school
 * text. Both labels are bound by property name (DistrictName, SchoolString) to the cell's
 * BindingContext. Text and background colours come from the app's branding service through IOC and
 * are converted with ToColor.
 */
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Controls
{
    public class DistrictCell : ViewCell
    {
        /// <summary>
        /// Kept from the constructor argument; the labels read their text from the BindingContext
        /// instead.
        /// </summary>
        C2BDistrictGeneric District;

        public static int GetHeight()
        {
            return 55;
        }

        public DistrictCell(C2BDistrictGeneric District = null, int index = 0)
        {
            this.District = District;

            // Branding colours are read once at construction, so a cell keeps whatever colours
            // were current when it was built.
            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = IOC.Services.Branding.BrandingColors.ListCellTextColor.ToColor()
            };

            var address = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = IOC.Services.Branding.BrandingColors.ListCellTextColor.ToColor()
            };

            nameLabel.SetBinding(Label.TextProperty, "DistrictName");
            address.SetBinding(Label.TextProperty, "SchoolString");

            var grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = IOC.Services.Branding.BrandingColors.ListCellBackgroundColor.ToColor()
            };

            // Row heights are fixed with no spacing between them, and the 1-unit third row holds
            // no child.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(36) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1) });

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            // This is the column, row overload: the name goes in row 0 and the school text in row
            // 1, both in the single star column.
            grid.Children.Add(nameLabel, 0, 0);
            grid.Children.Add(address, 0, 1);
            View = grid;
        }
    }
}
