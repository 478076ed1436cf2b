/*
 * Builds the state behind one item's detail tabs from navigation data by wrapping the server's
 * answer in an InventoryDetailModel. Nearly every bound property reads straight through that model
 * and falls back to null, 0 or "$ " plus zero when it is absent. A tap on a location, variant or
 * serial rebuilds the model through the matching Build method and then raises a change, because
 * the read-through properties notify nothing on their own. The images command leaves its choice in
 * Services.Image, and InventoryImagesViewModel reads it there to decide which image sets to load.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetail;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One item's details for the detail tabs: the chosen variant, location and serial flattened by
    /// InventoryDetailModel, and the values the Select button hands back to the screen that searched.
    /// </summary>
    public class InventoryDetailTabViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public InventoryDetailTabViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// Data carries InventoryDetail (the server's answer), FromSearchInventory, TakeToStr,
        /// IsSerialScan and SearchString.
        /// </summary>
        public InventoryDetailTabViewModel(IAppServices services, object data) : base(services)
        {
            // The data object's members are read late-bound, so a member that is missing fails at
            // run time, not at compile time.
            var parameter = data as dynamic;
            string searchString = parameter.SearchString;
            // A null search string is passed to the model as empty.
            InventoryDetail = InventoryDetailModel.Create((InventoryDetail)parameter.InventoryDetail, searchString ?? "");
            FromSearchInventory = parameter.FromSearchInventory;
            TakeToStr = parameter.TakeToStr ?? "";
            SearchedBySerial = parameter.IsSerialScan;
            // Select is offered only when the page was not opened from inventory search.
            ShowSelect = !FromSearchInventory;

            // For a serial scan, the listed serial equal to the scanned text is selected and the
            // model is rebuilt around it, so the tabs open on that serial. With no match, the item
            // shows as it would for a SKU search.
            if (SearchedBySerial && searchString.IsNotEmpty())
            {
                SelectedSerial = Serials?.Find(o => o.Serial.IsEqual(searchString));
                if (SelectedSerial != null)
                {
                    InventoryDetail.BuildSerialViewModel(SelectedSerial);
                }
            }
            // This is read after the serial step, so it takes whatever variant the model holds
            // once any serial has been applied.
            SelectedVariant = InventoryDetail.VariantDetail;
        }
        #endregion

        #region [ Public Props ]
        public InventoryDetailModel InventoryDetail { get; private set; }

        public bool FromSearchInventory { get; set; }

        /// <summary>
        /// The screen Select returns to: "Point Of Sale" or "Physical Inventory".
        /// </summary>
        public string TakeToStr { get; set; } = "";

        public bool SearchedBySerial { get; set; }

        public ToolbarItem OptionsButton { get; set; }

        bool _ShowSelect;
        public bool ShowSelect
        {
            get { return _ShowSelect; }
            set { OnPropertyChanged(ref _ShowSelect, value); }
        }

        InventoryDetailBySerial _SelectedSerial;
        public InventoryDetailBySerial SelectedSerial
        {
            get { return _SelectedSerial; }
            set { OnPropertyChanged(ref _SelectedSerial, value); }
        }

        InventoryDetailByVariant _SelectedVariant;
        public InventoryDetailByVariant SelectedVariant
        {
            get { return _SelectedVariant; }
            set { OnPropertyChanged(ref _SelectedVariant, value); }
        }

        /// <summary>
        /// Variants come from the server's full answer, while LocationDetails follow the variant
        /// the model currently shows, so choosing another variant changes the locations but not
        /// this list.
        /// </summary>
        public List<InventoryDetailByVariant> Variants => InventoryDetail?.InventoryDetail?.VariantDetails;
        public List<InventoryDetailAttribute> Attributes => InventoryDetail?.Attributes;
        public List<InventoryDetailByLocation> LocationDetails => InventoryDetail?.VariantDetail?.LocationDetails;
        public List<InventoryDetailBySerial> Serials => InventoryDetail?.Serials;
        public List<InventoryDetailAttribute> SerialsAttributes => InventoryDetail?.SerialsAttributes;
        public List<AddOnDetail> AddOns => InventoryDetail?.AddOns;
        public List<string> Substitutes => InventoryDetail?.Substitutes;

        public string Sku => InventoryDetail?.Sku;
        public string Location => InventoryDetail?.Location;
        public string Model => InventoryDetail?.Model;
        public string Mfg => InventoryDetail?.Mfg;
        public string Description => InventoryDetail?.Description;
        public string Notes => InventoryDetail?.Notes;
        public string Locator => InventoryDetail?.Locator;
        public string Category => InventoryDetail?.Category;
        public string SubCategory => InventoryDetail?.SubCategory;
        public string SelectionCode => InventoryDetail?.SelectionCode;
        public string PrimaryVendor => InventoryDetail?.VendorName;
        /// <summary>
        /// Each price is a nullable double turned into text by Money, so every price binds as a
        /// string.
        /// </summary>
        public string RetailPrice => Money(InventoryDetail?.RetailPrice);
        public string OurPrice => Money(InventoryDetail?.OurPrice);
        public string MinPrice => Money(InventoryDetail?.MinPrice);
        public string PriceA => Money(InventoryDetail?.PriceA);
        public string PriceB => Money(InventoryDetail?.PriceB);
        public string PriceC => Money(InventoryDetail?.PriceC);
        public string Spiff => Money(InventoryDetail?.Spiff);
        public string AverageCost => Money(InventoryDetail?.AverageCost);
        public string WeightedCost => Money(InventoryDetail?.WeightedCost);
        /// <summary>
        /// Quantities and reorder limits read as 0 when there is no model.
        /// </summary>
        public double Qty => InventoryDetail?.Qty ?? 0;
        public double QtyAvail => InventoryDetail?.QtyAvail ?? 0;
        public decimal QtyOut => InventoryDetail?.QtyOut ?? 0;
        public decimal QtyOnOrder => InventoryDetail?.QtyOnOrder ?? 0;
        public int ReorderMin => InventoryDetail?.ReorderMin ?? 0;
        public int ReorderMax => InventoryDetail?.ReorderMax ?? 0;
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand OnOptionsClicked => new Command(OptionsClicked);

        /// <summary>
        /// Item history of the chosen serial or SKU, and editing for staff with the right.
        /// </summary>
        async void OptionsClicked()
        {
            var options = new List<string> { "Item History" };
            // Editing is offered only to users whose access list includes EditInventory.
            if (Services.AccessList.HasAccess(AccessControlListEnums.EditInventory))
            {
                options.Add("Edit Item");
            }
            var action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, options.ToArray());
            // The code sent on is the most specific one on screen: the chosen serial, else the
            // chosen variant's SKU, else the item's SKU.
            var code = SelectedSerial?.Serial ?? SelectedVariant?.Sku ?? Sku;
            // Cancel, or dismissing the sheet, matches no case and does nothing.
            switch (action)
            {
                case "Item History":
                    // The code is handed over through the shared service rather than as navigation
                    // data, so it has to be set before the push.
                    Services.SearchInventory.InventoryHistoryStr = code;
                    Services.Navigation.Push<SearchHistoryInventoryViewModel>();
                    break;
                case "Edit Item":
                    Services.EditInventory.SearchInventoryItem = code;
                    Services.Navigation.Push<EditInventoryViewModel>();
                    break;
            }
        }

        /// <summary>
        /// Opens the model, SKU and serial images of the item on screen, read-only.
        /// </summary>
        public ICommand OnViewImagesClick => new Command(() =>
        {
            // InventoryImagesViewModel reads these settings. With a serial chosen it gets InvType
            // "SAS" and the serial's key, and only then loads a serial set. Otherwise it gets
            // InvType "SKU" and the variant's key, or the item's key, which it uses for the SKU
            // set. Delete is switched off here, so the images open read-only.
            Services.Image.AllowDelete = false;
            if (SelectedSerial != null)
            {
                Services.Image.InvType = "SAS";
                Services.Image.InventoryPk = SelectedSerial.SasPk;
            }
            else
            {
                Services.Image.InvType = "SKU";
                Services.Image.InventoryPk = SelectedVariant?.SkuPk ?? InventoryDetail?.SkuPk;
            }
            // The model itself is passed, and the images page takes it as is without wrapping it
            // again.
            Services.Navigation.Push<InventoryImagesViewModel>(InventoryDetail);
        });
        #endregion

        #region [ Public Methods ]
        /// <summary>
        /// Shows the prices and quantities of a tapped location.
        /// </summary>
        public void BuildDataViewModel(InventoryDetailByLocation location)
        {
            // A null location is ignored and leaves the page as it was.
            if (location == null)
            {
                return;
            }
            InventoryDetail.BuildDataViewModel(location);
            // The serial selection is cleared so that a serial chosen earlier no longer drives the
            // options and images commands.
            SelectedSerial = null;
            // The change is raised after the rebuild because the read-through properties above
            // carry no notifications of their own.
            OnPropertyChanged();
        }

        /// <summary>
        /// Shows a tapped variant: its attributes, and the prices at this location.
        /// </summary>
        public void BuildVariantModel(InventoryDetailByVariant variant)
        {
            // Unlike BuildDataViewModel, this method has no null check, and it also records the
            // variant in Services.SearchInventory.
            InventoryDetail.BuildVariantsModel(variant);
            Services.SearchInventory.SelectedVariant = variant;
            SelectedVariant = variant;
            // Clearing the serial sends later history, edit and image requests to this variant's
            // SKU.
            SelectedSerial = null;
            OnPropertyChanged();
        }

        /// <summary>
        /// Shows a tapped serial's attributes and prices.
        /// </summary>
        public void BuildSerialViewModel(InventoryDetailBySerial serial)
        {
            InventoryDetail.BuildSerialViewModel(serial);
            // SelectedVariant is left as it was, so the options command falls back to that
            // variant's SKU once the serial is cleared.
            SelectedSerial = serial;
            OnPropertyChanged();
        }
        #endregion

        /// <summary>
        /// A null amount is treated as 0, so a missing price still shows as "$ " followed by zero
        /// in ToMoney's format.
        /// </summary>
        static string Money(double? amount)
        {
            return "$ " + (amount ?? 0).ToMoney();
        }
    }
}
