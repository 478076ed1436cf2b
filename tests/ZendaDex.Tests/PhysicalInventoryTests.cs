/*
 * Drives a physical inventory count from start to finish through an AppSession, which signs in,
 * runs scripted UI commands and returns the rendered text. It then checks the SpotChecks records
 * that the server keeps in its Store. Count is the shared setup: it picks the location, empties
 * any earlier cart, expands the scanner, scans each code with a wait after it, and opens the cart.
 * Submit then confirms the count and names the batch. Each batch name gets a random suffix, so a
 * Single lookup in the shared store finds only this test's record.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// A physical inventory count at a location, changed on the item page and submitted as a spot
    /// check, through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class PhysicalInventoryTests
    {
        /// <summary>
        /// Supplied by xUnit through the "App" collection, so these tests share one server and its
        /// data with the other classes in that collection.
        /// </summary>
        readonly StoreServerFixture store;

        public PhysicalInventoryTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolved again on every access from the server's services, so a read after a UI step
        /// sees what the server has just stored.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>Signs in, opens the count at North West and the full-screen scanner, and scans the codes.</summary>
        AppSession Count(params string[] codes)
        {
            var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // The location is picked before "Clear Items" and "Yes" empty any cart left over from
            // an earlier test, so each count starts from nothing.
            app.Run("wait", "tap Physical Inventory", "wait", "pick locationsPicker North West", "tap Done", "wait", "tap ...", "answer Clear Items", "answer Yes",
                "tap expandBtn", "wait");
            // Each code becomes a scan followed by a wait; for example ("EXL110", "YC10451") gives
            // four commands, and no codes give an empty run.
            app.Run(codes.SelectMany(c => new[] { $"scan {c}", "wait" }).ToArray());
            app.Run("tap View Cart", "wait");
            return app;
        }

        /// <summary>
        /// Returns the output of the whole run so callers can match the result alert; the first Yes
        /// confirms the submit and the batch name answers the prompt that follows it.
        /// </summary>
        static string Submit(AppSession app, string batch) => app.Run("tap Submit to AIM", "answer Yes", "wait", $"answer {batch}", "wait");

        [Fact]
        public void CountStockAndSubmitASpotCheck()
        {
            // The SKU is scanned twice, which should merge into one line with quantity 2, while
            // the serial shows under its own SKU with quantity 1.
            using var app = Count("EXL110", "YC10451", "EXL110");
            var page = app.Show();
            Assert.Contains("0: 2 | EXL110 | D'Addario EXL110 Electric Guitar Strings 10-46 | A", page);
            Assert.Contains("1: 1 | YCL255 | Yamaha YCL-255 Student Clarinet | S", page);

            // Updating the line to 5 replaces the scanned 2 rather than adding to it, which would
            // give 7.
            app.Run("tap physicalInventoryItems 0", "wait", "tap Update", "answer 5", "wait", "tap Save", "wait");
            Assert.Contains("0: 5 | EXL110", app.Show());

            // Eight hex characters of a fresh GUID keep the batch name unique across runs in the
            // shared store.
            var batch = "Count" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Contains($"[alert] Spot Check: Batch {batch} was submitted with no errors.", Submit(app, batch));
            // Single throws unless exactly one spot check carries this batch, so the lookup also
            // proves that only one was stored.
            var counts = Data.List("SpotChecks").Single(s => s.Str("Batch") == batch)["Counts"].AsArray().OfType<JsonObject>().ToList();
            var strings = counts.Single(c => c.Str("Sku") == "EXL110");
            Assert.Equal(5, strings.Num("Counted"));
            // Difference is counted minus on-hand, so an on-hand of 3 gives 2; comparing with the
            // stored OnHand keeps the check true whatever stock the data starts with.
            Assert.Equal(5 - strings.Num("OnHand"), strings.Num("Difference"));
            // Serialized lines are found by Serial, not by Sku.
            Assert.Equal(1, counts.Single(c => c.Str("Serial") == "YC10451").Num("Counted"));

            // Dismissing the success alert and tapping OK leaves an emptied count, whose list is
            // followed directly by a button with no item rows.
            app.Run("answer", "tap OK", "wait");
            Assert.Contains("[List physicalInventoryItems]\n  [Button]", app.Show());
        }

        [Fact]
        public void ASerialAtAnotherStoreComesBackAsAnErrorItem()
        {
            // The serial is held at another location, so the server rejects it and the app
            // switches to its error items page.
            using var app = Count("SX88131");
            Submit(app, "Count" + Guid.NewGuid().ToString("N").Substring(0, 8));
            var page = app.Show();
            Assert.Contains("page PhysicalInventoryErrorItemsView", page);
            Assert.Contains("0: SKU: AS400 | Serial: SX88131 | Qty: 1 | Serial SX88131 is at Tacoma, not North West.", page);
        }

        [Fact]
        public void AnUnknownCodeIsCountedAsAnExceptionOnlyWhenChosen()
        {
            using var app = Count();
            // With "Do Not Add" picked, the blank answer dismisses the not-found alert and the
            // code never reaches the cart.
            app.Run("pick itemNotFoundPicker Do Not Add", "tap expandBtn", "wait", "scan ZZ-0001", "wait", "answer", "wait", "tap View Cart", "wait");
            Assert.DoesNotContain("ZZ-0001", app.Show());

            // Switching the picker to "Add As Exception" makes the same scan ask whether to count
            // the code.
            Assert.Contains("[alert] Item Not Found: Count ZZ-0001 as an exception?",
                app.Run("pick itemNotFoundPicker Add As Exception", "tap expandBtn", "wait", "scan ZZ-0001", "wait", "answer", "wait"));
            app.Run("answer Yes", "wait", "tap View Cart", "wait");
            Assert.Contains("0: 1 | ZZ-0001 | Not in inventory", app.Show());

            var batch = "Count" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Submit(app, batch);
            Assert.Contains("0: SKU: ZZ-0001 | Serial:  | Qty: 1 | Item ZZ-0001 was not found. Counted as an exception.", app.Show());
            // Single proves the submitted count holds only this one line, and that line carries
            // the Exception flag.
            Assert.True(Data.List("SpotChecks").Single(s => s.Str("Batch") == batch)["Counts"].AsArray().OfType<JsonObject>().Single().Flag("Exception"));
        }

        [Fact]
        public void ACodeMatchingSeveralItemsAsksWhichOneAndACountCanBeDeleted()
        {
            using var app = Count();
            // A code shared by two items raises an action sheet that lists both; the answer must
            // match an entry's text exactly.
            Assert.Contains("[action sheet] Choose the item to add: Selmer AS400 Alto Saxophone (AS400BK) SRL | Bach TR300H2 Student Trumpet (TR300H2) SRL",
                app.Run("tap expandBtn", "wait", "scan K7001", "wait"));
            app.Run("answer Bach TR300H2 Student Trumpet (TR300H2) SRL", "wait", "tap View Cart", "wait");
            Assert.Contains("0: 1 | TR300H2 | Bach TR300H2 Student Trumpet | S", app.Show());

            // Delete asks for confirmation; after Yes the line is gone from the cart.
            app.Run("tap physicalInventoryItems 0", "wait", "tap Delete", "answer Yes", "wait");
            Assert.DoesNotContain("TR300H2", app.Show());
        }

        [Fact]
        public void WithPromptForQtyEachScanAsksHowManyUpToThreeDigits()
        {
            using var app = Count();
            // The prompt switch is turned on before scanning, so each scan asks for a quantity.
            Assert.Contains("[prompt] Quantity: How many of EXL110?", app.Run("toggle promptForSwitch", "tap expandBtn", "wait", "scan EXL110", "wait"));
            // Entering 1234 keeps only the first three digits, so the line reads 123.
            app.Run("answer 1234", "wait", "tap View Cart", "wait", "toggle promptForSwitch");
            Assert.Contains("0: 123 | EXL110", app.Show());
        }

        /// <summary>
        /// Each row gives the codes to scan, the steps separated by '|', and the text expected: an
        /// empty cart is refused, a blank batch name keeps the item listed, and an unknown code
        /// raises its alert while scanning.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "tap Submit to AIM", "[alert] No Items: You have no scanned items to spot check.")]
        [InlineData(new[] { "EXL110" }, "tap Submit to AIM|answer Yes|wait|answer", "[List physicalInventoryItems]\n    0: 1 | EXL110")]
        [InlineData(new[] { "NOSUCH1" }, "show", "[alert] Not Found: The scanned item is not in the inventory.")]
        public void TheCountChecksItsItemsAndTheBatchName(string[] codes, string steps, string shown)
        {
            using var app = Count(codes);
            // The steps are split on '|' and a trailing show is appended, so alerts and list text
            // are matched in one output; the second row becomes five commands.
            Assert.Contains(shown, app.Run(steps.Split('|').Append("show").ToArray()));
            Assert.Contains("page PhysicalInventoryView", app.Show());
        }
    }
}
