// Stands in for the store REST server's output calls: GetWorkstations, PrintReceipt (PRINT and
// EMAIL record the job, STREAM answers the receipt as a base64 PDF), BarcodeLabels and Scanner
// (the phone as a remote scanner for a workstation), as src/Classes/PrintUtils.cs, the history
// screens and src/ViewModels/ScanInventoryViewModel.cs use them.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StoreServer.Handlers
{
    public static class PrintingCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET GetWorkstations", GetWorkstations)
                 .Add("POST PrintReceipt", PrintReceipt)
                 .Add("POST BarcodeLabels", BarcodeLabels)
                 .Add("POST Scanner", Scanner);
        }

        #region [ Workstations ]

        /// <summary>
        /// The workstations of LocationId (the caller's location by default), only those whose
        /// event listener runs when OnlyListening is set.
        /// </summary>
        private static JsonObject GetWorkstations(Request r)
        {
            var location = r.Arg("LocationId") == null ? r.Location : r.Store.Find("Locations", "Id", r.Arg("LocationId"));
            if (location == null)
            {
                throw Request.Fail("Location Not Found.", "UnknownLocation");
            }
            var only = r.Flag("OnlyListening", false);
            var list = r.Store.List("Workstations").Where(w => w.Str("LocationId") == location.Str("Id") && (!only || w.Flag("IsListening")))
                .Select(w => (JsonNode)new JsonObject
                {
                    ["UserNumber"] = w["UserNumber"]?.DeepClone(), ["Description"] = w.Str("Description"), ["Location"] = location.Str("Desc"), ["IsListening"] = w.Flag("IsListening")
                });
            return new JsonObject { ["Workstations"] = list.ToJsonArray() };
        }

        /// <summary>
        /// The listening workstation numbered OutputWorkstation.
        /// </summary>
        public static JsonObject Listener(Request r)
        {
            var number = r.Arg("OutputWorkstation") ?? throw Request.Fail("Please select a workstation.", "MissingWorkstation");
            var station = r.Store.Find("Workstations", "UserNumber", number) ?? throw Request.Fail($"Workstation {number} does not exist.", "UnknownWorkstation");
            if (!station.Flag("IsListening"))
            {
                throw Request.Fail($"The event listener of {station.Str("Description")} is not running.", "NotListening");
            }
            return station;
        }

        #endregion

        #region [ Receipts ]

        /// <summary>
        /// The receipt of Ref (a sale of any kind or a service ticket, a rental contract by its Ref
        /// or, with CustomerAcct, its number, or an online rental by its WebRef): OutputType PRINT
        /// sends it to OutputWorkstation, EMAIL mails it to OutputTo, STREAM (default) answers it
        /// as PdfStream. EmailSubject and EmailBody come with every answer.
        /// </summary>
        private static JsonObject PrintReceipt(Request r)
        {
            var reference = r.Arg("Ref") ?? throw Request.Fail("Please pick a receipt.", "MissingRef");
            var acct = r.Arg("CustomerAcct");
            var tx = r.Store.Find("Transactions", "Ref", reference);
            var contract = tx != null ? null : r.Store.List("Contracts").FirstOrDefault(c => c.Str("Ref").Same(reference) || acct != null && acct != "0" && c.Str("Acct") == acct && c.Str("Sub") == reference);
            var online = tx != null || contract != null ? null : r.Store.Find("OnlineContracts", "WebRef", reference);
            var owner = (tx ?? contract ?? online)?.Str("Acct");
            if (owner == null)
            {
                throw Request.Fail($"Receipt {reference} was not found.", "ReceiptNotFound");
            }
            if (acct != null && acct != "0" && acct != owner || r.Employee.Str("UserName") == null && r.Employee.Str("Acct") != owner)
            {
                throw Request.Fail($"Receipt {reference} does not belong to account {acct ?? r.Employee.Str("Acct")}.", "WrongAccount");
            }

            var lines = tx != null ? SaleLines(r.Store, tx) : contract != null ? ContractLines(r.Store, contract) : RentalCalls.Lines(r.Store, online);
            var storeName = (r.Store.Find("ApiKeys", "Key", r.Header("APIKey")) ?? r.Store.List("ApiKeys").First(k => k.Flag("Local"))).Str("StoreName");
            lines.Insert(0, storeName.ToUpperInvariant());
            var title = tx != null ? Ledger.TypeNames.GetValueOrDefault(tx.Str("Type"), "Receipt") + " " + tx.Str("Ref")
                : contract != null ? "Rental Contract " + contract.Str("Ref") : "Rental Agreement " + online.Str("WebRef");
            var result = new JsonObject
            {
                ["EmailSubject"] = $"{storeName}: {title}",
                ["EmailBody"] = $"Dear {r.Store.Find("Customers", "Acct", owner).Str("Name")},\n\nattached is your {title.ToLowerInvariant()}.\n\nThank you,\n{storeName}"
            };

            var output = (r.Arg("OutputType") ?? "STREAM").ToUpperInvariant();
            switch (output)
            {
                case "STREAM":
                    result["PdfStream"] = Pdf(lines);
                    break;
                case "PRINT":
                    var station = Listener(r);
                    r.Store.Array("PrintJobs").Add(new JsonObject
                    {
                        ["Ref"] = reference, ["Workstation"] = station["UserNumber"]?.DeepClone(), ["User"] = r.Employee.Str("UserName"),
                        ["Printed"] = DateTime.Now.Iso(), ["Lines"] = lines.Select(l => (JsonNode)l).ToJsonArray()
                    });
                    break;
                case "EMAIL":
                    var to = r.Arg("OutputTo");
                    if (to == null || !Regex.IsMatch(to, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    {
                        throw Request.Fail("Please enter a valid email address.", "InvalidEmail");
                    }
                    r.Store.Mail(to, result.Str("EmailSubject"), result.Str("EmailBody"), title.Replace(' ', '-') + ".pdf");
                    break;
                default:
                    throw Request.Fail("Unknown output type " + output + ".", "UnknownOutput");
            }
            return result;
        }

        private static string Money(decimal value)
        {
            return value.ToString("#,##0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A receipt line: text on the left, amount on the right of 40 columns.
        /// </summary>
        private static string Row(string text, string amount = "")
        {
            text ??= "";
            var room = 39 - amount.Length;
            return (text.Length > room ? text.Substring(0, room) : text).PadRight(room) + " " + amount;
        }

        private static List<string> Head(Store store, JsonObject source, string title, DateTime date)
        {
            var location = store.Find("Locations", "Id", source.Str("Loc"));
            var customer = store.Find("Customers", "Acct", source.Str("Acct"));
            return new List<string>
            {
                $"{location.Str("Desc")} ({location.Str("ShortDesc")})", title.ToUpperInvariant(), $"Date: {date:MM/dd/yyyy HH:mm}",
                customer == null ? "Customer: cash sale" : $"Customer: {customer.Str("Name")} ({source.Str("Acct")})", new string('-', 40)
            };
        }

        private static List<string> SaleLines(Store store, JsonObject tx)
        {
            var lines = Head(store, tx, Ledger.TypeNames.GetValueOrDefault(tx.Str("Type"), "Receipt") + " " + tx.Str("Ref"), tx.Date("Date"));
            if (tx.Str("Item") != null)
            {
                lines.Insert(lines.Count - 1, $"Item: {tx.Str("Item")} - {tx.Str("Status")}");
            }
            if (tx.Str("EstReceived") != null)
            {
                lines.Insert(lines.Count - 1, $"Est. received: {tx.Date("EstReceived"):MM/dd/yyyy}");
            }
            if (tx.Str("Due") != null)
            {
                lines.Insert(lines.Count - 1, $"Due back: {tx.Date("Due"):MM/dd/yyyy}" + (tx.Str("Returned") == null ? "" : $", returned {tx.Date("Returned"):MM/dd/yyyy}"));
            }
            foreach (var line in (tx["Lines"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                lines.Add(Row($"{line.Num("Qty"):0.##} x {Ledger.LineText(store, line)}", Money(line.Num("Qty") * line.Num("Price"))));
                if (line.Str("Serial") != null)
                {
                    lines.Add("    Serial " + line.Str("Serial"));
                }
                if (line.Num("Discount") != 0)
                {
                    lines.Add(Row("    Discount", Money(-line.Num("Discount"))));
                }
            }
            var sums = Ledger.Sum(store, tx);
            var tax = Ledger.Authority(store, tx);
            lines.AddRange(new[]
            {
                new string('-', 40), Row("Subtotal", Money(sums.Sub)), Row($"Tax {tax.Str("Desc")} {sums.Rate * 100:0.##}%", Money(sums.Tax)),
                Row("Total", Money(sums.Total)), Row(tx["Deposits"] != null ? "Deposits" : "Paid", Money(sums.Paid)), Row("Balance due", Money(sums.Balance))
            });
            return lines;
        }

        private static List<string> ContractLines(Store store, JsonObject contract)
        {
            var f = Ledger.Figure(store, contract, DateTime.Today);
            var lines = Head(store, contract, $"Rental Contract {contract.Str("Ref")} (#{contract.Str("Sub")})", contract.Date("Start"));
            lines.Insert(lines.Count - 1, $"Student: {contract.Str("Student")}, {contract.Str("School")}");
            foreach (var item in (contract["Items"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                lines.Add(Row(Ledger.LineText(store, item), Money(contract.Num("Price"))));
                lines.Add("    Serial " + item.Str("Serial"));
            }
            lines.Add(Row($"{contract.Str("Term")} payments of", Money(f.Monthly)));
            lines.Add(new string('-', 40));
            foreach (var pay in (contract["Payments"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                lines.Add(Row($"Payment {pay.Date("Date"):MM/dd/yyyy} {pay.Str("Ref")}", Money(pay.Num("Amount"))));
            }
            lines.AddRange(new[]
            {
                new string('-', 40), Row("Paid to date", Money(f.Paid)), Row("Amount due", Money(f.AmountDue)),
                f.Returned ? "Returned " + contract.Date("Returned").ToString("MM/dd/yyyy") : Row($"Next payment #{f.NextNumber} {f.NextDate:MM/dd/yyyy}", Money(f.NextAmount)),
                Row("Payoff", Money(f.Payoff))
            });
            return lines;
        }

        /// <summary>
        /// A one-page PDF (Courier 9 pt) of the lines, base64 encoded.
        /// </summary>
        public static string Pdf(IList<string> lines)
        {
            var height = 40 + lines.Count * 11;
            string Escape(string s) => Regex.Replace(s, @"[^\x20-\x7E]", "?").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var text = $"BT /F1 9 Tf 11 TL 20 {height - 24} Td " + string.Join(" ", lines.Select(l => $"({Escape(l)}) Tj T*")) + " ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 260 {height}] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append($"{offset:D10} 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(pdf.ToString()));
        }

        #endregion

        #region [ Labels and scans ]

        /// <summary>
        /// Queues a barcode label for each of Items (by SkuPk or Sku, serial by SasPk or Serial,
        /// Qty copies) on the listening OutputWorkstation; unknown items come back as ErrorItems.
        /// </summary>
        private static JsonObject BarcodeLabels(Request r)
        {
            var station = Listener(r);
            var items = r.List("Items").OfType<JsonObject>().ToList();
            if (items.Count == 0)
            {
                throw Request.Fail("No items sent to print.", "NoItems");
            }

            var labels = new JsonArray();
            var errors = new JsonArray();
            var loc = (long)station.Num("LocationId");
            foreach (var item in items)
            {
                var code = item.Str("Serial") ?? item.Str("Sku");
                var unit = InventoryCalls.Serials(r.Store).FirstOrDefault(u => item.Str("SasPk") != null && u.Serial.Str("SasPk") == item.Str("SasPk"))
                    ?? InventoryCalls.Skus(r.Store).FirstOrDefault(u => item.Str("SkuPk") != null && u.Sku.Str("SkuPk") == item.Str("SkuPk"))
                    ?? (code == null ? null : InventoryCalls.Lookup(r.Store, code).FirstOrDefault());
                if (unit == null)
                {
                    errors.Add(new JsonObject { ["ErrorMessage"] = $"Item {code ?? item.Str("SkuPk")} was not found." });
                    continue;
                }
                var detail = InventoryCalls.Detail(r.Store, unit with { ResultType = "SKU" }, false);
                var price = ((detail["VariantDetails"] as JsonArray)?[0]?["LocationDetails"] as JsonArray)?.FirstOrDefault(l => l["LocationInfo"].Str("Id") == loc.ToString());
                labels.Add(new JsonObject
                {
                    ["Sku"] = unit.Sku.Str("Sku"), ["Serial"] = unit.Serial.Str("Serial"), ["Description"] = unit.Item.Str("Description"),
                    ["Barcode"] = (unit.Sku["Barcodes"] as JsonArray)?.FirstOrDefault().Text() ?? unit.Sku.Str("Sku"),
                    ["Price"] = price?["CustomerPrice"]?.DeepClone(), ["Copies"] = Math.Max(1, item.Num("Qty") + item.Num("Quantity"))
                });
            }
            if (errors.Count > 0)
            {
                throw Request.Fail($"{errors.Count} of {items.Count} labels could not be printed.", "LabelErrors", new JsonObject { ["ErrorItems"] = errors });
            }
            r.Store.Array("LabelJobs").Add(new JsonObject
            {
                ["Workstation"] = station["UserNumber"]?.DeepClone(), ["User"] = r.Employee.Str("UserName"), ["Printed"] = DateTime.Now.Iso(), ["Labels"] = labels
            });
            return new JsonObject { ["ErrorItems"] = new JsonArray() };
        }

        /// <summary>
        /// Hands a scanned Value to the listening workstation at the caller's location, as if
        /// scanned there.
        /// </summary>
        private static JsonObject Scanner(Request r)
        {
            var value = r.Arg("Value") ?? throw Request.Fail("Nothing was scanned.", "EmptyScan");
            var location = r.Location;
            var station = r.Store.List("Workstations").FirstOrDefault(w => w.Str("LocationId") == location.Str("Id") && w.Flag("IsListening"))
                ?? throw Request.Fail($"No workstation at {location.Str("Desc")} is listening for scans.", "NotListening");
            r.Store.Array("Scans").Add(new JsonObject
            {
                ["Workstation"] = station["UserNumber"]?.DeepClone(), ["User"] = r.Employee.Str("UserName"), ["Value"] = value.Trim(), ["Scanned"] = DateTime.Now.Iso()
            });
            return null;
        }

        #endregion
    }
}
