// Stands in for the store REST server's calls about the server itself: DatabaseInfo, Info and
// SubmitErrorLog, as src/ViewModels/MobileSettingsViewModel.cs, src/Services/ResourceService.cs,
// src/ViewModels/RentInstrumentJsonViewModel.cs and the info console use them.
using System.Text;
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class InfoCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET DatabaseInfo", DatabaseInfo)
                 .Add("GET Info", Info)
                 .Add("POST SubmitErrorLog", SubmitErrorLog, open: true);
        }

        #region [ Calls ]

        /// <summary>
        /// The database behind the caller's API key: server, name, user, size (MB of the store's
        /// data) and compatibility level.
        /// </summary>
        private static JsonObject DatabaseInfo(Request r)
        {
            var key = r.Store.Find("ApiKeys", "Key", r.Header("APIKey")) ?? r.Store.List("ApiKeys").First(k => k.Flag("Local"));
            var server = r.Store.Data["DatabaseServer"];
            var bytes = Encoding.UTF8.GetByteCount(r.Store.Data.ToJsonString());
            return new JsonObject
            {
                ["ServerName"] = server.Str("Server"),
                ["Name"] = key.Str("Database"),
                ["User"] = server.Str("User"),
                ["Size"] = Math.Round(bytes / 1048576m, 3),
                ["CompatibilityLevel"] = server.Str("CompatibilityLevel")
            };
        }

        /// <summary>
        /// One value of the store's settings: RequestedInfo names the entry of "Info"
        /// ("HelpVideos"), RequestedSubInfo the value inside it ("SystemVariable" /
        /// "MobileContractsRequirePaymentInfo").
        /// </summary>
        private static JsonObject Info(Request r)
        {
            var name = r.Arg("RequestedInfo") ?? throw Request.Fail("Please say which information is requested.", "MissingInfo");
            var entry = (r.Store.Data["Info"] as JsonObject)?.FirstOrDefault(e => e.Key.Same(name)).Value;
            var sub = r.Arg("RequestedSubInfo");
            if (entry is JsonObject values && sub != null)
            {
                entry = values.FirstOrDefault(e => e.Key.Same(sub)).Value;
            }
            if (entry is not JsonValue value)
            {
                throw Request.Fail($"No information named {name}{(sub == null ? "" : "/" + sub)}.", "UnknownInfo");
            }
            return new JsonObject { ["Info"] = value.ToString() };
        }

        /// <summary>
        /// Records a log the app sends (its text under ErrorLog, Log or InfoLog) and answers the
        /// record's number.
        /// </summary>
        private static JsonObject SubmitErrorLog(Request r)
        {
            var text = r.Arg("ErrorLog", "Log", "InfoLog", "Message");
            if (text == null)
            {
                throw Request.Fail("There is no log to submit.", "EmptyLog");
            }

            var id = r.Store.NextId("ErrorLogs", "Id", 1);
            r.Store.Array("ErrorLogs").Add(new JsonObject
            {
                ["Id"] = id,
                ["User"] = r.Employee?.Str("UserName") ?? r.Employee?.Str("Email"),
                ["Device"] = r.Header("X-Device"),
                ["Received"] = DateTime.Now.Iso(),
                ["Log"] = text
            });
            return new JsonObject { ["Result"] = id };
        }

        #endregion
    }
}
