/*
 * Shows a customer search page: a text entry with a barcode-scan button on top of it, plus a
 * Search button, feeds a search string to the view model, which loads results into a Syncfusion
 * data grid driven by an on-demand pager. Every search, whether on appearing, from the button,
 * from a scan or on a page change, goes through LoadSearchCustomer with a start index and a page
 * size of 10. Choosing a customer checks the page just below this one on the navigation stack. It
 * then hands the customer to that caller's shared service, loads open contracts, or opens the
 * customer's history. The layout fields are created in CreateControls, so CreateControls must run
 * before SetupBindings and InitlizeView.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The generic base supplies the typed ViewModel and the Services container that every handler
    /// below reads and writes.
    /// </summary>
    public class SearchCustomerView : BaseContentPage<SearchCustomerViewModel>, IBaseContentPage
    {
        // *----------------*
        // | Private Fields |
        // *----------------*
        #region - Private Fields -

        private SearchCustomerListView CustomerList;
        private CustomSearchControl SearchControl;
        /// <summary>
        /// Results grid whose ItemsSource is bound to Customers in SetupBindings; it is null until
        /// CreateControls runs.
        /// </summary>
        private SfDataGrid gridCustomers;
        /// <summary>
        /// Header row that holds the search entry, the scan button and the Search button;
        /// InitlizeView places it at the top of the page.
        /// </summary>
        private Grid mGrid;
        /// <summary>
        /// Search entry whose Text is two-way bound to SearchString; the scan callback and
        /// OnAppearing also write to it directly.
        /// </summary>
        private Entry SearchBox;

        #endregion


        // *--------------*
        // | Constructors |
        // *--------------*
        #region - Constructors -

        public SearchCustomerView(IAppServices service) : base(service)
        {
            // Takes the view model's scan toolbar item off this page, since this page offers
            // scanning through the scan button placed in the search row instead.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        #endregion
        // *---------*
        // | Methods |
        // *---------*
        #region - Methods -
        #region - Public Methods -
        public override void SetupBindings()
        {
            base.SetupBindings();

            // Dereferences SearchBox and gridCustomers, which are only assigned in CreateControls,
            // so it fails if bindings are set up before the controls exist. The paths resolve
            // against the page's BindingContext.
            SearchBox.SetBinding(Entry.TextProperty, new Binding("SearchString"));
          
            gridCustomers.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Customers"));//for data grid
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A freshly added customer takes priority over the last search. Its account,
            // serialized with ToJson, becomes the search string so the new record shows up in the
            // results.
            if (Services.AddCustomer.HasNewCustomer)
            {
                ViewModel.SearchString = $"{Services.AddCustomer.Acct.ToJson()}";
                // Also set directly on the entry so the box shows the new value right away,
                // whatever the binding does.
                SearchBox.Text = ViewModel.SearchString;
            }

            // Re-runs the search from the first record on every appearance, so returning from
            // another page refreshes page one.
            HandleSearchAction(ViewModel.SearchString);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clears the flag so the next appearance does not replace the user's search with the
            // new customer again.
            Services.AddCustomer.HasNewCustomer = false;
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The page title comes from the branding captions rather than a literal, so branded
            // builds can rename the page.
            this.Title = Services.Branding.MenuCaptions.SearchCustomer;
        }


        public override void CreateControls()
        {
            base.CreateControls();

            // The "..." item runs the view model's options command; it is stored on the view model
            // so the view model can reach it.
            ViewModel.OptionsButton = new ToolbarItem
            {
                Command = ViewModel.OnOptionsClicked,
                Text = "..."
            };

            ToolbarItems.Add(ViewModel.OptionsButton);

            SearchBox = new Entry
            {
                Placeholder = "All",
                BackgroundColor = Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                TextColor = Services.Branding.BrandingColors.EditTextColor.ToColor()
            };

            Button SearchButton = new Button() { Text = "Search", FontSize = 12, BackgroundColor = Services.Branding.Branding.BrandingColors.ButtonBackgroundColor.ToColor(), TextColor = Services.Branding.Branding.BrandingColors.ButtonTextColor.ToColor() };
            SearchButton.Clicked += SearchButton_Clicked;

            // Placed in the same grid cell as the entry, with End alignment and a width of 40, so
            // it sits over the right end of the search box.
            FAButton ScanButton = new FAButton(FontAwesome.FABarcode)
            {
                FontSize = 30,
                Margin = new Thickness(4, 3, 4, 0),
                BackgroundColor = Color.Transparent,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            ScanButton.Clicked += ScanButton_Clicked;

            mGrid = new Grid()
            {
                Padding = (Thickness)5,
                ColumnSpacing = 5,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = IOC.Services.Branding.BrandingColors.ListCellBackgroundColor.ToColor()
            };

            // Row 0 is 50 units tall and holds the controls; row 1 is a 1-unit strip. Column 0 is
            // star-sized and takes all width left after the fixed 80-unit column for the Search
            // button.
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
            // Grid.Children.Add takes left, right, top and bottom with exclusive right and bottom,
            // so (0, 1, 0, 1) means column 0, row 0.
            mGrid.Children.Add(SearchBox, 0, 1, 0, 1);
            mGrid.Children.Add(ScanButton, 0, 1, 0, 1);
            mGrid.Children.Add(SearchButton, 1, 2, 0, 1);

            gridCustomers = new SfDataGrid();//if any titles could be too long do not use star size mode                        
            gridCustomers.RowHeight = 70;
            // Automatic columns are off, so only the eight columns added below appear, and each
            // MappingName must match a property name on the row objects.
            gridCustomers.AutoGenerateColumns = false;
            // Keeps the first three columns added (Acct, Short Name, Name) fixed while the rest
            // scroll sideways; reordering the Columns.Add calls changes which ones stay frozen.
            gridCustomers.FrozenColumnsCount = 3;
            // Tapping a header cycles through ascending, descending and unsorted.
            gridCustomers.AllowTriStateSorting = true;
            gridCustomers.AllowDraggingColumn = true;
            gridCustomers.ColumnSizer = ColumnSizer.Auto;
            gridCustomers.GridStyle.GridLinesVisibility = GridLinesVisibility.Both;//set grid line visible
            gridCustomers.GridStyle.HeaderCellBorderWidth = 3;
            gridCustomers.GridStyle.GridCellBorderWidth = 3;
            gridCustomers.AllowResizingColumn = true;
            gridCustomers.GridStyle.HeaderBackgroundColor = Color.SteelBlue;
            gridCustomers.GridStyle.HeaderForegroundColor = Color.White;

            GridTextColumn idColumn = new GridTextColumn();
            idColumn.MappingName = "Acct";
            idColumn.HeaderText = "Acct";
            idColumn.HeaderCellTextSize = 14;
            idColumn.HeaderFontAttribute = FontAttributes.Bold;
            idColumn.AllowSorting = true;

            GridTextColumn fNameColumn = new GridTextColumn();
            // Binds the Last property but shows it under the "Short Name" header.
            fNameColumn.MappingName = "Last";
            fNameColumn.HeaderText = "Short Name";
            fNameColumn.HeaderCellTextSize = 14;
            fNameColumn.HeaderFontAttribute = FontAttributes.Bold;
            fNameColumn.AllowSorting = true;

            GridTextColumn lNameColumn = new GridTextColumn();
            lNameColumn.MappingName = "Name";
            lNameColumn.HeaderText = "Name";
            lNameColumn.HeaderCellTextSize = 14;
            lNameColumn.HeaderFontAttribute = FontAttributes.Bold;
            lNameColumn.AllowSorting = true;
            lNameColumn.Width = 100;

            GridTextColumn addressColumn = new GridTextColumn();
            addressColumn.MappingName = "FullAddress";
            addressColumn.HeaderText = "Address";
            addressColumn.HeaderCellTextSize = 14;
            addressColumn.HeaderFontAttribute = FontAttributes.Bold;
            addressColumn.AllowSorting = true;
            addressColumn.Width = 150;

            GridTextColumn phoneColumn = new GridTextColumn();
            phoneColumn.MappingName = "Phone";
            phoneColumn.HeaderText = "Phone";
            phoneColumn.HeaderCellTextSize = 14;
            phoneColumn.HeaderFontAttribute = FontAttributes.Bold;
            phoneColumn.AllowSorting = true;
            phoneColumn.Width = 100;

            GridTextColumn emailColumn = new GridTextColumn();
            emailColumn.MappingName = "Email";
            emailColumn.HeaderText = "Email";
            emailColumn.HeaderCellTextSize = 14;
            emailColumn.HeaderFontAttribute = FontAttributes.Bold;
            emailColumn.AllowSorting = true;
            emailColumn.Width = 150;

            GridTextColumn currencyColumn = new GridTextColumn();
            // The O and C columns show the string forms of OpenInvoicesStr and RentalActivityStr
            // under one-letter headers to keep them narrow.
            currencyColumn.MappingName = "OpenInvoicesStr";
            currencyColumn.HeaderText = "O";
            currencyColumn.HeaderCellTextSize = 14;
            currencyColumn.HeaderFontAttribute = FontAttributes.Bold;
            currencyColumn.AllowSorting = true;

            GridTextColumn checkColumn = new GridTextColumn();
            checkColumn.MappingName = "RentalActivityStr";
            checkColumn.HeaderText = "C";
            checkColumn.HeaderCellTextSize = 14;
            checkColumn.HeaderFontAttribute = FontAttributes.Bold;
            checkColumn.AllowSorting = true;

            //For data grid
            gridCustomers.Columns.Add(idColumn);
            gridCustomers.Columns.Add(fNameColumn);
            gridCustomers.Columns.Add(lNameColumn);
            gridCustomers.Columns.Add(addressColumn);
            gridCustomers.Columns.Add(phoneColumn);
            gridCustomers.Columns.Add(emailColumn);
            gridCustomers.Columns.Add(currencyColumn);
            gridCustomers.Columns.Add(checkColumn);
            // A tap selects the customer right away; a long press first shows an action sheet with
            // Edit and Select.
            gridCustomers.GridTapped += GridCustomers_GridTapped;
            gridCustomers.GridLongPressed += GridCustomers_GridLongPressed;

            // With on-demand paging the pager holds no data itself: it raises OnDemandLoading for
            // each page, and the handler must load that page. PageSize 10 must match the literal
            // 10 passed to every LoadSearchCustomer call.
            ViewModel.SearchDataPager = new SfDataPager()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                PageSize = 10,
                UseOnDemandPaging = true,
                EnableGridPaging = true,
                AppearanceManager = new SearchAppearanceManager()
            };

            // A list view over the same Customers collection, with an item template from
            // ViewModel.ItemFunc and cached cells. The constructor also receives
            // CustomerList_ItemSelected as its selection callback.
            CustomerList = new SearchCustomerListView(CustomerList_ItemSelected, ListViewCachingStrategy.RetainElement)
            {
                ItemsSource = ViewModel.Customers,
                RowHeight = InventoryCell.RowHeight,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
            };

            // Wires page changes to SearchDataPager_OnDemandLoading, which loads the requested
            // slice for the current search string.
            ViewModel.SearchDataPager.OnDemandLoading += SearchDataPager_OnDemandLoading;
            CustomerList.ItemSelected += CustomerList_ItemSelected;
        }
        private async void GridCustomers_GridLongPressed(object sender, GridLongPressedEventArgs e)
        {
            if (e.RowData is CustomerSearchRecord customer)
            {
                var actionList = new System.Collections.Generic.List<string>();
                actionList.Add("Edit Customer");
                actionList.Add("Select Customer");

                // Waits for the user's choice; an empty result or "Cancel" leaves without doing
                // anything.
                var result = await DisplayActionSheet("Action", "Cancel", null, actionList.ToArray());

                if (result.IsEmpty() || result == "Cancel")
                {
                    return;
                }

                switch (result)
                {
                    case "Edit Customer":
                        if (e.RowData != null)
                        {
                            var cus = e.RowData as CustomerSearchRecord;
                            ((SfDataGrid)sender).SelectedItem = null;
                            // Opens the edit page and passes only the account, through an
                            // anonymous parameter object.
                            this.Services.Navigation.Push<EditCustomerViewModel>(new { Acct = cus?.Acct });
                        }
                        break;
                    case "Select Customer":
                        if (e.RowData != null)
                        {
                            var cus = e.RowData as CustomerSearchRecord;
                            ((SfDataGrid)sender).SelectedItem = null;
                            // Repeats the tap routing below, so the Select choice behaves the same
                            // as a plain tap; keep the two in step when a caller is added.
                            int i = Navigation.NavigationStack.Count - 2;
                            if (i >= 0 && Navigation.NavigationStack[i] is NewContractReturnView)
                            {
                                this.Services.ContractReturn.Customer = (CustomerSearchRecord)e.RowData;
                                ViewModel.GetOpenContracts(this.Services.ContractReturn.Customer);
                            }
                            else if (i >= 0 && Navigation.NavigationStack[i] is MatchCustomersView)
                            {
                                this.Services.ContractFulfillment.Customer = (CustomerSearchRecord)e.RowData;
                                this.Services.ContractFulfillment.FromCustomerSearch = true;
                                this.Services.Navigation.Pop();
                            }
                            else if (i >= 0 && Navigation.NavigationStack[i] is PointOfSaleMainView)
                            {
                                this.Services.PointOfSale.Customer = (CustomerSearchRecord)e.RowData;
                                this.Services.Navigation.Pop();
                            }
                            else if (i >= 0 && Navigation.NavigationStack[i] is ServiceCheckInView)
                            {
                                this.Services.ServiceCheckIn.SelectedCustomer = (CustomerSearchRecord)e.RowData;
                                this.Services.Navigation.Pop();
                            }
                            else if (i >= 0 && Navigation.NavigationStack[i] is ReturnLoanerView)
                            {
                                this.Services.Loaner.SelectedCustomer = (CustomerSearchRecord)e.RowData;
                                this.Services.Navigation.Pop();
                            }
                            else
                            {
                                this.Services.Navigation.Push<GetCustomerHistoryViewModel>(new { Acct = cus?.Acct, Name = cus?.Name, Email = cus?.Email });
                            }
                            break;
                        }
                        break;
                }
            }
        }

        private void GridCustomers_GridTapped(object sender, GridTappedEventArgs e)
        {
            if (e.RowData != null)
            {
                var cus = e.RowData as CustomerSearchRecord;
                ((SfDataGrid)sender).SelectedItem = null;
                // Index of the page that opened this one. For example, a stack of [Home,
                // PointOfSaleMainView, SearchCustomerView] has Count 3, so i = 1 and the customer
                // goes to PointOfSale. If this page is alone on the stack, i = -1, every check
                // fails and the history page opens.
                int i = Navigation.NavigationStack.Count - 2;
                if (i >= 0 && Navigation.NavigationStack[i] is NewContractReturnView)
                {
                    // A contract-return caller does not pop: the customer is stored and its open
                    // contracts are loaded while this page stays on screen.
                    this.Services.ContractReturn.Customer = (CustomerSearchRecord)e.RowData;
                    ViewModel.GetOpenContracts(this.Services.ContractReturn.Customer);
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is MatchCustomersView)
                {
                    // The other callers read the chosen customer from their shared service after
                    // the pop, so the assignment must come before Pop. FromCustomerSearch tells
                    // the fulfillment flow where the customer came from.
                    this.Services.ContractFulfillment.Customer = (CustomerSearchRecord)e.RowData;
                    this.Services.ContractFulfillment.FromCustomerSearch = true;
                    this.Services.Navigation.Pop();
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is PointOfSaleMainView)
                {
                    this.Services.PointOfSale.Customer = (CustomerSearchRecord)e.RowData;
                    this.Services.Navigation.Pop();
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is ServiceCheckInView)
                {
                    this.Services.ServiceCheckIn.SelectedCustomer = (CustomerSearchRecord)e.RowData;
                    this.Services.Navigation.Pop();
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is ReturnLoanerView)
                {
                    this.Services.Loaner.SelectedCustomer = (CustomerSearchRecord)e.RowData;
                    this.Services.Navigation.Pop();
                }
                else
                {
                    // With no known caller, the choice opens the customer's history, passing
                    // account, name and email.
                    this.Services.Navigation.Push<GetCustomerHistoryViewModel>(new { Acct = cus?.Acct, Name = cus?.Name, Email = cus?.Email });
                }             
            }
        }

        private async void ScanButton_Clicked(object sender, System.EventArgs e)
        {
            // Only a non-empty scanned code is used: it is copied into the search box, and then
            // the Search button handler runs, which reads the box text.
            await Services.BarCodeScanner.ScanBarcode(this, (string code) =>
            {
                if (code.IsNotEmpty())
                {
                    SearchBox.Text = code;
                    SearchButton_Clicked(this, null);
                }
            }, () =>
            {
            }, "");
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            ViewModel.SearchString = SearchBox.Text;
            // Copies the box text into SearchString before searching, so later pager loads reuse
            // the same query. The search starts at record 0 and fetches 10 records.
            ViewModel.LoadSearchCustomer(ViewModel.SearchString, 0, 10, AfterFinish);
        }

        private void HandleSearchAction(string value)
        {
            //Search Functions
            ViewModel.LoadSearchCustomer(value, 0, 10, AfterFinish);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Stacks the header row, a 2-unit spacer, the results grid and the pager from top to
            // bottom, then adds a separator and hands the list to the base Layout to build the
            // page content.
            IList<View> viewList = Classes.ViewList.Create();
            viewList = Classes.ViewList.AddView(viewList, mGrid);
            viewList = Classes.ViewList.AddView(viewList, new BoxView() { HeightRequest = 2 });
            viewList = Classes.ViewList.AddView(viewList, gridCustomers);
            viewList = Classes.ViewList.AddView(viewList, ViewModel.SearchDataPager);
            viewList = Classes.ViewList.AddSeperator(viewList, 2);
            Content = Layout(viewList);
        }

        public void CustomerList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var cus = e.SelectedItem as CustomerSearchRecord;
                ((ListView)sender).SelectedItem = null;
                int i = Navigation.NavigationStack.Count - 2;
                if (i >= 0 && Navigation.NavigationStack[i] is NewContractReturnView)
                {
                    this.Services.ContractReturn.Customer = (CustomerSearchRecord)e.SelectedItem;
                    ViewModel.GetOpenContracts(this.Services.ContractReturn.Customer);
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is MatchCustomersView)
                {
                    this.Services.ContractFulfillment.Customer = (CustomerSearchRecord)e.SelectedItem;
                    this.Services.ContractFulfillment.FromCustomerSearch = true;
                    this.Services.Navigation.Pop();
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is PointOfSaleMainView)
                {
                    this.Services.PointOfSale.Customer = (CustomerSearchRecord)e.SelectedItem;
                    this.Services.Navigation.Pop();
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is ServiceCheckInView)
                {
                    this.Services.ServiceCheckIn.SelectedCustomer = (CustomerSearchRecord)e.SelectedItem;
                    this.Services.Navigation.Pop();
                }
                else if (i >= 0 && Navigation.NavigationStack[i] is ReturnLoanerView)
                {
                    this.Services.Loaner.SelectedCustomer = (CustomerSearchRecord)e.SelectedItem;
                    this.Services.Navigation.Pop();
                }
                else
                {
                    this.Services.Navigation.Push<GetCustomerHistoryViewModel>(new { Acct = cus?.Acct, Name = cus?.Name, Email = cus?.Email });
                }                
            }
        }

        private void SearchDataPager_OnDemandLoading(object sender, OnDemandLoadingEventArgs args)
        {
            // StartIndex is the first record of the requested page. With PageSize 10, moving to
            // the third page gives StartIndex 20, which loads records 20 to 29 of the current
            // SearchString.
            ViewModel.LoadSearchCustomer(ViewModel.SearchString, args.StartIndex, 10, AfterFinish);
        }

        /// <summary>
        /// Completion callback passed to every LoadSearchCustomer call; it reacts only when the
        /// sender is a CustomerSearchRecord.
        /// </summary>
        public void AfterFinish(object sender, EventArgs e)
        {
            if (sender is ZendaDex.Core.AIMSiRestClient.RestResponseModels.CustomerSearchRecord customers)
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                });
            }
        }
        #endregion
        #endregion
    }
}
