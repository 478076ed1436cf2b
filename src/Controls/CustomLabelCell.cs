/*
 * Builds a list cell that shows one bold, green, 16-point label on a white grid. Both constructors
 * build the same layout: a single star-width column over a 36-unit row that holds the label and a
 * 1-unit row that stays empty. They differ only in how the label's text is bound and in whether a
 * string is stored in the private field.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
namespace ZendaDex.Core.Controls
{
    public class CustomLabelCell : ViewCell
    {

        /// <summary>
        /// Set only by the second constructor; the parameterless constructor leaves it null.
        /// </summary>
        private string CellValue = null;
        /// <summary>
        /// Returns a fixed constant that does not change with the grid built below.
        /// </summary>
        public static int GetHeight()
        {
            return 55;
        }

        /// <summary>
        /// A call with no arguments binds here rather than to the all-optional constructor, because
        /// C# prefers the overload that needs no default values filled in.
        /// </summary>
        public CustomLabelCell()
        {
            var lbl_Value = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Green

            };

            // Text follows the CellValue property of whatever object becomes this cell's
            // BindingContext.
            lbl_Value.SetBinding(Label.TextProperty, "CellValue");

            var layout = new Grid
            {
                Padding = 5,
                ColumnSpacing = 5.0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            layout.RowDefinitions.Add(new RowDefinition { Height = 36 });
            // This row gets no child, so it only adds one unit of height beneath the label.
            layout.RowDefinitions.Add(new RowDefinition { Height = 1 });

            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            layout.Children.Add(lbl_Value, 0, 0);


            View = layout;
        }

        public CustomLabelCell(string cellValue = null, int index = 0)
        {
            CellValue = cellValue;
            var lbl_Value = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Green

            };

            lbl_Value.SetBinding(Label.TextProperty, "");

            var layout = new Grid
            {
                Padding = 5,
                ColumnSpacing = 5.0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            layout.RowDefinitions.Add(new RowDefinition { Height = 36 });
            layout.RowDefinitions.Add(new RowDefinition { Height = 1 });

            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            layout.Children.Add(lbl_Value, 0, 0);


            View = layout;
        }
    }
}
