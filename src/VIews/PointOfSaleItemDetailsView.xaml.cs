/*
 * Shows one point-of-sale line item and lets the user change its quantity, unit price or discount,
 * or delete it, with every change handed to the view model. The constructor takes a snapshot of
 * the item's discount, quantity and unit price. The prompts then use that snapshot as message text
 * and as the default value. OnAppearing restores the auto-price switch from the item's Recalculate
 * flag, and that switch turns the manual price and discount controls on or off. If the page closes
 * without a save, OnDisappearing puts back the item's original prices and discount and the shared
 * sale totals.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public partial class PointOfSaleItemDetailsView : PointOfSaleItemDetailsBaseView
    {
        /// <summary>
        /// Discount shown in the discount prompt's message; it starts as the item's discount and is
        /// replaced by each discount the prompt computes.
        /// </summary>
        public float initialDiscount = 0;
        public int initialQuantity = 1;
        /// <summary>
        /// Unit price captured at construction and offered as the default text of the price prompt.
        /// </summary>
        public decimal initialPrice = 0.00M;

        public PointOfSaleItemDetailsView(IAppServices service) : base(service)
        {
            InitializeComponent();

            // Discount is nullable; when it is null the field keeps its initial 0.
            if (ViewModel.SelectedItem.Discount != null)
                initialDiscount = (float)ViewModel.SelectedItem.Discount;

            initialQuantity = ViewModel.SelectedItem.ScanQuantity;
            initialPrice = (decimal)ViewModel.SelectedItem.PriceEach;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Recalculate is written from this switch in saveButton_Clicked, so reopening a saved
            // item shows the switch as it was saved.
            if (ViewModel.SelectedItem.Recalculate)
            {
                autoPriceSwitch.IsToggled = true;
            }
            else
            {
                autoPriceSwitch.IsToggled = false;
            }

            // Called directly because Toggled fires only when the value changes; if the switch
            // already held this value, the buttons would keep whatever enabled state they had
            // before.
            autoPriceSwitch_Toggled(this, null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Not saved, so every edit is rolled back; for example, an original unit price of 2.50
            // with quantity 4 restores Price to 10.00 and PriceEach to 2.50.
            if (!ViewModel.IsSaved)
            {
                ViewModel.SelectedItem.Price = ViewModel.OrigItemPrice * ViewModel.ItemQuantity;
                ViewModel.SelectedItem.PriceEach = ViewModel.OrigItemPrice;
                ViewModel.SelectedItem.Discount = ViewModel.OrigItemDiscount;

                // when a user updates manually the price/discount, Const calculations are overrwritting to update the pos object and scan list... So we have to reset it maually :/
                ViewModel.ItemPrice = ViewModel.OrigItemPrice;
                ViewModel.ItemExtendedPrice = ViewModel.OrigItemExtendedPrice;
                ViewModel.ItemDiscount = ViewModel.OrigItemDiscount;
                ViewModel.ItemTotal = ViewModel.OrigItemTotal;
                ViewModel.DiscountInput = "0";

                // The shared sale totals are restored as well, so the next page reads the totals
                // from before the edit.
                Services.PointOfSale.Total = ViewModel.OrigTotal;
                Services.PointOfSale.SubTotal = ViewModel.OrigSubTotal;
                Services.PointOfSale.TaxTotal = ViewModel.OrigTaxTotal;
            }
        }

        void saveButton_Clicked(object sender, EventArgs e)
        {
            // The switch position is stored on the item before Save so that OnAppearing can
            // restore it later.
            ViewModel.SelectedItem.Recalculate = autoPriceSwitch.IsToggled;
            ViewModel.Save();
        }

        async void updateQuantityButton_Clicked(object sender, EventArgs e)
        {
            // A null result means the prompt was cancelled and nothing happens; maxLength 3 limits
            // the input to at most 999.
            string result = await DisplayPromptAsync("Quantity", "Update item quantity", maxLength: 3, keyboard: Keyboard.Numeric, initialValue: "");

            if (result != null)
            {
                // An empty entry or a quantity of zero or less becomes a delete request, which
                // still asks for confirmation. Text that is not a whole number is treated the
                // same way.
                if (!result.Equals(null) && !result.Equals("") && int.TryParse(result, out int parsedQuantity) && parsedQuantity > 0)
                {
                    ViewModel.UpdateQuantity(result);
                }
                else
                {
                    // Reuses the delete handler, so the user still gets the Yes/No confirmation
                    // before anything is removed.
                    deleteButton_Clicked(sender, e);
                }
            }
        }

        async void deleteButton_Clicked(object sender, EventArgs e)
        {
            bool deleteConfirm = await DisplayAlert("Delete Item", "Are you sure you want to delete this item?", "Yes", "No");

            if (deleteConfirm)
            {
                ViewModel.Delete(deleteConfirm);
            }
        }

        async void updateDiscountButton_Clicked(object sender, EventArgs e)
        {
            float discountFloat;
            // The message names the current discount mode from DiscountBtnLbl and the last
            // discount kept in initialDiscount; a null result is Cancel.
            string result = await DisplayPromptAsync("Discount", "Update item's " + ViewModel.DiscountBtnLbl + " discount $(" + initialDiscount.ToString() + ").", "OK", "Cancel", keyboard: Keyboard.Numeric, initialValue: "");

            if (result == null)
            {
                return;
            }

            // If the text does not parse, discountFloat is 0; empty text is still rejected by the
            // checks below.
            float.TryParse(result, out discountFloat);
            if (ViewModel.IsPercentageDiscount)
            {
                // Converts the percentage to an amount of the item's Price: with Price 20 and
                // input 15, the amount is 20 × 0.15 = 3, and it is valid because 3 is not more
                // than 20.
                var discWithPercenFigured = ViewModel.SelectedItem.Price * (discountFloat / 100);
                initialDiscount = (float)discWithPercenFigured;
                if (Core.Classes.Utils.IsEmpty(result) || discWithPercenFigured > (float)ViewModel.SelectedItem.Price)
                {
                    await DisplayAlert("Invalid Value", "Discount is more than the total item price or empty.", "OK");
                }
                else
                {
                    ViewModel.UpdateDiscount(result);
                    return;
                }
            }
            else // dollor discount
            {
                // A price override replaces PriceEach before the limit is checked, so the dollar
                // discount is measured against the overridden price.
                if (ViewModel.SelectedItem.NewPriceOverride != null)
                {
                    ViewModel.SelectedItem.PriceEach = (float)(float)ViewModel.SelectedItem.NewPriceOverride;
                }

                // The limit is the unit price times quantity: with PriceEach 5 and quantity 3 the
                // limit is 15, so 20 is rejected and 15 is accepted.
                if (Core.Classes.Utils.IsEmpty(result) || discountFloat > ViewModel.SelectedItem.PriceEach * ViewModel.ItemQuantity)
                {
                    await DisplayAlert("Invalid Value", "Discount is more than the total item price or empty.", "OK");
                }
                else
                {
                    initialDiscount = (float)discountFloat;
                    ViewModel.UpdateDiscount(result);
                    return;
                }
            }
        }

        public async void changePriceButton_Clicked(object sender, EventArgs e)
        {
            string result = await DisplayPromptAsync("Price", "Update item price", keyboard: Keyboard.Numeric, initialValue: initialPrice.ToString());

            if (result != null)
            {
                ViewModel.UpdatePrice(result);
            }
        }

        void autoPriceSwitch_Toggled(Object sender, ToggledEventArgs e)
        {
            // With auto pricing on, the price button, discount button and discount-mode switch are
            // disabled and greyed out, so the user cannot enter a manual value.
            if (autoPriceSwitch.IsToggled)
            {
                priceBtn.IsEnabled = false;
                discBtn.IsEnabled = false;
                discSwitch.IsEnabled = false;
                discBtn.BackgroundColor = Color.LightGray;
                priceBtn.BackgroundColor = Color.LightGray;
            }
            else
            {
                priceBtn.IsEnabled = true;
                discBtn.IsEnabled = true;
                discSwitch.IsEnabled = true;
                discBtn.BackgroundColor = Color.SteelBlue;
                priceBtn.BackgroundColor = Color.SteelBlue;
            }
        }

        void discSwitch_Toggled(Object sender, ToggledEventArgs e)
        {
            // With no event args there is no new value to read, so the mode stays unchanged.
            if (e == null)
            {
                return;
            }

                // hack for switch toggle bug
                if (e.Value == true)
            {
                // Both directions clear the discount to 0 and apply that 0, so no amount entered
                // under one mode carries over into the other.
                ViewModel.ItemDiscount = 0;
                ViewModel.IsPercentageDiscount = true;
                ViewModel.DiscountBtnLbl = "Percentage Discount";
                ViewModel.UpdateDiscount("0");
            }
            else
            {
                ViewModel.ItemDiscount = 0;
                ViewModel.IsPercentageDiscount = false;
                ViewModel.DiscountBtnLbl = "Dollar Discount";
                ViewModel.UpdateDiscount("0");
            }
        }
    }

    /// <summary>
    /// Closes the generic BaseContentPage over the item-details view model, which gives the partial
    /// class above a ViewModel of that type.
    /// </summary>
    public class PointOfSaleItemDetailsBaseView : BaseContentPage<ViewModels.PointOfSaleItemDetailsViewModel>, IBaseContentPage
    {
        public PointOfSaleItemDetailsBaseView(IAppServices service) : base(service) { }
    }
}
