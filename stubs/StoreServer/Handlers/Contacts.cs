// Stands in for the store REST server's contact management calls: SearchContactManagement,
// ContactActionGroups, ContactActions, ContactTopics, AddContactRecord, EditContactRecord,
// FileAttachment and CommentCatalog, as src/ViewModels/ContactManagementViewModel.cs,
// NewContactMagementViewModel.cs, EditContactManagementViewModel.cs and CommentCatalogViewModel.cs
// use them.
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class ContactCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET SearchContactManagement", Search)
                 .Add("GET ContactActionGroups", ActionGroups)
                 .Add("GET ContactActions", Actions)
                 .Add("GET ContactTopics", Topics)
                 .Add("POST AddContactRecord", Add)
                 .Add("POST EditContactRecord", Edit)
                 .Add("POST FileAttachment", Attach)
                 .Add("GET CommentCatalog", CommentCatalog);
        }

        #region [ Lists ]

        private static JsonObject ActionGroups(Request r)
        {
            return new JsonObject { ["ActionGroups"] = r.Store.List("ContactActionGroups").Select(g => (JsonNode)g.Pick("Id", "Description")).ToJsonArray() };
        }

        /// <summary>
        /// The actions of ActionGroupId (all without one).
        /// </summary>
        private static JsonObject Actions(Request r)
        {
            var group = r.Arg("ActionGroupId");
            var list = r.Store.List("ContactActions").Where(a => group == null || a.Str("Group") == group).Select(a => (JsonNode)new JsonObject
            {
                ["Id"] = a["Id"]?.DeepClone(), ["Description"] = a.Str("Description"), ["Popup"] = a.Flag("Popup"), ["Closed"] = a.Flag("Closed"),
                ["TriggersExternalEvents"] = false, ["LanID"] = null, ["ActionGroup"] = r.Store.Find("ContactActionGroups", "Id", a.Str("Group")).Str("Description")
            });
            return new JsonObject { ["Actions"] = list.ToJsonArray() };
        }

        private static JsonObject Topics(Request r)
        {
            var list = r.Store.List("ContactTopics").Select(t => (JsonNode)new JsonObject
            {
                ["Id"] = t["Id"]?.DeepClone(), ["Description"] = t.Str("Description"), ["Attributes"] = t["Attributes"]?.DeepClone() ?? new JsonArray()
            });
            return new JsonObject { ["Topics"] = list.ToJsonArray() };
        }

        private static JsonObject CommentCatalog(Request r)
        {
            return new JsonObject { ["Records"] = r.Store.List("CommentCatalog").Select(c => (JsonNode)c.Pick("Comment", "Notes")).ToJsonArray() };
        }

        #endregion

        #region [ Cases ]

        /// <summary>
        /// A case as the app reads it; Status is the description of its last action, which the
        /// case list and the case page show as its Action.
        /// </summary>
        private static JsonObject Record(Store store, JsonObject c)
        {
            var closed = c.Flag("Closed");
            var record = new JsonObject
            {
                ["Ref"] = c.Str("Ref"), ["DateTime"] = c.Date("Date").Iso(), ["Contact"] = c.Str("Contact"), ["CusAcct"] = (long)c.Num("Acct"), ["ActionId"] = (long)c.Num("ActionId"),
                ["Action"] = store.Find("ContactActions", "Id", c.Str("ActionId")).Str("Description"),
                ["Status"] = store.Find("ContactActions", "Id", c.Str("ActionId")).Str("Description"), ["ActionDate"] = c.Date("ActionDate").Iso(),
                ["PopUp"] = c.Flag("PopUp"), ["TopicId"] = c["TopicId"]?.DeepClone(), ["Topic"] = store.Find("ContactTopics", "Id", c.Str("TopicId")).Str("Description"),
                ["Closed"] = closed, ["ClosedDate"] = closed ? c.Date("ClosedDate").Iso() : null, ["ColorValue"] = (long)c.Num("Color"), ["Lanid"] = c.Str("LanId"),
                ["FormattedNotes"] = false, ["Note1"] = c.Str("Note1") ?? "", ["Note2"] = c.Str("Note2") ?? "", ["Note3"] = c.Str("Note3") ?? "",
                ["Attributes"] = c["Attributes"]?.DeepClone() ?? new JsonArray(), ["ContactEmail"] = store.Find("Customers", "Acct", c.Str("Acct")).Str("Email"),
                ["Attachments"] = Stock.Objects(c["Attachments"]).Select(a => (JsonNode)a.Pick("FileName", "Size", "IsImage")).ToJsonArray()
            };
            return record;
        }

        /// <summary>
        /// The cases of Acct (all customers for none), open ones unless IncludeClosed, with the
        /// Ref asked for, or whose contact, topic, action or notes contain SearchString; newest
        /// first.
        /// </summary>
        private static JsonObject Search(Request r)
        {
            var acct = r.Arg("Acct");
            var reference = r.Arg("Ref");
            var text = r.Arg("SearchString");
            var list = r.Store.List("ContactRecords").Select(c => Record(r.Store, c)).Where(c =>
                (acct == null || acct == "0" || c.Str("CusAcct") == acct) && (r.Flag("IncludeClosed", false) || !c.Flag("Closed"))
                && (reference == null || c.Str("Ref").Same(reference))
                && (text == null || new[] { "Contact", "Topic", "Action", "Note1", "Note2", "Note3" }.Any(f => c.Str(f).Has(text))))
                .OrderByDescending(c => c.Date("DateTime"));
            return new JsonObject { ["ContactManagementRecords"] = list.Select(c => (JsonNode)c).ToJsonArray() };
        }

        private static JsonObject Case(Request r)
        {
            var reference = r.Arg("RefNumber", "Ref") ?? throw Request.Fail("Please choose a case.", "MissingRef");
            return r.Store.Find("ContactRecords", "Ref", reference) ?? throw Request.Fail($"Contact record {reference} was not found.", "CaseNotFound");
        }

        /// <summary>
        /// Checks and keeps base64 attachments on a case (FileName, size, IsImage).
        /// </summary>
        private static void AddAttachments(JsonObject c, IEnumerable<JsonObject> files)
        {
            foreach (var file in files)
            {
                byte[] data;
                try
                {
                    data = Convert.FromBase64String(file.Str("Base64Contents") ?? "");
                }
                catch (FormatException)
                {
                    throw Request.Fail($"Attachment {file.Str("FileName")} is not valid base64 data.", "BadAttachment");
                }
                if (data.Length == 0 || string.IsNullOrWhiteSpace(file.Str("FileName")))
                {
                    throw Request.Fail("An attachment needs a file name and contents.", "BadAttachment");
                }
                (c["Attachments"] as JsonArray ?? (JsonArray)(c["Attachments"] = new JsonArray())).Add(new JsonObject
                {
                    ["FileName"] = file.Str("FileName"), ["Size"] = data.Length, ["IsImage"] = file.Flag("IsImage"), ["Base64"] = file.Str("Base64Contents")
                });
            }
        }

        /// <summary>
        /// Sets the case's fields from the request: CustomerAcct, Contact, ActionId (a known
        /// action; a closing action closes the case), ActionDate, TopicId and Attributes (the
        /// topic's), PopUp, Closed (with ClosedDate, now by default), ColorValue and the notes
        /// (added to the old ones with AppendNotes).
        /// </summary>
        private static void Apply(Request r, JsonObject c)
        {
            var acct = r.Arg("CustomerAcct");
            var customer = acct == null || acct == "0" ? null : r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound");
            if (customer == null && c["Acct"] == null)
            {
                throw Request.Fail("Please select a customer.", "MissingAcct");
            }
            var action = r.Store.Find("ContactActions", "Id", r.Arg("ActionId")) ?? throw Request.Fail("Select an action.", "MissingAction");
            var topicId = r.Arg("TopicId");
            var topic = topicId == null ? null : r.Store.Find("ContactTopics", "Id", topicId) ?? throw Request.Fail("Select a topic.", "MissingTopic");
            foreach (var a in r.List("Attributes").OfType<JsonObject>())
            {
                if ((topic?["Attributes"] as JsonArray)?.Any(x => x.Text().Same(a.Str("Attribute"))) != true)
                {
                    throw Request.Fail($"{a.Str("Attribute")} is not an attribute of {topic.Str("Description") ?? "this case"}.", "BadAttribute");
                }
            }
            if (customer != null)
            {
                c["Acct"] = customer["Acct"]?.DeepClone();
            }
            c["Contact"] = r.Arg("Contact") ?? c.Str("Contact") ?? customer.Str("Name");
            c["ActionId"] = action["Id"]?.DeepClone();
            c["ActionDate"] = (r.Arg("ActionDate") == null || r.Args.Date("ActionDate") == default ? DateTime.Now : r.Args.Date("ActionDate")).Iso();
            c["TopicId"] = topic?["Id"]?.DeepClone();
            c["PopUp"] = r.Flag("PopUp", false);
            c["Color"] = r.Num("ColorValue") ?? 0;
            if (r.Args["Attributes"] is JsonArray attributes)
            {
                c["Attributes"] = attributes.DeepClone();
            }
            var closed = r.Flag("Closed", false) || action.Flag("Closed");
            c["ClosedDate"] = closed ? (c.Flag("Closed") && r.Arg("ClosedDate") == null ? c.Str("ClosedDate") : (r.Arg("ClosedDate") == null ? DateTime.Now : r.Args.Date("ClosedDate")).Iso()) : null;
            c["Closed"] = closed;
            var append = r.Flag("AppendNotes", false);
            foreach (var note in new[] { "Note1", "Note2", "Note3" })
            {
                var text = r.Args[note].Text();
                if (text != null)
                {
                    c[note] = append && !string.IsNullOrEmpty(c.Str(note)) ? c.Str(note) + "\n" + text : text;
                }
            }
            AddAttachments(c, r.List("Attachments").OfType<JsonObject>());
        }

        /// <summary>
        /// Opens a case for CustomerAcct (see Apply); RefNumber is its number.
        /// </summary>
        private static JsonObject Add(Request r)
        {
            var c = new JsonObject { ["Ref"] = r.Store.NextId("ContactRecords", "Ref", 9001).ToString(), ["Date"] = DateTime.Now.Iso(), ["LanId"] = r.Arg("OverrideLanID") ?? r.Employee.Str("UserName") };
            Apply(r, c);
            r.Store.Array("ContactRecords").Add(c);
            return new JsonObject { ["RefNumber"] = c.Str("Ref") };
        }

        /// <summary>
        /// Changes the case RefNumber (see Apply); LanID names who changed it.
        /// </summary>
        private static JsonObject Edit(Request r)
        {
            var c = Case(r);
            var copy = c.DeepClone().AsObject();
            Apply(r, copy);
            foreach (var field in copy.Select(f => f.Key).ToList())
            {
                c[field] = copy[field]?.DeepClone();
            }
            c["LanId"] = r.Arg("LanID") ?? c.Str("LanId");
            c["Modified"] = DateTime.Now.Iso();
            return null;
        }

        /// <summary>
        /// Adds one file (FileName, Base64Contents, IsImage) to the case RefNumber.
        /// </summary>
        private static JsonObject Attach(Request r)
        {
            AddAttachments(Case(r), new[] { r.Args });
            return null;
        }

        #endregion
    }
}
