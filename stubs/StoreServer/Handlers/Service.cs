// Stands in for the store REST server's service and delivery calls: PostServiceTicket (check an
// instrument in for repair, src/ViewModels/ServiceCheckInViewModel.cs), ServiceTimer (time on a
// ticket's service, ServiceTimerStopwatchViewModel.cs) and DeliveryTickets GET/POST (confirm
// deliveries with a signature, DeliveryTickets*ViewModel.cs).
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class ServiceCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("POST PostServiceTicket", PostServiceTicket)
                 .Add("POST ServiceTimer", ServiceTimer)
                 .Add("GET DeliveryTickets", GetDeliveryTickets)
                 .Add("POST DeliveryTickets", PostDeliveryTickets);
        }

        #region [ Service tickets ]

        /// <summary>
        /// A service line's id: its ticket's number times 100 plus its place on the ticket.
        /// </summary>
        public static long ServiceId(JsonObject ticket, int index) => (long)ticket.Num("Ref") * 100 + index + 1;

        /// <summary>
        /// Checks an instrument in for CustomerAcct: ItemDescription (else the item found by
        /// SerialNumber), SerialNumber (a SKU or serial), Notes and an optional VoiceRecording
        /// (base64); the ticket starts with an evaluation line. WebRef is its number.
        /// </summary>
        private static JsonObject PostServiceTicket(Request r)
        {
            var acct = r.Arg("CustomerAcct");
            var customer = acct == null || acct == "0" ? throw Request.Fail("Please select a customer.", "MissingAcct")
                : r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound");
            var code = r.Arg("SerialNumber");
            var unit = code == null ? null : InventoryCalls.Lookup(r.Store, code).FirstOrDefault();
            var item = r.Arg("ItemDescription") ?? unit?.Item.Str("Description") ?? code ?? throw Request.Fail("Please input a SKU or Serial.", "MissingItem");
            var voice = r.Arg("VoiceRecording");
            if (r.Arg("Notes") == null && voice == null)
            {
                throw Request.Fail("Please add a note or record a voice note.", "MissingNotes");
            }
            int seconds = 0;
            if (voice != null)
            {
                try
                {
                    seconds = Convert.FromBase64String(voice).Length / 16000;
                }
                catch (FormatException)
                {
                    throw Request.Fail("The voice note is not valid base64 data.", "BadRecording");
                }
            }
            var serial = unit?.Serial.Str("Serial") ?? (unit == null ? code : null);
            var reference = r.Store.NextId("Transactions", "Ref", 500001).ToString();
            var evaluation = Stock.Objects(r.Store.Find("Categories", "Number", "90")?["Subs"]).FirstOrDefault();
            r.Store.Array("Transactions").Add(new JsonObject
            {
                ["Ref"] = reference, ["Type"] = "SVC", ["Acct"] = customer["Acct"]?.DeepClone(), ["Date"] = DateTime.Now.Iso(), ["Loc"] = r.Location?["Id"]?.DeepClone() ?? 1,
                ["Employee"] = r.Employee.Str("UserName"), ["Status"] = "Checked In", ["Item"] = item + (serial == null ? "" : " SN " + serial), ["Serial"] = serial,
                ["Notes"] = r.Arg("Notes") ?? "", ["VoiceNote"] = voice == null ? null : $"{seconds} s recording",
                ["Lines"] = new JsonArray(new JsonObject { ["Desc"] = "Check-in evaluation", ["Qty"] = 1, ["Price"] = 0, ["Category"] = evaluation == null ? null : 90 }),
                ["Paid"] = 0
            });
            return new JsonObject { ["WebRef"] = reference };
        }

        /// <summary>
        /// Times a service line (ServiceId): StartTimer starts it, StopTimer adds the hours since
        /// the start to the line's time, SetCompleted stops it and marks the line done by the
        /// caller. Invoiced tickets and completed lines are refused. TotalTime is the line's hours.
        /// </summary>
        private static JsonObject ServiceTimer(Request r)
        {
            var id = r.Arg("ServiceId");
            var (ticket, line) = r.Store.List("Transactions").Where(t => t.Str("Type") == "SVC")
                .SelectMany(t => Stock.Objects(t["Lines"]).Select((l, i) => (t, l, i))).Where(x => ServiceId(x.t, x.i).ToString() == id).Select(x => (x.t, x.l)).FirstOrDefault();
            if (line == null)
            {
                throw Request.Fail($"Service {id} was not found.", "ServiceNotFound");
            }
            if (ticket.Flag("Invoiced"))
            {
                throw Request.Fail("This repair ticket is flagged as invoiced it cannot be changed.", "Invoiced");
            }
            if (line.Str("Completed") != null)
            {
                throw Request.Fail($"{line.Str("Desc")} is already completed.", "Completed");
            }
            var running = line.Str("TimerStart") != null;
            void Stop()
            {
                var hours = (decimal)(DateTime.Now - line.Date("TimerStart")).TotalHours;
                line["Time"] = Math.Round(line.Num("Time") + hours, 4);
                line.Remove("TimerStart");
            }
            if (r.Flag("StartTimer", false))
            {
                if (running)
                {
                    throw Request.Fail($"The timer of {line.Str("Desc")} is already running.", "TimerRunning");
                }
                line["TimerStart"] = DateTime.Now.Iso();
                ticket["Status"] = "In Progress";
                return new JsonObject();
            }
            if (r.Flag("StopTimer", false))
            {
                if (!running)
                {
                    throw Request.Fail($"The timer of {line.Str("Desc")} is not running.", "TimerStopped");
                }
                Stop();
            }
            if (r.Flag("SetCompleted", false))
            {
                if (running)
                {
                    Stop();
                }
                line["Completed"] = DateTime.Now.Iso();
                line["Technician"] = $"{r.Employee.Str("FirstName")} {r.Employee.Str("LastName")}";
                if (Stock.Objects(ticket["Lines"]).All(l => l.Str("Completed") != null))
                {
                    ticket["Status"] = "Completed";
                }
            }
            return new JsonObject { ["TotalTime"] = line.Num("Time") };
        }

        #endregion

        #region [ Delivery tickets ]

        private static JsonObject Ticket(Store store, JsonObject t)
        {
            var customer = store.Find("Customers", "Acct", t.Str("Acct"));
            var school = store.Find("Schools", "Id", t.Str("School"));
            var driver = store.Find("Employees", "UserName", t.Str("Driver"));
            var images = Stock.Objects(t["Images"]).Select(i => (JsonNode)new JsonObject { ["Data"] = i.Str("Data") }).ToJsonArray();
            return new JsonObject
            {
                ["RefNumber"] = t.Str("Ref"), ["Date"] = t.Date("Date").Iso(), ["AccountNumber"] = (long)t.Num("Acct"), ["Name"] = customer.Str("Name"),
                ["Address"] = customer.Str("Addr1"), ["Address2"] = customer.Str("Addr2"), ["City"] = customer.Str("City"), ["State"] = customer.Str("St"),
                ["ZipCode"] = customer.Str("Zip"), ["Student"] = t.Str("Student"), ["Contact"] = t.Str("Contact"), ["Delivered"] = t.Flag("Delivered"),
                ["District"] = store.Find("Districts", "Id", school.Str("DistrictId")).Str("Name"), ["School"] = school.Str("Name"),
                ["DeliveryEmployee"] = driver == null ? t.Str("Driver") : $"{driver.Str("FirstName")} {driver.Str("LastName")}", ["TimeFrame"] = t.Str("TimeFrame"),
                ["CreatedDate"] = t.Date("Created").Iso(), ["TicketType"] = t.Str("Type"), ["HasImages"] = images.Count > 0, ["HasSignature"] = t.Str("Signature") != null,
                ["Base64Signature"] = t.Str("Signature"), ["Images"] = images, ["ImagesToDel"] = new JsonArray()
            };
        }

        /// <summary>
        /// Delivery tickets dated DateFrom to DateTo, of LocationId, District and School (names),
        /// TicketType, EmployeeLanId (who wrote it) and DeliveryEmployeeLanId (who delivers).
        /// </summary>
        private static JsonObject GetDeliveryTickets(Request r)
        {
            var from = r.Arg("DateFrom") == null ? DateTime.MinValue : r.Args.Date("DateFrom").Date;
            var to = r.Arg("DateTo") == null ? DateTime.MaxValue : r.Args.Date("DateTo").Date;
            var location = r.Arg("LocationId");
            var district = r.Arg("District");
            var school = r.Arg("School");
            var type = r.Arg("TicketType");
            var writer = r.Arg("EmployeeLanId");
            var driver = r.Arg("DeliveryEmployeeLanId");
            var list = r.Store.List("DeliveryTickets").Select(t => (Raw: t, Out: Ticket(r.Store, t))).Where(x =>
                x.Raw.Date("Date").Date >= from && x.Raw.Date("Date").Date <= to && (location == null || x.Raw.Str("Loc") == location)
                && (district == null || x.Out.Str("District").Same(district)) && (school == null || x.Out.Str("School").Same(school))
                && (type == null || x.Raw.Str("Type").Same(type)) && (writer == null || x.Raw.Str("Employee").Same(writer)) && (driver == null || x.Raw.Str("Driver").Same(driver)))
                .OrderBy(x => x.Raw.Date("Date")).Select(x => (JsonNode)x.Out);
            return new JsonObject { ["Tickets"] = list.ToJsonArray() };
        }

        /// <summary>
        /// Confirms DeliveryTickets (by RefNumber): Delivered, the signature (base64 image) and
        /// the images added (Images) and removed (ImagesToDelete, by their data or place); a
        /// ticket is delivered only with a signature. Answers the tickets as they are now.
        /// </summary>
        private static JsonObject PostDeliveryTickets(Request r)
        {
            var posted = r.List("DeliveryTickets").OfType<JsonObject>().ToList();
            if (posted.Count == 0)
            {
                throw Request.Fail("There are no delivery tickets to submit.", "NoTickets");
            }
            bool Base64(string data)
            {
                try
                {
                    return data != null && Convert.FromBase64String(data).Length > 0;
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            var found = posted.Select(p =>
            {
                var ticket = r.Store.Find("DeliveryTickets", "Ref", p.Str("RefNumber")) ?? throw Request.Fail($"No ticket found matching ref# {p.Str("RefNumber")}", "TicketNotFound");
                var signature = p.Str("Base64Signature") ?? ticket.Str("Signature");
                if (p.Str("Base64Signature") != null && !Base64(p.Str("Base64Signature")))
                {
                    throw Request.Fail($"The signature of ticket {ticket.Str("Ref")} is not a valid image.", "BadSignature");
                }
                if (p.Flag("Delivered") && signature == null)
                {
                    throw Request.Fail($"Ticket {ticket.Str("Ref")} needs the customer's signature.", "MissingSignature");
                }
                if (Stock.Objects(p["Images"]).Any(i => !Base64(i.Str("Data"))))
                {
                    throw Request.Fail($"An image of ticket {ticket.Str("Ref")} is not valid.", "BadImage");
                }
                return (Ticket: ticket, Post: p);
            }).ToList();

            foreach (var (ticket, p) in found)
            {
                var images = ticket["Images"] as JsonArray ?? (JsonArray)(ticket["Images"] = new JsonArray());
                var gone = (p["ImagesToDelete"] as JsonArray ?? new JsonArray()).Select(d => d.Text()).ToHashSet();
                foreach (var image in images.OfType<JsonObject>().Where((i, n) => gone.Contains(i.Str("Data")) || gone.Contains(n.ToString())).ToList())
                {
                    images.Remove(image);
                }
                foreach (var image in Stock.Objects(p["Images"]).Where(i => images.OfType<JsonObject>().All(x => x.Str("Data") != i.Str("Data"))))
                {
                    images.Add(new JsonObject { ["Data"] = image.Str("Data") });
                }
                if (p.Str("Base64Signature") != null)
                {
                    ticket["Signature"] = p.Str("Base64Signature");
                }
                ticket["Delivered"] = p.Flag("Delivered");
                ticket["DeliveredOn"] = p.Flag("Delivered") ? DateTime.Now.Iso() : null;
                ticket["DeliveredBy"] = p.Flag("Delivered") ? r.Employee.Str("UserName") : null;
            }
            return new JsonObject { ["Tickets"] = found.Select(f => (JsonNode)Ticket(r.Store, f.Ticket)).ToJsonArray() };
        }

        #endregion
    }
}
