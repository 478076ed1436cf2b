// Stands in for the store REST server's request handling: the wire protocol of
// src/AIMSiRestClient/Client.cs (GET arguments as query parameters, POST/PUT as a JSON body,
// headers Token and APIKey, a Status block in every answer).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StoreServer
{
    /// <summary>
    /// Answers one call; returns a new object of response fields, never one the store holds
    /// (Status is added to it by the caller). Null means no fields.
    /// </summary>
    public delegate JsonObject Handler(Request request);

    /// <summary>
    /// One call as a handler sees it: its arguments, headers, the store and the signed-on employee.
    /// </summary>
    public sealed class Request
    {
        public string Name { get; init; }
        public string Method { get; init; }
        public Store Store { get; init; }
        /// <summary>
        /// Query parameters and JSON body fields together, names read ignoring case.
        /// </summary>
        public JsonObject Args { get; init; }
        public IHeaderDictionary Headers { get; init; }
        public string Token { get; set; }
        public Store.Session Session { get; set; }
        public JsonObject Employee => Session?.Employee;

        /// <summary>
        /// The first of the named arguments that is present and not blank.
        /// </summary>
        public string Arg(params string[] names)
        {
            return names.Select(n => Args.Str(n)).FirstOrDefault(v => !string.IsNullOrWhiteSpace(v));
        }

        public bool Flag(string name, bool fallback)
        {
            return Args.Flag(name, fallback);
        }

        /// <summary>
        /// The first of the named arguments read as a number, or null when none is a number.
        /// </summary>
        public decimal? Num(params string[] names)
        {
            foreach (var n in names)
            {
                if (decimal.TryParse(Args.Str(n), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var d))
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// The first of the named arguments that is present, read as a date (null when none is).
        /// </summary>
        public DateTime? Date(params string[] names)
        {
            return names.Where(n => !string.IsNullOrWhiteSpace(Args.Str(n))).Select(n => (DateTime?)Args.Date(n)).FirstOrDefault();
        }

        public long Long(params string[] names)
        {
            return (long)(Num(names) ?? 0m);
        }

        /// <summary>
        /// The first of the named arguments that is a JSON list (empty when none is).
        /// </summary>
        public JsonArray List(params string[] names)
        {
            return names.Select(n => Args[n] as JsonArray).FirstOrDefault(a => a != null) ?? new JsonArray();
        }

        /// <summary>
        /// The signed-on employee's location (a signed-on customer's home location).
        /// </summary>
        public JsonObject Location => Store.Find("Locations", "Id", Employee?.Str("LocationId"));

        public string Header(string name)
        {
            return Headers.TryGetValue(name, out var value) && !string.IsNullOrEmpty(value) ? value.ToString() : null;
        }

        /// <summary>
        /// An error answer; data holds response fields sent along with the error Status.
        /// </summary>
        public static CallError Fail(string message, string code = "Error", JsonObject data = null)
        {
            return new CallError(message, code, false) { Data = data };
        }
    }

    /// <summary>
    /// Thrown by a handler to answer with an error Status; Login asks the app to sign in again.
    /// </summary>
    public sealed class CallError : Exception
    {
        public CallError(string message, string code, bool login) : base(message)
        {
            Code = code;
            Login = login;
        }

        public string Code { get; }
        public bool Login { get; }
        public new JsonObject Data { get; init; }
    }

    /// <summary>
    /// The calls by name ("Name" for any verb, "POST Name" for one verb) and the checks every call
    /// passes: the API key, the call's existence and, unless open, the sign-on token.
    /// </summary>
    public sealed class Calls
    {
        #region [ Registry ]

        private readonly Dictionary<string, (Handler Run, bool Open)> map = new Dictionary<string, (Handler, bool)>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds a call; an open call is answered without a sign-on token.
        /// </summary>
        public Calls Add(string name, Handler run, bool open = false)
        {
            map[name] = (run, open);
            return this;
        }

        #endregion

        #region [ Answer ]

        private static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public async Task Answer(HttpContext http, Store store, string name)
        {
            JsonObject result;
            JsonObject status = Status("Ok", false, null, null);
            int code = 200;
            try
            {
                var request = new Request
                {
                    Name = name ?? "",
                    Method = http.Request.Method.ToUpperInvariant(),
                    Store = store,
                    Args = await ReadArgs(http.Request),
                    Headers = http.Request.Headers
                };
                lock (store)
                {
                    result = Run(request) ?? new JsonObject();
                }
            }
            catch (CallError e)
            {
                result = e.Data ?? new JsonObject();
                status = Status(e.Login ? "Unauthorized" : "Error", e.Login, e.Code, e.Message);
            }
            catch (Exception e)
            {
                result = new JsonObject();
                status = Status("Error", false, "ServerError", e.Message);
                code = 500;
            }

            if (http.Request.HasFormContentType && code == 200)
            {
                // A web page's form (the card page) is answered as a browser expects: it goes on to
                // {Name}Done with the answer's plain fields in the query.
                var query = result.Where(f => f.Value is JsonValue).Select(f => $"{Uri.EscapeDataString(f.Key)}={Uri.EscapeDataString(f.Value.ToString())}");
                http.Response.StatusCode = 303;
                http.Response.Headers.Location = $"/api/{name}Done?{string.Join("&", query)}";
                return;
            }
            result["Status"] = status;
            http.Response.StatusCode = code;
            http.Response.ContentType = "application/json; charset=utf-8";
            await http.Response.WriteAsync(result.ToJsonString(Output));
        }

        private JsonObject Run(Request r)
        {
            var key = r.Header("APIKey");
            if (key != null && !r.Store.IsApiKey(key))
            {
                throw Request.Fail("Invalid API key.", "InvalidApiKey");
            }

            if (!map.TryGetValue(r.Method + " " + r.Name, out var call) && !map.TryGetValue(r.Name, out call))
            {
                bool otherVerb = map.Keys.Any(k => k.EndsWith(" " + r.Name, StringComparison.OrdinalIgnoreCase));
                throw Request.Fail(otherVerb ? $"Call {r.Name} does not accept {r.Method}." : $"Unknown call {r.Name}", "UnknownCall");
            }

            r.Token = r.Header("Token");
            r.Session = r.Store.SessionFor(r.Token);
            if (r.Session == null && !call.Open)
            {
                throw new CallError(r.Token == null ? "Please sign in." : "Your session has expired. Please sign in again.", "LoginRequired", true);
            }
            return call.Run(r);
        }

        /// <summary>
        /// Query parameters, then the JSON body's (or a posted form's) fields over them.
        /// </summary>
        private static async Task<JsonObject> ReadArgs(HttpRequest http)
        {
            var options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
            var args = new JsonObject(options);
            foreach (var q in http.Query)
            {
                args[q.Key] = q.Value.ToString();
            }

            if (http.HasFormContentType)
            {
                // A web page's form (the card page) posts its fields this way.
                foreach (var field in await http.ReadFormAsync())
                {
                    args[field.Key] = field.Value.ToString();
                }
                return args;
            }

            var text = await new StreamReader(http.Body).ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
            {
                return args;
            }
            JsonObject body;
            try
            {
                body = JsonNode.Parse(text, options) as JsonObject;
            }
            catch (JsonException)
            {
                body = null;
            }
            if (body == null)
            {
                throw Request.Fail("The request body is not a JSON object.", "BadRequest");
            }
            foreach (var field in body)
            {
                args[field.Key] = field.Value?.DeepClone();
            }
            return args;
        }

        private static JsonObject Status(string statusCode, bool login, string errorCode, string message)
        {
            return new JsonObject
            {
                ["StatusCode"] = statusCode,
                ["Login"] = login ? "True" : "False",
                ["ErrorCode"] = errorCode,
                ["ErrorMessage"] = message
            };
        }

        #endregion
    }
}
