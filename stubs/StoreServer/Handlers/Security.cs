// Stands in for the store REST server's sign-on calls: Security (sign-on), LogOut, AccessList
// and DeviceNotification, as src/ViewModels/LoginViewModel.cs and
// src/Services/PushNotificationService.cs use them.
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class SecurityCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("POST Security", SignOn, open: true)
                 .Add("POST LogOut", LogOut)
                 .Add("GET AccessList", AccessList)
                 .Add("DeviceNotification", DeviceNotification);
        }

        #region [ Sign-on ]

        /// <summary>
        /// Checks the employee's user name or email (any case) and password, or a customer's email
        /// and web password, and issues a token with the user's details, location and tax
        /// authority.
        /// </summary>
        private static JsonObject SignOn(Request r)
        {
            var user = r.Arg("Username", "User");
            var password = r.Arg("Password");
            if (user == null || password == null)
            {
                throw Request.Fail("Please enter a user name and password.", "MissingCredentials");
            }

            var employee = AccountCalls.FindUser(r.Store, user);
            if (employee == null || employee.Str("Password") != password)
            {
                throw Request.Fail("Invalid user name or password.", "InvalidLogin");
            }

            // A customer (no user name) signs on by email to see the own account.
            var customer = employee.Str("UserName") == null;
            var names = customer ? (employee.Str("Name") ?? "").Split(' ', 2) : new[] { employee.Str("FirstName"), employee.Str("LastName") };
            var location = r.Store.Find("Locations", "Id", employee.Str("LocationId"));
            var tax = r.Store.Find("TaxAuthorities", "Id", customer ? employee.Str("TaxAuthorityId") : location.Str("TaxAuthorityId"));
            return new JsonObject
            {
                ["Token"] = r.Store.SignOn(employee, r.Arg("DeviceID") ?? r.Header("X-Device")),
                ["IsAdmin"] = employee.Flag("IsAdmin"),
                ["IsSuperAdmin"] = employee.Flag("IsSuperAdmin"),
                ["UserDetails"] = new JsonObject
                {
                    ["Firstname"] = names.FirstOrDefault(),
                    ["LastName"] = names.Skip(1).FirstOrDefault() ?? "",
                    ["Email"] = employee.Str("Email"),
                    ["Type"] = customer ? "Customer" : "Employee",
                    ["Location"] = location.Str("ShortDesc"),
                    ["LocationName"] = location.Str("Desc"),
                    ["AccountNumber"] = customer ? employee["Acct"]?.DeepClone() : null,
                    ["TaxAuthority"] = tax.Str("Code"),
                    ["TaxAuthorityName"] = tax.Str("Desc")
                }
            };
        }

        private static JsonObject LogOut(Request r)
        {
            r.Store.SignOff(r.Token);
            return null;
        }

        #endregion

        #region [ Rights ]

        /// <summary>
        /// The signed-on employee's rights: those of the employee's role (a customer's: those of
        /// the Customer role).
        /// </summary>
        private static JsonObject AccessList(Request r)
        {
            var role = r.Store.Find("Roles", "Name", r.Employee.Str("Role") ?? "Customer");
            var rights = role?["Rights"] as JsonArray ?? new JsonArray();
            return new JsonObject { ["ProgramList"] = rights.Select(x => x?.DeepClone()).ToJsonArray() };
        }

        /// <summary>
        /// Registers (Enabled true) or removes (Enabled false) a push token for the employee.
        /// </summary>
        private static JsonObject DeviceNotification(Request r)
        {
            var deviceId = r.Arg("DeviceId");
            if (deviceId == null)
            {
                throw Request.Fail("A device id is required.", "MissingDevice");
            }

            var list = r.Store.Array("PushRegistrations");
            foreach (var old in list.OfType<JsonObject>().Where(o => o.Str("DeviceId") == deviceId).ToList())
            {
                list.Remove(old);
            }
            if (r.Flag("Enabled", true))
            {
                list.Add(new JsonObject
                {
                    ["EmployeeId"] = r.Employee["Id"]?.DeepClone(),
                    ["DeviceId"] = deviceId,
                    ["AppId"] = r.Arg("AppId"),
                    ["OSPlatform"] = r.Arg("OSPlatform"),
                    ["Registered"] = DateTime.UtcNow.ToString("o")
                });
            }
            return null;
        }

        #endregion
    }
}
