/*
 * Builds an analytic chart form where the user picks a report type, a date-range preference or
 * custom dates, and a location, then asks the view model to generate the chart. CreateControls
 * creates the pickers and wires their handlers. SetupBindings binds them to view model lists and
 * flags, StyleView puts the scroll view on screen, and OnAppearing restores earlier choices from
 * Services.Dashboard. Each picker handler resolves its choice through Services.Dashboard and
 * writes the choice and its index back there, so the selections are still there when the page
 * reappears. The report type handler also loads the preference list for the chosen type.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class Dashboard : BaseContentPage<DashboardViewModel>, IBaseContentPage
    {
        SfChart chart;
        Button viewChart;
        public ListView salesReport;
        Grid viewPage, prefGrid;
        StackLayout salesReportView;
        CustomTabView tabView;
        TabItemCollection tabItems;
        Picker reportTypePicker, reportTypePrefPicker, locationPicker;
        Label reportPrefTypeLbl, reportTypesLbl, startDateLbl, endDateLbl, separatorlbl, locationLbl;
        /// <summary>
        /// Set only by ReportTypePicker_SelectedIndexChanged; while it is null, ViewChart_Clicked
        /// shows an alert instead of generating a report.
        /// </summary>
        DashboardReportType selectedReportType;
        DashboardReportReportPref selectedReportTypePref;
        BoxView separator;
        DatePicker startDatePicker, endDatePicker;
        LocationInfo location;
        ScrollView scrollView;

        public Dashboard(IAppServices service) : base(service, null)
        {
            // The scan button comes from the view model's toolbar items and is taken off this
            // page.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Defaults that are kept unless a report type was saved without a preference, in which
            // case the branch below switches to custom mode.
            ViewModel.IsCustom = false;
            ViewModel.ShowReportPreference = true;
            Services.Dashboard.SelectedLocation = ViewModel.GetUserLocation();

            // Report Types
            if (Services.Dashboard.ReportTypes != null)
            {
                ViewModel.ReportTypes = Services.Dashboard.ReportTypes;
            }

            if (Services.Dashboard.SelectedReportType != null)
            {
                // Setting the index raises SelectedIndexChanged if the value changes, so the
                // handler attached in CreateControls can run here and re-resolve the saved type.
                this.reportTypePicker.SelectedIndex = Services.Dashboard.SelectedReportTypeIndex;
                // Removing before adding keeps exactly one subscription, however many times the
                // page appears.
                this.reportTypePicker.SelectedIndexChanged -= ReportTypePicker_SelectedIndexChanged;
                this.reportTypePicker.SelectedIndexChanged += ReportTypePicker_SelectedIndexChanged;
            }

            // Report Type Preferences
            if (Services.Dashboard.ReportTypesPref != null)
            {
                ViewModel.ReportTypesPref = Services.Dashboard.ReportTypesPref;
            }

            if (Services.Dashboard.SelectedReportTypesPref != null)
            {
                this.reportTypePrefPicker.SelectedIndex = Services.Dashboard.SelectedReportTypesPrefIndex;
                this.reportTypePrefPicker.SelectedIndexChanged -= ReportTypePrefPicker_SelectedIndexChanged;
                this.reportTypePrefPicker.SelectedIndexChanged += ReportTypePrefPicker_SelectedIndexChanged;
                ViewModel.ShowReportPreference = true;
            }
            else if (Services.Dashboard.SelectedReportTypesPref == null && Services.Dashboard.SelectedReportType != null)
            {
                // A saved report type with no saved preference means custom mode. The
                // ShowReportPreference binding disables the preference picker, and the IsCustom
                // binding enables both date pickers.
                this.reportTypePrefPicker.Title = "Custom";
                ViewModel.ShowReportPreference = false;
                ViewModel.IsCustom = true;
            }

            // Location
            this.locationPicker.SetBinding(Picker.ItemsSourceProperty, "Locations");
            // The index is reset to 0 on every appearance, so SelectedLocationIndex is not
            // restored. When the index actually changes, LocationPicker_SelectedIndexChanged
            // replaces the SelectedLocation set above with the first listed location.
            this.locationPicker.ItemDisplayBinding = new Binding("Desc");
            this.locationPicker.SelectedIndex = 0;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #region Setup

        public override void SetupBindings()
        {
            base.SetupBindings();

            // The location list is requested before the location picker is bound to the Locations
            // property below.
            ViewModel.GetLocations();

            //Report Types
            this.reportTypePicker.SetBinding(Picker.ItemsSourceProperty, "ReportTypes");
            this.reportTypePicker.ItemDisplayBinding = new Binding("Name");
            this.reportTypePicker.SelectedIndex = 0;

            //Report preferences
            this.reportTypePrefPicker.SetBinding(Picker.ItemsSourceProperty, "ReportTypesPref");
            this.reportTypePrefPicker.ItemDisplayBinding = new Binding("Name");
            this.reportTypePrefPicker.SelectedIndex = 0;

            // Through these bindings, the preference picker is usable only when
            // ShowReportPreference is true, and the date pickers only in custom mode.
            this.reportTypePrefPicker.SetBinding(IsEnabledProperty, "ShowReportPreference");
            this.startDatePicker.SetBinding(IsEnabledProperty, "IsCustom");
            this.endDatePicker.SetBinding(IsEnabledProperty, "IsCustom");

            // Location
            this.locationPicker.SetBinding(Picker.ItemsSourceProperty, "Locations");
            this.locationPicker.ItemDisplayBinding = new Binding("Desc");
            this.locationPicker.SelectedIndex = 0;
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Analytic Chart";
        }

        public override void LocalizeView()
        {
            base.LocalizeView();
        }
        #endregion

        #region UI

        public override void CreateControls()
        {
            base.CreateControls();

            //instances

            separator = new BoxView
            {
                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };


            // Both date pickers accept dates from 2000 to the end of 2050 and start at today. The
            // format shows the full month name, an unpadded day and a four-digit year.
            startDatePicker = new DatePicker
            {
                MinimumDate = new DateTime(2000, 1, 1),
                MaximumDate = new DateTime(2050, 12, 31),
                Date = DateTime.Now,
                Format = "MMMM d, yyyy"
            };
            // Picked dates go to both the view model and the shared dashboard service. Setting
            // Date in code also raises this event when the value changes.
            startDatePicker.DateSelected += StartDatePicker_DateSelected;

            endDatePicker = new DatePicker
            {
                MinimumDate = new DateTime(2000, 1, 1),
                MaximumDate = new DateTime(2050, 12, 31),
                Date = DateTime.Now,
                Format = "MMMM d, yyyy"
            };
            endDatePicker.DateSelected += EndDatePicker_DateSelected;

            // Outer grid with 15-unit top and bottom rows around one star row. That row takes all
            // remaining height and holds prefGrid.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition { Height = 15 },
                    new RowDefinition { Height = new GridLength(400, GridUnitType.Star) },
                    new RowDefinition { Height = 15 }
                },
                ColumnDefinitions =
                {
                        new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // Each control uses an auto-height label row, an auto-height control row and then a
            // 20-unit spacer. The report type uses rows 0 and 1, the preference 3 and 4, the start
            // date 6 and 7, the end date 9 and 10, and the location 12 and 13. Row 14 leaves a
            // 50-unit gap above the button in row 15.
            prefGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20 },
                },
                ColumnDefinitions =
                {
                        new ColumnDefinition { Width = GridLength.Star }
                }
            };


            reportTypesLbl = new Label
            {
                Text = "Report Types"
            };

            reportPrefTypeLbl = new Label
            {
                Text = "Analytic Chart Preferences"
            };

            startDateLbl = new Label
            {
                Text = "Start Date"
            };

            endDateLbl = new Label
            {
                Text = "End Date"
            };


            separatorlbl = new Label
            {
                Text = "OR",
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };

            // Location

            locationLbl = new Label
            {
                Text = "Location"
            };


            reportTypePicker = new Picker
            {
                Title = "Report Types",
                SelectedIndex = 0,
            };

            reportTypePrefPicker = new Picker
            {
                Title = "Report Type Preferences",
                SelectedIndex = 0,
            };

            // The preference picker is bound here during creation. It is bound again in
            // SetupBindings and after each report type change, once its list has been reloaded.
            this.reportTypePrefPicker.SetBinding(Picker.ItemsSourceProperty, "ReportTypesPref");
            this.reportTypePrefPicker.ItemDisplayBinding = new Binding("Name");
            this.reportTypePrefPicker.SelectedIndex = 0;

            // Until a location is picked, the cached client location is shown as the title.
            locationPicker = new Picker
            {
                Title = Services.Cache.ClientLocation,
                SelectedIndex = 0,
            };


            viewChart = new Button
            {
                Text = "Generate Analytic Chart",
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Padding = 10,
                VerticalOptions = LayoutOptions.Center
            };

            #region Grid Children
            prefGrid.Children.Add(reportTypesLbl, 0, 0);
            prefGrid.Children.Add(reportTypePicker, 0, 1);

            prefGrid.Children.Add(reportPrefTypeLbl, 0, 3);
            prefGrid.Children.Add(reportTypePrefPicker, 0, 4);

            prefGrid.Children.Add(startDateLbl, 0, 6);
            prefGrid.Children.Add(startDatePicker, 0, 7);

            prefGrid.Children.Add(endDateLbl, 0, 9);
            prefGrid.Children.Add(endDatePicker, 0, 10);

            prefGrid.Children.Add(locationLbl, 0, 12);
            prefGrid.Children.Add(locationPicker, 0, 13);

            prefGrid.Children.Add(viewChart, 0, 15);



            #endregion

            #region Events

            // OnAppearing's remove-then-add of these handlers assumes they were first attached
            // here.
            reportTypePicker.SelectedIndexChanged += ReportTypePicker_SelectedIndexChanged;
            reportTypePrefPicker.SelectedIndexChanged += ReportTypePrefPicker_SelectedIndexChanged;
            locationPicker.SelectedIndexChanged += LocationPicker_SelectedIndexChanged;
            #endregion

            // prefGrid goes into the star row of viewPage.
            viewPage.Children.Add(prefGrid, 0, 1);

            var stackLayout = new StackLayout
            {
                Children = { viewPage }
            };

            viewChart.Clicked += ViewChart_Clicked;

            // The form is taller than many screens, so it is wrapped in a scroll view. StyleView
            // places that scroll view in the page content, so it needs this method to have run
            // first.
            scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = stackLayout
            };
        }

        private void LocationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means nothing is selected. It is forced to 0, which raises this
            // event again and runs the else branch. The outer call then resolves the first item
            // from ItemsSource[0].ToString() and stores that.
            if (locationPicker.SelectedIndex < 0)
            {
                locationPicker.SelectedIndex = 0;
                location = Services.Dashboard.GetSelectedLocation(locationPicker.ItemsSource[0].ToString());

            }
            else
            {
                // Items holds the display strings produced by the Desc binding, so the location is
                // looked up by its description text.
                location = Services.Dashboard.GetSelectedLocation(locationPicker.Items[locationPicker.SelectedIndex]);
            }

            // The location and its index are saved in the service so other code and later visits
            // can read them.
            Services.Dashboard.SelectedLocation = location;
            Services.Dashboard.SelectedLocationIndex = locationPicker.SelectedIndex;
        }

        private void ViewChart_Clicked(object sender, EventArgs e)
        {
            // This check only guards the report type. The preference, dates and location are
            // passed on as they are.
            if (selectedReportType == null)
            {
                DisplayAlert("Alert", "Report Type cannot be empty. Kindly pick a report type.", "OK");
                return;
            }

            // The return after the alert means this runs only once a report type has been
            // resolved.
            ViewModel.GenerateReport();
        }

        private void EndDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The end date is kept in two places, the view model and the service, and both are
            // updated on every change.
            ViewModel.EndDate = e.NewDate;
            Services.Dashboard.EndDate = e.NewDate;
        }

        private void StartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ViewModel.StartDate = e.NewDate;
            Services.Dashboard.StartDate = e.NewDate;
        }

        private void ReportTypePrefPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same recovery as the location picker: the index is forced to 0, which re-enters this
            // handler before the first item is resolved.
            if (reportTypePrefPicker.SelectedIndex < 0)
            {
                reportTypePrefPicker.SelectedIndex = 0;
                selectedReportTypePref = Services.Dashboard.GetSelectedReportTypesPref(reportTypePrefPicker.ItemsSource[0].ToString());
            }
            else
            {
                selectedReportTypePref = Services.Dashboard.GetSelectedReportTypesPref(reportTypePrefPicker.Items[reportTypePrefPicker.SelectedIndex]);

                // The "Custom" preference resets both dates to today and unlocks the date pickers.
                // Any other preference copies its preset StartDate and EndDate into the pickers,
                // whose DateSelected handlers then pass the dates to the view model and service.
                if (selectedReportTypePref.Name.Equals("Custom"))
                {
                    startDatePicker.Date = DateTime.Now;
                    endDatePicker.Date = DateTime.Now;

                    ViewModel.IsCustom = true;
                }
                else
                {
                    startDatePicker.Date = selectedReportTypePref.StartDate;
                    endDatePicker.Date = selectedReportTypePref.EndDate;
                    ViewModel.IsCustom = false;
                }
            }

            // The index and the preference are saved together so that OnAppearing can restore the
            // picker position.
            Services.Dashboard.SelectedReportTypesPrefIndex = reportTypePrefPicker.SelectedIndex;
            Services.Dashboard.SelectedReportTypesPref = selectedReportTypePref;

        }

        private void ReportTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same recovery pattern: the index is forced to 0, which re-enters this handler before
            // the first item is resolved by its ItemsSource text.
            if (this.reportTypePicker.SelectedIndex < 0)
            {
                reportTypePicker.SelectedIndex = 0;
                selectedReportType = Services.Dashboard.GetSelectedReportType(reportTypePicker.ItemsSource[0].ToString());
            }
            else
            {
                selectedReportType = Services.Dashboard.GetSelectedReportType(this.reportTypePicker.Items[this.reportTypePicker.SelectedIndex]);

                // With an empty ReportTypes list, the page switches to custom mode. The preference
                // selection is cleared, the picker title reads "Custom", the preference picker is
                // disabled and the date pickers are enabled through their bindings.
                if (ViewModel.ReportTypes.Count == 0)
                {
                    reportTypePrefPicker.SelectedIndex = -1;
                    reportTypePrefPicker.SelectedIndexChanged -= ReportTypePrefPicker_SelectedIndexChanged;
                    reportTypePrefPicker.SelectedIndexChanged += ReportTypePrefPicker_SelectedIndexChanged;
                    reportTypePrefPicker.Title = "Custom";
                    ViewModel.ShowReportPreference = false;
                    ViewModel.IsCustom = true;
                }
                else
                {
                    ViewModel.ShowReportPreference = true;
                    ViewModel.IsCustom = false;
                }

                // The preferences for the chosen type are loaded by its Name into the
                // ReportTypesPref list.
                ViewModel.GetReportPreferences(selectedReportType.Name);


            }

            // The service keeps both the index and the object. OnAppearing restores the picker
            // from the index and tests the object for null.
            Services.Dashboard.SelectedReportTypeIndex = reportTypePicker.SelectedIndex;
            Services.Dashboard.SelectedReportType = selectedReportType;


            // Rebinding after GetReportPreferences makes the picker show the preference list for
            // the newly chosen type.
            this.reportTypePrefPicker.SetBinding(Picker.ItemsSourceProperty, "ReportTypesPref");
            this.reportTypePrefPicker.ItemDisplayBinding = new Binding("Name");

        }

        public override void StyleView()
        {
            base.StyleView();

            // The page content is a full-size white stack holding the scroll view built in
            // CreateControls.
            var viewWindow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = 0,
                Children =
                {
                    scrollView
                }
            };

            this.Content = viewWindow;
        }
        #endregion

    }
}
