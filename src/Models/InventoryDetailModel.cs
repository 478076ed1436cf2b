/*
 * Flattens an inventory record into one view model for a single variant at a single location. The
 * constructor picks the variant, then the location matching the cached client location, and calls
 * BuildDataViewModel. That method copies the location's prices and quantities and then lets the
 * first serial's prices overwrite them. BuildVariantsModel repeats the location and serial steps
 * for another variant. FieldsChanges writes edited values both into the model and into the held
 * location object, so the change is also seen through InventoryDetail.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace ZendaDex.Core.Models
{
    public class InventoryDetailModel : BaseRecordModel
    {
        public InventoryDetail InventoryDetail;
        public InventoryDetailByVariant VariantDetail;
        /// <summary>
        /// Valid only after VariantDetail is set; the constructor sets it only when the record has
        /// at least one variant.
        /// </summary>
        public List<InventoryDetailByLocation> LocationDetails { get { return VariantDetail.LocationDetails; } }

        /// <summary>
        /// The location whose values are shown, taken from the variant's own list, so FieldsChanges
        /// edits that list entry directly; while null, FieldsChanges does nothing.
        /// </summary>
        public InventoryDetailByLocation _locationDetails;

        public long inventorypk { get; set; }
        public long SadPk { get; set; }
        public string InvType { get; set; }
        public string Model { get; set; }
        public string Description { get; set; }
        public string Mfg { get; set; }
        public string Notes { get; set; }
        public List<ImageInfo> Images { get; set; }
        public bool HasImages { get; set; }
        public List<AddOnDetail> AddOns { get; set; }
        public long? SkuPk { get; set; }
        public string Sku { get; set; }
        public double VendorCost { get; set; }
        public string VendorName { get; set; }
        public List<InventoryDetailAttribute> Attributes { get; set; }
        public List<InventoryDetailBySerial> Serials { get; set; }
        public List<InventoryDetailAttribute> SerialsAttributes { get; set; }
        public List<string> Substitutes { get; set; }
        public List<string> Barcodes { get; set; }

        public long SaqPk { get; set; }
        public double RetailPrice { get; set; }
        public double OurPrice { get; set; }
        public double PriceA { get; set; }
        public double PriceB { get; set; }
        public double PriceC { get; set; }
        public double MinPrice { get; set; }
        public bool AllowPriceChange { get; set; }
        public double Qty { get; set; }
        public double QtyAvail { get; set; }
        public int ReorderMin { get; set; }
        public int ReorderMax { get; set; }
        public double AverageCost { get; set; }
        public double WeightedCost { get; set; }
        public string Locator { get; set; }
        public string Location { get; set; }
        public string Loc { get; set; }
        public string SelectionCode { get; set; }
        public double Spiff { get; set; }

        public string Category { get; set; }
        public string SubCategory { get; set; }
        public int CategoryNumber { get; set; }
        public int SubCategoryNumber { get; set; }

        public double CustomerPrice { get; set; }

        public decimal QtyOut { get; set; }
        public decimal QtyOnOrder { get; set; }

        /// <summary>
        /// Copies item-level fields first; with no variants, nothing after the category numbers is
        /// set, so prices, quantities and Serials keep their defaults.
        /// </summary>
        public InventoryDetailModel(InventoryDetail inventoryDetail, string SearchStr)
        {
            InventoryDetail = inventoryDetail;
            inventorypk = InventoryDetail.inventorypk;
            SadPk = InventoryDetail.SadPk;
            InvType = InventoryDetail.InvType;
            Model = InventoryDetail.Model;
            Description = InventoryDetail.Description;
            Mfg = InventoryDetail.Mfg;
            Notes = InventoryDetail.Notes;
            HasImages = InventoryDetail.HasImages;
            Images = InventoryDetail.Images;
            AddOns = InventoryDetail.AddOns;

            Category = InventoryDetail.CategoryDescription;
            SubCategory = InventoryDetail.SubCategoryDescription;
            CategoryNumber = InventoryDetail.Category;
            SubCategoryNumber = InventoryDetail.SubCategory;

            if (InventoryDetail.VariantDetails?.Any() == true)
            {
                // A single variant supplies Sku and SkuPk directly and is not published to
                // SearchInventory.
                if (InventoryDetail.VariantDetails.Count == 1)
                {
                    VariantDetail = InventoryDetail.VariantDetails.FirstOrDefault();
                    Sku = VariantDetail.Sku;
                    SkuPk = VariantDetail.SkuPk;
                }
                else
                {
                    // With several variants, the search text picks one by Sku, case-insensitively,
                    // with the first variant as fallback; e.g. SearchStr "ab-2" against Skus
                    // "AB-1" and "AB-2" selects the second.
                    if (SearchStr.IsEmpty())
                    {
                        VariantDetail = InventoryDetail.VariantDetails.FirstOrDefault();
                    }
                    else
                    {
                        VariantDetail = InventoryDetail.VariantDetails.FirstOrDefault(o => o.Sku.ToUpper() == SearchStr.ToUpper());
                        if (VariantDetail == null)
                        {
                            VariantDetail = InventoryDetail.VariantDetails.FirstOrDefault();
                        }
                    }
                    // The chosen variant is shared through SearchInventory, and Sku becomes the
                    // marker "*VARIANT*" while SkuPk still names the chosen variant.
                    IOC.Services.SearchInventory.SelectedVariant = VariantDetail;
                    //set the product to the variant detail
                    SkuPk = VariantDetail.SkuPk;
                    Sku = "*VARIANT*";
                }

                //build the model for variants
                Attributes = VariantDetail.Attributes.GetObjectIfNull();
                Substitutes = VariantDetail.Substitutes.GetObjectIfNull();
                VendorCost = VariantDetail.VendorCost;
                VendorName = VariantDetail.VendorName;
                // Barcodes is assigned as it comes, unlike Attributes and Substitutes, which go
                // through GetObjectIfNull.
                Barcodes = VariantDetail.Barcodes;

                // Without location details BuildDataViewModel is not called, so prices, quantities
                // and Serials keep their defaults.
                if (VariantDetail.LocationDetails != null && VariantDetail.LocationDetails.Count > 0)
                {
                    // Defaults to the first location. A case-insensitive match on the cached
                    // client location replaces it, supplies QtyOut and QtyOnOrder, and ends the
                    // loop. With no match, QtyOut and QtyOnOrder stay zero.
                    var locdata = VariantDetail.LocationDetails[0];
                    foreach (var loc in VariantDetail.LocationDetails)
                    {
                        if (loc.Location.ToUpper() == IOC.Services.Cache.ClientLocation.ToUpper())
                        { //override qty out on orders
                            QtyOut = loc.QtyOut;
                            QtyOnOrder = loc.QtyOnOrder;
                        }
                        if (loc.Location.ToUpper() == IOC.Services.Cache.ClientLocation.ToUpper())
                        { //break on the qty location if it exists as location can be part of a locator
                            locdata = loc;
                            break;
                        }
                    }

                    BuildDataViewModel(locdata);
                }
            }
        }
        /// <summary>
        /// Factory that only forwards to the constructor.
        /// </summary>
        public static InventoryDetailModel Create(InventoryDetail inventoryDetail, string SearchStr)
        {
            return new InventoryDetailModel(inventoryDetail, SearchStr);
        }

        /// <summary>
        /// Stores data as the edit target before anything else, so FieldsChanges works on this same
        /// location. A null location gives empty Serials and SerialsAttributes and leaves every
        /// price and quantity as it was.
        /// </summary>
        public void BuildDataViewModel(InventoryDetailByLocation data)
        {
            _locationDetails = data;
            if (data == null)
            {
                Serials = new List<InventoryDetailBySerial>();
                SerialsAttributes = new List<InventoryDetailAttribute>();
                return;
            }

            Serials = data.Serials.GetObjectIfNull();
            SaqPk = data.SaqPk;
            RetailPrice = data.Retail;
            OurPrice = data.OurPrice;
            PriceA = data.PriceA;
            PriceB = data.PriceB;
            PriceC = data.PriceC;
            MinPrice = data.MinPrice;
            AllowPriceChange = data.AllowPriceChange;
            Qty = data.Qty;
            QtyAvail = data.QtyAvail;
            ReorderMin = data.ReorderMin;
            ReorderMax = data.ReorderMax;
            AverageCost = data.AverageCost;
            WeightedCost = data.WeightedCost;
            Locator = data.Locator;
            Location = data.Location;
            Loc = data.Loc;
            Spiff = data.Spiff;
            SelectionCode = data.SelectionCode;

            // Must run last: the first serial's prices and weighted cost overwrite the location
            // values just copied, e.g. a location Retail of 100 and a first-serial Retail of 90
            // leave RetailPrice at 90.
            BuildSerialListViewModel(Serials);
        }

        /// <summary>
        /// Does nothing while _locationDetails is null, not even the description. Each price goes
        /// to both the model and the shared location object, and the description goes to both the
        /// model and InventoryDetail.
        /// </summary>
        public void FieldsChanges(double retailPrice, double ourPrice, double minPrice, double priceA, double priceB, double priceC, string description)
        {
            if (_locationDetails != null)
            {
                _locationDetails.Retail = RetailPrice = retailPrice;
                _locationDetails.OurPrice = OurPrice = ourPrice;
                _locationDetails.MinPrice = MinPrice = minPrice;
                _locationDetails.PriceA = PriceA = priceA;
                _locationDetails.PriceB = PriceB = priceB;
                _locationDetails.PriceC = PriceC = priceC;
                InventoryDetail.Description = Description = description;
            }
        }

        /// <summary>
        /// Same as the first overload, plus Locator and Qty; compQty sets Qty on both the model and
        /// the location.
        /// </summary>
        public void FieldsChanges(double retailPrice, double ourPrice, double minPrice, double priceA, double priceB, double priceC, string description, string locator, double compQty)
        {
            if (_locationDetails != null)
            {
                _locationDetails.Retail = RetailPrice = retailPrice;
                _locationDetails.OurPrice = OurPrice = ourPrice;
                _locationDetails.MinPrice = MinPrice = minPrice;
                _locationDetails.PriceA = PriceA = priceA;
                _locationDetails.PriceB = PriceB = priceB;
                _locationDetails.PriceC = PriceC = priceC;
                InventoryDetail.Description = Description = description;
                _locationDetails.Locator = Locator = locator;
                _locationDetails.Qty = Qty = compQty;
            }
        }

        /// <summary>
        /// Picks the first serial, or null when the list is null or empty; e.g. an empty list makes
        /// data?.Count == 0 true and passes null.
        /// </summary>
        public void BuildSerialListViewModel(List<InventoryDetailBySerial> data)
        {
            var obj = data?.Count == 0 ? null : data?[0];
            BuildSerialViewModel(obj);
        }

        /// <summary>
        /// Returns without changes for null, so SerialsAttributes and the location prices set
        /// earlier remain. Otherwise serial values replace the price fields, but not Qty, SaqPk or
        /// AverageCost.
        /// </summary>
        public void BuildSerialViewModel(InventoryDetailBySerial data)
        {
            if (data == null)
            {
                return;
            }
            SerialsAttributes = data.GetObjectIfNull().Attributes.GetObjectIfNull();
            RetailPrice = data.Retail;
            OurPrice = data.OurPrice;
            PriceA = data.PriceA;
            PriceB = data.PriceB;
            PriceC = data.PriceC;
            MinPrice = data.MinPrice;
            AllowPriceChange = data.AllowPriceChange;
            WeightedCost = data.WeightedCost;
        }

        /// <summary>
        /// Matches the client location exactly, with case, unlike the constructor. It does not
        /// update VariantDetail, Sku, QtyOut or QtyOnOrder. It points _locationDetails at the
        /// chosen location, so FieldsChanges targets it. With no locations, only Attributes and
        /// _locationDetails (cleared) change.
        /// </summary>
        public void BuildVariantsModel(InventoryDetailByVariant data)
        {
            Attributes = data.GetObjectIfNull().Attributes.GetObjectIfNull();
            _locationDetails = null;

            if (data.LocationDetails?.Any() == true)
            {
                // Falls back to the first location when none equals the client location.
                var loc = data.LocationDetails
                    .FirstOrDefault(o => o.Location == IOC.Services.Cache.ClientLocation);
                if (loc == null)
                {
                    loc = data.LocationDetails.FirstOrDefault();
                }

                _locationDetails = loc;
                Serials = loc.Serials.GetObjectIfNull();
                SaqPk = loc.SaqPk;
                RetailPrice = loc.Retail;
                OurPrice = loc.OurPrice;
                PriceA = loc.PriceA;
                PriceB = loc.PriceB;
                PriceC = loc.PriceC;
                MinPrice = loc.MinPrice;
                AllowPriceChange = loc.AllowPriceChange;
                Qty = loc.Qty;
                QtyAvail = loc.QtyAvail;
                ReorderMin = loc.ReorderMin;
                ReorderMax = loc.ReorderMax;
                AverageCost = loc.AverageCost;
                WeightedCost = loc.WeightedCost;
                Locator = loc.Locator;
                Location = loc.Location;
                Loc = loc.Loc;
                Spiff = loc.Spiff;
                SelectionCode = loc.SelectionCode;

                // As in BuildDataViewModel, the first serial's prices override the location prices
                // just copied.
                BuildSerialListViewModel(Serials);
            }
        }
    }
}
