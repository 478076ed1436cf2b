/*
 * Lets the user choose which accessories belong to the current contract in contract fulfillment.
 * On construction it starts two asynchronous server requests. One resolves CurrentLoc from the
 * cached client location. The other loads the accessory catalogue and marks each entry selected
 * when the contract already holds an accessory with the same description. The user toggles entries
 * by tapping (UpdateList) or by scanning or typing a SKU (GetScannedItem), and selected entries
 * are kept at the top. AddAccessory writes the selection back to the shared ContractFulfillment
 * state, recording added and removed accessories against the original list, then pops the view.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class AddAccessoriesViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list shown to the user; GetAccessories replaces it as a whole and UpdateList
        /// reorders it in place.
        /// </summary>
        private ObservableCollection<C2BAccessoryGeneric> accessories;
        public ObservableCollection<C2BAccessoryGeneric> Accessories
        {
            get { return accessories; }
            // The assignment runs first, so the notification carries the new value.
            set { OnPropertyChanged(accessories = value, "Accessories"); }
        }

        /// <summary>
        /// Collects one C2BAccessory per selected entry in AddAccessory and then becomes the
        /// contract's accessory list itself, so later additions to the contract land in this
        /// collection too.
        /// </summary>
        public RangeObservableCollection<C2BAccessory> UpdatedAccessories { get; set; }

        /// <summary>
        /// Null until the GetLocation response arrives, and stays null if no location's Desc
        /// matches the cached client location.
        /// </summary>
        public LocationInfo CurrentLoc { get; set; }

        private string _searchStr = "";
        public string SearchStr
        {
            get { return _searchStr; }
            set { OnPropertyChanged(_searchStr = value, "SearchStr"); }
        }

        /// <summary>
        /// Both constructors do the same work; the requests they start complete later on the main
        /// thread, so Accessories is empty and CurrentLoc null right after construction.
        /// </summary>
        public AddAccessoriesViewModel()
        {
            this.Accessories = new ObservableCollection<C2BAccessoryGeneric>();
            UpdatedAccessories = new RangeObservableCollection<C2BAccessory>();

            GetLocation();
            GetAccessories();
        }

        public AddAccessoriesViewModel(IAppServices services) : base(services)
        {
            this.Accessories = new ObservableCollection<C2BAccessoryGeneric>();
            UpdatedAccessories = new RangeObservableCollection<C2BAccessory>();

            GetLocation();
            GetAccessories();
        }

        public void GetAccessories()
        {
            // Cleared in the callback on every response, including null or empty ones.
            this.IsLoading = true;
            // Asks only for accessories, not delivery or maintenance options.
            var request = new AIMSiRestClient.RestRequestModels.C2BAccessoryListing()
            {
                IncludeAccessories = true,
                IncludeDeliveryOptions = false,
                IncludeMaintenanceOptions = false
            };

            this.Services.MobileRestClient.C2BAccessoryListing(request, ((queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsLoading = false;

                    // Handle the results
                    if (response == null || response.Accessories == null || response.Accessories.Count <= 0) return;
                    // An empty or null response returns above and leaves the previous list in
                    // place. Selected items are inserted at the front and the others appended, so
                    // for a response [X, Y, Z] where X and Z are on the contract the result is [Z,
                    // X, Y], with selected items in reverse response order.
                    ObservableCollection<C2BAccessoryGeneric> selected = new ObservableCollection<C2BAccessoryGeneric>();
                    foreach (C2BAccessoryGeneric item in response.Accessories)
                    {
                        // A catalogue entry counts as already chosen when any contract accessory
                        // has the same description; Ids are not compared.
                        if(this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Description == item.AccessoryDesc).Any()){
                            item.ImageSource = "checked.png";
                            item.IsSelected = true;
                        } else {
                            item.ImageSource = "unchecked.png";
                            item.IsSelected = false;
                        }

                        // Delivery state comes from the first contract accessory with that
                        // description; entries without a match keep the IsDelivered value from the
                        // response.
                        var acc = this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Description == item.AccessoryDesc).FirstOrDefault();
                        if (acc != null)
                            item.IsDelivered = acc.Delivered;

                        if (item.IsSelected)
                            selected.Insert(0,item);
                        else
                            selected.Insert(selected.Count,item);
                    }

                    // Replacing the whole collection raises a single Accessories change rather
                    // than one per item.
                    Accessories = selected;
                });
            }));
        }

        /// <summary>
        /// Reads IsSelected from every entry, so it must run after the user has finished toggling.
        /// </summary>
        public void AddAccessory(){

            foreach(var item in this.Accessories)
            {
                if (item.IsSelected)
                {
                    C2BAccessory acc = new C2BAccessory();
                    acc.Description = item.AccessoryDesc;
                    acc.Id = item.Id;
                    acc.Price = item.Price;
                    acc.Type = item.Type;
                    // A null or empty SKU is stored as an empty string.
                    acc.Sku = String.IsNullOrEmpty(item.Sku) ? "" : item.Sku;
                    acc.Delivered = item.IsDelivered;
                    UpdatedAccessories.Add(acc);
                    // Set only when at least one entry is selected; with nothing selected the flag
                    // keeps its previous value.
                    this.Services.ContractFulfillment.AccessoriesUpdated = true;

                    // Compared by description against the contract's accessories as they were
                    // originally.
                    if (!this.Services.ContractFulfillment.OrigAccessories.Where(o => o.Description == item.AccessoryDesc).Any())
                    {
                        // new accessory item added, this is to be filled if contact fulfillment is cancelled.
                        AIMSiRestClient.RestRequestModels.Accessory newItem = new AIMSiRestClient.RestRequestModels.Accessory();
                        newItem.Desc = item.AccessoryDesc;
                        // A missing CatNum becomes 0.
                        newItem.CatNum = item.CatNum == null ? 0 : (int)item.CatNum;
                        newItem.Price = item.Price;
                        newItem.Report = false;
                        newItem.Sku = String.IsNullOrEmpty(item.Sku) ? "" : item.Sku;
                        newItem.Type = item.Type;
                        this.Services.ContractFulfillment.NewAccessories.Add(newItem);
                    }
                }
                else
                {
                    // An original accessory that is now unticked is queued for deletion by Id,
                    // unless an entry with the same description was already added to
                    // UpdatedAccessories earlier in this loop.
                    var origRec = this.Services.ContractFulfillment.OrigAccessories.Where(o => o.Description == item.AccessoryDesc).FirstOrDefault();
                    if(origRec != null && !UpdatedAccessories.Where(o => o.Description == origRec.Description).Any())
                    {
                        // user remove existing accessory item, this is to be filled if contract fulfillment is cancelled.
                        this.Services.ContractFulfillment.DeletedAccessories.Add(origRec.Id);
                    }
                }
            }

            // add retired items to UpdatedAccessories (C2BAccessory object)
            var retireItems = this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "M").ToList();

            // Finalize the list of Accessories
            this.Services.ContractFulfillment.CurrentContract.Accessories = UpdatedAccessories;

            // retireItems was captured before the contract list was replaced; without that
            // snapshot the type "M" accessories would be lost. They are appended after the
            // selected ones.
            if (retireItems.Any())
            {
                foreach(var item in retireItems)
                {
                    // CurrentContract.Accessories is now the UpdatedAccessories object, so this
                    // adds to that collection.
                    this.Services.ContractFulfillment.CurrentContract.Accessories.Add(item);
                }
            }

                // Pop the current view now
            this.Services.Navigation.Pop();
        }

        /// <summary>
        /// Moves the entry with the same Id to the top if selected or to the bottom if not,
        /// matching the order GetAccessories builds.
        /// </summary>
        public void UpdateList(C2BAccessoryGeneric accessory)
        {
            var acc = accessory;
            foreach (var item in Accessories)
            {
                if (item.Id.Equals(accessory.Id))
                {
                    // Removes the passed object itself, so it must be the instance held in
                    // Accessories, as it is when GetScannedItem calls this.
                    Accessories.Remove(accessory);

                    if (acc.IsSelected)
                        Accessories.Insert(0, acc);
                    else
                        Accessories.Insert(Accessories.Count, acc);

                    // Leaving the loop right after modifying the collection is required;
                    // continuing the foreach would throw because the collection changed during
                    // enumeration.
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles the entry whose SKU equals SearchStr. If none matches locally, it asks the
        /// server's inventory lookup to resolve SearchStr and retries the local match with the SKU
        /// the server returns.
        /// </summary>
        public async void GetScannedItem()
        {
            var item = Accessories.Where(o => o.Sku == SearchStr).FirstOrDefault();

            if (item != null)
            {
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                    item.ImageSource = "unchecked.png";
                    UpdateList(item);
                }
                else
                {
                    item.IsSelected = true;
                    item.ImageSource = "checked.png";
                    UpdateList(item);
                }
                // Cleared so the next scan starts from an empty field.
                SearchStr = "";
            }
            else
            {
                this.IsLoading = true;
                
                // CurrentLoc is filled asynchronously by GetLocation, so a scan before that
                // response arrives finds it still null; the lookup then names no location and the
                // server takes the user's own store.
                var request = new AIMSiRestClient.RestRequestModels.InventoryLookup()
                {
                    Item = SearchStr,
                    LocationCode = CurrentLoc?.ShortDesc
                };

                await this.Services.MobileRestClient.InventoryLookup(request, ((queue, response) =>
                {
                    this.IsLoading = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A status carrying an error message ends the lookup with an alert and a
                        // cleared search.
                        if (response.Status != null)
                        {
                            if (!Utils.IsEmpty(response.Status.ErrorMessage))
                            {
                                this.IsLoading = false;
                                SearchStr = "";
                                await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
                                return;
                            }
                        }

                        if(response.Results.Count == 0)
                        {
                            this.IsLoading = false;
                            SearchStr = "";
                            await ContentPage.DisplayAlert("Alert!", "No matching item found.", "Ok");
                            return;
                        }

                        if (response.Results.Any())
                        {
                            this.IsLoading = false;
                            var found_item = response.Results.FirstOrDefault();

                            // SearchStr is overwritten with the first result's SKU, so the entered
                            // text, which may not be a SKU, is replaced by one the local list can
                            // match.
                            SearchStr = found_item.Sku;
                            var scan_item = Accessories.Where(o => o.Sku == SearchStr).FirstOrDefault();

                            // When the server's item is not among the listed accessories,
                            // SearchStr keeps the found SKU after the alert.
                            if (scan_item == null)
                            {
                                await ContentPage.DisplayAlert("Alert!", "No matching item found.", "Ok");
                            }
                            else
                            {
                                if (scan_item.IsSelected)
                                {
                                    scan_item.IsSelected = false;
                                    scan_item.ImageSource = "unchecked.png";
                                    UpdateList(scan_item);
                                }
                                else
                                {
                                    scan_item.IsSelected = true;
                                    scan_item.ImageSource = "checked.png";
                                    UpdateList(scan_item);
                                }
                                SearchStr = "";
                            }
                        }
                    });
                }

                ));
            }
            
        }

        /// <summary>
        /// Resolves CurrentLoc by matching each location's Desc to the cached ClientLocation; a
        /// null response or location list leaves it null. It goes through IOC.Services rather than
        /// this.Services.
        /// </summary>
        public void GetLocation()
        {
            IOC.Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), ((queueLocations, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CurrentLoc = response?.Locations?.Where(o => o.Desc == IOC.Services.Cache.ClientLocation).FirstOrDefault();
                });
            }));
        }
    }
}
