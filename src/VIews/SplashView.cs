/*
 * A splash page that marks itself busy and asks its view model to move on to the right view as
 * soon as it is built. It shows an empty layout with no navigation bar.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class SplashView : BaseContentPage<SplashViewModel>, IBaseContentPage
    {
        public SplashView(IAppServices service) : base(service, null)
        {
			IsBusy = true;
			// IsBusy is set before navigation starts, so the page shows as busy while the view
			// model decides where to go.
			ViewModel.GotoCorrectView();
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
            Title = "Splash";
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
