/*
 * Logs the user out as soon as the page is built, then shows an empty layout with the navigation
 * bar hidden.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class LogoutView : BaseContentPage<LogoutViewModel>, IBaseContentPage
    {
        public LogoutView(IAppServices service) : base(service,null)
        {
			// The logout command runs inside the constructor, after the base constructor has set
			// up ViewModel. Creating this page is therefore enough to log out.
			ViewModel.OnLogoutClick.Execute(null);
		}

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public override void CreateControls()
        {
            base.CreateControls();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            Content = Layout(0, 0);
		}

     
    }

}
