/*
 * Builds a list row for a customer purchase order in a single-column white grid. The PO number and
 * date fill the first line, the description the second, and the total and amount used the third.
 * Each pair that shares a row is kept apart only by Start and End alignment within the one column.
 * All text comes from bindings against the cell's BindingContext, and the CustomerPO argument is
 * kept in a field.
 */
using System;
using Xamarin.Forms;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Controls
{
    public class SelectPOCell : ViewCell
    {
       

        private CustomerPO History;

        /// <summary>
        /// The 18 + 18 + 18 + 1 row heights give the 55 returned here.
        /// </summary>
        public static Int32 GetHeight()
        {
            return 55;
        }
        public SelectPOCell(CustomerPO History = null, Int32 index = 0)
        {

            this.History = History;
            Label POLabel = new Label
            {

                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };


            Label DescLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };


            Label AmtUsedLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            Label TotalLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };

            Label DateLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };




            POLabel.SetBinding(Label.TextProperty, "PoNumber");
            DescLabel.SetBinding(Label.TextProperty, "Description");
            // A numeric 250 becomes "Total: $ 250.00" here and "Amt Used: $250.00" below. A string
            // value would appear unformatted after the same prefix.
            TotalLabel.SetBinding(Label.TextProperty, "TotalStr", stringFormat: "Total: $ {0:F2}");
            AmtUsedLabel.SetBinding(Label.TextProperty, "AmtUsedStr", stringFormat: "Amt Used: ${0:F2}");
            DateLabel.SetBinding(Label.TextProperty, "DateStr");
     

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
            // The four-number overload is left, right, top, bottom. The PO and date both sit in
            // column 0 of row 0, and the total and amount used both sit in row 2.
            TextGrid.Children.Add(POLabel, 0, 1,0,1);
            TextGrid.Children.Add(DateLabel, 0, 1,0,1);
            TextGrid.Children.Add(DescLabel, 0, 1, 1, 2);
            TextGrid.Children.Add(TotalLabel, 0, 1,2,3);
            TextGrid.Children.Add(AmtUsedLabel, 0, 1, 2, 3);


            View = TextGrid;
        }
    }
}
