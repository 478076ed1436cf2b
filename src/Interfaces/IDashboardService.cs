/*
 * Holds dashboard state: report types and preferences, report items with and without colors, a
 * chart color list, locations and a date range. Each selectable list pairs a selected index with a
 * selected object, and lookup methods resolve an entry from its name.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System;

using Xamarin.Forms;
using System.Collections.Generic;

namespace ZendaDex.Core.Interfaces
{
    public interface IDashboardService
    {
        List<DashboardReportType> ReportTypes { get; set; }

        List<DashboardReportReportPref> ReportTypesPref { get; set; }

        List<DashboardReportItem> ReportItems { get; set; }

        List<DashboardReportItemWithColor> ReportItemsWitColor { get; set; }

        List<Color> ChartColors { get; set; }

        int SelectedReportTypeIndex { get; set; }

        int SelectedReportTypesPrefIndex { get; set; }

        DashboardReportType SelectedReportType { get; set; }

        DashboardReportReportPref SelectedReportTypesPref { get; set; }

        /// <summary>
        /// The type, preference and location lookups take a name string; the contract does not say
        /// what they return when no entry has that name.
        /// </summary>
        DashboardReportType GetSelectedReportType(string reportTypeName);

        DashboardReportReportPref GetSelectedReportTypesPref(string reportTypePrefName);

        List<LocationInfo> Locations { get; set; }

        LocationInfo SelectedLocation { get; set; }

        int SelectedLocationIndex { get; set; }

        LocationInfo GetSelectedLocation(string locationName);

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }
    }
}
