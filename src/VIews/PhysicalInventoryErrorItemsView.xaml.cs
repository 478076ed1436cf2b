/*
 * Page that builds its own view model, binds its XAML to it, and on OK calls the view model's Ok
 * before removing itself from the navigation stack.
 */
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	public partial class PhysicalInventoryErrorItemsView : ContentPage
	{
        PhysicalInventoryErrorItemsViewModel physicalInventoryErrorItems;
		public PhysicalInventoryErrorItemsView ()
		{
			InitializeComponent ();
            physicalInventoryErrorItems = new PhysicalInventoryErrorItemsViewModel();
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = physicalInventoryErrorItems;
        }

        private void okButton_Clicked(object sender, EventArgs e)
        {
            physicalInventoryErrorItems.Ok();
            // Runs after Ok is called.
            Navigation.PopAsync();
        }
    }
}
