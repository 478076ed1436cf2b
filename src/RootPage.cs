using System;
using Xamarin.Forms;
using ZendaDex.Core.Controls;

namespace ZendaDex.Core
{
    /// <summary>
    /// The main page: the side menu as the flyout and the chosen page, in a navigation page, as the
    /// detail.
    /// </summary>
    public class RootPage : FlyoutPage
    {
        readonly LeftMenuPage menuPage;

        public RootPage(Page detail)
        {
            menuPage = new LeftMenuPage(IOC.Services);
            menuPage.mMenuListView.ItemSelected += OnMenuItemSelected;
            Flyout = menuPage;
            ShowDetail(detail);
        }

        public void ShowDetail(Page page)
        {
            Detail = new AIMSiNavigationPage(page);
            IsPresented = false;
        }

        /// <summary>
        /// Opens the chosen entry's page, built with the app services (and the entry's data, when it
        /// has some).
        /// </summary>
        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is SlideMenuItem item)
            {
                menuPage.mMenuListView.SelectedItem = null;
                ShowDetail((Page)(item.Data == null
                    ? Activator.CreateInstance(item.TargetType, IOC.Services)
                    : Activator.CreateInstance(item.TargetType, IOC.Services, item.Data)));
            }
        }
    }
}
