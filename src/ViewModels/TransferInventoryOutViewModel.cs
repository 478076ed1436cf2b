/*
 * Loads the store locations and the transfer reasons for the first page of a transfer out. Each
 * list goes to its own bound property and to the transfer-out service. Each loader starts a REST
 * call, and its callback runs on the UI thread through Device.BeginInvokeOnMainThread before it
 * touches bound properties or shows an alert. A reply without its list shows an alert and leaves
 * the lists loaded earlier in place. Locations are also written to the shared cache, which the
 * other transfer pages read before their own call returns.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// First page of a transfer of stock out of the store: the location, the reason and the
    /// vendor. The lists come from the server and are kept on the transfer-out service, which
    /// looks the picked names up in them.
    /// </summary>
    public class TransferInventoryOutViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TransferInventoryOutViewModel(IAppServices services) : base(services)
        {
            // A new transfer out starts with no items.
            Services.TransferInventoryOut.InventoryRecords.Clear();
            // The last scan is reset as well, so the scan from a previous transfer is not shown as
            // the latest one on the new transfer.
            Services.TransferInventoryOut.LastScannedItem = null;
        }
        #endregion

        #region [ Public Props ]
        private List<LocationInfo> locations;
        public List<LocationInfo> Locations
        {
            get => locations;
            // The assignment runs inside the argument, so the field already holds the new list
            // when OnPropertyChanged raises the change.
            set => OnPropertyChanged(locations = value);
        }

        private List<TransferReason> transferReasons;
        public List<TransferReason> TransferReasons
        {
            get => transferReasons;
            set => OnPropertyChanged(transferReasons = value);
        }

        private string vendorName;
        /// <summary>
        /// Caption of the vendor button.
        /// </summary>
        public string VendorName
        {
            get => vendorName;
            set => OnPropertyChanged(vendorName = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// IsLoading is set before the call and cleared in the callback on both paths, whether or
        /// not the reply carries locations.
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

                    // Written to three places: the shared cache, the transfer-out service and the
                    // bound Locations.
                    Services.Cache.Locations = response.Locations;
                    Services.TransferInventoryOut.Locations = response.Locations;
                    Locations = response.Locations;
                });
            });
        }

        /// <summary>
        /// Unlike GetLocations, this sets no IsLoading and caches nothing; only the service and
        /// TransferReasons receive the reasons.
        /// </summary>
        public void GetTransferReasons()
        {
            Services.MobileRestClient.TransferReasons(new AIMSiRestClient.RestRequestModels.TransferReasons(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response?.Reasons == null)
                    {
                        // The server's own error text is preferred; with none, or with no reply at
                        // all, the generic text is shown. Example: Reasons null and
                        // Status.ErrorMessage empty gives "API response is null."
                        var message = Utils.IsEmpty(response?.Status?.ErrorMessage) ? "API response is null." : response.Status.ErrorMessage;
                        await ContentPage.DisplayAlert("Alert", message, "OK");
                        return;
                    }

                    Services.TransferInventoryOut.Reasons = response.Reasons;
                    TransferReasons = response.Reasons;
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
