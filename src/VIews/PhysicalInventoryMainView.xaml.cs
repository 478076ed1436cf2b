/*
 * Code-behind for the physical inventory scan screen. Shared state lives in
 * Services.PhysicalInventory, and each appearance reads it: the quantity prompt flag, the selected
 * location and any pending search item. The records and choices are written back when the page
 * disappears, so the scanner and detail pages can read them. Items are entered by typing or
 * scanning into scanItemTxt. The camera scanner opens from ExpandBtn, and that button's position
 * comes from the cached ScannerPosition setting. Submitting asks for confirmation and a batch
 * name, and then may open the error items page.
 */
using Xamarin.Forms;
using System;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Models;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Linq;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Buttons;
using ZendaDex.Core.Classes;
using Xamarin.Essentials;

namespace ZendaDex.Core.Views
{
    public partial class PhysicalInventoryMainView : PhysicalInventoryMainViewBase
    {
        public PhysicalInventoryMainView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public PhysicalInventoryMainView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetPosition();

            // The service value wins only when it is set and differs from the cache. For example,
            // service true and cache false gives true. A null service value falls back to the
            // cache.
            if (Services.PhysicalInventory.PromptForQty != null && Services.PhysicalInventory.PromptForQty != Services.Cache.PhysicalPromptForQty)
            {
                ViewModel.PromptForQty = (bool)IOC.Services.PhysicalInventory.PromptForQty;
            }
            else
            {
                ViewModel.PromptForQty = IOC.Services.Cache.PhysicalPromptForQty;
            }

            // Location info is fetched only when no location is selected and ForceLoc is false.
            if(Services.PhysicalInventory.SelectedLocation == null && !ViewModel.ForceLoc)
            {
                ViewModel.GetLocationInfo();
            }

            // Looks up a search item left in the service, such as one from the scanner page, each
            // time the page appears.
            if (!Services.PhysicalInventory.SearchInventoryItem.IsEmpty())
            {
                ViewModel.GetScannedItem(Services.PhysicalInventory.SearchInventoryItem);
            }

            // Shows a placeholder until a location is chosen.
            ViewModel.SelectedLocation = (Services.PhysicalInventory.SelectedLocation == null ? "Please Select Location" : Services.PhysicalInventory.SelectedLocation.Desc);

            ViewModel.RefreshList();

          
            // Focuses the entry so the next scan goes straight into it.
            this.scanItemTxt.Focus();
        }

        protected override void OnDisappearing()
        {
            // Written back before base.OnDisappearing so the next page, and this page's next
            // OnAppearing, see the current records and choices. The records are also kept in
            // Application.Current.Properties.
            Services.PhysicalInventory.PromptForQty = ViewModel.PromptForQty;
            Services.PhysicalInventory.InventoryRecords = ViewModel.InventoryRecords;
            Services.PhysicalInventory.ExceptionChoice = ViewModel.SelectedItemNotFoundOption;
            (Xamarin.Forms.Application.Current.Properties)["InventoryRecords"] = ViewModel.InventoryRecords;
            base.OnDisappearing();
            
        }

        void GetPosition()
        {
            //Set the location of the button for the physical inventory
            if (!IOC.Services.Cache.ScannerPosition.IsEmpty())
            {
                if (IOC.Services.Cache.ScannerPosition == "Top Left")
                {
                    ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                    ExpandBtn.VerticalOptions = LayoutOptions.Start;
                }
                else if (IOC.Services.Cache.ScannerPosition == "Top Right")
                {
                    ExpandBtn.HorizontalOptions = LayoutOptions.End;
                    ExpandBtn.VerticalOptions = LayoutOptions.Start;
                }
                else if (IOC.Services.Cache.ScannerPosition == "Middle Left")
                {
                    ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                    ExpandBtn.VerticalOptions = LayoutOptions.Center;
                }
                else if (IOC.Services.Cache.ScannerPosition == "Middle Right")
                {
                    ExpandBtn.HorizontalOptions = LayoutOptions.End;
                    ExpandBtn.VerticalOptions = LayoutOptions.Center;
                }
                else if (IOC.Services.Cache.ScannerPosition == "Bottom Left")
                {
                    ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                    ExpandBtn.VerticalOptions = LayoutOptions.End;
                }
                else
                {
                    ExpandBtn.HorizontalOptions = LayoutOptions.End;
                    ExpandBtn.VerticalOptions = LayoutOptions.End;
                }
            }
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The "..." toolbar item is kept on the view model, and tapping it runs its
            // OnOptionsClicked command.
            ViewModel.OptionsButton = new ToolbarItem
            {
                Command = ViewModel.OnOptionsClicked,
                Text = "..."
            };
            ToolbarItems.Add(ViewModel.OptionsButton);
        }



