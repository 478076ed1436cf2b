using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The analytic chart of the last dashboard report: the slices with their colours and the full
    /// list of report rows, as the dashboard left them in Services.Dashboard.
    /// </summary>
    public class ChartsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        List<DashboardReportItem> _ReportItems;
        public List<DashboardReportItem> ReportItems
        {
            get => _ReportItems;
            set => OnPropertyChanged(_ReportItems = value);
        }

        List<DashboardReportItemWithColor> _ReportItemsWithColor;
        /// <summary>
        /// The rows with a positive total, each with its slice colour.
        /// </summary>
        public List<DashboardReportItemWithColor> ReportItemsWithColor
        {
            get => _ReportItemsWithColor;
            set => OnPropertyChanged(_ReportItemsWithColor = value);
        }

        /// <summary>
        /// Slice colours in the order of ReportItemsWithColor.
        /// </summary>
        public List<Color> ChartColors { get; set; }
        #endregion

        #region [ CTOR ]
        public ChartsViewModel(IAppServices services) : base(services)
        {
            ReportItems = Services.Dashboard.ReportItems ?? new List<DashboardReportItem>();
            ReportItemsWithColor = Services.Dashboard.ReportItemsWitColor ?? new List<DashboardReportItemWithColor>();
            ChartColors = Services.Dashboard.ChartColors ?? new List<Color>();
        }
        #endregion
    }
}
