using System;
using System.Linq;
using System.IO;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Controls;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Syncfusion.XForms.ComboBox;
using System.ComponentModel;

namespace ZendaDex.Core.Views
{
    public partial class ContractFulfillmentDeliveryView : ContractFulfillmentDeliveryViewBase
    {
        public PricesObj selectedItem;
        
        public ContractFulfillmentDeliveryView(IAppServices service) : base(service)
        {
            InitializeComponent();

            ViewModel.CurrentContract = IOC.Services.ContractFulfillment.CurrentContract;
        }

        public ContractFulfillmentDeliveryView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
            
            ViewModel.CurrentContract = IOC.Services.ContractFulfillment.CurrentContract;
        }
       
        // This tells the base class to create all "top level/main" controls so they can be placed on the view
        public override void CreateControls()
        {
            base.CreateControls();

            // Initialize tool bar options menu
            ViewModel.OptionsButton = new ToolbarItem { Command = ViewModel.OnOptionsClicked, Text = "..." };
            ToolbarItems.Add(ViewModel.OptionsButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //If Contract has a Delivery Date the check the box
            if (ViewModel.CurrentContract.DeliveryDate.HasValue)
            {
                enableDelivChk.IsChecked = true;
            }

            // If Contract has a Customer then set customer 
            if (Services.ContractFulfillment.Customer != null)
            {
                ViewModel.SelectedCustomer = Services.ContractFulfillment.Customer;

                ViewModel.MatchCustomerText = Services.ContractFulfillment.Customer.Name;
            }

            // With the box checked the picker uses its default format and shows the date;
            // otherwise the "..." format is applied so no real date is displayed.
            if (enableDelivChk.IsChecked)
            {
                deliveryDate.Format = "";
            }
            else
            {
                deliveryDate.Format = "...";
            }
            // Set Title of page with the contract # 
            ViewModel.TitleTxt = "Contract Fulfillment (" + ViewModel.CurrentContract.Ref + ")";

            // If Serial is scanned then set equal to the serial that was scanned
            if (IOC.Services.ContractFulfillment.CurrentSerial != null)
            {
                ViewModel.SerialItem = IOC.Services.ContractFulfillment.CurrentSerial;

                if (ViewModel.SerialItem != null)
                {
                    ViewModel.ItemDesc = ViewModel.SerialItem.Description;

                    #region Pricing
                    // Get our price
                    ViewModel.GetOurPrice();
                    #endregion
                }
            }
            // Make sure Serial is popualted from the currentContract
            if (!StringExtensions.IsEmpty(ViewModel.CurrentContract.Serial))
            {
                // Filling the entry in code fires no Unfocused event, so the inventory lookup is
                // called directly here.
                serialTxt.Text = ViewModel.CurrentContract.Serial;

                //Attempt to load the Instrument based on the SN and the Item 
                ViewModel.LoadSearchInventory(ViewModel.CurrentContract.Serial);
            }

            // If the Current Contract delivery date has been set then set the enableDeliveryDate check to true
            if (ViewModel.CurrentContract.DeliveryDate.HasValue)
            {
                enableDelivChk.IsChecked = true;
            }
            //If the enableDelivChk is checked clear the date picker format
            if (enableDelivChk.IsChecked)
            {
                deliveryDate.Format = "";
            }
            else
            {
                deliveryDate.Format = "...";
            }
            // Check the locked status on the current contract and enable the page only if the contract is locked.
            if (IOC.Services.ContractFulfillment.CurrentContract.LockedBy.IsEmpty())
            {
                SetEnabledStatus(false);
            }
            else
            {
                SetEnabledStatus(true);
            }

            // Make note button bold if contract has notes
            if (!ViewModel.CurrentContract.Notes.IsEmpty())
            {
                notesBtn.FontAttributes = FontAttributes.Bold;
            }

            // check to see if accessories have been added from scanning
            if (Services.ContractFulfillment.AccessoriesUpdated)
            {
                ViewModel.RefreshAccessories();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // CurrentSerial is cleared on leaving so a serial scanned for this visit is not
            // applied again when the page next appears; a scanner returning here sets it afresh.
            IOC.Services.ContractFulfillment.CurrentSerial = null;
        }

        private async void scanButton_Clicked(object sender, EventArgs e)
        {
            bool perm = await Utils.CameraPermissions(this);

            if (!perm)
            {
                return;
            }

            // The empty callback means a cancelled scan leaves the serial entry unchanged.
            await IOC.Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                if (code.IsNotEmpty())
                {
                    // Setting the text in code does not fire Unfocused, so a focused entry is
                    // unfocused right after; otherwise the lookup is called directly.
                    serialTxt.Text = code;
                    if (serialTxt.IsFocused)
                        serialTxt.Unfocus();
                    else
                        ViewModel.LoadSearchInventory(code);
                }
            }, () => { }, "");
        }

