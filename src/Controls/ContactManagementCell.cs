/*
 * List cell for contact management records that lays out four labels in a white three-row grid and
 * fills them only through data bindings on the cell's binding context. Both constructors build the
 * same layout, so a cell looks the same whether it is created with or without a record. Two fixed
 * heights are exposed statically for list views that size their rows ahead of time.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class ContactManagementCell : ViewCell
    {
        /// <summary>
        /// Fixed 80-unit row height, larger than the 55 returned by GetHeight; which one a list
        /// uses decides how much space each row gets.
        /// </summary>
        public static int RowHeight
        {
            get
            {
                return 80;
            }
        }

        /// <summary>
        /// 55 is the sum of the three grid row heights, 18 + 36 + 1. It leaves out the two 1-unit
        /// row gaps and the 5-unit padding on each side, which would bring the grid to 67.
        /// </summary>
        public static int GetHeight()
        {
            return 55;
        }

        public ContactManagementCell()
        {
            var refNumber = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            var noteTitle = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };
            var emailLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            // Paths are looked up on the binding context, which a list view sets to the row's
            // item, so the item needs Ref, Note1, DateTime and ContactEmail members for the labels
            // to show text.
            refNumber.SetBinding(Label.TextProperty, "Ref");
            noteTitle.SetBinding(Label.TextProperty, "Note1");
            dateLabel.SetBinding(Label.TextProperty, "DateTime");
            emailLabel.SetBinding(Label.TextProperty, "ContactEmail");

            // One star column takes the full width whatever its weight of 200, since star weights
            // only split space among star columns. The rows are fixed at 18, 36 and 1 units.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(18, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(36, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(200, GridUnitType.Star) }
                },
            };

            // The reference and the date share the top cell, with the reference aligned to the
            // start and the date to the end, so they sit at opposite edges.
            grid.Children.Add(refNumber, 0, 0);
            grid.Children.Add(noteTitle, 0, 1);
            grid.Children.Add(dateLabel, 0, 0);
            grid.Children.Add(emailLabel, 1, 1);

            View = grid;
        }
        /// <summary>
        /// Builds the same grid and bindings as the parameterless constructor, so the labels' text
        /// still comes from the binding context.
        /// </summary>
        public ContactManagementCell(ContactManagementRecord Case = null, int index = 0)
        {
            var refNumber = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            var noteTitle = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };
            var emailLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black
            };

            refNumber.SetBinding(Label.TextProperty, "Ref");
            noteTitle.SetBinding(Label.TextProperty, "Note1");
            dateLabel.SetBinding(Label.TextProperty, "DateTime");
            emailLabel.SetBinding(Label.TextProperty, "ContactEmail");

            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 1,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(18, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(36, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(200, GridUnitType.Star) }
                },
            };

            grid.Children.Add(refNumber, 0, 0);
            grid.Children.Add(noteTitle, 0, 1);
            grid.Children.Add(dateLabel, 0, 0);
            grid.Children.Add(emailLabel, 1, 1);

            View = grid;
        }
    }
}
