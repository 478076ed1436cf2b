// Stands in for the store REST server's rental calls: the rent-an-instrument look-ups (C2B plan,
// district, school, teacher, instrument and accessory listings, C2BGetInstrumentDetail with its
// form), C2BPostContract and CancelTempContract (src/ViewModels/RentInstrument*ViewModel.cs,
// ACHPaymentViewModel.cs); fulfilling online contracts (C2BGetUnfinishedContracts,
// ContractStatusListing, C2BToggleContractLock, C2BSetContractSerial, OnlineContractPOS,
// ContractPackingSlip: ContractFulfillmentDeliveryViewModel.cs and the filter screens); and
// scheduled contract returns (GetSchoolDistrictList, GetSchoolList,
// ContractScheduledReturnOptions, ContractScheduledReturns GET/POST/PUT).
using System.Net;
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class RentalCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET C2BGetPlanInfo", Plans, open: true)
                 .Add("GET C2BGetDistrictInfo", Districts, open: true)
                 .Add("GET C2BGetSchoolInfo", Schools, open: true)
                 .Add("GET C2BGetTeacherInfo", Teachers, open: true)
                 .Add("GET C2BGetInstrumentInfo", Instruments, open: true)
                 .Add("GET C2BAccessoryListing", Accessories, open: true)
                 .Add("GET C2BGetInstrumentDetail", InstrumentDetail)
                 .Add("POST C2BPostContract", PostContract)
                 .Add("POST CancelTempContract", CancelTempContract)
                 .Add("GET ContractStatusListing", ContractStatusListing)
                 .Add("GET C2BGetUnfinishedContracts", UnfinishedContracts)
                 .Add("POST C2BToggleContractLock", ToggleLock)
                 .Add("POST C2BSetContractSerial", SetContractSerial)
                 .Add("GET OnlineContractPOS", OnlineContractPOS)
                 .Add("GET ContractPackingSlip", ContractPackingSlip)
                 .Add("GET GetSchoolDistrictList", SchoolDistrictList)
                 .Add("GET GetSchoolList", SchoolList)
                 .Add("GET ContractScheduledReturnOptions", ReturnOptions)
                 .Add("GET ContractScheduledReturns", GetReturns)
                 .Add("POST ContractScheduledReturns", PostReturn)
                 .Add("PUT ContractScheduledReturns", PutReturns);
        }

        #region [ Districts, schools and teachers ]

        private static JsonObject District(Store store, string id) => store.Find("Districts", "Id", id);
        private static JsonObject School(Store store, string id) => store.Find("Schools", "Id", id);
        private static JsonObject Teacher(Store store, string id) => store.Find("Teachers", "Id", id);

        private static IEnumerable<JsonObject> SchoolsOf(Store store, JsonObject district)
        {
            return store.List("Schools").Where(s => s.Str("DistrictId") == district.Str("Id"));
        }

        private static IEnumerable<JsonObject> TeachersOf(Store store, JsonObject school)
        {
            return store.List("Teachers").Where(t => t.Str("SchoolId") == school.Str("Id"));
        }

        /// <summary>
        /// The id argument as text, null when absent or 0.
        /// </summary>
        private static string Id(Request r, params string[] names)
        {
            var id = r.Arg(names);
            return id == "0" ? null : id;
        }

        private static JsonObject Districts(Request r)
        {
            var list = r.Store.List("Districts").Select(d => (JsonNode)new JsonObject
            {
                ["DistrictName"] = d.Str("Name"), ["SchoolCount"] = SchoolsOf(r.Store, d).Count(), ["TeacherCount"] = SchoolsOf(r.Store, d).Sum(s => TeachersOf(r.Store, s).Count()),
                ["Topic"] = $"<p>{WebUtility.HtmlEncode(d.Str("Name"))}</p>", ["Id"] = d["Id"]?.DeepClone()
            });
            return new JsonObject { ["Districts"] = list.ToJsonArray(), ["TeacherTableExists"] = true };
        }

        private static JsonObject SchoolInfo(Store store, JsonObject s)
        {
            return new JsonObject
            {
                ["SchoolName"] = s.Str("Name"), ["DistrictName"] = District(store, s.Str("DistrictId")).Str("Name"), ["TeacherCount"] = TeachersOf(store, s).Count(),
                ["Topic"] = $"<p>{WebUtility.HtmlEncode(s.Str("Name"))}, {WebUtility.HtmlEncode(s.Str("City"))}</p>", ["Id"] = s["Id"]?.DeepClone()
            };
        }

        private static JsonObject TeacherInfo(Store store, JsonObject t)
        {
            var school = School(store, t.Str("SchoolId"));
            return new JsonObject
            {
                ["TeacherName"] = t.Str("Name"), ["SchoolName"] = school.Str("Name"), ["DistrictName"] = District(store, school.Str("DistrictId")).Str("Name"),
                ["Topic"] = $"<p>{WebUtility.HtmlEncode(t.Str("Name"))}, {WebUtility.HtmlEncode(school.Str("Name"))}</p>", ["Id"] = t["Id"]?.DeepClone()
            };
        }

        /// <summary>
        /// The schools of DistrictId (all without one).
        /// </summary>
        private static JsonObject Schools(Request r)
        {
            var district = Id(r, "DistrictId");
            if (district != null && District(r.Store, district) == null)
            {
                throw Request.Fail($"District {district} was not found.", "DistrictNotFound", new JsonObject { ["Schools"] = new JsonArray() });
            }
            var list = r.Store.List("Schools").Where(s => district == null || s.Str("DistrictId") == district).OrderBy(s => s.Str("Name"));
            return new JsonObject { ["Schools"] = list.Select(s => (JsonNode)SchoolInfo(r.Store, s)).ToJsonArray() };
        }

        /// <summary>
        /// The teachers of SchoolId (all without one).
        /// </summary>
        private static JsonObject Teachers(Request r)
        {
            var school = Id(r, "SchoolId");
            if (school != null && School(r.Store, school) == null)
            {
                throw Request.Fail($"School {school} was not found.", "SchoolNotFound", new JsonObject { ["Teachers"] = new JsonArray() });
            }
            var list = r.Store.List("Teachers").Where(t => school == null || t.Str("SchoolId") == school).OrderBy(t => t.Str("Name"));
            return new JsonObject { ["Teachers"] = list.Select(t => (JsonNode)TeacherInfo(r.Store, t)).ToJsonArray(), ["PlanCode"] = null };
        }

        private static JsonObject SchoolDistrictList(Request r)
        {
            var list = r.Store.List("Districts").Select(d => (JsonNode)new JsonObject
            {
                ["Id"] = d["Id"]?.DeepClone(), ["District"] = d.Str("Name"), ["NumberOfSchools"] = SchoolsOf(r.Store, d).Count()
            });
            return new JsonObject { ["Districts"] = list.ToJsonArray() };
        }

        private static JsonObject SchoolList(Request r)
        {
            var district = Id(r, "DistrictId");
            var list = r.Store.List("Schools").Where(s => district == null || s.Str("DistrictId") == district).OrderBy(s => s.Str("Name")).Select(s => (JsonNode)new JsonObject
            {
                ["Id"] = s["Id"]?.DeepClone(), ["SchoolName"] = s.Str("Name"), ["District"] = District(r.Store, s.Str("DistrictId")).Str("Name"), ["Address"] = s.Str("Address"),
                ["City"] = s.Str("City"), ["State"] = s.Str("State") ?? "WA", ["Zip"] = s.Str("Zip"), ["Phone"] = s.Str("Phone"),
                ["TaxAuth"] = r.Store.Find("TaxAuthorities", "Id", s.Str("TaxId")).Str("Code")
            });
            return new JsonObject { ["Schools"] = list.ToJsonArray() };
        }

        #endregion

        #region [ Plans, instruments and accessories ]

        private static JsonObject Plan(Store store, string code) => store.Find("Plans", "Code", code);

        private static JsonObject PlanInfo(JsonObject p)
        {
            var info = p.Pick("Id", "Code", "Name", "Months", "Url");
            info["Topic"] = $"<p>{WebUtility.HtmlEncode(p.Str("Name"))}: {p.Str("Months")} monthly payments; every payment counts toward owning the instrument.</p>";
            info["FinalTopic"] = "<p>Thank you! Your rental was received. We will email you when your instrument is ready.</p>";
            return info;
        }

        private static JsonObject Plans(Request r)
        {
            return new JsonObject { ["Plans"] = r.Store.List("Plans").Select(p => (JsonNode)PlanInfo(p)).ToJsonArray() };
        }

        private static decimal Round(decimal value) => SalesCalls.Round(value);

        /// <summary>
        /// The tax rate of rentals for a school (its tax authority), else the store's first location's.
        /// </summary>
        private static decimal Rate(Store store, JsonObject school)
        {
            return store.Find("TaxAuthorities", "Id", school.Str("TaxId")) is JsonObject t ? t.Num("Rate") : store.TaxRate(store.List("Locations").First());
        }

        /// <summary>
        /// A grade with its taxes and whether its SKU has no serial in stock.
        /// </summary>
        private static JsonObject Grade(Store store, JsonObject g, decimal rate)
        {
            var inStock = InventoryCalls.Serials(store).Any(u => u.Sku.Str("Sku").Same(g.Str("Sku")) && u.Serial.Str("Status") == "In Stock");
            return new JsonObject
            {
                ["Level"] = g["Level"]?.DeepClone(), ["Grade"] = g.Str("Grade"), ["DownPay"] = g.Num("DownPay"), ["DownPayTax"] = Round(g.Num("DownPay") * rate),
                ["DownMaint"] = g.Num("MoMaint"), ["DownMaintTax"] = Round(g.Num("MoMaint") * rate), ["MoPay"] = g.Num("MoPay"), ["MoPayTax"] = Round(g.Num("MoPay") * rate),
                ["MoMaint"] = g.Num("MoMaint"), ["MoMaintTax"] = Round(g.Num("MoMaint") * rate), ["Id"] = g["Id"]?.DeepClone(), ["OutOfStock"] = !inStock
            };
        }

        private static IEnumerable<JsonObject> Options(Store store, string type, JsonObject instrument = null)
        {
            return store.List("C2BAccessories").Where(a => a.Str("Type") == type
                && (instrument == null || a["Instruments"] is not JsonArray ids || ids.Any(i => i.Text() == instrument.Str("Id"))))
                .OrderBy(a => a.Num("Order"));
        }

        /// <summary>
        /// An accessory, delivery (D) or maintenance (M) option; maintenance is priced by the grade.
        /// </summary>
        private static JsonObject Option(JsonObject a, decimal rate, JsonObject grade = null)
        {
            var price = a.Str("Type") == "M" && grade != null ? grade.Num("MoMaint") : a.Num("Price");
            return new JsonObject
            {
                ["AccessoryDesc"] = a.Str("Desc"), ["Price"] = price, ["Required"] = a.Flag("Required"), ["Default"] = a.Flag("Default"),
                ["RequiresLocation"] = a.Flag("RequiresLocation"), ["Type"] = a.Str("Type"), ["Topic"] = $"<p>{WebUtility.HtmlEncode(a.Str("Desc"))}</p>",
                ["Id"] = a["Id"]?.DeepClone(), ["DisplayOrder"] = (long)a.Num("Order"), ["Sku"] = a.Str("Sku"), ["ImageSource"] = null,
                ["TaxAmount"] = Round(price * rate), ["CatNum"] = a["Cat"]?.DeepClone(), ["IsSelected"] = false, ["IsDelivered"] = false
            };
        }

        private static JsonObject InstrumentInfo(Store store, JsonObject i, JsonObject teacher, decimal rate)
        {
            var grades = Stock.Objects(i["Grades"]).ToList();
            return new JsonObject
            {
                ["InstrumentName"] = i.Str("Name"), ["Sku"] = grades.FirstOrDefault().Str("Sku"), ["Topic"] = $"<p>{WebUtility.HtmlEncode(i.Str("Name"))}</p>", ["Image"] = null,
                ["Level"] = 1, ["RentPrice"] = grades.FirstOrDefault().Num("MoPay"), ["CashPrice"] = i.Num("Cash"), ["Token"] = null, ["InstrumentId"] = i["Id"]?.DeepClone(),
                ["InstrumentTeacherId"] = (long)teacher.Num("Id") * 100 + (long)i.Num("Id"),
                ["GradeList"] = grades.Select(g => (JsonNode)Grade(store, g, rate)).ToJsonArray(),
                ["DeliveryList"] = Options(store, "D", i).Select(a => (JsonNode)Option(a, rate)).ToJsonArray(),
                ["HasGrades"] = grades.Count > 1, ["DisplayOrder"] = (long)i.Num("Order")
            };
        }

        /// <summary>
        /// The instruments TeacherId rents out (under PlanCode when given), with grades and rates.
        /// </summary>
        private static JsonObject Instruments(Request r)
        {
            var teacher = Teacher(r.Store, Id(r, "TeacherId")) ?? throw Request.Fail("Please choose a teacher.", "TeacherNotFound", new JsonObject { ["Instruments"] = new JsonArray() });
            var plan = Id(r, "PlanCode");
            if (plan != null && Plan(r.Store, plan) == null)
            {
                throw Request.Fail($"Plan code {plan} does not exist.", "PlanNotFound", new JsonObject { ["Instruments"] = new JsonArray() });
            }
            var rate = Rate(r.Store, School(r.Store, teacher.Str("SchoolId")));
            var ids = (teacher["Instruments"] as JsonArray ?? new JsonArray()).Select(i => i.Text())
                .Where(i => plan == null || (Plan(r.Store, plan)["Instruments"] as JsonArray)?.Any(p => p.Text() == i) == true);
            var list = ids.Select(i => r.Store.Find("RentalInstruments", "Id", i)).Where(i => i != null).OrderBy(i => i.Num("Order"));
            return new JsonObject { ["Instruments"] = list.Select(i => (JsonNode)InstrumentInfo(r.Store, i, teacher, rate)).ToJsonArray() };
        }

        /// <summary>
        /// The accessory, delivery and maintenance options the Include* flags ask for.
        /// </summary>
        private static JsonObject Accessories(Request r)
        {
            var rate = r.Store.TaxRate(r.Location ?? r.Store.List("Locations").First());
            JsonArray List(string flag, string type) => r.Flag(flag, false) ? Options(r.Store, type).Select(a => (JsonNode)Option(a, rate)).ToJsonArray() : new JsonArray();
            return new JsonObject
            {
                ["Accessories"] = List("IncludeAccessories", "A"), ["DeliveryOptions"] = List("IncludeDeliveryOptions", "D"), ["MaintenanceOptions"] = List("IncludeMaintenanceOptions", "M")
            };
        }

        #endregion

        #region [ Instrument detail and the rental form ]

        /// <summary>
        /// The choices of a rental screen, checked to fit together.
        /// </summary>
        private sealed record Choice(JsonObject Plan, JsonObject District, JsonObject School, JsonObject Teacher, JsonObject Instrument, JsonObject Grade,
            JsonObject Delivery, JsonObject Location, decimal Rate);

        private static Choice Choose(Request r)
        {
            var plan = Plan(r.Store, r.Arg("PlanCode")) ?? throw Request.Fail("Please choose a plan code.", "PlanNotFound");
            var school = School(r.Store, Id(r, "SchoolId")) ?? throw Request.Fail("Please choose a school.", "SchoolNotFound");
            var district = District(r.Store, Id(r, "DistrictId") ?? school.Str("DistrictId"));
            if (district == null || school.Str("DistrictId") != district.Str("Id"))
            {
                throw Request.Fail($"{school.Str("Name")} is not in the district chosen.", "SchoolNotInDistrict");
            }
            var teacher = Teacher(r.Store, Id(r, "TeacherId")) ?? throw Request.Fail("Please choose a teacher.", "TeacherNotFound");
            if (teacher.Str("SchoolId") != school.Str("Id"))
            {
                throw Request.Fail($"{teacher.Str("Name")} does not teach at {school.Str("Name")}.", "TeacherNotAtSchool");
            }
            var instrument = r.Store.Find("RentalInstruments", "Id", Id(r, "InstrumentId")) ?? throw Request.Fail("Please choose an instrument.", "InstrumentNotFound");
            bool Has(JsonObject o, JsonObject item) => (o["Instruments"] as JsonArray)?.Any(i => i.Text() == item.Str("Id")) == true;
            if (!Has(teacher, instrument) || !Has(plan, instrument))
            {
                throw Request.Fail($"{instrument.Str("Name")} is not rented with {teacher.Str("Name")} on plan {plan.Str("Code")}.", "InstrumentNotOffered");
            }
            var gradeId = Id(r, "GradeId");
            var grade = Stock.Objects(instrument["Grades"]).FirstOrDefault(g => gradeId == null || g.Str("Id") == gradeId)
                ?? throw Request.Fail($"Grade {gradeId} is not a grade of {instrument.Str("Name")}.", "GradeNotFound");
            var deliveries = Options(r.Store, "D", instrument).ToList();
            var deliveryId = Id(r, "DeliveryId");
            var delivery = deliveryId == null ? null : deliveries.FirstOrDefault(d => d.Str("Id") == deliveryId) ?? throw Request.Fail($"Delivery option {deliveryId} does not exist.", "DeliveryNotFound");
            if (delivery == null && deliveries.Count > 0)
            {
                throw Request.Fail("Please choose a delivery option.", "MissingDelivery");
            }
            var location = Stock.Location(r, "LocationId");
            if (delivery.Flag("RequiresLocation") && location == null)
            {
                throw Request.Fail($"Please choose the location for {delivery.Str("Desc")}.", "MissingLocation");
            }
            return new Choice(plan, district, school, teacher, instrument, grade, delivery, location, Rate(r.Store, school));
        }

        private static JsonObject Detail(Request r, Choice c)
        {
            var grade = Grade(r.Store, c.Grade, c.Rate);
            var employee = r.Employee.Str("UserName") == null ? "Web" : $"{r.Employee.Str("FirstName")} {r.Employee.Str("LastName")}";
            var plan = PlanInfo(c.Plan);
            plan.Remove("Id");
            return new JsonObject
            {
                ["PlanCode"] = plan, ["Teacher"] = TeacherInfo(r.Store, c.Teacher), ["School"] = SchoolInfo(r.Store, c.School),
                ["DeliveryDate"] = NextDeliveryDay().ToString("MM/dd/yyyy"), ["SalesPerson"] = employee,
                ["District"] = Districts(r)["Districts"].AsArray().OfType<JsonObject>().First(d => d.Str("Id") == c.District.Str("Id")).DeepClone(),
                ["Instrument"] = InstrumentInfo(r.Store, c.Instrument, c.Teacher, c.Rate), ["Grade"] = grade,
                ["AccessoryList"] = Options(r.Store, "A", c.Instrument).Select(a => { var o = Option(a, c.Rate); o["IsSelected"] = a.Flag("Default"); return (JsonNode)o; }).ToJsonArray(),
                ["DeliveryList"] = (c.Delivery == null ? new JsonArray() : new JsonArray(Option(c.Delivery, c.Rate))),
                ["MaintenanceList"] = Options(r.Store, "M", c.Instrument).Select(a => (JsonNode)Option(a, c.Rate, c.Grade)).ToJsonArray()
            };
        }

        private static DateTime NextDeliveryDay()
        {
            var day = DateTime.Today.AddDays(3);
            return day.DayOfWeek == DayOfWeek.Saturday ? day.AddDays(2) : day.DayOfWeek == DayOfWeek.Sunday ? day.AddDays(1) : day;
        }

        private static JsonObject Row(string id, string label, decimal value, bool selected, bool disabled = false)
        {
            return new JsonObject { ["id"] = id, ["type"] = "rowcheckbox", ["label"] = label, ["value"] = value.ToString("0.00"), ["selected"] = selected, ["disabled"] = disabled };
        }

        /// <summary>
        /// The rental form: the sections of the "Rental Contract" layout, then the charges due
        /// today (first payment, accessories, maintenance, delivery) and their totals.
        /// </summary>
        private static JsonObject Layout(Request r, Choice c)
        {
            var layout = r.Store.Find("Layouts", "LayoutType", "Rental Contract")?.DeepClone().AsObject() ?? throw Request.Fail("No rental form was created.", "LayoutNotFound");
            layout.Remove("LayoutType");
            var rows = new JsonArray(Row("InstrumentDownPayment", $"First payment, {c.Instrument.Str("Name")} ({c.Grade.Str("Grade")})", Round(c.Grade.Num("DownPay") * (1 + c.Rate)), true, true));
            foreach (var a in Options(r.Store, "A", c.Instrument))
            {
                rows.Add(Row("C2B_ACCESSORY_" + a.Str("Id"), a.Str("Desc"), Round(a.Num("Price") * (1 + c.Rate)), a.Flag("Default"), a.Flag("Required")));
            }
            foreach (var m in Options(r.Store, "M", c.Instrument))
            {
                rows.Add(Row("C2B_ACCESSORY_" + m.Str("Id"), m.Str("Desc"), Round(c.Grade.Num("MoMaint") * (1 + c.Rate)), true, m.Flag("Required")));
            }
            if (c.Delivery != null)
            {
                rows.Add(Row("C2B_ACCESSORY_" + c.Delivery.Str("Id"), c.Delivery.Str("Desc"), Round(c.Delivery.Num("Price") * (1 + c.Rate)), true, true));
            }
            foreach (var (id, label) in new[] { ("SUBTOTALDUE", "Subtotal"), ("TAXTOTALDUE", "Tax"), ("TOTALDUE", "Total due today") })
            {
                rows.Add(new JsonObject { ["id"] = id, ["type"] = "rowdue", ["label"] = label, ["totalamount"] = true });
            }
            (layout["sections"] as JsonArray).Add(new JsonObject
            {
                ["header"] = "Charges", ["id"] = "charges", ["elements"] = new JsonArray(new JsonObject { ["id"] = "chargestable", ["type"] = "tableprice", ["elements"] = rows })
            });
            return layout;
        }

        /// <summary>
        /// The instrument's detail for the choices made (checked to fit together) and the form to fill.
        /// </summary>
        private static JsonObject InstrumentDetail(Request r)
        {
            var c = Choose(r);
            return new JsonObject { ["InstrumentDetails"] = Detail(r, c), ["MobileLayout"] = Layout(r, c) };
        }

        #endregion

        #region [ Posting a rental ]

        private static string NextWebRef(Store store)
        {
            var next = store.List("OnlineContracts").Select(o => long.TryParse(o.Str("WebRef")?.TrimStart('W'), out var n) ? n : 0).DefaultIfEmpty(26000).Max() + 1;
            return "W" + next;
        }

        /// <summary>
        /// What an online contract charges today: the first payment and each accessory, delivery
        /// and maintenance line, each taxed at its rate and rounded, as the form quoted them.
        /// </summary>
        public static (decimal Sub, decimal Tax) DueToday(Store store, JsonObject contract)
        {
            var lines = Stock.Objects(contract["Accessories"]).Select(a => a.Num("Price")).Prepend(contract.Num("DownPay")).ToList();
            return (lines.Sum(), lines.Sum(price => Round(price * contract.Num("Rate"))));
        }

        private static string Money(decimal value) => value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// The contract's lines as text: renter, student, school, instrument, plan, charges.
        /// </summary>
        public static List<string> Lines(Store store, JsonObject o)
        {
            var customer = store.Find("Customers", "Acct", o.Str("Acct"));
            var school = School(store, o.Str("SchoolId"));
            var instrument = store.Find("RentalInstruments", "Id", o.Str("InstrumentId"));
            var grade = Stock.Objects(instrument?["Grades"]).FirstOrDefault(g => g.Str("Id") == o.Str("GradeId"));
            var plan = Plan(store, o.Str("Plan"));
            var (sub, tax) = DueToday(store, o);
            var lines = new List<string>
            {
                $"Rental Agreement {o.Str("WebRef")}", $"Date: {o.Date("Date"):MM/dd/yyyy}", $"Renter: {customer.Str("Name")} ({o.Str("Acct")})",
                $"Student: {o.Str("Student")}", $"School: {school.Str("Name")}, {Teacher(store, o.Str("TeacherId")).Str("Name")}",
                $"Instrument: {instrument.Str("Name")} ({grade.Str("Grade")}){(o.Str("Serial") == null ? "" : ", serial " + o.Str("Serial"))}",
                $"Plan: {plan.Str("Name")}, {plan.Str("Months")} x {Money(grade.Num("MoPay"))}", $"First payment: {Money(o.Num("DownPay"))}"
            };
            lines.AddRange(Stock.Objects(o["Accessories"]).Select(a => $"{(a.Str("Type") == "D" ? "Delivery" : a.Str("Type") == "M" ? "Maintenance" : "Accessory")}: {a.Str("Desc")} {Money(a.Num("Price"))}{(a.Flag("Delivered") ? " (delivered)" : "")}"));
            lines.Add($"Subtotal {Money(sub)}, tax {Money(tax)}, total {Money(sub + tax)}");
            lines.Add(o.Num("Paid") > 0 ? $"Paid {Money(o.Num("Paid"))} by {o.Str("PaidBy")}" : $"Payment: {o.Str("Payment")}");
            return lines;
        }

        private static string Html(Store store, JsonObject o)
        {
            var lines = Lines(store, o);
            return $"<html><body><h2>{WebUtility.HtmlEncode(lines[0])}</h2>" + string.Join("", lines.Skip(1).Select(l => $"<p>{WebUtility.HtmlEncode(l)}</p>")) + "</body></html>";
        }

        /// <summary>
        /// Pays a pending (Temp) rental by card token: its first charges are paid, the card goes on
        /// the renter's file and the rental is new; answers the contract as HTML.
        /// </summary>
        public static string Pay(Request r, JsonObject contract, JsonObject token)
        {
            var (sub, tax) = DueToday(r.Store, contract);
            contract["Status"] = 1;
            contract["Paid"] = sub + tax;
            contract["PaidBy"] = $"{token.Str("CardType")} ending {token.Str("LastFour")}";
            var customer = r.Store.Find("Customers", "Acct", contract.Str("Acct"));
            if (customer != null)
            {
                PaymentCalls.SaveCard(customer, token, null, "Rental " + contract.Str("WebRef"));
            }
            return Html(r.Store, contract);
        }

        /// <summary>
        /// Posts a rental: the choices of C2BGetInstrumentDetail and the filled form
        /// (FormInputList: the layout's required fields, SIGCAPTURE, AE_PAYMENTTYPE "Credit Card",
        /// "ACH" with AE_BANK* or "No Payment", C2B_ACCESSORY_n switches). The renter is the
        /// signed-on customer, else the customer with the form's email, else a new customer.
        /// "No Payment" where payments are required answers PaymentRequired and keeps nothing; a
        /// card rental waits (Temp) for UpdateCC with its WebRef, whose card page comes as Topic;
        /// otherwise Topic is the contract.
        /// </summary>
        private static JsonObject PostContract(Request r)
        {
            var c = Choose(r);
            var inputs = CustomerCalls.Inputs(r);
            var layout = r.Store.Find("Layouts", "LayoutType", "Rental Contract");
            // A required entry needs text, a required switch must be on, a required signature given.
            var missing = Stock.Objects(layout?["sections"]).SelectMany(s => Stock.Objects(s["elements"])).Where(e => e.Flag("required")).FirstOrDefault(e =>
            {
                var value = inputs.GetValueOrDefault(e.Str("id").ToUpperInvariant());
                return e.Str("type") == "checkbox" ? !"true".Same(value) : string.IsNullOrEmpty(value);
            });
            if (missing != null)
            {
                throw Request.Fail(missing.Str("requiredtext") ?? missing.Str("label") + " is required.", "MissingField");
            }

            var payment = inputs.GetValueOrDefault("AE_PAYMENTTYPE") ?? "Credit Card";
            if (payment.Same("No Payment") && "Y".Same(r.Store.Data["Info"]?["SystemVariable"].Str("MobileContractsRequirePaymentInfo")))
            {
                return new JsonObject { ["PaymentRequired"] = true, ["Topic"] = "<p>Payment information is required for a rental.</p>", ["WebRef"] = null, ["BaseUrl"] = null };
            }
            JsonObject bank = null;
            if (payment.Same("ACH"))
            {
                var routing = inputs.GetValueOrDefault("AE_BANKROUTINGNUMBER") ?? "";
                var account = inputs.GetValueOrDefault("AE_BANKACCOUNTNUMBER") ?? "";
                var kind = inputs.GetValueOrDefault("AE_BANKTRANSACTIONTYPE") ?? "";
                if (routing.Length != 9 || !routing.All(char.IsDigit))
                {
                    throw Request.Fail("Please enter a valid routing number.", "BadRouting");
                }
                if (account.Length is < 4 or > 17 || !account.All(char.IsDigit))
                {
                    throw Request.Fail("Please enter a valid account number.", "BadAccount");
                }
                bank = new JsonObject { ["Routing"] = routing, ["LastFour"] = account[^4..], ["Type"] = kind, ["Updated"] = DateTime.Now.Iso() };
            }
            else if (!payment.Same("Credit Card") && !payment.Same("No Payment"))
            {
                throw Request.Fail($"Unknown payment type {payment}.", "UnknownPayment");
            }

            var customer = r.Employee.Str("UserName") == null ? r.Employee
                : r.Store.List("Customers").FirstOrDefault(x => x.Str("Email").Same(inputs.GetValueOrDefault("AE_CUSEMAIL")) && !string.IsNullOrEmpty(x.Str("Email")));
            if (customer == null)
            {
                customer = new JsonObject
                {
                    ["Acct"] = r.Store.NextId("Customers", "Acct", 1001), ["LocationId"] = (c.Location ?? r.Location)?["Id"]?.DeepClone() ?? 1,
                    ["TaxAuthorityId"] = c.School["TaxId"]?.DeepClone(), ["DefaultId"] = 1, ["Created"] = DateTime.Now.Iso()
                };
                CustomerCalls.Apply(r.Store, customer, inputs.Where(i => i.Key.StartsWith("AE_CUS")).ToDictionary(i => i.Key, i => i.Value));
                r.Store.Array("Customers").Add(customer);
            }
            if (bank != null)
            {
                customer["Ach"] = bank;
            }

            JsonObject Chosen(JsonObject a, decimal price) => new JsonObject
            {
                ["Id"] = a["Id"]?.DeepClone(), ["Desc"] = a.Str("Desc"), ["Type"] = a.Str("Type"), ["Sku"] = a.Str("Sku"), ["Price"] = price, ["Cat"] = a["Cat"]?.DeepClone(), ["Delivered"] = false
            };
            bool On(JsonObject a) => a.Flag("Required") || "true".Same(inputs.GetValueOrDefault("C2B_ACCESSORY_" + a.Str("Id")))
                || !inputs.ContainsKey("C2B_ACCESSORY_" + a.Str("Id")) && (a.Flag("Default") || a.Str("Type") == "M");
            var accessories = Options(r.Store, "A", c.Instrument).Where(On).Select(a => Chosen(a, a.Num("Price")))
                .Concat(Options(r.Store, "M", c.Instrument).Where(On).Select(m => Chosen(m, c.Grade.Num("MoMaint"))))
                .Concat(c.Delivery == null ? Enumerable.Empty<JsonObject>() : new[] { Chosen(c.Delivery, c.Delivery.Num("Price")) });

            var webRef = NextWebRef(r.Store);
            var contract = new JsonObject
            {
                ["WebRef"] = webRef, ["Date"] = DateTime.Now.Iso(), ["Status"] = payment.Same("Credit Card") ? (JsonNode)"Temp" : 1, ["Acct"] = customer["Acct"]?.DeepClone(),
                ["Student"] = inputs.GetValueOrDefault("AE_STUDENT"), ["GradeLevel"] = inputs.GetValueOrDefault("AE_GRADELEVEL"), ["WebNotes"] = inputs.GetValueOrDefault("AE_NOTES"),
                ["Plan"] = c.Plan.Str("Code"), ["DistrictId"] = c.District["Id"]?.DeepClone(), ["SchoolId"] = c.School["Id"]?.DeepClone(), ["TeacherId"] = c.Teacher["Id"]?.DeepClone(),
                ["InstrumentId"] = c.Instrument["Id"]?.DeepClone(), ["GradeId"] = c.Grade["Id"]?.DeepClone(), ["DeliveryId"] = c.Delivery?["Id"]?.DeepClone(),
                ["Loc"] = (c.Location ?? r.Location ?? r.Store.List("Locations").First())["Id"]?.DeepClone(), ["Rate"] = c.Rate, ["DownPay"] = c.Grade.Num("DownPay"),
                ["Accessories"] = accessories.Select(a => (JsonNode)a).ToJsonArray(), ["Payment"] = payment, ["Signed"] = inputs.ContainsKey("SIGCAPTURE"),
                ["Salesperson"] = r.Employee.Str("UserName") ?? "web", ["Paid"] = 0
            };
            r.Store.Array("OnlineContracts").Add(contract);

            if (payment.Same("Credit Card"))
            {
                var page = PaymentCalls.PayPage(r, false);
                return new JsonObject { ["PaymentRequired"] = true, ["Topic"] = page.Str("PageHtml"), ["WebRef"] = webRef, ["BaseUrl"] = page.Str("BaseUrl") };
            }
            if (bank != null)
            {
                contract["PaidBy"] = $"bank account ending {bank.Str("LastFour")}";
            }
            return new JsonObject { ["PaymentRequired"] = false, ["Topic"] = Html(r.Store, contract), ["WebRef"] = webRef, ["BaseUrl"] = null };
        }

        /// <summary>
        /// Drops a rental still waiting for its card payment.
        /// </summary>
        private static JsonObject CancelTempContract(Request r)
        {
            var contract = r.Store.Find("OnlineContracts", "WebRef", r.Arg("WebRef")) ?? throw Request.Fail($"Rental {r.Arg("WebRef")} was not found.", "ContractNotFound");
            if (contract.Str("Status") != "Temp")
            {
                throw Request.Fail($"Rental {contract.Str("WebRef")} is not waiting for payment.", "NotTemporary");
            }
            r.Store.Array("OnlineContracts").Remove(contract);
            return null;
        }

        #endregion

        #region [ Unfinished contracts ]

        private static JsonObject Online(Request r)
        {
            var webRef = r.Arg("WebRef", "Ref") ?? throw Request.Fail("Please choose a contract.", "MissingRef");
            var contract = r.Store.Find("OnlineContracts", "WebRef", webRef);
            if (contract == null || contract.Str("Status") == "Temp")
            {
                throw Request.Fail($"Contract {webRef} was not found.", "ContractNotFound");
            }
            return contract;
        }

        private static JsonObject ContractStatusListing(Request r)
        {
            var list = r.Store.List("ContractStatuses").Select(s => (JsonNode)new JsonObject { ["Id"] = s["Id"]?.DeepClone(), ["Description"] = s.Str("Description"), ["WebDescription"] = s.Str("Web") });
            return new JsonObject { ["ContractStatuses"] = list.ToJsonArray() };
        }

        private static JsonObject Unfinished(Store store, JsonObject o)
        {
            var customer = store.Find("Customers", "Acct", o.Str("Acct"));
            var instrument = store.Find("RentalInstruments", "Id", o.Str("InstrumentId"));
            var grade = Stock.Objects(instrument?["Grades"]).FirstOrDefault(g => g.Str("Id") == o.Str("GradeId"));
            var result = new JsonObject
            {
                ["Ref"] = o.Str("WebRef"), ["DateTime"] = o.Date("Date").Iso(), ["Teacher"] = Teacher(store, o.Str("TeacherId")).Str("Name"), ["Instrument"] = instrument.Str("Name"),
                ["CustomerName"] = customer.Str("Name"), ["CustomerAcct"] = (long)o.Num("Acct"), ["StudentName"] = o.Str("Student"),
                ["Accessories"] = Stock.Objects(o["Accessories"]).Select(a => (JsonNode)new JsonObject
                {
                    ["Id"] = a["Id"]?.DeepClone(), ["Description"] = a.Str("Desc"), ["Price"] = a.Num("Price"), ["Type"] = a.Str("Type"), ["Sku"] = a.Str("Sku"),
                    ["Category"] = a["Cat"]?.DeepClone(), ["Delivered"] = a.Flag("Delivered")
                }).ToJsonArray(),
                ["Notes"] = o.Str("Notes") ?? "", ["LockedBy"] = o.Str("LockedBy"), ["InstrumentGrade"] = grade.Str("Grade"), ["Serial"] = o.Str("Serial"),
                ["Email"] = customer.Str("Email"), ["Phone"] = customer.Str("Phone"), ["WebNotes"] = o.Str("WebNotes"), ["Salesperson"] = o.Str("Salesperson"),
                ["Address"] = customer.Str("Addr1"), ["Address2"] = customer.Str("Addr2"), ["City"] = customer.Str("City"), ["State"] = customer.Str("St"),
                ["Zip"] = customer.Str("Zip"), ["Country"] = customer.Str("Country") ?? "US", ["InvoiceCreated"] = o.Str("InvoiceRef") != null
            };
            if (o.Str("DeliveryDate") != null)
            {
                result["DeliveryDate"] = o.Date("DeliveryDate").Iso();
            }
            return result;
        }

        /// <summary>
        /// The online contracts not yet delivered (nor waiting for payment), narrowed by DistrictId,
        /// SchoolId, TeacherId, DeliveryOptionId and StatusId.
        /// </summary>
        private static JsonObject UnfinishedContracts(Request r)
        {
            var delivered = r.Store.List("ContractStatuses").Last().Str("Id");
            bool Is(JsonObject o, string field, string arg) => Id(r, arg) is not string id || o.Str(field) == id;
            var list = r.Store.List("OnlineContracts").Where(o => o.Str("Status") != "Temp" && o.Str("Status") != delivered
                && Is(o, "DistrictId", "DistrictId") && Is(o, "SchoolId", "SchoolId") && Is(o, "TeacherId", "TeacherId") && Is(o, "DeliveryId", "DeliveryOptionId") && Is(o, "Status", "StatusId"));
            return new JsonObject { ["UnfinishedContracts"] = list.Select(o => (JsonNode)Unfinished(r.Store, o)).ToJsonArray(), ["Topic"] = null };
        }

        private static void CheckLock(Request r, JsonObject contract)
        {
            var by = contract.Str("LockedBy");
            if (by != null && !by.Same(r.Employee.Str("UserName")))
            {
                throw Request.Fail($"Contract {contract.Str("WebRef")} is locked by {by}.", "Locked");
            }
        }

        /// <summary>
        /// Mode LOCK keeps others from changing the contract; UNLOCK (by the one who locked it)
        /// frees it.
        /// </summary>
        private static JsonObject ToggleLock(Request r)
        {
            var contract = Online(r);
            CheckLock(r, contract);
            var mode = (r.Arg("Mode") ?? "").ToUpperInvariant();
            contract["LockedBy"] = mode switch
            {
                "LOCK" => r.Employee.Str("UserName"),
                "UNLOCK" => null,
                _ => throw Request.Fail("Mode must be LOCK or UNLOCK.", "BadMode")
            };
            return null;
        }

        /// <summary>
        /// Completes an online contract (Ref): notes, cash price, delivery date, the customer, the
        /// accessories delivered, deleted (DeletedAccessoryIds) and added (AddedAccessories), and
        /// the serial (SerialPk, in stock). With a serial the instrument is rented out: a rental
        /// contract is made for the customer and the online contract is delivered; without one it
        /// waits for stock.
        /// </summary>
        private static JsonObject SetContractSerial(Request r)
        {
            var contract = Online(r);
            CheckLock(r, contract);
            var delivered = r.Store.List("ContractStatuses").Last();
            if (contract.Str("Status") == delivered.Str("Id"))
            {
                throw Request.Fail($"Contract {contract.Str("WebRef")} was already delivered.", "Delivered");
            }
            InventoryCalls.Unit unit = null;
            if (Id(r, "SerialPk") is string serialPk)
            {
                unit = InventoryCalls.Serials(r.Store).FirstOrDefault(u => u.Serial.Str("SasPk") == serialPk) ?? throw Request.Fail($"Serial {serialPk} was not found.", "SerialNotFound");
                if (unit.Serial.Str("Status") != "In Stock")
                {
                    throw Request.Fail($"Serial {unit.Serial.Str("Serial")} is {unit.Serial.Str("Status")?.ToLowerInvariant()}.", "SerialNotInStock");
                }
            }
            var customer = Id(r, "CustomerAcct") is string acct ? r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound") : null;
            var price = r.Num("CashPrice");
            if (price is <= 0)
            {
                throw Request.Fail("The cash price must be more than zero.", "BadPrice");
            }

            var accessories = contract["Accessories"] as JsonArray ?? (JsonArray)(contract["Accessories"] = new JsonArray());
            var deleted = r.List("DeletedAccessoryIds").Select(d => d.Text()).ToHashSet();
            foreach (var gone in accessories.OfType<JsonObject>().Where(a => deleted.Contains(a.Str("Id"))).ToList())
            {
                accessories.Remove(gone);
            }
            foreach (var d in r.List("DeliveredAccessories").OfType<JsonObject>())
            {
                if (accessories.OfType<JsonObject>().FirstOrDefault(a => a.Str("Id") == (d.Str("id") ?? d.Str("Id"))) is JsonObject a)
                {
                    a["Delivered"] = d.Flag("Delivered");
                }
            }
            foreach (var added in r.List("AddedAccessories").OfType<JsonObject>())
            {
                var next = accessories.OfType<JsonObject>().Select(a => (long)a.Num("Id")).DefaultIfEmpty(1000).Max() + 1;
                accessories.Add(new JsonObject
                {
                    ["Id"] = Math.Max(1001, next), ["Desc"] = added.Str("Desc"), ["Type"] = added.Str("Type") ?? "A", ["Sku"] = added.Str("Sku"), ["Price"] = added.Num("Price"),
                    ["Cat"] = added["CatNum"]?.DeepClone(), ["Delivered"] = false
                });
            }
            if (r.Arg("Notes") is string notes)
            {
                contract["Notes"] = notes;
            }
            if (price != null)
            {
                contract["CashPrice"] = price;
            }
            if (r.Arg("DeliveryDate") != null)
            {
                contract["DeliveryDate"] = r.Args.Date("DeliveryDate").Iso();
            }
            if (customer != null)
            {
                contract["Acct"] = customer["Acct"]?.DeepClone();
            }
            if (unit == null)
            {
                contract["Status"] = r.Store.List("ContractStatuses").ElementAt(1)["Id"]?.DeepClone();
                return null;
            }

            var instrument = r.Store.Find("RentalInstruments", "Id", contract.Str("InstrumentId"));
            var grade = Stock.Objects(instrument?["Grades"]).FirstOrDefault(g => g.Str("Id") == contract.Str("GradeId"));
            var school = School(r.Store, contract.Str("SchoolId"));
            var plan = Plan(r.Store, contract.Str("Plan"));
            var owner = contract.Str("Acct");
            var sub = r.Store.List("Contracts").Where(k => k.Str("Acct") == owner).Select(k => (long)k.Num("Sub")).DefaultIfEmpty(0).Max() + 1;
            var start = contract.Str("DeliveryDate") == null ? DateTime.Today : contract.Date("DeliveryDate");
            var maintenance = Stock.Objects(contract["Accessories"]).Where(a => a.Str("Type") == "M").Sum(a => a.Num("Price"));
            var rental = new JsonObject
            {
                ["Acct"] = contract["Acct"]?.DeepClone(), ["Sub"] = sub, ["Ref"] = $"RC{owner}{sub}", ["Loc"] = contract["Loc"]?.DeepClone(), ["Start"] = start.ToString("yyyy-MM-dd"),
                ["Term"] = plan?["Months"]?.DeepClone(), ["Payment"] = grade.Num("MoPay"), ["Maintenance"] = maintenance, ["Price"] = contract["CashPrice"]?.DeepClone() ?? instrument?["Cash"]?.DeepClone(),
                ["Student"] = contract.Str("Student"), ["School"] = school.Str("Name"), ["District"] = District(r.Store, contract.Str("DistrictId")).Str("Name"),
                ["Default"] = plan.Str("Name"), ["Payoff"] = "Price less 100% of rent paid", ["Notes"] = contract.Str("Notes") ?? "", ["WebRef"] = contract.Str("WebRef"),
                ["Items"] = new JsonArray(new JsonObject { ["Sku"] = unit.Sku.Str("Sku"), ["Serial"] = unit.Serial.Str("Serial") }),
                ["Payments"] = contract.Num("Paid") > 0 ? new JsonArray(new JsonObject { ["Date"] = contract.Date("Date").ToString("yyyy-MM-dd"), ["Amount"] = contract.Num("Paid"), ["Ref"] = contract.Str("WebRef") }) : new JsonArray()
            };
            r.Store.Array("Contracts").Add(rental);
            Stock.Take(unit, (long)unit.Serial.Num("Loc"), 1, "Rented", contract["Acct"]);
            contract["Serial"] = unit.Serial.Str("Serial");
            contract["SasPk"] = unit.Serial["SasPk"]?.DeepClone();
            contract["ContractRef"] = rental.Str("Ref");
            contract["Status"] = delivered["Id"]?.DeepClone();
            contract["LockedBy"] = null;
            return null;
        }

        /// <summary>
        /// The contract's accessories for the point of sale (not maintenance): those with a SKU as
        /// stock lines, those with a non-inventory category as such lines, the rest as
        /// UnhandledItems; and the renter's account.
        /// </summary>
        private static JsonObject OnlineContractPOS(Request r)
        {
            var contract = Online(r);
            if (contract.Str("InvoiceRef") != null)
            {
                throw Request.Fail($"Invoice {contract.Str("InvoiceRef")} was already made for contract {contract.Str("WebRef")}.", "Invoiced");
            }
            var items = new JsonArray();
            var unhandled = new JsonArray();
            // Maintenance is billed with the monthly payments, not on the invoice.
            foreach (var a in Stock.Objects(contract["Accessories"]).Where(a => a.Num("Price") > 0 && a.Str("Type") != "M"))
            {
                var unit = a.Str("Sku") == null ? null : InventoryCalls.Lookup(r.Store, a.Str("Sku")).FirstOrDefault();
                var category = r.Store.Find("Categories", "Number", a.Str("Cat"));
                if (unit == null && (category == null || category.Str("Type") != "N"))
                {
                    unhandled.Add($"{a.Str("Desc")} ({Money(a.Num("Price"))})");
                    continue;
                }
                items.Add(new JsonObject
                {
                    ["SkuPk"] = unit?.Sku["SkuPk"]?.DeepClone(), ["SasPk"] = null, ["Sku"] = unit?.Sku.Str("Sku"), ["Serial"] = null, ["Quantity"] = 1, ["ExceptionInfo"] = null,
                    ["Discount"] = null, ["NicsCat"] = unit == null ? category["Number"]?.DeepClone() : null, ["NicsSub"] = unit == null ? 1 : null,
                    ["PriceOverride"] = a.Num("Price"), ["Notes"] = a.Str("Desc")
                });
            }
            return new JsonObject { ["CustomerAcct"] = (long)contract.Num("Acct"), ["UnhandledItems"] = unhandled, ["Items"] = items };
        }

        private static JsonObject ContractPackingSlip(Request r)
        {
            var contract = Online(r);
            var lines = Lines(r.Store, contract);
            lines[0] = "PACKING SLIP " + contract.Str("WebRef");
            var customer = r.Store.Find("Customers", "Acct", contract.Str("Acct"));
            lines.Insert(3, $"Ship to: {customer.Str("Addr1")}, {customer.Str("City")} {customer.Str("St")} {customer.Str("Zip")}");
            lines.Add(contract.Str("DeliveryDate") == null ? "Delivery date: not set" : $"Delivery date: {contract.Date("DeliveryDate"):MM/dd/yyyy}");
            lines.AddRange(Stock.Objects(contract["Accessories"]).Select(a => $"[{(a.Flag("Delivered") ? "x" : " ")}] {a.Str("Desc")}"));
            return new JsonObject { ["PdfStream"] = PrintingCalls.Pdf(lines) };
        }

        #endregion

        #region [ Scheduled returns ]

        private static JsonObject ReturnOptions(Request r)
        {
            var o = r.Store.Data["ScheduledReturnOptions"] as JsonObject ?? new JsonObject();
            var statuses = Stock.Objects(o["Statuses"]).ToList();
            return new JsonObject
            {
                ["Options"] = o["Options"]?.DeepClone() ?? new JsonArray(), ["Statuses"] = o["Statuses"]?.DeepClone() ?? new JsonArray(),
                ["AfterMobileReturnStatus"] = statuses.FirstOrDefault(s => s.Str("Id") == o.Str("AfterReturn"))?.DeepClone()
            };
        }

        private static JsonObject ReturnChoice(Store store, string list, string id)
        {
            return Stock.Objects(store.Data["ScheduledReturnOptions"]?[list]).FirstOrDefault(o => o.Str("Id") == id);
        }

        private static JsonObject Rental(Store store, string acct, string sub)
        {
            return store.List("Contracts").FirstOrDefault(c => c.Str("Acct") == acct && c.Str("Sub") == sub);
        }

        private static JsonObject ReturnInfo(Store store, JsonObject s)
        {
            var contract = Rental(store, s.Str("Acct"), s.Str("Sub"));
            var customer = store.Find("Customers", "Acct", s.Str("Acct"));
            var item = Stock.Objects(contract?["Items"]).FirstOrDefault();
            var employee = store.Find("Employees", "UserName", s.Str("LanId"));
            var info = new JsonObject
            {
                ["Acct"] = (long)s.Num("Acct"), ["Sub"] = (long)s.Num("Sub"), ["Name"] = customer.Str("Name"), ["Address"] = customer.Str("Addr1"), ["Address2"] = customer.Str("Addr2"),
                ["City"] = customer.Str("City"), ["Student"] = contract.Str("Student"), ["School"] = contract.Str("School"), ["District"] = contract.Str("District"),
                ["Item"] = item == null ? null : Ledger.LineText(store, item), ["Employee"] = employee == null ? s.Str("LanId") : $"{employee.Str("FirstName")} {employee.Str("LastName")}",
                ["ReturnedDate"] = s.Str("Returned") == null ? null : s.Date("Returned").Iso(), ["ScheduledReturnDate"] = s.Date("Date").Iso(),
                ["StockNumber"] = item.Str("Sku"), ["Serial"] = item.Str("Serial"), ["ReturnOption"] = ReturnChoice(store, "Options", s.Str("Option")).Str("Description"),
                ["ScheduledReturnedRef"] = s.Str("Ref"), ["Status"] = ReturnChoice(store, "Statuses", s.Str("Status")).Str("Description"),
                ["AutoPayHoldDate"] = s.Str("AutoPayHold") == null ? null : s.Date("AutoPayHold").Iso(), ["MobileReturnedStatus"] = s.Flag("MobileReturned"),
                ["Returned"] = s.Str("Returned") != null
            };
            return info;
        }

        /// <summary>
        /// Scheduled returns between DateFrom and DateTo (return date), of LocationId (the
        /// contract's), DistrictId and SchoolId, OptionId, StatusId and LanId (who scheduled it);
        /// without StatusId only those not yet returned.
        /// </summary>
        private static JsonObject GetReturns(Request r)
        {
            var from = r.Arg("DateFrom") == null ? DateTime.MinValue : r.Args.Date("DateFrom").Date;
            var to = r.Arg("DateTo") == null ? DateTime.MaxValue : r.Args.Date("DateTo").Date;
            var location = Id(r, "LocationId");
            var district = District(r.Store, Id(r, "DistrictId")).Str("Name");
            var school = School(r.Store, Id(r, "SchoolId")).Str("Name");
            var option = Id(r, "OptionId");
            var status = Id(r, "StatusId");
            var lanId = r.Arg("LanId");
            var list = r.Store.List("ScheduledReturns").Where(s =>
            {
                var contract = Rental(r.Store, s.Str("Acct"), s.Str("Sub"));
                return s.Date("Date").Date >= from && s.Date("Date").Date <= to && (location == null || contract.Str("Loc") == location)
                    && (Id(r, "DistrictId") == null || contract.Str("District").Same(district)) && (Id(r, "SchoolId") == null || contract.Str("School").Same(school))
                    && (option == null || s.Str("Option") == option) && (status == null ? s.Str("Returned") == null : s.Str("Status") == status)
                    && (lanId == null || s.Str("LanId").Same(lanId));
            }).OrderBy(s => s.Date("Date"));
            return new JsonObject { ["Contracts"] = list.Select(s => (JsonNode)ReturnInfo(r.Store, s)).ToJsonArray() };
        }

        /// <summary>
        /// Schedules the return of an open contract (Acct, Sub) on ReturnDate with OptionId,
        /// StatusId and ReturnNotes; a contract has one open scheduled return at a time, so one
        /// already open is changed instead.
        /// </summary>
        private static JsonObject PostReturn(Request r)
        {
            var (acct, sub) = (r.Arg("Acct"), r.Arg("Sub"));
            var contract = Rental(r.Store, acct, sub);
            if (contract == null || contract.Str("Returned") != null)
            {
                throw Request.Fail($"No active contract found for {acct}-{sub}.", "ContractNotFound");
            }
            var open = r.Store.List("ScheduledReturns").FirstOrDefault(s => s.Str("Acct") == acct && s.Str("Sub") == sub && s.Str("Returned") == null);
            if (ReturnChoice(r.Store, "Options", r.Arg("OptionId")) == null)
            {
                throw Request.Fail("Please choose a return option.", "BadOption");
            }
            if (ReturnChoice(r.Store, "Statuses", r.Arg("StatusId")) == null)
            {
                throw Request.Fail("Please choose a return status.", "BadStatus");
            }
            var date = r.Args.Date("ReturnDate");
            if (date == default || date.Date < DateTime.Today)
            {
                throw Request.Fail("Please choose a return date from today on.", "BadDate");
            }
            if (open == null)
            {
                open = new JsonObject
                {
                    ["Ref"] = r.Store.NextId("ScheduledReturns", "Ref", 81001).ToString(), ["Acct"] = contract["Acct"]?.DeepClone(), ["Sub"] = contract["Sub"]?.DeepClone()
                };
                r.Store.Array("ScheduledReturns").Add(open);
            }
            open["Option"] = long.Parse(r.Arg("OptionId"));
            open["Status"] = long.Parse(r.Arg("StatusId"));
            open["Date"] = date.ToString("yyyy-MM-dd");
            open["Notes"] = r.Arg("ReturnNotes");
            open["LanId"] = r.Employee.Str("UserName");
            return new JsonObject { ["Ref"] = open.Str("Ref") };
        }

        /// <summary>
        /// Marks Contracts (Acct, Sub) returned: their scheduled returns take the after-return
        /// status, the contracts close today and their instruments are in stock again.
        /// </summary>
        private static JsonObject PutReturns(Request r)
        {
            var ids = r.List("Contracts").OfType<JsonObject>().ToList();
            if (ids.Count == 0)
            {
                throw Request.Fail("Please tick the contracts returned.", "NothingReturned");
            }
            var found = ids.Select(id =>
            {
                var contract = Rental(r.Store, id.Str("Acct"), id.Str("Sub"));
                var scheduled = r.Store.List("ScheduledReturns").FirstOrDefault(s => s.Str("Acct") == id.Str("Acct") && s.Str("Sub") == id.Str("Sub") && s.Str("Returned") == null);
                if (contract == null || scheduled == null || contract.Str("Returned") != null)
                {
                    throw Request.Fail($"Contract {id.Str("Acct")}-{id.Str("Sub")} has no open scheduled return.", "NotScheduled");
                }
                return (contract, scheduled);
            }).ToList();
            var after = r.Store.Data["ScheduledReturnOptions"]?["AfterReturn"]?.DeepClone();
            foreach (var (contract, scheduled) in found)
            {
                scheduled["Status"] = after?.DeepClone();
                scheduled["Returned"] = DateTime.Today.ToString("yyyy-MM-dd");
                scheduled["MobileReturned"] = true;
                contract["Returned"] = DateTime.Today.ToString("yyyy-MM-dd");
                foreach (var item in Stock.Objects(contract["Items"]))
                {
                    if (Stock.Resolve(r.Store, item) is InventoryCalls.Unit unit && unit.Serial != null)
                    {
                        Stock.Put(unit, (long)contract.Num("Loc"), 1);
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
