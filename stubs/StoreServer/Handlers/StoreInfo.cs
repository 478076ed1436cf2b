// Stands in for the store REST server's calls about the store itself: GetApiVersion,
// GetLocations and GetResourceStrings.
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class StoreInfoCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET GetApiVersion", GetApiVersion, open: true)
                 .Add("GET GetLocations", GetLocations)
                 .Add("GET GetResourceStrings", GetResourceStrings);
        }

        #region [ Calls ]

        private static JsonObject GetApiVersion(Request r)
        {
            return new JsonObject { ["Version"] = r.Store.Data.Str("ApiVersion") };
        }

        private static JsonObject GetLocations(Request r)
        {
            var locations = r.Store.List("Locations").Select(l => l.Pick("Id", "Desc", "ShortDesc", "Region", "Latitude", "Longitude", "Active"));
            return new JsonObject { ["Locations"] = locations.ToJsonArray() };
        }

        /// <summary>
        /// The store's own wording for the app's texts (Original shown as Transposed).
        /// </summary>
        private static JsonObject GetResourceStrings(Request r)
        {
            var strings = r.Store.List("ResourceStrings").Select(s => s.Pick("Original", "Transposed"));
            return new JsonObject { ["ResourceStrings"] = strings.ToJsonArray() };
        }

        #endregion
    }
}
