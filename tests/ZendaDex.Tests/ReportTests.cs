/*
 * Checks printed and emailed reports and the dashboard chart by driving the app with scripted
 * steps, then reading what the server stored in its Store. Admin signs in, waits once more, and
 * runs the given commands. Report builds the shared step list: it picks a report and the This
 * Month preference, taps Go and answers the output sheet, leaving the workstation prompt to the
 * test. The dashboard test parses the chart text from the page and compares the total of the
 * slices with a sum computed from stored transactions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Reports printed at a workstation or emailed, and the analytic dashboard's pie chart, through
    /// the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class ReportTests
    {
        readonly StoreServerFixture store;

        public ReportTests(StoreServerFixture store) => this.store = store;

        Store Data => store.Server.Services.GetRequiredService<Store>();

        AppSession Admin(params string[] commands)
        {
            var app = new AppSession(store);
            // A second wait lets the home page and menu settle on a slow first start.
            app.SignIn("admin", "Admin#2024");
            app.Run("wait");
            app.Run(commands);
            return app;
        }

        /// <summary>Opens Reports, picks the report and preference and taps Go, answering the output sheet.</summary>
        static string[] Report(string report, string output) =>
            new[] { "tap Reports", "wait", $"pick reportPicker {report}", "pick prefPicker This Month", "tap Go", $"answer {output}", "wait" };

        #region [ Printed reports ]

        [Fact]
        public void PrintAReportAtAWorkstation()
        {
            // Counting before and after, instead of checking a total, lets the test pass however
            // many jobs earlier tests have printed to the shared store.
            var printed = Data.List("PrintJobs").Count(j => j.Str("Report") == "Sales by Location");
            using var app = Admin(Report("Sales by Location", "Print"));
            // Answering the workstation choice sends the job, and a success alert follows.
            Assert.Contains("[alert] Success!: Report sent.", app.Run("answer NW Back Office", "wait"));

            var job = Data.List("PrintJobs").Last(j => j.Str("Report") == "Sales by Location");
            Assert.Equal(printed + 1, Data.List("PrintJobs").Count(j => j.Str("Report") == "Sales by Location"));
            // The stored job carries the chosen workstation's id and the signed-in user.
            Assert.Equal(("12", "admin"), (job.Str("Workstation"), job.Str("User")));
        }

        [Fact]
        public void EmailAReport()
        {
            // A fresh GUID in the address lets Single find only this test's mail in the outbox.
            var to = $"rep{Guid.NewGuid():N}@example.com";
            using var app = Admin(Report("Sales by Employee", "Email"));
            // The email path also asks for a workstation before it prompts for the address.
            Assert.Contains("[prompt] Enter Email", app.Run("answer NW Front Counter", "wait"));
            Assert.Contains("[alert] Success!: Report sent.", app.Run($"answer {to}", "wait"));

            var mail = Data.List("Outbox").Single(m => m.Str("To") == to);
            Assert.Equal("Sales by Employee - This Month", mail.Str("Subject"));
            // The body opens with the report name in capitals.
            Assert.StartsWith("SALES BY EMPLOYEE", mail.Str("Body"));
        }

        [Theory]
        [InlineData("tap Go", "No report selected.")]
        [InlineData("pick reportPicker Sales by Type", "No report preference selected.")]
        public void GoChecksTheReportAndItsPreference(string step, string message)
        {
            // With the first row, Go is tapped twice and the second tap must show the same alert.
            using var app = Admin("tap Reports", "wait", step);
            Assert.Contains($"[alert] Alert: {message}", app.Run("tap Go"));
        }

        [Fact]
        public void AnEmailAddressTheServerRefusesIsShown()
        {
            using var app = Admin(Report("Sales by Type", "Email"));
            // The workstation is answered first; the address "nobody" then comes back as an alert
            // instead of a success.
            Assert.Contains("[alert] Alert!: Please enter a valid email address.", app.Run("answer NW Front Counter", "wait", "answer nobody", "wait"));
        }

        #endregion

        #region [ Dashboard ]

        [Fact]
        public void TheDashboardChartsTheSalesOfTheYearByType()
        {
            // Picks the report type and the This Year preference before generating, so the chart
            // covers the calendar year so far.
            using var app = Admin("tap Analytic Chart", "wait", "pick reportTypePicker Sales by Type", "pick reportTypePrefPicker This Year",
                "tap Generate Analytic Chart", "wait");
            var page = app.Show();
            Assert.Contains("page ChartsView \"Dashboard\"", page);

            // The pie lists the same slices as the list below it, and they add up to the year's
            // sales lines at the user's store (North West).
            var chart = Regex.Match(page, @"\[Chart chart\]\n((?:    \d+: .*\n)+)").Groups[1].Value;
            // The captured chart block must appear word for word right after the salesReport list
            // header, so the pie and the list show the same rows in the same order.
            Assert.Contains("[List salesReport]\n" + chart, page);
            // Each slice line ends in "| amount", so "0: X | 1234.50" yields 1234.50; the
            // invariant culture reads the point as a decimal separator under any machine locale.
            var slices = Regex.Matches(chart, @": .* \| ([\d.]+)\n").Select(m => decimal.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            var types = new[] { "INV", "ORD", "SVC", "STR" };
            // Adds every line of the four sale types at location "1", dated this year up to today,
            // priced by Ledger.LineAmount; transactions dated after today are left out.
            var year = Data.List("Transactions").Where(t => types.Contains(t.Str("Type")) && t.Str("Loc") == "1" && t.Date("Date").Year == DateTime.Today.Year && t.Date("Date").Date <= DateTime.Today)
                .SelectMany(t => t["Lines"].AsArray()).Sum(Ledger.LineAmount);
            // Without this check, an empty chart would equal a zero total and pass.
            Assert.NotEmpty(slices);
            Assert.Equal(year, slices.Sum());
        }

        [Theory]
        [InlineData(new string[0], "Alert: Report Type cannot be empty. Kindly pick a report type.")]
        [InlineData(new[] { "pick reportTypePicker Sales by Category" }, "Alert: Please select Report type preference.")]
        [InlineData(new[] { "pick reportTypePicker Sales by Category", "pick reportTypePrefPicker Custom", "type startDatePicker 2001-01-01", "type endDatePicker 2001-01-31" },
            "No Data: No data for entered dates and/or location.")]
        public void GenerateChecksTheChoicesAndTheData(string[] steps, string message)
        {
            using var app = Admin("tap Analytic Chart", "wait");
            app.Run(steps);
            // Each row either leaves a choice out or uses a 2001 date range with no sales, and
            // Generate answers each with its own alert.
            Assert.Contains($"[alert] {message}", app.Run("tap Generate Analytic Chart", "wait"));
            // After the alert the app stays on the Dashboard page instead of opening the chart.
            Assert.Contains("page Dashboard", app.Show());
        }

        #endregion
    }
}
