// Stands in for the store REST server's staff calls: Employees (the filter screens' employee
// pickers), TimeClock GET/POST (src/ViewModels/TimeClockViewModel.cs) and GetInstructorSchedule
// (an instructor's lessons and free hours for the teacher schedule).
using System.Globalization;
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class StaffCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET Employees", Employees)
                 .Add("GET TimeClock", GetTimeClock)
                 .Add("POST TimeClock", PostTimeClock)
                 .Add("GET GetInstructorSchedule", GetInstructorSchedule);
        }

        private static string FullName(JsonObject e) => $"{e.Str("FirstName")} {e.Str("LastName")}";

        private static JsonObject Employees(Request r)
        {
            var list = r.Store.List("Employees").OrderBy(e => e.Str("LastName")).Select(e => (JsonNode)new JsonObject { ["LanId"] = e.Str("UserName"), ["Name"] = FullName(e) });
            return new JsonObject { ["Employees"] = list.ToJsonArray() };
        }

        #region [ Time clock ]

        private static JsonObject LastPunch(Request r)
        {
            return r.Store.List("TimeClock").Where(p => p.Str("User").Same(r.Employee.Str("UserName")))
                .OrderBy(p => p.Str("Out") == null ? p.Date("In") : p.Date("Out")).LastOrDefault();
        }

        /// <summary>
        /// Whether the caller is clocked in or out now, and the time of the last punch.
        /// </summary>
        private static JsonObject GetTimeClock(Request r)
        {
            var last = LastPunch(r);
            var clockedIn = last != null && last.Str("In") != null && last.Str("Out") == null;
            var result = new JsonObject { ["CurrentlyClockedIn"] = clockedIn, ["CurrentlyClockedOut"] = last != null && !clockedIn, ["LastClockActivity"] = null };
            if (last != null)
            {
                result["LastClockActivity"] = (clockedIn ? last.Date("In") : last.Date("Out")).Iso();
            }
            return result;
        }

        /// <summary>
        /// Punches the caller in or out at LocationId with Notes. Clocking in twice, or out
        /// without being in, is refused unless Override: the open punch is then left without an
        /// out time, or the out punch has no in time.
        /// </summary>
        private static JsonObject PostTimeClock(Request r)
        {
            var user = r.Employee.Str("UserName") ?? throw Request.Fail("Only staff can use the time clock.", "NotEmployee");
            var location = Stock.Location(r, "LocationId") ?? throw Request.Fail("Please select a location.", "MissingLocation");
            var (clockIn, clockOut, force) = (r.Flag("ClockIn", false), r.Flag("ClockOut", false), r.Flag("Override", false));
            if (clockIn == clockOut)
            {
                throw Request.Fail("Please choose to clock in or to clock out.", "BadPunch");
            }
            var last = LastPunch(r);
            var open = last != null && last.Str("Out") == null ? last : null;
            var now = DateTime.Now.Iso();
            if (clockIn)
            {
                if (open != null && !force)
                {
                    throw Request.Fail($"You are already clocked in since {open.Date("In"):MM/dd/yyyy h:mm tt}.", "AlreadyClockedIn");
                }
                if (open != null)
                {
                    open["MissedOut"] = true;
                    open["Out"] = null;
                    open["Closed"] = now;
                }
                r.Store.Array("TimeClock").Add(new JsonObject { ["User"] = user, ["In"] = now, ["Loc"] = location["Id"]?.DeepClone(), ["Notes"] = r.Arg("Notes") });
                return null;
            }
            if (open == null && !force)
            {
                throw Request.Fail(last == null ? "You are not clocked in." : $"You are already clocked out since {last.Date("Out"):MM/dd/yyyy h:mm tt}.", "NotClockedIn");
            }
            if (open != null && open.Str("Closed") == null)
            {
                open["Out"] = now;
                open["OutNotes"] = r.Arg("Notes");
            }
            else
            {
                r.Store.Array("TimeClock").Add(new JsonObject { ["User"] = user, ["In"] = null, ["Out"] = now, ["MissedIn"] = true, ["Loc"] = location["Id"]?.DeepClone(), ["Notes"] = r.Arg("Notes") });
            }
            return null;
        }

        #endregion

        #region [ Instructor schedule ]

        private static DateTime At(DateTime day, string time)
        {
            return day.Date + TimeSpan.Parse(time, CultureInfo.InvariantCulture);
        }

        private static JsonObject Slot(Store store, DateTime start, DateTime end, JsonObject source, bool free)
        {
            var students = Stock.Objects(source["Students"]).Select(s =>
            {
                var customer = store.Find("Customers", "Acct", s.Str("Acct"));
                return (JsonNode)new JsonObject { ["StudentName"] = s.Str("Student"), ["CustomerName"] = customer.Str("Name"), ["CustomerNumber"] = s.Str("Acct"), ["CustomerEmail"] = customer.Str("Email") };
            }).ToJsonArray();
            return new JsonObject
            {
                ["IsAvailability"] = free, ["Location"] = store.Find("Locations", "Id", source.Str("Loc")).Str("Desc"), ["StartTime"] = start.Iso(), ["EndTime"] = end.Iso(),
                ["Color"] = free ? "#FFE0E0E0" : source.Str("Color") ?? "#FF1E88E5", ["Desc"] = free ? "Available" : source.Str("Desc"),
                ["ApptDesc"] = free ? "Open for lessons" : $"{source.Str("Desc")}: {string.Join(", ", students.Select(s => s.Str("StudentName")))}", ["Students"] = students
            };
        }

        /// <summary>
        /// The weekly lessons and free hours of an instructor on each day from StartDate to
        /// EndDate (this week, Sunday to Saturday, by default).
        /// </summary>
        private static List<JsonObject> Week(Store store, string instructor, DateTime from, DateTime to)
        {
            var slots = new List<JsonObject>();
            for (var day = from.Date; day <= to.Date; day = day.AddDays(1))
            {
                foreach (var free in store.List("Availability").Where(a => a.Str("Instructor").Same(instructor) && (long)a.Num("Day") == (long)day.DayOfWeek))
                {
                    slots.Add(Slot(store, At(day, free.Str("From")), At(day, free.Str("To")), free, true));
                }
                foreach (var lesson in store.List("Lessons").Where(l => l.Str("Instructor").Same(instructor) && (long)l.Num("Day") == (long)day.DayOfWeek))
                {
                    var start = At(day, lesson.Str("Start"));
                    slots.Add(Slot(store, start, start.AddMinutes((double)lesson.Num("Minutes")), lesson, false));
                }
            }
            return slots.OrderBy(s => s.Date("StartTime")).ToList();
        }

        /// <summary>
        /// The lessons (with their students) and free hours of Instructor (a user name; the caller
        /// by default) from StartDate to EndDate, and every instructor's in ScheduleByInstructor.
        /// </summary>
        private static JsonObject GetInstructorSchedule(Request r)
        {
            var sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            var from = r.Date("StartDate", "DateFrom", "FromDate", "Start") ?? sunday;
            var to = r.Date("EndDate", "DateTo", "ToDate", "End") ?? from.AddDays(6);
            if (to < from || (to - from).TotalDays > 62)
            {
                throw Request.Fail("Please choose up to two months, the start before the end.", "BadDates");
            }
            var name = r.Arg("Instructor", "LanId", "InstructorLanId") ?? r.Employee.Str("UserName");
            var instructors = r.Store.List("Employees").Where(e => r.Store.List("Lessons").Any(l => l.Str("Instructor").Same(e.Str("UserName")))).ToList();
            if (!instructors.Any(e => e.Str("UserName").Same(name)))
            {
                throw Request.Fail($"{name} has no lessons scheduled.", "NotInstructor", new JsonObject { ["InstructorSchedule"] = new JsonArray() });
            }
            var mine = Week(r.Store, name, from, to);
            return new JsonObject
            {
                ["InstructorSchedule"] = mine.Select(s => (JsonNode)s).ToJsonArray(),
                ["InstructorTimeInfo"] = new JsonObject
                {
                    ["Lessons"] = mine.Count(s => !s.Flag("IsAvailability")),
                    ["LessonMinutes"] = mine.Where(s => !s.Flag("IsAvailability")).Sum(s => (s.Date("EndTime") - s.Date("StartTime")).TotalMinutes)
                },
                ["ScheduleByInstructor"] = instructors.Select(e =>
                {
                    var free = r.Store.List("Availability").FirstOrDefault(a => a.Str("Instructor").Same(e.Str("UserName")));
                    var first = free == null ? default : At(sunday.AddDays((double)free.Num("Day")), free.Str("From"));
                    return (JsonNode)new JsonObject
                    {
                        ["InstructorInfo"] = new JsonObject
                        {
                            ["Id"] = e["Id"]?.DeepClone(), ["Name"] = FullName(e), ["Email"] = e.Str("Email"), ["Topic"] = $"<p>{FullName(e)}</p>",
                            ["InstructorAvailabilityInfo"] = free == null ? null : new JsonObject
                            {
                                ["StartTime"] = first.Iso(), ["StartTimeString"] = first.ToString("h:mm tt", CultureInfo.InvariantCulture),
                                ["Length"] = (int)(TimeSpan.Parse(free.Str("To"), CultureInfo.InvariantCulture) - TimeSpan.Parse(free.Str("From"), CultureInfo.InvariantCulture)).TotalMinutes,
                                ["InstructorId"] = e["Id"]?.DeepClone(), ["LocationId"] = free["Loc"]?.DeepClone()
                            }
                        },
                        ["InstructorSchedule"] = Week(r.Store, e.Str("UserName"), from, to).Select(s => (JsonNode)s).ToJsonArray()
                    };
                }).ToJsonArray()
            };
        }

        #endregion
    }
}
