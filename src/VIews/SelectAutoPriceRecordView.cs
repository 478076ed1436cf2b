/*
 * Page that lists auto price records from its view model and lets the user pick one. The chosen
 * record is not returned directly: it is stored on the global EditInventory service, and then this
 * page is popped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.Generic;


namespace ZendaDex.Core.Views
{
    public class SelectAutoPriceRecordView : BaseContentPage<SelectAutoPriceRecordViewModel>, IBaseContentPage
    {
        ListView AutoPricesList;
        Grid autoPricesGrid;

        public SelectAutoPriceRecordView(IAppServices service) : base(service)
        {
            // Removes the view model's scan toolbar item, so this page shows no scan button.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public SelectAutoPriceRecordView(IAppServices service, object data) : base(service, data)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Forces the navigation bar on so the title set below is shown.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
            this.Title = "Select Auto Price Record";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // One auto-height row and one star column hold only the list.
            autoPricesGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                     new RowDefinition{Height = GridLength.Auto},

                },
                ColumnDefinitions = {
                     new ColumnDefinition { Width = GridLength.Star },

                }
            };
            AutoPricesList = new ListView
            {
                ItemsSource = ViewModel.AutoPriceList,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutoPricesList.ItemSelected += AutoPricesList_ItemSelected;
            autoPricesGrid.Children.Add(AutoPricesList, 0, 0);
        }

        private void AutoPricesList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Null selections and items that are not AutoPriceRecord are ignored, and the page
            // stays open.
            if (e.SelectedItem != null)
            {
                var selectedItem = e.SelectedItem as AutoPriceRecord;
                if (selectedItem == null)
                {
                    return;
                }
                // Writes through the static IOC.Services rather than this page's Services
                // property.
                IOC.Services.EditInventory.SelectedAutoPriceRecord = selectedItem;
                this.Services.Navigation.Pop();
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Passes the grid through the ViewList and Layout helpers and uses the result as the
            // page content.
            Content = Layout(ViewList.AddView(ViewList.Create(), autoPricesGrid, false), 0, 0);
        }
    }
}
