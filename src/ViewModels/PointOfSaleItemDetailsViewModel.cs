/*
 * Backs an edit screen for one line of a point-of-sale list. It snapshots the line's price,
 * quantity and discount and the sale's totals, lets the user change quantity, unit price or
 * discount locally, and asks the REST client for fresh totals for the whole list. The constructors
 * read the selected line and item collection from Services.PointOfSale, and edits park pending
 * values in the line's NewQty, NewDiscount and NewPriceOverride. Save and Delete both end in
 * UpdateTotalCalculations, which sends every line, copies the server's per-line prices back and
 * pops the page on success. On failure the Orig* snapshots and the remembered deleted line put the
 * screen back as it was.
 */
#region Using Namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using Utils = ZendaDex.Core.Classes.Utils;
using GetPOSTotals = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPOSTotals;

#endregion

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Every server call here rebuilds its request from all of POSItems, not just the edited line,
    /// so the whole sale is repriced each time.
    /// </summary>
    public class PointOfSaleItemDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// The line being edited, taken from Services.PointOfSale.SelectedItem; its New* fields
        /// carry pending edits until a successful UpdateTotalCalculations commits them.
        /// </summary>
        POSItem selectedItem;
        public POSItem SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no change notification, so a bound view
        /// will not refresh from it.
        /// </summary>
        POSItem origSelectedItem;
        public POSItem OrigSelectedItem
        {
            get => origSelectedItem;
            set
            {
                origSelectedItem = value;
            }
        }

        private string _discountBtnLbl;

        public string DiscountBtnLbl
        {
            get => _discountBtnLbl;
            set => OnPropertyChanged(_discountBtnLbl = value);
        }

        private bool _recalculate;

        public bool Recalculate
        {
            get => _recalculate;
            set => OnPropertyChanged(_recalculate = value);
        }

        private int _locationId;

        public int LocationId
        {
            get => _locationId;
            set => OnPropertyChanged(_locationId = value);
        }

        /// <summary>
        /// A working line total: the line's Price at construction, (PriceEach - discount) *
        /// quantity after a quantity change, and extended price minus the computed amount after a
        /// percentage discount.
        /// </summary>
        private float _tempTotalPrice;

        public float TempTotalPrice
        {
            get => _tempTotalPrice;
            set => OnPropertyChanged(_tempTotalPrice = value);
        }

        private float _itemPercentageDisc;

        public float ItemPercentageDisc
        {
            get => _itemPercentageDisc;
            set => OnPropertyChanged(_itemPercentageDisc = value);
        }

        private float _itemDollarDisc;

        public float ItemDollarDisc
        {
            get => _itemDollarDisc;
            set => OnPropertyChanged(_itemDollarDisc = value);
        }

        private int _itemQuantity;

        public int ItemQuantity
        {
            get => _itemQuantity;
            set => OnPropertyChanged(_itemQuantity = value);
        }

        /// <summary>
        /// Sale totals as they stood when the screen opened, read from Services.PointOfSale in the
        /// constructors.
        /// </summary>
        private float _origTotal;
        public float OrigTotal
        {
            get => _origTotal;
            set => OnPropertyChanged(_origTotal = value);
        }

        private float _origTaxTotal;
        public float OrigTaxTotal
        {
            get => _origTaxTotal;
            set => OnPropertyChanged(_origTaxTotal = value);
        }

        private float _origSubTotal;
        public float OrigSubTotal
        {
            get => _origSubTotal;
            set => OnPropertyChanged(_origSubTotal = value);
        }

        /// <summary>
        /// The OrigItem* values are what every failure branch of UpdateQuantity and
        /// UpdateTotalCalculations writes back into the screen and the line.
        /// </summary>
        private float _origItemDiscount;
        public float OrigItemDiscount
        {
            get => _origItemDiscount;
            set => OnPropertyChanged(_origItemDiscount = value);
        }

        private float _origItemTotal;
        public float OrigItemTotal
        {
            get => _origItemTotal;
            set => OnPropertyChanged(_origItemTotal = value);
        }

        /// <summary>
        /// Failure branches rebuild the line's PriceEach as this divided by ItemQuantity; for 3
        /// units at 4.00 that is 12.00 / 3 = 4.00. Float division by a zero quantity yields
        /// infinity or NaN rather than an exception.
        /// </summary>
        private float _origItemExtendedPrice;
        public float OrigItemExtendedPrice
        {
            get => _origItemExtendedPrice;
            set => OnPropertyChanged(_origItemExtendedPrice = value);
        }

        private float _origItemPrice;
        public float OrigItemPrice
        {
            get => _origItemPrice;
            set => OnPropertyChanged(_origItemPrice = value);
        }

        /// <summary>
        /// A dollar amount for the line; ItemTotal is kept as ItemExtendedPrice minus this value.
        /// </summary>
        private float _itemDiscount;
        public float ItemDiscount
        {
            get => _itemDiscount;
            set => OnPropertyChanged(_itemDiscount = value);
        }

        private float _itemTotal;
        public float ItemTotal
        {
            get => _itemTotal;
            set => OnPropertyChanged(_itemTotal = value);
        }

        private float _itemExtendedPrice;
        public float ItemExtendedPrice
        {
            get => _itemExtendedPrice;
            set => OnPropertyChanged(_itemExtendedPrice = value);
        }

        private float _itemPrice;
        public float ItemPrice
        {
            get => _itemPrice;
            set => OnPropertyChanged(_itemPrice = value);
        }

        /// <summary>
        /// Starts true; both snapshot constructors set it false when the line carries a Serial.
        /// </summary>
        private bool _isNotSerial = true;

        public bool IsNotSerial
        {
            get => _isNotSerial;
            set => OnPropertyChanged(_isNotSerial = value);
        }


        public float prevItemDollarDisc;
        public float prevItemPercentageDisc;

        /// <summary>
        /// The line's Price at open, put back into SelectedItem.Price when a request fails.
        /// </summary>
        private float _origItemLinePrice;
        /// <summary>
        /// Delete records the removed line and its former position here so a failed totals request
        /// can reinsert it at the same index; the field is cleared after reinsertion so a second
        /// failure does not insert it twice.
        /// </summary>
        private POSItem _deletedItem;
        private int _deletedIndex;

        private ObservableCollection<ItemWithPrice> itemsWithPrice;
        public ObservableCollection<ItemWithPrice> ItemsWithPrice
        {
            get => itemsWithPrice;
            set => OnPropertyChanged(itemsWithPrice = value);
        }

        private ObservableCollection<POSItem> posItems;
        public ObservableCollection<POSItem> POSItems
        {
            get => posItems;
            set => OnPropertyChanged(posItems = value);
        }

        private ObservableCollection<InventoryLookupModel> inventoryRecords;
        public ObservableCollection<InventoryLookupModel> InventoryRecords
        {
            get => inventoryRecords;
            set => OnPropertyChanged(inventoryRecords = value);
        }
        /// <summary>
        /// The request's item list: cleared and refilled from POSItems before each GetPOSTotals
        /// call and passed as its Items.
        /// </summary>
        private List<ScanItemWithDiscount> itemsWithDiscount;
        public List<ScanItemWithDiscount> ItemsWithDiscount
        {
            get => itemsWithDiscount;
            set => OnPropertyChanged(itemsWithDiscount = value);
        }

        /// <summary>
        /// Chooses how UpdateDiscount reads its input: as a percentage of the extended price when
        /// true, as a dollar amount when false.
        /// </summary>
        bool isPercentageDiscount;
        public bool IsPercentageDiscount
        {
            get => isPercentageDiscount;
            set => OnPropertyChanged(isPercentageDiscount = value);
        }
        public bool IsSaved { get; set; }
        /// <summary>
        /// The last raw discount text; every failure branch resets it to "0".
        /// </summary>
        public string DiscountInput = "0";
        /// <summary>
        /// Takes the snapshot from the shared sale. For PriceEach 5.00, ScanQuantity 3 and Discount
        /// 2.50, ItemExtendedPrice is 15.00 and ItemTotal 12.50. NewDiscount and NewQty are seeded
        /// with the current values, and NewPriceOverride starts null so no price change is pending.
        /// </summary>
        public PointOfSaleItemDetailsViewModel(IAppServices services) : base(services)
        {
            SelectedItem = Services.PointOfSale.SelectedItem;
            ItemsWithDiscount = new List<ScanItemWithDiscount>();
            POSItems = Services.PointOfSale.POSItems;
            TempTotalPrice = SelectedItem.Price;
            ItemPrice = SelectedItem.PriceEach;
            ItemQuantity = SelectedItem.ScanQuantity;
            ItemExtendedPrice = SelectedItem.PriceEach * ItemQuantity;
            ItemDiscount = SelectedItem.Discount.HasValue ? (float)SelectedItem.Discount.Value : 0;
            ItemTotal = ItemExtendedPrice - ItemDiscount;
            IsPercentageDiscount = false;
            DiscountBtnLbl = "Dollar Discount";
            OrigItemPrice = SelectedItem.PriceEach;
            _origItemLinePrice = SelectedItem.Price;
            OrigItemDiscount = SelectedItem.Discount.HasValue ? (float)SelectedItem.Discount.Value : 0;
            OrigItemExtendedPrice = SelectedItem.PriceEach * ItemQuantity;
            // Built from the line's Price rather than the extended price, so it equals ItemTotal
            // only when Price equals PriceEach times quantity.
            OrigItemTotal = SelectedItem.Price - ItemDiscount;
            OrigTotal = Services.PointOfSale.Total;
            OrigSubTotal = Services.PointOfSale.SubTotal;
            OrigTaxTotal = Services.PointOfSale.TaxTotal;
            SelectedItem.NewDiscount = ItemDiscount;
            SelectedItem.NewQty = ItemQuantity;
            SelectedItem.NewPriceOverride = null;
            IsSaved = false;
            // A line with a Serial gets IsNotSerial false, which bound controls can use to treat
            // serialized lines differently.
            if (SelectedItem?.Serial == null)
            {
                IsNotSerial = true;
            }
            else
            {
                IsNotSerial = false;
            }
        }
        public PointOfSaleItemDetailsViewModel(IAppServices services, InventoryLookupModel details) : base(services)
        {
        }

        /// <summary>
        /// Takes the same snapshot through the base class's Services, but seeds NewDiscount from
        /// the stored Discount and NewPriceOverride with the current unit price instead of null.
        /// </summary>
        public PointOfSaleItemDetailsViewModel()
        {
            selectedItem = Services.PointOfSale.SelectedItem;
            SelectedItem = Services.PointOfSale.SelectedItem;
            ItemsWithDiscount = new List<ScanItemWithDiscount>();
            POSItems = Services.PointOfSale.POSItems;
            TempTotalPrice = SelectedItem.Price;
            ItemPrice = SelectedItem.PriceEach;
            ItemQuantity = SelectedItem.ScanQuantity;
            ItemExtendedPrice = SelectedItem.PriceEach * ItemQuantity;
            ItemDiscount = SelectedItem.Discount.HasValue ? (float)SelectedItem.Discount.Value : 0;
            ItemTotal = ItemExtendedPrice - ItemDiscount;
            DiscountBtnLbl = "Dollar Discount";
            IsPercentageDiscount = false;
            OrigItemPrice = SelectedItem.PriceEach;
            _origItemLinePrice = SelectedItem.Price;
            OrigItemDiscount = SelectedItem.Discount.HasValue ? (float)SelectedItem.Discount.Value : 0;
            OrigItemExtendedPrice = SelectedItem.PriceEach * ItemQuantity;
            OrigItemTotal = SelectedItem.Price - ItemDiscount;
            OrigTotal = Services.PointOfSale.Total;
            OrigSubTotal = Services.PointOfSale.SubTotal;
            OrigTaxTotal = Services.PointOfSale.TaxTotal;
            SelectedItem.NewDiscount = SelectedItem.Discount;
            SelectedItem.NewQty = ItemQuantity;
            // With the override preset, a save sends the line's present unit price explicitly even
            // when the user never edits it.
            SelectedItem.NewPriceOverride = (decimal)SelectedItem.PriceEach;
            IsSaved = false;

            if (SelectedItem?.Serial == null)
            {
                IsNotSerial = true;
            }
            else
            {
                IsNotSerial = false;
            }

        }

        #region "Functions"

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Removes the selected line and reprices what remains. If the line is not in POSItems,
        /// IndexOf gives -1, nothing is recorded and Remove changes nothing, but totals are still
        /// requested.
        /// </summary>
        public async void Delete(bool confirmation)
        {
            // IndexOf has to run before Remove, because afterwards the line's position is gone and
            // a failed request could not reinsert it in place.
            _deletedIndex = POSItems.IndexOf(SelectedItem);
            _deletedItem = _deletedIndex >= 0 ? SelectedItem : null;
            POSItems.Remove(SelectedItem);
            Services.PointOfSale.POSItems = POSItems;

            // UpdateTotalCalculations pops the page on success and reinserts the deleted line on
            // failure.
            if (POSItems.Count > 0)
            {
                UpdateTotalCalculations();

            }
            else
            {
                // An emptied sale sends no request; its totals are zeroed here and the page closes
                // at once.
                IsSaved = true;
                Services.PointOfSale.SubTotal = 0;
                Services.PointOfSale.TaxTotal = 0;
                Services.PointOfSale.Total = 0;
                await ContentPage.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Reprices the sale with a new quantity for the selected line without committing it:
        /// ScanQuantity is left unchanged and the page stays open. Int32.Parse throws on empty,
        /// non-numeric or out-of-range text before any field changes except the cleared request
        /// list and zeroed TempTotalPrice.
        /// </summary>
        public void UpdateQuantity(string quantity)
        {
            ItemsWithDiscount.Clear();
            TempTotalPrice = 0;
            ItemQuantity = Int32.Parse(quantity);
            SelectedItem.NewQty = Int32.Parse(quantity);

            var tempPOSItem = SelectedItem;
            ItemDiscount = (tempPOSItem.Discount == null) ? 0 : (float)tempPOSItem.Discount;
            // For PriceEach 5.00, discount 1.00 and quantity "4": (5.00 - 1.00) * 4 = 16.00.
            TempTotalPrice = (float)((tempPOSItem.PriceEach - ItemDiscount) * Int32.Parse(quantity));
            // Uses the on-screen unit price, so a price typed earlier is kept; 5.00 * 4 = 20.00.
            ItemExtendedPrice = (ItemPrice * Int32.Parse(quantity));

            foreach (var item in POSItems)
            {
                var scanitemWithDiscount = new ScanItemWithDiscount();
                // Lines with ExceptionInfo are sent with null Sku and Description, leaving the
                // server to identify them from ExceptionInfo.
                scanitemWithDiscount.Sku = item.ExceptionInfo == null ? item.Sku : null;
                scanitemWithDiscount.ExceptionInfo = item.ExceptionInfo;
                scanitemWithDiscount.SkuPk = item.SkuPk;
                scanitemWithDiscount.Serial = item.Serial;
                scanitemWithDiscount.SasPk = item.SasPk;
                // The selected line's Recalculate flag governs every line: when set, all discounts
                // go out as null instead of their stored amounts.
                if (SelectedItem.Recalculate)
                {
                    scanitemWithDiscount.Discount = null;
                }
                else
                {
                    scanitemWithDiscount.Discount = item.Discount;
                }


                // A line with a SasPk is matched on SasPk, otherwise on SkuPk, so two lines
                // without a SasPk that share a SkuPk both receive the new quantity.
                if (item.SasPk != null)
                {
                    if (item.SasPk == SelectedItem.SasPk)
                    {
                        // NewQty was set from the parsed quantity above, so Value is present here.
                        scanitemWithDiscount.Quantity = SelectedItem.NewQty.Value;
                    }
                    else
                    {
                        scanitemWithDiscount.Quantity = item.ScanQuantity;
                    }
                }
                else
                {
                    if (item.SkuPk == SelectedItem.SkuPk)
                    {
                        scanitemWithDiscount.Quantity = SelectedItem.NewQty.Value;
                    }
                    else
                    {
                        scanitemWithDiscount.Quantity = item.ScanQuantity;
                    }
                }
                scanitemWithDiscount.NicsCat = item.NicsCat;
                scanitemWithDiscount.NicsSub = item.NicsSub;
                scanitemWithDiscount.PriceOverride = item.PriceOverride;
                scanitemWithDiscount.Description = item.ExceptionInfo == null ? item.Description : null;
                ItemsWithDiscount.Add(scanitemWithDiscount);
            }


            var posTotalsGetRequest = new GetPOSTotals
            {
                Acct = Services.PointOfSale?.Customer?.Acct,
                LocId = Services.PointOfSale.LocationID,
                TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                Items = ItemsWithDiscount,
                DiscountDetail = null,
                DiscountMode = "MANUAL"
            };

            // The callback's handling is posted through Device.BeginInvokeOnMainThread, so alerts,
            // navigation and bound-property changes happen on the UI thread.
            Services.MobileRestClient.GetPOSTotals(posTotalsGetRequest, (queue, response) =>
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // With no response, the alert is shown and the screen and line go back to the
                    // snapshot; ScanQuantity was never changed here, so the typed quantity is
                    // dropped.
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "Ok");
                        ItemQuantity = SelectedItem.ScanQuantity;
                        SelectedItem.NewQty = ItemQuantity;
                        SelectedItem.Price = _origItemLinePrice;
                        SelectedItem.PriceEach = OrigItemExtendedPrice / ItemQuantity;
                        SelectedItem.Discount = OrigItemDiscount;
                        SelectedItem.ScanQuantity = ItemQuantity;
                        ItemPrice = OrigItemPrice;
                        ItemExtendedPrice = OrigItemExtendedPrice;
                        ItemDiscount = OrigItemDiscount;
                        ItemTotal = OrigItemTotal;
                        DiscountInput = "0";
                        return;
                    }

                    if (!Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        ItemQuantity = SelectedItem.ScanQuantity;
                        SelectedItem.NewQty = ItemQuantity;
                        SelectedItem.Price = _origItemLinePrice;
                        SelectedItem.PriceEach = OrigItemExtendedPrice / ItemQuantity;
                        SelectedItem.Discount = OrigItemDiscount;
                        SelectedItem.ScanQuantity = ItemQuantity;
                        ItemPrice = OrigItemPrice;
                        ItemExtendedPrice = OrigItemExtendedPrice;
                        ItemDiscount = OrigItemDiscount;
                        ItemTotal = OrigItemTotal;
                        DiscountInput = "0";
                        return;
                    }

                    // A missing or empty item list leaves the screen and totals unchanged, with no
                    // alert.
                    if (response.Items != null && ((IEnumerable<PosResponseItem>)response.Items).Any())
                    {
                        // Finds the response line for the edited item with the same
                        // SasPk-then-SkuPk rule used to build the request.
                        var posItem =
                            response.Items.FirstOrDefault(o =>
                                (SelectedItem.SasPk != null ? o.SasPk == SelectedItem.SasPk : o.SkuPk == SelectedItem.SkuPk));

                        // With no matching line the reply is ignored silently, including the sale
                        // totals.
                        if (posItem == null) return;

                        if (!Utils.IsEmpty(posItem.ErrorMessage))
                        {
                            await ContentPage.DisplayAlert("Alert!", posItem.ErrorMessage, "Ok");
                            ItemQuantity = SelectedItem.ScanQuantity;
                            SelectedItem.NewQty = ItemQuantity;
                            SelectedItem.Price = _origItemLinePrice;
                            SelectedItem.PriceEach = OrigItemExtendedPrice / ItemQuantity;
                            SelectedItem.Discount = OrigItemDiscount;
                            SelectedItem.ScanQuantity = ItemQuantity;
                            ItemPrice = OrigItemPrice;
                            ItemExtendedPrice = OrigItemExtendedPrice;
                            ItemDiscount = OrigItemDiscount;
                            ItemTotal = OrigItemTotal;
                            DiscountInput = "0";
                            return;
                        }

                        ItemDiscount = posItem.Discount;
                        // ItemTotal keeps the local extended price and subtracts the server's
                        // discount, rather than taking the server's line Price.
                        ItemTotal = ItemExtendedPrice - ItemDiscount;
                        ItemPrice = posItem.PriceEach;
                        SelectedItem.NewDiscount = posItem.Discount;
                        var a = ItemQuantity;
                        SelectedItem.NewQty = a;


                        Services.PointOfSale.Total = response.Total;
                        Services.PointOfSale.SubTotal = response.SubTotal;
                        Services.PointOfSale.TaxTotal = response.TaxTotal;

                        // Copies by position, which relies on the response listing one line per
                        // request line in the order POSItems was walked; a longer response would
                        // index past the end of POSItems.
                        for (int i = 0; i < response.Items.Count; i++)
                        {
                            POSItems[i].Price = response.Items[i].Price;
                            POSItems[i].PriceEach = response.Items[i].PriceEach;
                            POSItems[i].Discount = response.Items[i].Discount;
                        }
                    }
                });

            });
        }

        /// <summary>
        /// Changes the unit price on screen only and parks it in NewPriceOverride for the next
        /// UpdateTotalCalculations. For "7.50" with quantity 2 and discount 1.00, extended price is
        /// 15.00 and total 14.00.
        /// </summary>
        public void UpdatePrice(string priceStr)
        {
            ItemPrice =
                (float)Utils.TryParseD(priceStr);
            SelectedItem.NewPriceOverride = (decimal)ItemPrice;

            ItemExtendedPrice = ItemPrice * ItemQuantity;
            ItemTotal = ItemExtendedPrice - ItemDiscount;
        }

        /// <summary>
        /// Applies a discount on screen and parks it in NewDiscount; no request is sent.
        /// float.TryParse leaves result at 0 when the text does not parse, so bad input clears the
        /// discount.
        /// </summary>
        public void UpdateDiscount(string discountStr)
        {
            DiscountInput = discountStr;
            float.TryParse(discountStr, out float result);

            // Percentage case: with extended price 20.00 and input "10", the discount is 2.00, and
            // TempTotalPrice and ItemTotal both become 18.00.
            if (IsPercentageDiscount)
            {
                var a = ItemExtendedPrice * ((result / 100));
                TempTotalPrice = ItemExtendedPrice - a;
                SelectedItem.NewDiscount = a;
                ItemDiscount = a;
                ItemTotal = ItemExtendedPrice - ItemDiscount;
            }
            else
            {
                // Dollar case: the typed amount is taken as the discount for the whole line, not
                // per unit.
                SelectedItem.NewDiscount = result;
                ItemDiscount = result;
                ItemTotal = ItemExtendedPrice - ItemDiscount;
            }

        }



        /// <summary>
        /// Sends the whole sale for repricing and, on success, commits the edited line and closes
        /// the page. Each line goes out with its stored Discount, its pending NewQty if any, and a
        /// price override. Failures restore the snapshot and any line Delete removed.
        /// </summary>
        public void UpdateTotalCalculations()
        {

            ItemsWithDiscount.Clear();

            foreach (var item in POSItems)
            {
                var scanitemWithDiscount = new ScanItemWithDiscount();
                scanitemWithDiscount.Sku = item.ExceptionInfo == null ? item.Sku : null;
                scanitemWithDiscount.ExceptionInfo = item.ExceptionInfo;
                scanitemWithDiscount.SkuPk = item.SkuPk;
                scanitemWithDiscount.Serial = item.Serial;
                scanitemWithDiscount.SasPk = item.SasPk;
                scanitemWithDiscount.Discount = item.Discount;
                // Both inner branches amount to using NewQty when it is set: NewQty 5 with
                // ScanQuantity 3 sends 5, and a null NewQty sends ScanQuantity.
                if (item.NewQty != null)
                {
                    if (item.NewQty != item.ScanQuantity)
                    {
                        scanitemWithDiscount.Quantity = (int)item.NewQty;
                    }
                    else
                    {
                        scanitemWithDiscount.Quantity = item.ScanQuantity;
                    }
                }
                else
                {
                    scanitemWithDiscount.Quantity = item.ScanQuantity;
                }
                scanitemWithDiscount.NicsCat = item.NicsCat;
                scanitemWithDiscount.NicsSub = item.NicsSub;
                // Every line gets a price override: the pending NewPriceOverride when one is set,
                // otherwise the line's current PriceEach, so unchanged lines are asked to keep
                // their present unit price.
                if (Utils.IsEmpty(item.NewPriceOverride))
                {
                    scanitemWithDiscount.PriceOverride = (decimal)item.PriceEach;
                }
                else
                {
                    scanitemWithDiscount.PriceOverride = item.NewPriceOverride;
                }
                scanitemWithDiscount.Description = item.ExceptionInfo == null ? item.Description : null;
                ItemsWithDiscount.Add(scanitemWithDiscount);
            }

            var posTotalsGetRequest = new GetPOSTotals
            {
                Acct = Services.PointOfSale?.Customer?.Acct,
                LocId = Services.PointOfSale.LocationID,
                TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                Items = ItemsWithDiscount,
                DiscountDetail = null,
                DiscountMode = "MANUAL"
            };

            Services.MobileRestClient.GetPOSTotals(posTotalsGetRequest, (queue, response) =>
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The deleted line has to go back before the snapshot is restored, so the list
                    // matches what the screen showed before Delete.
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "Ok");
                        if (_deletedItem != null)
                        {
                            POSItems.Insert(_deletedIndex, _deletedItem);
                            Services.PointOfSale.POSItems = POSItems;
                            _deletedItem = null;
                        }
                        ItemQuantity = SelectedItem.ScanQuantity;
                        SelectedItem.NewQty = ItemQuantity;
                        SelectedItem.Price = _origItemLinePrice;
                        SelectedItem.PriceEach = OrigItemExtendedPrice / ItemQuantity;
                        SelectedItem.Discount = OrigItemDiscount;
                        SelectedItem.ScanQuantity = ItemQuantity;
                        ItemPrice = OrigItemPrice;
                        ItemExtendedPrice = OrigItemExtendedPrice;
                        ItemDiscount = OrigItemDiscount;
                        ItemTotal = OrigItemTotal;
                        DiscountInput = "0";
                        return;
                    }

                    // A status error prefers the edited line's own error message when the response
                    // carries one, and falls back to the general status message.
                    if (!Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        PosResponseItem posItem = null;
                        if (response.Items != null)
                        {
                            posItem =
                                response.Items.FirstOrDefault(o =>
                                    (SelectedItem.SasPk != null ? o.SasPk == SelectedItem.SasPk : o.SkuPk == SelectedItem.SkuPk));
                        }

                        if (posItem != null && !Utils.IsEmpty(posItem.ErrorMessage))
                        {
                            await ContentPage.DisplayAlert("Alert!", posItem.ErrorMessage, "Ok");
                        }
                        else
                        {
                            await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        }
                        if (_deletedItem != null)
                        {
                            POSItems.Insert(_deletedIndex, _deletedItem);
                            Services.PointOfSale.POSItems = POSItems;
                            _deletedItem = null;
                        }
                        ItemQuantity = SelectedItem.ScanQuantity;
                        SelectedItem.NewQty = ItemQuantity;
                        SelectedItem.Price = _origItemLinePrice;
                        SelectedItem.PriceEach = OrigItemExtendedPrice / ItemQuantity;
                        SelectedItem.Discount = OrigItemDiscount;
                        SelectedItem.ScanQuantity = ItemQuantity;
                        ItemPrice = OrigItemPrice;
                        ItemExtendedPrice = OrigItemExtendedPrice;
                        ItemDiscount = OrigItemDiscount;
                        ItemTotal = OrigItemTotal;
                        DiscountInput = "0";
                        return;
                    }

                    // A successful reply with no item list changes nothing and leaves the page
                    // open with no alert.
                    if (response.Items != null)
                    {
                        Services.PointOfSale.Total = response.Total;
                        Services.PointOfSale.SubTotal = response.SubTotal;
                        Services.PointOfSale.TaxTotal = response.TaxTotal;

                        for (int i = 0; i < response.Items.Count; i++)
                        {
                            POSItems[i].Price = response.Items[i].Price;
                            POSItems[i].PriceEach = response.Items[i].PriceEach;
                            POSItems[i].Discount = response.Items[i].Discount;
                        }

                        // Looks the edited line up again in POSItems after the prices were copied
                        // in, using the SasPk-then-SkuPk rule.
                        POSItem curItem;

                        if (SelectedItem.SasPk != null)
                        {
                            curItem = POSItems.FirstOrDefault(o => o.SasPk == SelectedItem.SasPk);
                        }
                        else
                        {
                            curItem = POSItems.FirstOrDefault(o => o.SkuPk == SelectedItem.SkuPk);
                        }

                        if (curItem != null)
                        {
                            // A changed price becomes the line's own override, which every later
                            // request of the sale sends.
                            curItem.PriceOverride = curItem.NewPriceOverride ?? curItem.PriceOverride;
                            // Only a changed quantity is committed: ScanQuantity takes NewQty and
                            // the pending fields are cleared. The line is moved to the end and
                            // then to the top, so for A, B, C with B edited the list becomes A, C,
                            // B and then B, A, C. An unchanged quantity leaves the New* fields
                            // set.
                            if (curItem.NewQty != curItem.ScanQuantity)
                            {
                                curItem.ScanQuantity = (int)curItem.NewQty;
                                curItem.NewQty = null;
                                curItem.NewDiscount = null;
                                curItem.NewPriceOverride = null;
                                POSItems.Remove(curItem);
                                POSItems.Add(curItem);

                                MoveItemOnTop(curItem);

                            }
                        }



                        // Writes the updated list back to the shared sale before the page is
                        // closed.
                        Services.PointOfSale.POSItems = POSItems;

                        IsSaved = true;
                        // The alert is awaited, so the page pops only after the user dismisses it.
                        await ContentPage.DisplayAlert("Save", "Item has been saved. Total, Taxtotal, and Subtotal are updated successfully.", "OK");

                        await ContentPage.Navigation.PopAsync();

                    }

                });

            });



        }

        /// <summary>
        /// The item must be in POSItems: IndexOf returns -1 otherwise, and Move rejects a negative
        /// index.
        /// </summary>
        public void MoveItemOnTop(POSItem item)
        {
            var row = POSItems.IndexOf(item);
            POSItems.Move(row, 0);
        }

        /// <summary>
        /// Writes the on-screen line total and any new unit price into the line before
        /// UpdateTotalCalculations, which reads the line's Discount and NewPriceOverride when
        /// building the request.
        /// </summary>
        public void Save()
        {
            // Price takes the line total after discount, e.g. 15.00 extended minus 2.50 gives
            // 12.50.
            SelectedItem.Price = ItemTotal;
            if (!Utils.IsEmpty(SelectedItem.NewPriceOverride))
            {
                SelectedItem.PriceEach = (float)SelectedItem.NewPriceOverride.Value;
            }

            // With Recalculate set, the line's discount is cleared to null instead of taking the
            // on-screen amount; both branches then send the same request.
            if (!SelectedItem.Recalculate)
            {
                SelectedItem.Discount = ItemDiscount;
                UpdateTotalCalculations();
            }
            else
            {
                SelectedItem.Discount = null;
                UpdateTotalCalculations();
            }


            // Runs right after the request is handed to the REST client, independently of how its
            // reply is later handled.
            Services.PointOfSale.POSItems = POSItems;
        }

        #endregion
    }
}
