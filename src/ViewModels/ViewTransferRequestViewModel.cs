/*
 * Lists the open transfer requests sent from a chosen store and loads the lines of one picked
 * request. Construction shows the cached locations at once, picks the signed-on user's store by
 * name, then fetches the locations. That callback sets the store again when it has no id, then
 * calls GetTransferRequests, so the requests load only after the locations arrive. Every REST
 * callback runs on the UI thread. The picked request's lines go to the ViewTransferRequest service
 * as well as to the bound TransferLineItems.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Transfer = ZendaDex.Core.AIMSiRestClient.RestResponseModels.Transfer;
using TransferDetails = ZendaDex.Core.AIMSiRestClient.RestResponseModels.TransferDetails;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The open transfer requests on a store (the store asked to send the stock), and the lines
    /// of the one chosen, which the store-to-store transfer then takes up.
    /// </summary>
    public class ViewTransferRequestViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ViewTransferRequestViewModel(IAppServices services) : base(services)
        {
            Locations = Services.Cache.Locations;
            // When the cache is empty this runs before any locations exist, so it may yield a
            // LocationInfo holding only the name; GetLocations replaces it once the list arrives.
            SelectedLocationFrom = GetUserLocation();
            GetLocations();
        }
        #endregion

        #region [ Public Props ]
        private List<LocationInfo> locations;
        public List<LocationInfo> Locations
        {
            get => locations;
            set => OnPropertyChanged(locations = value);
        }

        private LocationInfo selectedLocationFrom;
        /// <summary>
        /// The store whose requests are listed; the user's own at first.
        /// </summary>
        public LocationInfo SelectedLocationFrom
        {
            get => selectedLocationFrom;
            set => OnPropertyChanged(selectedLocationFrom = value);
        }

        /// <summary>
        /// Never reassigned: GetTransferRequests clears and refills it in place, so the view stays
        /// bound to the same collection.
        /// </summary>
        public ObservableCollection<Transfer> TransferRequests { get; } = new ObservableCollection<Transfer>();

        private Transfer selectedTransfer;
        public Transfer SelectedTransfer
        {
            get => selectedTransfer;
            set => OnPropertyChanged(selectedTransfer = value);
        }

        /// <summary>
        /// Starts as an empty object rather than null, and GetTransferRequests resets it to a new
        /// empty one on each reload.
        /// </summary>
        private TransferDetails transferDetails = new TransferDetails();
        public TransferDetails TransferDetails
        {
            get => transferDetails;
            set => OnPropertyChanged(transferDetails = value);
        }

        private List<TransferLineItem> transferLineItems = new List<TransferLineItem>();
        public List<TransferLineItem> TransferLineItems
        {
            get => transferLineItems;
            set => OnPropertyChanged(transferLineItems = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Loads the stores, then the requests on the chosen one.
        /// </summary>
        public void GetLocations()
        {
            IsLoading = true;
            Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Locations == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                        return;
                    }

                    Services.Cache.Locations = response.Locations;
                    Locations = response.Locations;
                    // Only a missing store or one with an Id of 0 is replaced, so a store already
                    // chosen with an id keeps that choice across a reload.
                    if (SelectedLocationFrom == null || SelectedLocationFrom.Id == 0)
                    {
                        SelectedLocationFrom = GetUserLocation();
                    }
                    // Reached only on the success path; a failed location load leaves the request
                    // list as it was.
                    GetTransferRequests();
                });
            });
        }

        /// <summary>
        /// The signed-on user's store, by its name; only the name when the stores are not loaded.
        /// </summary>
        public LocationInfo GetUserLocation()
        {
            var name = Utils.IsEmpty(Services.Cache.ClientLocation) ? Services.Cache.UserDetails?.LocationName : Services.Cache.ClientLocation;
            // Matches Desc exactly. With no match, or no locations yet, the new LocationInfo
            // carries only the name and no Id set, which the Id == 0 checks in GetLocations and
            // GetTransferRequests treat as not chosen.
            return Locations?.FirstOrDefault(o => o.Desc == name) ?? new LocationInfo { Desc = name };
        }

        /// <summary>
        /// Lists the open requests on SelectedLocationFrom; the lines shown and the choice are
        /// cleared.
        /// </summary>
        public void GetTransferRequests()
        {
            // The old choice and its lines are cleared first, even when the method then returns
            // early, so no lines from the previous store stay on screen.
            SelectedTransfer = null;
            TransferDetails = new TransferDetails();
            TransferLineItems = new List<TransferLineItem>();
            // A store known only by name cannot be queried, so no call is made and
            // TransferRequests keeps whatever it held.
            if (SelectedLocationFrom == null || SelectedLocationFrom.Id == 0)
            {
                return;
            }

            // Filters on the sending store, with IsRequest true.
            var request = new AIMSiRestClient.RestRequestModels.OpenStoreToStoreTransfers
            {
                FromLocationId = SelectedLocationFrom.Id,
                IsRequest = true
            };

            IsLoading = true;
            Services.MobileRestClient.OpenStoreToStoreTransfers(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Cleared before the reply is checked, so a failed call leaves the list empty
                    // rather than showing the previous store's requests.
                    TransferRequests.Clear();
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                        return;
                    }
                    if (!Utils.IsEmpty(response.Status?.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    // A reply with no Transfers and no error text is treated as an empty list.
                    foreach (var transfer in response.Transfers ?? Enumerable.Empty<Transfer>())
                    {
                        TransferRequests.Add(transfer);
                    }
                });
            });
        }

        /// <summary>
        /// Loads the lines of the chosen request; they are also handed to the View Transfer
        /// Request service, where the transfer that fulfils the request reads them.
        /// </summary>
        public void GetTransferDetails(Transfer transfer)
        {
            // A null transfer makes no call and leaves the service's lines untouched.
            if (transfer == null)
            {
                return;
            }

            // Lines of an earlier choice are not handed on while this one's are loading.
            Services.ViewTransferRequest.SelectedTransferLineItems = null;
            IsLoading = true;
            var request = new AIMSiRestClient.RestRequestModels.TransferDetails { RefNumber = transfer.RefNumber };
            Services.MobileRestClient.TransferDetails(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Missing LineItems covers both no reply and an error reply. The page keeps
                    // its current details, and the service keeps the null set above.
                    if (response?.LineItems == null)
                    {
                        var message = Utils.IsEmpty(response?.Status?.ErrorMessage) ? "No transfers details." : response.Status.ErrorMessage;
                        await ContentPage.DisplayAlert("Invalid Transfer", message, "OK");
                        return;
                    }

                    TransferDetails = response;
                    TransferLineItems = response.LineItems;
                    // Handed on only once the lines are in, so the service holds null while a call
                    // is pending or after one fails.
                    Services.ViewTransferRequest.SelectedTransferLineItems = response.LineItems;
                });
            });
        }

        /// <summary>
        /// Adds nothing to the base class's behaviour.
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion
    }
}
