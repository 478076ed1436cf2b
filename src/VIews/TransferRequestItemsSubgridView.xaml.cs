/*
 * A page that creates its own view model, binds it, and on the OK button runs the view model's Ok
 * before leaving the page.
 */
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.VIews
{
    public partial class TransferRequestErrorItemsView : ContentPage
    {
        TransferRequestErrorItemsViewModel transferRequestErrorItemsVM;
        public TransferRequestErrorItemsView()
        {
            InitializeComponent();
            // The same instance serves as binding context and handles the click.
            transferRequestErrorItemsVM = new TransferRequestErrorItemsViewModel();
            BindingContext = transferRequestErrorItemsVM;

        }

        void okButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Ok runs before the page is popped off the navigation stack.
            transferRequestErrorItemsVM.Ok();
            this.Navigation.PopAsync();
        }
    }

}
