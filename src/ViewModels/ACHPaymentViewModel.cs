/*
 * Collects a bank routing number, account number and account type for a rental whose form inputs
 * and instrument detail come in with the navigation data, then posts them to the server. The data
 * constructor stores the caller's input list and detail and blanks the three bank fields.
 * SubmitContract copies the inputs, appends three bank entries, wraps them with the detail in a
 * C2BPostRental request and hands it to the rest client. The reply is handled on the main thread:
 * IsLoading is cleared, and a reply with a Topic pushes to the rental-completed page.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ACHPaymentViewModel : BaseViewModel
    {

        public List<FormInput> FormInputs { get; set; }
        public C2BGetInstrumentDetail C2BGetInstrumentDetail { get; set; }

        private string _routingNum;
        public string RoutingNum
        {
            get { return _routingNum; }
            set
            {
                OnPropertyChanged(ref _routingNum, value);
            }
        }

        private string _acctNum;
        public string AcctNum
        {
            get { return _acctNum; }
            set
            {
                OnPropertyChanged(ref _acctNum, value);
            }
        }

        private string _acctType;
        public string AcctType
        {
            get { return _acctType; }
            set
            {
                OnPropertyChanged(ref _acctType, value);
            }
        }

        /// <summary>
        /// This form leaves FormInputs unset, and SubmitContract builds its copy from that list, so
        /// FormInputs must be assigned before any submit.
        /// </summary>
        public ACHPaymentViewModel(IAppServices services) : base(services)
        {
        }


        /// <summary>
        /// data must carry Inputs as a List&lt;FormInput&gt; and Detail as a
        /// C2BGetInstrumentDetail; the casts on these dynamic members fail at runtime otherwise.
        /// </summary>
        public ACHPaymentViewModel(IAppServices services, dynamic data) : base(services)
        {
            FormInputs = new List<FormInput>();
            C2BGetInstrumentDetail = null;
            // The list from the caller is kept by reference; submit adds the bank fields to a copy.
            FormInputs = (List<FormInput>)data.Inputs;
            C2BGetInstrumentDetail = (C2BGetInstrumentDetail)data.Detail;
            RoutingNum = "";
            AcctNum = "";
            AcctType = "";
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Each call sends FormInputs with the three bank fields added to a copy, so a second
        /// submit sends them once, as they now stand.
        /// </summary>
        public void SubmitContract()
        {
            IsLoading = true;
            var inputs = new List<FormInput>(FormInputs);

            // The entries go after the caller's inputs in a fixed order: routing number, account
            // number, then transaction type, each under the key the request expects.
            FormInput finput = new FormInput()
            {
                Value = RoutingNum,
                Key = "AE_BANKROUTINGNUMBER",
                Encrypted = false
            };
            inputs.Add(finput);

            FormInput finput2 = new FormInput()
            {
                Value = AcctNum,
                Key = "AE_BANKACCOUNTNUMBER",
                Encrypted = false
            };
            inputs.Add(finput2);

            FormInput finput3 = new FormInput()
            {
                Value = AcctType,
                Key = "AE_BANKTRANSACTIONTYPE",
                Encrypted = false
            };
            inputs.Add(finput3);

            C2BPostRental C2BPostRental = new C2BPostRental(C2BGetInstrumentDetail, inputs);

            // The reply is handled inside BeginInvokeOnMainThread, so IsLoading and the alert are
            // changed on the UI thread, whatever thread the client runs the callback on.
            Services.MobileRestClient.C2BPostRental(C2BPostRental, (queue, response) =>
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;

                    // An empty reply or one with no Topic only clears the spinner, leaving the
                    // user on this page; the server's error is shown first.
                    if (response == null)
                    {
                        return;
                    }

                    if (!Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    if (string.IsNullOrEmpty(response.Topic))
                    {
                        return;
                    }

                    // Passes the reply's Topic, WebRef and BaseUrl as one anonymous object to the
                    // completed page's view model.
                    Services.Navigation.PushToRoot<RentInstrumentCompletedViewModel>(new { Topic = response.Topic, WebRef = response.WebRef, BaseUrl = response.BaseUrl });
                });
            });

        }

    }
}
