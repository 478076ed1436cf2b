using System;
using System.Collections.Generic;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;

namespace ZendaDex.Core.Menu
{
    /// <summary>
    /// Builds the side menu once at construction; the items and their order reflect the login state
    /// and access rights at that moment, so a change in either needs a new instance.
    /// </summary>
    public class WhiteLabelMenuData : List<SlideMenuItem>
    {
        protected SlideMenuItem mMenuSync;
        protected IAppServices Services;
        protected Models.MenuCaptions Captions;
        private readonly bool ShowAllMenu;
        public WhiteLabelMenuData() : base()
        {
            // In debug builds every access-controlled item is added regardless of the user's
            // rights; the Help, Contact Us and Feedback items still depend on their web site
            // settings.
            ShowAllMenu = IOC.Services.Status.IsDebug;

            Services = IOC.Services;
            Captions = Services.Branding.MenuCaptions;

            // LoadMenu runs before the Logout item is added, so Logout always ends up as the last
            // entry for an authenticated user.
            LoadMenu();
            if (Services.Status.IsAuthenticated)
            {
                var menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Logout;
                menuItem.Title = Captions.Logout;
                menuItem.TargetType = typeof(LogoutView);
                menuItem.Category = new Category() { CategoryId = 8, CategoryDesc = "Logout" };
                Add(menuItem);
            }

        }

        /// <summary>
        /// Adds items in display order: Login only when not authenticated, Home always, then each
        /// feature item only when its access right is enabled or all items are shown.
        /// </summary>
        public void LoadMenu()
        {
            SlideMenuItem menuItem;

            if (!Services.Status.IsAuthenticated)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Login;
                menuItem.Title = Captions.Login;
                menuItem.TargetType = typeof(LoginView);
                menuItem.Category = new Category() { CategoryId = 8, CategoryDesc = "Login" };
                Add(menuItem);
            }

            // Home
            menuItem = new SlideMenuItem();
            menuItem.MenuEnum = MenuEnums.Home;
            menuItem.Title = Captions.Home;
            menuItem.TargetType = typeof(HomeView);
            menuItem.Category = new Category()
            {
                CategoryId = 0,
                CategoryDesc = "Home"
            };
            Add(menuItem);

            // Each gated item carries a minimum API version string; the comparison against the
            // server version is not done in this class.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.SearchInventory) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.SearchInventory;
                menuItem.Title = Captions.SearchInventory;
                menuItem.TargetType = typeof(SearchInventoryAdvancedSearchView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Inventory" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.SearchCustomer) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.SearchCustomer;
                menuItem.Title = Captions.SearchCustomer;
                menuItem.TargetType = typeof(GetCustomerHistoryView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Customer" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.RentInstrument) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.RentInstrument;
                menuItem.Title = Captions.RentInstrument;
                menuItem.TargetType = typeof(RentInstrumentView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 4, CategoryDesc = "Contract" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.UpdateCard) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.UpdateCard;
                menuItem.Title = Captions.CreditCards;
                menuItem.TargetType = typeof(CreditCardsView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 3, CategoryDesc = "Customer" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.UpdateBankInfo) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.UpdateBankInfo;
                menuItem.Title = Captions.UpdateBankInfo;
                menuItem.TargetType = typeof(UpdateBankInfoView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                // This category description carries a leading "> " unlike the other customer
                // items; filters or groupings that match on the text will treat it as distinct.
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "> Customer" };
                Add(menuItem);
            }

            // Settings
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.Settings) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Settings;
                menuItem.Title = Captions.Settings;
                menuItem.TargetType = typeof(MobileSettingsView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                menuItem.Category = new Category()
                {
                    CategoryId = 7,
                    CategoryDesc = "Settings"
                };
                Add(menuItem);
            }


            // Help
            if (!Services.Environment.Environment.HelpWebSite.IsEmpty())
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Help;
                menuItem.Title = Captions.Help;
                menuItem.TargetType = typeof(HelpView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }

            if (!Services.Environment.Environment.ContactusWebSite.IsEmpty())
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ContactUs;
                menuItem.Title = Captions.Contactus;
                menuItem.TargetType = typeof(ContactusView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }

            if (!Services.Environment.Environment.FeedbackWebSite.IsEmpty())
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Feedback;
                menuItem.Title = Captions.Feedback;
                menuItem.TargetType = typeof(FeedbackView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }


        }


    }

}
