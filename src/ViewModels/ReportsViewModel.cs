/*
 * Loads report definitions from the server, lets the user pick a report and one of its
 * preferences, then prints or emails that report through a workstation. GetReports fills
 * ReportsList, and GetPrefs copies the chosen report's preferences into PrefsList. PrintReport
 * asks for Print or Email, then GetLocation, GetWorkstations and PrintOrEmailReceipt run in
 * sequence, each starting the next from inside a server callback. Each callback hops to the main
 * thread before touching alerts or collections. SelectedReport and SelectedPref must be set before
 * PrintReport, since the chain reads ReportName, ReportId and PrefId from them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ReportsViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// GetReports only appends, so each call adds the server's reports after any already in the
        /// list.
        /// </summary>
        public ObservableCollection<ApiReportObject> ReportsList { get; set; }
        /// <summary>
        /// Rebuilt by GetPrefs from the report passed to it.
        /// </summary>
        public ObservableCollection<ReportPref> PrefsList { get; set; }
        /// <summary>
        /// Set from outside this class and read by PrintReport and PrintOrEmailReceipt.
        /// </summary>
        public ApiReportObject SelectedReport { get; set; }
        public ReportPref SelectedPref { get; set; }

        public ReportsViewModel(IAppServices services) : base(services)
        {
            ReportsList = new ObservableCollection<ApiReportObject>();
            PrefsList = new ObservableCollection<ReportPref>();
            SelectedReport = null;
            SelectedPref = null;

        }

        /// <summary>
        /// Starts in the same state as the other constructor: empty lists and no selection.
        /// </summary>
        public ReportsViewModel(IAppServices service, object data) : base(service)
        {
            ReportsList = new ObservableCollection<ApiReportObject>();
            PrefsList = new ObservableCollection<ReportPref>();
            SelectedReport = null;
            SelectedPref = null;

        }

        public void GetReports()
        {
            AIMSiRestClient.RestRequestModels.ReportingOptions args = new AIMSiRestClient.RestRequestModels.ReportingOptions();
            // The result arrives later in the callback, so ReportsList is still unchanged when
            // this method returns.
            Services.MobileRestClient.ReportingOptions(args, (queue, response) =>
           {
               // Alerts and collection changes that drive the UI are made on the main thread.
               Device.BeginInvokeOnMainThread(async () =>
               {
                   // A null response or a null Reports list does nothing and shows no message.
                   if (response != null && response.Reports != null)
                   {
                       // A non-empty error message is shown and the list is left untouched.
                       if (response.Status.ErrorMessage != null && !response.Status.ErrorMessage.IsEmpty())
                       {
                           await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                           return;
                       }

                       // For a null Prefs, Prefs?.Count is null, and null > 0 is false, so reports
                       // with null or empty Prefs are skipped. A report with two prefs is added.
                       foreach (var obj in response.Reports.Where(o => o.Prefs?.Count > 0))
                       {
                           ReportsList.Add(obj);
                       }
                   }
               });
           });
        }

        public void GetPrefs(ApiReportObject selectedCat)
        {
            // A null selection leaves PrefsList as it was rather than clearing it.
            if (selectedCat == null)
            {
                return;
            }
            // Cleared first so only the chosen report's prefs are shown.
            PrefsList.Clear();
            foreach (var pref in selectedCat.Prefs)
            {
                PrefsList.Add(pref);
            }
        }

        public async void PrintReport()
        {
            string printOrEmail = "";
            // The action sheet returns the text of the pressed button. "Cancel Print" or a
            // dismissal matches no case below, so nothing further happens. A null ReportName gives
            // an empty title.
            printOrEmail = await ContentPage.DisplayActionSheet(SelectedReport.ReportName ?? "", "Cancel Print", null, "Print", "Email");
            switch (printOrEmail)
            {
                case "Print":
                    this.GetLocation("Print");
                    break;
                case "Email":
                    this.GetLocation("Email");
                    break;
            }
        }

        private void GetLocation(string outputType)
        {
            IOC.Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), (queueLocations, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null || response.Locations == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "Ok");
                        return;
                    }
                    // The location is matched by exact equality of Desc with the cached client
                    // location. With no match, the chain stops without a message.
                    var loc = response.Locations.FirstOrDefault(o => o.Desc == IOC.Services.Cache.ClientLocation);
                    if (loc != null)
                    {
                        GetWorkstations(loc.Id, outputType);
                    }
                });
            });
        }

        private void GetWorkstations(long id, string outputType)
        {
            // The explicit cast narrows the long location id to int. OnlyListening asks only for
            // workstations that are listening.
            AIMSiRestClient.RestRequestModels.GetWorkstations args = new AIMSiRestClient.RestRequestModels.GetWorkstations()
            {
                LocationId = (int)id,
                OnlyListening = true
            };
            IOC.Services.MobileRestClient.GetWorkstations(args, async (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "No response from server", "Ok");
                        return;
                    }
                    if (!response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    if (response.Workstations != null && response.Workstations.Any())
                    {
                        var items = response.Workstations.Select(o => o.Description).ToList();
                        string workstation = "";
                        // With exactly one workstation it is used without prompting the user.
                        if (items.Count == 1)
                        {
                            workstation = items.FirstOrDefault();
                        }
                        else
                        {
                            // Workstations are offered by description. Cancel or an empty choice
                            // ends the chain.
                            workstation = await ContentPage.DisplayActionSheet("Select a workstation", "Cancel", null, items.ToArray());
                            if (workstation.IsEmpty() || workstation == "Cancel")
                            {
                                return;
                            }
                        }
                        // The record is found again by description, so if two workstations share a
                        // description, the first one is used.
                        var wrkRec = response.Workstations.FirstOrDefault(o => o.Description == workstation);
                        this.PrintOrEmailReceipt(outputType, wrkRec);
                    }
                    else
                    {
                        // An empty or null workstation list means no listener is available, and
                        // the user is told where to start one.
                        await ContentPage.DisplayAlert("Alert", "Mobile Event Listener not running on any workstation. In AIM, go to Modules>Active-e>Other>Mobile Event Listener.", "Ok");
                    }
                });
            });

        }

        public async void PrintOrEmailReceipt(string outputType, WorkstationInfo wrkRec)
        {
            AIMSiRestClient.RestRequestModels.Reporting reportArgs = null;
            // GetWorkstations passes on the "Print" or "Email" string chosen in PrintReport.
            switch (outputType)
            {
                case "Print":
                    reportArgs = new AIMSiRestClient.RestRequestModels.Reporting()
                    {
                        OutputType = "PRINT",
                        OutputTo = "",
                        OutputWorkstation = wrkRec.UserNumber,
                        ReportId = this.SelectedReport.ReportId,
                        PrefId = this.SelectedPref.PrefId
                    };
                    break;
                case "Email":
                    string emailTo = "";
                    // The prompt is prefilled with the cached user email when there is one.
                    if (!IOC.Services.Cache.UserDetails.Email.IsEmpty())
                    {
                        emailTo = IOC.Services.Cache.UserDetails.Email;
                    }
                    // The prompt has no length limit (-1). In Xamarin.Forms, Cancel returns null,
                    // which becomes an empty OutputTo below, and the request is still sent.
                    var email = await ContentPage.DisplayPromptAsync("Enter Email", "Enter an E-mail (separate multiple emails with ';')", "Ok", "Cancel", null, -1, null, emailTo);
                    reportArgs = new AIMSiRestClient.RestRequestModels.Reporting()
                    {
                        OutputType = "EMAIL",
                        OutputTo = email ?? "",
                        OutputWorkstation = wrkRec.UserNumber,
                        ReportId = this.SelectedReport.ReportId,
                        PrefId = this.SelectedPref.PrefId
                    };
                    break;
            }
            // The outcome is reported to the user only from the callback.
            var resp = IOC.Services.MobileRestClient.Reporting(reportArgs, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "Ok");
                        return;
                    }
                    // As in GetReports, an empty ErrorMessage counts as success.
                    if (!response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    else
                    {
                        // An empty error message is shown to the user as success.
                        await ContentPage.DisplayAlert("Success!", "Report sent.", "Ok");
                    }
                });
            });
        }

        /// <summary>
        /// Both overrides only defer to the base view model.
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
