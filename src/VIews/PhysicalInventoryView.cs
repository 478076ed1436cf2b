/*
 * Builds the physical inventory counting page in code and ties it to PhysicalInventoryViewModel
 * and the shared PhysicalInventory and Cache services. CreateControls assigns every control field,
 * SetupBindings binds those controls by property name, and InitlizeView places the finished grid
 * and the loading indicator into the page content, so CreateControls has to run before the other
 * two. Barcodes from the camera preview and any pending search item go to
 * ViewModel.GetScannedItem. OnAppearing restores the prompt-for-quantity setting and the location
 * from the services, and OnDisappearing writes records, exception choice and prompt setting back.
 * The submit button confirms, asks for a batch name, and opens the error items view when
 * CheckScannedItems returns true.
 */
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;
using ZendaDex.Core.CustomControls;

namespace ZendaDex.Core.Views
{
    public class PhysicalInventoryView : BaseContentPage<PhysicalInventoryViewModel>, IBaseContentPage
    {
        Grid halfScreenGrid;
        Grid tableHeader;
        Grid promptForGrid;
        ActivityIndicator loadingIndicator;
        public ListView physicalInventoryItems;
        Button spotCheck;
        /// <summary>
        /// Created by CustomCameraPreview.GetCameraPreview with HandleBarcodeScanned as its
        /// callback; it is enabled and set scanning in OnAppearing and switched off in
        /// OnDisappearing.
        /// </summary>
        CustomCameraPreview zxingPreview;
        /// <summary>
        /// Reassigned every time the list's item template builds a cell, so this field and
        /// incrementBtn refer only to the buttons of the most recently built cell.
        /// </summary>
        Button decrementBtn;
        Button incrementBtn;
        Button expandBtn;
        ISimpleAudioPlayer _simpleAudioPlayer;
        StackLayout loadingStacklayout;
        Switch promptForSwitch;
        Label promptForLbl;
        Label locLbl;
        Label selectedLocLbl;
        Label itemNotFoundLbl;
        SfComboBox itemNotFoundPicker;

        public PhysicalInventoryView(IAppServices services) : base(services)
        {
            // The base constructor has already run, so ViewModel is available here; the view
            // model's scan toolbar item is removed so it does not show on this page.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        #region Setup

        /// <summary>
        /// Binding paths resolve against each control's BindingContext, which the controls inherit
        /// from the page once they are in its visual tree.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();
            physicalInventoryItems.SetBinding(ListView.ItemsSourceProperty, new Binding("InventoryRecords"));
            loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
            // Switch.IsToggled binds two-way by default, so toggling the switch writes
            // PromptForQty back to the view model.
            promptForSwitch.SetBinding(Switch.IsToggledProperty, "PromptForQty");
            selectedLocLbl.SetBinding(Label.TextProperty, "SelectedLocation");
            // The exception choice picker takes its entries from ItemNotFoundOptions; its
            // selection is pushed out by ItemNotFoundPicker_SelectionChanged rather than by a
            // binding.
            itemNotFoundPicker.SetBinding(SfComboBox.DataSourceProperty, "ItemNotFoundOptions");
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The page title comes from the branding menu captions.
            Title = Services.Branding.MenuCaptions.PhysicalInventory;
        }

        #endregion

        #region Lifecycle

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxingPreview.IsEnabled = true;
            // The camera is switched on each time the page shows, matching the switch-off in
            // OnDisappearing.
            zxingPreview.SetScanningStatus(true);

            // The service value only counts when it is set and records already exist. Example:
            // service true, cache false, one record: the values differ, so true from the service
            // is used. With no records, or no service value, the cached setting is used. When both
            // are equal, either branch gives the same value.
            if (Services.PhysicalInventory.PromptForQty.HasValue && Services.PhysicalInventory.InventoryRecords.Any())
            {
                if (Services.PhysicalInventory.PromptForQty != Services.Cache.PhysicalPromptForQty)
                {
                    ViewModel.PromptForQty = IOC.Services.PhysicalInventory.PromptForQty.Value;
                }
                else
                {
                    ViewModel.PromptForQty = IOC.Services.Cache.PhysicalPromptForQty;
                }
            }
            else
            {
                ViewModel.PromptForQty = IOC.Services.Cache.PhysicalPromptForQty;
            }

