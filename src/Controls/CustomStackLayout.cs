/*
 * A StackLayout that fills horizontally, applies one padding value to all four sides, uses the
 * branding view background and adds the given controls as children in list order.
 */
using ZendaDex.Core.Extensions;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomStackLayout : StackLayout
    {
        public CustomStackLayout(IList<View> controls, LayoutOptions verticalOptions, double spacing = 0, int padding = 0)
        {
            VerticalOptions = verticalOptions;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Padding = new Thickness(padding, padding, padding, padding);
            Spacing = spacing;
            BackgroundColor = IOC.Services.Branding.BrandingColors.ViewBackgroundColor.ToColor();

            // A null or empty list gives an empty stack and not an exception.
            if (controls != null && controls.Count > 0)
            {
                foreach (var control in controls)
                {
                    Children.Add(control);
                }
            }
        }

        public static CustomStackLayout Create(IList<View> controls, LayoutOptions verticalOptions, double spacing = 0, int padding = 0)
        {
            return new CustomStackLayout(controls, verticalOptions, spacing, padding);
        }
    }
}