        private void ourPriceLbl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null) return;
            if (e.PropertyName != "Text") return;
            if (ourPriceLbl == null) return;

            // The label is hidden when the price is exactly zero, so a real zero price is never
            // shown.
            if (ViewModel.OurPrice == 0)
            {
                ourPriceLbl.IsVisible = false;
            }
            else
            {
                ourPriceLbl.IsVisible = true;
            }
        }

        // When the "Serial Number" field on the UI loses focus call LoadSearchInventory to 
        // see if there is an item in inventory with that serial number.
        private void SerialEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.LoadSearchInventory(serialTxt.Text);
        }


        private void submitButton_Clicked(object sender, EventArgs e)
        {
            ViewModel.Serial = serialTxt.Text;

            // Get the Price / Cost of the serial from the override field
            selectedItem = cboPriceOverride.SelectedItem as PricesObj;
            // It's an override here and if selected item is null then the text was typed directly into the text box and not chosen
            string cboDS = Regex.Replace(cboPriceOverride.Text, "[^.0-9]", "");
            // CashPrice is set before SubmitButtonClicked so the submit reads the current override
            // value.
            ViewModel.CashPrice = Utils.TryParseD(cboDS, 0.00m);

            ViewModel.SubmitButtonClicked();
        }

        private async void cancelButton_Clicked(object sender, EventArgs e)
        {
            // Clearing the shared contract before popping means the next view must not expect it
            // to be set.
            IOC.Services.ContractFulfillment.CurrentContract = null;
            await Navigation.PopAsync();
        }

        private void notesButton_Clicked(object sender, EventArgs e)
        {
            UnfinishedContractPopup.ShowPopup(ViewModel.CurrentContract)
                .ShowOnBackground()
                .OnClose(OnClosePopup);
        }

        private void OnClosePopup()
        {
            if (!ViewModel.CurrentContract.Notes.IsEmpty())
            {
                notesBtn.FontAttributes = FontAttributes.Bold;
            }
        }

        private void packingSlipBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.GetPackingSlip(new EventHandler(afterFinish));
        }

        private void afterFinish(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // The sender carries the packing slip as a Base64 string; any other sender type
                // throws on this cast.
                var bytes = ((string)sender).Base64DecodeRaw();

                if (bytes != null)
                {
                    // The stream is passed to the PDF view and is not disposed here.
                    Stream pdfStream = new MemoryStream(bytes);
                    if (pdfStream != null)
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IOC.Services.Navigation.Push<PdfViewModel>(pdfStream);
                        });
                }
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public void lockBtn_Clicked(object sender, EventArgs e)
        {
            // LockStr names the action the button offers, so "LOCK" enables editing before the
            // lock is sent to the server.
            if (ViewModel.LockStr == "LOCK")
            {
                // Lock Contract
                SetEnabledStatus(true);
                ViewModel.SetLockStatus("LOCK");
            }
            else
            {
                // Unlock Contract
                SetEnabledStatus(false);
                ViewModel.SetLockStatus("UNLOCK");
            }
        }
        /// <summary>
        /// Sets the main fields on the contract creation page to enabled or disbled depending on locked status.
        /// </summary>
        /// <param name="enabled">If true then everything except lock / unlock will be enabled.</param>
        public void SetEnabledStatus(bool enabled = false)
        {
            serialTxt.IsEnabled = enabled;
            accessoryGrid.IsEnabled = enabled;
            enableDelivChk.IsEnabled = enabled;
            deliveryDate.IsEnabled = enabled;
            customerBtn.IsEnabled = enabled;
            notesBtn.IsEnabled = enabled;
            cboPriceOverride.IsEnabled = enabled;
            // Change color of button to indicate if button is clickable or not
            if (enabled)
            {
                ViewModel.ButtonColor = Color.SteelBlue;
            }
            else
            {
                ViewModel.ButtonColor = Color.LightGray;
            }
        }

        public void unlockBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.SetLockStatus("UNLOCK");
        }

        public void descLbl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null) return;
            if (e.PropertyName != "Text") return;
            if (descLbl == null) return;

            if (ViewModel.ItemDesc.IsEmpty())
            {
                descLbl.IsVisible = false;
            }
            else
            {
                descLbl.IsVisible = true;
            }
        }

        public void instrumentDescLbl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public void deliveryDate_Focused(object sender, FocusEventArgs e)
        {
            // Focusing the picker checks the box, whose CheckedChanged handler then copies the
            // picker date into the view model.
            if (!enableDelivChk.IsChecked)
                enableDelivChk.IsChecked = true;
        }

        public void enableDelivChk_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // If enable delivery date check box is checked then clear the date picker format and set the delivery date 
            // from the date picker. Otherwise reset the date picker format.
            ViewModel.DelivDateEnabled = enableDelivChk.IsChecked;
            if (enableDelivChk.IsChecked)
            {
                deliveryDate.Format = "";
                // The date is copied only when the box becomes checked; unchecking does not clear
                // ViewModel.DeliveryDate.
                ViewModel.DeliveryDate = deliveryDate.Date;
            }
            else
            {
                deliveryDate.Format = "...";
            }
        }

        public void cboPriceOverride_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
        }

        public void customerBtn_Clicked(object sender, EventArgs e)
        {
            // Resetting this flag keeps customer search from routing on to the Ownership view.
            Services.ContractFulfillment.FromCustomerSearch = false;//This is set to false so the Navigation does not unnecessarily go to the Ownership View
            Services.Navigation.Push<MatchCustomersViewModel>();
        }
    }
}
