/*
 * Code-behind for the delivery ticket search filter. InitlizeView loads districts, schools,
 * locations and employees through the view model. Each combo box handler then writes its selected
 * item into the matching view model property, and the search button runs GetDeliveryTickets with
 * whatever has been chosen. The optional from and to dates are driven by checkboxes: checking one
 * enables that date in the view model and copies the picker's date. Focusing the picker of an
 * unchecked date checks its box first.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace ZendaDex.Core.Views
{                        
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryTicketsFilterView : DeliveryTicketsFilterViewBase
    {
        public ObservableCollection<SchoolGeneric> Schools { get; set; }
        public DeliveryTicketsFilterView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Schools = new ObservableCollection<SchoolGeneric>();
            // Each picker's Format follows its checkbox on every appearance: a checked box clears
            // the format and an unchecked one sets it to "...".
            if (enableBgnDate.IsChecked == true)
            {
                bgnDate.Format = "";
            }
            else
            {
                bgnDate.Format = "...";
            }
            if (enableEndDate.IsChecked == true)
            {
                endDate.Format = "";
            }
            else
            {
                endDate.Format = "...";
            }
        }
        /// <summary>
        /// Choosing a district sets it on the view model and rebuilds the school list for it, and
        /// when SchoolCount is 1 the only school is selected for the user.
        /// </summary>
        private void districtPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (SfComboBox)sender;
            // The cast expects SchoolDistrictGeneric items in this combo box.
            ViewModel.SelectedDistrict = (SchoolDistrictGeneric)comboBox.SelectedItem;
            ViewModel.ShowSchools = true;
            ViewModel.UpdateSchools();
            if(ViewModel.SchoolCount == 1)
            {
                schoolPicker.SelectedIndex = 0;
            }
        }

        private void schoolPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedSchool = (SchoolGeneric)((SfComboBox)sender).SelectedItem;
        }

        private void locationPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedLocation = (LocationInfo)((SfComboBox)sender).SelectedItem;
        }

        private void employeePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedEmployee = (EmployeeInfo)((SfComboBox)sender).SelectedItem;
        }

        private void deliveryEmployeePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedDeliveryEmployee = (EmployeeInfo)((SfComboBox)sender).SelectedItem;
        }
        private void typePicker_SelectionChanged(object sender, SelectionChangedEventArgs e) 
        {
            ViewModel.SelectedTicketType = (string)((SfComboBox)sender).SelectedItem;
        }
        private void searchBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.GetDeliveryTickets();
        }

        /// <summary>
        /// FromDateEnabled mirrors the box, but FromDate is copied only at the moment of checking.
        /// Unchecking leaves the previous FromDate in place.
        /// </summary>
        private void enableBgnDate_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel.FromDateEnabled = enableBgnDate.IsChecked;
            if (enableBgnDate.IsChecked == true)
            {
                bgnDate.Format = "";
                ViewModel.FromDate = bgnDate.Date;
            }
            else
            {
                bgnDate.Format = "...";
            }
        }

        /// <summary>
        /// Same pattern as the begin date, writing ToDateEnabled and ToDate from the end date
        /// controls.
        /// </summary>
        private void enableEndDate_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel.ToDateEnabled = enableEndDate.IsChecked;
            if (enableEndDate.IsChecked == true)
            {
                endDate.Format = "";
                ViewModel.ToDate = endDate.Date;
            }
            else
            {
                endDate.Format = "...";
            }
        }

        /// <summary>
        /// Setting IsChecked on an unchecked box raises enableBgnDate_CheckedChanged, which enables
        /// the date and copies the picker's value.
        /// </summary>
        private void bgnDate_Focused(object sender, FocusEventArgs e)
        {
            if (enableBgnDate.IsChecked)
                return;
            else
                enableBgnDate.IsChecked = true;
        }

        private void endDate_Focused(object sender, FocusEventArgs e)
        {
            if (enableEndDate.IsChecked)
                return;
            else
                enableEndDate.IsChecked = true;
        }
        /// <summary>
        /// Districts are loaded before schools, and then locations and employees, so the pickers
        /// have their lists before any selection is made.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();
            ViewModel.UpdateDistricts();
            ViewModel.UpdateSchools();
            ViewModel.GetLocations();
            ViewModel.GetEmployees();
        }
    }
    public class DeliveryTicketsFilterViewBase : BaseContentPage<DeliveryTicketsFilterViewModel>
    {
        public DeliveryTicketsFilterViewBase(IAppServices service) : base(service) { }
    }
}
