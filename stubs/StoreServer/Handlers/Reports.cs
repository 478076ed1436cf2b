// Stands in for the store REST server's report calls: ReportingOptions and Reporting (a report
// printed at a workstation or emailed, src/ViewModels/ReportsViewModel.cs) and
// DashboardReportTypes and DashboardReport (the pie chart of src/ViewModels/DashboardViewModel.cs),
// summing the recorded sales by the report's grouping over the chosen dates.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StoreServer.Handlers
{
    public static class ReportCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET ReportingOptions", ReportingOptions)
                 .Add("GET Reporting", Reporting)
                 .Add("GET DashboardReportTypes", DashboardReportTypes)
                 .Add("GET DashboardReport", DashboardReport);
        }

        #region [ Figures ]

        /// <summary>
        /// Slice colors (ARGB) in the order of the slices.
        /// </summary>
        private static readonly uint[] Colors = { 0xFF1E88E5, 0xFF43A047, 0xFFFB8C00, 0xFF8E24AA, 0xFFE53935, 0xFF00897B, 0xFF6D4C41, 0xFF3949AB };

        /// <summary>
        /// A preference's key: its report's id times 100 plus its own id.
        /// </summary>
        private static long PrefKey(JsonObject report, JsonObject pref) => (long)report.Num("Id") * 100 + (long)pref.Num("Id");

        /// <summary>
        /// The days a range covers: D0 today, Dn the last n days, W0 this week, M0 this month, Y0
        /// this year (to today).
        /// </summary>
        private static (DateTime From, DateTime To) Range(string range)
        {
            var today = DateTime.Today;
            var m = Regex.Match(range ?? "D0", @"^([DWMY])(\d+)$");
            var n = m.Success ? int.Parse(m.Groups[2].Value) : 0;
            return (m.Success ? m.Groups[1].Value : "D") switch
            {
                "W" => (today.AddDays(-(int)today.DayOfWeek - 7 * n), today),
                "M" => (new DateTime(today.Year, today.Month, 1).AddMonths(-n), today),
                "Y" => (new DateTime(today.Year - n, 1, 1), today),
                _ => (today.AddDays(-n), today)
            };
        }

        private static readonly HashSet<string> SaleTypes = new HashSet<string> { "INV", "ORD", "SVC", "STR" };

        /// <summary>
        /// The report's groups and totals: the net sales lines (invoices, orders, service tickets,
        /// short-term rentals) dated From to To at the location (all when null), grouped by
        /// category, employee, location or kind; RentDue sums the open contracts' amounts due.
        /// </summary>
        private static List<(string Name, decimal Total)> Figures(Store store, JsonObject report, DateTime from, DateTime to, JsonObject location)
        {
            var group = report.Str("Group");
            if (group == "RentDue")
            {
                return store.List("Contracts").Where(c => c.Str("Returned") == null && (location == null || c.Str("Loc") == location.Str("Id")))
                    .GroupBy(c => store.Find("Locations", "Id", c.Str("Loc")).Str("Desc"))
                    .Select(g => (g.Key, g.Sum(c => Ledger.Figure(store, c, to).AmountDue))).Where(x => x.Item2 > 0).OrderByDescending(x => x.Item2).ToList();
            }
            var lines = store.List("Transactions").Where(t => SaleTypes.Contains(t.Str("Type")) && t.Date("Date").Date >= from.Date && t.Date("Date").Date <= to.Date
                    && (location == null || t.Str("Loc") == location.Str("Id")))
                .SelectMany(t => Stock.Objects(t["Lines"]).Select(l => (Tx: t, Line: l)));
            string Key((JsonObject Tx, JsonObject Line) x) => group switch
            {
                "Employee" => store.Find("Employees", "UserName", x.Tx.Str("Employee")) is JsonObject e ? $"{e.Str("FirstName")} {e.Str("LastName")}" : x.Tx.Str("Employee") ?? "Web",
                "Location" => store.Find("Locations", "Id", x.Tx.Str("Loc")).Str("Desc"),
                "Type" => Ledger.TypeNames.GetValueOrDefault(x.Tx.Str("Type")),
                _ => x.Tx.Str("Type") == "SVC" ? "Service" : store.Find("Categories", "Number", InventoryCalls.Lookup(store, x.Line.Str("Sku")).FirstOrDefault()?.Item.Str("Category") ?? x.Line.Str("NicsCat")).Str("Description") ?? "Other"
            };
            return lines.GroupBy(x => Key(x) ?? "Other").Select(g => (g.Key, g.Sum(x => Ledger.LineAmount(x.Line)))).OrderByDescending(x => x.Item2).ToList();
        }

        private static JsonObject Report(Store store, string id)
        {
            return store.Find("Reports", "Id", id) ?? throw Request.Fail("No report selected", "ReportNotFound");
        }

        /// <summary>
        /// The preference a key names: a full key (report x 100 + preference) or, with the report
        /// known, the preference's own id.
        /// </summary>
        private static (JsonObject Report, JsonObject Pref) Pref(Store store, long key, string reportId)
        {
            var report = key >= 100 ? store.Find("Reports", "Id", (key / 100).ToString()) : reportId == null ? null : store.Find("Reports", "Id", reportId);
            var pref = store.Find("ReportPrefs", "Id", (key % 100).ToString());
            return report == null || pref == null || reportId != null && report.Str("Id") != reportId ? throw Request.Fail("No report preference selected", "PrefNotFound") : (report, pref);
        }

        #endregion

        #region [ Printed reports ]

        private static JsonObject ReportingOptions(Request r)
        {
            var prefs = r.Store.List("ReportPrefs").ToList();
            var list = r.Store.List("Reports").Select(x => (JsonNode)new JsonObject
            {
                ["ReportName"] = x.Str("Name"), ["ReportId"] = x["Id"]?.DeepClone(),
                ["Prefs"] = prefs.Select(p => (JsonNode)new JsonObject { ["PrefId"] = PrefKey(x, p), ["Name"] = p.Str("Name") }).ToJsonArray()
            });
            return new JsonObject { ["Reports"] = list.ToJsonArray() };
        }

        /// <summary>
        /// Runs ReportId with PrefId (its date range) over every location: OutputType PRINT queues
        /// it on the listening OutputWorkstation, EMAIL mails it to each address of OutputTo
        /// (separated by ';').
        /// </summary>
        private static JsonObject Reporting(Request r)
        {
            var report = Report(r.Store, r.Arg("ReportId"));
            var (_, pref) = Pref(r.Store, r.Long("PrefId"), report.Str("Id"));
            var (from, to) = Range(pref.Str("Range"));
            var figures = Figures(r.Store, report, from, to, null);
            var money = CultureInfo.InvariantCulture;
            var lines = new List<string> { report.Str("Name").ToUpperInvariant(), $"{pref.Str("Name")}: {from:MM/dd/yyyy} - {to:MM/dd/yyyy}", new string('-', 40) };
            lines.AddRange(figures.Select(f => f.Name.PadRight(28).Substring(0, 28) + f.Total.ToString("#,##0.00", money).PadLeft(12)));
            lines.Add(new string('-', 40));
            lines.Add("Total".PadRight(28) + figures.Sum(f => f.Total).ToString("#,##0.00", money).PadLeft(12));

            switch ((r.Arg("OutputType") ?? "").ToUpperInvariant())
            {
                case "PRINT":
                    var station = PrintingCalls.Listener(r);
                    r.Store.Array("PrintJobs").Add(new JsonObject
                    {
                        ["Report"] = report.Str("Name"), ["Workstation"] = station["UserNumber"]?.DeepClone(), ["User"] = r.Employee.Str("UserName"),
                        ["Printed"] = DateTime.Now.Iso(), ["Lines"] = lines.Select(l => (JsonNode)l).ToJsonArray()
                    });
                    break;
                case "EMAIL":
                    var to2 = (r.Arg("OutputTo") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                    if (to2.Length == 0 || to2.Any(a => !Regex.IsMatch(a, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")))
                    {
                        throw Request.Fail("Please enter a valid email address.", "InvalidEmail");
                    }
                    foreach (var address in to2)
                    {
                        r.Store.Mail(address, report.Str("Name") + " - " + pref.Str("Name"), string.Join("\n", lines), report.Str("Name").Replace(' ', '-') + ".pdf");
                    }
                    break;
                default:
                    throw Request.Fail("Please choose to print or email the report.", "UnknownOutput");
            }
            return null;
        }

        #endregion

        #region [ Dashboard ]

        private static JsonObject DashboardReportTypes(Request r)
        {
            var prefs = r.Store.List("ReportPrefs").ToList();
            var list = r.Store.List("Reports").Where(x => x.Flag("Chart", true)).Select(x => (JsonNode)new JsonObject
            {
                ["Key"] = x["Id"]?.DeepClone(), ["Name"] = x.Str("Name"),
                ["ReportPrefs"] = prefs.Select(p =>
                {
                    var (from, to) = Range(p.Str("Range"));
                    return (JsonNode)new JsonObject { ["Key"] = PrefKey(x, p), ["Name"] = p.Str("Name"), ["StartDate"] = from.Iso(), ["EndDate"] = to.Iso() };
                }).ToJsonArray()
            });
            return new JsonObject { ["ReportTypes"] = list.ToJsonArray() };
        }

        /// <summary>
        /// The slices of a chart at LocationCode (every location for none or ALL): by ReportPrefId
        /// (its report and dates) or, for a custom range, ReportDataId from DateFrom to DateTo;
        /// each with its total, share of the whole (percent) and color.
        /// </summary>
        private static JsonObject DashboardReport(Request r)
        {
            try
            {
                return Chart(r);
            }
            catch (CallError e) when (e.Data == null)
            {
                // The app reads ReportItems even from an error answer.
                throw Request.Fail(e.Message, e.Code, new JsonObject { ["ReportItems"] = new JsonArray() });
            }
        }

        private static JsonObject Chart(Request r)
        {
            JsonObject report;
            DateTime from, to;
            if (r.Long("ReportPrefId") > 0)
            {
                var (rep, pref) = Pref(r.Store, r.Long("ReportPrefId"), null);
                (report, (from, to)) = (rep, Range(pref.Str("Range")));
            }
            else
            {
                report = r.Store.Find("Reports", "Id", r.Arg("ReportDataId")) ?? throw Request.Fail("Report Type cannot be empty", "ReportNotFound");
                (from, to) = (r.Args.Date("DateFrom"), r.Args.Date("DateTo"));
                if (from == default || to == default || from.Date > to.Date)
                {
                    throw Request.Fail("Please choose a start date on or before the end date.", "BadDates");
                }
            }
            var code = r.Arg("LocationCode");
            var location = code == null || code.Same("ALL") ? null : r.Store.Find("Locations", "ShortDesc", code) ?? throw Request.Fail($"Unknown location {code}.", "UnknownLocation");
            var figures = Figures(r.Store, report, from, to, location);
            var total = figures.Sum(f => f.Total);
            return new JsonObject
            {
                ["ReportItems"] = figures.Select((f, i) => (JsonNode)new JsonObject
                {
                    ["Description"] = f.Name, ["Color"] = unchecked((int)Colors[i % Colors.Length]), ["Total"] = f.Total,
                    ["Percentage"] = total == 0 ? 0 : Math.Round(f.Total * 100 / total, 2)
                }).ToJsonArray()
            };
        }

        #endregion
    }
}
