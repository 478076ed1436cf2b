/*
 * Filter page for contract scheduled returns, with the view model holding all filter state. The
 * combo-box handlers copy the user's picks into the view model, and the refresh button asks it to
 * fetch scheduled returns. InitlizeView loads the districts, schools, locations, statuses and
 * employees that fill the pickers. Choosing a district also reloads the school list. Focusing a
 * date picker ticks its enable box, which runs the CheckedChanged handler that shows the date and
 * copies it to the view model.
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
	public partial class ContractReturnsFilterView : ContractReturnsFilterViewBase
	{
		public ObservableCollection<SchoolGeneric> Schools { get; set; }

		public ContractReturnsFilterView(IAppServices service) : base(service)
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The picker format follows the checkbox on every appearance, matching what the
			// CheckedChanged handlers set, so a box left checked or unchecked keeps a consistent
			// display.
			if (enableBgnDate.IsChecked)
			{
				bgnDate.Format = "";
			}
			else
			{
				// The custom format "..." prints three literal dots in place of a date, marking
				// this bound as switched off.
				bgnDate.Format = "...";
			}

			if (enableEndDate.IsChecked)
			{
				endDate.Format = "";
			}
			else
			{
				endDate.Format = "...";
			}
		}

		public void schoolPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The sender is cast directly, so these handlers must be wired only to SfComboBox
			// controls; a null SelectedItem passes through as null.
			var picker = (SfComboBox)sender;
			ViewModel.SelectedSchool = (SchoolGeneric)picker.SelectedItem;
		}

		public void districtPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var picker = (SfComboBox)sender;
			ViewModel.SelectedDistrict = (SchoolDistrictGeneric)picker.SelectedItem;
			// The district is stored before the reload so UpdateSchools runs after the view model
			// already holds the new choice.
			ViewModel.UpdateSchools();
		}

		public void optionsPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var picker = (SfComboBox)sender;
			ViewModel.SelectedOption = (ContractScheduledReturnOption)picker.SelectedItem;
		}

		public void locationPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var picker = (SfComboBox)sender;
			ViewModel.SelectedLocation = (LocationInfo)picker.SelectedItem;
		}

        public void statusPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var picker = (SfComboBox)sender;
            ViewModel.SelectedStatus = (ContractScheduledReturnOption)picker.SelectedItem;
        }

        public void enableBgnDate_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			// The flag is copied first; FromDate is assigned only when turning on, so unchecking
			// leaves the earlier date in the view model and only FromDateEnabled changes.
			ViewModel.FromDateEnabled = enableBgnDate.IsChecked;
			if (enableBgnDate.IsChecked)
			{
				bgnDate.Format = "";
				ViewModel.FromDate = bgnDate.Date;
			}
			else
			{
				bgnDate.Format = "...";
			}
		}

		public void enableEndDate_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			ViewModel.ToDateEnabled = enableEndDate.IsChecked;
			if (enableEndDate.IsChecked)
			{
				endDate.Format = "";
				ViewModel.ToDate = endDate.Date;
			}
			else
			{
				endDate.Format = "...";
			}
		}

		public void refreshBtn_Clicked(object sender, EventArgs e)
		{
			ViewModel.GetScheduledReturns();
		}

		public override void InitlizeView()
		{
			// The base setup runs first; UpdateSchools follows UpdateDistricts, the same order the
			// district handler uses.
			base.InitlizeView();
			ViewModel.UpdateDistricts();
			ViewModel.UpdateSchools();
			ViewModel.GetLocations();
			ViewModel.GetStatuses();
			ViewModel.GetEmployees();
		}

		void empPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var picker = (SfComboBox)sender;
			ViewModel.SelectedEmployee = (EmployeeInfo)picker.SelectedItem;
		}

		private void bgnDate_Focused(object sender, FocusEventArgs e)
		{
			// Focusing a disabled picker switches its bound on: setting IsChecked to true raises
			// CheckedChanged, which resets the format and copies the date to the view model.
			if (enableBgnDate.IsChecked)
				return;

			enableBgnDate.IsChecked = true;
		}

		private void endDate_Focused(object sender, FocusEventArgs e)
		{
			if (enableEndDate.IsChecked)
				return;

			enableEndDate.IsChecked = true;
		}
	}

	/// <summary>
	/// Non-generic class between the XAML partial and the generic BaseContentPage, which ties the
	/// page to ContractReturnsFilterViewModel.
	/// </summary>
	public class ContractReturnsFilterViewBase : BaseContentPage<ContractReturnsFilterViewModel>, IBaseContentPage
	{
		public ContractReturnsFilterViewBase(IAppServices service) : base(service) { }
	}
}
