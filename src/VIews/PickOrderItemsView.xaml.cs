/*
 * A Xamarin.Forms page for picking quantities of customer order items, where each row's controls
 * are bound to a CustomerOrderItem that the handlers change directly. Toggling a row's switch
 * either fills its current pick with the quantity still remaining or clears it. Leaving a row's
 * quantity entry checks the typed value and sets the item's Picked flag. The submit button hands
 * the items to the view model. After the base setup, InitlizeView turns on edit mode and the
 * back-button override.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickOrderItemsView : PickOrderItemsViewBase
    {
        public PickOrderItemsView()
        {
            InitializeComponent();
        }

        public PickOrderItemsView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public PickOrderItemsView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            OverrideBackButton = true;
            EditMode = true;
        }

        private void submitBtn_Clicked(object sender, EventArgs e)
        {
            // Submission is left entirely to the view model; the page adds no checks of its own
            // here.
            ViewModel.SubmitItems();
        }

        private void dlvrdSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            var dlvrSwitch = sender as Switch;
            if (dlvrSwitch != null)
            {

                // Each row's switch is bound to its own order item, so the item comes from the
                // sender's BindingContext.
                CustomerOrderItem item = dlvrSwitch.BindingContext as CustomerOrderItem;
                if (item != null)
                {
                    if (dlvrSwitch.IsToggled)
                    {
                        // The switch fills the pick only when nothing is picked yet, so a count
                        // already entered survives toggling on; for example, Quantity 10 and
                        // QuantityPicked 4 give CurrentlyPicked 6.
                        if (item.CurrentlyPicked == 0)
                        {
                            item.CurrentlyPicked = item.Quantity - item.QuantityPicked;
                        }
                    }
                    else
                    {
                        // Switching off drops the whole current pick for that item.
                        item.CurrentlyPicked = 0;
                    }
                }
            }
        }


        private void currQtyEntry_Unfocused(object sender, FocusEventArgs e)
        {
            var entry = sender as Entry;
            if (entry != null)
            {
                CustomerOrderItem oi = entry.BindingContext as CustomerOrderItem;
                if (oi != null)
                {
                    // Text that does not parse as a decimal leaves the item untouched and shows no
                    // alert.
                    if (!decimal.TryParse(entry.Text, out decimal currPicked))
                    {
                        return;
                    }

                    // The upper bound is the quantity still remaining. For example, Quantity 10
                    // and QuantityPicked 4 allow at most 6. On either alert, Picked keeps its
                    // previous value.
                    if (currPicked > oi.Quantity - oi.QuantityPicked)
                    {
                        DisplayAlert("Alert!", "Current picked quantity cannot be greater that items remaining to be picked.", "OK");
                        return;
                    }

                    if (currPicked < 0)
                    {
                        DisplayAlert("Alert!", "Current picked quantity cannot be less than 0.", "OK");
                        return;
                    }

                    // Zero marks the item unpicked, and any value above zero up to the remaining
                    // quantity marks it picked.
                    if (currPicked == 0)
                    {
                        oi.Picked = false;
                        return;
                    }

                    oi.Picked = true;
                }
            }
        }
    }
}
