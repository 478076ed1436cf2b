/*
 * Xamarin.Forms page that builds its own view model, binds to it, and on the OK button tells the
 * view model first and then pops itself off the navigation stack.
 */
using System;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class TransferStoreToStoreErrorItemsView : ContentPage
    {
        /// <summary>
        /// Same instance as the binding context, so Ok acts on what the XAML bindings show.
        /// </summary>
        TransferStoreToStoreErrorItemsViewModel TransferStoreToStoreErrorItemsVM;


        public TransferStoreToStoreErrorItemsView()
        {
            InitializeComponent();

            // Create an instance of the ViewModel
            TransferStoreToStoreErrorItemsVM = new TransferStoreToStoreErrorItemsViewModel();

            // Set the binding context to the ViewModel
            this.BindingContext = TransferStoreToStoreErrorItemsVM;
        }

        private void okButton_Clicked(object sender, EventArgs e)
        {
            TransferStoreToStoreErrorItemsVM.Ok();
            // Ok runs first, while the page is still on the stack.
            Navigation.PopAsync();
        }
    }
}
