/*
 * Builds a fixed-layout list row for one customer history record: a three-line grid of labels plus
 * a chevron. Every label takes its text from the cell's BindingContext through data binding, not
 * from the constructor argument. What the row shows depends on the bound object having properties
 * named Ref, Desc, AmountStr, OrigAmountStr, DateStr, EstReceivedDateStr and Color. GetHeight
 * gives the row height as a constant, apart from the grid built in the constructor.
 */
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomerOrdersCell : ViewCell
    {
        private Record History;
        /// <summary>
        /// Height for this custom cell
        /// </summary>
        /// <returns></returns>
        public static int GetHeight()
        {
            // A constant 55 that is not measured from the grid, so changes to row heights, padding
            // or font sizes below are not reflected here.
            return 55;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerOrdersCell(Record History = null, int index = 0)
        {
            // Only stored in the field; the labels below read whatever BindingContext the cell is
            // given, not this argument.
            this.History = History;

            // The bold 16-point reference is the headline of the first row.
            Label lblRef = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            Image actionImg = new Image
            {
                Source = "chevron.png",
                HeightRequest = 15,
                WidthRequest = 15,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            Label lblDesc = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };
            Label lblAmount = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };
            // End alignment lets this label share a star cell with a Start-aligned label and still
            // sit at the right.
            Label lblOrigAmt = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            Label lbReceivediDate = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            Label lbEstReceiveDate = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };
           

            // Each path is a property name looked up on the BindingContext at runtime; a missing
            // or misspelled property leaves the label at its default rather than throwing.
            lblRef.SetBinding(Label.TextProperty, "Ref");
            lblDesc.SetBinding(Label.TextProperty, "Desc");
            // The F2 format applies only when the bound value is numeric, e.g. 12.5 becomes
            // "Balance: $ 12.50"; a string value is inserted as is.
            lblAmount.SetBinding(Label.TextProperty, "AmountStr", stringFormat: "Balance: $ {0:F2}");
            lblOrigAmt.SetBinding(Label.TextProperty, "OrigAmountStr", stringFormat: "Orig Amt: ${0:F2}");
            lbReceivediDate.SetBinding(Label.TextProperty, "DateStr");
            // The balance label also takes its text colour from the data, through a property named
            // Color.
            lblAmount.SetBinding(Label.TextColorProperty, "Color");
            lbEstReceiveDate.SetBinding(Label.TextProperty, "EstReceivedDateStr");


            // RowSpacing 0 keeps the three 18-unit text rows packed together inside the 5-unit
            // padding.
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
            // A 1-unit fourth row adds a thin strip below the text rows; nothing is placed in it.
            grid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            // The star column takes all width left after the 10-unit chevron column, the 5-unit
            // column gap and the padding: a 320-unit-wide cell gives 320 - 10 - 5 - 10 = 295.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
             

            // Several views share cells on purpose: reference and received date sit in the same
            // cell, kept apart by Start and End alignment. The chevron sits alone in the 10-unit
            // column at the right.
            grid.Children.Add(actionImg, 1, 0);
            grid.Children.Add(lblRef, 0, 0);
            grid.Children.Add(lbReceivediDate, 0, 0);
            // The estimated receive date (End) and the description (StartAndExpand) share row 1,
            // column 0, like the pair in row 0.
            grid.Children.Add(lbEstReceiveDate, 0, 1);
            grid.Children.Add(lblDesc, 0, 1);
            grid.Children.Add(lblAmount, 0, 2);
            grid.Children.Add(lblOrigAmt, 0, 2);
            // Spanning both columns lets the End-aligned original amount reach the far right edge,
            // under the chevron, instead of stopping at the star column.
            Grid.SetColumnSpan(lblAmount, 2);
            Grid.SetColumnSpan(lblOrigAmt, 2);

            View = grid;
        }

    }
}
