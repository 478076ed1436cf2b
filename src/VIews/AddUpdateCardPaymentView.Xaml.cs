/*
 * Builds a card payment page that shows a red, centred error label above a payment web view. The
 * web view gets its content, base URL and its token, load-started and load-finished callbacks from
 * the view model, so payment events go straight to view model handlers. The label's text and
 * visibility are bound to the view model's Error and ErrorVisable properties.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;
using ZendaDex.Core.ViewModels;
namespace ZendaDex.Core.Views
{
    public class AddUpdateCardPaymentView : BaseContentPage<AddUpdateCardPaymentViewModel>, IBaseContentPage
    {
        PaymentWebViewPage paymentWebViewPage;
        Label lblError;

        public AddUpdateCardPaymentView(IAppServices service) : base(service) { }

        public AddUpdateCardPaymentView(IAppServices service, Object data) : base(service, data) { }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // lblError is only created in CreateControls, so this binding needs CreateControls to
            // have run first; otherwise lblError is null here.
            this.lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            this.lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));
        }

        public override void LoadContent()
        {         
            base.LoadContent();
            Title = "Add/Update Card";
        }
   

        public override void CreateControls()
        {
            base.CreateControls();
            lblError = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red
            };
            // Each delegate wraps a view model method, so the web view reports token, load-start
            // and load-finish events to the view model, not to this page.
            paymentWebViewPage = PaymentWebViewPage.Create(ViewModel.Content, ViewModel.BaseUrl, new PaymentWebView.PaymentToken(ViewModel.WebView_PaymentTokenHandler), new PaymentWebView.LoadStarted(ViewModel.WebView_LoadStartedHandler), new PaymentWebView.LoadingFinished(ViewModel.WebView_LoadingFinishedHandler));
        }

        public override void InitlizeView()
        {
            base.InitlizeView();       
            // The inner AddView call adds lblError to a new list first, and the outer call then
            // adds the web view, so the label comes before the web view.
            this.Content = Layout(ViewList.AddView(ViewList.AddView(ViewList.Create(), lblError, false), paymentWebViewPage.webView, false), 0, 0);
        }
    }
}
