using Xunit;

namespace ZendaDex.Tests
{
    /// <summary>
    /// The start, sign-in, the side menu and sign-out, through the real App on the phone stand-in.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        readonly StoreServerFixture store;

        public StartTests(StoreServerFixture store) => this.store = store;

        [Fact]
        public void StartShowsTheSignInPage()
        {
            using var app = new AppSession(store);
            Assert.Contains("LoginView", app.Show());
        }

        [Fact]
        public void SignInOpensHomeWithTheMenuOfTheUsersRights()
        {
            using var app = new AppSession(store);
            app.SignIn("clerk", "Clerk#2024");
            var clerk = app.Show();
            Assert.Contains("HomeView", clerk);
            Assert.Contains("Point Of Sale", clerk);
#if !DEBUG
            // A Debug build of the app shows every entry whatever the rights.
            Assert.DoesNotContain("Physical Inventory", clerk);
#endif

            app.Run("tap Logout", "wait");
            app.SignIn("admin", "Admin#2024");
            Assert.Contains("Physical Inventory", app.Show());
        }

        [Theory]
        [InlineData("clerk", "", "Please enter in all fields.")]
        [InlineData("clerk@store.example", "x", "Invalid login. Please log-in with Employee credentials")]
        [InlineData("clerk", "wrong", "Invalid user name or password.")]
        [InlineData("books", "Books#2024", "Access Denied. Mobile app not enabled")]
        public void SignInErrorsShowOnThePage(string user, string password, string message)
        {
            using var app = new AppSession(store);
            app.Run($"type Username {user}", $"type Password \"{password}\"", "tap Login", "wait");
            var page = app.Show();
            Assert.Contains("LoginView", page);
            Assert.Contains(message, page);
        }

        [Fact]
        public void MenuEntryOpensItsPage()
        {
            using var app = new AppSession(store);
            app.SignIn("clerk", "Clerk#2024");
            app.Run("tap Search Inventory", "wait");
            Assert.Contains("SearchInventoryAdvancedSearchView", app.Show());
        }

        [Fact]
        public void LogoutReturnsToSignIn()
        {
            using var app = new AppSession(store);
            app.SignIn("clerk", "Clerk#2024");
            app.Run("tap Logout", "wait");
            var page = app.Show();
            Assert.Contains("LoginView", page);
            Assert.DoesNotContain("Logout", page);
        }

        [Fact]
        public void DisconnectAsksThenResetsToTheDemoSystem()
        {
            using var app = new AppSession(store);
            var asked = app.Run("tap Disconnect");
            Assert.Contains("Are you sure you want to disconnect", asked);
            app.Run("answer Yes", "wait");
            Assert.Equal("YOUR_DEMO_API_KEY", Plugin.Settings.CrossSettings.Current.GetValueOrDefault("ApiKey_Key", ""));
        }
    }
}
