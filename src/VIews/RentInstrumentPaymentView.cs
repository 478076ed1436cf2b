/*
 * Hosts the rental payment web form and cancels the temporary contract when the page closes
 * without a successful payment. The payment web view reports token, load-start and load-finished
 * events straight to handlers on the view model. An error label above the web view is bound to the
 * view model's Error and ErrorVisable. Cancellation sends the view model's WebRef to the mobile
 * REST client and handles the reply on the main thread.
 */
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.Views
{
    public class RentInstrumentPaymentView: BaseContentPage<RentInstrumentPaymentViewModel>, IBaseContentPage
    {
        public RentInstrumentPaymentView(IAppServices service) : base(service)
        {
        }

        public RentInstrumentPaymentView(IAppServices service, object data) : base(service, data)
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Any disappearance while Success is false triggers a cancel request, whether the user
            // leaves or navigation moves on.
            if ( ViewModel.Success == false )
            {
                CancelTempContract();
            }
        }
        private void CancelTempContract()
        {
            // The loading indicator stays on until the REST callback runs.
            IsLoading = true;
            CancelTempContract cancelTempContract = new CancelTempContract
            {
                WebRef = ViewModel.WebRef
            };
            Services.MobileRestClient.CancelTempContract(cancelTempContract, (queue, response) =>
            {
                // The callback may arrive off the UI thread, so UI state is changed only inside
                // BeginInvokeOnMainThread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // A null response or a null error message clears the loading state without
                    // showing an alert.
                    if (response != null && response.Status.ErrorMessage != null)
                    {
                        DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                    }
                });
            });
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Rental Payment";
        }
        PaymentWebViewPage paymentWebViewPage;
        Label lblError;
        public override void CreateControls()
        {
            base.CreateControls();

            lblError = new Label() { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Red };
            // The page is built from the view model's HTML content and base URL, and each web view
            // event is wired to a view model handler.
            paymentWebViewPage = PaymentWebViewPage.Create(ViewModel.Content, 
                                                          ViewModel.BaseUrl,
                                                      new PaymentWebView.PaymentToken(ViewModel.WebView_PaymentTokenHandler),
                                     new PaymentWebView.LoadStarted(ViewModel.WebView_LoadStartedHandler),
                                    new PaymentWebView.LoadingFinished(ViewModel.WebView_LoadingFinishedHandler));
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            Content = Layout(ViewList.Create().AddView(lblError).AddView(paymentWebViewPage.webView), 0);
        }
    }
}
