/*
 * Exercises web order picking, the time clock, service check-in, the service timer and the teacher
 * schedule. Open signs in as a given user and taps one menu entry, and each test then scripts
 * taps, typed text and answers. Results are checked twice: in the text the app shows, and in the
 * web order, time clock and transaction records in the server's Store. Submit is the check-in
 * helper: it reads the receipt number from the print sheet, declines printing and looks up the
 * ticket by that reference. Two tests sleep so that a recording or a timer runs for a measurable
 * time.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Web order picking, the time clock, service check-in, the service timer and the teacher
    /// schedule, each run from the side menu through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class ServiceTests
    {
        readonly StoreServerFixture store;

        public ServiceTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolved on each access, so reads after a UI step see the server's current records.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// The user passed in decides which menu rights apply and which records the test looks up,
        /// since punches are matched by user name.
        /// </summary>
        AppSession Open(string user, string password, string menu)
        {
            var app = new AppSession(store);
            app.SignIn(user, password);
            app.Run($"tap {menu}", "wait");
            return app;
        }

        #region [ Pick web orders ]

        [Fact]
        public void PickingAWebOrderRecordsThePickedQuantity()
        {
            using var app = Open("admin", "Admin#2024", "Pick Orders");
            // The last column reads No for an order not yet fully picked, and Yes for a fully
            // picked one.
            Assert.Contains("W5002 | Li Wei | 2 | No", app.Show());

            app.Run("tap W5002", "wait");
            Assert.Contains("PickOrderItemsView", app.Show());
            // The tapped switch marks one unit as picked; Submit sends that pick to the server.
            Assert.Contains("Picked items submitted successfully", app.Run("tap Switch 1", "tap Submit", "wait"));
            app.Run("answer OK", "wait");

            // Stock.Objects reads the order's Items array; the ACVO item must now hold Picked 1.
            var item = Stock.Objects(Data.Find("WebOrders", "Ref", "W5002")["Items"]).First(i => i.Str("Sku") == "ACVO");
            Assert.Equal(1, item.Num("Picked"));
            Assert.Contains("PickOrdersView", app.Show());
        }

        [Fact]
        public void FullyPickedOrdersListOnlyWhenAsked()
        {
            using var app = Open("admin", "Admin#2024", "Pick Orders");
            // Fully picked orders are hidden until the toggle is turned on.
            Assert.DoesNotContain("W5003", app.Show());
            app.Run("toggle showFullyPickedBox", "wait");
            Assert.Contains("W5003 | Noah Brooks | 1 | Yes", app.Show());
        }

        [Fact]
        public void PickingChecksTheOrderAndTheQuantities()
        {
            using var app = Open("admin", "Admin#2024", "Pick Orders");
            // Typing a reference looks the order up at once; an unknown one raises an alert.
            Assert.Contains("Web order not found!", app.Run("type refTxt W9999", "wait"));
            app.Run("answer OK", "type refTxt W5001", "wait");
            Assert.Contains("No picked items to submit", app.Run("tap Submit", "wait"));
            app.Run("answer OK");
            // A picked quantity above what remains is refused as soon as it is typed, before any
            // submit.
            Assert.Contains("cannot be greater that items remaining", app.Run("type Currently Picked 5"));
        }

        #endregion

        #region [ Time clock ]

        [Fact]
        public void ClockingInRecordsThePunchWithItsNotes()
        {
            using var app = Open("jlee", "Lessons#2024", "Clock In/Out");
            // Notes typed before clocking in are stored with the punch.
            Assert.Contains("Clocked in successfully.", app.Run("type Notes Lesson prep", "tap Clock In", "wait"));
            app.Run("answer OK", "wait");
            Assert.Contains("Clocked in last", app.Show());

            var punch = Data.List("TimeClock").Last(p => p.Str("User") == "jlee");
            Assert.Equal("Lesson prep", punch.Str("Notes"));
            // A null Out marks the punch as still open.
            Assert.Null(punch.Str("Out"));
        }

        [Fact]
        public void APunchAfterPickingAnotherLocationIsRecordedThere()
        {
            using var app = Open("clerk", "Clerk#2024", "Clock In/Out");
            // Changing the location must not bring up an error on the page.
            Assert.DoesNotContain("[error]", app.Run("pick locationPicker Tacoma", "wait"));

            // Clocking in at another location asks for confirmation; after Yes the punch is
            // recorded at location 3.
            Assert.Contains("Clocked in successfully.", app.Run("tap Clock In", "wait", "answer Yes", "wait"));
            Assert.Equal(3, Data.List("TimeClock").Last(p => p.Str("User") == "clerk").Num("Loc"));
        }

        [Fact]
        public void ASecondClockOutPostsOnlyWhenConfirmed()
        {
            using var app = Open("admin", "Admin#2024", "Clock In/Out");
            // Recounts on each call, so before and after values isolate this test's effect.
            int Punches() => Data.List("TimeClock").Count(p => p.Str("User") == "admin");
            var before = Punches();

            // The admin is already clocked out in the data, so the app warns first.
            Assert.Contains("You already clock out", app.Run("tap Clock Out", "wait"));
            app.Run("answer No", "wait");
            // Answering No posts nothing, so the count is unchanged.
            Assert.Equal(before, Punches());

            app.Run("tap Clock Out", "wait");
            Assert.Contains("Clocked out successfully.", app.Run("answer Yes", "wait"));
            // A confirmed second clock out is stored with MissedIn set.
            Assert.True(Data.List("TimeClock").Last(p => p.Str("User") == "admin").Flag("MissedIn"));
        }

        #endregion

        #region [ Service check-in ]

        /// <summary>Submits the check-in, declines to print and returns the new ticket.</summary>
        JsonObject Submit(AppSession app)
        {
            // The print sheet names the new ticket as "Receipt (#n)", so "Receipt (#500417)" gives
            // "500417".
            var sheet = app.Run("tap Submit", "wait");
            var reference = Regex.Match(sheet, @"Receipt \(#(\d+)\)").Groups[1].Value;
            // Cancel Print closes the sheet without printing.
            app.Run("answer Cancel Print", "wait");
            return Data.Find("Transactions", "Ref", reference);
        }

        [Fact]
        public void CheckingInASerialOpensATicketForItsOwner()
        {
            using var app = Open("admin", "Admin#2024", "Service Check In");
            // Typing a serial looks up its owner and selects that customer.
            app.Run("type serialTxt YC10388", "wait");
            Assert.Contains("Emma Carter (1001)", app.Show());

            app.Run("type Notes Sticky B-flat key");
            var ticket = Submit(app);
            // The ticket records the owner's account number and the typed note.
            Assert.Equal(1001, ticket.Num("Acct"));
            Assert.Equal("Sticky B-flat key", ticket.Str("Notes"));
            // After the submit the form is empty again, showing the customer search button.
            Assert.Contains("Search Customer", app.Show());
        }

        [Fact]
        public void AVoiceNoteAloneIsEnoughForATicket()
        {
            using var app = Open("admin", "Admin#2024", "Service Check In");
            app.Run("type serialTxt YC10388", "wait", "tap Record", "wait");
            // The recording runs for 1.5 real seconds before it is stopped, so there is audio to
            // attach.
            Thread.Sleep(1500);
            app.Run("wait", "tap Stop", "wait");
            // With no typed note, the ticket is created from the recording alone and carries
            // VoiceNote.
            Assert.NotNull(Submit(app).Str("VoiceNote"));
        }

        [Fact]
        public void CheckInAsksForAnItemACustomerAndANote()
        {
            using var app = Open("admin", "Admin#2024", "Service Check In");
            // The checks run in order: item, then customer, then note; each OK dismisses an alert
            // before the next field is filled.
            Assert.Contains("Please input a SKU or Serial.", app.Run("tap Submit"));
            app.Run("answer OK", "type serialTxt YC10451", "wait");
            Assert.Contains("Please select a customer.", app.Run("tap Submit"));
            app.Run("answer OK", "tap Search Customer", "wait", "tap Emma Carter", "wait");
            Assert.Contains("Please add a note or record for a service request.", app.Run("tap Submit"));
        }

        [Fact]
        public void ASerialOfAnotherOwnerOffersToSwitchTheCustomer()
        {
            using var app = Open("admin", "Admin#2024", "Service Check In");
            app.Run("tap Search Customer", "wait", "tap Emma Carter", "wait");
            Assert.Contains("Emma Carter (1001)", app.Show());
            // The serial belongs to a different customer, so the app offers to switch to that
            // owner.
            Assert.Contains("does not match the customer on the serial", app.Run("type serialTxt YC10475", "wait"));
            app.Run("answer Yes", "wait");
            Assert.Contains("Li Wei (1003)", app.Show());
        }

        #endregion

        #region [ Service timer ]

        [Fact]
        public void TimingAServiceAddsTheTimeToItsLine()
        {
            using var app = Open("admin", "Admin#2024", "Service Timer");
            // Typing the ticket number loads the ticket and its customer.
            app.Run("type Ticket 500401", "wait");
            Assert.Contains("Customer: Emma Carter", app.Show());

            // A service line must be selected before Start; the page then shows that the timer is
            // running.
            app.Run("tap Bench labor", "wait", "tap Start", "wait");
            Assert.Contains("Running: True", app.Show());
            Thread.Sleep(1500);
            app.Run("tap Stop", "wait");

            var line = Stock.Objects(Data.Find("Transactions", "Ref", "500401")["Lines"]).First();
            // The stored time must exceed 1.25, a margin below the 1.5 seconds slept.
            Assert.True(line.Num("Time") > 1.25m);
            // Stopping clears TimerStart, so no timer is left running on the line.
            Assert.Null(line.Str("TimerStart"));
        }

        [Fact]
        public void TimerRefusesUnknownAndInvoicedTicketsAndCompletedServices()
        {
            using var app = Open("admin", "Admin#2024", "Service Timer");
            // The refusals are reached in turn: an unknown ticket, an invoiced ticket, then a
            // completed service on an open ticket.
            Assert.Contains("Service ticket does not exist.", app.Run("type Ticket 999999", "wait"));
            app.Run("answer Ok");
            Assert.Contains("flagged as invoiced it cannot be changed", app.Run("type Ticket 500402", "wait"));
            app.Run("answer Ok", "type Ticket 500401", "wait", "tap Pad replacement", "wait");
            Assert.Contains("This service is already completed.", app.Run("tap Complete"));
        }

        #endregion

        #region [ Teacher schedule ]

        [Fact]
        public void TeacherScheduleListsLessonsAndTheirStudents()
        {
            using var app = Open("jlee", "Lessons#2024", "View Schedule");
            Assert.Contains("Violin, private: Leo Park", app.Show());
            // Tapping a group lesson lists its students.
            Assert.Contains("Student Name: Ava Brooks", app.Run("tap String ensemble", "wait"));
        }

        [Fact]
        public void WeekViewListsOnlyThatWeeksLessons()
        {
            using var app = Open("jlee", "Lessons#2024", "View Schedule");
            app.Run("tap Week", "wait");
            // Captures the date in each "| yyyy-MM-dd HH:mm |" cell of the week view.
            var days = Regex.Matches(app.Show(), @"\| (\d{4}-\d{2}-\d{2}) \d{2}:\d{2} \|").Select(m => DateTime.Parse(m.Groups[1].Value)).ToList();
            // DayOfWeek is 0 on Sunday, so on a Wednesday (3) this steps back three days; the
            // allowed range runs from Sunday to Saturday.
            var sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            // Without this check, Assert.All would pass on an empty week.
            Assert.NotEmpty(days);
            Assert.All(days, d => Assert.InRange(d, sunday, sunday.AddDays(6)));
        }

        #endregion
    }
}
