/*
 * Builds the page in code: CreateControls makes the list and the two buttons, and InitlizeView
 * stacks them. The list is given ViewModel.Accessories directly rather than through a binding, so
 * OnAppearing compares the contract's list with the view model's by reference, refreshes when they
 * differ and raises SendNotifications. A tapped accessory is removed through DeleteAccessory only
 * after the user confirms it.
 */
using System;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The contract's accessories: a tap removes one after a confirmation, Add opens the catalog,
    /// Done writes the list to the contract.
    /// </summary>
    public class DeleteAccessoriesView : BaseContentPage<DeleteAccessoriesViewModel>, IBaseContentPage
    {
        ListView accessoryList;
        Button addBtn;
        Button doneBtn;

        public DeleteAccessoriesView(IAppServices service) : base(service)
        {
        }

        public DeleteAccessoriesView(IAppServices service, object data) : base(service, data)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Remove Accessories";
        }

        /// <summary>
        /// The list follows the contract again when the catalog page has given the contract a new
        /// accessory list.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // ReferenceEquals compares the lists' identity, not their contents: a new list object
            // triggers a refresh even with the same items, while items changed inside the same
            // list do not.
            if (!ReferenceEquals(Services.ContractFulfillment.CurrentContract.Accessories, ViewModel.Accessories))
            {
                ViewModel.RefreshAccessories();
                ViewModel.Accessories.SendNotifications();
            }
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // ItemsSource holds the list object that ViewModel.Accessories returned when
            // CreateControls ran; it is a plain assignment, so the list does not follow later
            // changes to that property.
            accessoryList = new ListView
            {
                ItemsSource = ViewModel.Accessories,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new TextCell();
                    cell.SetBinding(TextCell.TextProperty, "Description");
                    // For example, a PriceStr of "9.99" gives a detail line of "Price: $ 9.99".
                    cell.SetBinding(TextCell.DetailProperty, "PriceStr", stringFormat: "Price: $ {0}");
                    return cell;
                })
            };
            accessoryList.ItemTapped += AccessoryList_ItemTapped;

            addBtn = new Button { Text = "Add" };
            addBtn.Clicked += (sender, e) => ViewModel.AddAccessory();

            doneBtn = new Button { Text = "Done", BackgroundColor = Color.SteelBlue, TextColor = Color.White };
            doneBtn.Clicked += (sender, e) => ViewModel.UpdateAccessories();
        }

        async void AccessoryList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Cleared at once so the row does not stay highlighted while the dialog is open.
            accessoryList.SelectedItem = null;
            if (!(e.Item is C2BAccessory accessory))
            {
                return;
            }
            // DisplayAlert returns true only for "Yes"; "No" leaves the list as it is.
            if (await DisplayAlert("Remove", $"Remove {accessory.Description}?", "Yes", "No"))
            {
                ViewModel.DeleteAccessory(accessory);
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            Content = new StackLayout
            {
                Padding = 10,
                Children = { accessoryList, addBtn, doneBtn }
            };
        }
    }
}
