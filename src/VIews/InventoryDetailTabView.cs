/*
 * Builds an inventory detail page whose tabs depend on the loaded item, plus a Select button that
 * hands the chosen item back to the point-of-sale or physical-inventory flow. CreateControls adds
 * tabs in a fixed order: variants (only with more than one variant), detail, more-info (admins
 * only), serials (serialized types), add-ons and substitutes. The tab view and the button share a
 * two-row grid. OnAppearing hides Select when the page was opened from inventory search, and jumps
 * to the serials tab after a serial search. On Select, the click handler picks SERIAL, VARIANT or
 * SKU from the tab layout, and FinishUp passes the matching value to the target service and pops
 * to the root page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaDex.Core.Classes;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.CustomTabItem;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Models;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Views
{
    public class InventoryDetailTabView : BaseContentPage<InventoryDetailTabViewModel>, IBaseContentPage
    {
        IList<View> controls;
        /// <summary>
        /// Built in CreateControls and read again by OnAppearing and the Select handler, which both
        /// depend on the tab order fixed there.
        /// </summary>
        CustomTabView tabView;
        TabItemCollection tabItems;
        Grid viewPage;
        Button selectInvBtn;

        public InventoryDetailTabView(IAppServices service) : base(service)
        {
        }

        public InventoryDetailTabView(IAppServices service, object data) : base(service, data)
        {
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Drives the Select button's visibility through the binding set in SetupBindings.
            ViewModel.ShowSelect = !ViewModel.FromSearchInventory;
            if (ViewModel.SearchedBySerial)
            {
                // The serials tab's index shifts with the variants and more-info tabs before it.
                tabView.SelectedIndex = tabView.Items.IndexOf(tabView.Items.FirstOrDefault(o => o is InventorySerialsTabView<InventoryDetailTabViewModel>));
            }
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // The binding uses the property name, so the button shows or hides whenever ShowSelect
            // changes, including the change made in OnAppearing.
            selectInvBtn.SetBinding(View.IsVisibleProperty, nameof(ViewModel.ShowSelect));
        }
        public override void StyleView()
        {
            base.StyleView();
            // Uses the grid assembled in CreateControls as the whole page content.
            Content = viewPage;
        }
        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Inventory Detail";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The toolbar item is kept on the view model, which also supplies its command.
            ViewModel.OptionsButton = new ToolbarItem();
            ViewModel.OptionsButton.Command = ViewModel.OnOptionsClicked;
            ViewModel.OptionsButton.Text = "...";
            ToolbarItems.Add(ViewModel.OptionsButton);

            controls = ViewList.Create();

            tabItems = new TabItemCollection();

            // If either detail level is missing, the null-conditional chain compares null with 1,
            // which is false, so no variants tab is added. A single variant also gets no tab.
            if (ViewModel.InventoryDetail?.InventoryDetail?.VariantDetails.Count > 1)
            {
                tabItems.Add(InventoryVariantsTabView<InventoryDetailTabViewModel>.Create(ViewModel));
            }

            // The detail tab is always added, so the collection is never empty.
            tabItems.Add(InventoryDetailTabItem<InventoryDetailTabViewModel>.Create(ViewModel));

            if (Services.Cache.IsAdmin)
            {
                tabItems.Add(InventoryMoreInfoTabItem<InventoryDetailTabViewModel>.Create(ViewModel));
            }

            // The serialized type is accepted in both its long form and its one-letter form.
            if (ViewModel.InventoryDetail?.InvType == "Serialized" || ViewModel.InventoryDetail?.InvType == "S")
            {
                tabItems.Add(InventorySerialsTabView<InventoryDetailTabViewModel>.Create(ViewModel));
            }

            tabItems.Add(InventoryAddOnsTabItem<InventoryDetailTabViewModel>.Create(ViewModel));

            tabItems.Add(InventorySubstitutesTabView<InventoryDetailTabViewModel>.Create(ViewModel));

            // The order of additions above fixes each tab's index. For example, a serialized item
            // with variants seen by a non-admin gives variants 0, detail 1, serials 2, add-ons 3
            // and substitutes 4.
            tabView = new CustomTabView(tabItems);

            selectInvBtn = new Button { Text = "Select" };
            selectInvBtn.VerticalOptions = LayoutOptions.FillAndExpand;
            selectInvBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
            selectInvBtn.TextColor = Color.White;
            selectInvBtn.BackgroundColor = Color.SteelBlue;

            // Two rows: the tabs take all remaining height and the Select button gets a fixed
            // 50-unit row below them.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,

                Padding = new Thickness(10, 10, 10, 10),
                ColumnSpacing = 0,
                RowSpacing = 1,

                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = 50
                    },
                },

                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };

            viewPage.Children.Add(tabView, 0, 0);
            viewPage.Children.Add(selectInvBtn, 0, 1);

            selectInvBtn.Clicked += SelectInvBtn_Clicked;
        }

        /// <summary>
        /// The item type is worked out from the tab that is showing. A serials tab gives SERIAL,
        /// and any index other than 2 or 3 is otherwise checked only for a variants tab.
        /// </summary>
        async void SelectInvBtn_Clicked(object sender, EventArgs e)
        {
            SfTabItem tabItem = null;
            int selectedIndex = tabView.SelectedIndex;

            // At index 2 or 3, only the tab at that index is checked: a serials tab gives SERIAL
            // and any other tab gives SKU. For example, an admin viewing a serialized item with
            // variants has serials at index 3.
            switch (selectedIndex)
            {
                case 2:
                    tabItem = tabView.Items.ElementAt(2);
                    if (tabItem is InventorySerialsTabView<InventoryDetailTabViewModel>)
                    {
                        FinishUp("SERIAL");
                    }
                    else
                    {
                        FinishUp("SKU");
                    }
                    break;
                case 3:
                    tabItem = tabView.Items.ElementAt(3);
                    if (tabItem is InventorySerialsTabView<InventoryDetailTabViewModel>)
                    {
                        FinishUp("SERIAL");
                    }
                    else
                    {
                        FinishUp("SKU");
                    }
                    break;
                // Covers index 0, index 1 and any index of 4 or more.
                default:
                    // The serials tab sits at index 1 when neither the variants nor the more-info tab
                    // was added. Otherwise the first tab decides between VARIANT and SKU, as
                    // variants is added only in first place.
                    tabItem = tabView.Items.FirstOrDefault();
                    // ElementAtOrDefault returns null for an index outside the collection, so such
                    // an index never gives SERIAL.
                    if (tabView.Items.ElementAtOrDefault(selectedIndex) is InventorySerialsTabView<InventoryDetailTabViewModel>)
                    {
                        FinishUp("SERIAL");
                    }
                    else if (tabItem is InventoryVariantsTabView<InventoryDetailTabViewModel>)
                    {
                        FinishUp("VARIANT");
                    }
                    else
                    {
                        FinishUp("SKU");
                    }
                    break;
            }

        }

        /// <summary>
        /// Only "Point Of Sale" and "Physical Inventory" are handled. Any other TakeToStr value
        /// leaves everything unchanged and does not navigate.
        /// </summary>
        async void FinishUp(string invType)
        {
            var takeTo = ViewModel.TakeToStr;
            switch (takeTo)
            {
                case "Point Of Sale":
                    if (invType == "SERIAL")
                    {
                        // A search item that is already set is kept, so the serial is written only
                        // when the slot is empty.
                        if (Utils.IsEmpty(Services.PointOfSale.SearchInventoryItem))
                            Services.PointOfSale.SearchInventoryItem = ViewModel.SelectedSerial?.Serial;
                    }
                    else if (invType == "VARIANT")
                    {
                        if (Utils.IsEmpty(Services.PointOfSale.SearchInventoryItem))
                            Services.PointOfSale.SearchInventoryItem = ViewModel.SelectedVariant?.Sku;
                    }
                    else
                    {
                        if (Utils.IsEmpty(Services.PointOfSale.SearchInventoryItem))
                            Services.PointOfSale.SearchInventoryItem = ViewModel.Sku;
                    }

                    // The search keyword is cleared before returning to the root page.
                    Services.SearchInventory.SkuKeyword = "";
                    await this.Navigation.PopToRootAsync();
                    break;

                case "Physical Inventory":
                    if (invType == "SERIAL")
                    {
                        // Mirrors the point-of-sale branch, but fills the physical inventory
                        // service's search item.
                        if (Utils.IsEmpty(Services.PhysicalInventory.SearchInventoryItem))
                            Services.PhysicalInventory.SearchInventoryItem = ViewModel.SelectedSerial?.Serial;
                    }
                    else if (invType == "VARIANT")
                    {
                        if (Utils.IsEmpty(Services.PhysicalInventory.SearchInventoryItem))
                            Services.PhysicalInventory.SearchInventoryItem = ViewModel.SelectedVariant?.Sku;
                    }
                    else
                    {
                        if (Utils.IsEmpty(Services.PhysicalInventory.SearchInventoryItem))
                            Services.PhysicalInventory.SearchInventoryItem = ViewModel.Sku;
                    }
                    
                    Services.SearchInventory.SkuKeyword = "";
                    await this.Navigation.PopToRootAsync();
                    break;
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }
    }
}
