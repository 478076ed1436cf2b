using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using StoreServer;
using Xunit;
using ZendaDex.Core;
using ZendaDex.Host;

namespace ZendaDex.Tests
{
    /// <summary>
    /// The store server, started once on a free loopback port for all the app's tests.
    /// </summary>
    public sealed class StoreServerFixture : IAsyncLifetime
    {
        public WebApplication Server { get; private set; }
        public string ApiEndpoint { get; private set; }

        public async Task InitializeAsync()
        {
            Server = StoreServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" });
            await Server.StartAsync();
            ApiEndpoint = Server.Urls.First() + "/api";
        }

        public async Task DisposeAsync() => await Server.DisposeAsync();
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<StoreServerFixture> { }

    /// <summary>
    /// A phone with the real App on it: fresh device storage, the app's endpoint setting pointed
    /// at the test's store server.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        /// <summary>The store's API key in the store server's data.</summary>
        public const string StoreKey = "ZDX-STORE-4F7A-91C2";

        public Phone Phone { get; } = new Phone();

        public AppSession(StoreServerFixture store)
        {
            var data = Path.Combine(Path.GetTempPath(), "zendadex-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ZENDADEX_DATA", data);
            CrossSettings.Current.AddOrUpdateValue("ApiEndpoint_Key", store.ApiEndpoint);
            CrossSettings.Current.AddOrUpdateValue("ApiKey_Key", StoreKey);
            Phone.Start(() => new App());
            Phone.Execute("wait");
        }

        public string Run(params string[] commands) => string.Concat(commands.Select(Phone.Execute));

        public string Show() => Phone.Execute("show");

        /// <summary>Signs in from the sign-in page and waits for the answer.</summary>
        public string SignIn(string user, string password) =>
            Run($"type Username {user}", $"type Password {password}", "tap Login", "wait");

        public void Dispose() => Phone.Dispose();
    }
}
