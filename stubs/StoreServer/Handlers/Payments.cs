// Stands in for the store REST server's card and bank calls: GetCustomerTokens, GetPayPage (the
// card processor's hosted page, whose form posts to PayPageToken for a one-time card token and
// goes on to PayPageTokenDone with it in the query),
// UpdateCC and UpdateAch, as src/ViewModels/CreditCardsViewModel.cs,
// AddUpdateCardPaymentViewModel.cs, UpdateBankInfoViewModel.cs, RentInstrumentPaymentViewModel.cs
// and the point-of-sale tenders use them.
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class PaymentCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET GetCustomerTokens", GetCustomerTokens)
                 .Add("GET GetPayPage", GetPayPage)
                 .Add("POST PayPageToken", PayPageToken, open: true)
                 .Add("GET PayPageTokenDone", r => r.Args, open: true)
                 .Add("POST UpdateCC", UpdateCC)
                 .Add("POST UpdateAch", UpdateAch);
        }

        #region [ Cards on file ]

        public static IEnumerable<JsonObject> Cards(JsonObject customer)
        {
            return Stock.Objects(customer?["Cards"]);
        }

        /// <summary>
        /// The first day after the card's last month (Expiration "MM/YY").
        /// </summary>
        public static DateTime Ends(JsonObject card)
        {
            var parts = (card.Str("Expiration") ?? "").Split('/');
            return parts.Length == 2 && int.TryParse(parts[0], out var month) && int.TryParse(parts[1], out var year) && month is >= 1 and <= 12
                ? new DateTime(2000 + year % 100, month, 1).AddMonths(1) : default;
        }

        public static bool Expired(JsonObject card)
        {
            return Ends(card) <= DateTime.Now;
        }

        /// <summary>
        /// The customer a card call is for: the signed-on customer, or Acct for staff.
        /// </summary>
        private static JsonObject CardHolder(Request r)
        {
            if (r.Employee.Str("UserName") == null)
            {
                return r.Employee;
            }
            var acct = r.Arg("Acct", "CustomerAcct");
            return acct == null ? null : r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound");
        }

        /// <summary>
        /// The cards on file of the customer, active ones only (GetInactiveCards adds the others),
        /// without expired ones unless GetExpiredCards. Staff with no Acct get none.
        /// </summary>
        private static JsonObject GetCustomerTokens(Request r)
        {
            var customer = CardHolder(r);
            var cards = Cards(customer).Where(c => (r.Flag("GetInactiveCards", false) || c.Flag("Active", true)) && (r.Flag("GetExpiredCards", false) || !Expired(c)));
            return new JsonObject
            {
                ["CustomerTokens"] = cards.Select(c => (JsonNode)new JsonObject
                {
                    ["TokenStr"] = new string('*', 12) + c.Str("Token")?[^4..], ["CardType"] = c.Str("CardType"), ["LastFour"] = c.Str("LastFour"),
                    ["Expiration"] = c.Str("Expiration"), ["ReasonOnFile"] = c.Str("Reason"), ["TokenPk"] = c["TokenPk"]?.DeepClone()
                }).ToJsonArray()
            };
        }

        /// <summary>
        /// Puts the card of a used token on the customer's file, in place of the card with TokenPk
        /// when one is named; answers the card kept.
        /// </summary>
        public static JsonObject SaveCard(JsonObject customer, JsonObject token, string tokenPk, string reason = null)
        {
            var cards = customer["Cards"] as JsonArray ?? (JsonArray)(customer["Cards"] = new JsonArray());
            var card = Cards(customer).FirstOrDefault(c => tokenPk != null && c.Str("TokenPk") == tokenPk);
            if (card == null)
            {
                card = new JsonObject { ["TokenPk"] = Cards(customer).Select(c => (long)c.Num("TokenPk")).DefaultIfEmpty((long)customer.Num("Acct") * 10).Max() + 1 };
                cards.Add(card);
            }
            card["Token"] = token.Str("Token");
            card["CardType"] = token.Str("CardType");
            card["LastFour"] = token.Str("LastFour");
            card["Expiration"] = token.Str("Expiration");
            card["Reason"] = reason ?? card.Str("Reason") ?? "Card on file";
            card["Active"] = true;
            return card;
        }

        #endregion

        #region [ Card page and tokens ]

        /// <summary>
        /// The card page: a form of card number, expiry and CVV (and "save card" when
        /// AllowSaveCard) posting to PayPageToken under BaseUrl.
        /// </summary>
        private static JsonObject GetPayPage(Request r)
        {
            return PayPage(r, r.Flag("AllowSaveCard", false));
        }

        public static JsonObject PayPage(Request r, bool allowSave)
        {
            var id = Guid.NewGuid().ToString("N");
            r.Store.Array("PayPages").Add(new JsonObject { ["Id"] = id, ["AllowSave"] = allowSave, ["Created"] = DateTime.Now.Iso() });
            var baseUrl = $"http://{r.Header("Host") ?? "127.0.0.1"}/api/";
            var save = allowSave ? "<label><input type=\"checkbox\" name=\"SaveCard\" value=\"true\"/> Save card</label>" : "";
            var html = "<html><body><h3>Card Payment</h3>"
                + $"<form id=\"payForm\" method=\"post\" action=\"{baseUrl}PayPageToken\"><input type=\"hidden\" name=\"PageId\" value=\"{id}\"/>"
                + "<label>Card Number <input type=\"text\" name=\"CardNumber\" placeholder=\"Card Number\"/></label>"
                + "<label>Exp. Month <input type=\"text\" name=\"ExpirationMonth\" placeholder=\"MM\"/></label>"
                + "<label>Exp. Year <input type=\"text\" name=\"ExpirationYear\" placeholder=\"YY\"/></label>"
                + "<label>CVV <input type=\"text\" name=\"Cvv\" placeholder=\"CVV\"/></label>"
                + $"{save}<button type=\"submit\" name=\"Submit\">Submit</button></form></body></html>";
            return new JsonObject { ["PageHtml"] = html, ["BaseUrl"] = baseUrl };
        }

        private static string CardType(string number)
        {
            return number[0] switch
            {
                '4' => "Visa",
                '5' or '2' => "Mastercard",
                '3' when number.StartsWith("34") || number.StartsWith("37") => "Amex",
                '6' => "Discover",
                _ => null
            };
        }

        private static bool Luhn(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
            {
                var d = digits[digits.Length - 1 - i] - '0';
                sum += i % 2 == 1 ? (d * 2 > 9 ? d * 2 - 9 : d * 2) : d;
            }
            return sum % 10 == 0;
        }

        /// <summary>
        /// What the card page's form posts (PageId, CardNumber, ExpirationMonth, ExpirationYear,
        /// Cvv, SaveCard): a valid, unexpired card gets a one-time Token with CardType,
        /// MaskedNumber (its last four digits), ExpirationMonth/Year and CardExpiration (MM/YY);
        /// otherwise ErrorMessage says why.
        /// </summary>
        private static JsonObject PayPageToken(Request r)
        {
            var page = r.Store.Find("PayPages", "Id", r.Arg("PageId"));
            var number = new string((r.Arg("CardNumber") ?? "").Where(char.IsDigit).ToArray());
            int.TryParse(r.Arg("ExpirationMonth"), out var month);
            int.TryParse(r.Arg("ExpirationYear"), out var year);
            year %= 100;
            var cvv = r.Arg("Cvv") ?? "";
            var error = page == null ? "This card page has expired. Please start again."
                : number.Length < 13 || number.Length > 19 || !Luhn(number) || CardType(number) == null ? "The card number is not valid."
                : month is < 1 or > 12 || new DateTime(2000 + year, month, 1).AddMonths(1) <= DateTime.Now ? "The card has expired or the expiration date is not valid."
                : !cvv.All(char.IsDigit) || cvv.Length is < 3 or > 4 ? "The CVV is not valid." : null;
            if (error != null)
            {
                throw Request.Fail(error, "CardDeclined", new JsonObject { ["ErrorMessage"] = error, ["Token"] = null });
            }

            var token = new JsonObject
            {
                ["Token"] = "tok_" + Guid.NewGuid().ToString("N")[..20], ["CardType"] = CardType(number), ["LastFour"] = number[^4..],
                ["Expiration"] = $"{month:00}/{year:00}", ["SaveCard"] = page.Flag("AllowSave") && r.Flag("SaveCard", false), ["Used"] = false, ["Created"] = DateTime.Now.Iso()
            };
            r.Store.Array("CardTokens").Add(token);
            r.Store.Array("PayPages").Remove(page);
            return new JsonObject
            {
                ["Token"] = token.Str("Token"), ["CardType"] = token.Str("CardType"), ["MaskedNumber"] = token.Str("LastFour"),
                ["ExpirationMonth"] = month.ToString("00"), ["ExpirationYear"] = year.ToString("00"), ["CardExpiration"] = token.Str("Expiration"),
                ["SaveCard"] = token.Flag("SaveCard"), ["ErrorMessage"] = null
            };
        }

        /// <summary>
        /// Spends a card token from the card page (null when it is unknown or spent).
        /// </summary>
        public static JsonObject UseToken(Store store, string token)
        {
            var found = store.Find("CardTokens", "Token", token);
            if (found == null || found.Flag("Used"))
            {
                return null;
            }
            found["Used"] = true;
            return found;
        }

        /// <summary>
        /// With WebRef: pays an online rental's first payment by the CardToken and puts the card on
        /// the renter's file; Topic is the finished contract. Otherwise adds (TokenPk -1 or none)
        /// or replaces (TokenPk) a card on the customer's file.
        /// </summary>
        private static JsonObject UpdateCC(Request r)
        {
            var webRef = r.Arg("WebRef");
            var token = UseToken(r.Store, r.Arg("CardToken"));
            if (webRef != null)
            {
                var contract = r.Store.Find("OnlineContracts", "WebRef", webRef) ?? throw Request.Fail($"Rental {webRef} was not found.", "ContractNotFound");
                if (contract.Str("Status") != "Temp")
                {
                    throw Request.Fail($"Rental {webRef} is already paid.", "AlreadyPaid");
                }
                if (token == null)
                {
                    throw Request.Fail("The card was not accepted. Please enter it again.", "CardDeclined");
                }
                return new JsonObject { ["Topic"] = RentalCalls.Pay(r, contract, token) };
            }

            var customer = CardHolder(r) ?? throw Request.Fail("Please login as a customer.", "NotCustomer");
            if (token == null)
            {
                throw Request.Fail("The card was not accepted. Please enter it again.", "CardDeclined");
            }
            var tokenPk = r.Arg("TokenPk");
            if (tokenPk != null && tokenPk != "-1" && Cards(customer).All(c => c.Str("TokenPk") != tokenPk))
            {
                throw Request.Fail($"Card {tokenPk} is not on file.", "CardNotFound");
            }
            var card = SaveCard(customer, token, tokenPk == "-1" ? null : tokenPk);
            return new JsonObject { ["Topic"] = $"{card.Str("CardType")} ending {card.Str("LastFour")} saved." };
        }

        #endregion

        #region [ Bank account ]

        private static bool RoutingValid(string routing)
        {
            if (routing.Length != 9 || !routing.All(char.IsDigit))
            {
                return false;
            }
            var d = routing.Select(c => c - '0').ToArray();
            return (3 * (d[0] + d[3] + d[6]) + 7 * (d[1] + d[4] + d[7]) + d[2] + d[5] + d[8]) % 10 == 0;
        }

        /// <summary>
        /// The bank account (Routing, BankNumber, Type checking or savings) the customer pays by;
        /// the routing number passes the ABA check.
        /// </summary>
        private static JsonObject UpdateAch(Request r)
        {
            var customer = CardHolder(r) ?? throw Request.Fail("Please login as a customer.", "NotCustomer");
            var routing = r.Arg("Routing")?.Trim() ?? "";
            var account = r.Arg("BankNumber")?.Trim() ?? "";
            var type = (r.Arg("Type") ?? "").Trim().ToUpperInvariant();
            if (!RoutingValid(routing))
            {
                throw Request.Fail("The routing number is not valid.", "BadRouting");
            }
            if (account.Length is < 4 or > 17 || !account.All(char.IsDigit))
            {
                throw Request.Fail("The account number must be 4 to 17 digits.", "BadAccount");
            }
            var kind = type.StartsWith("C") ? "Checking" : type.StartsWith("S") ? "Savings" : throw Request.Fail("Please choose checking or savings.", "BadAccountType");
            customer["Ach"] = new JsonObject { ["Routing"] = routing, ["LastFour"] = account[^4..], ["Type"] = kind, ["Updated"] = DateTime.Now.Iso() };
            return null;
        }

        #endregion
    }
}
