/*
 * Shows one service ticket: the data constructor takes the ticket from a dynamic argument, copies
 * its deposits and services into observable collections for binding, and sets the notes and
 * deposit visibility flags. AddServiceParts then fills the parts list for whichever service is
 * passed in. Each setter assigns its field inside the OnPropertyChanged argument, so the field
 * already holds the new value when the notification is raised.
 */
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class CustomerServiceTicketDetailsViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        private TicketInfo _TicketInfo;
        public TicketInfo TicketInfo { get { return _TicketInfo; } set { OnPropertyChanged(_TicketInfo = value, "TicketInfo"); } }

        private ObservableCollection<ServiceInfo> _TicketServices;
        public ObservableCollection<ServiceInfo> TicketServices { get { return _TicketServices; } set { OnPropertyChanged(_TicketServices = value, "TicketServices"); } }

        private ObservableCollection<PartInfo> _ServiceParts;
        public ObservableCollection<PartInfo> ServiceParts { get { return _ServiceParts; } set { OnPropertyChanged(_ServiceParts = value, "ServiceParts"); } }

        private ObservableCollection<DepositInfo> _TicketDeposits;
        public ObservableCollection<DepositInfo> TicketDeposits { get { return _TicketDeposits; } set { OnPropertyChanged(_TicketDeposits = value, "TicketDeposits"); } }

        /// <summary>
        /// The data constructor sets exactly one of ShowNoDeposit and ShowDeposit to true.
        /// </summary>
        private bool _ShowNoDeposit;
        public bool ShowNoDeposit { get { return _ShowNoDeposit; } set { OnPropertyChanged(_ShowNoDeposit = value, "ShowNoDeposit"); } }

        private bool _ShowDeposit;
        public bool ShowDeposit { get { return _ShowDeposit; } set { OnPropertyChanged(_ShowDeposit = value, "ShowDeposit"); } }

        private bool _ShowNotes;
        public bool ShowNotes { get { return _ShowNotes; } set { OnPropertyChanged(_ShowNotes = value, "ShowNotes"); } }

        /// <summary>
        /// Leaves the ticket and every collection unset; only the data constructor creates them.
        /// </summary>
        public CustomerServiceTicketDetailsViewModel(IAppServices services) : base(services) { }
        public CustomerServiceTicketDetailsViewModel(IAppServices services, dynamic data) : base(services)
        {
            TicketInfo = new TicketInfo();
            TicketServices = new ObservableCollection<ServiceInfo>();
            TicketDeposits = new ObservableCollection<DepositInfo>();
            ServiceParts = new ObservableCollection<PartInfo>();
            // Replaces the empty TicketInfo created above; data is dynamic, so SelectedTicket and
            // its members are resolved at runtime.
            TicketInfo = data.SelectedTicket;
            if (!data.SelectedTicket.Notes.Equals(""))
            {
                ShowNotes = true;
            }
            if (data.SelectedTicket.Deposits.Count > 0)
            {
                ShowDeposit = true;
                // TicketInfo is the same object as data.SelectedTicket, whose deposit count was
                // just tested.
                foreach(DepositInfo deposit in TicketInfo.Deposits)
                {
                    TicketDeposits.Add(deposit);
                }
            }
            else
            {
                ShowNoDeposit = true;
            }
            foreach (ServiceInfo service in TicketInfo.Services)
            {
                TicketServices.Add(service);
            }
        }

        public void AddServiceParts(ServiceInfo selectedService)
        {
            // Clearing first makes a new selection replace the shown parts rather than append to
            // them; a service without parts leaves the list empty.
            ServiceParts.Clear();
            foreach (PartInfo part in selectedService.Parts)
            {
                {
                    ServiceParts.Add(part);
                }
            }
        }
    }
}
