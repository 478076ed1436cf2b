// Stands in for the store's database behind its REST server: data.json read into memory once,
// changed only in memory, plus the sign-on sessions.
using System.Globalization;
using System.Text.Json.Nodes;

namespace StoreServer
{
    /// <summary>
    /// The store's data as JSON lists ("Employees", "Locations", ...) and the issued tokens.
    /// </summary>
    public sealed class Store
    {
        #region [ Fields ]

        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

        /// <summary>
        /// One signed-on employee: the token's owner, the device it came from and when.
        /// </summary>
        public sealed record Session(JsonObject Employee, string DeviceId, DateTime Started);

        #endregion

        #region [ Constructor ]

        public Store(string dataPath)
        {
            Data = JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
        }

        #endregion

        #region [ Data ]

        public JsonObject Data { get; }

        /// <summary>
        /// The named list, created empty when data.json has none.
        /// </summary>
        public JsonArray Array(string name)
        {
            if (Data[name] is not JsonArray list)
            {
                Data[name] = list = new JsonArray();
            }
            return list;
        }

        public IEnumerable<JsonObject> List(string name)
        {
            return Array(name).OfType<JsonObject>();
        }

        /// <summary>
        /// First entry of a list whose key field has the given text, ignoring case.
        /// </summary>
        public JsonObject Find(string name, string key, string value)
        {
            return value == null ? null : List(name).FirstOrDefault(o => string.Equals(o.Str(key), value, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsApiKey(string key)
        {
            return List("ApiKeys").Any(k => k.Str("Key") == key);
        }

        /// <summary>
        /// One more than the highest value of the key field in the list (first when empty).
        /// </summary>
        public long NextId(string name, string key, long first)
        {
            return Math.Max(first, List(name).Select(o => (long)o.Num(key)).DefaultIfEmpty(0).Max() + 1);
        }

        /// <summary>
        /// Sends an email: kept in the Outbox list and written to the console.
        /// </summary>
        public void Mail(string to, string subject, string body, string attachment = null)
        {
            Array("Outbox").Add(new JsonObject
            {
                ["To"] = to,
                ["Subject"] = subject,
                ["Body"] = body,
                ["Attachment"] = attachment,
                ["Sent"] = DateTime.Now.ToString("s")
            });
            Console.WriteLine($"Mail to {to}: {subject}\n{body}");
        }

        /// <summary>
        /// The sales-tax rate of a location (its tax authority's rate).
        /// </summary>
        public decimal TaxRate(JsonObject location)
        {
            return Find("TaxAuthorities", "Id", location?.Str("TaxAuthorityId")).Num("Rate");
        }

        #endregion

        #region [ Password tokens ]

        /// <summary>
        /// Open password tokens by user name or email (lower case): the code sent and when it ends.
        /// </summary>
        public Dictionary<string, (string Code, DateTime Ends)> PasswordTokens { get; } = new Dictionary<string, (string, DateTime)>();

        #endregion

        #region [ Sessions ]

        /// <summary>
        /// Issues a new token for the employee.
        /// </summary>
        public string SignOn(JsonObject employee, string deviceId)
        {
            var token = Guid.NewGuid().ToString();
            sessions[token] = new Session(employee, deviceId, DateTime.UtcNow);
            return token;
        }

        public bool SignOff(string token)
        {
            return token != null && sessions.Remove(token);
        }

        public Session SessionFor(string token)
        {
            return token != null && sessions.TryGetValue(token, out var session) ? session : null;
        }

        #endregion
    }

    /// <summary>
    /// Short readers for JSON fields.
    /// </summary>
    public static class Json
    {
        public static string Str(this JsonNode node, string key)
        {
            return node?[key] is JsonValue v ? v.Text() : null;
        }

        /// <summary>
        /// A value's text (a string as it is, anything else as JSON).
        /// </summary>
        public static string Text(this JsonNode node)
        {
            return node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();
        }

        public static bool Flag(this JsonNode node, string key, bool fallback = false)
        {
            return bool.TryParse(node.Str(key), out var b) ? b : fallback;
        }

        public static decimal Num(this JsonNode node, string key)
        {
            return decimal.TryParse(node.Str(key), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0m;
        }

        /// <summary>
        /// A date field (default when missing or not a date).
        /// </summary>
        public static DateTime Date(this JsonNode node, string key)
        {
            return DateTime.TryParse(node.Str(key), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : default;
        }

        public static string Iso(this DateTime date)
        {
            return date.ToString("s", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text held in a field, compared ignoring case ("contains").
        /// </summary>
        public static bool Has(this string text, string part)
        {
            return text != null && text.Contains(part, StringComparison.OrdinalIgnoreCase);
        }

        public static bool Same(this string a, string b)
        {
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A new object holding copies of the named fields (null where missing).
        /// </summary>
        public static JsonObject Pick(this JsonObject source, params string[] keys)
        {
            var copy = new JsonObject();
            foreach (var key in keys)
            {
                copy[key] = source[key]?.DeepClone();
            }
            return copy;
        }

        public static JsonArray ToJsonArray(this IEnumerable<JsonNode> items)
        {
            return new JsonArray(items.ToArray());
        }
    }
}
