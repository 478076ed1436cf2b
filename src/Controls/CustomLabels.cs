/*
 * Button and label types that render their text in the FontAwesome font, so callers pass glyph
 * strings such as FontAwesome.FABarcode; both take the button text and background colours from
 * branding at construction.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class FAButton : Button
    {
        public FAButton(string text) : base()
        {
            FontFamily = FontAwesome.FontName();
            Text = text;
            TextColor = IOC.Services.Branding.BrandingColors.ButtonTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.ButtonBackgroundColor.ToColor();
        }
    }

    public class FALabel : Label
    {
        public FALabel(string text) : base()
        {
            FontFamily = FontAwesome.FontName();
            Text = text;
            // The label reuses the button colours, not the list or edit colours.
            TextColor = IOC.Services.Branding.BrandingColors.ButtonTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.ButtonBackgroundColor.ToColor();
        }
    }
}
