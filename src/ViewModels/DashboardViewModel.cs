/*
 * Drives a dashboard screen that fetches analytic report types, narrows them to one type's
 * preferences and requests chart data for a chosen location. The constructor starts
 * GetReportTypes. GetReportPreferences is called with a selected type name. GenerateReport reads
 * the current selections from Services.Dashboard and, when the response has positive totals,
 * stores the chart data there and pushes ChartsViewModel. The lists bound here are the same
 * instances assigned to Services.Dashboard, so appending a Custom entry to one also changes the
 * other. REST responses arrive in callbacks, most of which are marshalled to the main thread
 * before touching bindable state or showing alerts.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using System.Linq;
using ZendaDex.Core.Helpers;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{

    public class DashboardViewModel : BaseViewModel, IBaseViewModel
    {

        #region ======= [ Private Fields ] ================================================ 

        #endregion

        #region ======= [ Public Properties ] =============================================

        private List<DashboardReportType> reportTypes;
        public List<DashboardReportType> ReportTypes
        {
            get => reportTypes;
            // Each setter stores the value and raises the change notification in one call, because
            // the assignment is evaluated as the first argument.
            set => OnPropertyChanged(reportTypes = value, nameof(ReportTypes));
        }

        private List<DashboardReportReportPref> reportTypesPref;
        public List<DashboardReportReportPref> ReportTypesPref
        {
            get => reportTypesPref;
            set => OnPropertyChanged(reportTypesPref = value, nameof(ReportTypesPref));
        }

        private List<DashboardReportItem> reportItems;
        public List<DashboardReportItem> ReportItems
        {
            get => reportItems;
            set => OnPropertyChanged(reportItems = value, nameof(ReportItems));
        }

        private DateTime startDate;
        public DateTime StartDate
        {
            get => startDate;
            set => OnPropertyChanged(startDate = value, nameof(StartDate));
        }
 
        private DateTime endDate;
        public DateTime EndDate
        {
            get => endDate;
            set => OnPropertyChanged(endDate = value, nameof(EndDate));
        }

        private LocationInfo userLocation;
        public LocationInfo UserLocation
        {
            get => userLocation;
            set => OnPropertyChanged(userLocation = value, nameof(UserLocation));
        }

        private bool isCustom;

        public bool IsCustom
        {
            get => isCustom;
            set => OnPropertyChanged(isCustom = value, nameof(IsCustom));
        }

        private bool showReportPreference;
        public bool ShowReportPreference
        {
            get => showReportPreference;
            set => OnPropertyChanged(showReportPreference = value, nameof(ShowReportPreference));
        }

        private List<LocationInfo> _locations;
        public List<LocationInfo> Locations
        {
            get => _locations;
            set => OnPropertyChanged(_locations = value, nameof(Locations));
        }

        #endregion

        #region ======= [ ViewModel Constructor ] ==========================================

        public DashboardViewModel(IAppServices services) : base(services)
        {
            // GetReportTypes only starts the request and returns; ReportTypes is replaced later,
            // when its main-thread handler runs.
            GetReportTypes();
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            IsCustom = false;

            ReportTypesPref = new List<DashboardReportReportPref>();
            ReportTypes     = new List<DashboardReportType>();
            ReportItems     = new List<DashboardReportItem>();
        }

        /// <summary>
        /// Same setup as the services constructor, except the base is built with its parameterless
        /// constructor.
        /// </summary>
        public DashboardViewModel()
        {
            GetReportTypes();
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            IsCustom = false;

            ReportTypesPref = new List<DashboardReportReportPref>();
            ReportTypes     = new List<DashboardReportType>();
            ReportItems     = new List<DashboardReportItem>();
        }

        #endregion

        #region ======= [ Public Methods ] =================================================

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public LocationInfo GetUserLocation()
        {
            LocationInfo firstOrDefault = null;

            // Scans every cached location without stopping, so when several have a Desc equal to
            // the user's LocationName the last one wins; returns null if none match, and the
            // comparison is case-sensitive.
            foreach (var location in Services.Cache.Locations)
            {
                if (location.Desc.Equals(Services.Cache.UserDetails.LocationName))
                {
                    firstOrDefault = location;
                }
            }

            return firstOrDefault;
        }

        public void GetLocations()
        {
            IsLoading = true;

            Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(),
                (queueLocations, response) =>
                {
                    // A null response or missing Locations leaves both the shared service list and
                    // Locations unchanged.
                    if (response?.Locations == null)
                        return;
                    // One list instance is stored on Services.Dashboard and bound here; unlike the
                    // other handlers, this one is not marshalled to the main thread.
                    Services.Dashboard.Locations = response.Locations;
                    Locations = response.Locations;
                });

            // IsLoading is cleared as soon as GetLocations returns, independent of when the
            // response callback runs.
            IsLoading = false;
        }


        public void GetReportTypes()
        {
            var requestType = new AIMSiRestClient.RestRequestModels.DashboardReportTypes();

            Services.MobileRestClient.DashboardReportTypes(requestType,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null response and an empty ReportTypes list both end with the same
                        // alert followed by PopView.
                        if (response != null)
                        {
                            if (response.ReportTypes.Count > 0)
                            {
                                // The check is case-sensitive, so a server entry named "custom"
                                // does not stop a second "Custom" entry being added.
                                var customExists = response.ReportTypes.Any(item => item.Name.Equals("Custom"));

                                ReportTypes = response.ReportTypes;
                                // ReportTypes and Services.Dashboard.ReportTypes share one list,
                                // so the Custom entry added below appears in both.
                                Services.Dashboard.ReportTypes = response.ReportTypes;

                                if (customExists == false)
                                {
                                    // The added Custom type has Key 0 and null ReportPrefs, so
                                    // selecting it in GetReportPreferences sets ReportTypesPref to
                                    // null.
                                    var customDashboardReportType = new DashboardReportType();
                                    customDashboardReportType.Key = 0;
                                    customDashboardReportType.Name = "Custom";
                                    customDashboardReportType.ReportPrefs = null;
                                    ReportTypes.Add(customDashboardReportType);
                                }
                            }
                            else
                            {
                                await ContentPage.DisplayAlert("No Analytic Charts Exist", "You need to create an Analytic Chart in AIM under Custom Accounting Reports with a Report Type set to Analytic Chart.", "OK");
                                Services.Navigation.PopView();
                            }
                        }
                        else
                        {
                            await ContentPage.DisplayAlert("No Analytic Charts Exist", "You need to create an Analytic Chart in AIM under Custom Accounting Reports with a Report Type set to Analytic Chart.", "OK");
                            Services.Navigation.PopView();
                        }
                    });
                });
        }

        public void GetReportPreferences(string selectedReportTypeName)
        {
            // The name match ignores case and the loop does not stop, so the last matching type
            // wins; with no match, ReportTypesPref keeps its previous value. Example: selecting
            // "custom" matches the Custom type and sets ReportTypesPref to its null ReportPrefs,
            // so no Custom preference is appended below.
            foreach (var item in ReportTypes)
            {
                if (item.Name.ToLower().Equals(selectedReportTypeName.ToLower()))
                {
                    // ReportTypesPref is the type's own ReportPrefs list, not a copy, so anything
                    // appended below stays on that report type for later selections.
                    ReportTypesPref = item.ReportPrefs;
                    Services.Dashboard.ReportTypesPref = item.ReportPrefs;
                }
            }

            // GenerateReport recognises this entry by its Name "Custom" and then sends the date
            // range and report type key instead of ReportPrefId.
            var customReportTypesPref = new DashboardReportReportPref();
            customReportTypesPref.Key = 0;
            customReportTypesPref.Name = "Custom";

            // One Custom preference is appended when a non-Custom report type exists and the
            // list does not already hold one.
            foreach (var item in ReportTypes)
            {
                if (!item.Name.Equals("Custom") && ReportTypesPref != null && !ReportTypesPref.Any(pref => pref.Name == "Custom"))
                {
                    // This changes the list shared with Services.Dashboard.ReportTypesPref, so
                    // only one Custom entry is kept across selections.
                    ReportTypesPref?.Add(customReportTypesPref);
                }
            }
        }

        public void GenerateReport()
        {
            var ReportItemsWithColor = new List<DashboardReportItemWithColor>();
            var ChartColors = new List<Color>();

            AIMSiRestClient.RestRequestModels.DashboardReport generateReport = null;

            // The alert is not awaited; the method returns at once without sending a request.
            if (Services.Dashboard.SelectedReportTypesPref == null)
            {
                ContentPage.DisplayAlert("Alert", "Please select Report type preference.","OK");
                return;
            }

            // A Custom preference sends StartDate, EndDate and the selected report type's Key as
            // ReportDataId. Any other preference sends only its own Key as ReportPrefId, without
            // dates. Both branches read SelectedLocation.ShortDesc, so a location must already be
            // selected.
            if (Services.Dashboard.SelectedReportTypesPref.Name.Equals("Custom"))
            {
                generateReport = new AIMSiRestClient.RestRequestModels.DashboardReport()
                {
                    DateFrom = StartDate,
                    DateTo = EndDate,
                    LocationCode = Services.Dashboard.SelectedLocation.ShortDesc,
                    ReportDataId = Services.Dashboard.SelectedReportType.Key
                };
            }
            else
            {
                generateReport = new AIMSiRestClient.RestRequestModels.DashboardReport
                {
                    LocationCode = Services.Dashboard.SelectedLocation.ShortDesc,
                    ReportPrefId = Services.Dashboard.SelectedReportTypesPref.Key
                };
            }

            Services.MobileRestClient.DashboardReport(generateReport,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response != null)
                        {
                            // An empty item list gets the same No Data alert as a null response.
                            if (response.ReportItems.Count == 0)
                            {
                                await ContentPage.DisplayAlert("No Data", "No data for entered dates and/or location.", "OK");
                            }
                            else
                            {
                                var ItemsToChart = 0;

                                foreach (var item in response.ReportItems)
                                {
                                    // Only positive totals are charted. Example: totals 5, 0 and
                                    // -2 give one charted item. If every total is zero or below,
                                    // ItemsToChart stays 0 and the No Data alert shows instead of
                                    // navigating.
                                    if (item.Total > 0)
                                    {
                                        ItemsToChart++;

                                        var itemWithColor = new DashboardReportItemWithColor();
                                        itemWithColor.Description = item.Description;
                                        itemWithColor.Total = item.Total;
                                        itemWithColor.Percentage = item.Percentage;
                                        // item.Color is read as a packed ARGB integer, turned into
                                        // a System.Drawing.Color and then cast to a Xamarin.Forms
                                        // Color.
                                        itemWithColor.Color = (Color)System.Drawing.Color.FromArgb(item.Color);

                                        // Colors and items are appended together, so index i in
                                        // ChartColors matches index i in ReportItemsWithColor.
                                        ChartColors.Add(itemWithColor.Color);
                                        ReportItemsWithColor.Add(itemWithColor);
                                    }
                                }

                                if (ItemsToChart > 0)
                                {
                                    // The filtered items and their colors are stored on
                                    // Services.Dashboard before the push. ReportItems keeps the
                                    // full unfiltered response, including non-positive totals.
                                    Services.Dashboard.ChartColors = ChartColors;
                                    Services.Dashboard.ReportItemsWitColor = ReportItemsWithColor;
                                    Services.Dashboard.ReportItems = response.ReportItems;
                                    Services.Navigation.Push<ChartsViewModel>();
                                }
                                else
                                {
                                    await ContentPage.DisplayAlert("No Data", "No data for entered dates and/or location.", "OK");
                                }
                            }
                        }
                        else
                        {
                            await ContentPage.DisplayAlert("No Data", "No data for entered dates and/or location.", "OK");
                        }
                    });
                });
        }

        #endregion

    }

}
