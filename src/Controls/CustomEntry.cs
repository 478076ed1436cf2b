/*
 * Entry preset with text, placeholder and password masking from its optional arguments, and
 * edit-field colours read once from the branding service when it is constructed.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomEntry : Entry
    {
        public CustomEntry(string placeholder = "", bool isPassword = false, string text = "") : base()
        {
            Text = text;
            Placeholder = placeholder;
            IsPassword = isPassword;
            TextColor = IOC.Services.Branding.BrandingColors.EditTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.EditBackgroundColor.ToColor();
        }
    }
}
