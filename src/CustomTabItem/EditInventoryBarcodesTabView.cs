/*
 * Shows an inventory item's barcodes as a list and lets the user add one by typing or scanning, or
 * delete the selected one; each change goes to the view model. CreateControls builds the grid and
 * wires the handlers, SetupBindings ties the controls' enabled state to binding properties, and
 * InitlizeView sets the content and asks the view model to load the barcodes. The scan and add
 * paths share one step: a scanned code is written into the entry, then the add handler runs.
 * Scanning needs the page stored by the static Create.
 */
using System;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using Xamarin.Forms;


namespace ZendaDex.Core.CustomTabItem
{
    /// <summary>
    /// A tab page for barcode editing; the view model type must derive from
    /// EditInventoryItemViewModel so AddBarcode, DeleteBarcode, GetBarcodes and Barcodes are
    /// available.
    /// </summary>
    public class EditInventoryBarcodesTabView<VM> : BaseTabItem<VM> where VM : EditInventoryItemViewModel
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this closed generic type; each
        /// Create call overwrites it, and the scanner is always shown over the page passed most
        /// recently.
        /// </summary>
        private static Page curPage;
     
        ListView BarcodesList;
        Grid barcodeGrid;
        Button deleteBtn;
        Button addBtn;
        Entry barcodeTxt;
        Button addButton;
        FAButton scanButton;


        /// <summary>
        /// Use this instead of the constructor when scanning is needed, since only this sets the
        /// page the scanner opens from.
        /// </summary>
        public static EditInventoryBarcodesTabView<VM> Create(VM viewModel, Page parent)
        {
            curPage = parent;
            return new EditInventoryBarcodesTabView<VM>(viewModel);
        }

        public EditInventoryBarcodesTabView(VM viewModel) : base(viewModel)
        {
            Title = "Barcodes";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;
        
        public override void CreateControls()
        {
            base.CreateControls();
            // Rows top to bottom: a 2-unit divider, a fixed 200-unit list, another divider, the
            // entry row, and the delete row. Columns: the entry takes the remaining width and the
            // Add button gets a fixed 75.
            barcodeGrid = new Grid()
            {

                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                    {
                        new RowDefinition{ Height = new GridLength(2, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(200, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Absolute) },
                        new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(75, GridUnitType.Absolute)},
                    }
            };


            barcodeTxt = new Entry()
            {
                Placeholder = "Barcode",
                BackgroundColor = Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                TextColor = Services.Branding.BrandingColors.EditTextColor.ToColor(),
            };

            addBtn = new Button()
            {
                Text = "Add",
                FontSize = 12,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1
               
            };

            deleteBtn = new Button()
            {
                Text = "Delete",
                FontSize = 12,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1

            };
            // Sits in the same cell as the entry and is aligned End, so it is drawn over the
            // entry's right edge rather than taking its own column.
            scanButton = new FAButton(FontAwesome.FABarcode)
            {
                FontSize = 30,
                Margin = new Thickness(4, 3, 4, 0),
                BackgroundColor = Color.Transparent,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40,
            };
            // Reads Barcodes directly, so the list reflects later changes only if that collection
            // raises change notifications.
            BarcodesList = new ListView()
            {
                ItemsSource = ViewModel.Barcodes,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
               
                
            };
         
            BoxView line1 = new BoxView
            {

                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };
            BoxView line2 = new BoxView
            {

                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };

            barcodeGrid.Children.Add(line1, 0, 0);
            barcodeGrid.Children.Add(BarcodesList, 0, 1);
            barcodeGrid.Children.Add(line2, 0, 2);
            barcodeGrid.Children.Add(barcodeTxt, 0, 3);
            // Added after the entry so it is drawn on top and stays clickable.
            barcodeGrid.Children.Add(scanButton, 0, 3);
            barcodeGrid.Children.Add(addBtn, 1, 3);
            barcodeGrid.Children.Add(deleteBtn, 0, 4);

            // The list, both dividers and Delete span both columns; the entry row alone is split
            // between entry and Add.
            Grid.SetColumnSpan(BarcodesList, 2);
            Grid.SetColumnSpan(line1, 2);
            Grid.SetColumnSpan(line2, 2);
            Grid.SetColumnSpan(deleteBtn, 2);

            deleteBtn.Clicked += DeleteBtn_Clicked;
            addBtn.Clicked += AddBtn_Clicked;
            scanButton.Clicked += ScanButton_Clicked;
        }
   

        private void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            var select = BarcodesList.SelectedItem as string;
            // With nothing selected, pressing Delete does nothing.
            if (BarcodesList.SelectedItem == null)
                return;
            ViewModel.DeleteBarcode((string)select);
        }

        private async void ScanButton_Clicked(object sender, EventArgs e)
        {
           

           // The code callback fills the entry and then reuses the Add path; the second callback
           // does nothing, so a cancelled scan leaves the entry unchanged.
           await  Services.BarCodeScanner.ScanBarcode(curPage,(string code) => {
                
                // An empty result is ignored, so a scan with no code adds nothing.
                if (code.IsNotEmpty())
                {

                    barcodeTxt.Text = code;
                    // Runs the same check, add and clear as a tap on Add; the entry ends empty
                    // after a successful scan.
                    AddBtn_Clicked(this, null);

                }

            }, () => {
               
            }, "");

        }

        private void AddBtn_Clicked(object sender, EventArgs e)
        {
            // An empty entry adds nothing.
            if(barcodeTxt.Text.IsEmpty())
                return;
            ViewModel.AddBarcode(barcodeTxt.Text);
            // Cleared after adding, so a second tap does not add the same code again.
            barcodeTxt.Text = "";
        }

        /// <summary>
        /// Runs on fields made in CreateControls, so it must come after that call. Add, Delete and
        /// Scan share one switch, while the entry has its own.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();
            deleteBtn.SetBinding(IsEnabledProperty, "EnableBtn");
            addBtn.SetBinding(IsEnabledProperty, "EnableBtn");
            scanButton.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, "EnableBtn");
            barcodeTxt.SetBinding(IsEnabledProperty, "EnableBarcodeInput");

        }



        public override void InitlizeView()
        {
            base.InitlizeView();

            // Puts barcodeGrid in as the tab content, so CreateControls must have run first.
            Content = Layout(ViewList.AddView(ViewList.Create(null), barcodeGrid, false), 0);
            // Loading happens here rather than in the constructor, so the list is filled only once
            // the view is initialized.
            ViewModel.GetBarcodes();
        }
 
    }
}
