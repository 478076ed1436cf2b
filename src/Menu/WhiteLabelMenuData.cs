/*
 * Builds the side-menu list for the current session by filling itself with SlideMenuItem entries,
 * in a fixed order, while it is being constructed. Each entry pairs a MenuEnums value and a
 * caption from the branding's MenuCaptions with the view type it opens, and may also carry a
 * Category and a minimum API version string. Login is added first only when the session is signed
 * out, and Home always follows. The remaining entries depend on access-control flags, environment
 * switches and the branding's custom pages. A debug status, read once into ShowAllMenu, overrides
 * the access-control checks but not the environment switches. When the session is authenticated,
 * Logout is appended last, after LoadMenu.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;

namespace ZendaDex.Core.Menu
{
    /// <summary>
    /// The menu is the list itself. Insertion order is the only ordering this class applies;
    /// nothing is sorted or grouped by Category here.
    /// </summary>
    public class WhiteLabelMenuData : List<SlideMenuItem>
    {
        protected SlideMenuItem mMenuSync;
        /// <summary>
        /// Taken from IOC.Services in the constructor. LoadMenu reads authentication state,
        /// environment switches and branding through it, so it must be set before LoadMenu runs.
        /// </summary>
        protected IAppServices Services;
        /// <summary>
        /// Supplies the caption for every built-in entry; custom pages take their title from their
        /// own MenuModel instead.
        /// </summary>
        protected Models.MenuCaptions Captions;
        /// <summary>
        /// Copied from Status.IsDebug once, at construction. Because it is readonly, a later change
        /// to that status does not change which entries another LoadMenu call would include.
        /// </summary>
        private readonly bool ShowAllMenu;
        /// <summary>
        /// State is assigned first and the menu is built only after that, because LoadMenu
        /// dereferences Services and Captions. Moving LoadMenu above those assignments would leave
        /// both fields null when it reads them.
        /// </summary>
        public WhiteLabelMenuData() : base()
        {
            // Read through IOC.Services directly because the Services field is only assigned on
            // the lines below.
            ShowAllMenu = IOC.Services.Status.IsDebug;

            Services = IOC.Services;
            Captions = Services.Branding.MenuCaptions;

            // After this call the list holds Login when signed out, then Home, then every entry
            // that passed its gate. Logout is added below, so it comes after all of LoadMenu's
            // entries.
            LoadMenu();
            // Status is read again here rather than reusing LoadMenu's check. Exactly one of Login
            // and Logout appears as long as IsAuthenticated does not change between the two reads.
            if (Services.Status.IsAuthenticated)
            {
                var menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Logout;
                menuItem.Title = Captions.Logout;
                menuItem.TargetType = typeof(LogoutView);
                // Login and Logout share CategoryId 8 and differ only in their descriptions.
                menuItem.Category = new Category() { CategoryId = 8, CategoryDesc = "Logout" };
                Add(menuItem);
            }

        }

        /// <summary>
        /// Appends entries without clearing the list first. A second call therefore adds a second
        /// copy of each entry, and it never adds Logout, which only the constructor does.
        /// </summary>
        public void LoadMenu()
        {
            // One variable is reused for every entry, but each block assigns a fresh SlideMenuItem
            // before setting its fields, so no two entries share an instance.
            SlideMenuItem menuItem;

            // Only signed-out sessions get Login, and it is added ahead of Home so it becomes the
            // first entry.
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
            // Home is added for every session, with no access check and no MinimumApiVersion,
            // unlike the gated entries that follow.
            menuItem.MenuEnum = MenuEnums.Home;
            menuItem.Title = Captions.Home;
            menuItem.TargetType = typeof(HomeView);
            menuItem.Category = new Category()
            {
                CategoryId = 0,
                CategoryDesc = "Home"
            };
            Add(menuItem);

            // Every access-gated block has the same shape. The entry is added when
            // AccessListExtensions.IsEnabled reports its flag as on, or when ShowAllMenu is true.
            // Here the flag and the MenuEnums value share a name, but several blocks below pair a
            // flag with a differently named enum value.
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

            // Search Customer sits under CategoryId 2 with the description Customer, which is the
            // same id the Inventory entries use. Neither the id nor the description identifies a
            // group on its own.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.SearchCustomer) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.SearchCustomer;
                menuItem.Title = Captions.SearchCustomer;
                menuItem.TargetType = typeof(SearchCustomerView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Customer" };
                Add(menuItem);
            }

            // Rent Instrument is the first entry with CategoryId 4, Contract, which the contract
            // entries further down share.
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

            // The UpdateCard flag shows the CreditCards caption and opens CreditCardsView, so
            // searching for the flag name will not find the caption or the view.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.UpdateCard) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.UpdateCard;
                menuItem.Title = Captions.CreditCards;
                menuItem.TargetType = typeof(CreditCardsView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                // This is the only entry with CategoryId 3; the other Customer entries use id 2.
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
                // The description here is the literal text "> Customer", unlike the plain Customer
                // used by its neighbours under the same id 2.
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "> Customer" };
                Add(menuItem);
            }

            // The CustomerHistory flag maps to MenuEnums.GetCustomerHistory and
            // GetCustomerHistoryView, so the flag name and the enum name differ.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.CustomerHistory) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.GetCustomerHistory;
                menuItem.Title = Captions.GetCustomerHistory;
                menuItem.TargetType = typeof(GetCustomerHistoryView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Customer" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.AddCustomer) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.AddCustomer;
                menuItem.Title = Captions.AddCustomer;
                menuItem.TargetType = typeof(AddCustomerView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Customer" };
                Add(menuItem);
            }

            // Search Inventory, the first Inventory entry, was added before the customer entries,
            // so entries sharing Inventory and id 2 are not next to each other in the list.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ScanInventory) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ScanInventory;
                menuItem.Title = Captions.ScanInventory;
                menuItem.TargetType = typeof(ScanInventoryView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Inventory" };
                Add(menuItem);
            }

            // The SearchHistory flag maps to MenuEnums.SearchHistoryInventory and
            // SearchHistoryInventoryView.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.SearchHistory) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.SearchHistoryInventory;
                menuItem.Title = Captions.SearchHistoryInventory;
                menuItem.TargetType = typeof(SearchHistoryInventoryView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Inventory" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.EditInventory) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.EditInventory;
                menuItem.Title = Captions.EditInventory;
                menuItem.TargetType = typeof(EditInventoryView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Inventory" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.PhysicalInventory) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.PhysicalInventory;
                menuItem.Title = Captions.PhysicalInventory;
                menuItem.TargetType = typeof(PhysicalInventoryView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 2, CategoryDesc = "Inventory" };
                Add(menuItem);
            }

            // The MobileContractFulfillment flag maps to MenuEnums.C2BGetUnfinishedContracts and
            // opens GetUnfinishedContractsFilterView.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.MobileContractFulfillment) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.C2BGetUnfinishedContracts;
                menuItem.Title = Captions.C2BGetUnfinishedContracts;
                menuItem.TargetType = typeof(GetUnfinishedContractsFilterView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 4, CategoryDesc = "Contract" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ScheduleReturns) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ScheduleReturns;
                menuItem.Title = Captions.ScheduleReturns;
                // Schedule Returns opens ContractReturnsFilterView, whose name does not follow the
                // flag name.
                menuItem.TargetType = typeof(ContractReturnsFilterView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 4, CategoryDesc = "Contract" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ReturnLoaner) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ReturnLoaner;
                menuItem.Title = Captions.ReturnLoaner;
                menuItem.TargetType = typeof(ReturnLoanerView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 4, CategoryDesc = "Contract" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.DeliveryTickets) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.DeliveryTickets;
                menuItem.Title = Captions.DeliveryTickets;
                menuItem.TargetType = typeof(DeliveryTicketsFilterView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 4, CategoryDesc = "Contract" };
                Add(menuItem);
            }

            // The ViewInstructorSchedule flag maps to MenuEnums.ViewSchedule and opens
            // TeacherSchedulingView, so the same entry goes by three different names.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ViewInstructorSchedule) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ViewSchedule;
                menuItem.Title = Captions.ViewSchedule;
                menuItem.TargetType = typeof(TeacherSchedulingView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 4, CategoryDesc = "Contract" };
                Add(menuItem);
            }

            // Point of Sale and Customer Point of Sale open the same PointOfSaleMainView type.
            // Only MenuEnum and Title tell the two entries apart, so anything that distinguishes
            // them has to use one of those.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.PointOfSale) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.PointOfSale;
                menuItem.Title = Captions.PointOfSale;
                menuItem.TargetType = typeof(PointOfSaleMainView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 5, CategoryDesc = "Sales" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.CustomerPointOfSale) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.CustomerPointOfSale;
                menuItem.Title = Captions.CustomerPointOfSale;
                menuItem.TargetType = typeof(PointOfSaleMainView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 5, CategoryDesc = "Sales" };
                Add(menuItem);
            }

            // Pick Orders joins Point of Sale under id 5, Sales.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.PickOrders) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.PickOrders;
                menuItem.Title = Captions.PickOrders;
                menuItem.TargetType = typeof(PickOrdersView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 5, CategoryDesc = "Sales" };
                Add(menuItem);
            }

            // The service entries reuse CategoryId 5 but with the description Service.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ServiceCheckIn) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ServiceCheckIn;
                menuItem.Title = Captions.ServiceCheckIn;
                menuItem.TargetType = typeof(ServiceCheckInView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 5, CategoryDesc = "Service" };
                Add(menuItem);
            }

            // The ServiceTimer flag opens ModifyServiceTimerView.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ServiceTimer) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ServiceTimer;
                menuItem.Title = Captions.ServiceTimer;
                menuItem.TargetType = typeof(ModifyServiceTimerView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 5, CategoryDesc = "Service" };
                Add(menuItem);
            }

            // The five transfer entries from here through Transfer Inventory Out all use
            // CategoryId 6, Transfers.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.TransferStoreToStore) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.TransferStoreToStore;
                menuItem.Title = Captions.TransferStoreToStore;
                menuItem.TargetType = typeof(TransferStoreToStoreView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 6, CategoryDesc = "Transfers" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ReceiveStoreTransfers) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ReceiveStoreTransfers;
                menuItem.Title = Captions.ReceiveStoreTransfers;
                menuItem.TargetType = typeof(ReceiveStoreTransfersView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 6, CategoryDesc = "Transfers" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.TransferRequest) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.TransferRequest;
                menuItem.Title = Captions.TransferRequest;
                menuItem.TargetType = typeof(TransferRequestView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 6, CategoryDesc = "Transfers" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ViewTransferRequest) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ViewTransferRequest;
                menuItem.Title = Captions.ViewTransferRequest;
                menuItem.TargetType = typeof(ViewTransferRequestView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 6, CategoryDesc = "Transfers" };
                Add(menuItem);
            }

            // Scan For Import is also filed under Transfers, id 6.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ScanForImport) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ScanForImport;
                menuItem.Title = Captions.ScanForImport;
                menuItem.TargetType = typeof(ScanForImportView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 6, CategoryDesc = "Transfers" };
                Add(menuItem);
            }

            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.TransferInventoryOut) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.TransferInventoryOut;
                menuItem.Title = Captions.TransferInventoryOut;
                menuItem.TargetType = typeof(TransferInventoryOutView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 6, CategoryDesc = "Transfers" };
                Add(menuItem);
            }

            // The Dashboard entry targets a type named Dashboard rather than a type ending in
            // View.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.Dashboard) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Dashboard;
                menuItem.Title = Captions.Dashboard;
                menuItem.TargetType = typeof(Dashboard);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Reports" };
                Add(menuItem);
            }

            // The ReportPrinting flag shows Captions.Reports and opens ReportsView.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ReportPrinting) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ReportPrinting;
                menuItem.Title = Captions.Reports;
                menuItem.TargetType = typeof(ReportsView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Reports" };
                Add(menuItem);
            }

            // Clock In/Out uses id 7 with the description Employee. Id 7 also carries Reports
            // above and Settings and Help below.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.ClockInOut) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ClockInOut;
                menuItem.Title = Captions.ClockInOut;
                menuItem.TargetType = typeof(TimeClockView);
                menuItem.MinimumApiVersion = "12.0.2.115";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Employee" };
                Add(menuItem);
            }

            // Settings
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.Settings) || ShowAllMenu)
            {
                // Settings is the first entry with 12.0.2.117. Every entry after it, including the
                // custom pages, uses the same value.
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
                // Help, Contact Us and Feedback depend only on whether the environment names a web
                // site for them; neither access flags nor ShowAllMenu affect them. None of the
                // three is given a Category.
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Help;
                menuItem.Title = Captions.Help;
                menuItem.TargetType = typeof(HelpView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }

            // Uses the same rule as Help, keyed on ContactusWebSite.
            if (!Services.Environment.Environment.ContactusWebSite.IsEmpty())
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.ContactUs;
                menuItem.Title = Captions.Contactus;
                menuItem.TargetType = typeof(ContactusView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }

            // Uses the same rule again, keyed on FeedbackWebSite.
            if (!Services.Environment.Environment.FeedbackWebSite.IsEmpty())
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Feedback;
                menuItem.Title = Captions.Feedback;
                menuItem.TargetType = typeof(FeedbackView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }

            // Training Videos goes back to the access-flag rule and is filed under id 7, Help.
            if (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.TrainingVideos) || ShowAllMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.TrainingVideos;
                menuItem.Title = Captions.TrainingVideos;
                menuItem.TargetType = typeof(TrainingVideosView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Help" };
                Add(menuItem);
            }

            // Both conditions must hold: the environment's InfoMenu switch, and then either the
            // access flag or ShowAllMenu. A debug status alone does not show Info when InfoMenu is
            // false.
            if (Services.Environment.Environment.InfoMenu && (AccessListExtensions.IsEnabled(ZendaDex.Core.Enums.AccessControlListEnums.Info) || ShowAllMenu))
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.Info;
                menuItem.Title = Captions.Info;
                menuItem.TargetType = typeof(InfoView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Settings" };
                Add(menuItem);
            }

            // The debug console, crash reporting and JSON test form entries depend only on their
            // environment switches, so ShowAllMenu has no effect on them.
            if (Services.Environment.Environment.DebugConsoleMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.DebugConsole;
                menuItem.Title = Captions.Debug;
                menuItem.TargetType = typeof(DebugView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Settings" };
                Add(menuItem);
            }

            if (Services.Environment.Environment.CrashReportingConsoleMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.CrashReportingConsole;
                menuItem.Title = Captions.Crash;
                menuItem.TargetType = typeof(CrashView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Settings" };
                Add(menuItem);
            }

            if (Services.Environment.Environment.JsonTestFormMenu)
            {
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.JsonTestForm;
                menuItem.Title = Captions.JsonTestForm;
                menuItem.TargetType = typeof(JsonTestFormView);
                menuItem.MinimumApiVersion = "12.0.2.117";
                menuItem.Category = new Category() { CategoryId = 7, CategoryDesc = "Settings" };
                Add(menuItem);
            }

            // The store's own web pages from the branding; each opens in a ClientWebView with its
            // MenuModel as the page's data.
            foreach (var menu in Services.Branding.CustomMenus ?? new List<Models.MenuModel>())
            {
                // A null CustomMenus list is replaced by an empty one, so no custom entries are
                // added in that case. Disabled pages are skipped here, and enabled ones keep the
                // branding's order after all built-in entries.
                if (!menu.Enabled)
                {
                    continue;
                }
                menuItem = new SlideMenuItem();
                menuItem.MenuEnum = MenuEnums.CustomMenu;
                // Every custom entry shares MenuEnums.CustomMenu, so custom entries differ only in
                // Title and Data.
                menuItem.Title = menu.Title;
                menuItem.TargetType = typeof(ClientWebView);
                menuItem.Data = menu;
                // Custom entries get the later version string but no Category.
                menuItem.MinimumApiVersion = "12.0.2.117";
                Add(menuItem);
            }


        }


    }

}
