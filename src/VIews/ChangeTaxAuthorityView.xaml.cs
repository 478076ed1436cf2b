/*
 * A page for choosing a location and a tax authority from two combo boxes, with each choice stored
 * on the shared point-of-sale service. SetupBindings has the view model load both lists.
 * OnAppearing shows the service's current choices as picker text. Each selection handler looks up
 * the full record by the picker's text and writes it and its index back to the service. The Done
 * button flags the total for recalculation and closes the page.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models.RestResponseModel.GenericModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class ChangeTaxAuthorityView : ChangeTaxAuthorityViewBase
    {
        /// <summary>
        /// Hold the record most recently found by the matching selection handler.
        /// </summary>
        LocationInfo selectedLocation;
        TaxAuthorityInfo selectedTaxAuthority;

        public ChangeTaxAuthorityView()
        {
            InitializeComponent();
        }

        public ChangeTaxAuthorityView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public ChangeTaxAuthorityView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        void locationPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {

            // A negative index means nothing is selected, so the first entry is forced before the
            // lookup by the picker's text.
            if (locationsPicker.SelectedIndex < 0)
            {
                locationsPicker.SelectedIndex = 0;
                selectedLocation = Services.PointOfSale.GetSelectedLocation(locationsPicker.Text);
            }
            else
            {
                selectedLocation = Services.PointOfSale.GetSelectedLocation(locationsPicker.Text);
            }

            // Writing the record's description back keeps the shown text in line with the record
            // that was found.
            locationsPicker.Text = selectedLocation.Desc;


            Services.PointOfSale.SelectedLocation = selectedLocation;
            Services.PointOfSale.SelectedLocationIndex = locationsPicker.SelectedIndex;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            locationsPicker.Text = Services.PointOfSale.SelectedLocation.Desc ;
            // With no tax authority chosen yet, the cached name is shown instead.
            if (Services.PointOfSale.SelectedTaxAuthority != null)
            {
                taxAuthorityPicker.Text = Services.PointOfSale.SelectedTaxAuthority.Desc;
            }
            else
            {
                taxAuthorityPicker.Text = Services.Cache.TaxAuthorityName;
            }
            
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // Both lists are requested here, after the base bindings are set up.
            ViewModel.GetLocations();
            ViewModel.GetTaxAuthorities();

        }

        void taxAuthoritiesPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            if (taxAuthorityPicker.SelectedIndex < 0)
            {
                taxAuthorityPicker.SelectedIndex = 0;
                selectedTaxAuthority = Services.PointOfSale.GetTaxAuthorityInfo(taxAuthorityPicker.Text);
            }
            else
            {
				selectedTaxAuthority = Services.PointOfSale.GetTaxAuthorityInfo(taxAuthorityPicker.Text);
            }
            taxAuthorityPicker.Text = selectedTaxAuthority.Desc;
			Services.PointOfSale.SelectedTaxAuthority = selectedTaxAuthority;
			Services.PointOfSale.SelectedTaxAuthorityIndex = taxAuthorityPicker.SelectedIndex;
        }

        private void DoneUpdate_Clicked(object sender, System.EventArgs e)
        {

            // The handlers have already saved both choices, so Done only sets the recalculation
            // flag before leaving the page.
            Services.PointOfSale.RecalcTotal = true;
            Services.Navigation.Pop();


        }


    }
}
