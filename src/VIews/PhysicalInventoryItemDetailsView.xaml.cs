/*
 * Code-behind for a XAML page that shows one physical-inventory item and lets the user change its
 * quantity or delete it. The constructor creates the page's own view model and binds the page to
 * it. The button handlers pass the user's answers to that view model and pop the page off the
 * navigation stack.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Classes;
using PCLStorage;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using ZXing;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhysicalInventoryItemDetailsView : ContentPage
    {
        public PhysicalInventoryItemDetailsViewModel PhysicalInventoryItemDetailsVM;
        public int initialQuantity = 1;
        public PhysicalInventoryItemDetailsView()
        {
            InitializeComponent();

            PhysicalInventoryItemDetailsVM = new PhysicalInventoryItemDetailsViewModel();
            this.BindingContext = PhysicalInventoryItemDetailsVM;
            // This value is not refreshed anywhere in this class, so the quantity prompt keeps
            // offering the starting scan quantity even after Update runs.
            initialQuantity = PhysicalInventoryItemDetailsVM.SelectedItem.ScanQuantity;
        }

        private async void saveButton_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        private async void updateButton_Clicked(object sender, EventArgs e)
        {
            string action;
            // A max length of 3 limits entries to three characters, so the largest value is 999.
            // Cancel returns null.
            action = await DisplayPromptAsync("Quantity", "Update item quantity", "OK", "Cancel", placeholder: null, 3, Keyboard.Numeric, initialQuantity.ToString());

            // Cancel (null) and an empty entry are both ignored, so Update only gets non-empty
            // text. The text is passed on as it is, without being parsed here.
            if (action != null && !action.Equals(""))
            {
                PhysicalInventoryItemDetailsVM.Update(action);
            }
        }

        private async void deleteButton_Clicked(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Delete Item", "Are you sure to delete this item?", "Yes", "No");
            if (answer)
            {
                // This line is only reached after the user taps Yes, so the argument is always
                // true.
                PhysicalInventoryItemDetailsVM.Delete(answer);
                await this.Navigation.PopAsync();
            }
        }
    }
}
