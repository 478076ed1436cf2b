/*
 * Loads the stock-movement history for one item through the mobile REST client and exposes it as a
 * batch-updated list plus the item's detail record. The item key can arrive through the second
 * constructor, and LoadSearchInventory relies on InitlizeModel having created HistoryRecords
 * first.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class SearchHistoryInventoryViewModel : BaseViewModel
    {
        public RangeObservableCollection<HistroyRecordModel> HistoryRecords { get; set; }

        public string SearchString = "";
        public InventoryDetail InventoryDetail { get; set; }

        public SearchHistoryInventoryViewModel(IAppServices services) : base(services)
        {
		}

        public SearchHistoryInventoryViewModel(IAppServices services, object data) : base(services)
        {
			// Reads a Sku member from the navigation data at runtime through dynamic binding and
			// casts it to string.
			SearchString = (string)((dynamic)data).Sku;
		}

        public override void InitlizeModel()
        {
            base.InitlizeModel();
			HistoryRecords = new RangeObservableCollection<HistroyRecordModel>();
		}

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void LoadSearchInventory(string searchString = null)
        {
            IsLoading = true;
            SearchString = searchString;
            var request = new AIMSiRestClient.RestRequestModels.InventoryHistory()
            {
                Item = searchString
            };

            Services.MobileRestClient.InventoryHistory(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // Old records are cleared on every response, including a null one, so a failed
                    // call leaves an empty list.
                    HistoryRecords.Clear();
                    if (response != null && response.HistoryRecords != null)
                    {
						InventoryDetail = response.InventoryDetail.Create<InventoryDetail>();

						foreach (var record in response.HistoryRecords)
                        {
                            var r = record.Create<HistroyRecordModel>();
							foreach (var location in Services.Cache.Locations)
							{
								// Each record's Stloc code is matched against the cached
								// locations' ShortDesc; if several match, the last one's Desc
								// wins, and with no match Location keeps whatever Create set.
								if (location.ShortDesc.Equals(record.Stloc))
								{
									r.Location = location.Desc;
								}
							}

							// Records are added without per-item notifications and announced
							// together by SendNotifications after the loop.
							HistoryRecords.AddNoNotify(r);
							System.Console.WriteLine(record.ToJson());
                        }
						HistoryRecords.SendNotifications();
					}
                });
            });
        }
    }
}
