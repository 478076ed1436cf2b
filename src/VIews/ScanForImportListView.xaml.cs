/*
 * Runs a scan-for-import list page. Typed or scanned codes go to the view model, and the page can
 * open a camera scanner, open one record, or import the whole list. Collected inventory records
 * move between pages through the shared Services.ScanForImport object. OnAppearing reloads the
 * records from it, selecting a row writes the records and the chosen item into it before the item
 * page opens, and OnDisappearing stores the last scanned item there.
 */
using System;
using System.Linq;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ScanForImportListView : ScanForImportListViewMain
    {
        public ScanForImportListViewModel ScanForImportListVM;

        public ScanForImportListView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            GetPosition();

            // The records are restored only when the shared object holds a list, so otherwise the
            // view model keeps its own.
            if (Services.ScanForImport.InventoryRecords != null)
            {
                ViewModel.InventoryRecords = Services.ScanForImport.InventoryRecords;
            }

            // Focus goes back to the entry so the next read from a hardware scanner lands there
            // without a tap.
            scannedItemTxt.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (ViewModel.LastScannedItem != null)
            {
                Services.ScanForImport.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        void GetPosition()
        {
            // With no saved position, the button keeps its XAML placement; any saved value not
            // matched below puts it bottom right.
            if (!IOC.Services.Cache.ScannerPosition.IsEmpty())
            {
                switch (IOC.Services.Cache.ScannerPosition)
                {
                    case "Top Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.Start;
                        break;
                    case "Top Right":
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.Start;
                        break;
                    case "Middle Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.Center;
                        break;
                    case "Middle Right":
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.Center;
                        break;
                    case "Bottom Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                    default:
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                }
            }
        }

        async void ExpandBtn_Clicked(object sender, EventArgs e)
        {

            // Leaves without navigating when camera permission is not granted.
            var cameraHasPermissions = await Utils.CameraPermissions(this);

            if (!cameraHasPermissions)
            {
                return;
            }

            Services.Navigation.Push<ScanForImportScannerViewModel>();

        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        void scannedItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end of this handler raises ItemSelected again
            // with a null item, and this check ends that second call.
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }

            var selectedItem = (InventoryLookupModel)e.SelectedItem;

            // The item page is built without arguments, so the records and the chosen row reach it
            // through the shared object and must be set before the push.
            Services.ScanForImport.InventoryRecords = ViewModel.InventoryRecords;
            Services.ScanForImport.SelectedItem = selectedItem;

            Navigation.PushAsync(new ScanForImportItemView());

            ((ListView)sender).SelectedItem = null;

        }

        void scannedItemTxt_Unfocused(object sender, FocusEventArgs e)
        {
            if (scannedItemTxt.Text.IsEmpty())
            {
                return;
            }

            // Unfocused fires each time the entry loses focus; text equal to the view model's
            // current SearchString is skipped so the same code is not looked up again.
            if(ViewModel.SearchString == scannedItemTxt.Text)
            {
                return;
            }

            ViewModel.GetScannedItem(scannedItemTxt.Text);
            scannedItemTxt.Text = "";
            scannedItemTxt.Focus();

        }

        async void importBtn_Clicked(object sender, EventArgs e)
        {
            // IsLoading stays true while the dialogs are shown, and each exit path below sets it
            // back to false.
            IsLoading = true;
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to import.", "Ok");
            }
            else
            {
                // Receive Inventory Mode refuses any record with a serial; other modes refuse type
                // "S" records lacking one.
                if (ViewModel.ReceiveInventoryMode == true)
                {
                    // For example, a single record with any non-empty Serial stops the import
                    // here, even if every other record has none.
                    if(ViewModel.InventoryRecords.Where(o => !string.IsNullOrEmpty(o.Serial)).ToList().Any())
                    {
                        IsLoading = false;
                        await DisplayAlert("Alert!", "Serialized items detected. Please remove serialize items to continue in Receive Inventory Mode", "Ok");
                        return;
                    }
                }
                else
                {
                    // For example, a record with InventoryType "S" and an empty Serial blocks the
                    // import, while a record of another type with no serial passes.
                    if (ViewModel.InventoryRecords.Where(o => o.InventoryType == "S" && string.IsNullOrEmpty(o.Serial)).ToList().Any())
                    {
                        IsLoading = false;
                        await DisplayAlert("Alert!", "Serial skus detected with no serial numbers. Please remove these items to continue.", "Ok");
                        return;
                    }
                }
             

                var result = await DisplayAlert("Import", "Are you sure to import these scanned items?", "Yes", "No");

                if (result == true)
                {
                    // "Scan for Import" is both the placeholder and the prefilled text, and -1
                    // means no length limit; cancelling or clearing the text gives a null or empty
                    // result, which stops the import.
                    var importResult = await DisplayPromptAsync("", "Input import description", "OK", "Cancel", "Scan for Import", -1, null, "Scan for Import");

                    if (!string.IsNullOrEmpty(importResult))
                    {
                        ViewModel.ImportScannedItems(importResult);
                    }
                    else
                    {
                        IsLoading = false;
                        return;
                    }

                }
            }

            IsLoading = false;
        }
    }
}