        #region Button/Event Handlers

        public async void submitBtn_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            // A null list and an empty list both count as nothing scanned, and the page stops
            // there with an alert.
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                IsLoading = false;
                await DisplayAlert("No Items", "You have no scanned items to spot check.", "Ok");
            }
            else
            {
                var action = await DisplayAlert("Spot Check", "Are you sure to submit scanned items to AIM?", "Yes", "No");
                if (action)
                {
                    IsLoading = false;  
                    // DisplayPromptAsync returns null on Cancel, so only OK goes on, even with an
                    // empty batch name.
                    string result = await DisplayPromptAsync("", "Input Batch Name","OK","Cancel","Batch Name");
                    if (result!=null)
                    {
                        // The error items page opens only when CheckScannedItems returns true.
                        // Otherwise the user stays on this page.
                        if (ViewModel.CheckScannedItems(result))
                        {
                            IsLoading = false;
                            await Navigation.PushAsync(new PhysicalInventoryErrorItemsView());                          
                        }
                        
                    }
                   
                }
                else
                {
                    IsLoading = false;
                }
            }


        }

        public async void ExpandBtn_Clicked(object sender, EventArgs e)
        {
            // This only checks the camera permission and does not request it. A status other than
            // Granted sends the user to the device settings.
            var scanPermissions = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (scanPermissions != PermissionStatus.Granted)
            {
                await DisplayAlert("Alert!", "Please enable camera permissions for AIM Mobile in your device settings.", "OK");
            }
            else
            {
                //Go to scanner view with this property as instance
                Services.PhysicalInventory.PromptForQty = ViewModel.PromptForQty;
                Services.Navigation.Push<PhysicalInventoryScannerViewModel>();
            }
           
        }

        #endregion

        #region Picker Events
        public void exceptionPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Stored on both the view model and the service so the choice is the same on return.
            ViewModel.SelectedItemNotFoundOption = exceptionPicker.SelectedItem.ToString();
            Services.PhysicalInventory.ExceptionChoice = exceptionPicker.SelectedItem.ToString();
        }


        #endregion

        #region ListView Events
        public void physicalList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, and this check ends
            // that second call.
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }

            InventoryLookupModel InventoryRecord = (InventoryLookupModel)e.SelectedItem;
            Services.PhysicalInventory.SelectedItem = InventoryRecord;
             // The push is not awaited, so the row is deselected right away.
             Navigation.PushAsync(new PhysicalInventoryItemDetailsView());

            ((ListView)sender).SelectedItem = null; // de-select the row after tapping
        }
        #endregion

        #region Entry Events
        public void scannedItemTxt_Unfocused(object sender, FocusEventArgs e)
        {
            // The early return stops an empty entry from starting a lookup when focus leaves it.
            if(scanItemTxt.Text.IsEmpty())
            {
                return;
            }

            ViewModel.GetScannedItem(scanItemTxt.Text);

            // Clears the entry and takes focus back so the scanner can enter the next code.
            scanItemTxt.Text = "";
            scanItemTxt.Focus();

           
        }

        public void scanItemTxt_Focused(object sender, FocusEventArgs e)
        {
           
        }
        #endregion
        public override void InitlizeView()
        {
            base.InitlizeView();
            // Loads the location list once when the view is set up.
            ViewModel.GetLocations();
        }
    }
}
