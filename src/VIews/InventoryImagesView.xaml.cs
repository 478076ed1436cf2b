/*
 * Builds the inventory image page in code. It reads the shared Services.Image state (InvType,
 * InventoryPk, AllowDelete) to choose the title, the tabs and whether a save button is shown.
 * CreateControls builds the grid that StyleView later sets as the page content. OnDisappearing
 * clears InvType and InventoryPk so a later page starts without SAS state from this one.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetail;
using System.Linq;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.CustomTabItem;
using ZendaDex.Core.ViewModels;
using System;
using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;
using Xamarin.Forms;
using Syncfusion.XForms.TabView;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class InventoryImagesView : BaseContentPage<InventoryImagesViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Tab control and its items, built in CreateControls.
        /// </summary>
        private CustomTabView tabView;
        private TabItemCollection tabItems;
        /// <summary>
        /// Root grid, built in CreateControls and set as Content in StyleView.
        /// </summary>
        private Grid viewPage;

        public InventoryImagesView(IAppServices services) : base(services)
        {
        }



        public InventoryImagesView(IAppServices services, object data) : base(services, data)
        {
        }
        public InventoryImagesView(IAppServices service, InventoryDetail details) : base(service, details)
        {
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            //Clean these up so they dont stick
            Services.Image.InventoryPk = null;
            // LoadContent and CreateControls both compare InvType with "SAS", so an empty value
            // removes the serial title and the serial tab on the next visit.
            Services.Image.InvType = "";
        }

        #region View Handlers

        public override void LoadContent()
        {
            base.LoadContent();

            
            String title = "";

            // The SKU is added only when it is not empty. For a SAS item with an empty SKU, the
            // title would begin with the serial part, as in " (SN5)".
            if (!Utils.IsEmpty(ViewModel.InventoryDetail.Sku))
            {
                title += ViewModel.InventoryDetail.Sku;
            }
           

            // For "SAS" items the serial whose SasPk matches InventoryPk is added, giving a title
            // like "SKU1 (SN5)". No match leaves serial null and the title is the SKU alone.
            if(Services.Image.InvType == "SAS")
            {
                InventoryDetailBySerial serial = ViewModel.InventoryDetail.Serials.FirstOrDefault(o => o.SasPk == Services.Image.InventoryPk);
                if (serial != null)
                {
                    title += " (" + serial.Serial + ")";
                }
            }
      

            Title = title;
        }

        public override void StyleView()
        {
            base.StyleView();
            // Uses the grid built in CreateControls. If this ran before CreateControls, Content
            // would be set to null.
            Content = viewPage;
        }

        #endregion

        #region Create/Draw Controls

        /// <summary>
        /// Tabs are added in this order: model, then SKU, then serial, and the serial tab only for
        /// "SAS" items. A non-SAS item gets two tabs.
        /// </summary>
        public override void CreateControls()
        {
            base.CreateControls();
            tabItems = new TabItemCollection();
            tabItems.Add(InventoryImagesModelTabView<InventoryImagesViewModel>.Create(ViewModel));
            tabItems.Add(InventoryImagesSkuTabView<InventoryImagesViewModel>.Create(ViewModel));
            if (Services.Image.InvType == "SAS")
            {
                tabItems.Add(InventoryImagesSerialTabView<InventoryImagesViewModel>.Create(ViewModel));
            }

            tabView = new CustomTabView(tabItems);
            // Rows are 500 units for the tabs, a 10-unit spacer, then 50 units for the button. Row
            // 2 stays empty when no button is added.
            viewPage = new Grid()
            {
                VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill, BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(500, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(10, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(50, GridUnitType.Absolute)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                }
            };
            viewPage.Children.Add(tabView, 0, 0);

            // The save button is added only when AllowDelete is true.
            if (Services.Image.AllowDelete)
            {
                Button saveBtn = new Button() {Text = "Save Images", VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.SteelBlue, TextColor = Color.White};
                saveBtn.Clicked += SaveBtn_Clicked; 
                viewPage.Children.Add(saveBtn, 0, 2);
            }

        }

        #endregion

        #region Event Handlers

        void SaveBtn_Clicked(object sender, System.EventArgs e)
        {
            // Passes the save straight to the view model's EditSaveCommand.
            ViewModel.EditSaveCommand();

        }

        #endregion

        #region Databinding

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        #endregion



    }
}
