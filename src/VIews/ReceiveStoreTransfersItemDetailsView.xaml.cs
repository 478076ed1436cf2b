/*
 * Shows the details of one received transfer line item, with its own view model as binding
 * context. The starting quantity comes from the selected line item's QtyIn. The user can change
 * the quantity through a numeric prompt or delete the item after confirming, and the view model
 * applies both changes.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public partial class ReceiveStoreTransfersItemDetailsView : ContentPage
    {
        public ReceiveStoreTransfersItemDetailsViewModel ReceiveStoreTransfersItemDetailsVM;
        /// <summary>
        /// The default of 1 is always replaced in the constructor by the selected line item's
        /// quantity.
        /// </summary>
        public decimal initialQuantity = 1;
        public ReceiveStoreTransfersItemDetailsView()
        {
            InitializeComponent();
            ReceiveStoreTransfersItemDetailsVM = new ReceiveStoreTransfersItemDetailsViewModel();
            BindingContext = ReceiveStoreTransfersItemDetailsVM;
            // SelectedLineItem must already be set when the page is built, or reading QtyIn
            // throws.
            initialQuantity = ReceiveStoreTransfersItemDetailsVM.SelectedLineItem.QtyIn;
        }

        async void saveButton_Clicked(object sender, EventArgs e)
        {
            // Save only pops the page; all changes were already made through Update or Delete.
            await Navigation.PopAsync();
        }

        void updateButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => {
                // Cancel returns null, which fails the string pattern, so nothing updates.
                // maxLength 3 allows at most three characters, for example up to 999.
                if (await DisplayPromptAsync("Quantity", "Update item quantity", "OK", "Cancel", maxLength: 3, keyboard: Keyboard.Numeric, initialValue: initialQuantity.ToString()) is string quantity)
                {
                    // A true result means the entered quantity went over the received quantity and
                    // the excess became a new overshipment item.
                    if (ReceiveStoreTransfersItemDetailsVM.Update(quantity))
                    {
                        await DisplayAlert("Alert", "Quantity transfer exceeds quantity received. A new item is added with the excess quantity transfer tagged as an overshipment.", "OK");
                    }
                    else if(!Utils.IsEmpty(ReceiveStoreTransfersItemDetailsVM.ErrorMessageStr))
                    {
                        await DisplayAlert("Alert", ReceiveStoreTransfersItemDetailsVM.ErrorMessageStr, "OK");
                    }                    
                }
                // Runs on both OK and Cancel, so an old error message is never shown after the
                // next prompt.
                ReceiveStoreTransfersItemDetailsVM.ErrorMessageStr = "";
            });
        }

        void deleteButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => {
                var answer = await DisplayAlert("Delete Item", "Are you sure to delete this item?", "Yes", "No");
                if (answer)
                {
                    // answer is always true on this branch.
                    ReceiveStoreTransfersItemDetailsVM.Delete(answer);
                    await Navigation.PopAsync();
                }
            });
        }
    }
}
