/*
 * Code-built page where the user picks a source store and a destination store before moving on to
 * the transfer item list. Both pickers are filled from the view model's Locations. Their change
 * handlers turn the chosen description into a LocationInfo through the shared TransferStoreToStore
 * service and store it there as LocationFrom or LocationTo. The private locationTo and
 * locationFrom fields mirror those values for the check in the transfer button handler. That check
 * only lets the user go on when a destination is set and its description differs from the
 * source's.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class TransferStoreToStoreView : BaseContentPage<TransferStoreToStoreViewModel>, IBaseContentPage
    {
        Label transferTo, transferFrom, transferFromUserLoc;
        Picker transferToPicker, transferFromPicker;
        LocationInfo locationTo, locationFrom;

        Button transferButton;

        public TransferStoreToStoreView(IAppServices service)
            : base(service)
        {
            // On this page, scanning is reached through the transfer button, not through the
            // toolbar.
            ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.GetLocations();
            // Each time the page appears, any source picked earlier is replaced by the user's own
            // location. The locationFrom field is synced so the same-store check compares against
            // it.
            Services.TransferStoreToStore.LocationFrom = ViewModel.GetUserLocation();
            locationFrom = Services.TransferStoreToStore.LocationFrom;

            transferToPicker.SetBinding(Picker.ItemsSourceProperty, "Locations");
            transferToPicker.ItemDisplayBinding = new Binding("Desc");
            // If this changes the index, TransferToPicker_SelectedIndexChanged runs and stores the
            // first location as LocationTo.
            transferToPicker.SelectedIndex = 0;

            // When the page is reached from "View Transfer Request", the picking step is skipped.
            // The selected transfer's From and To replace the service's locations, and the scanner
            // view model is pushed at once.
            if (Services.TransferStoreToStore.PreviousPage != null)
            {
                if (Services.TransferStoreToStore.PreviousPage.Equals("View Transfer Request"))
                {
                    Services.TransferStoreToStore.LocationFrom = Services.TransferStoreToStore.SelectedTransfer.From;
                    Services.TransferStoreToStore.LocationTo = Services.TransferStoreToStore.SelectedTransfer.To;
                    Services.Navigation.Push<TransferStoreToStoreScannerViewModel>();
                }
            }
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // This repeats the loading done in OnAppearing. Only the To picker also binds
            // SelectedIndex to the view model; the From picker keeps the literal 0.
            ViewModel.GetLocations();
            Services.TransferStoreToStore.LocationFrom = ViewModel.GetUserLocation();
            transferToPicker.SetBinding(Picker.ItemsSourceProperty, "Locations");
            transferToPicker.ItemDisplayBinding = new Binding("Desc");
            transferToPicker.SelectedIndex = 0;
            // This binding is applied after the literal 0 is set, so once it binds, the view
            // model's SelectedIndex takes over from that value.
            transferToPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex");

            transferFromPicker.SetBinding(Picker.ItemsSourceProperty, "Locations");
            transferFromPicker.ItemDisplayBinding = new Binding("Desc");
            transferFromPicker.SelectedIndex = 0;
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.Title = "Transfer Store to Store";
        }

        public override void LocalizeView()
        {
            base.LocalizeView();
        }

        public override void CreateControls()
        {
            base.CreateControls();

            transferFrom = new Label()
            {
                Text = "Transfer From ",
                Margin = 15,
                FontAttributes = FontAttributes.Bold
            };

            transferTo = new Label()
            {
                Text = "Transfer To",
                Margin = 15,
                FontAttributes = FontAttributes.Bold
            };

            transferFromPicker = new Picker()
            {
                Title = Services.Cache.ClientLocation,
                SelectedIndex = 0,
                Margin = 15
            };

            transferToPicker = new Picker()
            {
                Title = "Transfer To location ",
                SelectedIndex = 0,
                Margin = 15
            };

            transferButton = new Button()
            {
                Text = "Scan Items to Transfer",
                BorderWidth = 1,
                WidthRequest = 200,
                Margin = 15,
                TextColor = Color.Black
            };

            transferButton.Clicked += TransferButton_Clicked;
            transferFromPicker.SelectedIndexChanged += TransferFromPicker_SelectedIndexChanged;
            transferToPicker.SelectedIndexChanged += TransferToPicker_SelectedIndexChanged;
        }

        private void TransferToPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means nothing is selected. The handler then forces the first entry.
            // Setting the index to 0 re-enters this handler through the else branch, and the
            // lookup that follows gives the same first location.
            if (transferToPicker.SelectedIndex < 0)
            {
                transferToPicker.SelectedIndex = 0;
                locationTo = Services.TransferStoreToStore.GetSelectedLocation(((LocationInfo)transferToPicker.ItemsSource[0]).Desc);
            }
            else
            {
                // The Items entries are the Desc texts from ItemDisplayBinding, so both branches
                // look up the location by its description.
                locationTo = Services.TransferStoreToStore.GetSelectedLocation(transferToPicker.Items[transferToPicker.SelectedIndex]);
            }

            Services.TransferStoreToStore.LocationTo = locationTo;
        }

        private void TransferFromPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (transferFromPicker.SelectedIndex < 0)
            {
                // This uses the same recovery as the To picker, but records LocationFrom instead.
                transferFromPicker.SelectedIndex = 0;
                locationFrom = Services.TransferStoreToStore.GetSelectedLocation(((LocationInfo)transferFromPicker.ItemsSource[0]).Desc);
            }
            else
            {
                locationFrom = Services.TransferStoreToStore.GetSelectedLocation(transferFromPicker.Items[transferFromPicker.SelectedIndex]);
            }

            Services.TransferStoreToStore.LocationFrom = locationFrom;
        }

        private async void TransferButton_Clicked(object sender, EventArgs e)
        {
            string clientLoc = Services.Cache.ClientLocation;

            // locationTo is only set by the To picker's change handler, so a null value means that
            // handler has never run on this page.
            if (locationTo != null)
            {
                // Stores are matched by description. For example, "Main" → "Main" is rejected even
                // if the two LocationInfo objects are different instances.
                if (locationTo.Desc.Equals(locationFrom.Desc))
                {
                    await DisplayAlert("Invalid", "Cannot transfer items of the same To (" + locationTo.Desc + ") and From (" + locationFrom.Desc + ") locations.", "Ok");
                }
                else
                {
                    // The list page opens with the service already holding both LocationFrom and
                    // LocationTo.
                    await Navigation.PushAsync(new TransferStoreToStoreListView());
                }
            }
            else
            {
                await DisplayAlert("Invalid", "You have not selected a store location.", "Ok");
            }
        }

        public override void StyleView()
        {
            base.StyleView();
            // The layout is built here, not in InitlizeView. It adds controls created in
            // CreateControls, so that method must have run first. The stacking order is: From
            // caption, From picker, To caption, To picker, then the button.
            StackLayout stackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = 0
            };
            stackLayout.Children.Add(transferFrom);
            stackLayout.Children.Add(transferFromPicker);

            stackLayout.Children.Add(transferTo);
            stackLayout.Children.Add(transferToPicker);

            stackLayout.Children.Add(transferButton);

            Content = stackLayout;
        }
    }
}
