/*
 * Code-behind for a page that collects barcodes for a store-to-store transfer. A barcode can come
 * from a ZXing camera scan or be typed into a prompt. Both paths write the barcode text into the
 * view model's ScannedItem property, and the view model handles it from there.
 */
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferStoreToStoreScannedItemsView : ContentPage
    {
        public TransferStoreToStoreScannedItemsViewModel transferStoreToStoreVM;

        public TransferStoreToStoreScannedItemsView()
        {
            InitializeComponent();

            transferStoreToStoreVM = new TransferStoreToStoreScannedItemsViewModel();
            this.BindingContext = transferStoreToStoreVM;
        }

        void ZXingScannerView_OnScanResult(ZXing.Result scanResult)
        {
            // The ScannedItem assignment is marshalled onto the UI thread because it can drive
            // bound controls.
            Device.BeginInvokeOnMainThread(() =>
            {
                ((TransferStoreToStoreScannedItemsViewModel)this.BindingContext).ScannedItem = scanResult.ToString();
            });
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            string action;

            // A max length of -1 means no length limit, and a null keyboard means the default
            // keyboard is used.
            action = await DisplayPromptAsync("Barcode", "Input Barcode", "OK", "Cancel", placeholder: null, -1, null, "");

            if (action != null && !action.Equals(""))
            {
                ((TransferStoreToStoreScannedItemsViewModel)this.BindingContext).ScannedItem = action;
            }
        }
    }
}
