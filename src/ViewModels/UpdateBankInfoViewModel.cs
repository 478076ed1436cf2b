/*
 * Sends the bank number, routing number and account type held in the public fields to the server
 * as an ACH update and reports the result. The fields must be set before UpdateAchInfo is called.
 * IsLoading is set for the duration of the request and cleared in the callback. A response whose
 * status has a null ErrorCode counts as success: it shows an alert and then navigates to this same
 * view model. Otherwise the server's error message is shown. A null response only clears the
 * loading flag.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.ViewModels
{
    public class UpdateBankInfoViewModel : BaseViewModel, IBaseViewModel
    {
        public ToolbarItem toolSettings;
        public String bankNumber;
        public String routingNumber;
        public String acctType;
        private bool _IsSuccess;
        public bool IsSuccess
        {
            get
            {
                return this._IsSuccess;
            }
            set
            {
                OnPropertyChanged(this._IsSuccess = value, "IsSuccess");
            }
        }

        public UpdateBankInfoViewModel(IAppServices services)
            : base(services)
        {
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void UpdateAchInfo()
        {
            IsLoading = true;

            var request = new UpdateAch()
            {
                BankNumber = bankNumber,
                Routing = routingNumber,
                Type = acctType
            };

            Services.MobileRestClient.UpdateAch(request, (queue, response) =>
            {
                // The callback switches to the main thread before it changes IsLoading or shows an
                // alert.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;

                    if (response != null)
                    {
                        if (response.Status.ErrorCode == null)
                        {
                            await ContentPage.DisplayAlert("Success!", "Bank Info Update Successful.", "OK");
                            Services.Navigation.NavigateTo<UpdateBankInfoViewModel>();
                        }
                        else if (response.Status.ErrorCode != null)
                        {
                            await ContentPage.DisplayAlert("Error!", response.Status.ErrorMessage, "OK");

                        }
                    }
                    
                });

            });
        }
    }
}
