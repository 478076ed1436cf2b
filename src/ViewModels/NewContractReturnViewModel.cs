/*
 * Backs a screen that creates or edits a scheduled return for a rental contract, sharing its state
 * with later steps through Services.ContractReturn. A constructor seeds defaults, and when given
 * data with a Contract it loads that contract by account and sub. GetStatuses fills the option and
 * status lists from the server. GetContractFromSerial finds the open contract, publishes it and
 * its notes to Services.ContractReturn, then looks up the customer for the header text.
 * SubmitScheduledReturn reads that shared contract and notes, resolves option and status, posts
 * them and pops the page; every server callback moves to the main thread before touching bound
 * properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// View model for entering one scheduled return; its bound properties raise change notification
    /// through OnPropertyChanged, passing the just-assigned value and the property name.
    /// </summary>
    public class NewContractReturnViewModel : BaseViewModel, IBaseViewModel
    {
        private bool _dateEnabled;
        private bool _enableFields;
        private bool _IsLoading;
        private string _serial;
        private string _optionStr;
        private string _statusStr;
        private ContractInfo _curContract;
        private DateTime? _returnDate;
        /// <summary>
        /// Backing field for BtnBackgroundColor; assigning it directly skips the notification that
        /// the property setter raises.
        /// </summary>
        public Color _btnBackgroundColor;

        /// <summary>
        /// Nullable only because the edit constructor sets it to null before choosing a value; both
        /// constructors end with a non-null date.
        /// </summary>
        public DateTime? ReturnDate
        {
            get => _returnDate;
            set => OnPropertyChanged(_returnDate = value, "ReturnDate");
        }
        /// <summary>
        /// Filled only by GetStatuses and used by SubmitScheduledReturn to resolve typed text into
        /// an entry by Description.
        /// </summary>
        public ObservableCollection<ContractScheduledReturnOption> Options { get; set; }
        public ObservableCollection<ContractScheduledReturnOption> Statuses { get; set; }
        /// <summary>
        /// These two raise no change notification; they stay null until chosen or resolved at
        /// submit time.
        /// </summary>
        public ContractScheduledReturnOption SelectedOption { get; set; }
        public ContractScheduledReturnOption SelectedStatus { get; set; }

        /// <summary>
        /// Non-null means the screen is editing an existing return; GetStatuses then keeps the
        /// contract's own status instead of applying the server default.
        /// </summary>
        public ContractScheduledReturnInfo EditContract { get; set; }

        /// <summary>
        /// Turned on once a scheduled return date is known, from the edit record or from the loaded
        /// contract.
        /// </summary>
        public bool DateEnabled
        {
            get
            {
                return _dateEnabled;
            }

            set
            {
                OnPropertyChanged(_dateEnabled = value, "DateEnabled");
            }
        }

        /// <summary>
        /// True only while a contract is loaded; GetContractFromSerial switches it off when no open
        /// contract is found.
        /// </summary>
        public bool EnableFields
        {
            get
            {
                return _enableFields;
            }

            set
            {
                OnPropertyChanged(_enableFields = value, "EnableFields");
            }
        }

        /// <summary>
        /// Header text: "Select Customer", "Search Customer", "Customer Not Found", or the customer
        /// name with account and sub.
        /// </summary>
        private string _cusText = "Select Customer";
        public string CusText
        {
            get
            {
                return _cusText;
            }

            set
            {
                OnPropertyChanged(_cusText = value, "CusText");
            }
        }

        /// <summary>
        /// Stored in _IsLoading but raised as IsVisible; GetContractFromSerial drives only this
        /// flag, while GetStatuses sets it together with IsLoading.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _IsLoading;
            }

            set
            {
                OnPropertyChanged(_IsLoading = value, "IsVisible");
            }
        }

        public string Serial
        {
            get
            {
                return _serial;
            }

            set
            {
                OnPropertyChanged(_serial = value, "Serial");
            }
        }

        /// <summary>
        /// Text shown for the chosen option; SubmitScheduledReturn matches it against Options when
        /// SelectedOption is null.
        /// </summary>
        public string OptionStr
        {
            get
            {
                return _optionStr;
            }

            set
            {
                OnPropertyChanged(_optionStr = value, "OptionStr");
            }
        }

        public string StatusStr
        {
            get
            {
                return _statusStr;
            }

            set
            {
                OnPropertyChanged(_statusStr = value, "StatusStr");
            }
        }

        /// <summary>
        /// The contract picked from the ContractFullDetails response, mirrored into
        /// Services.ContractReturn.SelectedContract, which is what SubmitScheduledReturn actually
        /// checks.
        /// </summary>
        public ContractInfo CurContract
        {
            get
            {
                return _curContract;
            }

            set
            {
                OnPropertyChanged(_curContract = value, "CurContract");
            }
        }

        /// <summary>
        /// LightGray while no contract is loaded, Black after one loads, and SteelBlue or LightGray
        /// through ChangeColor.
        /// </summary>
        public Color BtnBackgroundColor
        {
            get
            {
                return _btnBackgroundColor;
            }

            set
            {
                OnPropertyChanged(_btnBackgroundColor = value, "BtnBackgroundColor");
            }
        }

        /// <summary>
        /// Constructor for a new return: clears the shared SelectedContract and NewContractAdded so
        /// SubmitScheduledReturn cannot pick up a contract or result left by an earlier screen.
        /// </summary>
        public NewContractReturnViewModel(IAppServices services)
            : base(services)
        {
            SelectedStatus = null;
            SelectedOption = null;
            Services.ContractReturn.NewContractAdded = false;

            BtnBackgroundColor = Color.LightGray;
            DateEnabled = false;
            // A date is present but DateEnabled stays false until a contract supplies one.
            ReturnDate = DateTime.Now;
            EnableFields = false;
            CusText = "Select Customer";
            Services.ContractReturn.SelectedContract = null;
            CurContract = null;

            Options = new ObservableCollection<ContractScheduledReturnOption>();
            Statuses = new ObservableCollection<ContractScheduledReturnOption>();

            Serial = "";
            StatusStr = "";
            OptionStr = "";
            IsVisible = false;
        }

        /// <summary>
        /// Edit constructor: data is read through dynamic, so it must expose a member named
        /// Contract or the runtime binder throws here.
        /// </summary>
        public NewContractReturnViewModel(IAppServices services, object data) : base(services)
        {
            BtnBackgroundColor = Color.LightGray;
            EditContract = ((dynamic)data).Contract;
            CusText = "Select Customer";
            SelectedStatus = null;
            SelectedOption = null;

            Services.ContractReturn.SelectedContract = null;
            CurContract = null;

            ReturnDate = null;
            EnableFields = true;
            IsVisible = false;
            Services.ContractReturn.NewContractAdded = false;

            Options = new ObservableCollection<ContractScheduledReturnOption>();
            Statuses = new ObservableCollection<ContractScheduledReturnOption>();

            if (EditContract != null)
            {
                ReturnDate = EditContract.ScheduledReturnDate;
                // Loads by Acct and Sub with an empty serial, so no confirmation prompt appears;
                // the reply arrives later and replaces ReturnDate if the contract carries its own
                // scheduled date.
                GetContractFromSerial("", EditContract);

                DateEnabled = true;
                Serial = EditContract.Serial;
                EnableFields = true;
            }
            else
            {
                ReturnDate = DateTime.Now;
                Serial = "";
                DateEnabled = false;
                EnableFields = false;
            }
        }

        /// <summary>
        /// Lets the page switch the button between its highlighted and idle colors.
        /// </summary>
        public void ChangeColor(bool blue)
        {
            if (blue)
            {
                BtnBackgroundColor = Color.SteelBlue;
            }
            else
            {
                BtnBackgroundColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Requests the option and status lists; both loading flags are cleared first in the
        /// callback, so null and error replies also leave them off.
        /// </summary>
        public void GetStatuses()
        {
            IsVisible = true;
            IsLoading = true;

            Services.MobileRestClient.ContractScheduledReturnOptions(new AIMSiRestClient.RestRequestModels.ContractScheduledReturnOptions(), (queue, response) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    IsVisible = false;
                    IsLoading = false;

                    // A null reply returns without an alert, unlike the other requests in this
                    // class.
                    if (response == null)
                        return;
                    // check to see if error message was received
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    // Entries are appended to the existing collections; nothing here clears them
                    // first.
                    if (response.Options != null && response.Options.Any())
                    {
                        foreach (ContractScheduledReturnOption option in response.Options)
                            Options.Add(option);
                    }

                    if (response.Statuses != null && response.Statuses.Any())
                    {
                        foreach (ContractScheduledReturnOption option in response.Statuses)
                            Statuses.Add(option);

                        // The server's default status is applied only when creating, so an edit
                        // keeps the StatusStr set by GetContractFromSerial.
                        if(response.AfterMobileReturnStatus != null && EditContract == null)
                        {
                            SelectedStatus = response.AfterMobileReturnStatus;
                            StatusStr = SelectedStatus.Description;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Looks up a contract either by the record's Acct and Sub or, when returnRec is null, by
        /// serial number; returnRec wins and serialString is then only used in messages.
        /// </summary>
        public void GetContractFromSerial(string serialString = "", ContractScheduledReturnInfo returnRec = null)
        {
            IsVisible = true;

            var request = new AIMSiRestClient.RestRequestModels.ContractFullDetails();

            if (returnRec != null)
            {
                request.Acct = returnRec.Acct;
                request.Sub = returnRec.Sub;
            }
            else
                request.SerialNumber = serialString;

            Services.MobileRestClient.ContractFullDetails(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        IsVisible = false;
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }

                    if (response.Status.ErrorMessage != null)
                    {
                        IsVisible = false;
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    // grab the first contract with no return date
                    var returns = from o in response.Contracts where o.Rnt_rdate == default(DateTime) select o;
                    // Rnt_rdate equal to default(DateTime) means no return has been recorded; with
                    // two contracts, one dated and one at DateTime.MinValue, only the second
                    // qualifies.
                    if (returns.Any() == true)
                    {
                        // Asks only when a serial was typed; declining leaves any previously
                        // loaded contract and fields as they were.
                        if (!Utils.IsEmpty(serialString))
                        {
                            bool load = await ContentPage.DisplayAlert("Confirm", "Scheduled return already exists for " + serialString + ". Do you want to load that scheduled return?", "Yes", "No");
                            if (!load)
                            {
                                IsVisible = false;
                                return;
                            }
                        }

                        // Repeats the same filter, so FirstOrDefault returns a contract here
                        // because Any was true.
                        CurContract = response.Contracts.Where(o => o.Rnt_rdate == default(DateTime)).FirstOrDefault();

                        // Publishing to the shared service is what makes SubmitScheduledReturn
                        // accept the submission.
                        Services.ContractReturn.SelectedContract = CurContract;
                        EnableFields = true;
                        BtnBackgroundColor = Color.Black;

                        // set scheduled return user inputs
                        OptionStr = CurContract.Rnt_scheduledreturnoption;
                        StatusStr = CurContract.Rnt_scheduledreturnstatus;

                        // A contract without a scheduled date keeps the current ReturnDate, either
                        // now or the edit record's date.
                        if (CurContract.Rnt_scheduledreturndate != default(DateTime))
                        {
                            ReturnDate = CurContract.Rnt_scheduledreturndate;
                            DateEnabled = true;
                        }

                        // Notes travel through the shared service and are posted as ReturnNotes on
                        // submit.
                        Services.ContractReturn.Notes = CurContract.Rnt_scheduledreturnnotes;

                        // Searches customers by the account number as text, asking for up to ten
                        // records with details; only the first is used.
                        var search = new AIMSiRestClient.RestRequestModels.SearchCustomers();
                        search.SearchString = CurContract.Acct.ToString();
                        search.IncludeAdditionalDetails = true;
                        search.StartOffset = 0;
                        search.RecordCount = 10;

                        // now load the customer info for the sub header
                        await Services.MobileRestClient.SearchCustomer(search, (cusQueue, cusResponse) =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (cusResponse != null)
                                {
                                    if (cusResponse.Status.ErrorMessage != null)
                                    {
                                        IsVisible = false;
                                        await ContentPage.DisplayAlert("Alert!", cusResponse.Status.ErrorMessage, "OK");
                                    }
                                    else if (cusResponse.Customers.Any())
                                    {
                                        CustomerSearchRecord customer = cusResponse.Customers.FirstOrDefault();

                                        // For example, account 1001 and sub 3 give text like "Name
                                        // (1001-3)".
                                        CusText = string.Format("{0} ({1}-{2})", customer.Name, CurContract.Acct, CurContract.Rnt_sub);

                                        IsVisible = false;
                                    }
                                    else
                                    {
                                        IsVisible = false;
                                        CusText = "Customer Not Found";
                                    }
                                }
                                else
                                    IsVisible = false;
                            });
                        });
                    }
                    else
                    {
                        // No open contract: clears the loaded contract, the shared selection and
                        // the inputs' enabled state before alerting.
                        IsVisible = false;
                        CurContract = null;
                        Services.ContractReturn.SelectedContract = null;

                        CusText = "Search Customer";
                        EnableFields = false;
                        BtnBackgroundColor = Color.LightGray;

                        await ContentPage.DisplayAlert("Alert!", "No active contract found for " + serialString, "OK");
                    }
                });
            });
        }

        /// <summary>
        /// Resets the button color, converting the Xamarin.Forms color to System.Drawing.Color
        /// through its explicit cast.
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();

            BtnBackgroundColor = (Color)Xamarin.Forms.Color.LightGray;
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Checks, in order, that a contract is shared and that both an option and a status can be
        /// resolved, then posts the return; being async void, the caller cannot await it.
        /// </summary>
        public async void SubmitScheduledReturn()
        {
            if (Services.ContractReturn.SelectedContract == null)
            {
                await ContentPage.DisplayAlert("Alert!", "No contract selected.", "OK");
                return;
            }

            // If OptionStr exactly equals an entry's Description, that entry is used; if none
            // matches, or Options has not been filled, SelectedOption stays null and the next
            // check stops.
            if (SelectedOption == null && !Utils.IsEmpty(OptionStr))
                SelectedOption = Options.Where(o => o.Description == OptionStr).FirstOrDefault();

            if (SelectedStatus == null && !Utils.IsEmpty(StatusStr))
                SelectedStatus = Statuses.Where(o => o.Description == StatusStr).FirstOrDefault();

            if (SelectedOption == null || SelectedStatus == null)
            {
                await ContentPage.DisplayAlert("Alert!", "Please select an option and a status.", "OK");
                return;
            }

            // Only IsLoading is raised here; IsVisible is left unchanged.
            IsLoading = true;

            // Account and sub come from the shared contract rather than CurContract.
            var request = new AIMSiRestClient.RestRequestModels.PostContractScheduledReturns()
            {
                Acct = Services.ContractReturn.SelectedContract.Acct,
                Sub = Services.ContractReturn.SelectedContract.Rnt_sub,

                OptionId = SelectedOption.Id,
                StatusId = SelectedStatus.Id,
                ReturnDate = ReturnDate.Value,
                ReturnNotes = Services.ContractReturn.Notes
            };

            await Services.MobileRestClient.PostContractScheduledReturns(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;

                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                        return;
                    }

                    // check to see if error message was received
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    // Success is reported only when the server returns a reference;
                    // NewContractAdded signals other screens that a return was created, and the
                    // shared Customer is cleared.
                    if (!Utils.IsEmpty(response.Ref))
                    {
                        Services.ContractReturn.NewContractAdded = true;
                        await ContentPage.DisplayAlert("Success", "Scheduled return " + response.Ref + " was successfully created.", "Ok");
                        Services.ContractReturn.Customer = null;
                    }

                    // Any non-null, error-free reply closes the page, even without a reference;
                    // null and error replies stay on the page.
                    Services.Navigation.Pop();
                });
            });
        }
    }
}
