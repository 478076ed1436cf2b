/*
 * Builds a list row for a web order as a ViewCell whose labels take their text by property path
 * from whatever object becomes the cell's BindingContext: the Customer, WebOrder and ItemCount
 * values. The two constructors lay out different grids. The parameterless one puts the web order
 * and item count on a shared first row with the customer beneath. The other stores the passed
 * order and stacks the customer, web order and count vertically. GetHeight is static so a list can
 * size its rows without creating a cell.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class PickOrdersCell : ViewCell
    {
        /// <summary>
        /// Set only by the second constructor; the labels read their text from BindingContext, not
        /// from this field.
        /// </summary>
        CustomerWebOrder CurrentOrder;
        /// <summary>
        /// Returns the fixed value 55 whichever constructor built the cell and whatever the row
        /// shows.
        /// </summary>
        public static int GetHeight()
        {
            return 55;
        }
        public PickOrdersCell()
        {
            Switch returnSwitch = new Switch { IsToggled = true, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.End };

            //Ref number
            Label WebOrder = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            Label Customer = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };

            Label countLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            //create bindings
            Customer.SetBinding(Label.TextProperty, "Customer");
            // Each path is looked up on the BindingContext once it is set; Label.Text binds one
            // way by default, so these labels only display the values and never write back.
            WebOrder.SetBinding(Label.TextProperty, "WebOrder");
            countLabel.SetBinding(Label.TextProperty, "ItemCount");

            //setup display grid 
            var grid = new Grid()
            {
                Padding = 5,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (25) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength(1)}
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength (10,GridUnitType.Star)}
                    }
            };

            // WebOrder and countLabel both go into column 0, row 0; WebOrder is aligned Start and
            // countLabel End, so the reference sits at the left edge and the count at the right
            // edge of the same row.
            grid.Children.Add(WebOrder, 0, 0);
           grid.Children.Add(Customer, 0, 1);
            grid.Children.Add(countLabel, 0, 0);

            // Assigning View makes the grid the cell's content; the 1-unit fourth row receives no
            // child.
            View = grid;
        }
        /// <summary>
        /// A call with no arguments resolves to the parameterless constructor, because C# prefers
        /// the overload that needs no default values filled in, so this one runs only when at least
        /// one argument is passed.
        /// </summary>
        public PickOrdersCell(CustomerWebOrder CurrentOrder = null, int index = 0)
        {
            // Keeps the order on the cell; null is accepted and is the default.
            this.CurrentOrder = CurrentOrder;
            Switch returnSwitch = new Switch { IsToggled = true, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.End };

            //Ref number
            Label RefNumber = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            //desc
            Label Description = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
             Label WebOrder = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };
            Label Customer = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            // Bound to the Customer path below and placed alone in the first row.
            Label PrimeCount = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black
            };
            Label countLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };

            //create bindings
            PrimeCount.SetBinding(Label.TextProperty, "Customer");
            // The label named Customer displays the WebOrder path, in bold 16-point text.
            Customer.SetBinding(Label.TextProperty, "WebOrder");
            countLabel.SetBinding(Label.TextProperty, "ItemCount");

            //setup display grid 
            var grid = new Grid()
            {
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (18) },
                        new RowDefinition { Height = new GridLength (1)}
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength (10,GridUnitType.Star)}
                    }
            };

            // This Add overload takes left, right, top and bottom, with right and bottom
            // exclusive, so (0, 1, 0, 1) fills column 0, row 0 only.
            grid.Children.Add(PrimeCount, 0, 1, 0, 1);
            // Top 1 and bottom 3 give this label rows 1 and 2, 36 units in total; with
            // StartAndExpand its text sits at the top of that span.
            grid.Children.Add(Customer, 0,1, 1, 3);
            // countLabel lands in row 2, which lies inside the span of the label above, so the two
            // share that row's space.
            grid.Children.Add(countLabel, 0,1, 2, 3);

            View = grid;
        }

    }
}
