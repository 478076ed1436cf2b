/*
 * Lets the user choose a discount mode and enter a blanket discount for the point-of-sale items.
 * The picker handler and OnAppearing keep the picker text and PointOfSale's selected mode in step,
 * and the Done handler copies the view model's discount into PointOfSale before popping the page.
 */
using System;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiscountsView : DiscountsViewBase
	{
		/// <summary>
		/// Mode looked up from the picker's text; also stored on PointOfSale.
		/// </summary>
		DiscountModeModel selectedDiscountMode;

		public DiscountsView()
		{
			InitializeComponent();
		}

		public DiscountsView(IAppServices service) : base(service)
		{
			InitializeComponent();

		}


		async void DoneUpdate_Clicked(object sender, EventArgs e)
		{
			// A null or empty item list stops here, leaving PointOfSale unchanged.
			if (Services.PointOfSale.POSItems == null || Services.PointOfSale.POSItems.Count <= 0)
			{
				await DisplayAlert("No Items", "You have no scanned items to discount.", "Ok");
				return;
			}
			else if (ViewModel.BlanketDiscount < 0)
			{
				await DisplayAlert("Alert", "Invalid discount amount.", "Ok");
				return;
			}

			Services.PointOfSale.BlanketDiscount = ViewModel.BlanketDiscount;

			// Zero is accepted but marks the discount unavailable.
			if (Services.PointOfSale.BlanketDiscount > 0)
			{
				Services.PointOfSale.BlanketDiscountAvailable = true;
			}
			else
			{
				Services.PointOfSale.BlanketDiscountAvailable = false;
			}

			this.Services.Navigation.Pop();

		}

		#region Event Handlers
		void discModePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A negative index means nothing is selected, so the first entry is forced before the
			// lookup.
			if(discModePicker.SelectedIndex < 0)
			{
				discModePicker.SelectedIndex = 0;
				selectedDiscountMode = Services.PointOfSale.GetDiscountMode(discModePicker.Text);
			}else{
				selectedDiscountMode = Services.PointOfSale.GetDiscountMode(discModePicker.Text);
			}

			discModePicker.Text = selectedDiscountMode.Name;
			ViewModel.DiscountModeLbl = selectedDiscountMode.Name + " Discount:";
			Services.PointOfSale.SelectedDiscountMode = selectedDiscountMode;
			Services.PointOfSale.SelectedDiscountModeIndex = discModePicker.SelectedIndex;

		}
		#endregion Event Handlers

		protected override void OnAppearing()
		{
			base.OnAppearing();

			ViewModel.DiscountModes = Services.PointOfSale.DiscountModes;

			if(Services.PointOfSale.SelectedDiscountMode != null){
				discModePicker.Text = Services.PointOfSale.SelectedDiscountMode.Name;
			}else{
				// Without an earlier selection, the picker shows the "Blanket Percent" mode.
				discModePicker.Text = "Blanket Percent";
			}
		}
	}
}
