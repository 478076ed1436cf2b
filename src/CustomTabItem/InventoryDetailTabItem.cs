/*
 * Builds the Detail tab for an inventory item: a column of labelled text rows bound to the view
 * model, an Images button, a separator and a grid of stock by location. Admin users see Our Price
 * and Notes rows and an OurPrice column; other users see a CustomerPrice column instead.
 * CreateControls must run before SetupBindings, which binds gridData, and before InitlizeView,
 * which lays out the controls list that CreateControls filled. Tapping a location row passes that
 * row to ViewModel.BuildDataViewModel.
 */
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Image = Xamarin.Forms.Image;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventoryDetailTabItem<VM> : BaseTabItem<VM> where VM : InventoryDetailTabViewModel
    {
        /// <summary>
        /// controlsFields collects the rows and button that are stacked into one layout; controls
        /// holds the top-level pieces in display order.
        /// </summary>
        IList<View> controlsFields = ViewList.Create();
        IList<View> controls = ViewList.Create();

        Image imagePhoto;
        CustomSfDataGridTabView gridData;

        public static InventoryDetailTabItem<VM> Create(VM viewModel)
        {
            return new InventoryDetailTabItem<VM>(viewModel);
        }

        public InventoryDetailTabItem(VM viewModel) : base(viewModel)
        {
            Title = "Detail";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        public override void CreateControls()
        {
            base.CreateControls();

            // One shared label width keeps every row's values aligned.
            int labelWidth = 120;

            AddTextRow(controlsFields, "SKU:", "Sku", labelWidth);
            AddTextRow(controlsFields, "Location:", "Location", labelWidth);
            AddTextRow(controlsFields, "Model:", "Model", labelWidth);
            AddTextRow(controlsFields, "MFG:", "Mfg", labelWidth);
            AddTextRow(controlsFields, "Locator:", "Locator", labelWidth);
            AddTextRow(controlsFields, "Retail Price:", "RetailPrice", labelWidth);
            // Our Price and Notes rows appear only for admin users; non-admins get nine rows plus
            // the Images button.
            if (Services.Cache.IsAdmin)
            {
                AddTextRow(controlsFields, "Our Price:", "OurPrice", labelWidth);
            }
            AddTextRow(controlsFields, "Quantity:", "Qty", labelWidth);
            AddTextRow(controlsFields, "Available:", "QtyAvail", labelWidth);
            if (Services.Cache.IsAdmin)
            {
                AddTextRow(controlsFields, "Notes:", "Notes", labelWidth);
            }
            AddTextRow(controlsFields, "Description:", "Description", labelWidth);
            // The button binds to the view model's OnViewImagesClick by name; nameof keeps that
            // string in step with the member.
            AddSfButtonLayout(controlsFields, "Images", nameof(ViewModel.OnViewImagesClick));

            controls.Add(CustomStackLayout.Create(controlsFields, LayoutOptions.StartAndExpand, padding: 0));

            //List of Locations
            gridData = new CustomSfDataGridTabView(ViewModel.LocationDetails, "LocationDetails")
            {
                SortColumnDescriptions = { new SortColumnDescription().Column("Location") }
            };

            gridData.Columns.Add(new GridTextColumn().Column("Location"));
            gridData.Columns.Add(new GridNumericColumn().Column("Retail").Currency());
            // Exactly one of the two price columns is added, depending on IsAdmin, so the grid has
            // five columns either way.
            if (Services.Cache.IsAdmin)
            {
                gridData.Columns.Add(new GridNumericColumn().Column("OurPrice").Currency());
            }
            if (!Services.Cache.IsAdmin)
            {
                gridData.Columns.Add(new GridNumericColumn().Column("CustomerPrice").Currency());

            }
            gridData.Columns.Add(new GridNumericColumn().Column("Qty").NoDecimal());
            gridData.Columns.Add(new GridNumericColumn().Column("QtyAvail").NoDecimal());

            gridData.GridTapped += GridLocations_GridTapped;

            ViewList.AddSeperator(controls);
            controls.Add(gridData);

            gridData.SelectedIndex = 1;
        }

        void GridLocations_GridTapped(object sender, GridTappedEventArgs e)
        {
            // The cast assumes every grid row is an InventoryDetailByLocation; any other row type
            // throws InvalidCastException.
            var row = (InventoryDetailByLocation)e.RowData;
            ViewModel.BuildDataViewModel(row);
        }

        /// <summary>
        /// Colours the row for the client's own location with the branding colours. Null rows and
        /// other locations return early with Handled still false, so they keep the default style.
        /// </summary>
        void GridLocations_QueryRowStyle(object sender, QueryRowStyleEventArgs e)
        {
            var row = (InventoryDetailByLocation)e.RowData;
            if (row == null)
            {
                return;
            }
            var current = this.Services.Cache.ClientLocation;
            if (!row.Location.IsEqual(current))
            {
                return;
            }

            e.Style.BackgroundColor = this.Services.Branding.BrandingColors.GridLocationBackgroundColor.ToColor();
            e.Style.ForegroundColor = this.Services.Branding.BrandingColors.GridLocationForegroundColor.ToColor();
            e.Handled = true;
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // ItemsSource is bound by the name LocationDetails, so the grid's rows come from the
            // bound view model's LocationDetails property.
            gridData.SetBinding(SfDataGrid.ItemsSourceProperty, "LocationDetails");

        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Layout wraps the controls built in CreateControls and becomes the tab's content.
            Content = Layout(controls);
        }

    }
}
