/*
 * List cell that shows the Grade and MoPay properties of its BindingContext side by side in a
 * branded three-row grid. Values arrive only through the bindings; the instrument passed to the
 * constructor is stored but not read by the layout.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class InstrumentCell : ViewCell
    {
        C2BGradeGeneric Instrument;
        /// <summary>
        /// Fixed 30; the grid itself asks for 10 + 24 + 10 = 44 in rows plus 10 in vertical
        /// padding.
        /// </summary>
        public static new int GetHeight()
        {
            return 30;
        }

        public InstrumentCell(C2BGradeGeneric Instrument = null, int index = 0)
            : base()
        {
            this.Instrument = Instrument;
            var lblGrade = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 24,
				FontAttributes = FontAttributes.Bold,
				TextColor = IOC.Services.Branding.BrandingColors.ListCellTextColor.ToColor()
            };

            var lblMoPay = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 24,
                TextColor = IOC.Services.Branding.BrandingColors.ListCellTextColor.ToColor()
            };

            // These paths resolve against whatever BindingContext the cell receives.
            lblGrade.SetBinding(Label.TextProperty, "Grade");
            lblMoPay.SetBinding(Label.TextProperty, "MoPay");
     
            var Layout = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = IOC.Services.Branding.BrandingColors.ListCellBackgroundColor.ToColor()
            };

            // Only the middle 24-high row holds content; the 10-high rows above and below act as
            // spacing.
            Layout.RowDefinitions.Add(new RowDefinition { Height = 10 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 24 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 10 });

            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            // Grade takes the star column, and MoPay a fixed 100-unit column at the right.
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) });

            // Add(view, left, top) places both labels in row 1, in columns 0 and 1.
            Layout.Children.Add(lblGrade, 0, 1);
            Layout.Children.Add(lblMoPay, 1, 1);

            View = Layout;
        }

    }
}
