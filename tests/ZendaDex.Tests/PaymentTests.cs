/*
 * Checks a customer's saved cards and bank account through the white-label App. AsEmma signs in as
 * the customer and runs the navigation commands given after the callback; the callback then makes
 * the checks. Card fills and submits the card page, and Row finds a row's list index by its text
 * so a card can be tapped. Saved state is checked against the customer record the store server
 * keeps, with PaymentCalls.Cards listing its cards.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using StoreServer.Handlers;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// A customer's cards on file, adding or replacing a card through the card processor's page,
    /// and the bank account the customer pays by, through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class PaymentTests
    {
        readonly StoreServerFixture store;

        public PaymentTests(StoreServerFixture store) => this.store = store;

        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Looked up again on every use, so it reflects saves the App has made.
        /// </summary>
        JsonObject Emma => Data.Find("Customers", "Acct", "1001");

        /// <summary>Signs in to the white-label app as the customer Emma Carter and runs the commands.</summary>
        void AsEmma(System.Action<AppSession> run, params string[] commands) => AccountTests.AsWhiteLabel(() =>
        {
            using var app = new AppSession(store);
            // The email finds the customer's stores, and tapping one chooses where to sign in.
            app.Run("type emailEntry emma.carter@mail.example", "tap \"Find My Store\"", "wait", "tap \"Riverside Strings\"", "wait");
            app.Run("type passwordEntry Emma#2024", "tap Login", "wait");
            app.Run(commands);
            run(app);
        });

        /// <summary>Fills the card page and submits it.</summary>
        static string[] Card(string number, string month = "05", string year = "32", string cvv = "123") => new[]
        {
            $"type CardNumber {number}", $"type ExpirationMonth {month}", $"type ExpirationYear {year}", $"type Cvv {cvv}", "tap Submit", "wait", "wait"
        };

        /// <summary>The index of the list row that contains text.</summary>
        static string Row(string page, string text) => Regex.Match(page, @"(\d+): [^\n]*" + Regex.Escape(text)).Groups[1].Value;

        [Fact]
        public void CardsOnFileLeaveOutExpiredOnesUntilAsked() => AsEmma(app =>
        {
            var page = app.Show();
            Assert.Contains("CreditCardsView", page);
            Assert.Contains("Rental autopay | Visa....1111 | Expires 08/28", page);
            // An expired card is left out until the toggle asks for it.
            Assert.DoesNotContain("Mastercard....4444", page);

            app.Run("toggle \"Include Expired Cards\"", "wait");
            Assert.Contains("Card on file | Mastercard....4444 | Expired 03/26", app.Show());
        }, "tap \"Update Credit Card Info\"", "wait");

        [Fact]
        public void AddedCardIsOnFileAndATappedCardIsReplaced() => AsEmma(app =>
        {
            app.Run(Card("6011000990139424"));
            var page = app.Show();
            Assert.Contains("CreditCardsView", page);
            Assert.Contains("Discover....9424 | Expires 05/32", page);
            // Single makes sure the submit added exactly one card ending in 9424.
            var added = PaymentCalls.Cards(Emma).Single(c => c.Str("LastFour") == "9424");

            // Tapping a card's row opens the card page to replace that card.
            app.Run($"tap TokenList {Row(page, "Discover....9424")}", "wait");
            app.Run(Card("5105105105105100", "11", "33"));
            page = app.Show();
            Assert.Contains("Mastercard....5100 | Expires 11/33", page);
            Assert.DoesNotContain("9424", page);
            // The same TokenPk now ends in 5100, so the card was replaced rather than added.
            Assert.Equal("5100", PaymentCalls.Cards(Emma).Single(c => c.Str("TokenPk") == added.Str("TokenPk")).Str("LastFour"));
        }, "tap \"Update Credit Card Info\"", "wait", "tap \"Add New Credit Card\"", "wait");

        /// <summary>
        /// Bad input is reported as text on the card page, and the busy indicator must be gone.
        /// Month 13 fails the date check.
        /// </summary>
        [Theory]
        [InlineData("4111111111111112", "05", "The card number is not valid.")]
        [InlineData("4111111111111111", "13", "The card has expired or the expiration date is not valid.")]
        public void TheCardPagesErrorShowsOnThePage(string number, string month, string error) => AsEmma(app =>
        {
            app.Run(Card(number, month));
            var page = app.Show();
            Assert.Contains("AddUpdateCardPaymentView", page);
            Assert.Contains(error, page);
            Assert.DoesNotContain("[Busy]", page);
        }, "tap \"Update Credit Card Info\"", "wait", "tap \"Add New Credit Card\"", "wait");

        [Fact]
        public void StaffHaveNoCardsAndTheirNewCardIsRefused()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // Staff have no card list: an alert asks for a customer login.
            Assert.Contains("[alert] : Please login as a customer.", app.Run("tap \"Update Credit Card Info\"", "wait"));

            // The add page still opens for staff, but its submit is refused on the page.
            app.Run("answer", "tap \"Add New Credit Card\"", "wait");
            app.Run(Card("4111111111111111"));
            var page = app.Show();
            Assert.Contains("AddUpdateCardPaymentView", page);
            Assert.Contains("Please login as a customer.", page);
        }

        [Fact]
        public void BankInfoShowsTheServersMessageThenIsSaved() => AsEmma(app =>
        {
            // The server refuses the routing number typed before the callback and its message is
            // shown; the corrected number then saves.
            Assert.Contains("[alert] Error!: The routing number is not valid.", app.Run("tap Submit", "wait"));
            app.Run("answer", "type routingEntry 125000024");
            Assert.Contains("[alert] Success!: Bank Info Update Successful.", app.Run("tap Submit", "wait"));

            var ach = Emma["Ach"];
            Assert.Equal("125000024", ach.Str("Routing"));
            // Only the last four digits of the typed account number are kept, and type S is stored
            // as Savings.
            Assert.Equal("7788", ach.Str("LastFour"));
            Assert.Equal("Savings", ach.Str("Type"));
        }, "tap \"Update Bank Account Info\"", "wait", "type routingEntry 123456789", "type acctEntry 000557788", "type typeEntry S");
    }
}
