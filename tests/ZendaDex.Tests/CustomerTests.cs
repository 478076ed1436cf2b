/*
 * Exercises customer screens through the App signed in as admin. Admin builds the session and runs
 * a command script, Find and History give the scripts that search for and open an account, and
 * Page trims the side menu off the shown text. Assertions read either the page text or the records
 * in the store server's Store. This class seeds and edits that Store directly and shares it with
 * the other test classes of the collection. One test switches to the white-label sign-in and
 * resets cached statics afterwards. The contract fulfillment test locks a contract and unlocks it
 * at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xamarin.Essentials;
using Xunit;
using ZendaDex.Core;
using ZendaDex.Core.Models;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Searching and picking customers, a customer's history with its lists, contracts and
    /// receipts, and adding, editing and matching customers, through the real App on the phone
    /// stand-in.
    /// </summary>
    [Collection("App")]
    public class CustomerTests
    {
        readonly StoreServerFixture store;

        public CustomerTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolved from the server's services on each use, so changes made here are what the App's
        /// next request sees.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Signs in as admin and runs the commands; the caller disposes the session.
        /// </summary>
        AppSession Admin(params string[] commands)
        {
            var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // The menu can come a little after the sign-in answer on a cold start.
            app.Run("wait");
            app.Run(commands);
            return app;
        }

        /// <summary>The page without the side menu.</summary>
        static string Page(AppSession app) => app.Show().Split("\nmenu:")[0];

        /// <summary>Searches the customer search screen for the text.</summary>
        static string[] Find(string text) => new[] { "tap Customer History", "wait", $"type SearchBox {text}", "tap Search", "wait" };

        /// <summary>Opens the history of the account found first.</summary>
        static string[] History(string acct) => Find(acct).Concat(new[] { "tap gridCustomers 0", "wait" }).ToArray();

        /// <summary>
        /// Opens the toolbar's overflow action sheet and answers it with Add Customer to reach the
        /// new customer form.
        /// </summary>
        static readonly string[] AddForm = { "tap Customer History", "wait", "tap ...", "answer Add Customer", "wait" };

        #region [ Search and pick ]

        [Theory]
        [InlineData("type SearchBox Lindqvist", "tap Search")]
        [InlineData("tap \uf02a", "scan C1009")]
        public void SearchFindsTheCustomerAndATapOpensItsHistory(string first, string then)
        {
            using var app = Admin("tap Customer History", "wait", first, "wait", then, "wait");
            var page = Page(app);
            Assert.Contains("0: 1009 | LINDQVIST HA | Hannah Lindqvist | 77 Alder Ln\nBothell,WA,98011 | 425-555-0301 | hannah.lindqvist@mail.example", page);
            // No row 1 means the search matched exactly one customer.
            Assert.DoesNotContain("1: ", page);
            app.Run("tap gridCustomers 0", "wait");
            Assert.Contains("GetCustomerHistoryView \"Customer History (Hannah Lindqvist)\"", app.Show());
        }

        /// <summary>
        /// The second row long-presses and picks from the action sheet; splitting it on ';' makes
        /// two commands.
        /// </summary>
        [Theory]
        [InlineData("tap gridCustomers 0")]
        [InlineData("hold gridCustomers 0;answer Select Customer")]
        public void APickedCustomerGoesBackToTheScreenThatAsked(string pick)
        {
            // The customer search is opened from Point Of Sale, so the pick must return there with
            // the name filled in.
            using var app = Admin(new[] { "tap Point Of Sale", "wait", "tap Select Customer", "wait", "type SearchBox 1010", "tap Search", "wait" }
                .Concat(pick.Split(';')).Append("wait").ToArray());
            Assert.Contains("PointOfSaleMainView \"Point Of Sale\"\n  [Toolbar ...]\n  Customer Name: Oscar Mbeki", app.Show());
        }

        [Fact]
        public void ThePagerLoadsTheNextTenCustomers()
        {
            // The first page holds rows 0 to 9; a customer past the first ten shows only after
            // Next Page.
            using var app = Admin("tap Customer History", "wait");
            var first = Page(app);
            Assert.Contains("9: ", first);
            Assert.DoesNotContain("| WEI LI |", first);
            app.Run("tap Next Page", "wait");
            Assert.Contains("| WEI LI |", Page(app));
        }

        [Fact]
        public void ASearchFromTheSecondPageShowsItsOnlyPage()
        {
            // A search made while on page 2 starts the pager again, showing a single page for the
            // single match.
            using var app = Admin("tap Customer History", "wait", "tap Next Page", "wait", "type SearchBox Lindqvist", "tap Search", "wait");
            Assert.Contains("Page 1 of 1", Page(app));
        }

        #endregion

        #region [ History, contract and receipts ]

        [Fact]
        public void HistoryOpensTheRentalContractWithItsTabs()
        {
            using var app = Admin(History("1001"));
            var history = app.Show();
            Assert.Contains("GetCustomerHistoryView \"Customer History (Emma Carter)\"", history);
            Assert.Contains("500102 | 10/18/2026 | Invoice: CR103", history);

            app.Run("tap Rental #1", "wait");
            var contract = app.Show();
            Assert.Contains("ViewContractView \"View Contract\"\n  Emma Carter 1001-1", contract);
            Assert.Contains("Student: \n  Emma Carter Jr.", contract);
            // Run returns the tap's output followed by the show, so each tab is checked right
            // after it is picked.
            Assert.Contains("Paid to date | ", app.Run("tap Rent Due", "show"));
            Assert.Contains("Payoff | ", app.Run("tap Payoff", "show"));
            Assert.Contains("YC10388", app.Run("tap Inventory", "show"));
        }

        [Fact]
        public void AContractNoLongerOnFileSaysSoAndGoesBack()
        {
            // DeepClone is needed because a JsonNode that already sits in one array can't be added
            // to another. The copy gets a new account and Ref.
            var contract = Data.Find("Contracts", "Ref", "RC10011").DeepClone().AsObject();
            contract["Acct"] = 1011;
            contract["Ref"] = "RC10111";
            lock (Data) Data.Array("Contracts").Add(contract);
            using var app = Admin(History("1011"));
            // Removed once the history lists it, so the listed rental can no longer be found when
            // tapped.
            lock (Data) Data.Array("Contracts").Remove(contract);

            Assert.Contains("[alert] No Contracts: This customer do not have contracts available.", app.Run("tap Rental #1", "wait"));
            app.Run("answer", "wait");
            Assert.Contains("GetCustomerHistoryView", app.Show());
        }

        [Fact]
        public void AReceiptOfTheHistoryShowsAsPdf()
        {
            using var app = Admin(History("1001"));
            Assert.Contains("[action sheet] Receipt (#500102)", app.Run("tap Invoice: CR103"));
            app.Run("answer View Receipt", "wait");
            // The receipt opens as a PdfView whose content is the PDF viewer, and the saved
            // document's raw text holds the receipt number.
            var pdf = Assert.IsType<ZendaDex.Core.Views.PdfView>(app.Phone.CurrentPage);
            var viewer = Assert.IsType<Syncfusion.SfPdfViewer.XForms.SfPdfViewer>(pdf.Content);
            Assert.Contains("500102", new StreamReader(viewer.SaveDocument()).ReadToEnd());
        }

        [Theory]
        [InlineData("Print Receipt", null, "[alert] Success!: Receipt sent.")]
        [InlineData("Email Receipt from AIM", "yuki.tanaka@mail.example", "[alert] Success!: Receipt sent.")]
        [InlineData("Email Receipt from AIM", "yuki.tanaka", "[alert] Alert!: Please enter a valid email address.")]
        public void AReceiptGoesToAWorkstationOrAnAddress(string output, string email, string message)
        {
            // Counts print jobs for this receipt plus mails to the address. The total before and
            // after must differ by one only on success.
            int Sent() => Data.List("PrintJobs").Count(j => j.Str("Ref") == "500102") + Data.List("Outbox").Count(m => m.Str("To") == email);
            using var app = Admin(History("1001"));
            var before = Sent();
            // A workstation is picked after the output choice; the email output then still asks
            // for an address.
            var shown = app.Run("tap Invoice: CR103", $"answer {output}", "wait", "answer NW Front Counter", "wait");
            // Printing reports straight away. The email rows answer the address prompt first, and
            // an address without a domain is refused.
            Assert.Contains(message, email == null ? shown : app.Run($"answer {email}", "wait"));
            Assert.Equal(before + (message.Contains("Success") ? 1 : 0), Sent());
        }

        [Fact]
        public void GoWithNothingPickedAsksForAnOption()
        {
            using var app = Admin(History("1001"));
            Assert.Contains("[alert] Warning: Please select an option from the picker.", app.Run("tap Go"));
        }

        [Fact]
        public void AccountHistoryShowsTheSignedInCustomersOwn()
        {
            // Setting AppInfo.Name switches the App to the customer sign-in by email and store
            // search.
            AppInfo.Name = "White Label";
            try
            {
                using var app = new AppSession(store);
                app.Run("type emailEntry emma.carter@mail.example", "tap \"Find My Store\"", "wait", "tap \"Harmony Music\"", "wait",
                    "type passwordEntry Emma#2024", "tap Login", "wait", "tap Account History", "wait");
                Assert.Contains("500102 | 10/18/2026 | Invoice: CR103", app.Show());
            }
            finally
            {
                // The chosen store's branding and environment are loaded once per process.
                AppInfo.Name = null;
                // Clears each model's private static field named '_' plus its type name, so the
                // next session loads branding and environment again.
                foreach (var model in new[] { typeof(BrandingModel), typeof(EnvironmentsModel) })
                    model.GetField("_" + model.Name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }

        #endregion

        #region [ History lists ]

        /// <summary>
        /// The last row picks a kind of record the account has none of, which shows an alert
        /// instead of a list.
        /// </summary>
        [Theory]
        [InlineData("1001", "View Invoices", "500102 | 10/18/2026 | Invoice: CR103")]
        [InlineData("1001", "View Contracts", "| 09/02/2026 | Rental #1: YCL255")]
        [InlineData("1001", "View Service Tickets", "500401 | 12/08/2026 | ")]
        [InlineData("1008", "View Orders", "500202 | 12/03/2026 | Est Rec Date: 12/20/2026 | Order: VL80-12")]
        [InlineData("1003", "View Short Term Rentals", "500301 | 11/30/2026 | Short Term Rental:")]
        [InlineData("1009", "View Orders", "[alert] Alert!: No orders found.")]
        public void GoOpensTheListOfTheKindPicked(string acct, string option, string expected)
        {
            using var app = Admin(History(acct));
            // show is appended so the result holds the opened list or the alert.
            Assert.Contains(expected, app.Run($"pick GoActionPicker {option}", "tap Go", "wait", "show"));
        }

        [Fact]
        public void ATicketShowsItsServicesAndThePartsOfThePickedOne()
        {
            using var app = Admin(History("1001").Concat(new[] { "pick GoActionPicker View Service Tickets", "tap Go", "wait", "tap 500401", "wait" }).ToArray());
            var ticket = app.Show();
            Assert.Contains("CustomerServiceTicketDetailsView", ticket);
            Assert.Contains("Ref #: 500401", ticket);
            Assert.Contains("D7001 | Amount: ", ticket);

            // Tapping a service row fills the parts list under it.
            app.Run("tap Pad replacement", "wait");
            Assert.Contains("Parts\n  [List]\n    0: Clarinet pad 13 mm | Qty: 2", app.Show());
            Assert.Contains("[alert] Notes: Sticky B-flat key, replace two pads.", app.Run("tap Notes"));
            // answer dismisses the notes alert before the receipt is tapped.
            Assert.Contains("[action sheet] Receipt (#500401)", app.Run("answer", "tap Receipt"));
        }

        #endregion

        #region [ Add, edit and match ]

        [Fact]
        public void AddACustomerFromTheSearchScreen()
        {
            // The state typed as 'wa' is stored uppercase and the 'DT (Downtown)' location as id
            // 2. After saving, the search screen shows the new account in the box and as row 0.
            using var app = Admin(AddForm.Concat(new[] { "type Name Tomas Ruiz", "type Phone 206-555-0999", "type Email tomas.ruiz@mail.example",
                "type City Seattle", "type State wa", "pick \"Home Location\" \"DT (Downtown)\"", "tap Submit", "wait" }).ToArray());
            var customer = Data.List("Customers").Single(c => c.Str("Name") == "Tomas Ruiz");
            Assert.Equal(("2", "WA", "206-555-0999"), (customer.Str("LocationId"), customer.Str("St"), customer.Str("Phone")));
            var page = Page(app);
            Assert.Contains($"[Entry SearchBox|All] = {customer.Str("Acct")}", page);
            Assert.Contains($"0: {customer.Str("Acct")} | RUIZ TOMAS | Tomas Ruiz", page);

            // From the side menu, a saved customer leaves the form, so it cannot be submitted twice.
            app.Run("tap Add Customer", "wait", "type Name Priya Natarajan", "type Phone 206-555-0998", "pick \"Home Location\" \"DT (Downtown)\"", "tap Submit", "wait");
            // Single proves that one submit saved one record.
            Assert.Single(Data.List("Customers"), c => c.Str("Name") == "Priya Natarajan");
            Assert.Contains("HomeView", Page(app));
        }

        /// <summary>A driver's licence barcode (AAMVA text) in the Host's scan notation: \n is a line break.</summary>
        const string Licence = @"@\nANSI 636045090001DL00290098DLDAQWDLOKAFOM123B\nDCSOKAFOR\nDACMARTA\nDBB07151984\nDAG1420 NW 56TH ST\nDAISEATTLE\nDAJWA\nDAK981073420";

        [Fact]
        public void AScannedLicenceFillsTheNameAndAddressAndAnotherCodeIsRefused()
        {
            using var app = Admin(AddForm.Concat(new[] { "tap Button", "wait", "scan " + Licence, "wait" }).ToArray());
            var page = Page(app);
            // The licence's names are joined first name first, and the nine-digit zip gets a
            // hyphen after five digits.
            Assert.Contains("[Entry First and last name] = MARTA OKAFOR", page);
            Assert.Contains("[Entry Street address] = 1420 NW 56TH ST\n  City\n  [Entry] = SEATTLE\n  State\n  [Entry] = WA\n  Zip\n  [Entry] = 98107-3420", page);
            // A barcode that isn't a licence gives an error alert instead of filling the form.
            Assert.Contains("[alert] Drivers License Error:", app.Run("tap Button", "wait", "scan 0123456789012", "wait"));
        }

        /// <summary>
        /// Each row fills one more field, so the alert names the next check in order: name, phone,
        /// location, then email format.
        /// </summary>
        [Theory]
        [InlineData("", "[alert] Required: Please enter the customer's name.")]
        [InlineData("type Name Ines Moreau", "[alert] Required: Please enter a phone number.")]
        [InlineData("type Name Ines Moreau;type Phone 425-555-0411", "[alert] Required: Please pick a location.")]
        [InlineData("type Name Ines Moreau;type Phone 425-555-0411;type Email ines@;pick \"Home Location\" NW", "[alert] Alert!: Please enter a valid email address.")]
        public void SubmitNamesWhatIsMissingOrWrong(string fill, string message)
        {
            // RemoveEmptyEntries makes the empty fill add no commands.
            using var app = Admin(AddForm.Concat(fill.Split(';', StringSplitOptions.RemoveEmptyEntries)).ToArray());
            Assert.Contains(message, app.Run("tap Submit", "wait"));
            Assert.DoesNotContain(Data.List("Customers"), c => c.Str("Name") == "Ines Moreau");
        }

        /// <summary>
        /// A name and phone close to an existing customer bring up the duplicate list. The first
        /// row selects that customer; the second exits and submits again to save anyway.
        /// </summary>
        [Theory]
        [InlineData("tap dupGrid 0;tap Select;wait", 0)]
        [InlineData("tap Exit;wait;tap Submit;wait", 1)]
        public void APossibleDuplicateIsPickedOrSavedAnyway(string commands, int added)
        {
            int Count() => Data.List("Customers").Count(c => c.Str("Name") == "Hana Lind");
            var before = Count();
            using var app = Admin(AddForm.Concat(new[] { "type Name Hana Lind", "type Phone 425-555-0301", "pick \"Home Location\" NW", "tap Submit", "wait" }).ToArray());
            Assert.Contains("0: 1009 | Hannah Lindqvist | 77 Alder Ln", app.Show());

            app.Run(commands.Split(';'));
            Assert.Equal(before + added, Count());
            // Last is used because the shared store may already hold a record of the same name
            // from the other row of this theory.
            var acct = added == 0 ? "1009" : Data.List("Customers").Last(c => c.Str("Name") == "Hana Lind").Str("Acct");
            Assert.Contains($"SearchCustomerView \"Customer History\"\n  [Toolbar ...]\n  [Entry SearchBox|All] = {acct}", app.Show());
        }

        [Fact]
        public void EditACustomerFromALongPress()
        {
            using var app = Admin(Find("1012").Concat(new[] { "hold gridCustomers 0", "answer Edit Customer", "wait" }).ToArray());
            Assert.Contains("[Entry Street address] = 612 S 19th St", app.Show());
            // The defaults toggle stays disabled until a Customer Default is picked.
            Assert.Contains("disabled", app.Run("toggle Update Customer Default Values On Save"));

            app.Run("type Address 900 S 21st St", "pick \"Customer Default\" \"3 (Employee)\"", "toggle Update Customer Default Values On Save");
            Assert.Contains("[alert] Success!: Customer updated successfully", app.Run("tap Submit", "wait"));
            var customer = Data.Find("Customers", "Acct", "1012");
            // With the toggle on, the test expects default 3's values to set CanCharge along with
            // the new address.
            Assert.Equal(("900 S 21st St", "3", true), (customer.Str("Addr1"), customer.Str("DefaultId"), customer.Flag("CanCharge")));
        }

        [Fact]
        public void MatchTheContractsBuyerOrSearchForAnother()
        {
            // Finds a contract awaiting stock for pickup, locks it and opens the customer match.
            using var app = Admin("tap Contract Fulfillment", "wait", "pick deliveryPicker Pick up in store", "pick statusPicker Awaiting Stock",
                "tap Get Contracts", "wait", "tap gridContract 0", "wait", "tap LOCK", "wait", "tap customerBtn", "wait");
            // The match list offers the contract's buyer first.
            Assert.Contains("MatchCustomersView \"Match Customer\"\n  [Button Search]\n  [List]\n    0: Grace Park | 2210 Eastlake Ave E", app.Show());

            app.Run("tap searchBtn", "wait", "type SearchBox 1010", "tap Search", "wait", "tap gridCustomers 0", "wait");
            Assert.Contains("[Button Oscar Mbeki]", app.Show());
            app.Run("tap customerBtn", "wait", "tap Grace Park", "wait");
            Assert.Contains("[Button Grace Park]", app.Show());
            // The fulfillment service keeps the matched customer; the buyer tapped last is account
            // 1008.
            Assert.Equal(1008, IOC.Services.ContractFulfillment.Customer.Acct);
            // UNLOCK releases the contract locked above on the server that every test shares.
            app.Run("tap UNLOCK", "wait");
        }

        #endregion
    }
}
