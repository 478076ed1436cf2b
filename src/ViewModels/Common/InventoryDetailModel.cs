/*
 * View model for an inventory detail screen: it holds an InventoryDetail record and flattens it
 * into string properties for display. BuildDataViewModel takes the first variant and picks the
 * location entry matching the cached client location, or else the first one. It then copies text,
 * prices and quantities into the properties, and each setter reports the change through the base
 * OnPropertyChanged. The record comes from the constructor or the public field, and InitlizeModel
 * clears it. BuildDataViewModel must run after the record is set for the properties to be filled.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels.Common
{
    public class InventoryDetailModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// This is a public field, so assigning it sends no change notification. Photo,
        /// VariantDetail and LocationDetails all read it on each access.
        /// </summary>
        public InventoryDetail InventoryRecord;
        #region Properties
        private string _Location;
        private string _Sku;
        private string _Model;
        private string _Mfg;
        private string _InvType;
        private string _Description;
        private string _Retail;
        private string _OurPrice;
        private string _Qty;
        private string _QtyAvail;
        private string _Locator;
        private string _Notes;
        private ImageSource _Photo;
        #region Accessors
        public string Location
        {
            get { return _Location; }
            set
            {
                // The assignment runs first, and its result, the new value, is passed with the
                // property name to the base OnPropertyChanged. Every accessor below follows the
                // same pattern.
                OnPropertyChanged(_Location = value, nameof(Location));
            }
        }
        public string Sku
        {
            get { return _Sku; }
            set
            {
                OnPropertyChanged(_Sku = value, nameof(Sku));
            }
        }
        public string Model
        {
            get { return _Model; }
            set
            {
                OnPropertyChanged(_Model = value, nameof(Model));
            }
        }
        public string Mfg
        {
            get { return _Mfg; }
            set
            {
                OnPropertyChanged(_Mfg = value, nameof(Mfg));
            }
        }
        public string InvType
        {
            get { return _InvType; }
            set
            {
                OnPropertyChanged(_InvType = value, nameof(InvType));
            }
        }
        public string Description
        {
            get { return _Description; }
            set
            {
                OnPropertyChanged(_Description = value, nameof(Description));
            }
        }
        public string Retail
        {
            get { return _Retail; }
            set
            {
                OnPropertyChanged(_Retail = value, nameof(Retail));
            }
        }
        public string OurPrice
        {
            get { return _OurPrice; }
            set
            {
                OnPropertyChanged(_OurPrice = value, nameof(OurPrice));
            }
        }
        public string Qty
        {
            get { return _Qty; }
            set
            {
                OnPropertyChanged(_Qty = value, nameof(Qty));
            }
        }
        public string QtyAvail
        {
            get { return _QtyAvail; }
            set
            {
                OnPropertyChanged(_QtyAvail = value, nameof(QtyAvail));
            }
        }
        public string Locator
        {
            get { return _Locator; }
            set
            {
                OnPropertyChanged(_Locator = value, nameof(Locator));
            }
        }
        public string Notes
        {
            get { return _Notes; }
            set
            {
                OnPropertyChanged(_Notes = value, nameof(Notes));
            }
        }

        public ImageSource Photo
        {
            // Scans the images in order and returns the first whose URL contains /MEDIUM/. The URL
            // is upper-cased before the check, so /medium/ also matches.
            get
            {
                if (InventoryRecord != null && InventoryRecord.Images != null && InventoryRecord.Images.Count > 0)
                {
                    foreach (var image in InventoryRecord.Images)
                    {
                        if (image.Url.IsNotEmpty() && image.Url.ToUpper().Contains("/MEDIUM/"))
                        {
                            // The cached image stays valid for seven days (a TimeSpan of 7 days).
                            // new Uri needs an absolute URL string and throws UriFormatException
                            // otherwise.
                            _Photo = new UriImageSource()
                            {
                                Uri = new Uri(image.Url),
                                CachingEnabled = true,
                                CacheValidity = new TimeSpan(7, 0, 0, 0)
                            };
                            return _Photo;
                        }
                    }
                }

                // Falls back to the bundled logo when there is no record, no images, or no medium
                // image. Each read overwrites _Photo, so a value assigned through the setter is
                // replaced on the next get.
                _Photo = ImageSource.FromFile("logo.png");
                return _Photo;
            }
            set { OnPropertyChanged(_Photo = value, nameof(Photo)); }
        }
        #endregion
        #endregion

        #region Constructor
        public InventoryDetailModel(IAppServices services) : base(services)
        {

        }

        public InventoryDetailModel(IAppServices services, InventoryDetail details) : base(services)
        {
            // Only stores the record; the display properties stay unset until BuildDataViewModel
            // runs.
            InventoryRecord = details;
        }
        #endregion

        #region Initilize
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            // After the base reset, dropping the record makes Photo fall back to the logo, and
            // VariantDetail and LocationDetails return null.
            InventoryRecord = null;
        }
        #endregion

        /// <summary>
        /// Only the first variant is used. It returns null when no record is set, and a set record
        /// needs at least one variant for the index to succeed.
        /// </summary>
        public InventoryDetailByVariant VariantDetail { get { return InventoryRecord?.VariantDetails[0]; } }

        public List<InventoryDetailByLocation> LocationDetails { get { return VariantDetail?.LocationDetails; } }

        public void BuildDataViewModel()
        {
            // Defaults to the first location, or to null when the list is missing or empty
            // (null?.Count > 0 evaluates to false).
            var locationDetails = LocationDetails?.Count > 0 ? LocationDetails[0] : null;

            // The scan runs only when a variant exists, and it then needs LocationDetails to be
            // non-null. Both sides are upper-cased and the first match wins. For example, with
            // locations MAIN and WEST and a cached client location of west, WEST is selected; with
            // no match, MAIN stays.
            if (VariantDetail != null)
            {
                foreach (var location in LocationDetails)
                {
                    if (location.Location.ToUpper() == Services.Cache.ClientLocation.ToUpper())
                    {
                        locationDetails = location;
                        break;
                    }
                }
            }

            // Sku comes from the variant and is set even when no location is found.
            Sku = VariantDetail?.Sku;
            BuildDataViewModel(locationDetails);
        }

        public void BuildDataViewModel(InventoryDetailByLocation locationDetails)
        {
            // A null location leaves all of these properties at their previous values.
            if (locationDetails != null)
            {
                Location = locationDetails?.Location;
                // The record-level fields need InventoryRecord to be non-null, even though only
                // the location was checked.
                Model = InventoryRecord.Model;
                Mfg = InventoryRecord.Mfg;
                InvType = InventoryRecord.InvType;

                Description = InventoryRecord.Description;
                // Prices get a "$ " prefix and are formatted by the ToMoney extension; quantities
                // use plain ToString.
                Retail = "$ " + locationDetails?.Retail.ToMoney();
                OurPrice = "$ " + locationDetails?.OurPrice.ToMoney();
                Qty = locationDetails?.Qty.ToString();
                QtyAvail = locationDetails?.QtyAvail.ToString();
                Locator = locationDetails?.Locator;
                Notes = InventoryRecord.Notes;
            }
        }
        #region Localize
        /// <summary>
        /// Adds nothing beyond the base localization.
        /// </summary>
        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion
    }
}
