using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Stock search, item detail and images, item history, edit item and the remote scanner,
    /// through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class InventoryTests
    {
        readonly StoreServerFixture store;

        public InventoryTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolves the server's Store from its service container on each access, so assertions
        /// read the server's data after the app's calls have changed it.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Flattens every inventory item's Variants array and takes the variant with this SKU;
        /// First throws when none matches, which fails the test.
        /// </summary>
        System.Text.Json.Nodes.JsonObject Sku(string sku) => Data.List("Inventory")
            .SelectMany(i => i["Variants"].AsArray().OfType<System.Text.Json.Nodes.JsonObject>()).First(v => v.Str("Sku") == sku);

        /// <summary>
        /// The variant's stock entry whose Loc is "1"; the edit tests read what Update saved from
        /// here.
        /// </summary>
        System.Text.Json.Nodes.JsonObject AtNorthWest(string sku) => Sku(sku)["Locs"].AsArray().OfType<System.Text.Json.Nodes.JsonObject>().First(l => l.Str("Loc") == "1");

        /// <summary>
        /// Counts image records attached to one record: Of names the kind of record and Pk its key,
        /// compared as text, so 1005 matches "1005".
        /// </summary>
        int ImagesOf(string of, long pk) => Data.List("Images").Count(i => i.Str("Of") == of && i.Str("Pk") == pk.ToString());

        /// <summary>
        /// Starts a fresh AppSession with new device storage pointed at the shared server, signs
        /// in, then runs the commands in order; the caller owns the session and disposes it with
        /// using.
        /// </summary>
        AppSession Admin(params string[] commands)
        {
            var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run(commands);
            return app;
        }

        #region [ Search inventory ]

        [Fact]
        public void SearchWithFiltersOpensTheSingleHit()
        {
            // Category, subcategory and manufacturer together leave a single match, so the search
            // opens that item's detail view instead of a result list.
            using var app = Admin("tap Search Inventory", "wait", "pick catPicker Band Instruments", "wait",
                "pick subPicker Brass", "pick mfgPicker Bach", "tap Search", "wait");
            var page = app.Show();
            Assert.Contains("InventoryDetailTabView", page);
            Assert.Contains("Bach TR300H2 Student Trumpet", page);
        }

        [Fact]
        public void SearchPagesByTenAndANewKeywordSearchesAgain()
        {
            // An empty search lists every item ten to a page; row index 9 is the last row of page
            // 1, and "Page 1 of 2" shows there are more than ten.
            using var app = Admin("tap Search Inventory", "wait", "tap Search", "wait");
            var first = app.Show();
            Assert.Contains("Page 1 of 2", first);
            Assert.Contains("9: 1006 | CR1025", first);

            // Row numbers start again on the next page, and items from page 1, such as YCL255, are
            // gone.
            app.Run("tap Next Page", "wait");
            var second = app.Show();
            Assert.Contains("4: 1010 | PB307", second);
            Assert.DoesNotContain("YCL255", second);

            // A new keyword search replaces the paged list, so only clarinets remain and numbering
            // restarts at 0.
            app.Run("type Any Clarinet", "tap Search", "wait");
            var clarinets = app.Show();
            Assert.Contains("0: 1001 | YCL255", clarinets);
            Assert.DoesNotContain("Stratocaster", clarinets);
        }

        /// <summary>
        /// Each case types a value the store does not have into one search field and expects the
        /// message the page shows for it.
        /// </summary>
        [Theory]
        [InlineData("catPicker", "Drums", "Invalid Category Selected")]
        [InlineData("mfgPicker", "Gibson", "Invalid Manufacturer Selected")]
        [InlineData("refTxt", "zzz", "Item Not Found.")]
        public void SearchErrorsShow(string field, string text, string message)
        {
            using var app = Admin("tap Search Inventory", "wait", $"type {field} {text}", "tap Search", "wait");
            Assert.Contains(message, app.Show());
        }

        #endregion

        #region [ Item detail ]

        [Fact]
        public void DetailTabsShowTheItemAndASerialSearchOpensItsSerial()
        {
            // Searching by a serial number opens the detail with the Serials tab and that serial's
            // row marked with *. There is no Select button, because the search was not started
            // from point of sale.
            using var app = Admin("tap Search Inventory", "wait", "type refTxt YC10452", "tap Search", "wait");
            var serials = app.Show();
            Assert.Contains("[Tab Serials] *", serials);
            Assert.Contains("1: YC10452 | 795 | 549.99 | 0 | 390 | In Stock *", serials);
            Assert.DoesNotContain("[Button Select]", serials);

            app.Run("tap Detail");
            var detail = app.Show();
            Assert.Contains("0: North West | 795 | 599.99 |", detail);
            app.Run("tap More Info");
            Assert.Contains("Yamaha Corp. of America", app.Show());
        }

        [Fact]
        public void SelectReturnsTheItemToPointOfSale()
        {
            using var app = Admin("tap Point Of Sale", "wait", "tap ...", "wait", "answer Search Inventory", "wait",
                "type refTxt EXL110", "tap Search", "wait", "tap Select", "wait");
            var page = app.Show();
            Assert.Contains("PointOfSaleMainView", page);
            Assert.Contains("0: 1 | EXL110 | D'Addario EXL110 Electric Guitar Strings 10-46", page);
        }

        #endregion

        #region [ Item images ]

        [Fact]
        public void DetailImagesShowModelSkuAndSerialReadOnly()
        {
            // Images reached from item detail show the model, SKU and serial tabs with stored
            // images, but without the take-photo or save buttons.
            using var app = Admin("tap Search Inventory", "wait", "type refTxt YC10452", "tap Search", "wait",
                "tap Detail", "tap Images", "wait");
            var model = app.Show();
            Assert.Contains("page InventoryImagesView \"YCL255 (YC10452)\"", model);
            Assert.Contains("[Tab Serial]", model);
            Assert.Contains("[Image (stream)]", model);
            Assert.DoesNotContain("Take a Product Image", model);
            Assert.DoesNotContain("Save Images", model);
        }

        [Fact]
        public void EditItemImagesTakeAPhotoAndSaveIt()
        {
            var before = ImagesOf("SAD", 1005);
            using var app = Admin("tap Edit Inventory", "wait", "scan PSTRAT-3TS", "wait", "tap Images", "wait",
                "tap Take a Product Image", "wait", "tap Save Images", "wait");
            Assert.Contains("Images saved.", app.Show());
            Assert.Equal(before + 1, ImagesOf("SAD", 1005));

            // "answer" closes the saved alert; deleting image 0 and saving again removes one
            // record, bringing the count back.
            app.Run("answer", "tap FAButton 0", "wait", "tap Save Images", "wait");
            Assert.Equal(before, ImagesOf("SAD", 1005));
        }

        [Fact]
        public void ATappedImageIsTheOneDeleted()
        {
            // Deletes the image at position 1 of item 1002. Checking that image 504 alone remains
            // fails the test if any other image was removed.
            using var app = Admin("tap Edit Inventory", "wait", "scan AS400", "wait", "tap Images", "wait",
                "tap FAButton 1", "wait", "tap Save Images", "wait");
            Assert.Contains("Images saved.", app.Show());
            var left = Data.List("Images").Where(i => i.Str("Of") == "SAD" && i.Str("Pk") == "1002").Select(i => i.Str("Id"));
            Assert.Equal(new[] { "504" }, left);
        }

        #endregion

        #region [ Item history ]

        [Fact]
        public void HistoryListsTheItemsTransactionsAndATappedRowShowsItsDetail()
        {
            using var app = Admin("tap Search History", "wait", "type Any YCL255", "tap Search", "wait");
            var page = app.Show();
            // Other tests may add newer transactions of the item above it; find its row.
            var row = page.Split('\n').Select(l => l.Trim()).First(l => l.EndsWith(": 2026-09-02 | 1001 | Rental | 599.99"));
            // The row's index is the text before its colon, which the tap command takes.
            app.Run($"tap gridHistory {row.Split(':')[0]}", "wait");
            var popup = app.Show();
            Assert.Contains("Emma Carter", popup);
            Assert.Contains("RC10011", popup);
            // The detail's footer prints the record.
            Assert.Contains("Customer: Emma Carter (1001)", app.Run("tap Print", "wait", "show"));
            // Going back twice leaves the detail, so its customer no longer shows.
            app.Run("back", "back");
            Assert.DoesNotContain("Emma Carter", app.Show());
        }

        [Fact]
        public void HistoryLongPressShowsTheReceiptPdf()
        {
            // Holding a history row opens a PdfView instead of the popup; the document is read
            // back through the viewer to find the receipt number.
            using var app = Admin("tap Search History", "wait", "type Any YC10388", "tap Search", "wait", "hold gridHistory 0", "wait");
            var pdf = Assert.IsType<ZendaDex.Core.Views.PdfView>(app.Phone.CurrentPage);
            var viewer = Assert.IsType<Syncfusion.SfPdfViewer.XForms.SfPdfViewer>(pdf.Content);
            var text = new System.IO.StreamReader(viewer.SaveDocument()).ReadToEnd();
            Assert.Contains("RC10011", text);
        }

        #endregion

        #region [ Edit item ]

        [Fact]
        public void EditItemSavesDescriptionQuantityAndLocator()
        {
            using var app = Admin("tap Edit Inventory", "wait", "scan EE1CL", "wait",
                "type Description: Essential Elements 1 Clarinet", "type Quantity: 15", "pick Locator: BACK", "tap Update", "wait");
            Assert.Contains("Inventory Item Updated.", app.Show());
            // The item record is found by its SadPk. Quantity and locator are stored per location,
            // so they are read from the location "1" entry.
            Assert.Equal("Essential Elements 1 Clarinet", Data.List("Inventory").First(i => i.Str("SadPk") == "1009").Str("Description"));
            Assert.Equal(15m, AtNorthWest("EE1CL").Num("Qty"));
            Assert.Equal("BACK", AtNorthWest("EE1CL").Str("Locator"));
        }

        [Fact]
        public void EditItemNotFoundShows()
        {
            using var app = Admin("tap Edit Inventory", "wait", "scan NOPE99", "wait");
            Assert.Contains("Inventory Item Not Found.", app.Show());
        }

        [Fact]
        public void AutoPricePickFillsThePricesThatUpdateSaves()
        {
            // Auto Price lists pricing rules; picking row 0 fills the price fields on the edit
            // page.
            using var app = Admin("tap Edit Inventory", "wait", "scan CR103", "wait", "tap Prices", "tap Auto Price", "wait");
            Assert.Contains("0: Accessories double cost", app.Show());
            app.Run("tap row 0", "wait");
            var prices = app.Show();
            Assert.Contains("EditInventoryItemView", prices);
            // The filled Our Price is taken from the page text, because the rule computes it, and
            // must equal what Update saved.
            var our = System.Text.RegularExpressions.Regex.Match(prices, @"Our Price:\n\s*\[Entry\] = ([\d.]+)").Groups[1].Value;
            app.Run("tap Update", "wait");
            // Falls back to the variant's own OurPrice when the location entry has none.
            Assert.Equal(decimal.Parse(our), decimal.Parse(AtNorthWest("CR103").Str("OurPrice") ?? Sku("CR103").Str("OurPrice")));
        }

        [Fact]
        public void BarcodeAddedIsSavedAndLabelsPrint()
        {
            using var app = Admin("tap Edit Inventory", "wait", "scan PB307", "wait", "tap Barcodes",
                "type Barcode 777000222", "tap Add", "wait", "tap Update", "wait");
            Assert.Contains("777000222", Sku("PB307")["Barcodes"].ToJsonString());

            // "answer" dismisses the update alert; printing then asks for a printer, answered with
            // NW Front Counter.
            app.Run("answer", "tap Main", "tap Print Barcode", "wait", "answer NW Front Counter", "wait");
            Assert.Contains("Barcodes sent.", app.Show());
        }

        #endregion

        #region [ Remote scanner ]

        [Fact]
        public void ScannedAndTypedCodesGoToTheWorkstationAndTheLastTenShow()
        {
            // Scans is shared, so this test's records start at index before. Eleven are expected:
            // the typed code first, then ten scans.
            var before = Data.List("Scans").Count();
            using var app = Admin("tap Barcode Scanner", "wait", "tap Keyboard", "wait", "type Barcode 019954121112", "tap Ok", "wait");
            for (int i = 1; i <= 10; i++)
            {
                app.Run($"scan CODE{i:00}", "wait");
            }
            var page = app.Show();
            // The list shows the newest scan first and keeps only ten, so the typed code, sent
            // first, has dropped off.
            Assert.Contains("0: CODE10", page);
            Assert.Contains("9: CODE01", page);
            Assert.DoesNotContain("019954121112", page);
            Assert.Equal(before + 11, Data.List("Scans").Count());
            Assert.Equal("019954121112", Data.List("Scans").ElementAt(before).Str("Value"));
        }

        [Fact]
        public void ScannerShowsTheServersError()
        {
            // With no workstation listening the server refuses the scan. The finally block turns
            // them back on, so later tests on the shared server still find one listening.
            var stations = Data.List("Workstations").Where(w => w.Flag("IsListening")).ToList();
            stations.ForEach(w => w["IsListening"] = false);
            try
            {
                using var app = Admin("tap Barcode Scanner", "wait", "scan 12345", "wait");
                Assert.Contains("No workstation at North West is listening for scans.", app.Show());
            }
            finally
            {
                stations.ForEach(w => w["IsListening"] = true);
            }
        }

        #endregion
    }
}
