/*
 * Searches vendors on the server for typed text and shows them in one collection kept for the
 * page's lifetime. Each reply, on the main thread, clears and refills that collection, hands a
 * copy to the transfer-out service and then calls the caller's OnFinish. The Cancel toolbar item
 * gets its closing command as soon as the page sets it.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Vendor search for a transfer out: the vendors found for the typed text, one VendorCell
    /// each. The list is one collection for the page's lifetime, refilled by each search.
    /// </summary>
    public class SearchVendorViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public SearchVendorViewModel(IAppServices services) : base(services)
        {
            // Factory the view reads to build each vendor row as a VendorCell.
            ItemFunc = () => new VendorCell();
        }
        #endregion

        #region [ Public Props ]
        public ObservableCollection<VendorInfo> Vendors { get; } = new ObservableCollection<VendorInfo>();

        public Func<object> ItemFunc;

        private ToolbarItem _toolSettings;
        /// <summary>
        /// The page's Cancel item: it closes the search without a vendor.
        /// </summary>
        public ToolbarItem toolSettings
        {
            get => _toolSettings;
            set
            {
                _toolSettings = value;
                if (value != null)
                {
                    // The command is attached only when a toolbar item is handed over; setting
                    // null stores null and attaches nothing.
                    value.Command = new Command(() => Services.Navigation.Pop());
                }
            }
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Searches the vendors from startOffset, a page of 50; OnFinish runs with the reply.
        /// </summary>
        public void LoadSearchVendor(string searchString, int startOffset = 0, EventHandler OnFinish = null)
        {
            IsLoading = true;
            // Asks for 50 records from startOffset; for example, an offset of 50 asks for the
            // second page.
            var request = new AIMSiRestClient.RestRequestModels.SearchVendors
            {
                SearchStr = searchString,
                StartOffset = startOffset,
                RecordCount = 50
            };

            Services.MobileRestClient.SearchVendors(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Cleared before the outcome is checked, so a null reply, an error or no match
                    // all leave the list empty.
                    Vendors.Clear();
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                    }
                    else if (!Utils.IsEmpty(response.Status?.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "OK");
                    }
                    else if (response.Vendors == null || response.Vendors.Count == 0)
                    {
                        await ContentPage.DisplayAlert("Alert", "No vendors found.", "OK");
                    }
                    else
                    {
                        foreach (var vendor in response.Vendors)
                        {
                            Vendors.Add(vendor);
                        }
                    }

                    // Runs for every outcome, so the service gets an empty list after a failed
                    // search; the new List is a separate copy, so later searches do not change it.
                    Services.TransferInventoryOut.Vendors = new System.Collections.Generic.List<VendorInfo>(Vendors);
                    // The reply is passed as sender, and it is null when the server gave none.
                    OnFinish?.Invoke(response, EventArgs.Empty);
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
