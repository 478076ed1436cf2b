using System;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Views;

namespace ZendaDex.Core
{
    /// <summary>
    /// The application: sets up the services and navigation, shows the splash page, and decides
    /// which page (sign-in or home) the app shows.
    /// </summary>
    public class App : Application
    {
        #region [ CTOR ]
        public App()
        {
            IOC.Setup();

            // A store linked earlier keeps its endpoint and API key across restarts.
            var environment = IOC.Services.Environment.Environment;
            environment.ApiEndpoint = IOC.Services.Cache.ApiEndpoint;
            environment.ApiKey = IOC.Services.Cache.ApiKey;

            var navigation = IOC.Services.Navigation;
            navigation.RegisterViewMapping(typeof(App).Assembly.GetName().Name);
            navigation.NavigateToMasterView = (page, data) => Current.MainPage = new AIMSiNavigationPage(page);
            navigation.NavigateToView = (page, data) => ShowPage(page);
            navigation.PushView = (page, data) => CurrentNavigation?.PushAsync(page);
            // A page that leaves itself from the root of the menu's detail goes back home.
            navigation.PopView = () => { if (CurrentNavigation?.NavigationStack.Count > 1) CurrentNavigation.PopAsync(); else GotoHomePage(); };

            MainPage = QuickViews.SplashView();
        }
        #endregion

        #region [ Navigation ]
        /// <summary>
        /// The navigation stack of the page on screen: the side menu's detail, or the main page.
        /// </summary>
        static INavigation CurrentNavigation
        {
            get
            {
                var main = Current?.MainPage;
                return main is RootPage root ? root.Detail.Navigation : main?.Navigation;
            }
        }

        /// <summary>
        /// Shows the page as the new root of the side menu's detail, building the side menu when
        /// it is not on screen.
        /// </summary>
        static void ShowPage(Page page)
        {
            if (Current.MainPage is RootPage root)
            {
                root.ShowDetail(page);
            }
            else
            {
                Current.MainPage = new RootPage(page);
            }
        }

        /// <summary>
        /// Pages call these from their constructors, so the change waits for the main thread.
        /// </summary>
        static void SetMainPage(Func<Page> page)
        {
            Device.BeginInvokeOnMainThread(() => Current.MainPage = new RootPage(page()));
        }

        public static void GotoCorrectView()
        {
            if (IOC.Services.Status.IsAuthenticated)
            {
                GotoHomePage();
            }
            else
            {
                GotoLoginPage();
            }
        }

        /// <summary>
        /// The key of the demo system that a disconnected app falls back to.
        /// </summary>
        const string DemoApiKey = "YOUR_DEMO_API_KEY";

        /// <summary>
        /// The sign-in page that fits this app: the white-label store finder, the first-run page
        /// while the app holds the demo key, or the store's sign-in; when setMainPage is true it is also shown, with a
        /// new side menu.
        /// </summary>
        public static Page GetCorrectLogin(bool setMainPage)
        {
            Page login;
            if (Xamarin.Essentials.AppInfo.Name == "White Label")
            {
                login = QuickViews.WhiteLabelLoginView();
            }
            else if (IOC.Services.Cache.ApiKey == DemoApiKey)
            {
                login = QuickViews.MaidenLoginView();
            }
            else
            {
                login = QuickViews.LoginView();
            }
            if (setMainPage)
            {
                SetMainPage(() => login);
            }
            return login;
        }

        public static void GotoLoginPage()
        {
            GetCorrectLogin(true);
        }

        public static void GotoHomePage()
        {
            SetMainPage(QuickViews.HomeView);
        }

        /// <summary>
        /// Signs out through the Logout page; an Action so it can be posted to the main thread.
        /// </summary>
        public static Action GotoLogoutPage = () => SetMainPage(QuickViews.LogoutView);
        #endregion
    }
}
