/*
 * Code-behind for a XAML page that shows one transfer-out item through a view model it creates and
 * uses as its binding context. The buttons pop the page, prompt for a new quantity, or confirm and
 * then delete the item before popping.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class TransferInventoryOutItemView : ContentPage
    {
        public TransferInventoryOutItemViewModel TransferInventoryOutItemVM;
        public int initialQuantity = 1;

        public TransferInventoryOutItemView()
        {
            InitializeComponent();
            TransferInventoryOutItemVM = new TransferInventoryOutItemViewModel();
            BindingContext = TransferInventoryOutItemVM;
            // Read once at construction, so the quantity prompt always opens with the item's scan
            // quantity as it was when the page was built.
            initialQuantity = TransferInventoryOutItemVM.SelectedItem.ScanQuantity;

        }

       

        private async void saveButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void updateButton_Clicked(object sender, EventArgs e)
        {
            // The prompt allows at most 3 characters on a numeric keyboard, so typed values run up
            // to 999.
            string result = await DisplayPromptAsync("Quantity", "Update item quantity", "OK", "Cancel", null, 3, Keyboard.Numeric, initialQuantity.ToString());
            // Cancel or blank input gives a null or empty result, and the view model is left
            // unchanged.
            if (!string.IsNullOrEmpty(result))
            {
                TransferInventoryOutItemVM.Update(result);
            }
            
        }



        private async void deleteButton_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert("Delete Item", "Are you sure to delete this item?", "Yes", "No");
            // Delete and navigation only run when the user picks "Yes".
            if (result)
            {
                TransferInventoryOutItemVM.Delete(result);
                await Navigation.PopAsync();
            }
        }

       


    }
}
