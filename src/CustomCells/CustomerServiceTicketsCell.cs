/*
 * Builds one list row for a customer service ticket: every label binds by property name to the
 * row's BindingContext, so text flows from the list item into the labels without any code here
 * reading it. Both constructors build the same three-line grid. The ticket-taking constructor also
 * keeps the ticket and puts a 10-unit margin around the grid. GetHeight tells a list how tall to
 * make the row.
 */
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomCells
{
    public class CustomerServiceTicketsCell : ViewCell
    {
        /// <summary>
        /// Set only by the second constructor; stays null when the parameterless one builds the
        /// cell.
        /// </summary>
        private TicketInfo ticket;
        public static int GetHeight()
        {
            // 55 is the sum of the grid's row heights, 18 + 18 + 18 + 1.
            return 55;
        }

        /// <summary>
        /// A call with no arguments lands here: C# overload resolution prefers this constructor
        /// over the one whose parameters are all optional.
        /// </summary>
        public CustomerServiceTicketsCell()
        {
            Label orderNumberLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            Image image = new Image() { Source = "chevron.png", HeightRequest = 15, WidthRequest = 15, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start };

            Label statusLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };
            Label nameLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 12, TextColor = Color.Black };
            Label balanceLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 12, TextColor = Color.Black };
            Label amountLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };
            Label transDateLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };

            // Paths are resolved against the row's BindingContext when the row is shown; a name
            // with no matching property leaves the label empty instead of throwing.
            orderNumberLabel.SetBinding(Label.TextProperty, "RefNumber");
            statusLabel.SetBinding(Label.TextProperty, "Status");
            nameLabel.SetBinding(Label.TextProperty, "ItemDetails");
            // {0:F2} gives a numeric value two decimals, so 12.5 shows as "Balance: $ 12.50"; a
            // string value ignores F2 and is inserted as it is.
            balanceLabel.SetBinding(Label.TextProperty, "AmountStr", stringFormat: "Balance: $ {0:F2}");
            amountLabel.SetBinding(Label.TextProperty, "OrigAmountStr", stringFormat: "Orig Amt: ${0:F2}");
            transDateLabel.SetBinding(Label.TextProperty, "TicketDate");

            Grid grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Three 18-unit text rows, then a 1-unit row that holds no child.
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            // Column 0 is Auto and sizes to its content, so the 10 given with Auto is not used;
            // column 1 is the only Star column and takes all remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            // Children.Add(view, left, top) takes the column first, then the row.
            grid.Children.Add(image, 0, 0);
            grid.Children.Add(orderNumberLabel, 1, 0);
            // Shares cell (1,0) with the reference number; End alignment puts the date at the
            // right edge while the number stays at the left.
            grid.Children.Add(transDateLabel, 1, 0);
            grid.Children.Add(statusLabel, 0, 1);
            grid.Children.Add(nameLabel, 0, 1);
            grid.Children.Add(balanceLabel, 0, 2);
            grid.Children.Add(amountLabel, 0, 2);
            
            // Spans are set after adding because Add(view, col, row) puts each view in a single
            // cell; without them these labels would be squeezed into the narrow Auto column.
            Grid.SetColumnSpan(statusLabel, 2);
            Grid.SetColumnSpan(nameLabel, 2);
            Grid.SetColumnSpan(balanceLabel, 2);
            Grid.SetColumnSpan(amountLabel, 2);

            View = grid;
        }

        /// <summary>
        /// Builds the same layout as the parameterless constructor, adding only the grid's Margin;
        /// a layout change has to be made in both constructors to keep the rows alike.
        /// </summary>
        public CustomerServiceTicketsCell(TicketInfo ticket = null, int index = 0)
        {
            // The labels below still take their text from BindingContext, not from this stored
            // ticket.
            this.ticket = ticket;
            Label orderNumberLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            Image image = new Image() { Source = "chevron.png", HeightRequest = 15, WidthRequest = 15, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start };
            Label statusLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };
            Label nameLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 12, TextColor = Color.Black };
            Label balanceLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 12, TextColor = Color.Black };
            Label amountLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };
            Label transDateLabel = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.End, FontSize = 12, TextColor = Color.Black };


            orderNumberLabel.SetBinding(Label.TextProperty, "RefNumber");
            statusLabel.SetBinding(Label.TextProperty, "Status");
            nameLabel.SetBinding(Label.TextProperty, "ItemDetails");
            balanceLabel.SetBinding(Label.TextProperty, "AmountStr", stringFormat: "Balance: $ {0:F2}");
            amountLabel.SetBinding(Label.TextProperty, "OrigAmountStr", stringFormat: "Orig Amt: ${0:F2}");
            transDateLabel.SetBinding(Label.TextProperty, "TicketDate");

            Grid grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                Margin = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            grid.Children.Add(image, 0, 0);
            grid.Children.Add(orderNumberLabel, 1, 0);
            grid.Children.Add(transDateLabel, 1, 0);
            grid.Children.Add(statusLabel, 0, 1);
            grid.Children.Add(nameLabel, 0, 1);
            grid.Children.Add(balanceLabel, 0, 2);
            grid.Children.Add(amountLabel, 0, 2);
            
            Grid.SetColumnSpan(statusLabel, 2);
            Grid.SetColumnSpan(nameLabel, 2); 
            Grid.SetColumnSpan(balanceLabel, 2);
            Grid.SetColumnSpan(amountLabel, 2);

            View = grid;
        }
    }
}
