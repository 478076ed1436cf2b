using System;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The Reports View, showing a list of available reports on the server for the device/user.
    /// </summary>
    public partial class ReportsView : ReportsViewBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportsView"/> class.
        /// </summary>
        /// <param name="service">Service.</param>
        public ReportsView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public ReportsView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overriding base init view so that the available reports are loaded.
        /// </summary>
        public override void InitlizeView()
        {
            // The base initialisation runs first, so the view model is ready before reports are
            // requested.
            base.InitlizeView();
            ViewModel.GetReports();
        }

        /// <summary>
        /// Grabs preferences for a user for the selected report
        /// from the picker list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void reportPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Put the selected report into the View Model
            ViewModel.SelectedReport = (ApiReportObject)((SfComboBox)sender).SelectedItem;
            // A cleared picker sets SelectedReport to null, so preferences are loaded only for an
            // actual report.
            if(ViewModel.SelectedReport == null) { return; }
            // Get th epreferences for the report
            ViewModel.GetPrefs(ViewModel.SelectedReport);
        }

        /// <summary>
        /// SelectedPref is not reset when the report changes, so an earlier preference can stay
        /// selected until another one is picked.
        /// </summary>
        public void prefPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Put the selected preferences onto the View Model.
            ViewModel.SelectedPref = (ReportPref)((SfComboBox)sender).SelectedItem;
        }

        /// <summary>
        /// Handles what happens when GO button is clicked
        /// and a report and report preferences are selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void goBtn_Clicked(object sender, EventArgs e)
        {
            // Make sure a report was selected
            if (ViewModel.SelectedReport == null)
            {
                // Both checks must pass before PrintReport is called; each one stops at the first
                // missing choice.
                await DisplayAlert("Alert", "No report selected.", "OK");
                return;
            }

            // Make sure report preferences were selected.
            if(ViewModel.SelectedPref == null)
            {
                // The report check comes first, so a user missing both choices is only told about
                // the report.
                await DisplayAlert("Alert", "No report preference selected.", "OK");
                return;
            }

            // Request the report.
            ViewModel.PrintReport();
        }

        /// <summary>
        /// Called when report picker is focused on; loads more items into it.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void reportPicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // This runs on every focus, so the picker is asked for more items each time it is
            // entered.
            reportPicker.LoadMoreItems();
        }
    }

    /// <summary>
    /// Report view base.
    /// </summary>
    public class ReportsViewBase : BaseContentPage<ReportsViewModel>
    {
        public ReportsViewBase(IAppServices service) : base(service, null)
        {

        }     

        public ReportsViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
