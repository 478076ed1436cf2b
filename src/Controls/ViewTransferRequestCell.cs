/*
 * Lays out one transfer line item as a list row: the SKU description as a bold heading, then the
 * QtyIn and QtyOut values, each beside a fixed caption. CreateLabel decides per call whether a
 * label shows literal text or binds to the cell's BindingContext, so captions and values share one
 * styling path.
 */
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using ZendaDex.Core.Models;
using static ZendaDex.Core.Extensions.ColorExtentions;

namespace ZendaDex.Core.Controls
{
    public class ViewTransferRequestCell : ViewCell
    {
        public static int GetHeight()
        {
            return 55;
        }

        private TransferLineItem item;

        /// <summary>
        /// When format is null, field becomes the label's literal text, as with "QtyIn:". Otherwise
        /// field is a binding path and format a .NET format string, so "{0}" shows the bound
        /// value's default string. Header labels are bold 16-point and centered vertically; all
        /// others are 12-point and start-aligned.
        /// </summary>
        public Label CreateLabel(string field, string format = null, bool header = false)
        {
            var viewLabel = new Label();
            if (header)
            {
                viewLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                viewLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                viewLabel.FontSize = 16;
                viewLabel.FontAttributes = FontAttributes.Bold;
            }
            else
            {
                viewLabel.VerticalOptions = LayoutOptions.StartAndExpand;
                viewLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                viewLabel.FontSize = 12;
            }
            viewLabel.TextColor = Color.Black;

            if (format == null)
            {
                viewLabel.Text = field;
            }
            else
            {
                viewLabel.SetBinding(Label.TextProperty, field, stringFormat: format);
            }

            return viewLabel;
        }

        public ViewTransferRequestCell()
        {
            // The heading sits in the 70-wide first column with no column span, so a long
            // SkuDescription wraps or is cut there.
            var descLabel = CreateLabel("SkuDescription", "{0}", true);

            var QtyInLabel = CreateLabel("QtyIn", "{0}");

            var QtyInLabelDesc = CreateLabel("QtyIn:");

            var QtyOutLabel = CreateLabel("QtyOut", "{0}");

            var QtyOutLabelDesc = CreateLabel("QtyOut:");

            var viewGrid = new Grid
            {
                Padding = 5,
                ColumnSpacing = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            // Rows of 22, 16 and 16 hold the heading, QtyIn and QtyOut. The 1-high fourth row has
            // no child.
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 22 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 16 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 16 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            // The caption column is a fixed 70 wide. The value column is the only star column, so
            // its weight of 10 simply means it takes all the remaining width.
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 70 });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            viewGrid.Children.Add(descLabel, 0, 0);

            viewGrid.Children.Add(QtyInLabelDesc, 0, 1);
            // The caption goes in column 0 and its bound value in column 1 of the same row, so
            // "QtyIn:" sits just left of the number.
            viewGrid.Children.Add(QtyInLabel, 1, 1);

            viewGrid.Children.Add(QtyOutLabelDesc, 0, 2);
            viewGrid.Children.Add(QtyOutLabel, 1, 2);

            View = viewGrid;
        }
    }
}
