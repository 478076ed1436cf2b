/*
 * View model for one customer's contact-management screen: it holds that customer's cases and the
 * action, topic and group lookups. The constructor that takes data creates the four collections,
 * records the account, pushes it into the shared ContactManagement service and starts four
 * independent REST requests. Each reply is handled on the main thread: a null response or an error
 * message shows an alert, otherwise the matching collection is refilled. The lookup collections
 * are then also handed to Services.ContactManagement. ItemFunc, assigned in InitlizeModel, hands
 * out grid cells for Cases in a repeating cycle.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Services;
using Syncfusion.SfDataGrid.XForms.DataPager;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using SearchContactManagement = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchContactManagement;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ContactManagementViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the request built by the most recent LoadCustomerCases call; it is replaced on
        /// every call.
        /// </summary>
        SearchContactManagement _request;

        public ToolbarItem toolSettings;
        public int Acct;
        public string CustomerName;
        /// <summary>
        /// Set in InitlizeModel; each call returns a cell for the next case in Cases.
        /// </summary>
        public Func<Controls.ContactManagementCell> ItemFunc;

        #region Properties
        public SfDataPager SearchDataPager
        {
            get; set;
        }

        private string _customerDetails;
        public string CustomerDetails
        {
            get
            {
                return _customerDetails;
            }

            set
            {
                // The assignment inside the argument runs before OnPropertyChanged, so bound views
                // read the new value when notified; the other setters here follow the same
                // pattern.
                OnPropertyChanged(_customerDetails = value, "CustomerDetails");
            }
        }

        private bool _IncludeClosed;
        public bool IncludeClosed
        {
            get
            {
                return _IncludeClosed;
            }

            set
            {
                OnPropertyChanged(_IncludeClosed = value, "IncludeClosed");
            }
        }

        private int _CasesCount;
        public int CasesCount
        {
            get
            {
                return _CasesCount;
            }
            set
            {
                OnPropertyChanged(_CasesCount = value, "CasesCount");
            }
        }

        private ObservableCollection<ContactManagementRecord> _Cases;
        public ObservableCollection<ContactManagementRecord> Cases
        {
            get
            {
                return _Cases;
            }

            set
            {
                OnPropertyChanged(_Cases = value, "Cases");
            }
        }

        private ObservableCollection<ContactActionGroup> _ActionGroups;
        public ObservableCollection<ContactActionGroup> ActionGroups
        {
            get
            {
                return _ActionGroups;
            }

            set
            {
                OnPropertyChanged(_ActionGroups = value, "ActionGroups");
            }
        }

        private ObservableCollection<ContactAction> _Actions;
        public ObservableCollection<ContactAction> Actions
        {
            get
            {
                return _Actions;
            }

            set
            {
                OnPropertyChanged(_Actions = value, "Actions");
            }
        }

        private ObservableCollection<ContactTopic> _Topics;
        public ObservableCollection<ContactTopic> Topics
        {
            get
            {
                return _Topics;
            }

            set
            {
                OnPropertyChanged(_Topics = value, "Topics");
            }
        }

        #endregion

        public ContactManagementViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// Only this constructor creates the collections and starts loading. The other constructor
        /// leaves them null. Acct and Name are resolved on data at run time, so a data object
        /// without those members fails here when it is bound.
        /// </summary>
        public ContactManagementViewModel(IAppServices services, dynamic data) : base(services)
        {
            ActionGroups = new ObservableCollection<ContactActionGroup>();
            Topics = new ObservableCollection<ContactTopic>();
            Actions = new ObservableCollection<ContactAction>();
            Cases = new ObservableCollection<ContactManagementRecord>();

            Acct = data.Acct;
            CustomerName = data.Name;
            // Display text is the name followed by the account in parentheses, e.g. name Jo and
            // account 1042 give "Jo (1042)".
            CustomerDetails = CustomerName + " (" + Acct.ToString() + ")";

            this.Services.ContactManagement.Acct = data.Acct;
            // IncludeClosed must be set before LoadCustomerCases, since the request copies it;
            // starting false means only open cases are asked for first.
            IncludeClosed = false;
            CasesCount = 0;
            // The four requests are not awaited and their callbacks may complete in any order.
            LoadCustomerCases();
            GetActions();
            GetTopics();
            GetGroups();
        }

        /// <summary>
        /// Starts at -1 so the first ItemFunc call yields index 0.
        /// </summary>
        int mRecordIndex = -1;

        public override void InitlizeModel()
        {
            base.InitlizeModel();

            // The index advances by one per call and wraps to 0 past the last case. With three
            // cases, calls give 0, 1, 2, 0, 1 and so on. Cases must hold at least one record when
            // this is called.
            ItemFunc = () =>
            {
                if ((mRecordIndex + 1) < Cases.Count)
                    mRecordIndex++;
                else
                    mRecordIndex = 0;
                return new Controls.ContactManagementCell(Cases[mRecordIndex], mRecordIndex);

            };
        }
      

        /// <summary>
        /// The request carries the current IncludeClosed and Acct plus an optional reference number
        /// and keyword; empty strings are sent as given.
        /// </summary>
        public void LoadCustomerCases(int StartIndex = 0, int pageSize = 10, string refNum = "", string keyword = "")
        {
            IsLoading = true;

            _request = new SearchContactManagement()
            {
                IncludeClosed = this.IncludeClosed,
                Acct=this.Acct,
                Ref = refNum,
              SearchString=keyword
            };

            this.Services.MobileRestClient.SearchContactManagement(_request, (queue, response) =>
            {
                // The callback is moved to the main thread because Cases is bound to the UI and
                // DisplayAlert must run there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Cases is cleared before the response is checked, so a null reply, an error
                    // or an empty result all leave the list empty.
                    this.Cases.Clear();
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Warning!", "No response from server", "OK");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Warning!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    if (response.ContactManagementRecords == null || response.ContactManagementRecords.Count == 0)
                    {
                        await ContentPage.DisplayAlert("Warning!", "No cases found.", "OK");
                        return;
                    }
                    else
                    {
                        if (response.ContactManagementRecords.Count > 0)
                        {
                            // CasesCount is reset here and counts each record added, so four
                            // returned records give 4.
                            this.CasesCount = 0;
                            foreach (var record in response.ContactManagementRecords)
                            {
                                this.Cases.Add(record);
                                this.CasesCount++;
                            }
                        }
                    }                    
                });
            });
        }

        public void GetGroups()
        {
            // The list is cleared at call time, not when the reply arrives, so it stays empty
            // while the request is pending and also after a failed request.
            ActionGroups.Clear();

            var request = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActionGroups();

            this.Services.MobileRestClient.ContactActionGroups(request, (queue, response) =>
            {
               
                Device.BeginInvokeOnMainThread(async () =>
                {
                   if(response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    foreach (var item in response.ActionGroups)
                    {
                        ActionGroups.Add(item);
                    }
                    // This assigns the same collection instance, not a copy. Later clears or adds
                    // on ActionGroups are therefore seen through Services.ContactManagement too.
                    this.Services.ContactManagement.ActionGroups = this.ActionGroups;
                });
            }) ; 
        }

        public void GetActions()
        {
            // Cleared immediately, like ActionGroups, so Actions is empty until a successful reply
            // refills it.
            Actions.Clear();

            var request = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActions();

            this.Services.MobileRestClient.ContactActions(request, (queue, response) =>
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    foreach (var action in response.Actions)
                    {
                        Actions.Add(action);
                    }
                    // This shares the Actions instance with the service; later changes here are
                    // visible there.
                    this.Services.ContactManagement.Actions = this.Actions;
                });
            });
        }

        public void GetTopics()
        {
            // Cleared before the request, so Topics stays empty if the reply is null or reports an
            // error.
            Topics.Clear();

            var request = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactTopics();

            this.Services.MobileRestClient.ContactTopics(request, (queue, response) =>
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    foreach (var topic in response.Topics)
                    {
                        Topics.Add(topic);
                    }
                    // This shares the Topics instance with the service rather than copying it.
                    this.Services.ContactManagement.Topics = this.Topics;


                });
            });
        }

        public void GetDetails(string refNumber )
        {
            
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();

        }
    }
}
