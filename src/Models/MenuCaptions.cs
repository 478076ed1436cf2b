/*
 * Supplies the text shown for each app menu entry, with English defaults set in the constructor.
 * Each caption is a settable string. Values assigned after construction replace the defaults, and
 * any caption left unassigned keeps its default.
 */
using System;

namespace ZendaDex.Core.Models
{
    [Serializable]
    public class MenuCaptions
    {
        #region Public Properties

        public string Login { get; set; }
        public string Logout { get; set; }
        public string Home { get; set; }
        public string ScanInventory { get; set; }
        public string SearchInventory { get; set; }
        public string SearchHistoryInventory { get; set; }
        public string C2BGetDistrictInfo { get; set; }
        public string GetCustomerHistory { get; set; }
        public string RentInstrument { get; set; }
        public string C2BGetUnfinishedContracts { get; set; }
        public string ViewSchedule { get; set; }
        public string CreditCards { get; set; }
        public string Settings { get; set; }
        public string Help { get; set; }
        public string ZendaDexSetup { get; set; }
        public string TrainingVideos { get; set; }
        public string Feedback { get; set; }
        public string Debug { get; set; }
        public string Info { get; set; }
        public string Crash { get; set; }
        public string JsonTestForm { get; set; }
        public string ScanApiQR { get; set; }
        public string ScanDriversLicense { get; set; }
        public string SearchCustomer { get; set; }
        public string PhysicalInventory { get; set; }
        public string TransferStoreToStore { get; set; }
        public string TransferStoreToStoreScannerView { get; set; }
        public string TransferInventoryOut { get; set; }
        public string ScanForImport { get; set; }
        public string ReceiveStoreTransfers { get; set; }
        public string PointOfSale { get; set; }
        public string UpdateBankInfo { get; set; }
        public string CustomerPointOfSale { get; set; }
        public string SearchVendor { get; set; }
        public string Dashboard { get; set; }
        public string EditInventory { get; set; }
        public string AddCustomer { get; set; }
        public string DeliveryTickets { get; set; }
        public string Attachments { get; set; }
        public string ServiceCheckIn { get; set; }
        public string TransferRequest { get; set; }
        public string ViewTransferRequest { get; set; }
        public string ServiceStatus { get; set; }
        public string Contactus { get; set; }
        public string ServiceTimer { get; set; }
        public string ReturnLoaner { get; set; }
        public string Reports { get; set; }
        public string ClockInOut { get; set; }
        public string ScheduleReturns { get; set; }
        public string PickOrders { get; set; }

        #endregion

        /// <summary>
        /// Every caption property gets a value here, so a fresh instance has no null caption. Most
        /// defaults just space out the property name, but several differ, as noted below.
        /// </summary>
        public MenuCaptions()
        {
            this.Login = "Login";
            this.Logout = "Logout";
            this.Home = "Home";
            // ScanInventory is labeled as the barcode scanner rather than "Scan Inventory".
            this.ScanInventory = "Barcode Scanner";
            this.SearchInventory = "Search Inventory";
            // SearchHistoryInventory uses the shorter "Search History".
            this.SearchHistoryInventory = "Search History";
            this.C2BGetDistrictInfo = "C2B Districts";
            // GetCustomerHistory shows "Account History", while SearchCustomer further down shows
            // "Customer History"; the two are easy to mix up when matching properties to screens.
            this.GetCustomerHistory = "Account History";
            // CreditCards, and UpdateBankInfo below, use "Update ... Info" wording instead of
            // their property names.
            this.CreditCards = "Update Credit Card Info";
            this.Settings = "Settings";
            this.Help = "Help";
            this.TrainingVideos = "Training Videos";
            // The ZendaDexSetup caption does not repeat the property name.
            this.ZendaDexSetup = "AIM Mobile Setup";
            this.Feedback = "Feedback";
            // Debug, Info and Crash each get a " Console" suffix.
            this.Debug = "Debug Console";
            this.Info = "Info Console";
            this.Crash = "Crash Console";
            this.RentInstrument = "Rent Instrument";
            // C2BGetUnfinishedContracts is shown as "Contract Fulfillment".
            this.C2BGetUnfinishedContracts = "Contract Fulfillment";
            this.ViewSchedule = "View Schedule";
            this.JsonTestForm = "Json Test Form";
            this.ScanApiQR = "Scan API QR";
            this.ScanDriversLicense = "Scan Drivers License";
            this.SearchCustomer = "Customer History";
            this.PhysicalInventory = "Physical Inventory";
            this.TransferStoreToStore = "Transfer Store To Store";
            // TransferStoreToStoreScannerView is just "Scanner View", with no transfer wording.
            this.TransferStoreToStoreScannerView = "Scanner View";
            this.TransferInventoryOut = "Transfer Inventory Out";
            this.ScanForImport = "Scan For Import";
            this.ReceiveStoreTransfers = "Receive Store Transfers";
            this.PointOfSale = "Point Of Sale";
            this.UpdateBankInfo = "Update Bank Account Info";
            // CustomerPointOfSale is captioned "Buy and Go" and Dashboard "Analytic Chart". To
            // find these entries on screen, search for that text rather than the property names.
            this.CustomerPointOfSale = "Buy and Go";
            this.SearchVendor = "Search Vendor";
            this.Dashboard = "Analytic Chart";
            this.EditInventory = "Edit Inventory";
            this.AddCustomer = "Add Customer";
            this.DeliveryTickets = "Delivery Tickets";
            this.ServiceCheckIn = "Service Check In";
            this.TransferRequest = "Transfer Request";
            this.ViewTransferRequest = "View Transfer Request";
            this.ServiceStatus = "Service Status";
            this.Contactus = "Contact Us";
            this.ServiceTimer = "Service Timer";
            // Attachments is assigned out of declaration order; the order of assignments here has
            // no effect.
            this.Attachments = "Attachments";
            this.ReturnLoaner = "Return Loaner";
            this.Reports = "Reports";
            this.ClockInOut = "Clock In/Out";
            this.ScheduleReturns = "Schedule Returns";
            this.PickOrders = "Pick Orders";
        }

    }
}
