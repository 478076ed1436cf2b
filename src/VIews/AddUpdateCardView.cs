/*
 * Lets the user add or replace a saved card by showing a hosted payment page in a web view and
 * sending the gateway's answer to the server. When the view initialises, it requests the page HTML
 * and loads it on the main thread. After each load, it reads the value of the element with id
 * fullResponse through JavaScript. That query-string style text is parsed into key/value pairs,
 * mapped onto an UpdateCC request and sent, and the server's reply pops navigation back to the
 * root page. The view model's TokenPk travels with the request, and a value of -1 also marks the
 * request with AcctType NEW.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetPayPage = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPayPage;
using UpdateCC = ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateCC;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace ZendaDex.Core.Views
{
    public class AddUpdateCardView : BaseContentPage<AddUpdateCardViewModel>, IBaseContentPage
    {
        CustomWebView webView;

        public AddUpdateCardView(IAppServices service) : base(service, null)
        { }

        /// <summary>
        /// Sets TokenPk before anything reads it and removes the view model's scan button from the
        /// toolbar. The other constructor keeps both defaults.
        /// </summary>
        public AddUpdateCardView(IAppServices service, long tokenPk) : base(service, null)
        {
            ViewModel.TokenPk = tokenPk;

            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings() { base.SetupBindings(); }
        public override void StyleView() { base.StyleView(); }

        public override void LoadContent()
        {
            base.LoadContent();
            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Add/Update Card";
        }

        public override void CreateControls() { base.CreateControls(); }

        public override void InitlizeView()
        {
            base.InitlizeView();

            webView = new CustomWebView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Services.Branding.BrandingColors.ViewBackgroundColor.ToColor()
            };
            // The event fires on each completed load, so ProcessResult runs once per load and
            // returns early while the field holds nothing.
            webView.LoadingFinished += WebView_LoadingFinished;

            Content = Layout(webView);


            var payPageRestRequest = new GetPayPage();
            // The pay page is requested as soon as the view initialises, and loading the HTML is
            // marshalled to the main thread. A null response loads a null HTML string.
            var payPageTask = Services.MobileRestClient.GetPayPage(payPageRestRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadPage(response?.PageHtml);
                });
            });
        }

        private async void WebView_LoadingFinished(object sender, EventArgs e)
        {
            // Whatever the script yields for a missing or empty value, whether null, empty or the
            // text NULL, is screened out at the start of ProcessResult.
            string result = await webView.EvaluateJavascript("document.getElementById('fullResponse').value;");

            ProcessResult(result);
        }

        private void LoadPage(string pageHtml)
        {
            webView.Source = new HtmlWebViewSource()
            {
                Html = pageHtml
            };
        }

        private void ProcessResult(string result)
        {
            // Empty results and results that spell NULL, bare or in quotes, are ignored, so loads
            // that happen before the field is filled do nothing.
            if (string.IsNullOrEmpty(result) || result.ToUpper() == "NULL" || result.ToUpper() == "\"NULL\"") return;

            // Removes at most one quote from each end; for example, "a=1&b=2" with its quotes
            // becomes a=1&b=2.
            if (result.StartsWith("\"")) result = result.Substring(1);
            if (result.EndsWith("\"")) result = result.Substring(0, result.Length - 1);

            Dictionary<string, string> queryRespDict = new Dictionary<string, string>();

            // Splits on both the HTML-escaped &amp; and a plain &, and drops empty pieces. Values
            // are kept as raw text, without URL decoding.
            foreach (var kvPair in result.Split(new string[] { "&amp;", "&" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq_pos = kvPair.IndexOf("=");
                // A piece with no '=' or with '=' at position 0 is skipped. A key that appears
                // twice makes Dictionary.Add throw.
                if (eq_pos > 0)
                    queryRespDict.Add(kvPair.Substring(0, eq_pos), kvPair.Substring(eq_pos + 1));
            }

            // get query string parameters

            string ResponseCode = GetQueryValue(queryRespDict, "response_code");
            string ResponseText = GetQueryValue(queryRespDict, "response_code_text");
            string CardToken = GetQueryValue(queryRespDict, "payer_identifier");

            // A declined or failed gateway response carries no card token, so nothing is sent.
            if (string.IsNullOrEmpty(CardToken))
            {
                // Shows the gateway's text, or the bare response code when no text came back, and
                // leaves the page open so nothing is sent.
                DisplayAlert("Card Not Saved", string.IsNullOrEmpty(ResponseText) ? ResponseCode : ResponseText, "OK");
                return;
            }

            string cardBrand = GetQueryValue(queryRespDict, "card_brand");

            string CardType = "";
            // cardBrand defaults to the empty string, so ToUpper is safe here. Brands are mapped
            // to the four codes the request uses; for example, mc becomes MC and then MCARD. Any
            // other brand leaves CardType empty.
            switch (cardBrand.ToUpper())
            {
                case "AMEX":
                    CardType = "AMEX";
                    break;

                case "DISCOVER":
                case "DSCVR":
                    CardType = "DSCVR";
                    break;

                case "MASTERCARD":
                case "MCARD":
                case "MC":
                    CardType = "MCARD";
                    break;

                case "VISA":
                    CardType = "VISA";
                    break;
            }

            string LastFour = GetQueryValue(queryRespDict, "span");
            // Missing or non-numeric dates become 0. A value such as 07 parses to 7 and is sent as
            // "7", without the leading zero.
            string ExpirationMonth = GetQueryInt(queryRespDict, "expire_month").ToString();
            string ExpirationYear = GetQueryInt(queryRespDict, "expire_year").ToString();

            var context = SynchronizationContext.Current;

            // TokenPk is sent as text. AcctType is NEW only when TokenPk is -1 and null otherwise.
            var updateCCReqquest = new UpdateCC()
            {
                TokenPk = this.ViewModel.TokenPk.ToString(),
                CardToken = CardToken,
                CardType = CardType,
                LastFour = LastFour,
                ExpirationMonth = ExpirationMonth,
                ExpirationYear = ExpirationYear,
                AcctType = ViewModel.TokenPk == -1 ? "NEW" : null,
                Gateway = "O"
            };

            // Pops to root on the main thread once the call answers, whatever the response
            // contains.
            var updateCCTask = Services.MobileRestClient.UpdateCC(updateCCReqquest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Navigation.PopToRootAsync();
                });
            });

        }

        private string GetQueryValue(Dictionary<string, string> queryRespDict, string ID, string DefaultValue = "")
        {
            // Returns DefaultValue for a null dictionary or a key that is not present, so callers
            // get the empty string rather than an exception when a field is absent.
            if (queryRespDict == null) return DefaultValue;
            if (!queryRespDict.ContainsKey(ID)) return DefaultValue;
            return queryRespDict[ID];
        }

        private int GetQueryInt(Dictionary<string, string> queryRespDict, string ID, int DefaultValue = 0)
        {
            if (int.TryParse(GetQueryValue(queryRespDict, ID), out int val)) return val;
            return DefaultValue;
        }

    }

}
