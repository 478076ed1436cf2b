/*
 * Lets a user set a new password with a reset code. VerifyCode checks that the two entries match,
 * then sends a "change" request with the code, the new password and the white-label username. On
 * success it shows a confirmation and opens the white-label login page.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class WhiteLabelForgotPasswordViewModel : BaseViewModel
    {
		private string _Code;
		private string _Password1;
		private string _Password2;

		#region PublicProperties

		public string Code
		{
			get => _Code;
			set => OnPropertyChanged(ref _Code, value);
		}

		public string Password1
		{
			get => _Password1;
			set => OnPropertyChanged(ref _Password1, value);
		}

		public string Password2
		{
			get => _Password2;
			set => OnPropertyChanged(ref _Password2, value);
		}
        #endregion

        public ICommand OnUpdateClick => new Command(VerifyCode);

        public async void VerifyCode()
        {

            // String != compares values, so mismatched entries stop here. Two null entries compare
            // equal and pass.
            if (Password1 != Password2)
            {
                await ContentPage.DisplayAlert("Alert!", "Passwords do not match.", "Ok");
                return;
            }

            // The code the user typed is sent as PasswordToken, and the username comes from the
            // shared white-label state.
            var request = new PasswordRequest
            {
                Action = "change",
                PasswordToken = Code,
                Password = Password1,
                Username = Services.WhiteLabel.Username
            };

            await Services.MobileRestClient.Password(request, (queue, response) =>
             {
                 Device.BeginInvokeOnMainThread(async () =>
                 {
                     // A null response, or any status other than "Ok", tells the user the password
                     // was not updated, with the server's reason where it gives one.
                     if (response == null || response.Status.StatusCode != "Ok")
                     {
                         await ContentPage.DisplayAlert("Alert!", response?.Status.ErrorMessage ?? "Password was not updated.", "Ok");
                         return;
                     }

                     if (response.Status.StatusCode == "Ok")
                     {
                         await ContentPage.DisplayAlert("Alert!", "Password has been updated.", "Ok");
                         // Navigation starts only after the user dismisses the confirmation,
                         // because that alert is awaited.
                         ContentPage.Navigation.PushAsync(new WhiteLabelLoginPageView(IOC.Services));
                     }

                 });
             });
        }

        public WhiteLabelForgotPasswordViewModel(IAppServices services) : base(services)
        {

        }

        public WhiteLabelForgotPasswordViewModel()
        {

        }

    }
}
