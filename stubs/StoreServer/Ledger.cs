// Stands in for the store system's sums behind receipts, customer history and rental contracts:
// sale totals (price x quantity less discounts plus the tax of the sale's tax authority, its
// location's by default) and a contract's amounts due and payoff on a given day.
using System.Text.Json.Nodes;

namespace StoreServer
{
    public static class Ledger
    {
        #region [ Sales ]

        /// <summary>
        /// The sums of one transaction (invoice, order, short-term rental or service ticket).
        /// </summary>
        public sealed record Totals(decimal Sub, decimal Rate, decimal Tax, decimal Total, decimal Paid, decimal Balance);

        public static readonly Dictionary<string, string> TypeNames = new Dictionary<string, string>
        {
            ["INV"] = "Invoice", ["ORD"] = "Order", ["STR"] = "Short Term Rental", ["SVC"] = "Service Ticket", ["RNT"] = "Rental Contract",
            ["PRP"] = "Proposal", ["APR"] = "Approval", ["LNR"] = "Loaner", ["SUS"] = "Suspended Sale", ["LRT"] = "Loaner Return"
        };

        public static decimal LineAmount(JsonNode line)
        {
            return Math.Round(line.Num("Qty") * line.Num("Price") - line.Num("Discount"), 2);
        }

        public static Totals Sum(Store store, JsonObject tx)
        {
            var lines = tx["Lines"] as JsonArray ?? new JsonArray();
            var sub = lines.Sum(LineAmount);
            var rate = Authority(store, tx).Num("Rate");
            var tax = Math.Round(sub * rate, 2, MidpointRounding.AwayFromZero);
            var deposits = (tx["Deposits"] as JsonArray ?? new JsonArray()).Sum(d => d.Num("Amount"));
            var paid = tx.Num("Paid") + deposits;
            return new Totals(sub, rate, tax, sub + tax, paid, sub + tax - paid);
        }

        /// <summary>
        /// The tax authority of a transaction: the one it was taxed by, else its location's.
        /// </summary>
        public static JsonObject Authority(Store store, JsonObject tx)
        {
            return store.Find("TaxAuthorities", "Id", tx.Str("TaxId") ?? store.Find("Locations", "Id", tx.Str("Loc")).Str("TaxAuthorityId"));
        }

        /// <summary>
        /// A line's text: its own description, else the description of its SKU in stock.
        /// </summary>
        public static string LineText(Store store, JsonNode line)
        {
            var sku = line.Str("Sku");
            var item = store.List("Inventory").FirstOrDefault(i => (i["Variants"] as JsonArray)?.Any(v => v.Str("Sku").Same(sku)) == true);
            return line.Str("Desc") ?? (sku == null ? "" : sku + " " + item?.Str("Description")).Trim();
        }

        /// <summary>
        /// Invoices are late after 30 days unpaid, short-term rentals once due and not returned,
        /// finished service tickets when unpaid.
        /// </summary>
        public static bool IsLate(JsonObject tx, Totals sums, DateTime today)
        {
            return tx.Str("Type") switch
            {
                "INV" => sums.Balance > 0 && tx.Date("Date") < today.AddDays(-30),
                "STR" => tx.Str("Returned") == null && tx.Date("Due") < today,
                "SVC" => sums.Balance > 0 && tx.Str("Status") == "Completed",
                _ => false
            };
        }

        #endregion

        #region [ Contracts ]

        /// <summary>
        /// A rental contract on a day: each payment is (rent + maintenance) plus the location's
        /// tax, due monthly from the start for the term; payoff is the price less the rent credit
        /// (PayoffPct of the rent paid, 100% by default) plus tax.
        /// </summary>
        public sealed record Figures(decimal Rate, decimal Monthly, int MonthsDue, decimal DueTotal, decimal Paid, decimal AmountDue,
            int NextNumber, DateTime NextDate, decimal NextAmount, int PaymentsLate, int PaymentsAhead, decimal Credit, decimal PayoffTax,
            decimal Payoff, decimal Balance, DateTime LastPaidDate, decimal LastPaid, bool Returned);

        public static Figures Figure(Store store, JsonObject contract, DateTime day)
        {
            var rate = store.TaxRate(store.Find("Locations", "Id", contract.Str("Loc")));
            var rent = contract.Num("Payment");
            var maint = contract.Num("Maintenance");
            var monthly = Math.Round((rent + maint) * (1 + rate), 2, MidpointRounding.AwayFromZero);
            var term = (int)contract.Num("Term");
            var start = contract.Date("Start");
            var returned = contract.Str("Returned") != null;
            var asOf = returned && contract.Date("Returned") < day ? contract.Date("Returned") : day;

            var months = (asOf.Year - start.Year) * 12 + asOf.Month - start.Month - (asOf.Day < start.Day ? 1 : 0) + 1;
            var monthsDue = Math.Clamp(months, 0, term);
            var payments = (contract["Payments"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            var paid = payments.Sum(p => p.Num("Amount"));
            var dueTotal = monthsDue * monthly;
            var amountDue = returned ? 0 : Math.Max(0, dueTotal - paid);
            var covered = monthly > 0 ? (int)Math.Floor(paid / monthly) : term;
            var done = returned || covered >= term;
            var credit = Math.Round(paid / (1 + rate) * (rent + maint > 0 ? rent / (rent + maint) : 0) * (contract["PayoffPct"] == null ? 1 : contract.Num("PayoffPct")), 2);
            var payoff = done ? 0 : Math.Max(0, contract.Num("Price") - credit);
            var payoffTax = Math.Round(payoff * rate, 2, MidpointRounding.AwayFromZero);
            var last = payments.OrderBy(p => p.Date("Date")).LastOrDefault();
            return new Figures(rate, monthly, monthsDue, dueTotal, paid, amountDue,
                done ? 0 : covered + 1, done ? default : start.AddMonths(covered), done ? 0 : monthly * (covered + 1) - paid,
                returned ? 0 : Math.Max(0, monthsDue - covered), Math.Max(0, covered - monthsDue), credit, payoffTax, payoff + payoffTax,
                returned ? 0 : Math.Max(0, term * monthly - paid), last?.Date("Date") ?? default, last?.Num("Amount") ?? 0, returned);
        }

        #endregion
    }
}
