/*
 * Builds a page for editing one inventory item, with a barcode entry and scan button sharing the
 * top row, a tab view in the middle, and an update button at the bottom. The main and other tabs
 * are always added, and the barcodes tab is added only when the shared edit-inventory service's
 * search type is not "SAS". Codes that are scanned or typed are passed to the view model's
 * SearchItem, and the update button runs the view model's save command. Leaving the page clears
 * the auto-price record and search fields in the shared service. Returning to the page with an
 * auto-price record set asks the view model for a price.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.CustomTabItem;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using Syncfusion.XForms.ComboBox;
using Syncfusion.SfNumericTextBox.XForms;
using System;
using System.Collections.Generic;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class EditInventoryItemView : BaseContentPage<EditInventoryItemViewModel>, IBaseContentPage
    {
        CustomTabView tabView;
        TabItemCollection tabItems;
        Grid allLocationGrid, viewPage;
        Switch allLocationSwitch;
        Label allLocationLbl;
        Button updateInventoryBtn;
        Entry barcodeTxt;
        FAButton scanButton;

        IList<View> controls = ViewList.Create();

        public EditInventoryItemView(IAppServices services) : base(services, null)
        {
        }

        public EditInventoryItemView(IAppServices services, object data) : base(services, data)
        {
        }

        /// <summary>
        /// Passes the inventory detail to the base page as its data object, like the untyped
        /// constructor does.
        /// </summary>
        public EditInventoryItemView(IAppServices service, ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetail details) : base(service, details)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // These bindings name view model properties as strings, so renaming a property on the
            // view model breaks the binding without a compile error.
            this.updateInventoryBtn.SetBinding(Button.TextProperty, "UpdateButtonDesc");
            this.updateInventoryBtn.SetBinding(Button.IsEnabledProperty, "EnableBtn");
            // Binding IsEnabled on the whole tab view turns input on or off for every tab at once.
            this.tabView.SetBinding(VisualElement.IsEnabledProperty, "EnablePages");
            this.updateInventoryBtn.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            this.SetBinding(TitleProperty, "TitleString");
        }

        public override void StyleView()
        {
            base.StyleView();

            // The grid assigned here is built in CreateControls, so CreateControls must run before
            // this method or Content would be null.
            Content = this.viewPage;
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A price lookup runs only when an auto-price record has been chosen in the shared
            // service. Because OnDisappearing clears that record, the same selection does not
            // trigger a lookup again on a later appearance.
            if (this.Services.EditInventory.SelectedAutoPriceRecord != null)
            {
                this.ViewModel.GetAutoPrice();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets the shared edit-inventory state so the next visit does not start with this
            // visit's search or auto-price selection.
            this.Services.EditInventory.SelectedAutoPriceRecord = null;
            this.Services.EditInventory.SearchInventoryPk = null;
            this.Services.EditInventory.SearchInventoryItem = "";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            controls = ViewList.Create();
            tabItems = new TabItemCollection();
            tabItems.Add(CustomTabItem.EditInventoryMainTabView<EditInventoryItemViewModel>.Create(ViewModel));
            tabItems.Add(CustomTabItem.EditInventoryOtherTabView<EditInventoryItemViewModel>.Create(ViewModel));
            // Only the barcodes tab receives the page itself as well as the view model.
            if (this.Services.EditInventory.SearchInventoryType != "SAS" ) {
                tabItems.Add(CustomTabItem.EditInventoryBarcodesTabView<EditInventoryItemViewModel>.Create(ViewModel, this));
            }



            this.tabView = new CustomTabView(tabItems);


            // Tapping runs the view model's OnEditSaveClick command. The "Update" text is only the
            // starting value, because SetupBindings binds the text to UpdateButtonDesc.
            this.updateInventoryBtn = new Button()
            {
                Text = "Update",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Command = ViewModel.OnEditSaveClick,
                TextColor = Color.White,
            };
        

            this.barcodeTxt = new Entry
            {
                Placeholder = "Scan an Item",
                BackgroundColor = this.Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                TextColor = this.Services.Branding.BrandingColors.EditTextColor.ToColor(),
            };
           
           
            this.scanButton = new ZendaDex.Core.Controls.FAButton(FontAwesome.FABarcode)
            {
                FontSize = 30,
                Margin = new Thickness(4, 3, 4, 0),
                BackgroundColor = Color.Transparent,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            this.scanButton.Clicked += ScanButton_Clicked;


            // The rows are 50 units for the search bar, the remaining height for the tabs, a
            // 10-unit gap and 50 units for the button. Nothing is placed in row 2, so it only adds
            // space.
            this.viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions =
                    {
                        new RowDefinition { Height = 50 },
                        new RowDefinition { Height = GridLength.Star},
                        new RowDefinition { Height = 10},
                        new RowDefinition { Height = 50},
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star }
                    }
            };

           
            this.viewPage.Children.Add(this.barcodeTxt, 0, 0);
            // The scan button shares cell (0,0) with the entry. Because its HorizontalOptions is
            // End and its width is 40, it sits over the right end of the entry.
            this.viewPage.Children.Add(this.scanButton, 0, 0);
            this.viewPage.Children.Add(this.tabView, 0, 1);
            this.viewPage.Children.Add(this.updateInventoryBtn, 0, 3);

            // The search starts when the entry loses focus, not while the user is typing.
            this.barcodeTxt.Unfocused += BarcodeTxt_Unfocused;
        }

        private void ScanButton_Clicked(object sender, EventArgs e)
        {
            IOC.Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                // An empty result from the scanner starts no search.
                if (code.IsNotEmpty())
                {
                    ViewModel.SearchItem(code);
                }
            });
        }

        private void BarcodeTxt_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving an empty entry does nothing, so no search is made for an empty code.
            if (this.barcodeTxt.Text.IsEmpty())
            {
                return;
            }

            this.ViewModel.SearchItem(this.barcodeTxt.Text);
            // Clearing the entry after the search leaves it ready for the next code.
            this.barcodeTxt.Text = "";
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }
    }
}
