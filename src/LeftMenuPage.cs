/*
 * Builds the side menu page, which stacks three parts in one grid: a header image bound to
 * TopPhoto, a list of menu entries and a vendor logo button at the bottom. CreateControls makes
 * the views. SetupBindings and InitlizeView depend on those views already existing, and
 * InitlizeView makes the grid the page's content. All colors and the logo image come from the
 * branding service.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using ZendaDex.Core.Views;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Interfaces;
using System.Security.Cryptography;
using ZendaDex.Core.Services;
using Xamarin.Essentials;
using ZendaDex.Core.Menu;

namespace ZendaDex.Core
{
    public class LeftMenuPage : BaseContentPage<LeftMenuViewModel>, IBaseContentPage
    {
        public ListView mMenuListView;
        Func<LeftMenuCell> menuItemFunc;
        public Image mImage;
        public ImageButton quaveVikImage;
        public Label mMenuTitle;
        int mRecordIndex;
        protected WhiteLabelMenuData mMenuListData;
        private Grid mGrid;

        public LeftMenuPage(IAppServices service) : base(service)
        {
        }

        public override void SetupBindings()
        {
            // mImage is null until LogoImageUI runs, so this needs CreateControls to have run
            // first; TopPhoto is looked up on the BindingContext the image inherits from the page.
            mImage.SetBinding(Image.SourceProperty, "TopPhoto");
        }

        public override void LoadContent()
        {
            Title = "Menu";
            BackgroundColor = IOC.Services.Branding.BrandingColors.MenuBackgroundColor.ToColor();
        }

        /// <summary>
        /// Order matters: GridUI places mImage, mMenuListView and quaveVikImage, so LogoImageUI and
        /// MenuListUI must run first or the grid would receive null children.
        /// </summary>
        public override void CreateControls()
        {
            base.CreateControls();

            LogoImageUI();
            MenuListUI();
            GridUI();
        }

        public void MenuListUI()
        {
            mRecordIndex = 0;
            mMenuListData = new WhiteLabelMenuData();
            menuItemFunc = () => {
                return new LeftMenuCell(mMenuListData[mRecordIndex++], mRecordIndex);
            };
            mMenuListView = new ListView()
            {
                RowHeight = 40
            };
            mMenuListView.BackgroundColor = IOC.Services.Branding.BrandingColors.MenuCellBackgroundColor.ToColor();
            // The list creates each row as a CustomMenuCell and applies these bindings and this
            // value to every one, so Title and IconSource come from the row's item while all rows
            // share one branding text color.
            var itemTemplate = new DataTemplate(typeof(CustomMenuCell));
            itemTemplate.SetBinding(TextCell.TextProperty, "Title");
            itemTemplate.SetBinding(ImageCell.ImageSourceProperty, "IconSource");

            itemTemplate.SetValue(TextCell.TextColorProperty, IOC.Services.Branding.BrandingColors.MenuCellTextColor.ToColor());
            mMenuListView.ItemTemplate = itemTemplate;
            mMenuListView.SeparatorColor = Xamarin.Forms.Color.White;
            mMenuListView.SeparatorVisibility = SeparatorVisibility.Default;
            mMenuListView.SeparatorColor = Xamarin.Forms.Color.White;
            mMenuListView.SeparatorVisibility = SeparatorVisibility.Default;
            mMenuListView.IsGroupingEnabled = false;
            mMenuListView.SelectedItem = null;
            mMenuListView.ItemsSource = (System.Collections.IEnumerable)mMenuListData;
        }

        public void LogoImageUI()
        {
            mImage = new Image()
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = IOC.Services.Branding.BrandingColors.MenuBackgroundColor.ToColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Unlike mImage, this button takes its source straight from branding, not from a
            // binding, and EndAndExpand pins it to the bottom of its row.
            quaveVikImage = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = IOC.Services.Branding.BrandingColors.MenuBackgroundColor.ToColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            quaveVikImage.Clicked += QuaveVikImage_Clicked;
            quaveVikImage.Source = Services.Branding.BrandingImages.GetMenuLogo();
        }

        void QuaveVikImage_Clicked(object sender, EventArgs e)
        {
            // OpenAsync is not awaited, so the handler returns at once while the browser opens in
            // the background.
            Launcher.OpenAsync(new Uri("https://www.vendor.example"));
        }

        public void GridUI()
        {
            // Rows, top to bottom: a 20-unit spacer, the 100-unit header image, an empty
            // zero-height row, the list, and the 100-unit vendor logo. The list is the only Star
            // row, so on a 700-unit-tall page it gets 700 − 20 − 100 − 0 − 100 = 480 units.
            mGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = IOC.Services.Branding.BrandingColors.MenuCellBackgroundColor.ToColor()
            };

            

            mGrid.RowDefinitions.Add(new RowDefinition { Height = 20 }); // Space above the header.
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 100 }); // Image Height.
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 0 });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 100 }); // Vendor logo

            // Add(view, column, row) on the single implicit column; row 2 holds no child.
            mGrid.Children.Add(mImage, 0, 1);
            mGrid.Children.Add(mMenuListView, 0, 3);
            mGrid.Children.Add(quaveVikImage, 0, 4);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Only GridUI creates mGrid, so CreateControls must run before this or the page would
            // have no content.
            Content = mGrid;
        }
    }
}
