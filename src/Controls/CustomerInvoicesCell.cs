/*
 * Builds a three-line list row for a customer history record. A chevron icon, the reference and
 * the date fill the first line, a description fills the second, and the balance and original
 * amount fill the third. Values come from bindings resolved against the cell's BindingContext,
 * including the balance's text colour, so the context can tint each row. The record argument is
 * kept in a field, while the displayed content comes through the bindings.
 */
using System;
using Xamarin.Forms;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;

namespace ZendaDex.Core.Controls
{
    public class CustomerInvoicesCell : ViewCell
    {
        private Record History;
        /// <summary>
        /// Matches the row heights 18 + 18 + 18 + 1 = 55.
        /// </summary>
        public static Int32 GetHeight()
        {
            return 55;
        }
        public CustomerInvoicesCell(Record History = null, Int32 index = 0)
        {

            this.History = History;
            Label RefLabel = new Label
            {

                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            // The chevron sits in the Auto column, which sizes to the image's 15-unit width
            // request; for Auto the 10 given to GridLength has no effect.
            Image ContractImg = new Image
            {
                Source = "chevron.png",
                HeightRequest = (Double)15,
                WidthRequest = (Double)15,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            Label DescriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black
            };

            Label AmountLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black
            };

            Label OrigAmountLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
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




            RefLabel.SetBinding(Label.TextProperty, "Ref");
            DescriptionLabel.SetBinding(Label.TextProperty, "Desc");
            // F2 prints a numeric 12.5 as "Balance: $ 12.50". The original amount below prints as
            // "Orig Amt: $12.50", with no space after the dollar sign.
            AmountLabel.SetBinding(Label.TextProperty, "AmountStr", stringFormat: "Balance: $ {0:F2}");
            OrigAmountLabel.SetBinding(Label.TextProperty, "OrigAmountStr", stringFormat: "Orig Amt: ${0:F2}");
            DateLabel.SetBinding(Label.TextProperty, "DateStr");
            // Once the context supplies a Color, this replaces the Black set in the initializer,
            // giving each row its own balance colour.
            AmountLabel.SetBinding(Label.TextColorProperty, "Color");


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
                            new ColumnDefinition { Width = new GridLength(10, GridUnitType.Auto)},
                            new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star)}
                        }
            };
            // The two-number overload takes column, then row. The icon is in column 0, and the
            // reference and date share column 1 of row 0, kept apart by Start and End alignment.
            TextGrid.Children.Add(ContractImg, 0, 0);
            TextGrid.Children.Add(RefLabel, 1, 0);
            TextGrid.Children.Add(DateLabel, 1, 0);
            TextGrid.Children.Add(DescriptionLabel, 0, 1);
            TextGrid.Children.Add(AmountLabel, 0, 2);
            TextGrid.Children.Add(OrigAmountLabel, 0, 2);




            // Without these spans the lower three labels would be confined to the narrow Auto
            // column. Spanning both columns gives them the full width, with the balance at the
            // start and the original amount at the end of row 2.
            Grid.SetColumnSpan(DescriptionLabel, 2);
            Grid.SetColumnSpan(AmountLabel, 2);
            Grid.SetColumnSpan(OrigAmountLabel, 2);


            View = TextGrid;
        }
    }
}
