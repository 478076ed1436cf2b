/*
 * Finds the receiving store and lists the open store-to-store transfers addressed to it. The store
 * is matched by description against LocationFrom, first in the receive service's saved locations
 * and otherwise in a fresh location list from the server. GetOpenTransfers records the matched
 * location on the receive service and then requests the transfers. Each server callback is moved
 * onto the main thread, where IsLoading is cleared and any alert is shown on ContentPage.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The open transfers sent to the user's store. The rows are the app's own Transfer model,
    /// which the receiving pages read back from the receive service.
    /// </summary>
    public class ReceiveStoreTransfersViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ReceiveStoreTransfersViewModel(IAppServices services) : base(services)
        {
            // The client location is used when it is set; otherwise the signed-on user's location
            // name is used, which is null when no user details are cached.
            LocationFrom = Utils.IsEmpty(Services.Cache.ClientLocation) ? Services.Cache.UserDetails?.LocationName : Services.Cache.ClientLocation;
        }
        #endregion

        #region [ Public Props ]
        private ObservableCollection<Models.Transfer> transfers = new ObservableCollection<Models.Transfer>();
        public ObservableCollection<Models.Transfer> Transfers
        {
            get => transfers;
            set => OnPropertyChanged(transfers = value);
        }

        private string locationFrom;
        /// <summary>
        /// Name of the receiving store: the signed-on user's.
        /// </summary>
        public string LocationFrom
        {
            get => locationFrom;
            set => OnPropertyChanged(locationFrom = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Lists the open transfers to the receiving store; the stores are loaded first when the
        /// store's key is not known yet.
        /// </summary>
        public void GetReceivedTranfers()
        {
            // Matching is an exact, case-sensitive comparison of Desc. When Locations is null, the
            // method goes straight to the server lookup.
            var location = Services.ReceiveStoreTransfer.Locations?.FirstOrDefault(o => o.Desc == LocationFrom);
            if (location != null)
            {
                GetOpenTransfers(location);
                return;
            }

            IsLoading = true;
            // The reply is handled on the main thread because it sets bound properties and may
            // show an alert.
            Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    var found = response?.Locations?.FirstOrDefault(o => o.Desc == LocationFrom);
                    // found is null for a null response, a null location list or no matching
                    // description. Nothing is cached in that case, so the next call asks the
                    // server again.
                    if (found == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "Your store location was not found.", "OK");
                        return;
                    }

                    // Saving the list on the receive service lets the next call resolve the store
                    // without a request.
                    Services.Cache.Locations = response.Locations;
                    Services.ReceiveStoreTransfer.Locations = response.Locations;
                    GetOpenTransfers(found);
                });
            });
        }

        void GetOpenTransfers(LocationInfo location)
        {
            // This is set before the request is sent, so it stays set even when the request fails.
            Services.ReceiveStoreTransfer.SelectedLocationFrom = location;
            var request = new AIMSiRestClient.RestRequestModels.OpenStoreToStoreTransfers
            {
                ToLocationId = location.Id,
                IsRequest = false
            };

            IsLoading = true;
            Services.MobileRestClient.OpenStoreToStoreTransfers(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // The list is emptied before the reply is checked, so a null response or a
                    // server error leaves no stale rows from an earlier load.
                    Transfers.Clear();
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

                    // A null Transfers list counts as no transfers. Only the reference number,
                    // date, sender and receiver are copied into each app-side row.
                    foreach (var transfer in response.Transfers ?? Enumerable.Empty<Transfer>())
                    {
                        Transfers.Add(new Models.Transfer
                        {
                            RefNumber = transfer.RefNumber,
                            DateTime = transfer.DateTime,
                            From = transfer.From,
                            To = transfer.To
                        });
                    }
                });
            });
        }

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
