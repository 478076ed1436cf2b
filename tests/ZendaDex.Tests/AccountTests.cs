/*
 * Drives the real app end to end against a store server, covering settings, the consoles, web
 * pages, password reset, registration, linking to a store, biometric sign-in and the white-label
 * flow. Every test opens its own AppSession on the shared StoreServerFixture, feeds it text
 * commands such as tap, type, pick, answer and wait, and asserts on the text Run returns or the
 * page text Show renders. Store data is read and changed through Data, for example to pull mailed
 * codes from the Outbox, and the tests that change employee records put them back in finally
 * blocks. The class is in xUnit's "App" collection, so its tests run one at a time and never
 * alongside other tests of that collection, which is what makes reading the newest Outbox or
 * ErrorLogs entry reliable.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Settings;
using StoreServer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZendaDex.Core;
using ZendaDex.Core.Models;

namespace ZendaDex.Tests
{
    /// <summary>
    /// Settings, the consoles, the web pages and the account screens (forgot password,
    /// registration, first run, linking to a store, biometrics, white label), through the real App.
    /// </summary>
    [Collection("App")]
    public class AccountTests
    {
        /// <summary>
        /// The fixture shared across the "App" collection; it is handed to every AppSession so that
        /// each session works against the same store server.
        /// </summary>
        readonly StoreServerFixture store;

        public AccountTests(StoreServerFixture store) => this.store = store;

        /// <summary>
        /// Resolved anew from the server's service provider on every access; GetRequiredService
        /// throws if no Store is registered.
        /// </summary>
        Store Data => store.Server.Services.GetRequiredService<Store>();

        /// <summary>The code in the last mail the store sent to the address.</summary>
        string MailedCode(string to)
        {
            // Last throws when no mail went to the address, so a missing mail fails the test here
            // instead of yielding an empty code.
            var mail = Data.List("Outbox").Last(m => m.Str("To").Same(to));
            // Takes the first run of exactly six digits standing on its own, so a body "Your code
            // is 482913." gives "482913", while a seven-digit number never matches; with no match,
            // Value is the empty string.
            return Regex.Match(mail.Str("Body"), @"\b\d{6}\b").Value;
        }

        /// <summary>The HTML a console page shows in its web view.</summary>
        static string Html(AppSession app) =>
            ((app.Phone.CurrentPage as ContentPage)?.Content as WebView)?.Source is HtmlWebViewSource h ? h.Html : "";

        /// <summary>
        /// Runs the app as "White Label". Choosing a store changes the branding and environment
        /// that the app loads once per process from its resources; a phone starts the next app in
        /// a new process, so they are loaded afresh afterwards.
        /// </summary>
        internal static void AsWhiteLabel(Action run)
        {
            // Set before run so that the session the action starts loads the white-label branding.
            AppInfo.Name = "White Label";
            try
            {
                run();
            }
            finally
            {
                // The finally block runs even when an assertion fails, so later tests never
                // inherit the white-label name or its cached models.
                AppInfo.Name = null;
                // Clearing the private static caches by reflection makes the next app load them
                // again; if a field is renamed, GetField returns null and SetValue throws
                // NullReferenceException.
                typeof(BrandingModel).GetField("_BrandingModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                typeof(EnvironmentsModel).GetField("_EnvironmentsModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }

        #region [ Settings, consoles and web pages ]

        [Fact]
        public void SettingsShowTheDatabaseAndKeepTheSwitches()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run("tap Settings", "wait", "toggle promptForQtySwitch", "pick scannerPositionCombo \"Top Left\"");
            var page = app.Show();
            Assert.Contains("Server Name: sql01.harmony-music.example", page);
            Assert.Contains("Database Name: AIM_Harmony", page);
            // The switch and the combo are checked in IOC.Services.Cache as well as on the page,
            // which proves the settings were stored and not just shown.
            Assert.True(IOC.Services.Cache.PhysicalPromptForQty);
            Assert.Equal("Top Left", IOC.Services.Cache.ScannerPosition);
        }

        [Fact]
        public void InfoConsoleShowsTheDeviceAndSubmitsItsLog()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run("tap Settings", "wait", "tap Info", "wait");
            var info = app.Show();
            Assert.Contains("InfoView", info);
            Assert.Contains("Database Name: AIM_Harmony", info);
            Assert.Contains("\"Model\": \"Virtual device\"", info);

            // Run returns the text the app showed while the commands ran, so the submit
            // confirmation is read there rather than from the page.
            Assert.Contains("The log was sent as number", app.Run("tap Submit", "wait"));
            // Because the collection runs one test at a time, the newest ErrorLogs entry is the
            // one this submit created.
            var log = Data.List("ErrorLogs").Last();
            Assert.Equal("admin", log.Str("User"));
            Assert.Contains("Logged in Employee", log.Str("Log"));
        }

        [Fact]
        public void DebugConsoleShowsWhatWasRecordedUntilReset()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run("tap \"Debug Console\"", "wait");
            // The record goes straight into the app's debug service, and the console is checked
            // only after a further wait.
            IOC.Services.Debug.Push("AccountTests", "Record", "form sent");
            app.Run("wait");
            Assert.Contains("form sent", Html(app));

            app.Run("tap Reset", "wait");
            Assert.DoesNotContain("form sent", Html(app));
        }

        [Fact]
        public void CrashConsoleShowsAnUnreadableSettingUntilReset()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // The menu reads the stored rights when it is built again at sign-out.
            CrossSettings.Current.AddOrUpdateValue("accessControlList_key", "[bad");
            // "[bad" is not valid JSON, so when the menu is rebuilt here its parse error is what
            // the crash console has to list.
            app.Run("tap Logout", "wait");
            app.SignIn("admin", "Admin#2024");
            app.Run("tap \"Crash Console\"", "wait");
            Assert.Contains("JsonReaderException", Html(app));

            app.Run("tap Reset", "wait");
            Assert.DoesNotContain("JsonReaderException", Html(app));
        }

        [Fact]
        public void JsonTestFormSubmitsItsFieldsAndReloadsEmpty()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            app.Run("tap \"Json Test Form\"", "wait");
            // The name is required, so an empty form is not sent.
            Assert.DoesNotContain("[alert]", app.Run("tap Submit", "wait"));

            // The alert shows the form as a JSON list of Key/Value pairs, one pair per field, in
            // the order checked below.
            var sent = app.Run("type Name Ann", "pick \"Contact By\" Phone", "tap Submit", "wait");
            Assert.Contains("[alert] Json: [{\"Key\":\"name\",\"Value\":\"Ann\"}", sent);
            Assert.Contains("{\"Key\":\"contact\",\"Value\":\"Phone\"}", sent);

            // The alert has to be dismissed before Reload can be tapped; after the reload, Show
            // lists the emptied entry as "[Entry Name] = " followed by a newline.
            app.Run("answer ok", "tap Reload", "wait");
            Assert.Contains("[Entry Name] = \n", app.Show());
        }

        [Fact]
        public void WebPagesOpenTheirAddresses()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // The home page shows the storefront web view as soon as the user signs in.
            Assert.Contains("[Web https://www.storefront.example/skins/skin_1/mobile/home.html]", app.Show());
            // Each menu entry is paired with the view name, title and web address it should open;
            // the Help address ends without "]", so only its prefix is matched.
            foreach (var (entry, page) in new[]
            {
                ("Help", "HelpView \"AIM Mobile Setup\"\n  [Web https://www.storefront.example/download/AIMHelp12/"),
                ("Contact Us", "ContactusView \"Contact Us\"\n  [Web http://127.0.0.1:5080/site/contact]"),
                ("Feedback", "FeedbackView \"Feedback\"\n  [Web http://127.0.0.1:5080/site/feedback]"),
                ("Training Videos", "TrainingVideosView \"Training Videos\"\n  [Web https://training.harmony-music.example/videos]")
            })
            {
                app.Run($"tap \"{entry}\"", "wait");
                Assert.Contains(page, app.Show());
            }
        }

        #endregion

        #region [ Forgot password ]

        [Fact]
        public void ForgotPasswordMailsACodeThatSetsANewPassword()
        {
            // The clerk record is shared with other tests that sign in as clerk with Clerk#2024,
            // so the finally block writes that password back through it.
            var clerk = Data.Find("Employees", "UserName", "clerk");
            try
            {
                using var app = new AppSession(store);
                app.Run("tap \"Forgot Password\"", "wait", "type userNameEntry clerk", "tap Request", "wait");
                // The two new passwords differ on purpose (2025 against 2024), so the mismatch
                // message has to appear before any change is made.
                app.Run($"type passwordTokenEntry {MailedCode(clerk.Str("Email"))}", "tap Send", "wait",
                    "type password1Entry Fresh#2025", "type password2Entry Fresh#2024", "tap \"Change Password\"", "wait");
                Assert.Contains("Passwords do not match.", app.Show());

                var changed = app.Run("type password2Entry Fresh#2025", "tap \"Change Password\"", "wait");
                Assert.Contains("Password has been updated.", changed);
                app.Run("answer Ok", "wait");
                // Signing in with the new password proves that the store saved it.
                app.SignIn("clerk", "Fresh#2025");
                Assert.Contains("HomeView", app.Show());
            }
            finally
            {
                clerk["Password"] = "Clerk#2024";
            }
        }

        [Fact]
        public void ForgotPasswordRefusesAnUnknownUserAndAWrongCode()
        {
            using var app = new AppSession(store);
            app.Run("tap \"Forgot Password\"", "wait", "type userNameEntry nobody", "tap Request", "wait");
            Assert.Contains("No account was found for nobody.", app.Show());

            // jlee is a known user, so the request succeeds; a wrong code then keeps the page on
            // EnterPasswordTokenView and shows the error.
            app.Run("type userNameEntry jlee", "tap Request", "wait", "type passwordTokenEntry 000000", "tap Send", "wait");
            var page = app.Show();
            Assert.Contains("EnterPasswordTokenView", page);
            Assert.Contains("The code is not valid or has expired.", page);
        }

        #endregion

        #region [ Registration ]

        [Fact]
        public void RegistrationConfirmedByTheMailedCodeCreatesTheUser()
        {
            // The first eight hex characters of a new Guid make the address unique, so a rerun is
            // not refused as an existing account, the way the Ben case below is.
            var email = $"dana.{Guid.NewGuid().ToString("N").Substring(0, 8)}@reyes.example";
            try
            {
                using var app = new AppSession(store);
                app.Run("tap Register", "wait", "type nameEntry \"Dana Reyes\"", $"type emailEntry {email}",
                    "type passwordEntry Dana#2024", "tap \"Create Free Account\"", "wait");
                Assert.Contains("ConfirmUserRegistrationView", app.Show());

                var done = app.Run($"type passwordTokenEntry {MailedCode(email)}", "tap Send", "wait");
                Assert.Contains("Your account has been created.", done);
                app.Run("answer Ok", "wait");
                Assert.Contains("LoginView", app.Show());
                var user = Data.Find("Employees", "Email", email);
                Assert.Equal("Dana", user.Str("FirstName"));
                Assert.Equal("Dana#2024", user.Str("Password"));

                var userName = email.Split('@')[0];
                Assert.EndsWith($"sign in with the user name {userName}.", Data.List("Outbox").Last(m => m.Str("To").Same(email)).Str("Body"));
                app.SignIn(userName, "Dana#2024");
                Assert.Contains("HomeView", app.Show());
            }
            finally
            {
                // Removes the employee this registration created, so the shared store holds the
                // same accounts as before the test.
                var employees = Data.Array("Employees");
                employees.Remove(employees.FirstOrDefault(e => e.Str("Email").Same(email)));
            }
        }

        /// <summary>
        /// Three ways the form is refused: an empty name, an address without a dotted domain, and
        /// an address that already has an account.
        /// </summary>
        [Theory]
        [InlineData("", "dana@reyes.example", "Please enter in all fields.")]
        [InlineData("Dana", "dana@reyes", "Please enter a valid email address.")]
        [InlineData("Ben", "ben.ortiz@harmony-music.example", "An account already exists for ben.ortiz@harmony-music.example.")]
        public void RegistrationErrorsShowOnThePage(string name, string email, string message)
        {
            using var app = new AppSession(store);
            app.Run("tap Register", "wait", $"type nameEntry \"{name}\"", $"type emailEntry {email}",
                "type passwordEntry Dana#2024", "tap \"Create Free Account\"", "wait");
            var page = app.Show();
            // After any of these errors the app stays on the registration page instead of moving
            // on.
            Assert.Contains("RegisterUserView", page);
            Assert.Contains(message, page);
        }

        #endregion

        #region [ First run and linking to a store ]

        [Fact]
        public void FirstRunSignsInToTheDemoSystem()
        {
            using var app = new AppSession(store);
            // Disconnecting and confirming unlinks the app from the store, which brings back the
            // first-run login page.
            app.Run("tap Disconnect", "answer Yes", "wait");
            Assert.Contains("MaidenLoginView", app.Show());

            app.Run("tap \"Login to Mobile Demo System\"", "wait");
            var home = app.Show();
            Assert.Contains("HomeView", home);
            Assert.Contains("Search History", home);
        }

        [Fact]
        public void TypedApiKeyLinksTheAppToTheStore()
        {
            using var app = new AppSession(store);
            // Keyboard opens text entry in place of the camera, and the key is typed into the
            // Barcode field.
            app.Run("tap Disconnect", "answer Yes", "wait", "tap \"Link to your AIM system\"", "wait", "tap Keyboard", "wait");
            var linking = app.Run($"type Barcode {AppSession.StoreKey}", "wait");
            Assert.Contains("Connecting to your database.", linking);
            app.Run("answer ok", "wait");
            Assert.Contains("LoginView", app.Show());
            // Linking stores the typed key in the app's cache.
            Assert.Equal(AppSession.StoreKey, IOC.Services.Cache.ApiKey);

            app.SignIn("clerk", "Clerk#2024");
            Assert.Contains("HomeView", app.Show());
        }

        [Fact]
        public void StoreRefusesAnUnknownApiKeyEnteredInSettings()
        {
            using var app = new AppSession(store);
            app.SignIn("admin", "Admin#2024");
            // On this device Scan QR asks for the key in a text prompt, which the next answer
            // fills in.
            Assert.Contains("[prompt] API Key", app.Run("tap Settings", "wait", "tap \"Scan QR\""));
            // The unknown key is only refused at the next sign-in, which stays on LoginView with
            // the store's message.
            app.Run("answer ZDX-NONE-0000-0000", "wait", "answer ok", "wait");
            app.SignIn("admin", "Admin#2024");
            var page = app.Show();
            Assert.Contains("LoginView", page);
            Assert.Contains("Invalid API key.", page);
        }

        #endregion

        #region [ Biometrics and white label ]

        [Fact]
        public async Task BiometricSignInIsSkippedOnTheVirtualDevice()
        {
            using var app = new AppSession(store);
            app.SignIn("clerk", "Clerk#2024");
            // Signing in saves the credentials in SecureStorage, which the biometric path would
            // later read back.
            Assert.Equal("clerk", await SecureStorage.GetAsync("username"));
            Assert.Equal("Clerk#2024", await SecureStorage.GetAsync("password"));

            // With biometrics on, a phone without a sensor would ask to set one up.
            IOC.Services.Cache.EnableBiometrics = true;
            // Biometrics are switched on in both the cache and SecureStorage before the logout, so
            // no alert afterwards shows the virtual device skips the setup prompt.
            await SecureStorage.SetAsync("EnableBiometrics", "True");
            var shown = app.Run("tap Logout", "wait");
            Assert.DoesNotContain("[alert]", shown);
            Assert.Contains("LoginView", app.Show());
        }

        [Fact]
        public void WhiteLabelFindsTheStoresOfAnEmailAndSignsInToOne() => AsWhiteLabel(() =>
        {
            using var app = new AppSession(store);
            // Emma's address matches Riverside Strings, so the list shows that store beside the
            // email.
            app.Run("type emailEntry emma.carter@mail.example", "tap \"Find My Store\"", "wait");
            var stores = app.Show();
            Assert.Contains("WhiteLabelStoresView", stores);
            Assert.Contains("Riverside Strings | emma.carter@mail.example", stores);

            app.Run("tap \"Riverside Strings\"", "wait");
            Assert.Contains("WhiteLabelLoginView \"Riverside Strings\"", app.Show());
            // After signing in to the chosen store, Repairs opens that store's own web address in
            // a ClientWebView.
            app.Run("type passwordEntry Emma#2024", "tap Login", "wait", "tap Repairs", "wait");
            Assert.Contains("ClientWebView \"Repairs\"\n  [Web https://riverside-strings.example/repairs]", app.Show());
        });

        /// <summary>
        /// An address without a domain and an address with no stores both leave the search page
        /// showing their message.
        /// </summary>
        [Theory]
        [InlineData("emma.carter", "Please enter a valid email address.")]
        [InlineData("nobody@mail.example", "No store was found for nobody@mail.example.")]
        public void WhiteLabelStoreSearchErrorsShowOnThePage(string email, string message) => AsWhiteLabel(() =>
        {
            using var app = new AppSession(store);
            app.Run($"type emailEntry {email}", "tap \"Find My Store\"", "wait");
            var page = app.Show();
            Assert.Contains("WhiteLabelRegisterView", page);
            Assert.Contains(message, page);
        });

        #endregion
    }
}
