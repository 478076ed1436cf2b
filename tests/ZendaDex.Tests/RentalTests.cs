/*
 * Drives rental, contract-fulfillment, scheduled-return, loaner-return and delivery-ticket screens
 * by feeding text commands to an AppSession and matching the text it prints, then reads the
 * server's Store to check what was saved. Every test signs in as admin through Admin, which runs
 * its opening commands before the test goes on. Some tests change shared Store data (schools' tax
 * ids, a system variable) and put it back in a finally block, because the fixture and its data
 * outlive one test. Helper arrays such as OpenForm and OpenW26001 are command scripts that tests
 * run or extend.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Renting an instrument, fulfilling an online rental, scheduled contract returns, returning
    /// loaners and confirming delivery tickets, through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class RentalTests
    {
        /// <summary>
        /// Shared across the "App" collection, so Store records written by one test are still there
        /// for the next; assertions look up records by reference or student rather than by count.
        /// </summary>
        readonly StoreServerFixture store;

        /// <summary>
        /// xUnit injects the collection fixture here, so the same server instance serves every test
        /// in this class.
        /// </summary>
        public RentalTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolved from the server's service provider on each access, so tests read and change the
        /// same Store the App talks to.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Creates a fresh session, signs in, then runs the given commands in order; the caller
        /// owns the returned session and disposes it with using.
        /// </summary>
        AppSession Admin(params string[] commands)
        {
            var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run(commands);
            return app;
        }

        /// <summary>
        /// Takes the last OnlineContracts record whose Student matches, so a rerun that adds
        /// another record for the same name checks the newest one; returns null when none matches,
        /// which the refusal tests rely on.
        /// </summary>
        JsonObject Rental(string student) => Data.List("OnlineContracts").LastOrDefault(o => o.Str("Student") == student);

        #region [ Rent an instrument ]

        /// <summary>Opens the rental form for the first choice of each picker.</summary>
        static readonly string[] OpenForm = { "tap Rent Instrument", "wait", "tap Rent", "wait" };

        /// <summary>Fills the form for a known customer, agrees and signs.</summary>
        static string[] Fill(string student) => new[]
        {
            "type Name Marisol Vega", "type Email marisol.vega@mail.example", "type Phone 253-555-0117", "type Address 1712 S Union Ave",
            "type City Tacoma", "type State WA", "type Zip 98405", $"type Student name {student}", "toggle I agree", "tap Signature"
        };

        /// <summary>
        /// Checks the card path end to end: the total shown on the form before submit equals what
        /// the saved rental records as Paid.
        /// </summary>
        [Fact]
        public void RentByCardEndsWithTheContract()
        {
            using var app = Admin(OpenForm);
            app.Run("toggle Reeds", "toggle Essential Elements", "toggle Protec case upgrade");
            // Reads the amount under "Total due today" from the page text; Groups[1] is just the
            // digits and dot, later compared as a string.
            var total = System.Text.RegularExpressions.Regex.Match(app.Show(), @"Total due today\n  ¤([\d.]+)").Groups[1].Value;
            app.Run(Fill("Card Renter"));
            app.Run("tap Submit", "wait");
            // Submitting the filled form moves to the card payment page rather than finishing,
            // because a card was chosen.
            Assert.Contains("RentInstrumentPaymentView", app.Show());

            // Run returns the text printed while these commands ran, so the receipt action sheet
            // can be checked here before it is answered.
            var done = app.Run("type CardNumber 4111111111111111", "type ExpirationMonth 12", "type ExpirationYear 39", "type Cvv 123", "tap Submit", "wait");
            Assert.Contains("[action sheet] Receipt (#W", done);
            var page = app.Show();
            Assert.Contains("RentInstrumentCompletedView", page);
            Assert.Contains("Rental Agreement W", page);

            var rental = Rental("Card Renter");
            // The filled-in customer details match account 1004, so the rental is attached to that
            // account and not to a new one.
            Assert.Equal("1004", rental.Str("Acct"));
            Assert.Equal("1", rental.Str("Status"));
            Assert.True(rental.Flag("Signed"));
            Assert.Equal("Visa ending 1111", rental.Str("PaidBy"));
            // Checked after the rental lookup only to keep both total checks together; the second
            // one compares the saved Paid formatted to two decimals with the shown text.
            Assert.Equal("151.00", total);
            Assert.Equal(total, rental.Num("Paid").ToString("0.00"));
        }

        /// <summary>
        /// The first choice of each picker gives a subtotal of 65.98; turning on Essential Elements
        /// raises it by 12.99 to 78.97, and tax moves with it (6.76 and 8.09 keep the same ratio to
        /// their subtotals once rounded to cents).
        /// </summary>
        [Fact]
        public void ChargesFollowTheSwitches()
        {
            using var app = Admin(OpenForm);
            var form = app.Show();
            Assert.Contains("Subtotal\n  ¤65.98\n  Tax\n  ¤6.76\n  Total due today\n  ¤72.74", form);

            app.Run("toggle Essential Elements");
            Assert.Contains("Subtotal\n  ¤78.97\n  Tax\n  ¤8.09\n  Total due today\n  ¤87.06", app.Show());
        }

        /// <summary>
        /// Switching the accessory on and off again checks that tax stays at zero and the subtotal
        /// goes back to 65.98, so the exemption is applied again after each change.
        /// </summary>
        [Fact]
        public void ATaxExemptSchoolsSubtotalFollowsTheSwitches()
        {
            var schools = Data.List("Schools").ToList();
            // DeepClone copies each TaxId node, since a JsonNode already attached to one parent
            // can't be assigned to another; these copies are what the finally block restores.
            var taxIds = schools.Select(o => o["TaxId"].DeepClone()).ToList();
            // 3 is the id the sales tests record for the Tax Exempt authority; setting it on every
            // school makes whichever school the form picks exempt.
            schools.ForEach(o => o["TaxId"] = 3);
            try
            {
                using var app = Admin(OpenForm);
                Assert.Contains("Subtotal\n  ¤65.98\n  Tax\n  ¤0.00\n  Total due today\n  ¤65.98", app.Show());
                app.Run("toggle Essential Elements");
                Assert.Contains("Subtotal\n  ¤78.97\n  Tax\n  ¤0.00\n  Total due today\n  ¤78.97", app.Show());
                app.Run("toggle Essential Elements");
                Assert.Contains("Subtotal\n  ¤65.98\n  Tax\n  ¤0.00\n  Total due today\n  ¤65.98", app.Show());
            }
            finally
            {
                // Restores by index, which works because schools and taxIds were built from the
                // same list in the same order.
                for (var i = 0; i < schools.Count; i++)
                    schools[i]["TaxId"] = taxIds[i];
            }
        }

        /// <summary>
        /// Fields are checked in form order and only the first empty one is named; filling the name
        /// moves the complaint on to the email.
        /// </summary>
        [Fact]
        public void SubmitNamesTheFirstEmptyRequiredField()
        {
            using var app = Admin(OpenForm);
            Assert.Contains("[alert] Required: Please enter the renter's name.", app.Run("tap Submit"));
            // "answer" with no text dismisses the open alert, which must be closed before more
            // input.
            app.Run("answer", "type Name Marisol Vega");
            Assert.Contains("[alert] Required: Please enter an email address.", app.Run("tap Submit"));
        }

        /// <summary>
        /// Walks the ACH checks one at a time: missing routing number, missing account number, then
        /// the server refusing a routing number it doesn't accept, before a valid one completes the
        /// rental.
        /// </summary>
        [Fact]
        public void AchAsksForEachBankFieldThenShowsTheServersError()
        {
            using var app = Admin(OpenForm);
            app.Run(Fill("Bank Renter"));
            app.Run("tap ACH", "tap Submit", "wait");
            Assert.Contains("[alert] Alert!: Please enter a routing number", app.Run("tap Submit"));
            app.Run("answer", "type Routing Number 12345");
            Assert.Contains("[alert] Alert!: Please enter an account number", app.Run("tap Submit"));
            app.Run("answer", "type Account Number 000123456", "type Account Type Checking");
            Assert.Contains("[alert] Alert!: Please enter a valid routing number.", app.Run("tap Submit", "wait"));
            // A refused submit leaves the form's inputs as they were, with no bank fields.
            Assert.DoesNotContain(((ZendaDex.Core.ViewModels.ACHPaymentViewModel)app.Phone.CurrentPage.BindingContext).FormInputs, i => i.Key.StartsWith("AE_BANK"));

            // After the refused submit the form can be corrected and sent again; the saved PaidBy
            // uses the last four digits of 000123456.
            app.Run("answer", "type Routing Number 125000024", "tap Submit", "wait");
            Assert.Contains("RentInstrumentCompletedView", app.Show());
            Assert.Equal("bank account ending 3456", Rental("Bank Renter").Str("PaidBy"));
        }

        /// <summary>
        /// The setting is turned off first so the No Payment choice can be selected, then turned
        /// back on before submit, so the server refuses a rental the form already allowed.
        /// </summary>
        [Fact]
        public void NoPaymentWherePaymentIsRequiredIsRefused()
        {
            var setting = Data.Data["Info"]["SystemVariable"].AsObject();
            setting["MobileContractsRequirePaymentInfo"] = "N";
            try
            {
                using var app = Admin(OpenForm);
                app.Run(Fill("Unpaid Renter"));
                app.Run("tap No Payment");
                setting["MobileContractsRequirePaymentInfo"] = "Y";
                Assert.Contains("[alert] Alert!: Payment Required", app.Run("tap Submit", "wait"));
                // The refusal leaves no OnlineContracts record for this student.
                Assert.Null(Rental("Unpaid Renter"));
            }
            finally
            {
                // Set again here so a failed assertion can't leave "N" in place for later tests.
                setting["MobileContractsRequirePaymentInfo"] = "Y";
            }
        }

        /// <summary>
        /// Submitting with a card chosen stores the rental with Status "Temp" while the card page
        /// is open; going back removes that record and returns to the form.
        /// </summary>
        [Fact]
        public void LeavingTheCardPageDropsTheWaitingRental()
        {
            using var app = Admin(OpenForm);
            app.Run(Fill("Leaving Renter"));
            app.Run("tap Submit", "wait");
            Assert.Equal("Temp", Rental("Leaving Renter").Str("Status"));

            app.Run("back", "wait");
            Assert.Contains("RentInstrumentJsonView", app.Show());
            Assert.Null(Rental("Leaving Renter"));
        }

        #endregion

        #region [ Fulfil an online rental ]

        /// <summary>
        /// Opens the first row of the contract list and locks it for editing; the fulfillment test
        /// expects that row to be W26001.
        /// </summary>
        static readonly string[] OpenW26001 = { "tap Contract Fulfillment", "wait", "tap Get Contracts", "wait", "tap gridContract 0", "wait", "tap LOCK", "wait" };

        /// <summary>The filter for contracts awaiting stock to be picked up: W26002 alone.</summary>
        static readonly string[] AwaitingPickUp = { "tap Contract Fulfillment", "wait", "pick deliveryPicker Pick up in store", "pick statusPicker Awaiting Stock", "tap Get Contracts", "wait" };

        /// <summary>
        /// Builds a new array on each call so a test can append further steps without changing the
        /// shared AwaitingPickUp array.
        /// </summary>
        static string[] OpenW26002() => AwaitingPickUp.Concat(new[] { "tap gridContract 0", "wait", "tap LOCK", "wait" }).ToArray();

        /// <summary>
        /// K7001 is a serial held by two items; picking row 0 of the choice list (row 1 is TR300H2)
        /// puts the other item on the contract, and Price A then sets its price override.
        /// </summary>
        [Fact]
        public void FulfilARentalWithADuplicateSerial()
        {
            using var app = Admin(OpenW26001);
            Assert.Contains("ContractFulfillmentDeliveryView \"Contract Fulfillment (W26001)\"", app.Show());

            // A serial looked up first leaves none of its prices behind.
            app.Run("type serialTxt YC10388", "wait", "type serialTxt K7001", "wait");
            var choice = app.Show();
            Assert.Contains("SelectSerialSkuView", choice);
            Assert.Contains("1: TR300H2 | Bach TR300H2 Student Trumpet", choice);

            // The Reeds accessory toggled here is what later shows as Delivered on the saved
            // contract.
            app.Run("tap duplicateSerialList 0", "wait", "toggle Reeds", "pick cboPriceOverride Price A");
            var page = app.Show();
            Assert.Contains("Selmer AS400 Alto Saxophone", page);
            Assert.Contains("Price Override] = Price A: ¤1,949.00", page);
            Assert.DoesNotContain("¤589.99", page);

            // Submitting saves the chosen serial and moves the contract to Status "4".
            Assert.Contains("[alert] Success!: Contract submitted successfully.", app.Run("tap Submit", "wait"));
            var contract = Data.Find("OnlineContracts", "WebRef", "W26001");
            Assert.Equal("K7001", contract.Str("Serial"));
            Assert.Equal("4", contract.Str("Status"));
            Assert.True(contract["Accessories"].AsArray().First(a => a.Str("Desc") == "Reeds (box of 10)").Flag("Delivered"));
        }

        /// <summary>
        /// Searching by a name not on W26002 hides it; searching by its student's name brings it
        /// back at row 0.
        /// </summary>
        [Fact]
        public void SearchFindsUnfinishedContractsByName()
        {
            using var app = Admin(AwaitingPickUp);
            Assert.Contains("0: W26002", app.Show());
            app.Run("type Ref Okafor", "tap Search", "wait");
            Assert.DoesNotContain("W26002", app.Show());
            // The quotes keep the two-word name together as one search text.
            app.Run("type Ref \"Grace Park\"", "tap Search", "wait");
            Assert.Contains("0: W26002", app.Show());
        }

        /// <summary>
        /// NOSUCH1 matches nothing at all, while CR1025 matches an item that has no serial, so only
        /// the second offers to write the search text into the notes.
        /// </summary>
        [Fact]
        public void AnItemWithoutSerialOffersToNoteTheText()
        {
            using var app = Admin(OpenW26002());
            Assert.Contains("[alert] Alert: No matching serial number found.", app.Run("type serialTxt NOSUCH1", "wait"));
            app.Run("answer");
            Assert.Contains("Do you want to add the search string to the notes?", app.Run("type serialTxt CR1025", "wait"));
            app.Run("answer Yes", "wait");
            // Reads the contract held by the App's fulfillment service, since the note has not
            // been saved to the server yet.
            Assert.Contains("Serial not found: CR1025", ZendaDex.Core.IOC.Services.ContractFulfillment.CurrentContract.Notes);
            Assert.Contains("[alert] Alert: Are you sure you want to save without a serial number entered?", app.Run("tap Submit"));
            // Declining the save and unlocking leaves W26002 unlocked for the other tests that
            // open it.
            app.Run("answer No", "tap UNLOCK", "wait");
        }

        /// <summary>
        /// Adds row 2 of the accessory list through the "..." menu, then checks the page still
        /// shows the empty serial entry and the UNLOCK button, so the contract stays open for
        /// editing after the dialog closes.
        /// </summary>
        [Fact]
        public void AnAddedAccessoryShowsAndTheLockedPageStaysEnabled()
        {
            using var app = Admin(OpenW26002().Concat(new[] { "tap ...", "wait", "answer Add/Remove Accessories", "wait", "tap accessoryList 2", "tap Done", "wait" }).ToArray());
            var page = app.Show();
            Assert.Contains("Valve oil", page);
            Assert.Contains("[Entry serialTxt|Serial Number] = \n", page);
            Assert.Contains("UNLOCK (Locked by admin)", page);
            app.Run("tap UNLOCK", "wait");
        }

        #endregion

        #region [ Scheduled returns and loaners ]

        /// <summary>
        /// Scanning YC10388 finds the open contract that holds it and, once confirmed, loads
        /// account 1001's contract into the form.
        /// </summary>
        [Fact]
        public void ScheduleAReturnForASerial()
        {
            using var app = Admin("tap Schedule Returns", "wait", "tap Refresh", "wait", "tap Add", "wait", "type scannedItemTxt YC10388", "wait", "answer Yes", "wait");
            Assert.Contains("[Button Emma Carter (1001-1)]", app.Show());

            // The date can only be set after enableDate is switched on; the saved record stores
            // "Ship back" as Option "3".
            var done = app.Run("pick optionsPicker Ship back", "pick statusPicker Scheduled", "toggle enableDate", "type datePicker 2030-01-15", "tap Submit", "wait");
            Assert.Matches(@"\[alert\] Success: Scheduled return \d+ was successfully created\.", done);
            // Last match is used because reruns and other tests can add more returns for account
            // 1001.
            var scheduled = Data.List("ScheduledReturns").Last(s => s.Str("Acct") == "1001");
            Assert.Equal("2030-01-15", scheduled.Str("Date"));
            Assert.Equal("3", scheduled.Str("Option"));
        }

        /// <summary>
        /// BT55010 already has scheduled return 81001, so loading by that serial brings back the
        /// existing record, and submitting updates it under the same ref without changing its date.
        /// </summary>
        [Fact]
        public void AReturnLoadedByItsSerialKeepsItsDate()
        {
            var date = Data.Find("ScheduledReturns", "Ref", "81001").Str("Date");
            using var app = Admin("tap Schedule Returns", "wait", "tap Refresh", "wait", "tap Add", "wait", "type scannedItemTxt BT55010", "wait", "answer Yes", "wait");
            Assert.Contains($"[Date datePicker] = {date}\n", app.Show());
            Assert.Contains("[alert] Success: Scheduled return 81001", app.Run("tap Submit", "wait"));
            Assert.Equal(date, Data.Find("ScheduledReturns", "Ref", "81001").Str("Date"));
        }

        /// <summary>
        /// Row 0 is account 1005's return; marking it Returned stamps today's date on contract
        /// 1005-1 in yyyy-MM-dd form.
        /// </summary>
        [Fact]
        public void MarkAScheduledReturnReturned()
        {
            using var app = Admin("tap Schedule Returns", "wait", "tap Refresh", "wait");
            Assert.Contains("0: 1005-1 Noah Brooks", app.Show());
            Assert.Contains("[alert] Success: Scheduled return status updated successfully.", app.Run("toggle Returned", "tap Submit", "wait"));
            Assert.Equal(System.DateTime.Today.ToString("yyyy-MM-dd"), Data.List("Contracts").First(c => c.Str("Acct") == "1005" && c.Str("Sub") == "1").Str("Returned"));
        }

        [Fact]
        public void EditAListedScheduledReturn()
        {
            using var app = Admin("tap Schedule Returns", "wait", "tap Refresh", "wait");
            // The row number is read from the list because returns added by other tests can change
            // where this one appears.
            var row = System.Text.RegularExpressions.Regex.Match(app.Show(), @"(\d+): 1003-1 Li Wei").Groups[1].Value;
            app.Run($"tap row {row}", "wait");
            var page = app.Show();
            Assert.Contains("[Button Li Wei (1003-1)]", page);
            Assert.Contains("[Entry scannedItemTxt|Serial] = BT55010", page);
            Assert.Contains("[Entry statusPicker|Status] = Scheduled", page);
            Assert.Contains("[Date datePicker] = 2026-12-18", page);

            // Confirmed is saved as Status "2"; the success text says "created" even though the
            // existing return 81001 is updated.
            var done = app.Run("pick optionsPicker Customer drop-off", "pick statusPicker Confirmed", "type datePicker 2027-01-20", "tap Submit", "wait");
            Assert.Contains("[alert] Success: Scheduled return 81001 was successfully created.", done);
            var scheduled = Data.Find("ScheduledReturns", "Ref", "81001");
            Assert.Equal(("2", "2027-01-20"), (scheduled.Str("Status"), scheduled.Str("Date")));
            // Dismisses the alert, goes back to the list and refreshes, so the new return option
            // is read back from the server.
            app.Run("answer", "wait", "back", "wait", "tap Refresh", "wait");
            Assert.Contains("1003-1 Li Wei | Student: Mia Wei | Item: TR300H2 Bach TR300H2 Student Trumpet | Serial: BT55010 | Return Option: Customer drop-off", app.Show());
        }

        /// <summary>
        /// Checks three refusals in turn: an unknown serial, submitting with no contract loaded,
        /// and refreshing the list for a location with nothing due.
        /// </summary>
        [Fact]
        public void ReturnErrorsShowOnTheScreen()
        {
            using var app = Admin("tap Schedule Returns", "wait", "tap Refresh", "wait", "tap Add", "wait");
            Assert.Contains("[alert] Alert!: No open contract holds serial ZZ999.", app.Run("type scannedItemTxt ZZ999", "wait"));
            app.Run("answer");
            Assert.Contains("[alert] Alert!: No contract selected.", app.Run("tap Submit"));

            // Two backs leave the add page and the list, so the location picker of the screen
            // before is used.
            app.Run("answer", "back", "wait", "back", "wait", "pick locationPicker Tacoma");
            Assert.Contains("[alert] Alert!: No contracts to return", app.Run("tap Refresh", "wait"));
        }

        [Fact]
        public void ReturnALoanerAndPrintTheReceipt()
        {
            // Searching by name and tapping the first customer lists that customer's loaners; row
            // 2 is the reeds line of loan 500501.
            using var app = Admin("tap Return Loaner", "wait", "tap Select Customer", "wait", "type SearchBox Wei", "tap Search", "wait", "tap gridCustomers 0", "wait");
            Assert.Contains("2: CR1025 (Vandoren Clarinet Reeds (box of 10)) | Ref: 500501", app.Show());
            Assert.Matches(@"\[action sheet\] Receipt \(#\d+\)", app.Run("tap CheckBox 2", "tap Submit Return", "wait"));
            var loan = Data.Find("Transactions", "Ref", "500501");
            Assert.Equal(2, loan["Lines"][2].Num("Returned"));
        }

        /// <summary>
        /// The alert's wording is the App's own text and is matched as it stands.
        /// </summary>
        [Fact]
        public void ACustomerWithoutLoanersIsTold()
        {
            using var app = Admin("tap Return Loaner", "wait", "tap Select Customer", "wait", "type SearchBox Park", "tap Search", "wait");
            Assert.Contains("[alert] Alert: Customer don't have return loaner.", app.Run("tap gridCustomers 0", "wait"));
            Assert.Contains("No loaners to return.", app.Show());
        }

        #endregion

        #region [ Delivery tickets ]

        /// <summary>
        /// Opens the delivery tickets screen and lists tickets with the default filters.
        /// </summary>
        static readonly string[] OpenTickets = { "tap Delivery Tickets", "wait", "tap Search", "wait" };

        /// <summary>
        /// Typing the ref narrows the list to 500301; a signature is drawn and saved on row 0
        /// before submit, and the saved ticket is then Delivered with a non-empty Signature.
        /// </summary>
        [Fact]
        public void ConfirmASignedTicket()
        {
            using var app = Admin(OpenTickets);
            app.Run("type refTxt 500301", "wait");
            Assert.Contains("0: 500301 (Short Term Rental) | 1003 Li Wei", app.Show());
            app.Run("tap Signature 0", "wait", "tap signature", "tap Save", "wait");
            Assert.Contains("[alert] Success!: Delivery Tickets Submitted", app.Run("tap Submit", "wait"));

            var ticket = Data.Find("DeliveryTickets", "Ref", "500301");
            Assert.True(ticket.Flag("Delivered"));
            Assert.False(string.IsNullOrEmpty(ticket.Str("Signature")));
        }

        /// <summary>
        /// Each scan confirms a ticket and the scan page keeps count; afterwards the list shows the
        /// last ticket scanned, RC10051, as delivered.
        /// </summary>
        [Fact]
        public void ScanningConfirmsTicketsOneAfterAnother()
        {
            using var app = Admin(OpenTickets);
            app.Run("tap Scan", "wait", "scan 500401", "wait", "scan RC10051", "wait");
            Assert.Contains("Scanned: 2", app.Show());
            app.Run("back", "wait");
            var list = app.Show();
            Assert.Contains("0: RC10051 (Contract) | 1005 Noah Brooks", list);
            Assert.Contains("Delivered: True", list);
        }

        /// <summary>
        /// An Approval filter finds no tickets; a ref that doesn't exist gives a warning; ticket
        /// 500101 can't be submitted because it has no signature.
        /// </summary>
        [Fact]
        public void TicketErrorsShowOnTheScreen()
        {
            using var app = Admin("tap Delivery Tickets", "wait", "pick typePicker Approval");
            Assert.Contains("No delivery tickets found.", app.Run("tap Search", "wait"));
            app.Run("answer", "pick typePicker Sales Invoice", "tap Search", "wait");
            Assert.Contains("[alert] Warning!: No ticket found matching ref# 999.", app.Run("type refTxt 999", "wait"));
            app.Run("answer", "type refTxt 500101", "wait");
            Assert.Contains("Ticket 500101 needs the customer's signature.", app.Run("tap Submit", "wait"));
        }

        #endregion
    }
}
