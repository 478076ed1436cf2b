/*
 * Edit page for one scanned record. It builds its own view model and offers a numeric prompt to
 * change the record's quantity. Deleting needs a confirmation and then returns to the previous
 * page, as Save does.
 */
using System;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public partial class ScanForImportItemView : ContentPage
    {
        public ScanForImportItemViewModel ScanForImportItemVM;
        public int initialQuantity = 1;

        public ScanForImportItemView()
        {
            InitializeComponent();

            ScanForImportItemVM = new ScanForImportItemViewModel();
            BindingContext = ScanForImportItemVM;

            // Read once at construction, and the quantity prompt opens prefilled with this value.
            initialQuantity = ScanForImportItemVM.SelectedItem.ScanQuantity;
        }

        private async void saveButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void updateButton_Clicked(object sender, EventArgs e)
        {
            // Input is capped at three characters on a numeric keyboard, for example 999. Cancel
            // returns null and a cleared box returns empty, and both skip Update.
            string result = await DisplayPromptAsync("Quantity", "Update item quantity", "OK", "Cancel", null, 3, Keyboard.Numeric, initialQuantity.ToString());
            if (!string.IsNullOrEmpty(result))
            {
                ScanForImportItemVM.Update(result);
            }
        }

        private async void deleteButton_Clicked(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Delete Item", "Are you sure to delete this item?", "Yes", "No");
            if (answer)
            {
                ScanForImportItemVM.Delete(answer);
                await Navigation.PopAsync();
            }
        }
    }
}
