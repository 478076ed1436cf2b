/*
 * Builds a list row for one customer history record. The first line holds a chevron and a bold
 * reference, with the date at the far end. Below it, a description line and an amount line span
 * the full width. Every label is bound by property name (Ref, DateStr, Desc, AmountStr) to the
 * item set as the cell's BindingContext. The amount's colour is bound as well, so each entry can
 * colour its own total.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using Image = Xamarin.Forms.Image;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class HistoryCell : ViewCell
    {
        /// <summary>
        /// Typed as the Record nested in GetCustomerHistory, which the using static directive
        /// brings into scope. It is kept from the constructor, while the labels bind to the
        /// BindingContext.
        /// </summary>
        Record History;

        public static int GetHeight()
        {
            return 55;
        }

        public HistoryCell(Record History = null, int index = 0)
        {
            this.History = History;

            // The plain string Source is converted implicitly by Xamarin.Forms into an image
            // source.
            var img = new Image()
            {
                Source = "chevron.png",
                HeightRequest = 15,
                WidthRequest = 15,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
            };

            var address = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,
            };

            var total = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,
            };

            var phone = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black,
            };

            nameLabel.SetBinding(Label.TextProperty, "Ref");
            address.SetBinding(Label.TextProperty, "Desc");
            total.SetBinding(Label.TextProperty, "AmountStr");
            // This binding overrides the Black set above whenever the bound item supplies Color.
            total.SetBinding(Label.TextColorProperty, "Color");
            phone.SetBinding(Label.TextProperty, "DateStr");

            var grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            // Three 18-unit text rows and a 1-unit empty row make 55 units, before the grid's
            // 5-unit padding on each side.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1) });

            // An Auto column is sized by its content rather than a fixed width, so the value 10 is
            // ignored here.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            grid.Children.Add(img, 0, 0);
            // Reference and date share column 1 of row 0. The date's End alignment puts it at the
            // right edge while the reference stays at the start.
            grid.Children.Add(nameLabel, 1, 0);

            grid.Children.Add(phone, 1, 0);

            grid.Children.Add(address, 0, 1);
            grid.Children.Add(total, 0, 2);

            // Without these spans the description and amount would be confined to the narrow
            // chevron column.
            Grid.SetColumnSpan(address, 2);
            Grid.SetColumnSpan(total, 2);

            View = grid;
        }
    }
}
