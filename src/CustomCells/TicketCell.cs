/*
 * Builds a simpler one-column list row: a bold reference number with the ticket date right-aligned
 * on the same line, then the status on row 1 and the item details on row 2. Each label binds by
 * property name to the row's BindingContext.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.CustomCells
{
    public class TicketCell : ViewCell
    {
        public static int GetHeight()
        {
            // Same 55 as the row heights 18 + 18 + 18 + 1.
            return 55;
        }

        public TicketCell()
        {
            Label orderNumberLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            Label statusLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 12, TextColor = Color.Black };
            Label nameLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 12, TextColor = Color.Black };
            Label customerLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 12, TextColor = Color.Black };
            Label deststoreLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };

            orderNumberLabel.SetBinding(Label.TextProperty, "RefNumber");
            // Go by the bindings, not the names: statusLabel shows ItemDetails and customerLabel
            // shows Status.
            statusLabel.SetBinding(Label.TextProperty, "ItemDetails");
            customerLabel.SetBinding(Label.TextProperty, "Status");
            deststoreLabel.SetBinding(Label.TextProperty, "TicketDate");

            Grid grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 1});
            // With one Star column, text that sits side by side on a line relies on Start and End
            // alignment within a single cell.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            grid.Children.Add(orderNumberLabel, 0, 0);
            // This Add takes left, right, top and bottom, with right and bottom exclusive, so
            // 0,1,0,1 is cell (0,0), the reference number's cell, and End alignment keeps the date
            // on the right.
            grid.Children.Add(deststoreLabel, 0, 1, 0, 1);
            grid.Children.Add(customerLabel, 0, 1);
            grid.Children.Add(statusLabel, 0, 2);

            View = grid;
        }
    }
}
