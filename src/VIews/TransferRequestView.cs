/*
 * Lets the user choose the from and to locations for a transfer request. Each time the page
 * appears, the from location resets to the user's own location. Each change in a combo box writes
 * the chosen location and its index into Services.TransferRequest, which the scanning list page
 * reads. The Done button moves on only when a to location is chosen and its description differs
 * from the from location's.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.VIews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ComboBox;

namespace ZendaDex.Core.Views
{
    public partial class TransferRequestView : TransferRequestViewBase
    {
        /// <summary>
        /// These mirror the shared selections so DoneBtn_Clicked can compare them.
        /// </summary>
        LocationInfo selectedLocationFrom;
        LocationInfo selectedLocationTo;
        LocationInfo locationTo;
        LocationInfo locationFrom;
        public TransferRequestView()
        {
            InitializeComponent();
            locationToPicker.Text = "Transfer To Location";
        }

        public TransferRequestView(Services.IAppServices service) : base(service)
        {
            InitializeComponent();
            locationToPicker.Text = "Transfer To Location";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Because this runs on every appearance, returning to this page replaces any earlier
            // from choice with the user's location.
            Services.TransferRequest.SelectedLocationFrom = ViewModel.GetUserLocation();
            this.selectedLocationFrom = Services.TransferRequest.SelectedLocationFrom;
            locationFromPicker.Text = Services.TransferRequest.SelectedLocationFrom.Desc;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            locationFromPicker.Text = Services.TransferRequest.SelectedLocationFrom.Desc;
            // Only the placeholder text is restored; selectedLocationTo and the shared to location
            // keep their last values.
            locationToPicker.Text = "Transfer To Location";
        }

        private void locationFromPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // A negative index means nothing is selected, so index 0 is forced and the first entry
            // is used; the location is then looked up by the combo box's text.
            if (this.locationFromPicker.SelectedIndex < 0)
            {
                locationFromPicker.SelectedIndex = 0;
                selectedLocationFrom = Services.TransferRequest.GetSelectedLocation(locationFromPicker.Text);
            }
            else
            {
                selectedLocationFrom = Services.TransferRequest.GetSelectedLocation(locationFromPicker.Text);
            }
            locationFromPicker.Text = selectedLocationFrom.Desc;
            Services.TransferRequest.SelectedLocationFrom = selectedLocationFrom;
            Services.TransferRequest.SelectedLocationFromIndex = locationFromPicker.SelectedIndex;
        }

        private void locationToPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            if (this.locationToPicker.SelectedIndex < 0)
            {
                locationToPicker.SelectedIndex = 0;
                selectedLocationTo = Services.TransferRequest.GetSelectedLocation(locationToPicker.Text);
            }
            else
            {
                selectedLocationTo = Services.TransferRequest.GetSelectedLocation(locationToPicker.Text);
            }
            locationToPicker.Text = selectedLocationTo.Desc;
            Services.TransferRequest.SelectedLocationTo = selectedLocationTo;
            Services.TransferRequest.SelectedLocationToIndex = locationToPicker.SelectedIndex;
        }

        private async void DoneBtn_Clicked(object sender, System.EventArgs e)
        {
            // selectedLocationTo stays null until the to box raises a selection change, because
            // the constructors only set placeholder text.
            if (selectedLocationTo != null)
            {
                // Locations are compared by description, so two locations with the same Desc count
                // as the same one.
                if (selectedLocationTo.Desc.Equals(selectedLocationFrom.Desc))
                {
                    await DisplayAlert("Invalid", "Cannot transfer items of the same To (" + selectedLocationTo.Desc + ") and From (" + selectedLocationFrom.Desc + ") locations.", "Ok");
                }
                else
                {
                    Services.Navigation.Push<TransferRequestListViewModel>();
                }
            }
            else
            {
                await DisplayAlert("Invalid", "You have not selected a store location.", "Ok");
            }

        }
    }

    public class TransferRequestViewBase : BaseContentPage<TransferRequestViewModel>, IBaseContentPage
    {
        public TransferRequestViewBase() : base() { }

        public TransferRequestViewBase(Services.IAppServices service) : base(service) { }
    }
}
