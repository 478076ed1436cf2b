/*
 * Builds a list row for a loaner item. Labels are bound by path to the item's reference number,
 * description, price and date, and a switch is bound to IsReturned so the user can mark the item
 * returned. The parameterless constructor lays these out in four 18-unit rows, with the switch in
 * an auto-width column beside the reference. The other constructor keeps the passed item in a
 * field and places only the reference, switch and description. Every binding reads from the cell's
 * BindingContext rather than from the LoanerItem field.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class ReturnLoanerCell:ViewCell
    {
        /// <summary>
        /// Assigned only by the second constructor; none of the bindings read it.
        /// </summary>
        LoanerItem LoanerItem;

        /// <summary>
        /// Static so the list can size rows without building a cell. It returns 91 whatever the
        /// row's content is.
        /// </summary>
        public static int GetHeight()
        {
            // Padding 5 + 5, four 18-unit rows, one 1-unit row, four 2-unit row gaps.
            return 91;
        }

        /// <summary>
        /// Reached by new ReturnLoanerCell(); C# picks it over the constructor with optional
        /// parameters because it needs no default values filled in.
        /// </summary>
        public ReturnLoanerCell()
        {
            // IsToggled starts true, but the binding below replaces that with IsReturned once a
            // BindingContext is set, and toggling writes the new state back to the item.
            Switch returnSwitch = new Switch { IsToggled = true, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.End };

            //Ref number
            Label refNumberLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            //desc
            Label descLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };
            //Price
            Label priceLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };
            //date
            Label dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };

            //create bindings
            refNumberLabel.SetBinding(Label.TextProperty, "RefNumber");
            returnSwitch.SetBinding(Switch.IsToggledProperty, "IsReturned");
            descLabel.SetBinding(Label.TextProperty, "ItemDescription");
            // The format string wraps the value, so Price 7.5 shows as "$7.50": F2 rounds to two
            // decimals using the current culture's separator. BindingMode.Default keeps
            // Label.Text's one-way mode, and null means no converter is applied.
            priceLabel.SetBinding(Label.TextProperty, "Price", BindingMode.Default, null, "${0:F2}");
            // DateOnly is read as a path on the bound item and shown as the label's text.
            dateLabel.SetBinding(Label.TextProperty, "DateOnly");

            //setup display grid 
            var grid = new Grid()
            {
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                RowSpacing = 2,
                BackgroundColor = Color.White,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength(1)}
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength (10,GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength (10,GridUnitType.Auto)}
                    }
            };

            // Column 1 is Auto, so it takes the switch's width. The star column gives the
            // reference number the rest of the row after the 5-unit column spacing.
            grid.Children.Add(refNumberLabel, 0, 0);
            grid.Children.Add(returnSwitch, 1, 0);

            grid.Children.Add(descLabel, 0, 1);
            // Spanning both columns lets the description use the width under the switch, since
            // rows 1 to 3 have nothing in column 1.
            Grid.SetColumnSpan(descLabel, 2);
            
            grid.Children.Add(priceLabel, 0, 2);
            // Like the description, the price takes the full width of its row.
            Grid.SetColumnSpan(priceLabel, 2);
            
            grid.Children.Add(dateLabel, 0, 3);
            Grid.SetColumnSpan(dateLabel, 2);

            View = grid;
        }

        /// <summary>
        /// Binds the same LoanerItem properties as the parameterless one, IsReturned and
        /// DateOnly.
        /// </summary>
        public ReturnLoanerCell(LoanerItem _LoanerItem = null, int index = 0)
        {
            // Stores the item; null is accepted and is the default when no argument is given.
            LoanerItem = _LoanerItem;

            // As in the parameterless constructor, the initial true is only shown until the
            // IsReturned binding takes effect.
            Switch returnSwitch = new Switch { IsToggled = true, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.End };

            //Ref number
            Label refNumberLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            //desc
            Label descLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };

            //date
            Label dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };

            //create bindings
            refNumberLabel.SetBinding(Label.TextProperty, "RefNumber");
            // This binding is also two-way by default, so toggling updates IsReturned on the bound
            // object.
            returnSwitch.SetBinding(Switch.IsToggledProperty, "IsReturned");
            descLabel.SetBinding(Label.TextProperty, "ItemDescription");
            dateLabel.SetBinding(Label.TextProperty, "DateOnly");

            //setup display grid 
            var grid = new Grid()
            {
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                RowSpacing = 2,
                BackgroundColor = Color.White,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength(1)}
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength (10,GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength (10,GridUnitType.Auto)}
                    }
            };

            // Same top row as the parameterless constructor: the reference in the star column, the
            // switch beside it in the Auto column.
            grid.Children.Add(refNumberLabel, 0, 0);
            grid.Children.Add(returnSwitch, 1, 0);

            grid.Children.Add(descLabel, 0, 1);
            // Spans both columns so the description is not limited to the star column's width.
            Grid.SetColumnSpan(descLabel, 2);

            View = grid;
        }
    }
}
