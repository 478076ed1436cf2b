/*
 * Checks core helpers directly: Default fills only blank settings, ToMoney rounds to two decimals,
 * and the encryption round-trips only with its pass phrase. A customer search also goes through
 * the App's REST client against the collection's store server. Search turns the client's callback
 * into a task and fails the test if no answer comes within ten seconds.
 */
using System.Threading.Tasks;
using Xunit;
using ZendaDex.Core;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using RequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Rules the jobs rest on: environment defaults, money text, the QR key encryption and the
    /// REST client's query parameters.
    /// </summary>
    [Collection("App")]
    public class CoreTests
    {
        readonly StoreServerFixture store;

        public CoreTests(StoreServerFixture store) => this.store = store;

        [Fact]
        public void EnvironmentTakesDefaultsOnlyForBlankSettings()
        {
            // An empty string counts as blank, so ApiEndpoint takes the default while the
            // non-empty ApiKey is kept.
            var environment = new Core.Models.Environment { ApiEndpoint = "", ApiKey = "own" };
            environment.Default(new Core.Models.Environment { ApiEndpoint = "http://default/api", ApiKey = "default", HelpMenu = true });
            Assert.Equal("http://default/api", environment.ApiEndpoint);
            Assert.Equal("own", environment.ApiKey);
            // The false HelpMenu takes the default's true.
            Assert.True(environment.HelpMenu);
        }

        [Fact]
        public void MoneyHasTwoDecimals()
        {
            Assert.Equal("12.50", 12.5.ToMoney());
            // 0.066 rounds up to 0.07 rather than being cut to 0.06.
            Assert.Equal("0.07", 0.066m.ToMoney());
        }

        [Fact]
        public void EncryptedTextComesBackOnlyWithItsPassPhrase()
        {
            var secret = RijndaelManagedEncryption.Encrypt("(AIM_Harmony)(ZDX-STORE-4F7A-91C2)", "phrase");
            Assert.NotEqual("(AIM_Harmony)(ZDX-STORE-4F7A-91C2)", secret);
            Assert.Equal("(AIM_Harmony)(ZDX-STORE-4F7A-91C2)", RijndaelManagedEncryption.Decrypt(secret, "phrase"));
            // A wrong phrase returns an empty string instead of throwing.
            Assert.Equal("", RijndaelManagedEncryption.Decrypt(secret, "other"));
        }

        [Fact]
        public void GetRequestSendsItsMembersAsQueryParameters()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            var all = Search(new RequestModels.SearchCustomers { RecordCount = 0 });
            var found = Search(new RequestModels.SearchCustomers { SearchString = "Carter", RecordCount = 0 });
            Assert.True(string.IsNullOrEmpty(found.Status.ErrorMessage));
            Assert.NotEmpty(found.Customers);
            // Getting fewer rows with SearchString than without it shows that the member reached
            // the server as a query parameter.
            Assert.True(found.Customers.Count < all.Customers.Count);
            Assert.All(found.Customers, c => Assert.Contains("CARTER", (c.Name + " " + c.Last).ToUpper()));
        }

        static Core.AIMSiRestClient.RestResponseModels.SearchCustomers Search(RequestModels.SearchCustomers request)
        {
            var answer = new TaskCompletionSource<Core.AIMSiRestClient.RestResponseModels.SearchCustomers>();
            // The callback's first argument is ignored, and TrySetResult keeps a second callback
            // from throwing.
            IOC.Services.MobileRestClient.SearchCustomers(request, (queue, response) => answer.TrySetResult(response));
            // Wait returns false after 10000 ms, which fails the assertion instead of blocking the
            // test forever.
            Assert.True(answer.Task.Wait(10000));
            return answer.Task.Result;
        }
    }
}
