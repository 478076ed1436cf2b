/*
 * Drives the point-of-sale screens by text commands through an AppSession and checks both the
 * printed page text and the Transactions, PrintJobs and other records the server saves. Sale signs
 * in and opens the point of sale; Scan, Customer and Option return or run command scripts for the
 * most common steps. Recorded pulls the receipt or reference number out of printed output and
 * finds that sale in the Store, and Lines turns its line array into objects. Tests that change
 * workstation data put it back in a finally block because the fixture is shared by the "App"
 * collection.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Point of sale through the real App on the phone stand-in: ringing up a sale, editing its
    /// lines, the sale options, a non-inventory item, tendering, finalizing and the receipt.
    /// </summary>
    [Collection("App")]
    public class SalesTests
    {
        /// <summary>
        /// Shared by every test class in the "App" collection, so the Store keeps sales recorded by
        /// earlier tests.
        /// </summary>
        readonly StoreServerFixture store;

        /// <summary>
        /// xUnit injects the shared collection fixture.
        /// </summary>
        public SalesTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Looked up from the server's service provider on each access, so reads see what the App
        /// has just saved.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>Signs in and opens the point of sale.</summary>
        AppSession Sale(string user = "admin", string password = "Admin#2024")
        {
            // The extra "wait" after sign-in lets the start screen load before the Point of Sale
            // tap.
            var app = new AppSession(store);
            app.SignIn(user, password);
            app.Run("wait", "tap Point of Sale", "wait");
            return app;
        }

        /// <summary>
        /// Types each code into the scan box followed by a wait, in the given order, and returns
        /// all printed output so alerts from any of the scans can be matched.
        /// </summary>
        static string Scan(AppSession app, params string[] codes) =>
            app.Run(codes.SelectMany(c => new[] { $"type scannedItemTxt {c}", "wait" }).ToArray());

        /// <summary>
        /// Searches customers by the given text and takes the first result, so the name must be
        /// unique enough to put the wanted customer at row 0.
        /// </summary>
        static string[] Customer(string name) => new[] { "tap Select Customer", "wait", $"type SearchBox {name}", "tap Search", "wait", "tap gridCustomers 0", "wait" };

        /// <summary>
        /// Opens the "..." menu and picks the named option.
        /// </summary>
        static string[] Option(string option) => new[] { "tap ...", $"answer {option}", "wait" };

        /// <summary>The sale recorded under the receipt number the output shows.</summary>
        JsonObject Recorded(string output) => Data.Find("Transactions", "Ref", Regex.Match(output, @"(?:Receipt \(#|Reference Number: )(\d+)").Groups[1].Value);

        /// <summary>
        /// OfType skips any entry of the line array that is not a JSON object.
        /// </summary>
        static JsonObject[] Lines(JsonObject sale) => sale["Lines"].AsArray().OfType<JsonObject>().ToArray();

        #region [ Ring up a sale ]

        [Fact]
        public void RingUpASaleAndTenderCash()
        {
            using var app = Sale();
            // Scanning EXL110 twice adds to one line with quantity 2 rather than a second line.
            Scan(app, "EXL110", "EXL110");
            // The sale's shared list, which the other sale pages read, holds the priced line.
            Assert.Single(ZendaDex.Core.IOC.Services.PointOfSale.POSItems);
            app.Run("tap Scan", "wait", "scan CR1025", "wait", "tap View Cart", "wait");
            var page = app.Show();
            Assert.Contains("0: 1 | CR1025 | Vandoren Clarinet Reeds (box of 10) | ¤31.99", page);
            Assert.Contains("1: 2 | EXL110 | D'Addario EXL110 Electric Guitar Strings 10-46 | ¤15.98", page);
            Assert.Contains("Subtotal: ¤47.97", page);
            // Subtotal 31.99 + 2 × 7.99 = 47.97; the total 52.89 adds 4.92 of tax.
            Assert.Contains("Total: ¤52.89", page);

            app.Run("tap Tender", "wait");
            // An admin's tender page offers no Suspend, while the clerk tests below suspend from
            // the same page.
            Assert.DoesNotContain("Suspend", app.Show());
            var sale = Recorded(app.Run("tap Cash", "wait"));
            Assert.Equal(("INV", "Cash", 52.89m), (sale.Str("Type"), sale.Str("Tender"), sale.Num("Paid")));
            Assert.Equal(new[] { ("CR1025", 1m), ("EXL110", 2m) }, Lines(sale).Select(l => (l.Str("Sku"), l.Num("Qty"))).OrderBy(l => l.Item1));

            // Print Receipt lists the workstations to send to; the two waits give that list time
            // to appear.
            Assert.Contains("Select a workstation: NW Front Counter | NW Back Office", app.Run("answer Print Receipt", "wait", "wait"));
            Assert.Contains("Receipt sent.", app.Run("answer NW Back Office", "wait"));
            // The print job for this sale records the chosen workstation by its id.
            Assert.Equal("12", Data.List("PrintJobs").Last(j => j.Str("Ref") == sale.Str("Ref")).Str("Workstation"));
            app.Run("answer", "wait");
            // After the receipt is dismissed the point of sale is reset to an empty cash sale.
            page = app.Show();
            Assert.Contains("Cash Sale", page);
            Assert.Contains("Subtotal: ¤0.00", page);
        }

        [Fact]
        public void TheReceiptOfASaleShowsItsLinesAndTotal()
        {
            using var app = Sale();
            Scan(app, "CR1025");
            var sale = Recorded(app.Run("tap Tender", "wait", "tap Cash", "wait"));
            app.Run("answer View Receipt", "wait");
            var receipt = app.Show();
            // The PDF receipt begins with the store name, the location and the invoice number of
            // the sale just recorded.
            Assert.Contains("[Pdf 1 page(s)]\n    HARMONY MUSIC\n    North West (NW)\n    INVOICE " + sale.Str("Ref"), receipt);
            // The receipt line truncates long descriptions to fit its column, so only the start of
            // the name appears.
            Assert.Contains("1 x Vandoren Clarinet Reeds (box o 31.99", receipt);
            // 31.99 plus 3.28 of tax gives 35.27, both as total and as paid.
            Assert.Matches(@"\n +Total +35\.27\n +Paid +35\.27\n", receipt);
        }

        [Fact]
        public void PickASerialAndTheItemOfSeveralMatches()
        {
            using var app = Sale();
            // This barcode offers a serial choice; answering with nothing closes it without adding
            // a line.
            Assert.Contains("Choose serial", Scan(app, "086792955210") + app.Run("wait", "answer", "wait"));
            // Takes the first serial offered for YCL255, adds it, then checks the same serial
            // can't be scanned a second time.
            var serial = Regex.Match(Scan(app, "YCL255") + app.Run("wait"), @"Choose serial: (\w+)").Groups[1].Value;
            app.Run($"answer {serial}", "wait");
            Assert.Contains("This serial number is already scanned", Scan(app, serial));
            app.Run("answer");

            // K7001 is a serial held by two items, so the App asks which item to add.
            Assert.Contains("Choose the item to add: Selmer AS400 Alto Saxophone (AS400BK) SRL | Bach TR300H2 Student Trumpet (TR300H2) SRL", Scan(app, "K7001"));
            app.Run("answer Bach TR300H2 Student Trumpet (TR300H2) SRL", "wait");
            var page = app.Show();
            Assert.Contains("0: 1 | TR300H2 | Bach TR300H2 Student Trumpet", page);
            Assert.Contains("1: 1 | YCL255 | Yamaha YCL-255 Student Clarinet", page);
        }

        [Theory]
        [InlineData("NOSUCH1", "[alert] Not Found: The scanned item is not in the inventory.")]
        [InlineData("VL80-12", "[alert] Alert!: No available serials.")]
        public void ScanChecks(string code, string alert)
        {
            using var app = Sale();
            // Neither an unknown code nor an item with no free serial adds a line, so the subtotal
            // stays at zero.
            Assert.Contains(alert, Scan(app, code));
            Assert.Contains("Subtotal: ¤0.00", app.Show());
        }

        #endregion

        #region [ Edit or delete a line ]

        [Fact]
        public void EditALine()
        {
            using var app = Sale();
            Scan(app, "EXL110");
            // Quantity 3 at 7.99 is 23.97; turning off auto pricing allows the discount of 2,
            // giving 21.97.
            app.Run("tap pointOfSaleItems 0", "wait", "tap Update Quantity", "answer 3", "wait", "toggle autoPriceSwitch", "tap Update Discount", "answer 2", "wait");
            Assert.Contains("Total: ¤21.97", app.Show());
            // Save confirms and the list then shows the edited quantity and line total.
            Assert.Contains("Item has been saved.", app.Run("tap Save", "wait"));
            app.Run("answer", "wait");
            var page = app.Show();
            Assert.Contains("0: 3 | EXL110 | D'Addario EXL110 Electric Guitar Strings 10-46 | ¤21.97", page);
            Assert.Contains("Subtotal: ¤21.97", page);
        }

        [Fact]
        public void EditANewItemsLine()
        {
            using var app = Sale();
            // Order mode is what lets an unknown code be added as a new item.
            app.Run(Option("Change Mode"));
            app.Run("pick modesPicker Order", "tap Done", "wait");
            Scan(app, "SALE-NEW-2");
            // A new item takes its description from the picked subcategory and the price typed;
            // quantity 2 at 50 gives 100.00.
            app.Run("answer Yes", "wait", "pick categoryPicker Repair Labor", "wait", "pick subCategoryPicker Cleaning", "type priceVal 50", "tap Save", "wait");
            Assert.Contains("Item has been saved.", app.Run("tap pointOfSaleItems 0", "wait", "tap Update Quantity", "answer 2", "wait", "tap Save", "wait"));
            app.Run("answer", "wait");
            Assert.Contains("0: 2 | SALE-NEW-2 | Cleaning | ¤100.00", app.Show());
        }

        /// <summary>
        /// With quantity 3 the changed price 11.75 gives 35.25; the second case passes two waits in
        /// place of the quantity steps, so quantity stays 1 and the line is 11.75.
        /// </summary>
        [Theory]
        [InlineData("tap Update Quantity", "answer 3", "¤35.25")]
        [InlineData("wait", "wait", "¤11.75")]
        public void AChangedPriceStaysWithItsLineAndIsRecorded(string tap, string answer, string line)
        {
            using var app = Sale();
            Scan(app, "EE1CL");
            app.Run("tap pointOfSaleItems 0", "wait", tap, answer, "wait", "toggle autoPriceSwitch", "tap Change Price", "answer 11.75", "tap Save", "wait", "answer", "wait");
            // Scanning another item afterwards checks that the changed price is not reset when the
            // list is rebuilt.
            Scan(app, "CR103");
            var page = app.Show();
            Assert.Contains("| EE1CL | Essential Elements Book 1 - Clarinet | " + line, page);
            var sale = Recorded(app.Run("tap Tender", "wait", "tap Cash", "wait"));
            // The total the page showed must be what the cash sale records as Paid.
            Assert.Equal(Regex.Match(page, @"\bTotal: ¤([\d.]+)").Groups[1].Value, sale.Num("Paid").ToString("0.00"));
        }

        /// <summary>
        /// A discount of 50 is more than EXL110's 7.99 and is refused; a quantity of 0 or 1.5 leads
        /// to the delete question, and answering Yes empties the sale.
        /// </summary>
        [Theory]
        [InlineData("tap Update Discount", "answer 50", "Discount is more than the total item price or empty.", "back", "0: 1 | EXL110 | D'Addario EXL110 Electric Guitar Strings 10-46 | ¤7.99")]
        [InlineData("tap Update Quantity", "answer 0", "Are you sure you want to delete this item?", "wait", "Subtotal: ¤0.00")]
        [InlineData("tap Update Quantity", "answer 1.5", "Are you sure you want to delete this item?", "wait", "Subtotal: ¤0.00")]
        public void RefuseADiscountOrDeleteALine(string tap, string answer, string alert, string leave, string after)
        {
            using var app = Sale();
            Scan(app, "EXL110");
            app.Run("tap pointOfSaleItems 0", "wait", "toggle autoPriceSwitch");
            Assert.Contains(alert, app.Run(tap, answer, "wait"));
            // The "answer Yes" also dismisses the discount alert in the first case before going
            // back.
            app.Run("answer Yes", "wait", leave, "wait");
            Assert.Contains(after, app.Show());
        }

        /// <summary>
        /// The App accepts these edits locally, and the server refuses them on save: PB307 can't be
        /// discounted and EE1CL can't be priced below 10.00; after going back the line shows its
        /// first price.
        /// </summary>
        [Theory]
        [InlineData("PB307", "tap Update Discount", "answer 5", "PB307 cannot be discounted.", "0: 1 | PB307 | Protec Clarinet PRO PAC Case | ¤89.99")]
        [InlineData("EE1CL", "tap Change Price", "answer 5", "The price of EE1CL cannot be below 10.00.", "0: 1 | EE1CL | Essential Elements Book 1 - Clarinet | ¤12.99")]
        public void TheServerRefusesALine(string code, string tap, string answer, string refusal, string line)
        {
            using var app = Sale();
            Scan(app, code);
            app.Run("tap pointOfSaleItems 0", "wait", "toggle autoPriceSwitch", tap, answer, "wait");
            var output = app.Run("tap Save", "wait");
            Assert.Contains($"[alert] Alert!: {refusal}", output);
            Assert.DoesNotContain("Item has been saved.", output);
            app.Run("answer", "wait", "back", "wait");
            Assert.Contains(line, app.Show());
        }

        /// <summary>
        /// A refused save also drops the quantity change made in the same edit, leaving one EE1CL
        /// at 12.99.
        /// </summary>
        [Fact]
        public void ARefusedSaveKeepsTheLinesQuantity()
        {
            using var app = Sale();
            Scan(app, "EE1CL");
            app.Run("tap pointOfSaleItems 0", "wait", "tap Update Quantity", "answer 3", "wait", "toggle autoPriceSwitch", "tap Change Price", "answer 5", "wait");
            Assert.Contains("The price of EE1CL cannot be below 10.00.", app.Run("tap Save", "wait"));
            app.Run("answer", "wait", "back", "wait");
            var page = app.Show();
            Assert.Contains("0: 1 | EE1CL | Essential Elements Book 1 - Clarinet | ¤12.99", page);
            Assert.Contains("Subtotal: ¤12.99", page);
        }

        #endregion

        #region [ Sale options ]

        /// <summary>
        /// A 10% blanket discount on 7.99 + 31.99 = 39.98 gives 35.98, and tax is 3.69; the line
        /// count shows the discount did not add lines.
        /// </summary>
        [Fact]
        public void BlanketDiscountAndChangeOfTax()
        {
            using var app = Sale();
            Scan(app, "EXL110", "CR1025");
            app.Run(Option("Discounts"));
            app.Run("pick discModePicker Blanket Percent", "type Discount 10", "tap Done", "wait");
            var page = app.Show();
            Assert.Contains("Subtotal: ¤35.98", page);
            Assert.Contains("Tax: ¤3.69", page);
            Assert.Equal(2, ZendaDex.Core.IOC.Services.PointOfSale.POSItems.Count);

            app.Run(Option("Change Location/Tax Authority"));
            // Moving to Downtown and Tax Exempt zeroes the tax, and the recorded sale stores
            // location "2" and tax id "3" with Paid equal to the discounted subtotal.
            app.Run("pick locationsPicker Downtown", "pick taxAuthorityPicker Tax Exempt", "tap Done", "wait");
            page = app.Show();
            Assert.Contains("Location: Downtown", page);
            Assert.Contains("Tax Authority: Tax Exempt", page);
            Assert.Contains("Tax: ¤0.00", page);

            var sale = Recorded(app.Run("tap Tender", "wait", "tap Cash", "wait"));
            Assert.Equal(("2", "3", 35.98m), (sale.Str("Loc"), sale.Str("TaxId"), sale.Num("Paid")));
        }

        /// <summary>
        /// Rows here hold CR103, EE1CL and PB307 as the asserted lines show; after a 10% blanket
        /// discount PB307 keeps its full price, while EE1CL becomes 11.69 and CR103 becomes 28.79.
        /// With PB307 doubled: 179.98 + 11.69 + 28.79 = 220.46; with EE1CL deleted: 89.99 + 28.79 =
        /// 118.78.
        /// </summary>
        [Theory]
        [InlineData(2, new[] { "tap Update Quantity", "answer 2", "wait", "tap Save" }, "0: 2 | PB307 | Protec Clarinet PRO PAC Case | ¤179.98", "Subtotal: ¤220.46")]
        [InlineData(1, new[] { "tap Delete", "answer Yes" }, "1: 1 | PB307 | Protec Clarinet PRO PAC Case | ¤89.99", "Subtotal: ¤118.78")]
        public void BlanketDiscountAfterALineIsEditedOrDeleted(int row, string[] edit, string line, string subtotal)
        {
            using var app = Sale();
            Scan(app, "PB307", "EE1CL", "CR103");
            app.Run($"tap pointOfSaleItems {row}", "wait");
            app.Run(edit);
            // Closes the save confirmation in the edit case.
            app.Run("wait", "answer", "wait");
            app.Run(Option("Discounts"));
            // The blanket discount must apply without error after the line list has been changed
            // by an edit or delete.
            Assert.DoesNotContain("[error]", app.Run("pick discModePicker Blanket Percent", "type Discount 10", "tap Done", "wait"));
            var page = app.Show();
            Assert.Contains(line, page);
            Assert.Contains("| CR103 | Vandoren Clarinet Reeds (box of 10) | ¤28.79", page);
            Assert.Contains(subtotal, page);
        }

        /// <summary>
        /// Builds an order for account 1006 with the first PO on file, invoice notes and a new
        /// item, then takes a deposit of 10; the recorded sale keeps all of these with Tender
        /// "DEPOSIT" and Paid 10.
        /// </summary>
        [Fact]
        public void FinalizeAnOrderWithANewItemPoAndNotes()
        {
            using var app = Sale();
            app.Run(Customer("Lincoln"));
            app.Run(Option("Change Mode"));
            app.Run("pick modesPicker Order", "tap Done", "wait");
            app.Run(Option("Enter PO#"));
            app.Run("tap customerPOList 0", "wait");
            app.Run(Option("Enter Invoice Notes"));
            app.Run("type NamedEditor Deliver to the band room", "tap Submit", "wait");

            Assert.Contains("Item not found. Do you want to add as new item?", Scan(app, "SALE-NEW-1"));
            app.Run("answer Yes", "wait", "pick categoryPicker Repair Labor", "wait", "pick subCategoryPicker Cleaning", "type priceVal 50", "tap Save", "wait");
            var page = app.Show();
            Assert.Contains("Point Of Sale (Order)", page);
            Assert.Contains("0: 1 | SALE-NEW-1 | Cleaning | ¤50.00", page);
            app.Run(Option("Change Location/Tax Authority"));
            // Changing the tax authority must not raise an alert while the order holds a new item.
            Assert.DoesNotContain("[alert]", app.Run("pick taxAuthorityPicker Tax Exempt", "tap Done", "wait"));

            app.Run("tap Deposit", "answer 10", "wait");
            var sale = Recorded(app.Run("tap Tender", "wait"));
            Assert.Equal(("ORD", "1006", "LMS-2627-014", "Deliver to the band room"), (sale.Str("Type"), sale.Str("Acct"), sale.Str("PONumber"), sale.Str("Notes")));
            Assert.Equal(("DEPOSIT", 10m), (sale.Str("Tender"), sale.Num("Paid")));
            Assert.Equal(("SALE-NEW-1", "Cleaning", 50m), (Lines(sale)[0].Str("Barcode"), Lines(sale)[0].Str("Desc"), Lines(sale)[0].Num("Price")));

            app.Run("answer View Receipt", "wait");
            Assert.Contains("PdfView", app.Show());
            // Leaving the receipt clears the order, its new item and its customer.
            app.Run("back", "wait");
            page = app.Show();
            Assert.Contains("page PointOfSaleMainView \"Point Of Sale\"", page);
            Assert.Contains("Subtotal: ¤0.00", page);
            Assert.DoesNotContain("SALE-NEW-1", page);

            // A second order with no PO is finalized without payment; PONumber may be absent,
            // which the ?? "" turns into an empty string for the comparison.
            app.Run(Customer("Brooks"));
            app.Run(Option("Change Mode"));
            app.Run("pick modesPicker Order", "tap Done", "wait");
            Scan(app, "CR1025");
            sale = Recorded(app.Run("tap Finalize", "wait"));
            Assert.Equal(("1005", "", 0m), (sale.Str("Acct"), sale.Str("PONumber") ?? "", sale.Num("Paid")));
        }

        /// <summary>
        /// Choosing Order mode with a line already on the sale asks first; answering No keeps the
        /// cash sale and its line, so no Deposit button shows and the tender is not recorded as an
        /// order.
        /// </summary>
        [Fact]
        public void AModeChangeAnsweredNoKeepsTheSale()
        {
            using var app = Sale();
            Scan(app, "CR103");
            app.Run(Option("Change Mode"));
            app.Run("pick modesPicker Order", "tap Done", "wait", "answer No", "wait", "back", "wait");
            var page = app.Show();
            Assert.Contains("page PointOfSaleMainView \"Point Of Sale\"", page);
            Assert.DoesNotContain("Deposit", page);
            Assert.Contains("0: 1 | CR103 |", page);
            var sale = Recorded(app.Run("tap Tender", "wait", "tap Cash", "wait"));
            Assert.NotEqual("ORD", sale.Str("Type"));
        }

        /// <summary>
        /// Each of these modes finalizes with nothing paid and records its own type code along with
        /// the customer and the scanned line.
        /// </summary>
        [Theory]
        [InlineData("Proposal", "PRP")]
        [InlineData("Approval", "APR")]
        [InlineData("Loaner", "LNR")]
        public void FinalizeWithoutPayment(string mode, string type)
        {
            using var app = Sale();
            app.Run(Customer("Carter"));
            app.Run(Option("Change Mode"));
            app.Run($"pick modesPicker {mode}", "tap Done", "wait");
            Scan(app, "ACVO");
            var sale = Recorded(app.Run("tap Finalize", "wait"));
            Assert.Equal((type, "1001", 0m, "ACVO"), (sale.Str("Type"), sale.Str("Acct"), sale.Num("Paid"), Lines(sale)[0].Str("Sku")));
            app.Run("answer Cancel Print", "wait");
            var page = app.Show();
            Assert.Contains("page PointOfSaleMainView \"Point Of Sale\"", page);
            // After finalizing, the sale returns to cash with no customer, and scanning still
            // offers a serial choice as on a fresh sale.
            Assert.Contains("Cash Sale\n  [Button Select Customer]", page);
            Assert.Contains("Choose serial", Scan(app, "YCL255") + app.Run("wait"));
        }

        /// <summary>
        /// Each case runs its script and expects one refusal: tendering an empty sale, a PO without
        /// a customer, finalizing an order with no customer, and tendering more EXL110 than is on
        /// hand.
        /// </summary>
        [Theory]
        [InlineData(new[] { "tap Tender" }, "You have no scanned items to tender.")]
        [InlineData(new[] { "tap ...", "answer Enter PO#" }, "Must have a customer selected")]
        [InlineData(new[] { "tap ...", "answer Change Mode", "wait", "pick modesPicker Order", "tap Done", "wait", "type scannedItemTxt EXL110", "wait", "tap Finalize" },
            "You're currently making an order for Cash Sale.")]
        [InlineData(new[] { "type scannedItemTxt EXL110", "wait", "tap pointOfSaleItems 0", "wait", "tap Update Quantity", "answer 999", "wait", "tap Save", "wait", "answer", "wait",
            "tap Tender", "wait", "tap Cash", "wait" }, "of EXL110 on hand at North West.")]
        public void SaleChecks(string[] commands, string alert)
        {
            using var app = Sale();
            Assert.Contains(alert, app.Run(commands));
        }

        #endregion

        #region [ Tender ]

        [Fact]
        public void TenderAKeyedCardAndEmailTheReceipt()
        {
            using var app = Sale();
            Scan(app, "EE1CL");
            app.Run("tap Tender", "wait", "tap Credit Card (Keyed)", "wait");
            // The recorded tender names the card by its last four digits.
            var sale = Recorded(app.Run("type CardNumber 4111111111111111", "type ExpirationMonth 12", "type ExpirationYear 39", "type Cvv 123", "tap Submit", "wait"));
            Assert.Equal(("INV", "EE1CL"), (sale.Str("Type"), Lines(sale)[0].Str("Sku")));
            Assert.Contains("ending 1111", sale.Str("Tender"));

            // The email path first asks for a workstation, then the address, before the receipt is
            // sent.
            app.Run("answer Email Receipt from AIM", "wait", "wait", "answer NW Front Counter", "wait");
            Assert.Contains("Receipt sent.", app.Run("answer buyer@mail.example", "wait"));
        }

        /// <summary>
        /// Keyed card, the first card on file, and the second card on file followed by cash after
        /// its refusal each record tax id "3" and the exempt total of 31.99.
        /// </summary>
        [Theory]
        [InlineData("tap Credit Card (Keyed)", "wait", "type CardNumber 4111111111111111", "type ExpirationMonth 12", "type ExpirationYear 39", "type Cvv 123", "tap Submit", "wait")]
        [InlineData("tap Credit Card (On File)", "wait", "tap TokenList 0", "wait")]
        [InlineData("tap Credit Card (On File)", "wait", "tap TokenList 1", "wait", "answer", "wait", "tap Cash", "wait")]
        public void EachTenderRecordsTheSalesTaxAuthority(params string[] tender)
        {
            using var app = Sale();
            app.Run(Customer("Carter"));
            Scan(app, "CR103");
            app.Run(Option("Change Location/Tax Authority"));
            app.Run("pick taxAuthorityPicker Tax Exempt", "tap Done", "wait");
            Assert.Contains("Total: ¤31.99", app.Show());
            app.Run("tap Tender", "wait");
            var sale = Recorded(app.Run(tender));
            Assert.Equal(("3", 31.99m), (sale.Str("TaxId"), sale.Num("Paid")));
        }

        [Fact]
        public void ChargeToAnAccount()
        {
            using var app = Sale();
            app.Run(Customer("Lincoln"));
            Scan(app, "EE1CL");
            app.Run("tap Tender", "wait");
            // Charging to the account records the customer and nothing paid.
            var sale = Recorded(app.Run("tap Charge", "wait"));
            Assert.Equal(("1006", 0m), (sale.Str("Acct"), sale.Num("Paid")));
            Assert.Equal("EE1CL", Lines(sale)[0].Str("Sku"));
        }

        [Fact]
        public void ClerkSuspendsASale()
        {
            // The clerk's tender page offers Suspend, and the suspended sale records type "SUS"
            // and the clerk as employee.
            using var app = Sale("clerk", "Clerk#2024");
            Scan(app, "EE1CL");
            app.Run("tap Tender", "wait");
            var sale = Recorded(app.Run("tap Suspend", "wait"));
            Assert.Equal(("SUS", "clerk"), (sale.Str("Type"), sale.Str("Employee")));
        }

        /// <summary>
        /// Card 0 on file is accepted and prints a receipt; card 1 is expired, and after the alert
        /// the tender page is still open, so cash completes the same sale.
        /// </summary>
        [Theory]
        [InlineData(0, "[action sheet] Receipt (#")]
        [InlineData(1, "The card used has expired.")]
        public void PayByCardOnFile(int card, string shown)
        {
            using var app = Sale();
            app.Run(Customer("Carter"));
            Scan(app, "ACVO");
            app.Run("tap Tender", "wait", "tap Credit Card (On File)", "wait");
            Assert.Contains(shown, app.Run($"tap TokenList {card}", "wait"));
            if (card == 1)
            {
                app.Run("answer", "wait");
                Assert.Contains("PointOfSaleTenderView", app.Show());
                // The cash path here prints a reference number rather than a receipt action sheet,
                // so the number is read with its own pattern.
                var sale = Data.Find("Transactions", "Ref", Regex.Match(app.Run("tap Cash", "wait", "wait"), @"Reference Number: (\d+)").Groups[1].Value);
                Assert.Equal(("Cash", "1001", "ACVO"), (sale.Str("Tender"), sale.Str("Acct"), Lines(sale)[0].Str("Sku")));
                app.Run("answer", "wait");
                var page = app.Show();
                Assert.Contains("page PointOfSaleMainView \"Point Of Sale\"", page);
                Assert.DoesNotContain("| ACVO |", page);
            }
        }

        /// <summary>
        /// Leaving the receipt view after cash or a suspend returns to an empty cash sale, and
        /// exactly one transaction is added in either case.
        /// </summary>
        [Theory]
        [InlineData("admin", "Admin#2024", "Cash")]
        [InlineData("clerk", "Clerk#2024", "Suspend")]
        public void LeavingTheReceiptReturnsToAnEmptySale(string user, string password, string tender)
        {
            using var app = Sale(user, password);
            app.Run(Customer("Lindqvist"));
            Scan(app, "ACVO");
            var sales = Data.List("Transactions").Count();
            app.Run("tap Tender", "wait", $"tap {tender}", "wait", "answer View Receipt", "wait", "back", "wait");
            var page = app.Show();
            Assert.Contains("page PointOfSaleMainView \"Point Of Sale\"", page);
            Assert.Contains("Cash Sale\n  [Button Select Customer]", page);
            Assert.DoesNotContain("| ACVO |", page);
            Assert.Equal(sales + 1, Data.List("Transactions").Count());
        }

        [Fact]
        public void NoListeningWorkstation()
        {
            // Collects only the listening workstations at location "1", so the finally block turns
            // back on just those.
            var stations = Data.List("Workstations").Where(w => w.Str("LocationId") == "1" && w.Flag("IsListening")).ToList();
            try
            {
                stations.ForEach(w => w["IsListening"] = false);
                using var app = Sale();
                Scan(app, "EE1CL");
                app.Run("tap Tender", "wait", "tap Cash", "wait");
                // With no listening workstation the print request fails with this message.
                Assert.Contains("Mobile Event Listener not running on any workstation.", app.Run("answer Print Receipt", "wait", "wait"));
                // Dismissing it brings back the receipt action sheet so another choice can be
                // made.
                Assert.Contains("[action sheet] Receipt (#", app.Run("answer", "wait"));
            }
            finally
            {
                stations.ForEach(w => w["IsListening"] = true);
            }
        }

        #endregion
    }
}
