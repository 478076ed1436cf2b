/*
 * Builds a list cell that shows one order line with labels, a switch and, in one layout, a
 * quantity entry, all filled through data bindings to property names on the cell's binding
 * context. The parameterless constructor builds a three-column picking layout whose quantity entry
 * runs the context's SetQuantityInput command on return. The other constructor keeps the passed
 * item in a field and builds a single-column layout bound to Description, Sku, PriceStr and
 * Delivered. GetHeight gives callers a fixed height, and which layout appears depends only on
 * which constructor is called.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

using System.Windows.Input;

namespace ZendaDex.Core.Controls
{
    public class PickOrderItemsCell : ViewCell
    {

        /// <summary>
        /// Reads and writes through the bindable CommandProperty, so a value set in XAML or by a
        /// binding is what this getter returns.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Registers the Command property with this cell type as owner and a null default.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty
            .Create("Command", typeof(ICommand), typeof(PickOrderItemsCell), default(ICommand));
            

        /// <summary>
        /// Set only by the second constructor; stays null when the parameterless one is used.
        /// </summary>
        CustomerOrderItem CurrentItem;

        /// <summary>
        /// Returns a fixed row height that callers can use without building a cell.
        /// </summary>
        public static int GetHeight()
        {
            return 55;
        }

        /// <summary>
        /// Each control below shows whatever its bound property holds on the binding context, not
        /// on the CurrentItem field.
        /// </summary>
        public PickOrderItemsCell() {

            // Starts on; the Picked binding replaces this once the context supplies a value.
            Switch picklist_switch = new Switch
            {
                IsToggled = true,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };




            var Title = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black

            };

            var Sku = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.Black

            };

            var PirceStr = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black

            };

            var imPicked = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,
                Text = "Curr Picked: "
            };

            var prevPickedQty = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            var enQty = new Entry
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 14,
                TextColor = Color.Black,
                Keyboard = Keyboard.Numeric
            };

            Sku.SetBinding(Label.TextProperty, "Description");
            Title.SetBinding(Label.TextProperty, "QtyItem");
            // With a numeric value N2 adds group separators and two decimals, so 1234.5 shows as
            // "Price Each: $ 1,234.50"; a string value is inserted unchanged.
            PirceStr.SetBinding(Label.TextProperty, "PriceStr", stringFormat: "Price Each: $ {0:N2}");
            picklist_switch.SetBinding(Switch.IsToggledProperty, "Picked");
            prevPickedQty.SetBinding(Label.TextProperty, "PrevQtyPicked");

            // The entry's text is not bound; the current picked amount shows only as placeholder
            // hint text.
            enQty.SetBinding(Entry.PlaceholderProperty, "CurrentlyPicked");
            enQty.SetBinding(Entry.IsEnabledProperty, "EnableQtyInput");
            enQty.SetBinding(Entry.ReturnCommandProperty, "SetQuantityInput");
            // The "." path passes the whole binding context as the command parameter, so
            // SetQuantityInput receives the line item itself when the user presses return.
            enQty.SetBinding(Entry.ReturnCommandParameterProperty, ".");

            // Rows are fixed at 25, 18 and 18 units plus a 1-unit row with no child; column 0 is
            // the only star column, so it takes the width left after the two Auto columns size to
            // their content.
            Grid g1 = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height =  25},
                    new RowDefinition { Height =  18},
                    new RowDefinition { Height =  18},
                    new RowDefinition { Height =  1},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Auto) },
                }
            };

            g1.Children.Add(Title,0,0);
            g1.Children.Add(picklist_switch, 2, 0);
            g1.Children.Add(Sku, 0, 1);
            g1.Children.Add(prevPickedQty, 1, 1);
            g1.Children.Add(PirceStr, 0, 2);
            g1.Children.Add(imPicked, 1, 2);
            g1.Children.Add(enQty, 2, 2);

            // Spanning two rows keeps the switch beside the title and description in rows 0 and 1,
            // leaving row 2 of column 2 for the quantity entry.
            Grid.SetRowSpan(picklist_switch, 2);

            View = g1;
        }

        /// <summary>
        /// A call with no arguments resolves to the parameterless constructor, because C# prefers
        /// the overload that needs no default values filled in; this one runs only when at least
        /// one argument is passed.
        /// </summary>
        public PickOrderItemsCell(CustomerOrderItem CurrentItem = null, int index = 0)
        {
            this.CurrentItem = CurrentItem;

            Switch delivered_switch = new Switch
            {
                IsToggled = true,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };




            var Description = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black

            };

            var Sku = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black

            };

            var PirceStr = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black

            };



            Description.SetBinding(Label.TextProperty, "Description");
            Sku.SetBinding(Label.TextProperty, "Sku");
            // F2 gives two decimals without group separators, so a numeric 1234.5 shows as "Price:
            // $ 1234.50".
            PirceStr.SetBinding(Label.TextProperty, "PriceStr", stringFormat: "Price: $ {0:F2}");
            delivered_switch.SetBinding(Switch.IsToggledProperty, "Delivered");

            Grid g1 = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height =  18},
                    new RowDefinition { Height =  18},
                    new RowDefinition { Height =  18},
                    
                    new RowDefinition { Height =  1}
                },
                ColumnDefinitions =
                {

                    new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) }
                }
            };

            // These Add calls take left, right, top and bottom edges, so (0, 1, 0, 1) places the
            // description in column 0, row 0.
            g1.Children.Add(Description, 0, 1, 0, 1);
            // Columns 0 to 2 give a span of two while sharing row 0 with the description; End
            // alignment pushes the switch to the right edge.
            g1.Children.Add(delivered_switch, 0, 2, 0, 1);
            // Rows 1 to 3 make Sku span rows 1 and 2, so it shares row 2 with the price label
            // placed next.
            g1.Children.Add(Sku, 0, 1, 1, 3);
            g1.Children.Add(PirceStr, 0, 1, 2, 3);


            // Assigning View makes the grid the content the list displays for this cell.
            View = g1;
        }


    }
}
