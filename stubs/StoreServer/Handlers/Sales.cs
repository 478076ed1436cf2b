// Stands in for the store REST server's point-of-sale calls: GetTaxAuthorities, GetPOSTotals,
// SubmitPOSTransaction and ListCustomerPOs (src/ViewModels/PointOfSale*ViewModel.cs,
// SelectPOViewModel.cs), web order picking (CustomerOrderFulfillment GET/POST,
// PickOrders*ViewModel.cs) and loaner returns (ReturnLoaners GET/POST, ReturnLoanerViewModel.cs).
using System.Text.Json.Nodes;
using Unit = StoreServer.Handlers.InventoryCalls.Unit;

namespace StoreServer.Handlers
{
    public static class SalesCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET GetTaxAuthorities", GetTaxAuthorities)
                 .Add("POST GetPOSTotals", GetPOSTotals)
                 .Add("POST SubmitPOSTransaction", SubmitPOSTransaction)
                 .Add("GET ListCustomerPOs", ListCustomerPOs)
                 .Add("GET CustomerOrderFulfillment", GetOrders)
                 .Add("POST CustomerOrderFulfillment", PickOrder)
                 .Add("GET ReturnLoaners", GetLoaners)
                 .Add("POST ReturnLoaners", ReturnLoaners);
        }

        #region [ Pricing ]

        /// <summary>
        /// One priced line: the unit (or the category of a non-inventory line), quantity, unit
        /// price, discount and, when refused, why.
        /// </summary>
        public sealed class Line
        {
            public JsonObject Source;
            public Unit Unit;
            public JsonObject Category;
            public decimal Qty, Each, Discount;
            public bool Discountable = true;
            public string Error;
            public decimal Gross => Math.Round(Qty * Each, 2);
            public decimal Net => Error == null ? Gross - Discount : 0;
        }

        public static decimal Round(decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The customer a sale names (Acct); a signed-on customer buys on the own account.
        /// </summary>
        private static JsonObject SaleCustomer(Request r)
        {
            var acct = r.Employee.Str("UserName") == null ? r.Employee.Str("Acct") : r.Arg("Acct", "CustomerAcct");
            if (acct == null || acct == "0")
            {
                return null;
            }
            return r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound");
        }

        /// <summary>
        /// The rate that taxes a sale: TaxId's authority, else the customer's, else the sale
        /// location's.
        /// </summary>
        private static (JsonObject Authority, decimal Rate) Tax(Request r, JsonObject customer, JsonObject location)
        {
            var id = r.Arg("TaxId", "TaxAuthorityId") ?? customer?.Str("TaxAuthorityId") ?? location.Str("TaxAuthorityId");
            var authority = r.Store.Find("TaxAuthorities", "Id", id) ?? throw Request.Fail($"Unknown tax authority {id}.", "UnknownTaxAuthority");
            return (authority, authority.Num("Rate"));
        }

        /// <summary>
        /// Prices Items at the location for the customer: an inventory line at the customer's price
        /// level (A-C by the customer default) or the sale or our price, a non-inventory line
        /// (NicsCat / NicsSub) at its sub-category's price, an exception item at its price;
        /// PriceOverride replaces the price (not below the minimum). Discount is the line's
        /// discount in dollars, unless DiscountMode spreads DiscountDetail over the discountable
        /// lines: BLANKET_PERCENT (percent off), BLANKET_AMOUNT (dollars off), BACK_INTO_TOTAL
        /// (the subtotal wanted) or BACK_INTO_TOTAL_WITH_TAX (the total wanted).
        /// </summary>
        public static List<Line> Price(Request r, JsonObject customer, JsonObject location, decimal rate)
        {
            var loc = Stock.Id(location);
            var level = r.Store.Find("CustomerDefaults", "Id", customer?.Str("DefaultId")).Str("PriceLevel");
            var lines = new List<Line>();
            foreach (var source in r.List("Items").OfType<JsonObject>())
            {
                var line = new Line { Source = source };
                lines.Add(line);
                var over = source.Str("PriceOverride") == null ? (decimal?)null : source.Num("PriceOverride");
                line.Discount = source.Num("Discount");
                if (source["ExceptionInfo"] is JsonObject exception)
                {
                    line.Qty = Stock.Quantity(source);
                    line.Each = over ?? 0;
                    line.Error = exception.Str("Barcode") == null ? "An exception item needs its barcode." : null;
                }
                else if (source.Num("NicsCat") != 0)
                {
                    line.Category = r.Store.Find("Categories", "Number", source.Str("NicsCat"));
                    var sub = Stock.Objects(line.Category?["Subs"]).FirstOrDefault(s => s.Str("Number") == (source.Str("NicsSub") ?? "1"));
                    line.Qty = Stock.Quantity(source);
                    line.Each = over ?? sub.Num("Price");
                    line.Error = line.Category == null || sub == null ? $"Category {source.Str("NicsCat")}-{source.Str("NicsSub")} does not exist." : null;
                }
                else
                {
                    line.Unit = Stock.Resolve(r.Store, source);
                    if (line.Unit == null)
                    {
                        line.Error = $"Item {source.Str("Sku") ?? source.Str("Serial") ?? source.Str("SkuPk")} was not found.";
                        continue;
                    }
                    var (sku, serial) = (line.Unit.Sku, line.Unit.Serial);
                    line.Qty = Stock.Quantity(source, line.Unit);
                    var min = InventoryCalls.Price(sku, loc, "MinPrice", serial) ?? 0;
                    var listed = (level == null ? null : InventoryCalls.Price(sku, loc, "Price" + level, serial))
                        ?? InventoryCalls.Price(sku, loc, "SalePrice", serial) ?? InventoryCalls.Price(sku, loc, "OurPrice", serial) ?? 0;
                    line.Each = over ?? listed;
                    line.Discountable = !line.Unit.Item.Flag("Locked");
                    if (over != null && over != listed && over < min)
                    {
                        line.Error = $"The price of {sku.Str("Sku")} cannot be below {min:0.00}.";
                    }
                    else if (line.Unit.Item.Flag("Locked") && over != null && over != listed)
                    {
                        line.Error = $"The price of {sku.Str("Sku")} cannot be changed.";
                    }
                }
                if (line.Error == null)
                {
                    line.Error = line.Qty <= 0 ? "The quantity must be greater than zero."
                        : line.Each < 0 ? "The price cannot be negative."
                        : line.Discount < 0 ? "The discount cannot be negative."
                        : line.Discount > line.Gross ? $"The discount {line.Discount:0.00} is more than the price {line.Gross:0.00}."
                        : line.Discount > 0 && !line.Discountable ? $"{line.Unit.Sku.Str("Sku")} cannot be discounted." : null;
                }
            }

            var mode = (r.Arg("DiscountMode") ?? "MANUAL").ToUpperInvariant();
            if (!r.Store.List("DiscountModes").Any(m => m.Str("Mode") == mode))
            {
                throw Request.Fail($"Unknown discount mode {mode}.", "UnknownDiscountMode");
            }
            var detail = r.Num("DiscountDetail") ?? 0;
            var open = lines.Where(l => l.Error == null && l.Discountable && l.Gross > 0).ToList();
            var gross = open.Sum(l => l.Gross);
            var fixedNet = lines.Where(l => l.Error == null && !open.Contains(l)).Sum(l => l.Net);
            decimal? off = mode switch
            {
                "BLANKET_PERCENT" => gross * detail / 100,
                "BLANKET_AMOUNT" => detail,
                "BACK_INTO_TOTAL" => gross + fixedNet - detail,
                "BACK_INTO_TOTAL_WITH_TAX" => gross + fixedNet - detail / (1 + rate),
                _ => null
            };
            if (off != null)
            {
                if (detail < 0 || off < 0 || off > gross)
                {
                    throw Request.Fail($"A {mode.Replace('_', ' ').ToLowerInvariant()} discount of {detail:0.00} is not possible for these items.", "BadDiscount");
                }
                var left = Round(off.Value);
                for (var i = 0; i < open.Count; i++)
                {
                    open[i].Discount = i == open.Count - 1 ? left : Round(off.Value * open[i].Gross / gross);
                    left -= open[i].Discount;
                }
            }
            return lines;
        }

        private static JsonObject Item(Line l)
        {
            var s = l.Source;
            return new JsonObject
            {
                ["PriceEach"] = l.Each, ["Discount"] = l.Error == null ? l.Discount : 0, ["Price"] = l.Net, ["Discountable"] = l.Discountable, ["ErrorMessage"] = l.Error,
                ["SkuPk"] = l.Unit?.Sku["SkuPk"]?.DeepClone() ?? s["SkuPk"]?.DeepClone(), ["SasPk"] = l.Unit?.Serial?["SasPk"]?.DeepClone() ?? s["SasPk"]?.DeepClone(),
                ["Sku"] = l.Unit?.Sku.Str("Sku") ?? s.Str("Sku"), ["Serial"] = l.Unit?.Serial.Str("Serial") ?? s.Str("Serial"),
                ["NicsCat"] = s["NicsCat"]?.DeepClone(), ["NicsSub"] = s["NicsSub"]?.DeepClone(), ["PriceOverride"] = s["PriceOverride"]?.DeepClone()
            };
        }

        private static JsonObject SaleLocation(Request r)
        {
            return Stock.Location(r, "LocId", "LocationId") ?? r.Location;
        }

        /// <summary>
        /// Each line's price, discount and net price, and the SubTotal, TaxTotal and Total of the
        /// lines that are not refused (see Price). A refused line makes it an error answer (the
        /// first refusal as its message) that still carries the totals and the lines.
        /// </summary>
        private static JsonObject GetPOSTotals(Request r)
        {
            var customer = SaleCustomer(r);
            var location = SaleLocation(r);
            var (_, rate) = Tax(r, customer, location);
            var lines = Price(r, customer, location, rate);
            var sub = lines.Sum(l => l.Net);
            var tax = Round(sub * rate);
            var totals = new JsonObject
            {
                ["SubTotal"] = sub, ["TaxTotal"] = tax, ["Total"] = sub + tax,
                ["Items"] = lines.Select(l => (JsonNode)Item(l)).ToJsonArray()
            };
            var refused = lines.FirstOrDefault(l => l.Error != null);
            if (refused != null)
            {
                throw Request.Fail(refused.Error, "ItemErrors", totals);
            }
            return totals;
        }

        #endregion

        #region [ Submit ]

        private static readonly Dictionary<string, string> Modes = new Dictionary<string, string>
        {
            ["INVOICE"] = "INV", ["ORDER"] = "ORD", ["PROPOSAL"] = "PRP", ["APPROVAL"] = "APR", ["LOANER"] = "LNR"
        };

        /// <summary>
        /// The status a serial leaves the store with, by the kind of transaction.
        /// </summary>
        private static readonly Dictionary<string, string> Leaves = new Dictionary<string, string> { ["INV"] = "Sold", ["APR"] = "On Approval", ["LNR"] = "Loaned" };

        private static JsonObject Error(string message, JsonObject source = null)
        {
            return new JsonObject { ["ErrorMessage"] = message, ["Sku"] = source.Str("Sku"), ["Serial"] = source.Str("Serial") };
        }

        /// <summary>
        /// Records a sale as priced by GetPOSTotals (all lines or none): TransactionMode INVOICE
        /// (default), ORDER, PROPOSAL, APPROVAL or LOANER; TenderType CHARGE (a customer who can
        /// charge), OTHER (payment category OtherTenderCategory) or CASH, CARD (CardToken from the card
        /// page; SaveCard keeps it), ONFILE (the customer's card TokenPk; ErrorCode 152 when it
        /// has expired), SUSPEND (kept as a suspended sale), or none (not for an invoice). An
        /// order or approval with a Deposit is paid the deposit. Invoices, approvals and loaners
        /// take their items out of the location's stock; a PONumber must be the customer's, open
        /// and large enough. Refused lines come back as ErrorItems, with the first as the error.
        /// </summary>
        private static JsonObject SubmitPOSTransaction(Request r)
        {
            var customer = SaleCustomer(r);
            var location = SaleLocation(r);
            var loc = Stock.Id(location);
            var (authority, rate) = Tax(r, customer, location);
            var modeName = (r.Arg("TransactionMode") ?? "INVOICE").ToUpperInvariant();
            var tender = r.Arg("TenderType")?.ToUpperInvariant();
            var type = tender == "SUSPEND" ? "SUS" : Modes.GetValueOrDefault(modeName) ?? throw Request.Fail($"Unknown transaction mode {modeName}.", "UnknownMode");
            var errors = new JsonArray();

            var lines = Price(r, customer, location, rate);
            if (lines.Count == 0)
            {
                errors.Add(Error("There are no items to submit."));
            }
            foreach (var l in lines.Where(l => l.Error != null))
            {
                errors.Add(Error(l.Error, l.Source));
            }
            if (Leaves.ContainsKey(type))
            {
                foreach (var group in lines.Where(l => l.Error == null && l.Unit != null).GroupBy(l => (l.Unit.Sku, l.Unit.Serial)))
                {
                    var first = group.First();
                    var shortage = group.Count() > 1 && first.Unit.Serial != null ? $"Serial {first.Unit.Serial.Str("Serial")} is on the sale twice."
                        : Stock.Shortage(r.Store, first.Unit, loc, group.Sum(l => l.Qty));
                    if (shortage != null)
                    {
                        errors.Add(Error(shortage, first.Source));
                    }
                }
            }

            var sub = lines.Sum(l => l.Net);
            var total = sub + Round(sub * rate);
            var deposit = r.Num("Deposit") ?? 0;
            var amount = (type == "ORD" || type == "APR") && deposit > 0 ? Math.Min(deposit, total) : total;
            var needsCustomer = tender == "CHARGE" || tender == "ONFILE" || type == "ORD" || type == "APR" || type == "LNR";
            string code = "ItemErrors";
            if (needsCustomer && customer == null)
            {
                errors.Add(Error("Please select a customer."));
            }
            JsonObject card = null;
            string paidBy = tender;
            switch (tender)
            {
                case null or "":
                    if (type == "INV")
                    {
                        errors.Add(Error("Please choose how the invoice is paid."));
                    }
                    amount = type == "ORD" || type == "APR" ? Math.Min(deposit, total) : 0;
                    paidBy = amount > 0 ? "DEPOSIT" : null;
                    break;
                case "SUSPEND":
                    amount = 0;
                    break;
                case "CHARGE":
                    var canCharge = customer.Flag("CanCharge", r.Store.Find("CustomerDefaults", "Id", customer?.Str("DefaultId")).Flag("CanCharge"));
                    if (customer != null && (!canCharge || customer.Flag("Hold")))
                    {
                        errors.Add(Error($"{customer.Str("Name")} cannot charge to the account{(customer.Flag("Hold") ? " (account on hold)" : "")}."));
                    }
                    amount = 0;
                    break;
                case "CASH":
                    // The older tender page (PointOfSaleTenderViewModel) pays cash without a category.
                    paidBy = "Cash";
                    break;
                case "OTHER":
                    var category = r.Store.List("Categories").FirstOrDefault(c => c.Str("Type") == "P" && c.Flag("Mobile") && c.Str("Number") == r.Arg("OtherTenderCategory"));
                    if (category == null)
                    {
                        errors.Add(Error($"Payment category {r.Arg("OtherTenderCategory")} cannot be taken here."));
                    }
                    paidBy = category.Str("Description");
                    break;
                case "CARD":
                    card = PaymentCalls.UseToken(r.Store, r.Arg("CardToken"));
                    if (card == null)
                    {
                        errors.Add(Error("The card was not accepted. Please enter it again."));
                    }
                    paidBy = card == null ? null : $"{card.Str("CardType")} ending {card.Str("LastFour")}";
                    break;
                case "ONFILE":
                    card = PaymentCalls.Cards(customer).FirstOrDefault(c => c.Str("TokenPk") == r.Arg("TokenPk"));
                    if (customer != null && card == null)
                    {
                        errors.Add(Error($"Card {r.Arg("TokenPk")} is not on file for {customer.Str("Name")}."));
                    }
                    else if (card != null && PaymentCalls.Expired(card))
                    {
                        errors.Add(Error($"The {card.Str("CardType")} ending {card.Str("LastFour")} expired {card.Str("Expiration")}."));
                        code = "152";
                    }
                    paidBy = card == null ? null : $"{card.Str("CardType")} ending {card.Str("LastFour")} on file";
                    break;
                default:
                    errors.Add(Error($"Unknown tender type {tender}."));
                    break;
            }

            var po = r.Arg("PONumber");
            if (po != null && customer != null)
            {
                var record = POs(r.Store, customer).FirstOrDefault(p => p.Str("PoNumber").Same(po));
                if (record == null)
                {
                    errors.Add(Error($"PO {po} is not on file for {customer.Str("Name")}."));
                }
                else if (record.Flag("IsExpired"))
                {
                    errors.Add(Error($"PO {po} expired on {record.Date("ExpirationDate"):MM/dd/yyyy}."));
                }
                else if (type != "PRP" && total > record.Num("AdjustedAmount"))
                {
                    errors.Add(Error($"PO {po} has {record.Num("AdjustedAmount"):0.00} left, less than {total:0.00}."));
                }
            }

            var contractRef = r.Arg("OnlineContractRef");
            var contract = contractRef == null ? null : r.Store.Find("OnlineContracts", "WebRef", contractRef);
            if (contractRef != null && contract == null)
            {
                errors.Add(Error($"Online contract {contractRef} was not found."));
            }

            if (errors.Count > 0)
            {
                // An expired card on file is told by the status code 152 alone (no error items).
                throw Request.Fail(errors[0].Str("ErrorMessage"), code, new JsonObject { ["ErrorItems"] = code == "152" ? new JsonArray() : errors });
            }

            var reference = r.Store.NextId("Transactions", "Ref", 500001).ToString();
            var tx = new JsonObject
            {
                ["Ref"] = reference, ["Type"] = type, ["Acct"] = customer?["Acct"]?.DeepClone() ?? 0, ["Date"] = DateTime.Now.Iso(), ["Loc"] = loc,
                ["TaxId"] = authority["Id"]?.DeepClone(), ["Employee"] = r.Employee.Str("UserName") ?? r.Employee.Str("Email"), ["Mode"] = modeName,
                ["Lines"] = lines.Select(l =>
                {
                    var saved = l.Unit == null ? new JsonObject() : Stock.Record(l.Unit);
                    saved["Qty"] = l.Qty;
                    saved["Price"] = l.Each;
                    saved["Discount"] = l.Discount;
                    if (l.Unit == null)
                    {
                        saved["Desc"] = l.Source.Str("Description") ?? (l.Source["ExceptionInfo"] as JsonObject).Str("Description")
                            ?? Stock.Objects(l.Category?["Subs"]).FirstOrDefault(s => s.Str("Number") == (l.Source.Str("NicsSub") ?? "1")).Str("Description");
                        saved["Barcode"] = (l.Source["ExceptionInfo"] as JsonObject).Str("Barcode");
                        saved["NicsCat"] = l.Source["NicsCat"]?.DeepClone();
                        saved["NicsSub"] = l.Source["NicsSub"]?.DeepClone();
                    }
                    return (JsonNode)saved;
                }).ToJsonArray(),
                ["Paid"] = amount, ["Tender"] = paidBy, ["PONumber"] = po, ["Notes"] = r.Arg("Notes"), ["OnlineContractRef"] = contractRef
            };
            r.Store.Array("Transactions").Add(tx);

            if (Leaves.TryGetValue(type, out var status))
            {
                foreach (var l in lines.Where(l => l.Unit != null))
                {
                    Stock.Take(l.Unit, loc, l.Qty, status, customer?["Acct"]);
                }
            }
            if (tender == "CARD" && r.Flag("SaveCard", false) && customer != null)
            {
                PaymentCalls.SaveCard(customer, card, null);
            }
            if (contract != null)
            {
                contract["InvoiceRef"] = reference;
            }
            return new JsonObject { ["RefNumber"] = reference, ["ErrorItems"] = new JsonArray() };
        }

        #endregion

        #region [ Customer POs and tax authorities ]

        private static JsonObject GetTaxAuthorities(Request r)
        {
            var list = r.Store.List("TaxAuthorities").Select(t => (JsonNode)new JsonObject { ["Id"] = t["Id"]?.DeepClone(), ["Desc"] = t.Str("Desc"), ["ShortDesc"] = t.Str("Code") });
            return new JsonObject { ["TaxAuthorities"] = list.ToJsonArray() };
        }

        /// <summary>
        /// The customer's purchase orders with what was invoiced against each (AmountUsed), what
        /// waits on orders, approvals and proposals (PendingAmount) and what is left.
        /// </summary>
        private static IEnumerable<JsonObject> POs(Store store, JsonObject customer)
        {
            return store.List("CustomerPOs").Where(p => p.Str("Acct") == customer.Str("Acct")).Select(p =>
            {
                var sales = store.List("Transactions").Where(t => t.Str("Acct") == p.Str("Acct") && t.Str("PONumber").Same(p.Str("PoNumber"))).ToList();
                var used = sales.Where(t => t.Str("Type") == "INV").Sum(t => Ledger.Sum(store, t).Total);
                var pending = sales.Where(t => t.Str("Type") is "ORD" or "APR" or "PRP").Sum(t => Ledger.Sum(store, t).Total);
                var po = p.Pick("PoNumber", "Description", "Total", "Contact", "Notes");
                po["ExpirationDate"] = p.Str("Expires") == null ? null : p.Date("Expires").Iso();
                po["IsExpired"] = p.Str("Expires") != null && p.Date("Expires") < DateTime.Today;
                po["AmountUsed"] = used;
                po["OrderAmount"] = p.Num("Total");
                po["PendingAmount"] = pending;
                po["AdjustedAmount"] = p.Num("Total") - used - pending;
                return po;
            });
        }

        /// <summary>
        /// The POs of CustomerAcct, the expired ones only with IncludeExpired.
        /// </summary>
        private static JsonObject ListCustomerPOs(Request r)
        {
            var acct = r.Arg("CustomerAcct", "Acct") ?? throw Request.Fail("Please select a customer.", "MissingAcct");
            var customer = r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound");
            var list = POs(r.Store, customer).Where(p => r.Flag("IncludeExpired", false) || !p.Flag("IsExpired"));
            return new JsonObject { ["POs"] = list.Select(p => (JsonNode)p).ToJsonArray() };
        }

        #endregion

        #region [ Web orders ]

        private static JsonObject Order(Store store, JsonObject o)
        {
            var items = Stock.Objects(o["Items"]).Select(i =>
            {
                var unit = InventoryCalls.Lookup(store, i.Str("Sku")).FirstOrDefault();
                var price = i["Price"] != null ? i.Num("Price") : unit == null ? 0 : InventoryCalls.Price(unit.Sku, 0, "OurPrice") ?? 0;
                return (JsonNode)new JsonObject
                {
                    ["Id"] = i["Id"]?.DeepClone(), ["Item"] = i.Str("Sku"), ["Description"] = unit?.Item.Str("Description") ?? i.Str("Desc"), ["Price"] = price,
                    ["Quantity"] = i.Num("Qty"), ["QuantityPicked"] = i.Num("Picked"), ["PreviouslyPicked"] = i.Num("Picked"), ["EnableQtyInput"] = i.Num("Qty") > 1
                };
            }).ToJsonArray();
            return new JsonObject
            {
                ["WebOrder"] = o.Str("Ref"), ["CustomerName"] = store.Find("Customers", "Acct", o.Str("Acct")).Str("Name") ?? o.Str("Name"),
                ["DateTime"] = o.Date("Date").Iso(), ["Items"] = items
            };
        }

        private static bool FullyPicked(JsonObject o)
        {
            return Stock.Objects(o["Items"]).All(i => i.Num("Picked") >= i.Num("Qty"));
        }

        /// <summary>
        /// The web orders to pick (without the fully picked ones when ExcludeFullyPickedOrders),
        /// oldest first; WebOrder (or Ref) narrows to one, answered also at the top level.
        /// </summary>
        private static JsonObject GetOrders(Request r)
        {
            var reference = r.Arg("WebOrder", "Ref");
            var orders = r.Store.List("WebOrders")
                .Where(o => reference == null ? !(r.Flag("ExcludeFullyPickedOrders", false) && FullyPicked(o)) : o.Str("Ref").Same(reference))
                .OrderBy(o => o.Date("Date")).Select(o => Order(r.Store, o)).ToList();
            if (reference != null && orders.Count == 0)
            {
                throw Request.Fail("Web order not found!", "OrderNotFound", new JsonObject { ["Orders"] = new JsonArray() });
            }
            var result = orders.FirstOrDefault()?.DeepClone().AsObject() ?? new JsonObject();
            result["Orders"] = orders.Select(o => (JsonNode)o).ToJsonArray();
            return result;
        }

        /// <summary>
        /// Records the picked quantity (in total) of each of Items (by Id) of WebOrder: not above
        /// what was ordered, not below 0.
        /// </summary>
        private static JsonObject PickOrder(Request r)
        {
            var reference = r.Arg("WebOrder") ?? throw Request.Fail("Please choose a web order.", "MissingOrder");
            var order = r.Store.Find("WebOrders", "Ref", reference) ?? throw Request.Fail("Web order not found!", "OrderNotFound");
            var picks = r.List("Items").OfType<JsonObject>().ToList();
            if (picks.Count == 0)
            {
                throw Request.Fail("No picked items to submit", "NothingPicked");
            }
            var changes = new List<(JsonObject Item, decimal Qty)>();
            foreach (var pick in picks)
            {
                var item = Stock.Objects(order["Items"]).FirstOrDefault(i => i.Str("Id") == pick.Str("Id"))
                    ?? throw Request.Fail($"Web order {reference} has no item {pick.Str("Id")}.", "UnknownItem");
                var qty = pick.Num("QuantityPicked");
                if (qty < 0 || qty > item.Num("Qty"))
                {
                    throw Request.Fail($"{item.Str("Sku")}: the picked quantity must be between 0 and {item.Num("Qty"):0.##}.", "BadQuantity");
                }
                changes.Add((item, qty));
            }
            foreach (var (item, qty) in changes)
            {
                item["Picked"] = qty;
            }
            order["PickedBy"] = r.Employee.Str("UserName");
            order["PickedOn"] = DateTime.Now.Iso();
            return null;
        }

        #endregion

        #region [ Loaners ]

        /// <summary>
        /// The lines of a customer's loaner transactions, each with an Id (its ref and line number).
        /// </summary>
        private static IEnumerable<(JsonObject Tx, JsonObject Line, long Id)> LoanerLines(Store store, string acct)
        {
            return store.List("Transactions").Where(t => t.Str("Type") == "LNR" && (acct == null || t.Str("Acct") == acct))
                .SelectMany(t => Stock.Objects(t["Lines"]).Select((l, i) => (t, l, (long)t.Num("Ref") * 100 + i + 1)));
        }

        /// <summary>
        /// What CustomerAccount has out on loan (a line returned in part shows what is still out).
        /// </summary>
        private static JsonObject GetLoaners(Request r)
        {
            // The app reads Items even from an error answer.
            var none = new JsonObject { ["Items"] = new JsonArray() };
            var acct = r.Arg("CustomerAccount", "Acct") ?? throw Request.Fail("Please select a customer.", "MissingAcct", none);
            if (r.Store.Find("Customers", "Acct", acct) == null)
            {
                throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound", none);
            }
            var items = LoanerLines(r.Store, acct).Where(x => x.Line.Num("Returned") < x.Line.Num("Qty")).Select(x => (JsonNode)new JsonObject
            {
                ["Id"] = x.Id, ["Date"] = x.Tx.Date("Date").Iso(), ["RefNumber"] = x.Tx.Str("Ref"), ["Quantity"] = x.Line.Num("Qty") - x.Line.Num("Returned"),
                ["Item"] = x.Line.Str("Serial") ?? x.Line.Str("Sku"), ["Description"] = x.Line.Str("Desc") ?? Stock.Resolve(r.Store, x.Line)?.Item.Str("Description"), ["Price"] = x.Line.Num("Price"), ["IsReturned"] = false
            });
            return new JsonObject { ["Items"] = items.ToJsonArray() };
        }

        /// <summary>
        /// Takes back ItemsToReturn (Id, QuantityReturned) into the loaning location and records
        /// the return as a transaction whose receipt prints by RefNumber.
        /// </summary>
        private static JsonObject ReturnLoaners(Request r)
        {
            var returns = r.List("ItemsToReturn").OfType<JsonObject>().ToList();
            if (returns.Count == 0)
            {
                throw Request.Fail("Please choose the items returned.", "NothingReturned");
            }
            var found = new List<((JsonObject Tx, JsonObject Line, long Id) Loan, decimal Qty)>();
            foreach (var item in returns)
            {
                var loan = LoanerLines(r.Store, null).FirstOrDefault(x => x.Id.ToString() == item.Str("Id"));
                if (loan.Line == null)
                {
                    throw Request.Fail($"Loaner item {item.Str("Id")} was not found.", "LoanerNotFound");
                }
                var qty = item.Num("QuantityReturned");
                var left = loan.Line.Num("Qty") - loan.Line.Num("Returned");
                if (qty <= 0 || qty > left)
                {
                    throw Request.Fail($"{Ledger.LineText(r.Store, loan.Line)}: {left:0.##} can be returned.", "BadQuantity");
                }
                found.Add((loan, qty));
            }
            if (found.Select(f => f.Loan.Tx.Str("Acct")).Distinct().Count() > 1)
            {
                throw Request.Fail("The items returned belong to more than one customer.", "MixedCustomers");
            }

            var reference = r.Store.NextId("Transactions", "Ref", 500001).ToString();
            var lines = new JsonArray();
            foreach (var (loan, qty) in found)
            {
                loan.Line["Returned"] = loan.Line.Num("Returned") + qty;
                var unit = Stock.Resolve(r.Store, loan.Line);
                if (unit != null)
                {
                    Stock.Put(unit, (long)loan.Tx.Num("Loc"), qty);
                }
                lines.Add(new JsonObject { ["Sku"] = loan.Line.Str("Sku"), ["Serial"] = loan.Line.Str("Serial"), ["Qty"] = qty, ["Price"] = 0, ["Desc"] = $"Returned from loaner {loan.Tx.Str("Ref")}: {Ledger.LineText(r.Store, loan.Line)}" });
            }
            var first = found[0].Loan.Tx;
            r.Store.Array("Transactions").Add(new JsonObject
            {
                ["Ref"] = reference, ["Type"] = "LRT", ["Acct"] = first["Acct"]?.DeepClone(), ["Date"] = DateTime.Now.Iso(), ["Loc"] = first["Loc"]?.DeepClone(),
                ["Employee"] = r.Employee.Str("UserName"), ["Lines"] = lines, ["Paid"] = 0
            });
            return new JsonObject { ["RefNumber"] = reference };
        }

        #endregion
    }
}
