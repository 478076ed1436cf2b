/*
 * Fetches a customer's history records into History for a list that pulls cells through ItemFunc,
 * and fetches a single receipt on request. The account comes from the dynamic constructor data, or
 * from the cached user details in InitlizeModel when the app is named "White Label"; in that case
 * InitlizeModel loads at once. LoadGetCustomerHistory reuses the request object built in
 * InitlizeModel, so InitlizeModel must run before any load. GetDetails hands a receipt's PDF
 * stream to a handler supplied by the caller and keeps the receipt's email subject and body in
 * fields.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetCustomerHistory = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using PrintReceipt = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintReceipt;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.ViewModels
{
    public class GetCustomerHistoryViewModel : BaseViewModel, IBaseViewModel
    {

        public ToolbarItem toolSettings;
        public System.Collections.ObjectModel.ObservableCollection<GetCustomerHistory.Record> History;
        public System.Collections.ObjectModel.ObservableCollection<GetCustomerHistory.Record> UnsortedHistory;
        private AIMSiRestClient.RestRequestModels.GetCustomerHistory _GetCustomerHistory;
        public Func<HistoryCell> ItemFunc;
        public int? Acct;
        public string Name = string.Empty;
        public string Email = string.Empty;


        public string EmailSubject = string.Empty;
        public string EmailBody = string.Empty;
        /// <summary>
        /// Index of the last cell ItemFunc handed out. It is -1 before the first cell.
        /// </summary>
        private int mRecordIndex = -1;

        public GetCustomerHistoryViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// The dynamic data must carry Acct, Name and Email. The load starts here, after the base
        /// constructor's InitlizeModel has created History and the request object.
        /// </summary>
        public GetCustomerHistoryViewModel(IAppServices services, dynamic data) : base(services)
        {
            // The explicit cast fails at run time if data.Acct is absent or null, so callers must
            // supply a number.
            Acct = (int)data.Acct;
            Name = data.Name;
            Email = data.Email;
            LoadGetCustomerHistory();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            History = new System.Collections.ObjectModel.ObservableCollection<GetCustomerHistory.Record>();
            UnsortedHistory = new System.Collections.ObjectModel.ObservableCollection<GetCustomerHistory.Record>();
            ItemFunc = () =>
            {
                mRecordIndex++;
                // Once the index reaches History.Count it restarts at 0, so with two records the
                // calls give 0, 1, 0, 1.
                mRecordIndex = mRecordIndex < History.Count ? mRecordIndex > -1 ? mRecordIndex : 0 : 0;
                var cell = new HistoryCell(History[mRecordIndex], mRecordIndex);

                return cell;
            };
       

            _GetCustomerHistory = new AIMSiRestClient.RestRequestModels.GetCustomerHistory();
            if (Xamarin.Essentials.AppInfo.Name == "White Label")
            {
                Acct = Services.Cache.UserDetails.AccountNumber;
                Email = Services.Cache.UserDetails.Email;
                LoadGetCustomerHistory();
            }
        }

        public void LoadGetCustomerHistory()
        {
            IsLoading = true;
            // Acct is copied onto the shared request on each call, so a changed Acct takes effect
            // on the next load.
            _GetCustomerHistory.Acct = Acct;

            Services.MobileRestClient.GetCustomerHistory(_GetCustomerHistory, (queue, response) => Device.BeginInvokeOnMainThread(() =>
            {

                IsLoading = false;
                History.Clear();

                if (response != null && response.CustomerHistory != null && response.CustomerHistory.Count > 0)
                {
                    // Reverses the list as received, so History shows the records in the opposite
                    // order to the server's. A null or empty reply just leaves History cleared,
                    // with no alert.
                    response.CustomerHistory.Reverse();
                    

                    foreach (var item in response.CustomerHistory)
                    {
                        History.Add(item);

                        Console.WriteLine(item.ToJson());
                    }
                }
            }));
        }

        public void GetDetails(string refNumber, System.EventHandler OnFinish, bool showReceipt = true)
        {
            IsLoading = true;
            var _request = new PrintReceipt
            {
                Ref = refNumber
            };

            var receiptTask = Services.MobileRestClient.PrintReceipt(_request, (queue, response) =>
           {
               // IsLoading is reset before the checks, so it clears on every outcome, including
               // errors.
               IsLoading = false;
               if (response == null)
               {
                   ContentPage.DisplayAlert("Alert!", "No response from server", "Ok");
                   // Returns without calling OnFinish, so the caller gets no completion signal
                   // when the response is missing or reports an error.
                   return;
               }
               if (response.Status.ErrorMessage != null)
               {
                   ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                   return;
               }
               this.EmailSubject = response.EmailSubject;
               this.EmailBody = response.EmailBody;

               // The PDF stream is passed as the sender argument, with null event args.
               OnFinish(response?.PdfStream, null);
           });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
