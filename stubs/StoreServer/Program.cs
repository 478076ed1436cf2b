// Stands in for the store's REST server that the app's client (src/AIMSiRestClient/Client.cs)
// calls: an ASP.NET Core minimal API answering {ApiEndpoint}/<Name> at /api/<Name>, computed
// from an in-memory copy of data.json.
using StoreServer.Handlers;

namespace StoreServer
{
    /// <summary>
    /// Builds the server; tests start it in-process with --urls http://127.0.0.1:0 and read the
    /// bound address from app.Urls after StartAsync.
    /// </summary>
    public static class StoreServerApp
    {
        #region [ Create ]

        /// <summary>
        /// Loads a fresh store from dataPath (data.json beside the program by default); the file
        /// itself is never written.
        /// </summary>
        public static WebApplication Create(string[] args, string dataPath = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var store = new Store(dataPath ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            var calls = new Calls();
            SecurityCalls.Register(calls);
            StoreInfoCalls.Register(calls);
            InfoCalls.Register(calls);
            AccountCalls.Register(calls);
            InventoryCalls.Register(calls);
            CustomerCalls.Register(calls);
            PrintingCalls.Register(calls);
            SalesCalls.Register(calls);
            PaymentCalls.Register(calls);
            RentalCalls.Register(calls);
            TransferCalls.Register(calls);
            ReportCalls.Register(calls);
            ContactCalls.Register(calls);
            ServiceCalls.Register(calls);
            StaffCalls.Register(calls);

            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton(calls);

            var app = builder.Build();
            app.Map("/api/{name}", http => calls.Answer(http, store, http.GetRouteValue("name") as string));
            app.MapFallback(http => calls.Answer(http, store, http.Request.Path.Value?.Trim('/')));
            return app;
        }

        #endregion
    }

    public static class Program
    {
        /// <summary>
        /// dotnet run --project stubs/StoreServer -- --urls http://127.0.0.1:5080
        /// </summary>
        public static void Main(string[] args)
        {
            StoreServerApp.Create(args).Run();
        }
    }
}
