// Stands in for the store REST server's account calls made before sign-on: Password (request,
// verify and change with a token sent by mail), MobileRegistration (register, then confirm with
// the mailed token), LookupResponses (the stores an email belongs to) and Branding, as the
// forgot-password, registration and white-label screens use them.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StoreServer.Handlers
{
    public static class AccountCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("POST Password", Password, open: true)
                 .Add("POST MobileRegistration", MobileRegistration, open: true)
                 .Add("GET LookupResponses", LookupResponses, open: true)
                 .Add("GET Branding", Branding, open: true);
        }

        #region [ Password ]

        /// <summary>
        /// Action "forgot" (or "request"/"reset") mails a six-digit token, "verify" (or
        /// "verifycode"/"validate") checks it,
        /// "change" checks it and sets Password, "status" and "enable" report and turn on the
        /// user's mobile sign-in. Username is a staff user name or the email of a staff member or
        /// a customer with a web password.
        /// </summary>
        private static JsonObject Password(Request r)
        {
            var name = r.Arg("Username", "Email") ?? throw Request.Fail("Please enter your user name.", "MissingUser");
            var user = FindUser(r.Store, name) ?? throw Request.Fail("No account was found for " + name + ".", "UnknownUser");
            var key = name.Trim().ToLowerInvariant();
            var action = (r.Arg("Action") ?? "status").ToLowerInvariant();
            switch (action)
            {
                case "forgot":
                case "request":
                case "reset":
                    var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
                    r.Store.PasswordTokens[key] = (code, DateTime.Now.AddMinutes(30));
                    r.Store.Mail(user.Str("Email"), "Your password reset code", $"Enter the code {code} in the app to choose a new password. It is good for 30 minutes.");
                    return Reply("A password reset code was sent to " + Mask(user.Str("Email")) + ".");
                case "verify":
                case "verifycode":
                case "validate":
                    CheckToken(r.Store, key, r.Arg("PasswordToken", "Token"));
                    return Reply("The code is correct.");
                case "change":
                    CheckToken(r.Store, key, r.Arg("PasswordToken", "Token"));
                    var password = r.Arg("Password", "NewPassword");
                    if (password == null || password.Length < 6)
                    {
                        throw Request.Fail("The new password must have at least 6 characters.", "WeakPassword");
                    }
                    user["Password"] = password;
                    r.Store.PasswordTokens.Remove(key);
                    return Reply("Password has been updated.");
                case "enable":
                    user["MobileDisabled"] = false;
                    return Reply("Enabled");
                case "status":
                    return Reply(user.Flag("MobileDisabled") ? "Disabled" : "Enabled");
                default:
                    throw Request.Fail("Unknown password action " + action + ".", "UnknownAction");
            }
        }

        private static void CheckToken(Store store, string key, string code)
        {
            if (code == null || !store.PasswordTokens.TryGetValue(key, out var token) || token.Code != code.Trim() || token.Ends < DateTime.Now)
            {
                throw Request.Fail("The code is not valid or has expired.", "InvalidToken");
            }
        }

        /// <summary>
        /// A staff member by user name or email, or a customer with a web password by email.
        /// </summary>
        public static JsonObject FindUser(Store store, string name)
        {
            return store.Find("Employees", "UserName", name?.Trim()) ?? store.Find("Employees", "Email", name?.Trim())
                ?? store.List("Customers").FirstOrDefault(c => c.Str("Password") != null && c.Str("Email").Same(name));
        }

        private static string Mask(string email)
        {
            var at = email?.IndexOf('@') ?? -1;
            return at > 1 ? email[0] + new string('*', at - 1) + email.Substring(at) : email;
        }

        private static JsonObject Reply(string text)
        {
            return new JsonObject { ["Response"] = text };
        }

        #endregion

        #region [ Registration ]

        /// <summary>
        /// Without PasswordToken: checks the fields, keeps a pending registration and mails its
        /// code with the user name it gives the account (the email's part before the "@", numbered
        /// when taken). With PasswordToken: confirms the pending registration of Email and creates
        /// the user (role Demo, the first location), known to the caller's store.
        /// </summary>
        private static JsonObject MobileRegistration(Request r)
        {
            var email = r.Arg("Email")?.Trim();
            var pending = r.Store.Array("Registrations");
            if (r.Arg("PasswordToken", "Token") is string code)
            {
                var reg = pending.OfType<JsonObject>().FirstOrDefault(o => o.Str("Email").Same(email) && o.Str("Code") == code.Trim());
                if (reg == null)
                {
                    throw Request.Fail("The registration code is not valid for " + email + ".", "InvalidToken");
                }
                pending.Remove(reg);
                var parts = (r.Arg("Name") ?? reg.Str("Name")).Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                r.Store.Array("Employees").Add(new JsonObject
                {
                    ["Id"] = r.Store.NextId("Employees", "Id", 100),
                    ["UserName"] = reg.Str("UserName"),
                    ["Password"] = r.Arg("Password") ?? reg.Str("Password"),
                    ["FirstName"] = parts.FirstOrDefault(),
                    ["LastName"] = parts.Skip(1).FirstOrDefault() ?? "",
                    ["Email"] = email,
                    ["Company"] = reg.Str("Company"),
                    ["LocationId"] = r.Store.List("Locations").First()["Id"]?.DeepClone(),
                    ["Role"] = "Demo",
                    ["IsAdmin"] = false,
                    ["IsSuperAdmin"] = false
                });
                var store = r.Store.Find("ApiKeys", "Key", r.Header("APIKey"));
                if (store != null && !store.Flag("Local"))
                {
                    (store["Emails"] as JsonArray ?? (JsonArray)(store["Emails"] = new JsonArray())).Add(email);
                }
                return null;
            }

            if (new[] { "Name", "Email", "Password" }.Any(f => r.Arg(f) == null))
            {
                throw Request.Fail("Please enter in all fields.", "MissingFields");
            }
            if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                throw Request.Fail("Please enter a valid email address.", "InvalidEmail");
            }
            if (FindUser(r.Store, email) != null)
            {
                throw Request.Fail("An account already exists for " + email + ".", "DuplicateUser");
            }

            foreach (var old in pending.OfType<JsonObject>().Where(o => o.Str("Email").Same(email)).ToList())
            {
                pending.Remove(old);
            }
            var newCode = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            var userName = email.Split('@')[0];
            for (var n = 2; FindUser(r.Store, userName) != null; n++)
            {
                userName = email.Split('@')[0] + n;
            }
            var registration = new JsonObject { ["Code"] = newCode, ["Requested"] = DateTime.Now.Iso(), ["UserName"] = userName };
            foreach (var f in new[] { "Name", "Email", "Password", "Phone", "Company", "Address1", "Address2", "City", "State", "Zip" })
            {
                registration[f] = r.Arg(f);
            }
            pending.Add(registration);
            r.Store.Mail(email, "Confirm your registration", $"Hello {r.Arg("Name")}, enter the code {newCode} in the app to finish your registration. Then sign in with the user name {userName}.");
            return null;
        }

        #endregion

        #region [ White label ]

        /// <summary>
        /// The stores (API keys) that know the email: a store's own list of emails, or for the
        /// local store its customers and staff.
        /// </summary>
        private static JsonObject LookupResponses(Request r)
        {
            var email = r.Arg("Email", "Username", "EmailAddress") ?? throw Request.Fail("Please enter your email address.", "MissingEmail");
            var stores = r.Store.List("ApiKeys").Where(k =>
                (k["Emails"] as JsonArray)?.Any(e => e.Text().Same(email)) == true
                || k.Flag("Local") && (r.Store.List("Customers").Concat(r.Store.List("Employees")).Any(c => c.Str("Email").Same(email))));
            return new JsonObject
            {
                ["LookupResponses"] = stores.Select(k => (JsonNode)new JsonObject
                {
                    ["Email"] = email.Trim(),
                    ["StoreName"] = k.Str("StoreName"),
                    ["StoreCode"] = k.Str("StoreCode"),
                    ["StoreLogo"] = k.Str("Logo"),
                    ["StoreLogoType"] = k.Str("Logo") == null ? null : "STREAM",
                    ["ApiKey"] = k.Str("Key")
                }).ToJsonArray()
            };
        }

        /// <summary>
        /// The branding and web sites of the store whose API key is asked for (ApiKey, else the
        /// APIKey header).
        /// </summary>
        private static JsonObject Branding(Request r)
        {
            var key = r.Arg("ApiKey", "Key") ?? r.Header("APIKey");
            var store = r.Store.Find("ApiKeys", "Key", key);
            if (store?["Branding"] is not JsonObject brand)
            {
                throw Request.Fail("No branding was found for this store.", "UnknownStore");
            }

            var sites = brand["Sites"] as JsonObject ?? new JsonObject();
            var environment = new JsonObject { ["EnvironmentName"] = store.Str("StoreCode"), ["Settings"] = new JsonArray(new JsonObject { ["Key"] = "StoreName", ["Value"] = store.Str("StoreName") }) };
            foreach (var site in sites)
            {
                environment[site.Key] = site.Value?.DeepClone();
            }
            var logo = new JsonObject { ["ImageStream"] = store.Str("Logo") };
            return new JsonObject
            {
                ["Environment"] = environment,
                ["Branding"] = new JsonObject
                {
                    ["EnvironmentName"] = store.Str("StoreCode"),
                    ["AppTitle"] = brand.Str("AppTitle"),
                    ["RegistrationText"] = brand.Str("RegistrationText"),
                    ["PublicStoreName"] = brand.Str("PublicStoreName"),
                    ["BrandingColors"] = brand["Colors"]?.DeepClone(),
                    ["BrandingImages"] = new JsonObject { ["LoginTopLogo"] = logo, ["MenuLogo"] = logo.DeepClone(), ["CompanyLogo"] = logo.DeepClone() },
                    ["CustomMenus"] = brand["Menus"]?.DeepClone()
                }
            };
        }

        #endregion
    }
}
