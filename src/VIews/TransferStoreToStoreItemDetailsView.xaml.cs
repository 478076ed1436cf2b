/*
 * Shows one scanned transfer item and lets the user change its quantity or remove it. The
 * constructor creates its own view model and binds the page to it. Update opens a numeric prompt
 * of up to 3 characters, prefilled with the quantity read at construction, and passes the text to
 * the view model. Delete asks for confirmation, deletes, then closes the page; Save only closes
 * it.
 */
using System;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class TransferStoreToStoreItemDetailsView : ContentPage
    {
        public TransferStoreToStoreItemDetailsViewModel TransferStoreToStoreItemDetailsVM;
        public int initialQuantity = 1;

        public TransferStoreToStoreItemDetailsView()
        {
            InitializeComponent();
            TransferStoreToStoreItemDetailsVM = new TransferStoreToStoreItemDetailsViewModel();
            BindingContext = TransferStoreToStoreItemDetailsVM;
            // This is read once, so the prompt keeps offering the quantity from when the page was
            // built, not one changed by a later Update.
            initialQuantity = TransferStoreToStoreItemDetailsVM.SelectedItem.ScanQuantity;
        }

        async void saveButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void updateButton_Clicked(System.Object sender, System.EventArgs e)
        {
            var result = await DisplayPromptAsync("Quantity", "Update item quantity", "OK", "Cancel",
                                                  null, 3, keyboard: Keyboard.Numeric,
                                                  initialValue: initialQuantity.ToString());
            // Cancel gives null and an empty entry gives an empty string, so neither one reaches
            // Update.
            if (result != null && !result.Equals(""))
            {
                TransferStoreToStoreItemDetailsVM.Update(result);
            }
        }

        async void deleteButton_Clicked(System.Object sender, System.EventArgs e)
        {
            var result = await DisplayAlert("Delete Item", "Are you sure to delete this item?", "Yes", "No");
            if (result)
            {
                TransferStoreToStoreItemDetailsVM.Delete(result);
                await Navigation.PopAsync();
            }
        }
    }
}
