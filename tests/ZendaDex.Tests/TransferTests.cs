/*
 * Drives the stock movement screens: sending between stores and receiving, transfer requests, scan
 * for import, and transfer out to a vendor. It then checks the Transfers, TransfersOut, Imports
 * and Inventory records that the server stores. Send and Request share one shape: open the screen,
 * pick both stores, type each code with a wait, confirm, dismiss the result, and take the new
 * reference from the success text with Ref. Qty reads a SKU's quantity at a location before and
 * after a step, so assertions compare differences rather than absolute stock in the shared store.
 * Transfer then looks that record up by its reference.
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
    /// Stock sent between stores and received, transfer requests made and fulfilled, scan for
    /// import and stock sent out to a vendor, through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class TransferTests
    {
        readonly StoreServerFixture store;

        public TransferTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolved on each access, so reads after a step see what the server has just stored.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>What a store (1 North West, 2 Downtown, 3 Tacoma) holds of a SKU.</summary>
        decimal Qty(string sku, int loc) => Data.List("Inventory")
            .SelectMany(i => i["Variants"].AsArray().OfType<JsonObject>()).First(v => v.Str("Sku") == sku)["Locs"].AsArray()
            .OfType<JsonObject>().Where(l => l.Str("Loc") == loc.ToString()).Sum(l => l.Num("Qty"));

        /// <summary>
        /// Looks a transfer up by its Ref field; requests are looked up the same way.
        /// </summary>
        JsonObject Transfer(string reference) => Data.Find("Transfers", "Ref", reference);

        /// <summary>
        /// OfType skips any array entry that is not an object.
        /// </summary>
        static JsonObject[] Lines(JsonObject transfer) => transfer["Lines"].AsArray().OfType<JsonObject>().ToArray();

        /// <summary>
        /// Returns the first capture group, or an empty string when the pattern does not match,
        /// because a failed Match has empty groups.
        /// </summary>
        static string Ref(string output, string pattern) => Regex.Match(output, pattern).Groups[1].Value;

        AppSession Admin(params string[] commands)
        {
            var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run(commands);
            return app;
        }

        /// <summary>
        /// Scans("f", ["A", "B"]) gives "type f A", "wait", "type f B", "wait", so each code is
        /// typed and allowed to settle.
        /// </summary>
        static string[] Scans(string field, string[] codes) => codes.SelectMany(c => new[] { $"type {field} {c}", "wait" }).ToArray();

        /// <summary>Sends the codes from one store to another; returns the transfer's RefNumber.</summary>
        static string Send(AppSession app, string from, string to, params string[] codes)
        {
            // Both stores are picked before the scan screen opens.
            app.Run("tap Transfer Store To Store", "wait", $"pick transferFromPicker {from}", $"pick transferToPicker {to}", "tap Scan Items to Transfer", "wait");
            app.Run(Scans("scannedItemTxt", codes));
            // Yes confirms the send; the blank answer dismisses the success alert after its text
            // is already in the returned output.
            var sent = app.Run("tap transferRequestBtn", "answer Yes", "wait", "answer", "wait");
            // "Successful: Transfer 700123 sent." gives "700123".
            return Ref(sent, @"Successful: Transfer (\d+) sent\.");
        }

        /// <summary>Asks one store for the codes on behalf of another; returns the request's RefNumber.</summary>
        static string Request(AppSession app, string from, string to, params string[] codes)
        {
            // Done confirms the two stores before scanning.
            app.Run("tap Transfer Request", "wait", $"pick locationFromPicker {from}", $"pick locationToPicker {to}", "tap Done", "wait");
            app.Run(Scans("scannedItemTxt", codes));
            var sent = app.Run("tap transferRequestBtn", "answer Yes", "wait", "answer", "wait");
            // The request message has its own wording, so it needs its own pattern.
            return Ref(sent, @"Successful: Transfer request (\d+) sent\.");
        }

        #region [ Store to store ]

        [Fact]
        public void SendStockToAnotherStore()
        {
            using var app = Admin();
            // Stock at North West is read before sending, so the drop of 2 is checked against it.
            var reeds = Qty("CR1025", 1);
            // Two scans of CR1025 should merge into one line with QtyOut 2.
            var reference = Send(app, "North West", "Downtown", "CR1025", "CR1025", "EE1CL");

            var transfer = Transfer(reference);
            // A sent transfer stays Open until it is received, yet the stock leaves the sender as
            // soon as it is sent.
            Assert.Equal("Open", transfer.Str("Status"));
            // From and To are stored as location ids in text form.
            Assert.Equal(("1", "2"), (transfer.Str("From"), transfer.Str("To")));
            Assert.Equal(2, Lines(transfer).Single(l => l.Str("Sku") == "CR1025").Num("QtyOut"));
            Assert.Equal(reeds - 2, Qty("CR1025", 1));
            Assert.Contains("TransferStoreToStoreView", app.Show());
        }

        [Fact]
        public void ReceiveTheTransferSentFromAnotherStore()
        {
            using var app = Admin();
            var strings = Qty("EXL110", 1);
            // The send goes from Downtown to North West, so the same admin can then receive it at
            // North West.
            var reference = Send(app, "Downtown", "North West", "EXL110", "EXL110");

            app.Run("tap Receive Store Transfers", "wait");
            Assert.Contains(reference + " | ", app.Show());
            app.Run($"tap {reference}", "wait");
            // Before scanning, the line lists 2 sent and 0 received.
            Assert.Contains("0: 2 | 0 | EXL110", app.Show());
            app.Run(Scans("scannedItemTxt", new[] { "EXL110", "EXL110" }));
            // Both units are scanned and Receive is confirmed; the transfer becomes Received and
            // North West gains 2.
            Assert.Contains("Scanned item/s received successfully.", app.Run("tap Receive", "answer Yes", "wait"));

            Assert.Equal("Received", Transfer(reference).Str("Status"));
            Assert.Equal(strings + 2, Qty("EXL110", 1));
        }

        [Theory]
        [InlineData("North West", "Cannot transfer items of the same To (North West) and From (North West) locations.")]
        [InlineData("Downtown", "You have no scanned items to transfer.")]
        public void SendChecksTheStoresAndTheList(string to, string message)
        {
            // The first row keeps the default From store, North West, and picks it again as To;
            // the second row scans nothing.
            using var app = Admin("tap Transfer Store To Store", "wait", $"pick transferToPicker {to}");
            Assert.Contains(message, app.Run("tap Scan Items to Transfer", "wait", "tap transferRequestBtn"));
        }

        [Fact]
        public void ClearingAScannedListAsksFirst()
        {
            using var app = Admin("tap Transfer Store To Store", "wait", "pick transferToPicker Downtown", "tap Scan Items to Transfer", "wait",
                "type scannedItemTxt CR1025", "wait");
            // Clear states how many units are scanned and asks first; No keeps the list.
            Assert.Contains("Are you sure to cancel 1 item quantity scanned?", app.Run("tap clearBtn"));
            app.Run("answer No");
            Assert.Contains("TransferStoreToStoreListView", app.Show());
        }

        [Fact]
        public void ASerialAtAnotherStoreComesBackAsAnErrorAndNothingMoves()
        {
            // The second serial sits at Downtown, not at the sending store, so the server refuses
            // the whole send.
            using var app = Admin("tap Transfer Store To Store", "wait", "pick transferToPicker Tacoma", "tap Scan Items to Transfer", "wait",
                "type scannedItemTxt CR1025", "wait", "type scannedItemTxt EV4401", "wait");
            var transfers = Data.List("Transfers").Count();
            app.Run("tap transferRequestBtn", "answer Yes", "wait");
            var page = app.Show();
            Assert.Contains("TransferStoreToStoreErrorItemsView", page);
            Assert.Contains("Serial EV4401 is at Downtown, not North West.", page);
            // An unchanged transfer count proves nothing was saved, not even the valid CR1025
            // line.
            Assert.Equal(transfers, Data.List("Transfers").Count());
        }

        [Fact]
        public void ReceivingMoreThanWasSentAddsAnOvershipmentLine()
        {
            using var app = Admin();
            var reference = Send(app, "Downtown", "North West", "EE1CL");
            app.Run("tap Receive Store Transfers", "wait", $"tap {reference}", "wait", "type scannedItemTxt EE1CL", "wait", "tap scannedItems 0", "wait");
            // Receiving 3 against 1 sent keeps 1 on the original line and moves the excess 2 (3 −
            // 1) onto a new overshipment line.
            Assert.Contains("A new item is added with the excess quantity transfer tagged as an overshipment.", app.Run("tap Update", "answer 3", "wait"));
            app.Run("answer", "tap Save", "wait");
            // The new line reads 0 sent and 2 received.
            Assert.Contains("0: 0 | 2 | EE1CL", app.Show());
            // A SKU that is not on the transfer asks to be added; No leaves it out.
            Assert.Contains("Item not on this store to store transfer. Do you wish to add it?", app.Run("type scannedItemTxt ACVO", "wait"));
            app.Run("answer No", "tap Receive", "answer Yes", "wait");

            var lines = Lines(Transfer(reference));
            // One plain line received 1 and one OverShip line received 2.
            Assert.Equal(1, lines.Single(l => !l.Flag("OverShip")).Num("QtyIn"));
            Assert.Equal(2, lines.Single(l => l.Flag("OverShip")).Num("QtyIn"));
        }

        [Fact]
        public void AReceiveTheServerRefusesShowsItsErrorItems()
        {
            // 700001 is an open transfer already present in the data.
            using var app = Admin("tap Receive Store Transfers", "wait", "tap 700001", "wait");
            // The second scan of the same serial is caught in the app before anything reaches the
            // server.
            Assert.Contains("Serial already scanned.", app.Run("type scannedItemTxt EV4409", "wait", "type scannedItemTxt EV4409", "wait"));
            // The sold serial passes the app but the server refuses the receive, so the transfer
            // stays Open.
            app.Run("answer", "type scannedItemTxt MX24031602", "wait", "tap Receive", "answer Yes", "wait");
            var page = app.Show();
            Assert.Contains("ReceiveStoreTransferErrorItemsView", page);
            Assert.Contains("Serial MX24031602 is sold.", page);
            Assert.Equal("Open", Transfer("700001").Str("Status"));
        }

        #endregion

        #region [ Transfer requests ]

        [Fact]
        public void RequestStockFromAnotherStore()
        {
            using var app = Admin();
            // Downtown is asked for stock on behalf of North West, so the request is stored with
            // From "2" and To "1".
            var reference = Request(app, "Downtown", "North West", "EXL110", "EXL110", "ACVO");

            var request = Transfer(reference);
            Assert.Equal("Request", request.Str("Status"));
            Assert.Equal(("2", "1"), (request.Str("From"), request.Str("To")));
            // Two scans of EXL110 merge into QtyOut 2 on the request as well.
            Assert.Equal(2, Lines(request).Single(l => l.Str("Sku") == "EXL110").Num("QtyOut"));
        }

        [Fact]
        public void ViewAndFulfilARequest()
        {
            using var app = Admin();
            var reference = Request(app, "North West", "Tacoma", "PB307");
            // Stock is read after the request, so it is the filling transfer that must lower it by
            // 1.
            var cases = Qty("PB307", 1);

            app.Run("tap View Transfer Request", "wait");
            // With no request selected, the button only raises an alert.
            Assert.Contains("Please select a transfer request.", app.Run("tap Transfer Request"));
            app.Run("answer", $"tap {reference}", "wait");
            Assert.Contains("0: 1 | PB307 | Protec Clarinet PRO PAC Case", app.Show());
            // The selected request's lines are loaded into a transfer from North West to Tacoma.
            app.Run("tap Transfer Request", "wait");
            Assert.Contains("0: 1 | PB307", app.Show());
            // This pattern has no "Successful:" prefix and matches the message wherever it
            // appears.
            var sent = Ref(app.Run("tap Transfer North West to Tacoma", "answer Yes", "wait", "answer", "wait"), @"Transfer (\d+) sent\.");

            Assert.Equal("Filled", Transfer(reference).Str("Status"));
            // The request records the transfer that filled it, and that transfer runs from
            // location 1 to location 3.
            Assert.Equal(sent, Transfer(reference).Str("FilledBy"));
            Assert.Equal(("1", "3"), (Transfer(sent).Str("From"), Transfer(sent).Str("To")));
            // The stock leaves North West once the filling transfer is sent.
            Assert.Equal(cases - 1, Qty("PB307", 1));

            // A plain transfer afterwards starts with an empty list.
            app.Run("tap Transfer Store To Store", "wait", "pick transferToPicker Downtown", "tap Scan Items to Transfer", "wait");
            // The request's items do not carry over into the next plain transfer.
            Assert.DoesNotContain("PB307", app.Show());
        }

        [Fact]
        public void RequestChecksTheStoresAndTheServersRefusal()
        {
            using var app = Admin("tap Transfer Request", "wait");
            // Done with no store picked raises an alert.
            Assert.Contains("You have not selected a store location.", app.Run("tap Done"));
            // A quantity of 0 passes the app, but the server refuses it and returns error items.
            app.Run("answer", "pick locationToPicker Downtown", "tap Done", "wait", "type scannedItemTxt EXL110", "wait",
                "tap scannedItems 0", "wait", "tap Update", "answer 0", "wait", "tap Save", "wait", "tap transferRequestBtn", "answer Yes", "wait");
            var page = app.Show();
            Assert.Contains("TransferRequestErrorItemsView", page);
            Assert.Contains("The quantity must be greater than zero.", page);
        }

        #endregion

        #region [ Scan for import ]

        [Fact]
        public void ScanItemsAndSerialsForImport()
        {
            // Two scans of CR1025 merge into quantity 2; scanning the serialized SKU YCL255 opens
            // its serial page.
            using var app = Admin("tap Scan For Import", "wait", "scan CR1025", "wait", "scan CR1025", "wait", "scan YCL255", "wait");
            Assert.Contains("Scan Serials For YCL255", app.Show());
            // The floating button opens barcode entry; after Done the item shows as SKU(serial).
            app.Run("tap FAButton", "wait", "type Barcode YC30001", "tap Ok", "wait", "tap Done", "wait");
            Assert.Contains("YCL255(YC30001)", app.Show());
            // Import is confirmed first and then asks for a description; the quotes keep the space
            // in the answer.
            Assert.Contains("Input import description", app.Run("tap Import", "answer Yes", "wait"));
            Assert.Contains("Scanned item/s imported successfully.", app.Run("answer \"Spring order\"", "wait"));

            // Last is taken as this test's batch, and the description check confirms it.
            var batch = Data.List("Imports").Last();
            Assert.Equal("Spring order", batch.Str("Description"));
            var items = batch["Items"].AsArray().OfType<JsonObject>().ToList();
            Assert.Equal(2, items.Single(i => i.Str("Sku") == "CR1025").Num("Qty"));
            // The typed serial's entry is stored with NewSerial set.
            Assert.True(items.Single(i => i.Str("Serial") == "YC30001").Flag("NewSerial"));
        }

        [Theory]
        [InlineData(false, "", "You have no scanned items to import.")]
        [InlineData(true, "scan YC10452", "Serialized items detected. Please remove serialize items to continue in Receive Inventory Mode")]
        [InlineData(true, "scan YCL255", "Serial skus detected with no serial numbers. Please remove these items to continue.")]
        public void ImportChecksTheList(bool receiveMode, string scan, string message)
        {
            using var app = Admin("tap Scan For Import", "wait");
            if (receiveMode) app.Run("toggle receiveInventorySwitch");
            app.Run(scan, "wait");
            // Serial SKUs without serials are caught once Receive Inventory Mode is off again.
            if (scan == "scan YCL255") app.Run("toggle receiveInventorySwitch");
            Assert.Contains(message, app.Run("tap Import"));
        }

        [Fact]
        public void ASerialTwiceOnAnImportComesBackAsAnError()
        {
            // The same serial is scanned twice under YCL255 and gets past the app to the server's
            // check; "Twice" is the import description.
            using var app = Admin("tap Scan For Import", "wait", "scan YCL255", "wait", "scan YC30101", "wait", "scan YC30101", "wait", "tap Done", "wait",
                "tap Import", "answer Yes", "wait", "answer Twice", "wait");
            var page = app.Show();
            Assert.Contains("ScanForImportErrorItemsView", page);
            Assert.Contains("YC30101 | Serial YC30101 is on the list twice.", page);
        }

        #endregion

        #region [ Transfer out ]

        [Fact]
        public void SendInventoryOutToAVendor()
        {
            // The vendor search text is typed into the All field, and the first result is picked.
            using var app = Admin("tap Transfer Inventory Out", "wait", "pick reasonsPicker Return to vendor", "tap Select Vendor", "wait",
                "type All dans", "tap Search", "wait", "tap VendorList 0", "wait");
            // The chosen vendor's code appears on the vendor button.
            Assert.Contains("[Button Vendor : DANSR]", app.Show());
            var reeds = Qty("CR1025", 1);
            app.Run("type rmaVal RMA-5512", "tap Scan Items to Transfer", "wait", "type scannedItemTxt CR1025", "wait", "type scannedItemTxt CR1025", "wait");
            // Confirming sends the stock out; the reference is read from the "sent out" message.
            var sent = app.Run("tap Transfer Inventory Out", "answer Yes", "wait");

            var transfer = Data.Find("TransfersOut", "Ref", Ref(sent, @"Successful: Transfer (\d+) sent out\."));
            // The vendor id, RMA and reason are stored on the transfer.
            Assert.Equal(("105", "RMA-5512", "Return to vendor"), (transfer.Str("Vendor"), transfer.Str("RMA"), transfer.Str("Reason")));
            // The two scanned units leave North West's stock.
            Assert.Equal(reeds - 2, Qty("CR1025", 1));
        }

        [Fact]
        public void TransferOutNeedsAReasonAndRefusesAnotherVendorsItems()
        {
            using var app = Admin("tap Transfer Inventory Out", "wait");
            // Scanning is blocked until a reason is picked.
            Assert.Contains("Please select a reason.", app.Run("tap Scan Items to Transfer"));
            // EXL110 belongs to another vendor, so the server returns it as an error item.
            app.Run("answer", "pick reasonsPicker Return to vendor", "tap Select Vendor", "wait", "type All dans", "tap Search", "wait", "tap VendorList 0", "wait",
                "tap Scan Items to Transfer", "wait", "type scannedItemTxt EXL110", "wait", "tap Transfer Inventory Out", "answer Yes", "wait");
            var page = app.Show();
            Assert.Contains("TransferInventoryOutErrorItemsView", page);
            Assert.Contains("EXL110 is not from DANSR.", page);
        }

        #endregion
    }
}
