/*
 * A list cell for an unfinished contract: a white grid of labels whose text binds to properties of
 * the cell's BindingContext, while the captions are literal text. The customer name and the Ref
 * share the top row at opposite ends. The locked-by caption and name sit at the right end of the
 * instrument and teacher rows. RowHeight and GetHeight return fixed numbers.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class UnfinishedContractCell : ViewCell
    {
        public static int RowHeight {
            get
            {
                return 100;
            }
        }

        public static int GetHeight()
        {
            return 55;
        }

        /// <summary>
        /// With a format, field is a one-way binding path and format its StringFormat, so
        /// ("Teacher", "{0}") shows the Teacher property as text. Without a format, field is shown
        /// literally, as it is for the captions. The header flag picks 16-point bold, vertically
        /// centred text over 12-point top-aligned text.
        /// </summary>
        public Label CreateLabel(string field, string format = null, bool header = false)
        {
            var label = new Label();

            if (header)
            {
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = LayoutOptions.StartAndExpand;
                label.FontSize = 16;
                label.FontAttributes = FontAttributes.Bold;
            }
            else
            {
                label.VerticalOptions = LayoutOptions.StartAndExpand;
                label.HorizontalOptions = LayoutOptions.StartAndExpand;
                label.FontSize = 12;
            }

            label.TextColor = Color.Black;

            if (format == null)
                label.Text = field;
            else
                label.SetBinding(Label.TextProperty, field, BindingMode.OneWay, null, format);

            return label;
        }

        public UnfinishedContractCell()
        {
            var customerName = CreateLabel("CustomerName", "{0}", true);

            var instrumentName = CreateLabel("Instrument", "{0}");
            var labelInstrument = CreateLabel("Instrument:");

            var studentName = CreateLabel("StudentName", "{0}");
            var labelStudent = CreateLabel("Student:");

            var teacherName = CreateLabel("Teacher", "{0}");
            var labelTeacher = CreateLabel("Teacher: ");

            var dateTime = CreateLabel("DateTime", "{0}");
            var labelDateTime = CreateLabel("DateTime:");

            var lockedByName = CreateLabel("LockedBy", "{0}");
            var labelLockedBy = CreateLabel("Locked By:");

            // Ref is placed in the same cell as the customer name and pushed to the end, so the
            // two sit at opposite ends of row 0.
            var refID = CreateLabel("Ref", "{0}", true);
            refID.HorizontalOptions = LayoutOptions.End;
            refID.VerticalOptions = LayoutOptions.Start;

            lockedByName.HorizontalOptions = LayoutOptions.End;
            lockedByName.VerticalOptions = LayoutOptions.Start;

            labelLockedBy.HorizontalOptions = LayoutOptions.End;
            labelLockedBy.VerticalOptions = LayoutOptions.Start;
            // This caption shows only while the Locked property is true.
            labelLockedBy.SetBinding(VisualElement.IsVisibleProperty, "Locked");

            // Padding of 5 on every side plus the fixed rows 22+16+16+16+18+1 gives 89 + 10 = 99
            // units of height, since RowSpacing is 0.
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                ColumnSpacing = 5,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(22) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(16) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(16) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(16) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1) });

            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(64) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });

            // The arguments are left, right, top and bottom with exclusive ends, so 0, 2, 1, 2
            // puts labelInstrument in columns 0 and 1 of row 1.
            grid.Children.Add(customerName, 0, 3, 0, 1);
            grid.Children.Add(refID, 0, 3, 0, 1);

            grid.Children.Add(labelInstrument, 0, 2, 1, 2);
            grid.Children.Add(instrumentName, 1, 3, 1, 2);
            // labelLockedBy shares the instrument's cell but is aligned to the end, so it sits at
            // the right of that row; lockedByName does the same in the teacher's row below.
            grid.Children.Add(labelLockedBy, 1, 3, 1, 2);

            grid.Children.Add(lockedByName, 1, 3, 2, 3);
            grid.Children.Add(labelTeacher, 0, 2, 2, 3);
            grid.Children.Add(teacherName, 1, 3, 2, 3);

            grid.Children.Add(labelStudent, 0, 2, 3, 4);
            grid.Children.Add(studentName, 1, 3, 3, 4);

            grid.Children.Add(labelDateTime, 0, 2, 4, 5);
            grid.Children.Add(dateTime, 1, 3, 4, 5);

            View = grid;
        }
    }
}
