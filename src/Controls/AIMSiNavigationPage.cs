/*
 * Navigation page that takes its bar text and bar background colors from the branding service in
 * both constructors and passes an IsLoading flag through to the bottom page of its stack.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class AIMSiNavigationPage : NavigationPage
    {
        public AIMSiNavigationPage()
        {
            BarTextColor = IOC.Services.Branding.BrandingColors.NavigationBarTextColor.ToColor();
            BarBackgroundColor = IOC.Services.Branding.BrandingColors.NavigationBarBackgroundColor.ToColor();
        }
        public AIMSiNavigationPage(Page root) : base(root)
        {
            BarTextColor = IOC.Services.Branding.BrandingColors.NavigationBarTextColor.ToColor();
            BarBackgroundColor = IOC.Services.Branding.BrandingColors.NavigationBarBackgroundColor.ToColor();
        }

        public bool IsLoading
        {
            // Resolved at run time through dynamic, so the first stacked page needs an accessible
            // IsLoading property, and an empty stack throws on the index.
            get => ((dynamic)this.Navigation.NavigationStack[0]).IsLoading;
            set => ((dynamic)this.Navigation.NavigationStack[0]).IsLoading = value;
        }
    }
}
