/*
 * Shows one customer's contact management cases in a Syncfusion data grid, with ref and keyword
 * search, an include-closed checkbox and a round button for adding a case. CreateControls builds
 * every control and places it in searchGrid, and the fields that SetupBindings and InitlizeView
 * use are assigned only there, so it has to run before them. SetupBindings ties the customer
 * heading, the case count and the grid rows to the view model's CustomerDetails, CasesCount and
 * Cases properties. Searches, and returns from the edit or add pages, call
 * ViewModel.LoadCustomerCases. Tapping a grid row or pressing the round button pushes a new view
 * model through Services.Navigation.
 */
using System;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Syncfusion.XForms.Buttons;
using ZendaDex.Core.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Image = Xamarin.Forms.Image;
using System.Collections.Generic;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;

namespace ZendaDex.Core.Views
{
    public class ContactManagementView : BaseContentPage<ContactManagementViewModel>, IBaseContentPage
    {
        ListView CaseList;
        /// <summary>
        /// Main case table; its rows come from the view model's Cases through SetupBindings, and
        /// tapping a row opens that record.
        /// </summary>
        SfDataGrid gridCasesList;
        Entry keywordEntry;
        Entry refEntry;
        Button searchButton;
        SfButton newButton;
        Grid searchGrid;
        Grid includeClosedGrid;
        Grid casesCountGrid;
        CheckBox includeClosed;
        /// <summary>
        /// customerLabel and casesCountLabel get their text from bindings; includeClosedLabel and
        /// contactMgmtCount carry fixed text set in CreateControls.
        /// </summary>
        Label refLabel, keywordLabel, customerLabel, includeClosedLabel, contactMgmtCount, casesCountLabel;

        //----------------------------------------------------------------------------
        // ContactManagementView
        //
        //----------------------------------------------------------------------------
        public ContactManagementView(IAppServices service) : base(service, null)
        {
            // The view model offers a scan toolbar button that this page removes, so no scan
            // action appears here; this constructor passes null data to the base page.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        //----------------------------------------------------------------------------
        // ContactManagementView
        //
        //----------------------------------------------------------------------------
        public ContactManagementView(IAppServices service, object data) : base(service, data)
        {
            // Same removal as the other constructor; the data argument is handed to the base page
            // unchanged.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        //----------------------------------------------------------------------------
        // SetupBindings
        //
        //----------------------------------------------------------------------------
        public override void SetupBindings()
        {
            // Bindings use string paths, so a renamed view model property leaves the control blank
            // instead of failing to compile; the controls must already exist from CreateControls.
            base.SetupBindings();
            customerLabel.SetBinding(Label.TextProperty, "CustomerDetails");
            casesCountLabel.SetBinding(Label.TextProperty, "CasesCount");
            gridCasesList.SetBinding(SfDataGrid.ItemsSourceProperty, "Cases");
        }

        //----------------------------------------------------------------------------
        // OnAppearing
        //
        //----------------------------------------------------------------------------
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // PrevPage is a marker string set by other pages; a null value skips the reload and
            // the reset.
            if (Services.ContactManagement.PrevPage != null)
            {
                // Only these two exact strings, compared case-sensitively, trigger a reload;
                // returning from any other page, such as the record view, keeps the current rows.
                if (Services.ContactManagement.PrevPage . Equals( "Edit Contact Management") || Services.ContactManagement.PrevPage . Equals( "Added Contact Management") )
                {
                    // Reloads with empty ref and keyword, so filters typed before leaving are not
                    // reapplied even though the entries still show them.
                    ViewModel.LoadCustomerCases(0, 10, "", "");
                }
                // Clearing the marker keeps the next appearance from reloading again; any other
                // non-null value is cleared too without a reload.
                Services.ContactManagement.PrevPage = string.Empty;
            }
        }

        //----------------------------------------------------------------------------
        // StyleView
        //
        //----------------------------------------------------------------------------
        public override void StyleView()
        {
            // Adds nothing to the base styling.
            base.StyleView();
        }

        //----------------------------------------------------------------------------
        // LoadContent
        //
        //----------------------------------------------------------------------------
        public override void LoadContent()
        {
            base.LoadContent();
            // The navigation bar is shown explicitly so the title and toolbar items are visible.
            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Contact Management";
        }

        //----------------------------------------------------------------------------
        // CreateControls
        //
        //----------------------------------------------------------------------------
        public override void CreateControls()
        {
            // Base controls are created first, then this page's controls, which are laid out only
            // in searchGrid.
            base.CreateControls();
            this.customerLabel = new Label()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            this.CaseList = new ListView
            {
                HasUnevenRows = true,
                RowHeight = ContactManagementCell.RowHeight,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                IsGroupingEnabled = false,
                SelectedItem = null,
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                SeparatorVisibility = SeparatorVisibility.Default,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Selecting an item opens the record, handled by CaseList_ItemSelected.
            CaseList.ItemSelected += CaseList_ItemSelected;
            this.keywordEntry = new Entry
            {
                Placeholder = "Keyword",
                TextColor = IOC.Services.Branding.BrandingColors.EditTextColor.ToColor(),
                BackgroundColor = IOC.Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                FontSize = 16
            };

            this.refEntry = new Entry
            {
                Placeholder = "Ref",
                TextColor = IOC.Services.Branding.BrandingColors.EditTextColor.ToColor(),
                BackgroundColor = IOC.Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                FontSize = 16
            };

            // Clicking runs SearchButton_Clicked, which reads the two entries at that moment.
            this.searchButton = new CustomButton("Search")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16
            };
            searchButton.Clicked += SearchButton_Clicked;

            var separatorLine = new BoxView { Color = Color.Black, WidthRequest = 100, HeightRequest = 2 };

            // The box takes its start state from ViewModel.IncludeClosed once; after that, changes
            // flow only from the box to the view model through IncludeClosed_CheckedChanged.
            includeClosed = new CheckBox
            {
                IsChecked = ViewModel.IncludeClosed,
                Margin = new Thickness(5)
            };
            includeClosed.CheckedChanged += IncludeClosed_CheckedChanged;
            this.includeClosedLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                TextColor = Color.Black,
                Text = "Include Closed"
            };

            includeClosedGrid = new Grid()
            {
                ColumnSpacing = 10,
                RowSpacing = 5,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };

            includeClosedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths 1 and 5 give the checkbox one sixth of the row and the label five
            // sixths.
            includeClosedGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            includeClosedGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            includeClosedGrid.Children.Add(includeClosed, 0, 0);
            includeClosedGrid.Children.Add(includeClosedLabel, 1, 0);

            this.casesCountLabel = new Label()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Italic,
                TextColor = Color.Black
            };
            this.contactMgmtCount = new Label()
            {
                Text = "Contact Management Cases: ",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Italic,
                TextColor = Color.Black
            };

