/*
 * Shows the view model's District collection as a list of text cells bound to each item's
 * Manufacturer and Description, and passes selection to the view model's handler.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class C2BGetDistrictInfoView : BaseContentPage<ViewModels.C2BGetDistrictInfoViewModel>, IBaseContentPage
    {
        ListView DistrictList;

        public C2BGetDistrictInfoView(IAppServices service) : base(service, null)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            //Bindings to properties within the View (note that this pattern is used to ensure inheritance of Views from BaseViews can function

            DistrictList.ItemTemplate.SetBinding(TextCell.TextProperty, "Manufacturer");
            // Binds on the list's shared ItemTemplate, so DistrictList must already exist.
            // CreateControls has to run before SetupBindings, or this dereferences null.
            DistrictList.ItemTemplate.SetBinding(TextCell.DetailProperty, "Description");
        }


        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            NavigationPage.SetHasNavigationBar(this, true);
            Title = this.Services.Branding.MenuCaptions.C2BGetDistrictInfo;
        }

        public override void CreateControls()
        {
            base.CreateControls();

            //lists


            DistrictList = new ListView
            {
                ItemsSource = ViewModel.District,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = this.Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // Selection goes straight to the view model; this page neither clears the selection
            // nor navigates.
            DistrictList.ItemSelected += ViewModel.DistrictList_ItemSelected;


        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The list is the only content and is wrapped by the base class's Layout.
            Content = Layout(DistrictList);
        }
    }

}
