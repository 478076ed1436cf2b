/*
 * Drives contact cases end to end through the App. Each test gets a fresh admin session already on
 * a customer's cases via Cases, scripts taps, typing and picks, then checks the page text from
 * Show and the records the store server holds. The Store is read and seeded directly through the
 * server's service container. Every test class in the collection shares that one server, so cases
 * added here stay for later tests. Save presses Save, dismisses the confirmation and takes the
 * reference number out of the alert text with a regex; it yields an empty string if the text holds
 * none.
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
    /// Contact management from customer history's "Go" picker: finding, showing, editing and
    /// adding cases, the notes page, the comment catalog and photo attachments, through the real
    /// App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class ContactTests
    {
        /// <summary>
        /// The one server the collection starts: the App under test talks to it, and Data reads the
        /// same state.
        /// </summary>
        readonly StoreServerFixture store;

        public ContactTests(StoreServerFixture store) => this.store = store;

        Store Data => store.Server.Services.GetRequiredService<Store>();

        JsonObject Case(string reference) => Data.Find("ContactRecords", "Ref", reference);

        /// <summary>Signs in as admin and opens the cases of the customer found by name.</summary>
        AppSession Cases(string customer)
        {
            // Each call makes a new session with its own temporary data folder; the caller owns it
            // and disposes it.
            var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // Taps the first search row, so the name must bring up that customer first.
            app.Run("tap Customer History", "wait", $"type SearchBox {customer}", "tap Search", "wait", "tap gridCustomers 0", "wait");
            // The quotes keep a two-word option together as one argument.
            app.Run("pick GoActionPicker \"Contact Management\"", "tap Go", "wait");
            return app;
        }

        /// <summary>Saves the new case page; returns the case's reference.</summary>
        static string Save(AppSession app) =>
            Regex.Match(app.Run("tap Save", "wait", "answer", "wait"), @"Reference #: (\d+)").Groups[1].Value;

        [Fact]
        public void ClosedCasesShowOnlyWhenIncludedAndFilterByRefAndKeyword()
        {
            using var app = Cases("Li Wei");
            Assert.Contains("No cases found.", app.Show());

            // answer dismisses the empty-list alert. The closed case appears only once
            // includeClosed is on and the keyword matches its note.
            app.Run("answer", "tap includeClosed", "type keywordEntry payoff", "tap Search", "wait");
            var page = app.Show();
            Assert.Contains("Li Wei (1003)", page);
            Assert.Contains("0: 9003 | 10/05/2026 | admin | Li Wei | True | Resolved | 10/05/2026 | Rental question | Asked about early purchase of RC10031.", page);

            // Typing nothing clears the keyword, so only the reference filters. That reference
            // gives no case for this customer, even with closed cases included.
            Assert.Contains("[alert] Warning!: No cases found.", app.Run("type keywordEntry ", "type refEntry 9001", "tap Search", "wait"));
        }

        [Fact]
        public void EditedCaseIsSavedAndShownAgain()
        {
            // NextId supplies the Ref, so the seeded case gets a reference of its own among the
            // shared ContactRecords.
            var reference = Data.NextId("ContactRecords", "Ref", 9001).ToString();
            Data.Array("ContactRecords").Add(new JsonObject
            {
                ["Ref"] = reference, ["Date"] = "2026-11-02T09:00:00", ["Contact"] = "Emma Carter", ["Acct"] = 1001, ["ActionId"] = 1,
                ["ActionDate"] = "2026-11-03T09:00:00", ["TopicId"] = 3, ["LanId"] = "clerk", ["Note1"] = "Asked for a statement."
            });
            using var app = Cases("Emma Carter");
            app.Run($"type refEntry {reference}", "tap Search", "wait", "tap gridCasesList 0", "wait");
            // ActionId 1 and TopicId 3 of the seeded record show as these names.
            Assert.Contains("Action:\n  Called customer\n  Topic:\n  Billing", app.Show());

            // The App replaces F4$ in typed notes with a two-word stamp followed by the signed-in
            // user, as the Matches below expects.
            app.Run("tap editButton", "wait", "pick topicPicker \"Lesson inquiry\"", "pick actionPicker \"Customer visit\"", "type Notes1 Statement handed over F4$", "toggle closedSwitch");
            app.Run("tap Update", "wait", "wait");
            var page = app.Show();
            Assert.Contains("ShowContactManagementView", page);
            Assert.Contains("Action:\n  Customer visit\n  Topic:\n  Lesson inquiry", page);
            Assert.Matches(@"Notes 1:\n  Statement handed over \S+ \S+ admin\n", page);

            var saved = Case(reference);
            // The picked topic is stored as id 4, and LanId changes from the seeded clerk to the
            // user who made the edit.
            Assert.Equal(4, (int)saved.Num("TopicId"));
            Assert.True(saved.Flag("Closed"));
            Assert.Equal("admin", saved.Str("LanId"));
        }

        [Fact]
        public void NewCaseWithAPhotoIsAddedForTheCustomer()
        {
            using var app = Cases("Emma Carter");
            // contactTxt overrides the contact name, while Acct still comes from the customer
            // whose cases were opened.
            app.Run("tap newButton", "wait", "pick topicPicker Billing", "pick actionPicker \"Left voicemail\"", "type contactTxt Emma");
            // The attachment prompt is answered with the file name the photo is saved under.
            app.Run("tap \"Add Attachment\"", "wait", "answer statement-photo", "wait");
            Assert.Contains("File Name: statement-photo", app.Show());

            var saved = Case(Save(app));
            Assert.Contains("ContactManagementView", app.Show());
            Assert.Equal(1001, (int)saved.Num("Acct"));
            Assert.Equal("Emma", saved.Str("Contact"));
            Assert.Equal(2, (int)saved.Num("ActionId"));
            // ActionDate defaults to the day of entry; only the date part is compared, so the
            // clock time doesn't matter.
            Assert.Equal(System.DateTime.Today, saved.Date("ActionDate").Date);
            var photo = saved["Attachments"].AsArray().Single().AsObject();
            Assert.Equal("statement-photo", photo.Str("FileName"));
            Assert.True(photo.Flag("IsImage"));
        }

        [Fact]
        public void NotesTakeATimestampACatalogCommentAndTheNotesPage()
        {
            using var app = Cases("Emma Carter");
            // F6$ in a note opens the comment catalog instead of staying as text.
            app.Run("tap newButton", "wait", "type notes2 Result: F6$", "wait");
            Assert.Contains("CommentCatalogView", app.Show());
            // Row 1 of the catalog replaces F6$ with its comment. Then the Notes 1 page is opened,
            // stamped with F4$ and saved back into notes1.
            app.Run("tap List 1", "wait", "tap \"Notes 1\"", "wait", "type notesZoom Called F4$", "tap Save", "wait");

            var page = app.Show();
            Assert.Contains("[Editor notes2|Notes 2] = Result: Gave the customer a payoff quote for the rental contract.", page);
            Assert.Matches(@"\[Editor notes1\|Notes 1\] = Called \S+ \S+ admin - ", page);
        }

        [Fact]
        public void TheNotesPageOpensWithTheCasesNoteAndItsSaveKeepsTheEdit()
        {
            using var app = Cases("Emma Carter");
            app.Run("tap newButton", "wait", "pick actionPicker \"Sent email\"", "type notes1 Mailed the quote", "tap \"Notes 1\"", "wait");
            Assert.Contains("[Editor notesZoom|Notes] = Mailed the quote", app.Show());

            app.Run("type notesZoom Mailed the quote F4$", "tap Save", "wait");
            // The saved Note1 starts with the zoom page's edit, so that page's Save replaced the
            // note rather than adding to it.
            Assert.Matches(@"^Mailed the quote \S+ \S+ admin - ", Case(Save(app)).Str("Note1"));
        }

        [Fact]
        public void ACaseNeedsAnActionAndOnEditingATopic()
        {
            using var app = Cases("Emma Carter");
            // The action check alerts at once, without a wait.
            Assert.Contains("[alert] Alert!: Select an action.", app.Run("tap newButton", "wait", "tap Save"));

            app.Run("answer", "pick actionPicker \"Sent email\"");
            var reference = Save(app);
            // A case saved without a topic has no TopicId at all; JsonObject's indexer gives null
            // for a missing key.
            Assert.Null(Case(reference)["TopicId"]);
            app.Run($"type refEntry {reference}", "tap Search", "wait", "tap gridCasesList 0", "wait", "tap editButton", "wait");
            // The same case that saved without a topic can't be updated without one.
            Assert.Contains("[alert] Alert!: Select a topic.", app.Run("tap Update", "wait"));
        }
    }
}
