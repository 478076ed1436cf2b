/*
 * Detail page for one scanned transfer item: it creates its own view model, remembers that item's
 * scan quantity, and passes the answers from a quantity prompt and a delete confirmation to the
 * view model's Update and Delete methods.
 */
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class TransferRequestItemDetailsView : ContentPage
    {
        public TransferRequestItemDetailsViewModel transferRequestItemDetailsVM;
        /// <summary>
        /// Starts at 1 but is replaced in the constructor by the selected item's ScanQuantity, and
        /// it prefills the quantity prompt.
        /// </summary>
        public int initialQuantity = 1;

        public TransferRequestItemDetailsView()
        {
            InitializeComponent();
            transferRequestItemDetailsVM = new TransferRequestItemDetailsViewModel();
            BindingContext = transferRequestItemDetailsVM;
            // The view model's SelectedItem must already be non-null here, or reading ScanQuantity
            // throws a NullReferenceException.
            initialQuantity = transferRequestItemDetailsVM.SelectedItem.ScanQuantity;
        }

        async void saveButton_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void updateButton_Clicked(object sender, System.EventArgs e)
        {
            // A cancelled prompt returns null and a cleared entry returns empty text, and both
            // skip the update below.
            var result = await DisplayPromptAsync("Quantity", "Update item quantity", maxLength: 3, keyboard: Keyboard.Numeric, initialValue:initialQuantity.ToString());
            if (!string.IsNullOrEmpty(result))
            {
                transferRequestItemDetailsVM.Update(result);
            }          
        }

        private async void deleteButton_Clicked(object sender, System.EventArgs e)
        {
            var delete = await DisplayAlert("Delete Item", "Are you sure to delete this item?", "Yes", "No");
            if (delete)
            {
                transferRequestItemDetailsVM.Delete(delete);
                await Navigation.PopAsync();                
            }            
        }
    }
 }
