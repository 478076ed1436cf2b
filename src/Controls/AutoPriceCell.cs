/*
 * Builds a fixed-height list row that shows an auto-price entry as a bold description above its
 * category and subcategory. Both constructors build the same three-label grid. Every label gets
 * its text by binding to the cell's BindingContext, so the row shows whatever object is assigned
 * there.
 */
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using static ZendaDex.Core.Extensions.ColorExtentions;

namespace ZendaDex.Core.Controls
{
    public class AutoPriceCell : ViewCell
    {
        /// <summary>
        /// Set only by the constructor that takes a record. The label bindings never read it,
        /// because they resolve against the cell's BindingContext.
        /// </summary>
        public AutoPriceRecord AutoPrice { get; set; }
        /// <summary>
        /// Fixed row height the list uses for this cell. The grid rows below add up to 73 plus 10
        /// of padding, so content taller than 83 gets clipped or overlaps.
        /// </summary>
        public static int GetHeight()
        {
            return 83;
        }

        /// <summary>
        /// The record is only stored here, so what the labels show still depends on the
        /// BindingContext assigned to the cell.
        /// </summary>
        public AutoPriceCell(AutoPriceRecord AutoPrice = null , int index = 0)
        {
            this.AutoPrice = AutoPrice;

            // The description is bold 16-point text and goes in the 36-high first row, the only
            // row tall enough for the larger font.
            var descLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            var categoryLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };
            var subcategoryLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            // Each path names a property that is looked up on the BindingContext. If that object
            // lacks the property, the label stays empty instead of throwing.
            descLabel.SetBinding(Label.TextProperty, "Description");
            categoryLabel.SetBinding(Label.TextProperty, "CategoryDescription");
            subcategoryLabel.SetBinding(Label.TextProperty, "SubCategoryDescription");

            var viewGrid = new Grid
            {
                Padding = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            // Rows of 36, 18 and 18 hold the description, category and subcategory. The fourth
            // row, 1 high, gets no child and leaves a thin strip at the bottom.
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 36});
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Grid.Children.Add takes the column and then the row, so each label lands in column 0
            // of its own row.
            viewGrid.Children.Add(descLabel, 0, 0);
            viewGrid.Children.Add(categoryLabel, 0, 1);
            viewGrid.Children.Add(subcategoryLabel, 0, 2);

            // Assigning View is what gives the cell its content; without it the row renders blank.
            View = viewGrid;
        }

        /// <summary>
        /// This argument-free form is needed when the cell is created from its type, as a
        /// DataTemplate does. It builds the same layout and bindings and leaves AutoPrice null.
        /// </summary>
        public AutoPriceCell()
        {
            var descLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            var categoryLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };
            var subcategoryLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            descLabel.SetBinding(Label.TextProperty, "Description");
            categoryLabel.SetBinding(Label.TextProperty, "CategoryDescription");
            subcategoryLabel.SetBinding(Label.TextProperty, "SubCategoryDescription");

            var viewGrid = new Grid
            {
                Padding = 5,
                ColumnSpacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 36 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 18 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            viewGrid.Children.Add(descLabel, 0, 0);
            viewGrid.Children.Add(categoryLabel, 0, 1);
            viewGrid.Children.Add(subcategoryLabel, 0, 2);

            View = viewGrid;
        }
    }
}
