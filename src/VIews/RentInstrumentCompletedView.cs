/*
 * Shows the rental-completion content in a web view and then starts printing it. The view model's
 * Content goes to the web view stack under the title "Rental Complete". Print runs only after that
 * view is set as the page content.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class RentInstrumentCompletedView: BaseContentPage<RentInstrumentCompletedViewModel>, IBaseContentPage
    {
        public RentInstrumentCompletedView(IAppServices service) : base(service)
        {
        }

        public RentInstrumentCompletedView(IAppServices service, object data) : base(service, data)
        {

        }
        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Rental Complete";
        }

        public View webView;
        public override void CreateControls()
        {
            base.CreateControls();
            webView = Services.WebViewStack.GetWebView("Rental Complete",null, ViewModel.Content);
        }


        public override void InitlizeView()
        {
            base.InitlizeView();

            Content = webView;
            // Printing starts here, after the content has been assigned.
            ViewModel.Print();
        }
    }
}
