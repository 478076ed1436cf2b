// Stands in for the store REST server's customer calls: SearchCustomers, MatchCustomer,
// GetCustomerHistory, ContractFullDetails, ServiceTicketFullDetails, CustomerInfo, MobileLayout,
// AddCustomer and UpdateCustomer, as the customer search, history, contract, service and
// add/edit customer screens use them.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StoreServer.Handlers
{
    public static class CustomerCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET SearchCustomers", SearchCustomers)
                 .Add("GET MatchCustomer", MatchCustomer)
                 .Add("GET GetCustomerHistory", GetCustomerHistory)
                 .Add("GET ContractFullDetails", ContractFullDetails)
                 .Add("GET ServiceTicketFullDetails", ServiceTicketFullDetails)
                 .Add("GET CustomerInfo", CustomerInfo)
                 .Add("GET MobileLayout", MobileLayout)
                 .Add("POST AddCustomer", AddCustomer)
                 .Add("POST UpdateCustomer", UpdateCustomer);
        }

        #region [ Customer records ]

        private static IEnumerable<JsonObject> Objects(JsonNode list)
        {
            return (list as JsonArray ?? new JsonArray()).OfType<JsonObject>();
        }

        private static string Digits(string text)
        {
            return new string((text ?? "").Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// The customer of Acct; a signed-on customer may only name the own account.
        /// </summary>
        private static JsonObject Customer(Request r, string acct)
        {
            var customer = r.Store.Find("Customers", "Acct", acct);
            if (customer == null || r.Employee.Str("UserName") == null && r.Employee.Str("Acct") != acct)
            {
                throw Request.Fail("Customer Not Found.", "CustomerNotFound");
            }
            return customer;
        }

        private static string Display(JsonObject o, string code, string desc)
        {
            return $"{o.Str(code)} ({o.Str(desc)})";
        }

        /// <summary>
        /// A customer as the search grid shows it, with open-invoice and rental flags and, when
        /// asked, the account's tax authority, default and home location.
        /// </summary>
        public static JsonObject Record(Store store, JsonObject c, bool details, string matchedOn = null)
        {
            var acct = c.Str("Acct");
            var record = c.Pick("Acct", "Name", "Last", "Addr1", "Addr2", "City", "St", "Zip", "Phone", "Email");
            record["Id"] = (long)c.Num("Acct");
            record["Pk"] = (long)c.Num("Acct");
            record["StLoc"] = store.Find("Locations", "Id", c.Str("LocationId")).Str("ShortDesc");
            record["Hold"] = c.Flag("Hold");
            record["OpenInvoices"] = store.List("Transactions").Any(t => t.Str("Acct") == acct && t.Str("Type") == "INV" && Ledger.Sum(store, t).Balance > 0);
            record["RentalActivity"] = store.List("Contracts").Any(k => k.Str("Acct") == acct && k.Str("Returned") == null)
                || store.List("Transactions").Any(t => t.Str("Acct") == acct && t.Str("Type") == "STR" && t.Str("Returned") == null);
            record["Barcode"] = "C" + acct;
            record["MatchedOn"] = matchedOn;
            if (details)
            {
                var tax = store.Find("TaxAuthorities", "Id", c.Str("TaxAuthorityId"));
                var cdf = store.Find("CustomerDefaults", "Id", c.Str("DefaultId"));
                record["AdditionalDetails"] = new JsonObject
                {
                    ["CreationDate"] = c.Date("Created").Iso(),
                    ["LastModifiedDate"] = (c.Str("Modified") == null ? c.Date("Created") : c.Date("Modified")).Iso(),
                    ["Notes"] = c.Str("Notes") ?? "",
                    ["CanCharge"] = c.Flag("CanCharge", cdf.Flag("CanCharge")),
                    ["TaxAuthority"] = tax == null ? null : new JsonObject { ["Id"] = tax["Id"]?.DeepClone(), ["Code"] = tax.Str("Code"), ["ShortDesc"] = tax.Str("Code"), ["Desc"] = tax.Str("Desc"), ["Rate"] = tax.Num("Rate") },
                    ["CustomerDefault"] = cdf?.Pick("Id", "Desc", "ShortDesc"),
                    ["Location"] = store.Find("Locations", "Id", c.Str("LocationId"))?.Pick("Id", "Desc", "ShortDesc", "Region", "Latitude", "Longitude", "Active")
                };
            }
            return record;
        }

        /// <summary>
        /// Which of name, phone and email of the customer equal the given ones ("Name, Phone").
        /// </summary>
        private static string Matches(JsonObject c, string name, string phone, string email)
        {
            var on = new List<string>();
            if (!string.IsNullOrWhiteSpace(name) && c.Str("Name").Same(name)) on.Add("Name");
            if (Digits(phone).Length >= 7 && Digits(c.Str("Phone")) == Digits(phone)) on.Add("Phone");
            if (!string.IsNullOrWhiteSpace(email) && c.Str("Email").Same(email)) on.Add("Email");
            return on.Count == 0 ? null : string.Join(", ", on);
        }

        #endregion

        #region [ Search ]

        /// <summary>
        /// Customers whose account, names, address, phone (also by digits) or email contain
        /// SearchString, or whose card barcode (C and the account) it is, the exact account first,
        /// then by short name; paged by StartOffset and RecordCount.
        /// </summary>
        private static JsonObject SearchCustomers(Request r)
        {
            var text = r.Arg("SearchString", "SearchStr")?.Trim() ?? "";
            var digits = Digits(text);
            var fields = new[] { "Acct", "Name", "Last", "Addr1", "Addr2", "City", "St", "Zip", "Phone", "Email" };
            var hits = r.Store.List("Customers")
                .Select(c => (Customer: c, On: text.Length == 0 ? null : fields.FirstOrDefault(f => c.Str(f).Has(text))
                    ?? (digits.Length >= 4 && Digits(c.Str("Phone")).Contains(digits) ? "Phone" : null)
                    ?? (("C" + c.Str("Acct")).Same(text) ? "Barcode" : null)))
                .Where(h => text.Length == 0 || h.On != null)
                .OrderBy(h => h.Customer.Str("Acct") == text ? 0 : 1).ThenBy(h => h.Customer.Str("Last")).ToList();

            var offset = (int)r.Long("StartOffset");
            var count = (int)r.Long("RecordCount");
            var page = hits.Skip(offset).Take(count > 0 ? count : hits.Count).ToList();
            var details = r.Flag("IncludeAdditionalDetails", false);
            return new JsonObject
            {
                ["StartOffset"] = offset,
                ["RecordCount"] = page.Count,
                ["RemainingRecords"] = Math.Max(0, hits.Count - offset - page.Count),
                ["TotalRecords"] = hits.Count,
                ["Customers"] = page.Select(h => (JsonNode)Record(r.Store, h.Customer, details, h.On)).ToJsonArray()
            };
        }

        /// <summary>
        /// One customer (Acct) with the account's details.
        /// </summary>
        private static JsonObject CustomerInfo(Request r)
        {
            var acct = r.Arg("Acct") ?? throw Request.Fail("Please pick a customer.", "MissingAcct");
            return new JsonObject { ["Customer"] = Record(r.Store, Customer(r, acct), true) };
        }

        /// <summary>
        /// Customers with the same name, phone (HomePhone) or email as the contract's buyer.
        /// </summary>
        private static JsonObject MatchCustomer(Request r)
        {
            var name = r.Arg("Name");
            var phone = r.Arg("HomePhone", "Phone");
            var email = r.Arg("Email");
            var matches = r.Store.List("Customers").Select(c => (c, On: Matches(c, name, phone, email))).Where(m => m.On != null);
            return new JsonObject { ["PossibleMatches"] = matches.Select(m => (JsonNode)Record(r.Store, m.c, true, m.On)).ToJsonArray() };
        }

        #endregion

        #region [ History ]

        /// <summary>
        /// The account's invoices (INV), orders (ORD), short-term rentals (STR), service tickets
        /// (SVC) and rental contracts (RNT, Ref = the contract's Sub), oldest first: balance,
        /// original amount and whether it is late. RefType narrows to one kind.
        /// </summary>
        private static JsonObject GetCustomerHistory(Request r)
        {
            var acct = r.Arg("Acct") ?? throw Request.Fail("Please pick a customer.", "MissingAcct");
            Customer(r, acct);
            var kind = r.Arg("RefType");
            var today = DateTime.Today;

            var sales = r.Store.List("Transactions").Where(t => t.Str("Acct") == acct).Select(t =>
            {
                var sums = Ledger.Sum(r.Store, t);
                var lines = Objects(t["Lines"]).ToList();
                var first = lines.Count == 0 ? "" : Ledger.LineText(r.Store, lines[0]) + (lines.Count > 1 ? $" and {lines.Count - 1} more" : "");
                var desc = t.Str("Type") == "SVC" ? $"Service: {t.Str("Item")} ({t.Str("Status")})" : $"{Ledger.TypeNames.GetValueOrDefault(t.Str("Type"))}: {first}";
                var record = new JsonObject
                {
                    ["Date"] = t.Date("Date").Iso(), ["DateStr"] = t.Date("Date").ToString("MM/dd/yyyy"), ["Ref"] = t.Str("Ref"), ["Desc"] = desc,
                    ["Amount"] = sums.Balance, ["OrigAmount"] = sums.Total, ["Late"] = Ledger.IsLate(t, sums, today), ["RefType"] = t.Str("Type")
                };
                if (t.Str("EstReceived") != null)
                {
                    // A DateTime on the app's side: left out rather than sent as null.
                    record["EstReceivedDate"] = t.Date("EstReceived").Iso();
                }
                return record;
            });
            var rentals = r.Store.List("Contracts").Where(c => c.Str("Acct") == acct).Select(c =>
            {
                var f = Ledger.Figure(r.Store, c, today);
                var item = Objects(c["Items"]).Select(i => Ledger.LineText(r.Store, i)).FirstOrDefault();
                return new JsonObject
                {
                    ["Date"] = c.Date("Start").Iso(), ["DateStr"] = c.Date("Start").ToString("MM/dd/yyyy"), ["Ref"] = c.Str("Sub"),
                    ["Desc"] = $"Rental #{c.Str("Sub")}: {item} ({c.Str("Student")}){(f.Returned ? " - returned" : "")}",
                    ["Amount"] = f.AmountDue, ["OrigAmount"] = c.Num("Price"), ["Late"] = f.PaymentsLate > 0, ["RefType"] = "RNT"
                };
            });
            var history = sales.Concat(rentals).Where(h => kind == null || h.Str("RefType").Same(kind)).OrderBy(h => h.Date("Date"));
            return new JsonObject { ["CustomerHistory"] = history.Select(h => (JsonNode)h).ToJsonArray() };
        }

        /// <summary>
        /// The account's rental contracts (Sub narrows to one; SerialNumber finds the contract
        /// holding that serial) with payments, items and the amounts due and payoff on
        /// CalculationsDate (today by default).
        /// </summary>
        private static JsonObject ContractFullDetails(Request r)
        {
            var serial = r.Arg("SerialNumber", "Serial");
            var day = r.Arg("CalculationsDate") == null ? DateTime.Today : r.Args.Date("CalculationsDate");
            IEnumerable<JsonObject> contracts;
            if (serial != null)
            {
                contracts = r.Store.List("Contracts").Where(c => c.Str("Returned") == null && Objects(c["Items"]).Any(i => i.Str("Serial").Same(serial))).ToList();
                if (!contracts.Any())
                {
                    throw Request.Fail($"No open contract holds serial {serial}.", "ContractNotFound");
                }
                Customer(r, contracts.First().Str("Acct"));
            }
            else
            {
                var acct = r.Arg("Acct") ?? throw Request.Fail("Please pick a customer.", "MissingAcct");
                Customer(r, acct);
                var sub = r.Arg("Sub");
                contracts = r.Store.List("Contracts").Where(c => c.Str("Acct") == acct && (sub == null || sub == "0" || c.Str("Sub") == sub));
            }
            return new JsonObject { ["Contracts"] = contracts.Select(c => (JsonNode)Contract(r.Store, c, day)).ToJsonArray() };
        }

        private static JsonObject Contract(Store store, JsonObject c, DateTime day)
        {
            var result = ContractFields(store, c, day);
            // The open scheduled return of the contract, if any (its date is left out otherwise).
            var scheduled = store.List("ScheduledReturns").FirstOrDefault(s => s.Str("Acct") == c.Str("Acct") && s.Str("Sub") == c.Str("Sub") && s.Str("Returned") == null);
            if (scheduled != null)
            {
                var choices = store.Data["ScheduledReturnOptions"];
                result["Rnt_scheduledreturnoption"] = Objects(choices?["Options"]).FirstOrDefault(o => o.Str("Id") == scheduled.Str("Option")).Str("Description");
                result["Rnt_scheduledreturnstatus"] = Objects(choices?["Statuses"]).FirstOrDefault(o => o.Str("Id") == scheduled.Str("Status")).Str("Description");
                result["Rnt_scheduledreturnnotes"] = scheduled.Str("Notes") ?? "";
                result["Rnt_scheduledreturndate"] = scheduled.Date("Date").Iso();
            }
            return result;
        }

        private static JsonObject ContractFields(Store store, JsonObject c, DateTime day)
        {
            var f = Ledger.Figure(store, c, day);
            var start = c.Date("Start");
            var location = store.Find("Locations", "Id", c.Str("Loc"));
            JsonObject Value(int position, string display, decimal value) => new JsonObject { ["Position"] = position, ["Display"] = display, ["Value"] = value };
            var inventory = Objects(c["Items"]).Select(i =>
            {
                var unit = InventoryCalls.Lookup(store, i.Str("Sku")).FirstOrDefault();
                return (JsonNode)new JsonObject
                {
                    ["BeginDate"] = start.Iso(), ["EndDate"] = (f.Returned ? c.Date("Returned") : start.AddMonths((int)c.Num("Term"))).Iso(),
                    ["Cat"] = (long)(unit?.Item.Num("Category") ?? 0), ["Sub"] = (long)(unit?.Item.Num("Sub") ?? 0), ["Description"] = i.Str("Desc") ?? unit?.Item.Str("Description"),
                    ["InvType"] = unit?.Item.Str("InvType") ?? "S", ["Mfg"] = unit?.Item.Str("Mfg"), ["Qty"] = 1, ["OurPrice"] = c.Num("Price"), ["Total"] = c.Num("Price"),
                    ["Sku"] = i.Str("Sku"), ["Serial"] = i.Str("Serial"), ["Notes"] = "", ["Discount"] = 0
                };
            }).ToJsonArray();
            return new JsonObject
            {
                ["Acct"] = (long)c.Num("Acct"), ["Rnt_sub"] = (long)c.Num("Sub"), ["Rnt_pk"] = (long)c.Num("Acct") * 100 + (long)c.Num("Sub"), ["Ref"] = c.Str("Ref"),
                ["Rnt_sdate"] = start.Iso(), ["Rnt_fdate"] = start.Iso(), ["Rnt_edate"] = start.AddMonths((int)c.Num("Term")).Iso(),
                ["Rnt_rdate"] = f.Returned ? c.Date("Returned").Iso() : default(DateTime).Iso(),
                ["Rnt_term"] = (long)c.Num("Term"), ["Rnt_payment"] = c.Num("Payment"), ["Rnt_monma"] = c.Num("Maintenance"), ["Rnt_price"] = c.Num("Price"),
                ["Rnt_taxrate1"] = f.Rate, ["Rnt_tax"] = Math.Round(f.Monthly - c.Num("Payment") - c.Num("Maintenance"), 2),
                ["Rnt_balance"] = f.Balance, ["Rnt_currbal"] = f.AmountDue, ["Rnt_nextpaynum"] = f.NextNumber, ["Rnt_ndate"] = f.NextDate.Iso(),
                ["Rnt_nextpayamt"] = f.NextAmount, ["Rnt_lastpaid"] = f.LastPaid, ["Rnt_ldate"] = f.LastPaidDate.Iso(),
                ["Rnt_dayslate"] = f.PaymentsLate > 0 ? (int)(day - f.NextDate).TotalDays : 0, ["Rnt_student"] = c.Str("Student"), ["Rnt_notes"] = c.Str("Notes") ?? "",
                ["Rnt_typer"] = "R", ["TaxLocation"] = location.Str("ShortDesc"), ["School"] = c.Str("School"), ["District"] = c.Str("District"),
                ["DefaultDesc"] = c.Str("Default"), ["PayoffDesc"] = c.Str("Payoff"),
                ["Payments"] = Objects(c["Payments"]).Select(p => (JsonNode)new JsonObject { ["Date"] = p.Date("Date").Iso(), ["Amount"] = p.Num("Amount"), ["Ref"] = p.Str("Ref") }).ToJsonArray(),
                ["Inventory"] = inventory,
                ["ContractCalculatedFields"] = new JsonObject
                {
                    ["Terms"] = (long)c.Num("Term"), ["PayStream"] = f.MonthsDue, ["FinalPay"] = f.Monthly, ["AmountDue"] = f.AmountDue, ["Payoff"] = f.Payoff,
                    ["DiscountedPayoff"] = f.Payoff, ["PaymentsLate"] = f.PaymentsLate, ["PaymentsAhead"] = f.PaymentsAhead, ["TotalLate"] = f.Returned ? 0 : f.PaymentsLate * f.Monthly,
                    ["CurrentPlusNext"] = f.AmountDue + (f.NextNumber > 0 ? f.Monthly : 0), ["PayoffDate"] = day.Iso(), ["CreditAmount"] = f.Credit,
                    ["PaymentTax"] = Math.Round(f.Monthly - c.Num("Payment") - c.Num("Maintenance"), 2),
                    ["RentDueInfo"] = new JsonArray(Value(1, $"Due to date ({f.MonthsDue} payments)", f.DueTotal), Value(2, "Paid to date", f.Paid), Value(3, "Amount due", f.AmountDue)),
                    ["PayoffInfo"] = new JsonArray(Value(1, "Contract price", c.Num("Price")), Value(2, "Rent credit", -f.Credit), Value(3, "Sales tax", f.PayoffTax), Value(4, "Payoff", f.Payoff)),
                    ["Notice"] = f.Returned ? "Returned on " + c.Date("Returned").ToString("MM/dd/yyyy") : f.PaymentsLate > 0 ? $"{f.PaymentsLate} payment(s) past due" : "",
                    ["Notice2"] = f.NextNumber > 0 ? $"Next payment #{f.NextNumber} of {f.NextAmount:0.00} due {f.NextDate:MM/dd/yyyy}" : f.Returned ? "" : "Paid in full"
                }
            };
        }

        /// <summary>
        /// The account's service tickets (Ref narrows to one) with their services (time, timers,
        /// parts used) and deposits.
        /// </summary>
        private static JsonObject ServiceTicketFullDetails(Request r)
        {
            var reference = r.Arg("Ref", "RefNumber", "TicketNumber");
            var acct = r.Arg("Acct");
            if (acct == null && reference == null)
            {
                throw Request.Fail("Please pick a customer or a ticket.", "MissingAcct");
            }
            var tickets = r.Store.List("Transactions").Where(t => t.Str("Type") == "SVC" && (acct == null || t.Str("Acct") == acct) && (reference == null || t.Str("Ref") == reference)).ToList();
            if (reference != null && tickets.Count == 0)
            {
                throw Request.Fail("Service ticket does not exist.", "TicketNotFound", new JsonObject { ["Tickets"] = new JsonArray() });
            }
            foreach (var t in tickets)
            {
                Customer(r, t.Str("Acct"));
            }
            return new JsonObject
            {
                ["Tickets"] = tickets.Select(t =>
                {
                    var sums = Ledger.Sum(r.Store, t);
                    var n = 0;
                    return (JsonNode)new JsonObject
                    {
                        ["RefNumber"] = t.Str("Ref"), ["Acct"] = (long)t.Num("Acct"), ["BillToCustomerAcct"] = (long)t.Num("Acct"), ["SoldToCustomerAcct"] = (long)t.Num("Acct"),
                        ["Status"] = t.Str("Status"), ["Invoiced"] = t.Flag("Invoiced"), ["Item"] = t.Str("Serial") ?? t.Str("Item"), ["ItemDescription"] = t.Str("Item"),
                        ["ItemDetails"] = t.Str("Item"), ["TicketDate"] = t.Date("Date").ToString("MM/dd/yyyy"), ["Timestamp"] = t.Date("Date").Iso(),
                        ["Amount"] = sums.Balance, ["OrigAmount"] = sums.Total, ["Tax"] = sums.Tax, ["Notes"] = t.Str("Notes") ?? "",
                        ["Location"] = r.Store.Find("Locations", "Id", t.Str("Loc")).Str("ShortDesc"),
                        ["Deposits"] = Objects(t["Deposits"]).Select(d => (JsonNode)new JsonObject { ["OriginalAmount"] = d.Num("Amount"), ["Amount"] = d.Num("Amount"), ["RefNumber"] = d.Str("Ref") }).ToJsonArray(),
                        ["Services"] = Objects(t["Lines"]).Select(l => (JsonNode)new JsonObject
                        {
                            ["Id"] = ServiceCalls.ServiceId(t, n++), ["Description"] = l.Str("Desc"), ["Quantity"] = l.Num("Qty"), ["Rate"] = l.Num("Price"),
                            ["Discount"] = l.Num("Discount"), ["Total"] = Ledger.LineAmount(l), ["Completed"] = l.Str("Completed") != null,
                            ["CompletedDate"] = l.Date("Completed").Iso(), ["DateCompleted"] = l.Str("Completed") == null ? "" : l.Date("Completed").ToString("MM/dd/yyyy"),
                            ["Technician"] = l.Str("Technician"), ["Notes"] = l.Str("Notes") ?? "", ["Category"] = 90, ["CategoryDescription"] = "Repair Labor",
                            ["Time"] = l.Num("Time"), ["TotalTime"] = l.Num("Time"), ["TimerActive"] = l.Str("TimerStart") != null,
                            ["TimerStartTime"] = l.Str("TimerStart") == null ? null : l.Date("TimerStart").Iso(),
                            ["Parts"] = Objects(l["Parts"]).Select(p => (JsonNode)new JsonObject
                            {
                                ["Sku"] = p.Str("Sku"), ["Description"] = p.Str("Desc"), ["Quantity"] = p.Num("Qty"), ["Price"] = p.Num("Price"), ["Total"] = p.Num("Qty") * p.Num("Price")
                            }).ToJsonArray()
                        }).ToJsonArray()
                    };
                }).ToJsonArray()
            };
        }

        #endregion

        #region [ Add and edit ]

        /// <summary>
        /// The form layout named by LayoutType; drop-downs with a source list get its entries
        /// ("NW (North West)", "KCO (King County)", "1 (Retail)").
        /// </summary>
        private static JsonObject MobileLayout(Request r)
        {
            var type = r.Arg("LayoutType") ?? throw Request.Fail("Please name a layout.", "MissingLayout");
            var layout = r.Store.Find("Layouts", "LayoutType", type)?.DeepClone().AsObject()
                ?? throw Request.Fail($"No layout named {type} was created.", "LayoutNotFound");
            layout.Remove("LayoutType");
            foreach (var element in Objects(layout["sections"]).SelectMany(s => Objects(s["elements"])))
            {
                var source = element.Str("source");
                element.Remove("source");
                var values = source switch
                {
                    "Locations" => r.Store.List("Locations").Where(l => l.Flag("Active", true)).Select(l => Display(l, "ShortDesc", "Desc")),
                    "TaxAuthorities" => r.Store.List("TaxAuthorities").Select(t => Display(t, "Code", "Desc")),
                    "CustomerDefaults" => r.Store.List("CustomerDefaults").Select(d => Display(d, "Id", "Desc")),
                    _ => null
                };
                if (values != null)
                {
                    element["values"] = values.Select(v => (JsonNode)v).ToJsonArray();
                }
            }
            return new JsonObject { ["MobileLayout"] = layout };
        }

        /// <summary>
        /// FormInputList as field id (upper case) to value.
        /// </summary>
        public static Dictionary<string, string> Inputs(Request r)
        {
            var inputs = new Dictionary<string, string>();
            foreach (var input in r.List("FormInputList").OfType<JsonObject>())
            {
                var key = input.FirstOrDefault(p => p.Key.Same("Key")).Value.Text();
                if (key != null)
                {
                    inputs[key.ToUpperInvariant()] = input.FirstOrDefault(p => p.Key.Same("Value")).Value.Text()?.Trim();
                }
            }
            return inputs;
        }

        /// <summary>
        /// Adds a customer from FormInputList. DuplicateCheckMode CHECK (default) answers the
        /// customers with the same name, phone or email instead of adding when there are any,
        /// CHECKONLY only answers them, SKIP adds without checking. Id is the new account.
        /// </summary>
        private static JsonObject AddCustomer(Request r)
        {
            var inputs = Inputs(r);
            var mode = (r.Arg("DuplicateCheckMode") ?? "CHECK").ToUpperInvariant();
            if (mode != "SKIP")
            {
                var dups = r.Store.List("Customers").Select(c => (c, On: Matches(c, inputs.GetValueOrDefault("AE_CUSNAME"), inputs.GetValueOrDefault("AE_CUSPHONE"), inputs.GetValueOrDefault("AE_CUSEMAIL"))))
                    .Where(m => m.On != null).Select(m => (JsonNode)Record(r.Store, m.c, true, m.On)).ToJsonArray();
                if (dups.Count > 0 || mode == "CHECKONLY")
                {
                    return new JsonObject { ["Id"] = 0, ["PossibleDuplicates"] = dups };
                }
            }

            var layout = r.Store.Find("Layouts", "LayoutType", "Add Customer");
            var missing = Objects(layout?["sections"]).SelectMany(s => Objects(s["elements"]))
                .FirstOrDefault(e => e.Flag("required") && string.IsNullOrEmpty(inputs.GetValueOrDefault(e.Str("id").ToUpperInvariant())));
            if (missing != null)
            {
                throw Request.Fail(missing.Str("requiredtext") ?? missing.Str("label") + " is required.", "MissingField");
            }

            var acct = r.Store.NextId("Customers", "Acct", 1001);
            var customer = new JsonObject
            {
                ["Acct"] = acct, ["LocationId"] = r.Location["Id"]?.DeepClone(), ["TaxAuthorityId"] = r.Location["TaxAuthorityId"]?.DeepClone(),
                ["DefaultId"] = 1, ["Created"] = DateTime.Now.Iso()
            };
            Apply(r.Store, customer, inputs);
            r.Store.Array("Customers").Add(customer);
            return new JsonObject { ["Id"] = acct };
        }

        /// <summary>
        /// Changes the customer Acct from FormInputList; with RefreshCustomerDefaults the
        /// account takes its customer default's settings again.
        /// </summary>
        private static JsonObject UpdateCustomer(Request r)
        {
            var customer = Customer(r, r.Arg("Acct") ?? throw Request.Fail("Please pick a customer.", "MissingAcct"));
            var inputs = Inputs(r);
            if (inputs.TryGetValue("AE_CUSNAME", out var name) && string.IsNullOrEmpty(name))
            {
                throw Request.Fail("Please enter the customer's name.", "MissingField");
            }
            Apply(r.Store, customer, inputs);
            if (r.Flag("RefreshCustomerDefaults", false))
            {
                customer["CanCharge"] = r.Store.Find("CustomerDefaults", "Id", customer.Str("DefaultId")).Flag("CanCharge");
            }
            customer["Modified"] = DateTime.Now.Iso();
            return null;
        }

        /// <summary>
        /// Copies the form's fields (AE_CUSNAME, AE_CUSADDRESS, ...; the drop-downs by their
        /// shown text) into the customer; other fields are kept under Fields.
        /// </summary>
        public static void Apply(Store store, JsonObject c, Dictionary<string, string> inputs)
        {
            var map = new Dictionary<string, string>
            {
                ["AE_CUSNAME"] = "Name", ["AE_CUSADDRESS"] = "Addr1", ["AE_CUSADDRESS2"] = "Addr2", ["AE_CUSCITY"] = "City", ["AE_CUSSTATE"] = "St",
                ["AE_CUSZIP"] = "Zip", ["AE_CUSPHONE"] = "Phone", ["AE_CUSEMAIL"] = "Email", ["AE_CUSCOUNTRY"] = "Country", ["AE_CUSNOTES"] = "Notes"
            };
            JsonObject Pick(string list, string key, string code, string desc)
            {
                var value = inputs[key];
                return store.List(list).FirstOrDefault(o => Display(o, code, desc).Same(value) || o.Str(code).Same(value) || o.Str(desc).Same(value))
                    ?? throw Request.Fail($"{value} is not a valid choice.", "BadChoice");
            }

            if (inputs.GetValueOrDefault("AE_CUSEMAIL") is string email && email.Length > 0 && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                throw Request.Fail("Please enter a valid email address.", "InvalidEmail");
            }
            foreach (var (key, value) in inputs)
            {
                if (map.TryGetValue(key, out var field))
                {
                    c[field] = field == "St" ? value?.ToUpperInvariant() : value;
                }
                else if (!string.IsNullOrEmpty(value) && key == "AE_LOCSELECT")
                {
                    c["LocationId"] = Pick("Locations", key, "ShortDesc", "Desc")["Id"]?.DeepClone();
                }
                else if (!string.IsNullOrEmpty(value) && key == "AE_TAXSELECT")
                {
                    c["TaxAuthorityId"] = Pick("TaxAuthorities", key, "Code", "Desc")["Id"]?.DeepClone();
                }
                else if (!string.IsNullOrEmpty(value) && key == "AE_CDFSELECT")
                {
                    c["DefaultId"] = Pick("CustomerDefaults", key, "Id", "Desc")["Id"]?.DeepClone();
                }
                else if (key != "CUS_ID")
                {
                    (c["Fields"] as JsonObject ?? (JsonObject)(c["Fields"] = new JsonObject()))[key] = value;
                }
            }
            if (inputs.ContainsKey("AE_CUSNAME"))
            {
                // The short name: last word, then the first letters of the first word.
                var words = (c.Str("Name") ?? "").ToUpperInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var shortName = words.Length < 2 ? string.Join(" ", words) : words[^1] + " " + words[0];
                c["Last"] = (shortName.Length > 10 ? shortName.Substring(0, 10) : shortName).TrimEnd();
            }
        }

        #endregion
    }
}
