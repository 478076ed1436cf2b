using System;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Shows the signature image for a particular delivery ticket,
    /// with functionality to redo the signature.
    /// </summary>
    public partial class DeliveryTicketsSignatureView : DeliveryTicketsSignatureViewBase
    {
        public DeliveryTicketsSignatureView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public DeliveryTicketsSignatureView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overridden on appearing page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // If page that was being viewed, get new signature from there.
            if (Services.DeliveryTicket.PrevPageTitle != null &&
                Services.DeliveryTicket.PrevPageTitle.Equals("Signature Pad View"))
            {
                // Only a non-null new signature replaces the shown image; returning from the
                // signature pad without one leaves the image and ticket untouched and does not
                // reload the original.
                if (Services.DeliveryTicket.NewSignature != null)
                {
                    // Grab the signature bytes and update the work ticket
                    // with the changes.
                    ViewModel.SignatureImg = Services.DeliveryTicket.NewSignature;
                    // The ticket is updated only after SignatureImg is set, so the update works
                    // from the newly captured signature.
                    ViewModel.UpdateTicketWithNewSignature();
                }
            }
            else // Otherwise, grab the original signature image.
            {
                // Any other previous page title, including null, reloads the stored signature, so
                // each normal visit shows the saved image.
                ViewModel.GetSignature();
            }

            // Prevent swiping the flyout menu until
            // page is off the screen.
            RootPage page = (RootPage)Application.Current.MainPage;
            // The cast assumes the main page is a RootPage; any other main page throws here.
            // Gestures stay off until OnDisappearing turns them back on.
            page.IsGestureEnabled = false;
        }

        /// <summary>
        /// Overridden on disappearing page.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Put flyout menu back to being able
            // to be swiped and opened
            RootPage page = (RootPage)Application.Current.MainPage;
            // This must mirror OnAppearing, or the flyout stays unswipeable after leaving the
            // page.
            page.IsGestureEnabled = true;
        }

        /// <summary>
        /// On clear button click, asks for confirmation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ClearBtn_Clicked(object sender, EventArgs e)
        {
            // Ask of confirmation of clear and save
            bool confirmClear = await DisplayAlert("Confirm", "Are you sure you want to clear this?", "Yes", "No");
        }

        /// <summary>
        /// On redo button click, goes to redo the signature.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RedoBtn_Clicked(object sender, EventArgs e)
        {
            // Go to signature view.
            ViewModel.RedoSignature();
        }
    }

    /// <summary>
    /// Base of supporting classes.
    /// </summary>
    public class DeliveryTicketsSignatureViewBase : BaseContentPage<Core.ViewModels.DeliveryTicketsSignatureViewModel>
    {
        /// <summary>
        /// Passing null as data lets one base class serve both the plain and the data-carrying
        /// constructors.
        /// </summary>
        public DeliveryTicketsSignatureViewBase(IAppServices service) : base(service, null)
        {
        }

        public DeliveryTicketsSignatureViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
