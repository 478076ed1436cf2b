/*
 * A label styled as a button: its text is drawn in the Font Awesome font, using the branding
 * button colours.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class FALabelButton : Label
    {
        public FALabelButton(string text)
        {
            FontFamily = FontAwesome.FontName();
            Text = text;
            TextColor = IOC.Services.Branding.BrandingColors.ButtonTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.ButtonBackgroundColor.ToColor();
        }
    }
}
