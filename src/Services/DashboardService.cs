using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Keeps the dashboard's choices between visits. The report lists stay null until loaded, as
    /// the dashboard page reads null as "not loaded yet"; the indexes start at -1 and the period
    /// at today.
    /// </summary>
    public class DashboardService : BaseService, IDashboardService
    {
        private List<LocationInfo> _Locations;

        #region Reports

        public List<DashboardReportType> ReportTypes { get; set; }
        public List<DashboardReportReportPref> ReportTypesPref { get; set; }
        public List<DashboardReportItem> ReportItems { get; set; }
        public List<DashboardReportItemWithColor> ReportItemsWitColor { get; set; }
        public List<Color> ChartColors { get; set; }
        public int SelectedReportTypeIndex { get; set; } = -1;
        public int SelectedReportTypesPrefIndex { get; set; } = -1;
        public DashboardReportType SelectedReportType { get; set; }
        public DashboardReportReportPref SelectedReportTypesPref { get; set; }
        public DateTime StartDate { get; set; } = DateTime.Today;
        public DateTime EndDate { get; set; } = DateTime.Today;

        /// <summary>
        /// The report type with the given Name; a blank one when none matches.
        /// </summary>
        public DashboardReportType GetSelectedReportType(string reportTypeName)
        {
            return ReportTypes?.FirstOrDefault(o => o.Name == reportTypeName) ?? new DashboardReportType();
        }

        /// <summary>
        /// The report preference with the given Name; a blank one when none matches.
        /// </summary>
        public DashboardReportReportPref GetSelectedReportTypesPref(string reportTypePrefName)
        {
            return ReportTypesPref?.FirstOrDefault(o => o.Name == reportTypePrefName) ?? new DashboardReportReportPref();
        }

        #endregion

        #region Location

        /// <summary>
        /// Until a list is set, the locations cached at sign-on are used.
        /// </summary>
        public List<LocationInfo> Locations
        {
            get => _Locations ?? Services.Cache.Locations;
            set => _Locations = value;
        }

        public LocationInfo SelectedLocation { get; set; }
        public int SelectedLocationIndex { get; set; } = -1;

        /// <summary>
        /// The location whose Desc is the given name; a blank LocationInfo when none matches.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            return Locations?.FirstOrDefault(o => o.Desc == locationName) ?? new LocationInfo();
        }

        #endregion
    }
}
