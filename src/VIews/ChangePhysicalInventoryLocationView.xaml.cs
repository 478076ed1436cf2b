/*
 * A page for choosing a physical inventory location from a combo box and storing the choice in
 * shared services. On appearing, it copies the service's location list into the view model and
 * shows the stored selection's description. Each selection change looks up a location from the
 * picker text, then writes the description to the cache and the location and its index to the
 * physical inventory service. The Done button pops the page.
 */
using Android.Content;
using System;
using System.Runtime.CompilerServices;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class ChangePhysicalInventoryLocationView : ChangePhysicalInventoryLocationViewBase
    {
        /// <summary>
        /// Location last resolved from the picker text by the physical inventory service.
        /// </summary>
        private LocationInfo selectedLocation;
        public ChangePhysicalInventoryLocationView()
        {
            InitializeComponent();
        }

        public ChangePhysicalInventoryLocationView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public ChangePhysicalInventoryLocationView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        private void locationPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // A negative index means nothing is selected, so the first entry is forced before the
            // lookup.
            if (locationsPicker.SelectedIndex < 0)
            {
                locationsPicker.SelectedIndex = 0;
                selectedLocation = this.Services.PhysicalInventory.GetSelectedLocation(locationsPicker.Text);
            }
            else
            {
                selectedLocation = this.Services.PhysicalInventory.GetSelectedLocation(locationsPicker.Text);
            }

            // Replaces the typed or selected text with the resolved description, so the cache
            // stores that description.
            locationsPicker.Text = selectedLocation.Desc;
            this.Services.Cache.PhysicalInventoryLoc = locationsPicker.Text;
            this.Services.PhysicalInventory.SelectedLocation = selectedLocation;
            // After the reset above, this stores 0 rather than a negative index.
            this.Services.PhysicalInventory.SelectedLocationIndex = locationsPicker.SelectedIndex;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (this.Services.PhysicalInventory.Locations != null)
            {
               ViewModel.Locations = this.Services.PhysicalInventory.Locations;
                // With no stored selection, the null-conditional leaves the picker text null.
                locationsPicker.Text = this.Services.PhysicalInventory.SelectedLocation?.Desc;
            }
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        private void DoneUpdate_Clicked(object sender, EventArgs e)
        {
            this.Services.Navigation.Pop();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }
    }
}