            casesCountGrid = new Grid()
            {
                ColumnSpacing = 10,
                RowSpacing = 5,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };

            casesCountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The auto column fits the fixed caption, and the star column gives the bound count
            // all remaining width.
            casesCountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            casesCountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            casesCountGrid.Children.Add(contactMgmtCount, 0, 0);
            casesCountGrid.Children.Add(casesCountLabel, 1, 0);

            this.searchGrid = new Grid()
            {
                ColumnSpacing = 10,
                RowSpacing = 5,
                Padding = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };
            // Seven rows, top to bottom: customer heading with the add button (60), ref and
            // keyword entries (40), include-closed row (40), search button (40), separator line
            // (2), case grid taking the remaining height (star), and case count (30).
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = 60.0 });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = 40.0 });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = 40.0 });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = 40.0 });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = 2.0 });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = 30.0 });

            // Two equal star columns, so each column gets half the width; the ref and keyword
            // entries each take one.
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });

            gridCasesList = new Syncfusion.SfDataGrid.XForms.SfDataGrid();

            this.gridCasesList.RowHeight = 70;
            // Columns are declared by hand below, so only the mapped properties appear, in the
            // order they are added.
            this.gridCasesList.AutoGenerateColumns = false;
            // Freezes the leading column, which is Ref because it is added first; reordering the
            // adds changes which column stays fixed when scrolling sideways.
            this.gridCasesList.FrozenColumnsCount = 1;
            this.gridCasesList.AllowTriStateSorting = true;
            this.gridCasesList.AllowDraggingColumn = true;
            this.gridCasesList.ColumnSizer = ColumnSizer.Star;
            this.gridCasesList.GridStyle.GridLinesVisibility = GridLinesVisibility.None;
            this.gridCasesList.GridStyle.HeaderCellBorderWidth = 3f;
            this.gridCasesList.GridStyle.GridCellBorderWidth = 3f;
            this.gridCasesList.AllowResizingColumn = true;
            this.gridCasesList.GridStyle.HeaderBackgroundColor = Color.SteelBlue;
            this.gridCasesList.GridStyle.HeaderForegroundColor = Color.White;

            // MappingName must match a property name on the row objects; several headers differ
            // from their properties, for example Date shows UpdatedDateTime, Act Date shows
            // UpdatedDate, Action shows Status and Employee shows Lanid.
            var refColumn = new GridTextColumn
            {
                MappingName = "Ref",
                HeaderText = "Ref",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true
            };

            var dateColumn = new GridTextColumn()
            {
                MappingName = "UpdatedDateTime",
                HeaderText = "Date",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true
            };

            var actDateColumn = new GridTextColumn()
            {
                MappingName = "UpdatedDate",
                HeaderText = "Act Date",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true
            };

            var actionColumn = new GridTextColumn()
            {
                MappingName = "Status",
                HeaderText = "Action",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true
            };

            var topicColumn = new GridTextColumn()
            {
                MappingName = "Topic",
                HeaderText = "Topic",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true,
            };

            // Closed is drawn as a switch, and AllowEditing false keeps a tap from flipping it, so
            // the grid stays read-only for this flag.
            var closedColumn = new GridSwitchColumn()
            {
                MappingName = "Closed",
                HeaderText = "Clsd",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowEditing = false,
                AllowSorting = true
            };

            var employeeColumn = new GridTextColumn()
            {
                MappingName = "Lanid",
                HeaderText = "Employee",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true,
            };

            var contactColumn = new GridTextColumn()
            {
                MappingName = "Contact",
                HeaderText = "Contact",
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true,
            };

            // The three note columns ask for a width of 50 each.
            var note1Column = new GridTextColumn()
            {
                MappingName = "Note1",
                HeaderText = "Note 1",
                Width = 50,
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true
            };

            var note2Column = new GridTextColumn()
            {
                MappingName = "Note2",
                HeaderText = "Note 2",
                Width = 50,
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true
            };

            var note3Column = new GridTextColumn()
            {
                MappingName = "Note3",
                HeaderText = "Note 3",
                Width = 50,
                HeaderCellTextSize = 14,
                HeaderFontAttribute = FontAttributes.Bold,
                AllowSorting = true,
            };

            // Add order is display order: Ref, Date, Employee, Contact, Clsd, Action, Act Date,
            // Topic and the three notes.
            this.gridCasesList.Columns.Add(refColumn);
            this.gridCasesList.Columns.Add(dateColumn);
            this.gridCasesList.Columns.Add(employeeColumn);
            this.gridCasesList.Columns.Add(contactColumn);
            this.gridCasesList.Columns.Add(closedColumn);
            this.gridCasesList.Columns.Add(actionColumn);
            this.gridCasesList.Columns.Add(actDateColumn);
            this.gridCasesList.Columns.Add(topicColumn);
            this.gridCasesList.Columns.Add(note1Column);
            this.gridCasesList.Columns.Add(note2Column);
            this.gridCasesList.Columns.Add(note3Column);

            // Row taps open the tapped record through GridCasesList_GridTapped.
            gridCasesList.GridTapped += GridCasesList_GridTapped;

            // With a 50 by 50 size and a corner radius of 100, the corners round into a circle;
            // opacity 0.8 lets the heading show through where they overlap.
            newButton = new SfButton
            {
                BorderColor = Color.SteelBlue,
                BackgroundColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 100,
                Opacity = 0.8,
                Margin = new Thickness(0, 5, 10, 5),
                Padding = 0,
                WidthRequest = 50,
                HeightRequest = 50,
                IsVisible = true,
                ShowIcon = true
            };
            newButton.Image = new Image { Source = "plus.png", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            newButton.Clicked += NewButton_Clicked;

            // The customer heading and, further down, the add button share cell 0,0; the heading
            // sits at the start and the button at the end of the row, and the button, added later,
            // is drawn on top.
            this.searchGrid.Children.Add(customerLabel, 0, 0);
            this.searchGrid.Children.Add(refEntry, 0, 1);
            this.searchGrid.Children.Add(keywordEntry, 1, 1);
            this.searchGrid.Children.Add(includeClosedGrid, 0, 2);
            this.searchGrid.Children.Add(searchButton, 0, 3);
            this.searchGrid.Children.Add(separatorLine, 0, 4);
            // The grid goes in the star row, so it gets whatever height the fixed rows leave.
            this.searchGrid.Children.Add(gridCasesList, 0, 5);
            this.searchGrid.Children.Add(casesCountGrid, 0, 6);
            this.searchGrid.Children.Add(newButton, 0, 0);

            // These controls span both columns; the ref and keyword entries are left at one column
            // each so they sit side by side.
            Grid.SetColumnSpan(searchButton, 2);
                Grid.SetColumnSpan(separatorLine, 2);
                Grid.SetColumnSpan(customerLabel, 2);
                Grid.SetColumnSpan(this.gridCasesList, 2);
                Grid.SetColumnSpan(this.includeClosedGrid, 2);
                Grid.SetColumnSpan(newButton, 2);
                Grid.SetColumnSpan(this.casesCountGrid, 2);
        }

        //----------------------------------------------------------------------------
        // IncludeClosed_CheckedChanged
        //
        //----------------------------------------------------------------------------
        private void IncludeClosed_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The handler itself only copies the new checked value into the view model.
            ViewModel.IncludeClosed = e.Value;
        }

        //----------------------------------------------------------------------------
        // GridCasesList_GridTapped
        //
        //----------------------------------------------------------------------------
        private void GridCasesList_GridTapped(object sender, GridTappedEventArgs e)
        {
            // Taps that carry no row data are ignored; if the row data is not a
            // ContactManagementRecord, the as cast yields null and Record is pushed as null.
            if (e.RowData != null)
                Services.Navigation.Push<ShowContactManagementViewModel>(new { Record = e.RowData as ContactManagementRecord });
        }

        //----------------------------------------------------------------------------
        // CaseList_ItemSelected
        //
        //----------------------------------------------------------------------------
        private void CaseList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Same navigation as a grid tap, but driven by list selection; an item of another type
            // likewise arrives as a null Record.
            if (e.SelectedItem != null)
                Services.Navigation.Push<ShowContactManagementViewModel>(new { Record = e.SelectedItem as ContactManagementRecord });
        }

        //----------------------------------------------------------------------------
        // NewButton_Clicked
        //
        //----------------------------------------------------------------------------
        private void NewButton_Clicked(object sender, EventArgs e)
        {
            // Projection initializers name the anonymous members CustomerDetails and Acct, so the
            // new-case view model receives the customer heading and account under those names.
            Services.Navigation.Push<NewContactMagementViewModel>(new { ViewModel.CustomerDetails, ViewModel.Acct });
        }

        //----------------------------------------------------------------------------
        // SearchButton_Clicked
        //
        //----------------------------------------------------------------------------
        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            // Passes the entries' current text, whatever it is, with the same 0 and 10 arguments
            // used by the other reloads.
            ViewModel.LoadCustomerCases(0, 10, refEntry.Text, keywordEntry.Text);
        }

        //----------------------------------------------------------------------------
        // SearchDataPager_OnDemandLoading
        //
        //----------------------------------------------------------------------------
        private void SearchDataPager_OnDemandLoading(object sender, OnDemandLoadingEventArgs e)
        {
            // Takes the page size from the pager event but keeps the first argument at 0 and
            // clears the ref and keyword filters.
            ViewModel.LoadCustomerCases(0, e.PageSize, "", "");
        }

        //----------------------------------------------------------------------------
        // HandleSearchAction
        //
        //----------------------------------------------------------------------------
        void HandleSearchAction()
        {
            // Same unfiltered reload that OnAppearing runs after returning from the edit or add
            // pages.
            ViewModel.LoadCustomerCases(0, 10, "", "");
        }

        //----------------------------------------------------------------------------
        // InitlizeView
        //
        //----------------------------------------------------------------------------
        public override void InitlizeView()
        {
            base.InitlizeView();
            // searchGrid, which holds every control placed in CreateControls, is the only view
            // added to the list before the base Layout wraps it as the page content.
            Content = Layout(ViewList.AddView(ViewList.Create(), this.searchGrid, false));
        }
    }
}
