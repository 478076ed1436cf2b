/*
 * Code-behind for the delivery ticket signature page. While the page is shown, gestures on the
 * RootPage are turned off and then turned back on when it leaves, so the two overrides must stay
 * paired. Saving captures the pad as a PNG, encodes it as Base64 and gives it to the view model.
 * Any failure along that path is reported with one alert.
 */
using ZendaDex.Core.ViewModels;
using System;
using System.IO;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Services;
using ZendaDex.Core.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Core.Views
{
    public partial class DeliveryTicketSignaturePadView : DeliveryTicketsSignaturePadViewBase
    {
        public DeliveryTicketSignaturePadView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public DeliveryTicketSignaturePadView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The cast throws if Application.Current.MainPage is not a RootPage, so this page
            // assumes that root.
            var navigationPage =
                (RootPage) Xamarin.Forms.Application.Current.MainPage;
            navigationPage.IsGestureEnabled = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Turns gestures back on to undo OnAppearing; without this they would stay off after
            // the page closes.
            var navigationPage =
                (RootPage) Xamarin.Forms.Application.Current.MainPage;
            navigationPage.IsGestureEnabled = true;
        }

        void ClearBtn_Clicked(object sender, System.EventArgs e)
        {
        }

        async void SaveBtn_Clicked(object sender, System.EventArgs e)
        {
            try
            {

                var imageStream =
                    await signature.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, true, true);
                Stream stream = imageStream;
                // Sizes the buffer from the stream length and rewinds to position 0 before
                // reading, so the PNG is read from its first byte.
                byte[] bytes = new byte[stream.Length];

                stream.Position = 0;
                stream.Read(bytes, 0, (int) stream.Length);

                string base64 = System.Convert.ToBase64String(bytes);

                // Stores the Base64 text on the view model and also passes it to SaveNewSignature.
                ViewModel.NewSignatureBase64 = base64;

                ViewModel.SaveNewSignature(base64);
            }
            catch (Exception ex)
            {
                // An exception from capture, reading or saving shows this alert, and nothing is
                // stored.
                await DisplayAlert("Alert!", "No  signature was added.", "Ok");
            }



        }


    }
}
