/*
 * Builds a list row for a scheduled contract return: the reference in bold, the account name and
 * full address beneath it, the scheduled return date at the lower right and a switch for whether
 * the item was returned. Every view gets its value by data binding from the cell's BindingContext.
 * The property names it uses are ScheduledReturnedRef, AcctName, FullAddress, ScheduledReturnDate
 * and Returned. GetHeight returns a constant row height apart from the grid.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class ScheduledReturnsCell : ViewCell
    {
        private ContractScheduledReturnInfo CurrentContractReturn;
        /// <summary>
        /// Height for this custom cell
        /// </summary>
        /// <returns></returns>
        public static int GetHeight()
        {
            // A constant 55, not derived from the grid's rows, spacing or padding.
            return 55;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ScheduledReturnsCell()
        {

            // The false start value is replaced once the Returned binding resolves.
            Switch switchReturned = new Switch
            {
                IsToggled = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };


            Label lblScheduled = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            Label lblAccName = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                TextColor = Color.Black
            };

            Label lblAccAddress = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                TextColor = Color.Black
            };

            // EndAndExpand pushes the date to the bottom of its cell, while the other labels sit
            // at the top.
            Label lblScheduledDate = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                TextColor = Color.Black
            };


            lblScheduled.SetBinding(Label.TextProperty, "ScheduledReturnedRef");
            lblAccName.SetBinding(Label.TextProperty, "AcctName");
            lblAccAddress.SetBinding(Label.TextProperty, "FullAddress");
            lblScheduledDate.SetBinding(Label.TextProperty, "ScheduledReturnDate");
            // Switch.IsToggled binds two-way by default in Xamarin.Forms, so flipping the switch
            // writes back to Returned on the bound object.
            switchReturned.SetBinding(Switch.IsToggledProperty, "Returned");


            Grid grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 5,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            // Three 18-unit text rows and a 10-unit empty bottom row, separated by 5-unit row
            // spacing.
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 10 });
            // Columns 0, 2 and 3 are equal star columns sharing what is left after the 10-unit
            // column, three 5-unit gaps and the padding: a 330-unit-wide cell leaves 330 - 10 - 15
            // - 10 = 295, about 98.3 each.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });


            grid.Children.Add(lblScheduled, 0, 0);
            grid.Children.Add(lblAccName, 0, 1);
            grid.Children.Add(lblAccAddress, 0, 2);
            // Column 3 is the last defined column, so the End-aligned switch sits at the far right
            // of the top row.
            grid.Children.Add(switchReturned, 3, 0); Grid.SetColumnSpan(switchReturned, 3);
            // The date starts in column 2 of the address row, so it shares the right part of that
            // row with the address, which spans columns 0 to 2.
            grid.Children.Add(lblScheduledDate, 2, 2);
            Grid.SetColumnSpan(lblAccName, 3);
            Grid.SetColumnSpan(lblAccAddress, 3);
            Grid.SetColumnSpan(lblScheduledDate, 4);

           


            View = grid;
        }

    }
}
