/*
 * Lets the user change the scanned quantity of, or remove, one record in the inventory list kept
 * by the scan-for-import service. Each constructor reads that list from Services.ScanForImport;
 * the selected record comes from the caller, from the service, or not at all, depending on the
 * overload. Update turns the entered text into an integer, writes it to the selected record's
 * ScanQuantity, stores that record back as the service's selected item and moves it to the end of
 * the list. Delete drops the selected record and hands the list back to the service. Both work on
 * SelectedItem, so a record must be selected first.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZendaDex.Core;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ScanForImportItemViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
            
        private InventoryLookupModel selectedItem;
        public InventoryLookupModel SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private ObservableCollection <InventoryLookupModel> inventoryRecords;
        public ObservableCollection<InventoryLookupModel> InventoryRecords
        {
            get => inventoryRecords;
            set
            {
                OnPropertyChanged(inventoryRecords = value);
            }
        }

        public ScanForImportItemViewModel(IAppServices services) : base(services)
        {
            InventoryRecords = this.Services.ScanForImport.InventoryRecords;
        }
        public ScanForImportItemViewModel(IAppServices services, InventoryLookupModel details) : base(services)
        {
            SelectedItem = details;
            selectedItem = details;
            InventoryRecords = this.Services.ScanForImport.InventoryRecords;
        }

        /// <summary>
        /// Relies on the base class to supply Services, since no services argument is passed in.
        /// </summary>
        public ScanForImportItemViewModel()
        {
            // Writes the field directly, so no change notification is raised for SelectedItem
            // here.
            selectedItem = this.Services.ScanForImport.SelectedItem;
            InventoryRecords = this.Services.ScanForImport.InventoryRecords;
        }
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void Update(string result)
        {
            // The record is captured before removal because the same object is edited and put back
            // below.
            var temp = SelectedItem;
            // Removing and re-adding makes the observable collection raise change events, so the
            // list redraws the edited row, now placed at the end. A result that is not a whole
            // number leaves the item as it was.
            if (!int.TryParse(result, out var quantity))
                return;
            InventoryRecords.Remove(SelectedItem);
            temp.ScanQuantity = quantity;
            // Keeps the service's selection in step with this view model's SelectedItem.
            Services.ScanForImport.SelectedItem = temp;
            SelectedItem = temp;
            InventoryRecords.Add(temp);
        }

        public void Delete(bool confirmation)
        {
            // ObservableCollection.Remove leaves the list unchanged when the item is not in it.
            InventoryRecords.Remove(SelectedItem);
            this.Services.ScanForImport.InventoryRecords = InventoryRecords;
        }
    }
}
