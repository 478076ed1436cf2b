/*
 * Builds the "Main" tab for editing an inventory item. CreateControls makes description and
 * quantity entries, an editable locator combo box and Images and Print Barcode buttons, and adds
 * them with their labels to one list. SetupBindings binds their enabled state, text and locator
 * items to view-model properties, and InitlizeView lays the list out as the tab's content. Both
 * use the fields and list that CreateControls fills, so it has to run before them. The Images
 * button copies the edit-inventory search state into the image service before it navigates.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Views;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class EditInventoryMainTabView<VM> : BaseTabItem<VM> where VM : EditInventoryItemViewModel
    {
        /// <summary>
        /// Holds the labels and inputs in the order they are added; it stays null until
        /// CreateControls runs.
        /// </summary>
        IList<View> controls;


        Button autoPriceBtn;
        Button imagesBtn;
        Button barcodeBtn;
        Entry descEntry;
        Entry qtyEntry;
        SfComboBox locatorPicker;

        public static EditInventoryMainTabView<VM> Create(VM viewModel)
            => new EditInventoryMainTabView<VM>(viewModel);

        /// <summary>
        /// Each binding path is resolved against the element's binding context. The images button,
        /// barcode button and locator picker all bind IsEnabled to EnableBtn, so they are enabled
        /// and disabled together.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();

            imagesBtn.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableBtn"));
            imagesBtn.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor"));
            barcodeBtn.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableBtn"));
            barcodeBtn.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor"));
            descEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableDescription"));
            descEntry.SetBinding(Entry.TextProperty, new Binding("EditDescription"));
            qtyEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableQuantity"));
            qtyEntry.SetBinding(Entry.TextProperty, new Binding("EditQuantity"));
            locatorPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableBtn"));
            // The picker's items come from Locators, while its text is bound separately to
            // EditLocator.
            locatorPicker.SetBinding(SfComboBox.DataSourceProperty, new Binding("Locators"));
            locatorPicker.SetBinding(SfComboBox.TextProperty, new Binding("EditLocator"));
        }

        public EditInventoryMainTabView(VM viewModel) : base(viewModel)
        {
            Title = "Main";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        public override void CreateControls()
        {
            base.CreateControls();
            // A fresh list on every call, so calling CreateControls again drops the earlier
            // controls.
            controls = ViewList.Create();


            var descLbl = new Label { Text = "Description:" };
            descEntry = new Entry { HeightRequest = 50};
            controls.Add(descLbl);
            controls.Add(descEntry);

            var qtyLbl = new Label { Text = "Quantity:" };
            qtyEntry = new Entry { HeightRequest = 50 };
            controls.Add(qtyLbl);
            controls.Add(qtyEntry);

            var locatorLbl = new Label { Text = "Locator:" };
            locatorPicker = new SfComboBox
            {
                IsEditableMode = true,
                TextColor = _TextColor,
                MaximumDropDownHeight = 200,
                SuggestionBoxPlacement = SuggestionBoxPlacement.Bottom,
                SuggestionMode = SuggestionMode.Contains,
                ComboBoxMode = Syncfusion.XForms.ComboBox.ComboBoxMode.Classic,
            };
            controls.Add(locatorLbl);
            controls.Add(locatorPicker);

            imagesBtn = new Button
            {
                Text = "Images",
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1,
                Margin = new Thickness(5, 15, 5, 0),
                FontSize = 12
            };
            imagesBtn.Clicked += ImagesBtn_Clicked;
            controls.Add(imagesBtn);


            barcodeBtn = new Button
            {
                Text = "Print Barcode",
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1,
                Margin = new Thickness(5, 15, 5, 0),
                FontSize = 12
            };
            barcodeBtn.Clicked += BarcodeBtn_Clicked;
            controls.Add(barcodeBtn);
        }
        /// <summary>
        /// Hands printing entirely to the view model; the view passes no arguments.
        /// </summary>
        private void BarcodeBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.PrintBarcodes();
        }
        
        void ImagesBtn_Clicked(object sender, EventArgs e)
        {

            // These values sit on a shared service rather than being passed to Push. They must be
            // set before navigating, or the images page would see the previous item's type, item
            // and key.
            Services.Image.AllowDelete = true;
            Services.Image.InvType = Services.EditInventory.SearchInventoryType;
            Services.Image.InventoryItem = Services.EditInventory.SearchInventoryItem;
            Services.Image.InventoryPk = Services.EditInventory.SearchInventoryPk;
            Services.Navigation.Push<InventoryImagesViewModel>(ViewModel.InventoryDetail);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Uses the list built by CreateControls; if that has not run, a null list is passed to
            // Layout.
            Content = Layout(controls, LayoutOptions.StartAndExpand);
        }
    }
}
