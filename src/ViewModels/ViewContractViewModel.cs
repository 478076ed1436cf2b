/*
 * Loads one customer's contract details from the mobile REST client and exposes them as bindable
 * properties and collections for a contract detail page. The data constructor takes the account,
 * reference and name, then calls GetUserContract, which fills the request object created in
 * InitlizeModel and sends it. The response callback switches to the main thread and appends each
 * returned contract's payments, payoff lines, rent-due lines and inventory to the collections. The
 * single-value properties are overwritten for each contract, so with several contracts the last
 * one's values remain. When no contracts come back, an alert is shown and the view is popped.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ContractFullDetails = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractFullDetails;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class ViewContractViewModel : BaseViewModel, IBaseViewModel
    {
        #region Private Members
        /// <summary>
        /// Request object reused by GetUserContract; the alias in the usings makes this the
        /// request-model ContractFullDetails rather than a response type. It is created in
        /// InitlizeModel, so that must run before GetUserContract.
        /// </summary>
        ContractFullDetails _GetContractFullDetails;
        private RangeObservableCollection<ContractInfo> contracts;
        private RangeObservableCollection<ContractInventoryInfo> inventory;
        private ContractCalculatedFields contractCalculatedFields;
        /// <summary>
        /// Holds the raw payment list of the most recently processed contract, while Payments is
        /// the collection that accumulates payments across contracts.
        /// </summary>
        private List<PaymentGeneric> paymentList;
        private RangeObservableCollection<PaymentGeneric> payments;
        private RangeObservableCollection<ContractValuesObject> rentDueInfo;
        private RangeObservableCollection<ContractValuesObject> payoffInfo;
        private string student;
        private string school;
        private string rentalDefault;
        private string payoffFormula;
        private string nextDue;
        private double totalContractDue;
        private double totalPayoff;
        private string notice;
        private string notice2;
        private string notes;
        private string notesLabel;
        /// <summary>
        /// Set to true in InitlizeModel and only ever cleared by the load, so once any contract has
        /// a negative payoff or no calculated fields, it stays false.
        /// </summary>
        private bool showTotalPayoff;
        private bool showNotes;
        private bool hasWarranty;
        #endregion

        #region Public Members
        /// <summary>
        /// Each setter stores the value first, because the assignment is evaluated as the argument,
        /// and then passes it to OnPropertyChanged with the property name; every property below
        /// follows the same pattern.
        /// </summary>
        public RangeObservableCollection<ContractInfo> Contracts
        {
            get { return contracts; }
            set { this.OnPropertyChanged(this.contracts = value, "Contracts"); }
        }

        public RangeObservableCollection<ContractInventoryInfo> Inventory
        {
            get { return inventory; }
            set { this.OnPropertyChanged(this.inventory = value, "Inventory"); }
        }

        public ContractCalculatedFields ContractCalculatedFields
        {
            get { return contractCalculatedFields; }
            set { this.OnPropertyChanged(this.contractCalculatedFields = value, "ContractCalculatedFields"); }
        }

        public List<PaymentGeneric> PaymentList
        {
            get { return paymentList; }
            set { this.OnPropertyChanged(this.paymentList = value, "PaymentList"); }
        }

        public RangeObservableCollection<PaymentGeneric> Payments
        {
            get
            {
                return this.payments;
            }
            set
            {
                this.OnPropertyChanged(this.payments = value, "Payments");
            }
        }

        public RangeObservableCollection<ContractValuesObject> RentDueInfo
        {
            get
            {
                return this.rentDueInfo;
            }
            set
            {
                this.OnPropertyChanged(this.rentDueInfo = value, "RentDueInfo");
            }
        }

        public RangeObservableCollection<ContractValuesObject> PayoffInfo
        {
            get
            {
                return this.payoffInfo;
            }
            set
            {
                this.OnPropertyChanged(this.payoffInfo = value, "PayoffInfo");
            }
        }
        public string Student
        {
            get { return student; }
            set { this.OnPropertyChanged(this.student = value, "Student"); }
        }

        public string School
        {
            get { return school; }
            set { this.OnPropertyChanged(this.school = value, "School"); }
        }

        public string RentalDefault
        {
            get { return rentalDefault; }
            set { this.OnPropertyChanged(this.rentalDefault = value, "RentalDefault"); }
        }

        public string PayoffFormula
        {
            get { return payoffFormula; }
            set { this.OnPropertyChanged(this.payoffFormula = value, "PayoffFormula"); }
        }

        public string NextDue
        {
            get { return nextDue; }
            set { this.OnPropertyChanged(this.nextDue = value, "NextDue"); }
        }

        public double TotalContractDue
        {
            get { return totalContractDue; }
            set { this.OnPropertyChanged(this.totalContractDue = value, "TotalContractDue"); }
        }

        public double TotalPayoff
        {
            get { return totalPayoff; }
            set { this.OnPropertyChanged(this.totalPayoff = value, "TotalPayoff");  }
        }

        public string Notice
        {
            get { return notice; }
            set { this.OnPropertyChanged(this.notice = value, "Notice"); }
        }

        public string Notice2
        {
            get { return notice2; }
            set { this.OnPropertyChanged(this.notice2 = value, "Notice2"); }
        }
        public string Notes
        {
            get { return notes; }
            set { this.OnPropertyChanged(this.notes = value, "Notes"); }
        }

        public string NotesLabel
        {
            get { return notesLabel; }
            set { this.OnPropertyChanged(this.notesLabel = value, "NotesLabel");  }
        }

        public bool ShowTotalPayoff
        {
            get { return showTotalPayoff; }
            set { this.OnPropertyChanged(this.showTotalPayoff = value, "ShowTotalPayoff"); }
        }
        
        public bool ShowNotes
        {
            get { return showNotes; }
            set { this.OnPropertyChanged(this.showNotes = value, "ShowNotes"); }
        }
        
        public bool HasWarranty
        {
            get { return hasWarranty; }
            set { this.OnPropertyChanged(this.hasWarranty = value, "HasWarranty"); }
        }
        #endregion
        /// <summary>
        /// Name, Acct and Sub are filled only by the data constructor; with the services-only
        /// constructor, Acct and Sub stay null and GetUserContract sends them as null.
        /// </summary>
        public string Name = string.Empty;
        public int? Acct;
        public int? Sub;
        #region Constructor
        public ViewContractViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data is dynamic, so its members are resolved at run time. Acct is cast to int, and Ref
        /// must be a string that int.Parse accepts: "12" gives Sub 12, while non-numeric text
        /// throws a FormatException. Name is assigned unchanged, and the request is sent before the
        /// constructor returns.
        /// </summary>
        public ViewContractViewModel(IAppServices services, dynamic data) : base(services)
        {
            Acct = (int)data.Acct;
            Sub = int.Parse(data.Ref);
            Name = data.Name;
            GetUserContract();
        }
        #endregion

        #region Initilize Methods
        /// <summary>
        /// Resets every bound value to empty, zero or default; GetUserContract relies on the
        /// request object and collections created here and only appends to them.
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            _GetContractFullDetails = new ContractFullDetails();
            Contracts = new RangeObservableCollection<ContractInfo>();
            Inventory = new RangeObservableCollection<ContractInventoryInfo>();
            ContractCalculatedFields = new ContractCalculatedFields();
            Payments = new RangeObservableCollection<PaymentGeneric>();
            Student = string.Empty;
            School = string.Empty;
            RentalDefault = string.Empty;
            PayoffFormula = string.Empty;

            TotalPayoff = 0.0;
            NextDue = string.Empty;
            TotalContractDue = 0.0;
            // Both flags default to true; the load can only turn ShowTotalPayoff off.
            ShowTotalPayoff = true;
            ShowNotes = true;
            RentDueInfo = new RangeObservableCollection<ContractValuesObject>();
            PayoffInfo = new RangeObservableCollection<ContractValuesObject>();
            Notice = string.Empty;
            Notice2 = string.Empty;
            Notes = string.Empty;
            NotesLabel = string.Empty;
            PaymentList = new List<PaymentGeneric>();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion
        #region Web Service Calls
        public void GetUserContract()
        {
            _GetContractFullDetails.Acct = Acct;
            _GetContractFullDetails.Sub = Sub;
            // Calculations are requested for today's local date, with the time part set to
            // midnight.
            _GetContractFullDetails.CalculationsDate = DateTime.Now.Date;
            // The response arrives through a callback, and its first argument is not used here.
            Services.MobileRestClient.ContractFullDetails(_GetContractFullDetails, (queue, response) =>
            {
                // Bound properties and collections are updated on the UI thread; the lambda is
                // async so that the no-contracts alert can be awaited.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null response, a null Contracts list or an empty list all lead to the
                    // alert branch.
                    if (response != null && response.Contracts != null && response.Contracts.Count > 0)
                    {
                        foreach (var item in response.Contracts)
                        {
                            // Contracts keeps every item, while the properties assigned next are
                            // replaced for each item and end up holding the last contract's
                            // values.
                            Contracts.Add(item);

                            ContractCalculatedFields = item.ContractCalculatedFields;
                            Student = item.Rnt_student;
                            School = item.School;
                            RentalDefault = item.DefaultDesc;
                            PayoffFormula = item.PayoffDesc;
                            // Joins payment number, short date and amount with two decimals. For
                            // example, number 3 and amount 45.5 give "3, <date>, 45.50", with the
                            // date in the current culture's short format.
                            NextDue = item.Rnt_nextpaynum + ", " + item.Rnt_ndate.ToShortDateString() + ", " + item.Rnt_nextpayamt.ToString("0.00");
                            PaymentList = item.Payments;
                            // The null-conditional leaves Notice and Notice2 null when the
                            // contract has no calculated fields.
                            Notice = item.ContractCalculatedFields?.Notice;
                            Notice2 = item.ContractCalculatedFields?.Notice2;
                            Notes = item.Rnt_notes;
                            // True only for a positive Rnt_monma; zero or a negative value gives
                            // false.
                            HasWarranty = item.Rnt_monma > 0 ? true : false;
                            // Each contract's payments are appended with AddNoNotify, followed by
                            // one SendNotifications call for the batch.
                            if (PaymentList != null)
                            {
                                foreach (var pay in PaymentList)
                                {
                                    Payments.AddNoNotify(pay);
                                }
                                Payments.SendNotifications();
                            }

                            if (ContractCalculatedFields != null)
                            {
                                // Payoff and AmountDue are converted to double to match the
                                // property types.
                                TotalPayoff = (double)item.ContractCalculatedFields.Payoff;
                                TotalContractDue = (double)item.ContractCalculatedFields.AmountDue;
                                // A negative payoff hides the payoff total, but the payoff lines
                                // below are still collected.
                                if(ContractCalculatedFields.Payoff <0)
                                {
                                    ShowTotalPayoff = false;
                                }
                                foreach (var payLine in item.ContractCalculatedFields.PayoffInfo)
                                {
                                    // A line is kept when its value is positive or it has display
                                    // text. Value 0 with Display "" is dropped, Value 0 with text
                                    // is kept, Value 12.5 with empty text is kept, and a negative
                                    // value with empty text is dropped.
                                    if (payLine.Value > 0 || !payLine.Display.Equals(""))
                                    {
                                        PayoffInfo.AddNoNotify(payLine);
                                    }
                                }
                                PayoffInfo.SendNotifications();

                                // Rent-due lines use the same rule as payoff lines.
                                foreach (var payLine in item.ContractCalculatedFields.RentDueInfo)
                                {
                                    if (payLine.Value > 0 || !payLine.Display.Equals(""))
                                    {
                                        RentDueInfo.AddNoNotify(payLine);
                                    }
                                }
                                RentDueInfo.SendNotifications();
                            }
                            else
                            {
                                // Without calculated fields, the payoff total is hidden, and
                                // TotalPayoff, TotalContractDue and the line collections keep
                                // their earlier values.
                                ShowTotalPayoff = false;
                            }
                            // Only a non-empty note sets the label; an empty note leaves
                            // NotesLabel unchanged.
                            if (!item.Rnt_notes.Equals(""))
                            {
                                ShowNotes = true;
                                NotesLabel = "Note Exists";
                            }


                            // Inventory from each contract is appended and announced once per
                            // contract.
                            foreach (var invItem in item.Inventory)
                            {
                                Inventory.AddNoNotify(invItem);
                            }
                            Inventory.SendNotifications();
                        }
                    }
                    else
                    {
                        // The alert is awaited, so the view is popped only after the user
                        // dismisses it.
                        await ContentPage.DisplayAlert("No Contracts", "This customer do not have contracts available.", "OK");
                        Services.Navigation.PopView();
                    }
                });
            });
        }
        #endregion

    }
}
