/*
 * Button whose text comes from the constructor and whose text and background colours are read once
 * from the branding service when it is created.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomButton : Button
    {
        public CustomButton(string text = "") : base()
        {
            Text = text;
            TextColor = IOC.Services.Branding.BrandingColors.ButtonTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.ButtonBackgroundColor.ToColor();
        }
    }
}
