using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Full-screen camera for the point of sale. It works on the same sale as the main page: the
    /// items come from, and go back to, Services.PointOfSale, and each scan is looked up and priced
    /// by the point-of-sale logic it inherits.
    /// </summary>
    public class PointOfSaleScannerViewModel : PointOfSaleViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        bool _ContMode;
        /// <summary>
        /// Continuous mode keeps the camera open after each scan; without it the page closes once
        /// a scanned item has been priced.
        /// </summary>
        public bool ContMode
        {
            get => _ContMode;
            set => OnPropertyChanged(_ContMode = value);
        }
        #endregion

        #region [ CTOR ]
        public PointOfSaleScannerViewModel(IAppServices services)
        {
            Services = services;
            // The sale in progress is taken over as it stands; nothing of it is reset here.
            POSItems = Services.PointOfSale.POSItems ?? new ObservableCollection<POSItem>();
            ItemsWithDiscount = Services.PointOfSale.ItemsWithDiscount ?? new List<ScanItemWithDiscount>();
            ItemsWithPrice = Services.PointOfSale.ItemsWithPrice ?? new ObservableCollection<ItemWithPrice>();
            InventoryRecords = new ObservableCollection<InventoryLookupModel>();
            PosItemsNoPrice = new ObservableCollection<POSItem>();
            Locations = Services.PointOfSale.Locations;
            TaxAuthorities = Services.PointOfSale.TaxAuthorities;
            PageEnabled = true;
            ContMode = true;
            PropertyChanged += ScannerViewModel_PropertyChanged;
        }
        #endregion

        /// <summary>
        /// The priced list replaces POSItems once the server answers, so that is the moment a scan
        /// is done; outside continuous mode the camera page then closes.
        /// </summary>
        async void ScannerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(POSItems) && !ContMode && ContentPage != null)
            {
                Services.PointOfSale.POSItems = POSItems;
                await ContentPage.Navigation.PopAsync();
            }
        }
    }
}