            // Location info is fetched only when no location is selected and the view model does
            // not have ForceLoc set.
            if (Services.PhysicalInventory.SelectedLocation == null && !ViewModel.ForceLoc)
            {
                ViewModel.GetLocationInfo();
            }

            // A search item left in the service is handled exactly like a barcode read by the
            // camera.
            if (!Utils.IsEmpty(Services.PhysicalInventory.SearchInventoryItem))
            {
                ViewModel.GetScannedItem(Services.PhysicalInventory.SearchInventoryItem);
            }

            // The label shows a prompt text until a location exists in the service.
            ViewModel.SelectedLocation = Services.PhysicalInventory.SelectedLocation == null ? "Please Select Location" : Services.PhysicalInventory.SelectedLocation.Desc;

            // Runs last, so the list reflects the prompt setting, location and any search item
            // handled above.
            ViewModel.RefreshList();
        }

        protected override void OnDisappearing()
        {
            // Stops the camera first so no scan arrives while state is being saved.
            zxingPreview.IsEnabled = false;
            zxingPreview.SetScanningStatus(false);

            // Saves the switch state to the cache, which OnAppearing reads back when the service
            // value does not apply.
            Services.Cache.PhysicalPromptForQty = ViewModel.PromptForQty;
            Services.PhysicalInventory.InventoryRecords = ViewModel.InventoryRecords;
            Services.PhysicalInventory.ExceptionChoice = ViewModel.SelectedItemNotFoundOption;

            // Also stores the records in the application properties dictionary under the key
            // "InventoryRecords".
            Application.Current.Properties["InventoryRecords"] = ViewModel.InventoryRecords;

            base.OnDisappearing();
        }

        #endregion

        #region Control Events
        public override void CreateControls()
        {
            base.CreateControls();

            // Set the toolbar items.
            ViewModel.OptionsButton = new ToolbarItem { Command = ViewModel.OnOptionsClicked, Text = "..." };
            ToolbarItems.Add(ViewModel.OptionsButton);
            // The returned preview reports each decoded barcode through HandleBarcodeScanned.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned, null);

            // Loading indicator and layout
            loadingIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2,
                Color = Color.Black,
                Opacity = 1
            };

