/*
 * Hosts a card payment form in an embedded web view, with an error label above it that follows the
 * view model's Error and ErrorVisable properties. The web page's content and base URL come from
 * the view model. Token, load-start and load-finish events from the page are sent back to
 * view-model handlers.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Controls;
using Xamarin.Forms;

using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class PointOfSaleCardPaymentView : BaseContentPage<PointOfSaleCardPaymentViewModel>, IBaseContentPage
    {
        PaymentWebViewPage _paymentWebViewPage;

        Label lblError;

        public PointOfSaleCardPaymentView(IAppServices service) : base(service)
        {
            // Both constructors drop the scan toolbar item, whatever data is passed.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }
        public PointOfSaleCardPaymentView(IAppServices service, object data) : base(service, data)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            lblError.SetBinding(Label.TextProperty, "Error");
            lblError.SetBinding(Label.IsVisibleProperty, "ErrorVisable");
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Card Payment";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            lblError = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red
            };

            // ViewModel.Content and BaseUrl are read here, so they must be set before controls are
            // created. Each delegate wraps a view-model method so it receives the matching
            // web-view event.
            _paymentWebViewPage = PaymentWebViewPage.Create(ViewModel.Content, ViewModel.BaseUrl, 
                new PaymentWebView.PaymentToken(ViewModel.WebView_PaymentTokenHandler),
                new PaymentWebView.LoadStarted(ViewModel.WebView_LoadStartedHandler),
                new PaymentWebView.LoadingFinished(ViewModel.WebView_LoadingFinishedHandler));
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Only the created page's inner webView goes into the layout, placed below the error
            // label.
            Content = Layout(ViewList.AddView(ViewList.AddView(ViewList.Create(null), lblError), _paymentWebViewPage.webView), 0, 0);
        }
    }
}
