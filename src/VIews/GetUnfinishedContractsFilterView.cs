/*
 * Builds a filter page where the user picks a district, school, teacher, delivery option and
 * status from five combo boxes, then navigates to the C2BGetUnfinishedContractsViewModel page with
 * those choices. Each picker's items come from a ViewModel collection, and each change of
 * selection is copied into a matching ViewModel property. Picking a district asks the ViewModel to
 * reload schools for that district's Id, and picking a school reloads teachers, so the lists
 * narrow from top to bottom. CreateControls must run before SetupBindings and InitlizeView, since
 * both use fields it fills. A spinner laid over the grid follows an IsVisible property of the
 * binding context.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Syncfusion.XForms.ComboBox;
using Color = Xamarin.Forms.Color;

namespace ZendaDex.Core.Views
{
	public class GetUnfinishedContractsFilterView : BaseContentPage<GetUnfinishedContractsFilterViewModel>
	{
		/// <summary>
		/// Spinner driven by the binding context's IsVisible; InitlizeView places it over
		/// filterGrid in an AbsoluteLayout.
		/// </summary>
		ActivityIndicator loadingIndicator;

		Grid filterGrid;

		Label districtLbl;
		Label schoolLbl;
		Label teacherLbl;
		Label deliveryLbl;
		Label statusLbl;

		SfComboBox districtPicker;
		SfComboBox schoolPicker;
		SfComboBox teacherPicker;
		SfComboBox deliveryPicker;
		SfComboBox statusPicker;

		Button getContractsBtn;

		/// <summary>
		/// Black, half-transparent backdrop that holds loadingIndicator; its visibility follows the
		/// same IsVisible property.
		/// </summary>
		StackLayout loadingStacklayout;

		public GetUnfinishedContractsFilterView(IAppServices service) : base(service)
		{
		}

		public override void LoadContent()
		{
			base.LoadContent();

			// The title is read from the branding service's menu captions rather than a literal
			// string.
			Title = Services.Branding.MenuCaptions.C2BGetUnfinishedContracts;
		}
        
        public override void SetupBindings()
		{
			base.SetupBindings();
            
			// Needs CreateControls to have created these controls, or they are null here; the
			// single "IsVisible" path, resolved on the binding context, drives visibility and
			// spinning together.
			loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
			loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
			loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
		}

		public override void CreateControls()
		{
			base.CreateControls();

			// Starts hidden and stopped, and Scale 2 doubles its drawn size; the IsVisible
			// bindings turn it on.
			loadingIndicator = new ActivityIndicator()
			{
				IsVisible = false,
				IsRunning = false,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Scale = 2,
				Color = Color.Silver,
				Opacity = 1.0
			};

			loadingStacklayout = new StackLayout()
			{
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Black,
				Opacity = 0.5,
				Padding = new Thickness(0, 0, 0, 0),
				Spacing = 0
			};

            // The spinner sits inside the backdrop, so hiding the backdrop hides the spinner too.
            loadingStacklayout.Children.Add(loadingIndicator);
			loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
			loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
			loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");

			districtLbl = new Label
			{
				Text = "District",
			};
			schoolLbl = new Label
			{
				Text = "School",
			};
			teacherLbl = new Label
			{
				Text = "Teacher",
			};
			deliveryLbl = new Label
			{
				Text = "Delivery Option",
			};
			statusLbl = new Label
			{
				Text = "Status",
			};

			// Each picker shows its items' DisplayMemberPath property, and shows the watermark
			// when nothing is selected; the DataSource collection object is taken from the
			// ViewModel at this point.
			districtPicker = new SfComboBox
			{
				Watermark = "All Districts",
                SelectedIndex = 0,
				HeightRequest = 50,
				DataSource = ViewModel.Districts,
				DisplayMemberPath = "DistrictName",
			};
			schoolPicker = new SfComboBox
			{
				Watermark = "All Schools",
                SelectedIndex = 0,
				HeightRequest = 50,
				DataSource = ViewModel.Schools,
				DisplayMemberPath = "SchoolName",
			};
			teacherPicker = new SfComboBox
			{
				Watermark = "All Teachers",
                SelectedIndex = 0,
				HeightRequest = 50,
				DataSource = ViewModel.Teachers,
				DisplayMemberPath = "TeacherName",
			};
			deliveryPicker = new SfComboBox
			{
				Watermark = "All Delivery Options",
				HeightRequest = 50,
                SelectedIndex = 0,
				DataSource = ViewModel.DeliveryOptions,
				DisplayMemberPath = "AccessoryDesc"
			};
			statusPicker = new SfComboBox
			{
				Watermark = "No Status",
				HeightRequest = 50,
                SelectedIndex = 0,
				DataSource = ViewModel.Statuses,
				DisplayMemberPath = "Description",
			};
            
			getContractsBtn = new Button
			{
				Text = "Get Contracts",
				BackgroundColor = Color.SteelBlue,
				TextColor = Color.White,
				FontSize = 18,
				Padding = 10,
				VerticalOptions = LayoutOptions.Center,
				BorderColor = Color.Gray,
			};

			// Sixteen rows: five groups of label (25*), picker (50*) and a 20-unit spacer, then a
			// 25* button row. After the 100 units of spacers, the leftover height is split by star
			// weight, 6×25 + 5×50 = 400, so each picker row gets 50/400 = 1/8 of it and each label
			// row 1/16.
			filterGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.White,
				ColumnSpacing = 0, //or whatever space you want
				Padding = 10,
				RowSpacing = 1,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(50, GridUnitType.Star) },
					new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(50, GridUnitType.Star) },
					new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(50, GridUnitType.Star) },
					new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(50, GridUnitType.Star) },
					new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(50, GridUnitType.Star) },
					new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
				},
				ColumnDefinitions = {
				new ColumnDefinition { Width = GridLength.Star },
			}
			};

			// Each filter takes three rows, so a group starts at row 3×n; for example, teacher is
			// the third group (n = 2), so its label is in row 6 and its picker in row 7, and the
			// button takes the last row, 15.
			filterGrid.Children.Add(districtLbl, 0, 0);
			filterGrid.Children.Add(districtPicker, 0, 1);
			filterGrid.Children.Add(schoolLbl, 0, 3);
			filterGrid.Children.Add(schoolPicker, 0, 4);
			filterGrid.Children.Add(teacherLbl, 0, 6);
			filterGrid.Children.Add(teacherPicker, 0, 7);
			filterGrid.Children.Add(deliveryLbl, 0, 9);
			filterGrid.Children.Add(deliveryPicker, 0, 10);
			filterGrid.Children.Add(statusLbl, 0, 12);
			filterGrid.Children.Add(statusPicker, 0, 13);

			filterGrid.Children.Add(getContractsBtn, 0, 15);

			getContractsBtn.Clicked += GetContractsBtn_Clicked;

			// Each handler copies its picker's selection into the ViewModel as soon as it changes;
			// the district and school handlers also refresh the list below them.
			districtPicker.SelectionChanged += DistrictPicker_SelectionChanged;
			schoolPicker.SelectionChanged += SchoolPicker_SelectionChanged;
			teacherPicker.SelectionChanged += TeacherPicker_SelectionChanged;
			deliveryPicker.SelectionChanged += DeliveryPicker_SelectionChanged;
			statusPicker.SelectionChanged += StatusPicker_SelectionChanged;

            // Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the grid fill the
            // whole AbsoluteLayout; the spinner gets the same bounds, so it covers the grid area
            // and centres itself there.
            AbsoluteLayout.SetLayoutBounds(filterGrid, new Rectangle(0, 0, 1.0, 1.0));
			AbsoluteLayout.SetLayoutFlags(filterGrid, AbsoluteLayoutFlags.All);


            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1.0, 1.0));
			AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
		}

		void StatusPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
			// The cast expects the data source to hold ContractStatusInfo items; a cleared
			// selection gives null, which the cast lets through.
			ViewModel.SelectedStatus = (ContractStatusInfo)((SfComboBox)sender).SelectedItem;
		}

		void DeliveryPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
			ViewModel.SelectedDeliveryOption = (C2BAccessoryGeneric)((SfComboBox)sender).SelectedItem;
		}

		void TeacherPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
			ViewModel.SelectedTeacher = (C2BTeacherGeneric)((SfComboBox)sender).SelectedItem;
		}

		void SchoolPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
			// The ViewModel property is set even when it is null, but teachers are reloaded only
			// for a real school, so clearing the school leaves the current teacher list in place.
			ViewModel.SelectedSchool = (C2BSchoolGeneric)((SfComboBox)sender).SelectedItem;

			if (ViewModel.SelectedSchool == null)
			{
				return;
			}

			ViewModel.UpdateTeachers(ViewModel.SelectedSchool.Id);
		}

		void DistrictPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
			// As with schools, a null district is stored, but it stops here without reloading the
			// school list.
			ViewModel.SelectedDistrict = (C2BDistrictGeneric)((SfComboBox)sender).SelectedItem;

			if (ViewModel.SelectedDistrict == null)
			{
				return;
			}

			// Passing the district's Id makes the ViewModel load only the schools that belong to
			// it.
			ViewModel.UpdateSchools(ViewModel.SelectedDistrict.Id);
		}

		void GetContractsBtn_Clicked(object sender, EventArgs e)
		{
			// Every picker is read again instead of relying on the change handlers, so the
			// ViewModel holds exactly what is on screen at the moment of the tap.
			ViewModel.SelectedDistrict = (C2BDistrictGeneric)districtPicker.SelectedItem;
			ViewModel.SelectedSchool = (C2BSchoolGeneric)schoolPicker.SelectedItem;
			ViewModel.SelectedTeacher = (C2BTeacherGeneric)teacherPicker.SelectedItem;
			ViewModel.SelectedDeliveryOption = (C2BAccessoryGeneric)deliveryPicker.SelectedItem;
			ViewModel.SelectedStatus = (ContractStatusInfo)statusPicker.SelectedItem;
            
			// Sends all five selections, any of which may be null, as an anonymous object to the
			// next page's ViewModel through the navigation service.
			Services.Navigation.Push<C2BGetUnfinishedContractsViewModel>(new { SelectedDistrict = ViewModel.SelectedDistrict, SelectedSchool = ViewModel.SelectedSchool, SelectedTeacher = ViewModel.SelectedTeacher, SelectedDeliveryOption = ViewModel.SelectedDeliveryOption, SelectedStatus = ViewModel.SelectedStatus });
		}

		public override void InitlizeView()
		{
			base.InitlizeView();

			// The grid is added first and the spinner second, so the spinner draws on top; both
			// fields must already exist from CreateControls.
			var absoluteLayout = new AbsoluteLayout();
			absoluteLayout.Children.Add(filterGrid);
			absoluteLayout.Children.Add(loadingIndicator);
			Content = absoluteLayout;
		}
	}
}