            // A semi-transparent black layer holding the indicator; its visibility follows the
            // same "IsVisible" path as the indicator.
            loadingStacklayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = .5,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    loadingIndicator
                }
            };

            loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");

            // Starts the submit flow in SpotCheck_ClickedAsync.
            spotCheck = new Button
            {
                Text = "Submit to AIM",
                HeightRequest = 20,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                Padding = 5,
                Margin = 5
            };

            promptForSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            promptForLbl = new Label
            {
                Text = "Prompt For Qty:",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold
            };

            locLbl = new Label
            {
                Text = "Location:",
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold
            };

            selectedLocLbl = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            promptForSwitch.Toggled += PromptForSwitch_Toggled;

            itemNotFoundLbl = new Label
            {
                Text = "Exception Choice: ",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start
            };

            // Non-editable and without a clear button, so the user can only pick one of the bound
            // options.
            itemNotFoundPicker = new SfComboBox
            {
                ShowClearButton = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100,
                HeightRequest = 40,
                SelectedIndex = 1,
                IsEditableMode = false
            };

            itemNotFoundPicker.SelectionChanged += ItemNotFoundPicker_SelectionChanged;

            // Three fixed-height rows (20, 40, 40) for location, prompt switch and picker; the
            // first column is as wide as the widest label and the second takes the rest.
            promptForGrid = new Grid
            {
                ColumnSpacing = 2,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = 20 },    // Row 0 is location
                    new RowDefinition { Height = 40 },    // Row 1 is lbl and switch
                    new RowDefinition { Height = 40 }     // Row 2 is Picker
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            promptForGrid.Children.Add(locLbl, 0, 0);
            promptForGrid.Children.Add(selectedLocLbl, 1, 0);
            promptForGrid.Children.Add(promptForLbl, 0, 1);
            promptForGrid.Children.Add(promptForSwitch, 1, 1);
            promptForGrid.Children.Add(itemNotFoundLbl, 0, 2);
            promptForGrid.Children.Add(itemNotFoundPicker, 1, 2);

            // Row 0 is Auto, so it sizes to the settings grid and the 20 is ignored. The star rows
            // share what is left 5:60:10; out of 75 parts the header gets about 6.7%, the list 80%
            // and the submit button about 13.3%.
            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowSpacing = 0,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(20, GridUnitType.Auto) },       // row 0 is for selected location and prompt for
                        new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },        // row 1 is grid header
                        new RowDefinition { Height = new GridLength(60, GridUnitType.Star) },       // row 2 is grid view
                        new RowDefinition { Height = new GridLength(10, GridUnitType.Star) }        // row 3 is spot check button
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
            };

            // The three star columns share the width left after the two Auto columns 3:4:3, which
            // is 30%, 40% and 30%.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.CadetBlue,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },  //qty
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },  //sku
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },  //desc
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },  //type
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },  //btn
                }
            };

            Label qtyLb = new Label
            {
                WidthRequest = 30,
                Text = "Qty",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label skuSnLb = new Label
            {
                WidthRequest = 80,
                Text = "Sku/Serial",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label descLb = new Label
            {
                WidthRequest = 100,
                Text = "Description",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label typeLb = new Label
            {
                WidthRequest = 40,
                Text = "Type",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label emptyLb = new Label
            {
                WidthRequest = 20,
                Text = "",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            tableHeader.Children.Add(qtyLb, 0, 0);
            tableHeader.Children.Add(skuSnLb, 1, 0);
            tableHeader.Children.Add(descLb, 2, 0);
            tableHeader.Children.Add(typeLb, 3, 0);
            tableHeader.Children.Add(emptyLb, 4, 0);

            // The template builds one horizontal cell per record, with labels bound to
            // ScanQuantity, Sku, Description and InventoryType of that record and an ellipsis
            // image at the end.
            physicalInventoryItems = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    Label qtyLb = new Label
                    {
                        WidthRequest = 40
                    };

                    Label skuSnLb = new Label
                    {
                        WidthRequest = 130
                    };

                    Label descLb = new Label
                    {
                        WidthRequest = 180
                    };

                    Label typeLb = new Label
                    {
                        WidthRequest = 40
                    };

                    qtyLb.SetBinding(Label.TextProperty, "ScanQuantity");
                    skuSnLb.SetBinding(Label.TextProperty, "Sku");
                    descLb.SetBinding(Label.TextProperty, "Description");
                    typeLb.SetBinding(Label.TextProperty, "InventoryType");

                    // Visibility is read once from ShowIncrementDecrementButtons when the cell is
                    // built and is not bound, so later changes to that flag do not reach cells
                    // already created.
                    decrementBtn = new Button
                    {
                        Text = "-",
                        HeightRequest = 20,
                        BorderWidth = 1,
                        IsVisible = ViewModel.ShowIncrementDecrementButtons
                    };

                    incrementBtn = new Button
                    {
                        Text = "+",
                        HeightRequest = 20,
                        BorderWidth = 1,
                        IsVisible = ViewModel.ShowIncrementDecrementButtons
                    };

                    Image ellipImg = new Image
                    {
                        Source = ImageSource.FromFile("ellipsis.png"),
                        HeightRequest = 20,
                        WidthRequest = 20,
                        Margin = new Thickness(1, 0, 1, 0),
                    };

                    // The cell layout holds the four labels and the image only.
                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                qtyLb,
                                skuSnLb,
                                descLb,
                                typeLb,
                                ellipImg
                            }
                        }
                    };
                })
            };

            // Expand button.
            expandBtn = new Button
            {
                ImageSource = ImageSource.FromFile("barcode.png"),
                Margin = 5,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 50,
                CornerRadius = 23,
                Padding = 5,
                Opacity = .5
            };

            // Opens the full scanner page for this inventory.
            expandBtn.Clicked += ExpandBtn_Clicked;

            // Set up events.
            physicalInventoryItems.ItemSelected += PhysicalInventoryItems_ItemSelected;
            spotCheck.Clicked += SpotCheck_ClickedAsync;

            halfScreenGrid.Children.Add(promptForGrid, 0, 0);
            halfScreenGrid.Children.Add(tableHeader, 0, 1);
            halfScreenGrid.Children.Add(physicalInventoryItems, 0, 2);
            // Added after the list into the same cell, so it is drawn above the list.
            halfScreenGrid.Children.Add(expandBtn, 0, 2);
            halfScreenGrid.Children.Add(spotCheck, 0, 3);
            // Proportional bounds 0,0,1,1 with all flags make the grid fill the whole absolute
            // layout; the loading indicator is sized the same way.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
        }

        private void ExpandBtn_Clicked(object sender, EventArgs e)
        {
            // Navigation is by view model type through the navigation service.
            Services.Navigation.Push<PhysicalInventoryScannerViewModel>();
        }

        private void ItemNotFoundPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // The chosen option is kept as text in both the view model and the service, so it is
            // available before OnDisappearing saves it again.
            ViewModel.SelectedItemNotFoundOption = itemNotFoundPicker.SelectedItem.ToString();
            Services.PhysicalInventory.ExceptionChoice = itemNotFoundPicker.SelectedItem.ToString();
        }

        void PromptForSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Copies the view model's value into the service, where OnAppearing compares it with
            // the cached setting.
            IOC.Services.PhysicalInventory.PromptForQty = ViewModel.PromptForQty;
        }

        void HandleBarcodeScanned(string value)
        {
            // The busy and loading flags bracket the lookup and are cleared as soon as
            // GetScannedItem returns.
            IsBusy = true;
            IsLoading = true;
            ViewModel.GetScannedItem(value);

            IsLoading = false;
            IsBusy = false;
        }

        void PhysicalInventoryItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at the end raises ItemSelected again with a null item; this
            // return stops that second call.
            if (physicalInventoryItems.SelectedItem == null) return;
            var selectedItem = (InventoryLookupModel)e.SelectedItem;
            // The details page gets the chosen record through the service, not through its
            // constructor.
            Services.PhysicalInventory.SelectedItem = selectedItem;
            Navigation.PushAsync(new PhysicalInventoryItemDetailsView());
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Every path clears IsLoading: the empty case before its alert, the Yes case before the
        /// batch name prompt, and the No case after the answer.
        /// </summary>
        private async void SpotCheck_ClickedAsync(object sender, EventArgs e)
        {
            IsLoading = true;
            // Nothing to submit when the record list is null or empty, so the user is told and the
            // flow stops.
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                IsLoading = false;
                await DisplayAlert("No Items", "You have no scanned items to spot check.", "Ok");
                return;
            }

            bool answer = await DisplayAlert("Spot Check", "Are you sure to submit scanned items to AIM?", "Yes", "No");
            if (answer)
            {
                IsLoading = false;
                // DisplayPromptAsync returns null when the user cancels, which ends the flow
                // without checking items.
                string result = await DisplayPromptAsync("", "Input Batch Name", accept: "OK", cancel: "Cancel", placeholder: "Batch Name");
                if (result != null)
                {
                    // The error items page opens only when CheckScannedItems accepts the batch
                    // name and returns true.
                    if (ViewModel.CheckScannedItems(result))
                    {
                        IsLoading = false;
                        await Navigation.PushAsync(new PhysicalInventoryErrorItemsView());
                    }
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        #endregion

        #region IBaseContentPage

        public override void InitlizeView()
        {
            // This should be called first so the IsBusy and IsRefreshing functions
            // are setup so they are called correctly.
            base.InitlizeView();

            //This retrieves the location dropdown options to PhysicalInventoryViewModel
            ViewModel.GetLocations();

            // Children are drawn in the order added, so the loading indicator lies above the grid
            // and covers the whole page while visible.
            AbsoluteLayout contentAbsoluteLayout = new AbsoluteLayout();
            contentAbsoluteLayout.Children.Add(halfScreenGrid);
            contentAbsoluteLayout.Children.Add(loadingIndicator);
            Content = contentAbsoluteLayout;
        }
        #endregion
    }
}
