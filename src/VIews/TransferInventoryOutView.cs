/*
 * Collects the transfer-out header data: a location, a reason, an RMA number and a vendor, before
 * items are scanned. Choices are kept in the shared Services.TransferInventoryOut state rather
 * than only in the page. OnAppearing reads that state back into the controls after returning from
 * other pages, such as vendor search, and the picker handlers write each new choice into it.
 * SetupBindings and InitlizeView use controls made in CreateControls, so CreateControls must run
 * first. TransferButton_Clicked checks that a location and a reason are chosen, copies the reason
 * category, location id and RMA into the shared state, and then opens the transfer list.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class TransferInventoryOutView : BaseContentPage<TransferInventoryOutViewModel>, IBaseContentPage
    {
        #region Controls
        private Grid viewPage;
        private Label locationLbl;
        private Label customerLbl;
        private Label reasonLbl, vendorLbl;
        private Label rmaLbl;
        private Label colonLbl;
        private Label custName;
        private Label userLocation;
        private SfComboBox locationPicker;
        private SfComboBox reasonsPicker;
        /// <summary>
        /// Last resolved location and reason; location is also filled from the shared state in
        /// OnAppearing, so it can be set without any picker event.
        /// </summary>
        LocationInfo location;
        TransferReason reason;
        Button transferButton, vendorButton;
        Entry rmaVal;
        #endregion
        public TransferInventoryOutView(IAppServices services)
            : base(services)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // Loading of locations and reasons is started before the pickers' DataSource is bound
            // to the Locations and TransferReasons collections.
            ViewModel.GetLocations();
            ViewModel.GetTransferReasons();
            vendorButton.SetBinding(Button.TextProperty, new Binding("VendorName", BindingMode.Default));
            locationPicker.SetBinding(SfComboBox.DataSourceProperty, new Binding("Locations", BindingMode.Default));
            reasonsPicker.SetBinding(SfComboBox.DataSourceProperty, new Binding("TransferReasons", BindingMode.Default));
        }


        public override void StyleView()
        {
            base.StyleView();

        }


        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Transfer Inventory Out";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Vendor button text goes through the bound VendorName property, so it shows the
            // chosen vendor's name or a "Select Vendor" prompt.
            if (Services.TransferInventoryOut.Vendor != null)
            {
                ViewModel.VendorName = "Vendor : " + Services.TransferInventoryOut.Vendor.Name;
            }
            else
            {
                ViewModel.VendorName = "Select Vendor";
            }
            
            if (Services.TransferInventoryOut.SelectedReason != null)
            {
                reasonsPicker.Text = Services.TransferInventoryOut.SelectedReason.Reason;
                // SelectionChanged is taken off before it is added, so the subscription in
                // CreateControls stays the only one.
                reasonsPicker.SelectionChanged -= ReasonsPicker_SelectionChanged;
                reasonsPicker.SelectionChanged += ReasonsPicker_SelectionChanged;
            }
            if (Services.TransferInventoryOut.Location != null)
            {
                location = Services.TransferInventoryOut.Location;
                locationPicker.Text = Services.TransferInventoryOut.Location.Desc;
                locationPicker.SelectionChanged -= LocationPicker_SelectionChanged;
                locationPicker.SelectionChanged += LocationPicker_SelectionChanged;
            }
            // The RMA entry is cleared only when the shared RMA is null; otherwise it keeps
            // whatever text it already holds and is not refilled from the shared state.
            if (Services.TransferInventoryOut.RMA == null)
            {
                rmaVal.Text = "";
            }

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (!String.IsNullOrEmpty(reasonsPicker.Text))
            {
                Services.TransferInventoryOut.SelectedReason.Reason = reasonsPicker.Text;
            }
            if(locationPicker.SelectedIndex < 0)
            {
                Services.TransferInventoryOut.SelectedLocationIndex = locationPicker.SelectedIndex;
            }
            
        }

        private void LocationPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // A negative index means no item matches, for example when the text was typed or
            // restored rather than picked. The first location (index 0) is then selected before
            // the location is looked up by the picker text.
            if (locationPicker.SelectedIndex < 0)
            {
                locationPicker.SelectedIndex = 0;
                location = Services.TransferInventoryOut.GetSelectedLocation(locationPicker.Text);
            }
            else
            {
                location = Services.TransferInventoryOut.GetSelectedLocation(locationPicker.Text);

            }
            // Rewrites the picker text with the resolved description, then stores the location and
            // index so OnAppearing and the transfer step can reuse them.
            locationPicker.Text = location.Desc;
            Services.TransferInventoryOut.Location = location;
            Services.TransferInventoryOut.SelectedLocationIndex = locationPicker.SelectedIndex;

        }

        private void ReasonsPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Same steps as the location handler: a negative index is forced to the first reason,
            // then the reason is looked up by text and stored in the shared state.
            if (reasonsPicker.SelectedIndex < 0)
            {
                reasonsPicker.SelectedIndex = 0;
                reason = Services.TransferInventoryOut.GetSelectedReason(reasonsPicker.Text);
            }
            else
            {
                reason = Services.TransferInventoryOut.GetSelectedReason(reasonsPicker.Text);

            }
            reasonsPicker.Text = reason.Reason;
            Services.TransferInventoryOut.SelectedReason = reason;
            Services.TransferInventoryOut.SelectedReasonIndex = reasonsPicker.SelectedIndex;

        }



        public override void CreateControls()
        {
            base.CreateControls();
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 5,
                RowSpacing = 10

            };

            // Row 0 is a 25-unit spacer that nothing is placed in. Rows 1–5, each 50 units, hold
            // location, reason, RMA, the vendor button and the transfer button.
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            // Gives the label column 25/60 of the width, about 42%.
            viewPage.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            // Second column takes the larger star share; the pickers and the RMA entry sit in it,
            // next to the labels in the first star column.
            viewPage.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });


            locationLbl = new Label { Text = "Location  : ", Margin = 5 };
            reasonLbl = new Label { Text = "Reason  : ", Margin = 5 };
            rmaLbl = new Label { Text = "RMA #  : ", Margin = 5 };
            customerLbl = new Label { Text = "Customer  : ", Margin = 5 };
            vendorLbl = new Label { Text = "Vendor  : ", Margin = 5 };
            colonLbl = new Label { Text = " :  ", Margin = 2 };
            custName = new Label { Text = Services.Cache.UserDetails.Firstname, Margin = 5 };
            userLocation = new Label { Text = Services.Cache.UserDetails.LocationName, Margin = 5 };
            // Location picker starts with the cached client location as text and shows each item's
            // Desc; the reason picker shows each item's Reason.
            locationPicker = new SfComboBox { Text = Services.Cache.ClientLocation, DisplayMemberPath = "Desc", ShowClearButton = false };
            reasonsPicker = new SfComboBox { HeightRequest = 15, DisplayMemberPath = "Reason", ShowClearButton = false };
            rmaVal = new CustomEntry("RMA #") { HeightRequest = 15 };

            transferButton = new CustomButton("")
            {
                Text = "Scan Items to Transfer",
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            vendorButton = new CustomButton("Vendor")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };


            viewPage.Children.Add(locationLbl, 0, 1);
            viewPage.Children.Add(reasonLbl, 0, 2);
            viewPage.Children.Add(rmaLbl, 0, 3);
            // The vendor button starts in column 0 and is stretched over both columns by
            // SetColumnSpan below, as is the transfer button in row 5.
            viewPage.Children.Add(vendorButton, 0, 4);

            viewPage.Children.Add(locationPicker, 1, 1);
            viewPage.Children.Add(reasonsPicker, 1, 2);
            viewPage.Children.Add(rmaVal, 1, 3);

            viewPage.Children.Add(transferButton, 0, 5);
            Grid.SetColumnSpan(vendorButton, 2);
            Grid.SetColumnSpan(transferButton, 2);

            // Handlers are attached once here; OnAppearing's remove-then-add pattern depends on
            // this first subscription.
            locationPicker.SelectionChanged += LocationPicker_SelectionChanged;
            reasonsPicker.SelectionChanged += ReasonsPicker_SelectionChanged;
            transferButton.Clicked += TransferButton_Clicked;
            vendorButton.Clicked += VendorButton_Clicked;


            // With AbsoluteLayoutFlags.All the bounds (0, 0, 1, 1) are proportional, so the grid
            // fills the whole AbsoluteLayout that InitlizeView wraps it in.
            AbsoluteLayout.SetLayoutBounds(viewPage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(viewPage, AbsoluteLayoutFlags.All);
        }

        private void VendorButton_Clicked(object sender, EventArgs e)
        {
            // After vendor search, OnAppearing refreshes the vendor label from the shared state.
            Services.Navigation.Push<SearchVendorViewModel>();
        }

        private async void TransferButton_Clicked(object sender, EventArgs e)
        {
            
            // Passes when either the picker has a selected value or a location was already
            // resolved or restored; the reason check uses only the picker's SelectedValue.
            if (locationPicker.SelectedValue == null && location == null)
            {
                await DisplayAlert("Alert!", "Please select a location.", "Ok");
                return;
            }
            if (reasonsPicker.SelectedValue == null)
            {
                await DisplayAlert("Alert!", "Please select a reason.", "Ok");
                return;
            }

            // Only SelectedValue is checked, so reason and location are assumed set by the
            // handlers; a location the picker resolved from its text without the handler running
            // is taken from the picker.
            location = location ?? (LocationInfo)locationPicker.SelectedValue;
            Services.TransferInventoryOut.ReasonCategory = reason.Category;
            Services.TransferInventoryOut.LocationPk = location.Id;
            Services.TransferInventoryOut.RMA = rmaVal.Text;

            // The shared state has to be filled before this push, since the list page is opened
            // right after ReasonCategory, LocationPk and RMA are set.
            Services.Navigation.Push<TransferInventoryOutListViewModel>();
        }


        public override void InitlizeView()
        {
            base.InitlizeView();

            // Needs viewPage from CreateControls; the layout bounds set there make it fill this
            // AbsoluteLayout.
            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(viewPage);

            Content = absoluteLayout;
        }
    }
}
