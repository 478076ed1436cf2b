/*
 * Shows a searchable list of unfinished contracts and opens delivery fulfillment for the one
 * tapped. Search text from the search control goes to ViewModel.LoadUnfinishedContracts, and the
 * grid shows the view model's UnfinishedContracts collection through a binding. Tapping a row
 * stores that contract in the shared ContractFulfillment service and then pushes the delivery
 * page. The list is loaded once when the controls are built and loaded again each time the page
 * appears.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    public class C2BGetUnfinishedContractsView : BaseContentPage<C2BGetUnfinishedContractsViewModel>, IBaseContentPage
    {
        public C2BGetUnfinishedContractsView(IAppServices service) : base(service)
        {
        }

        public C2BGetUnfinishedContractsView(IAppServices service, object data) : base(service, data)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearance, so the list is refreshed after returning from the
            // delivery page. A search string that is set is reused, and an empty one loads with
            // "".
            if (!ViewModel.SearchString.IsEmpty())
            {
                ViewModel.LoadUnfinishedContracts(ViewModel.SearchString);
            }
            else
            {
                ViewModel.LoadUnfinishedContracts("");
            }
        }

        CustomSearchControl SearchControl;
        SfDataGrid gridContract;
        DataGridStyle dataGridStyle;

        public override void LoadContent()
        {
            base.LoadContent();
            Title = Services.Branding.MenuCaptions.C2BGetUnfinishedContracts;
        }
        
        public override void CreateControls()
        {
            base.CreateControls();
            SearchControl = CustomSearchControl.CreateSearch(this,  "Ref, Email, Name, Phone" , HandleSearchAction);
            dataGridStyle = new DarkDataGridStyle();
            // The grid has a single template column with no header (header height 0).
            // UnfinishedContractCell draws the whole row at its own fixed RowHeight.
            gridContract = new SfDataGrid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutoGenerateColumns = false,
                ColumnSizer = ColumnSizer.Star,
                ScrollingMode = ScrollingMode.Line,
                VerticalOverScrollMode = VerticalOverScrollMode.None,

                GridStyle = new SearchDataGridStyle(),
                RowHeight = UnfinishedContractCell.RowHeight,
                HeaderRowHeight = 0,

                Columns =
                {
                    new GridTemplateColumn().Column("UnfinishedContracts", typeof(UnfinishedContractCell)),
                }
            };
            gridContract.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("UnfinishedContracts"));
            gridContract.GridTapped += GridLocations_GridTapped;

            // Runs an initial empty search so the grid has data before the page first appears.
            HandleSearchAction("");
        }

        void GridLocations_GridTapped(object sender, GridTappedEventArgs e)
        {
            if (e.RowData != null)
            {
                // A row whose data is not an UnfinishedContract is ignored without navigating.
                var unfinishedContract = (e.RowData as UnfinishedContract);
                if (unfinishedContract == null)
                    return;

                // The contract is stored on the shared service before the push, so it is already
                // set when the delivery view model is created.
                IOC.Services.ContractFulfillment.CurrentContract = unfinishedContract;
                Services.Navigation.Push<ContractFulfillmentDeliveryViewModel>(null);
            }
        }

        void HandleSearchAction(string value)
        {
            ViewModel.LoadUnfinishedContracts(value);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The search box goes above the grid, and both are added with false.
            Content = Layout(ViewList.Create()

                .AddView(SearchControl.View, false)
                .AddView(gridContract, false)
                .AddSeperator()
                .AddSeperator()
                ,
                0);
        }

    }

}
