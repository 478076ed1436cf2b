/*
 * List cell for a stored card token: a card-type icon on the left and, on the right, the reason on
 * file, the card type with number, and an expiration line whose text colour is also bound. All
 * values come from bindings on the BindingContext, except an initial card-number text built from
 * the CcInfo argument. The CcInfo is stored but not read after construction.
 */
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens;
using ZendaDex.Core.Extensions;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Image = Xamarin.Forms.Image;
using CcInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens.CcInfo;

namespace ZendaDex.Core.Controls
{
	public class TokenCell : ViewCell
	{                
        CcInfo CcInfo;
        /// <summary>
        /// Fixed 55; the grid rows total 14 + 14 + 14 + 5 = 48, with no padding set.
        /// </summary>
        public static new int GetHeight()
        { 
            return 55;             
        }                      

        public TokenCell(CcInfo info = null,  int index = 0)
		{
            this.CcInfo = info;
            var lblReasonOnFileSearchable = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            // The initial text joins CardType and LastFour with " .... ", so CardType X and
            // LastFour 1234 give "X .... 1234", and a null info leaves " .... ". Once a
            // BindingContext is applied, the CardTypeAndNumber binding below sets the text
            // instead.
            var lblCardNumberSearchable = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,
                Text = $"{info?.CardType} .... {info?.LastFour}"
            };
            var lblIsChargable = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,                
            };
            var lblExpired = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,                
            };
            var lblChargeIconSearchable = new Image
            {
                HeightRequest = 20,
                WidthRequest = 30,
                Margin = new Thickness(1, 1, 1,1)
            };
            lblReasonOnFileSearchable.SetBinding(Label.TextProperty, "ReasonOnFile");
            lblCardNumberSearchable.SetBinding(Label.TextProperty, "CardTypeAndNumber");
            lblIsChargable.SetBinding(Label.TextProperty, "LastFour");
            lblExpired.SetBinding(Label.TextProperty, "ExpirationInfo");
            // The expiration label's text colour comes from the bound Color property, so each item
            // decides its own colour.
            lblExpired.SetBinding(Label.TextColorProperty, "Color");
            lblChargeIconSearchable.SetBinding(Image.SourceProperty, "CardTypeImgSource");
            // The background uses the card-cell branding colour through ColorExtentions.ToColor,
            // called as a static method.
            var Layout = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Core.Extensions.ColorExtentions.ToColor(IOC.Services.Branding.BrandingColors.CCardCellBackgroundColor)
            };
            Layout.RowDefinitions.Add(new RowDefinition { Height = 14 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 14 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 14 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 5 });
            // Star widths 2 and 10 give the icon column 2/12 of the width, so 60 of 360.
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            Layout.Children.Add(lblChargeIconSearchable, 0, 0);
            Layout.Children.Add(lblReasonOnFileSearchable, 1, 0);
            Layout.Children.Add(lblCardNumberSearchable, 1, 1);
            Layout.Children.Add(lblExpired, 1, 2);
            // The icon sits in row 0 and spans rows 0 to 2, beside the three label rows; the
            // 5-high row 3 stays empty.
            Grid.SetRowSpan(lblChargeIconSearchable, 3);
            View = Layout;
        }
    }
}
