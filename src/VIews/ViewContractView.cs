/*
 * Shows a contract as a name label above six tabs: main, rent due, payoff, inventory, payment and
 * notes. Each tab is built by its own factory from the page's ViewModel. CreateControls builds the
 * tabs and the grid, and StyleView then makes that grid the page content, so CreateControls must
 * run first. Both constructors remove the ViewModel's scan button from the toolbar.
 */
using System.Collections.Generic;
using ZendaDex.Core.Classes;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.CustomTabItem;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class ViewContractView : BaseContentPage<ViewContractViewModel>
    {
        Grid viewPage;
        Grid mainDetails;
        IList<View> controls;

        CustomTabView tabView;
        Syncfusion.XForms.TabView.TabItemCollection tabItems;
        
        public ViewContractView(IAppServices service) : base(service)
        {
            // The base constructor runs first, so ViewModel is already set here; Remove only
            // returns false if the item is not in ToolbarItems.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        /// <summary>
        /// Same as the other constructor, but passes data on to the base page.
        /// </summary>
        public ViewContractView(IAppServices service, object data) : base(service, data)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Title = "View Contract";
        }

        public override void LocalizeView()
        {
            base.LocalizeView();

        }

        public override void CreateControls()
        {
            base.CreateControls();
            this.controls = ViewList.Create(null);
            this.tabItems = new Syncfusion.XForms.TabView.TabItemCollection();
            // Tabs appear in the order they are added, and every factory gets the same ViewModel,
            // so all tabs read one shared contract state.
            this.tabItems.Add(ViewContractMainTabView<ViewContractViewModel>.Create(ViewModel));
            this.tabItems.Add(ViewContractRentDueTabView<ViewContractViewModel>.Create(ViewModel));
            this.tabItems.Add(ViewContractPayoffTabView<ViewContractViewModel>.Create(ViewModel));
            this.tabItems.Add(ViewContractInventoryTabView<ViewContractViewModel>.Create(ViewModel));
            this.tabItems.Add(ViewContractPaymentTabView<ViewContractViewModel>.Create(ViewModel));
            this.tabItems.Add(ViewContractNotesTabView<ViewContractViewModel>.Create(ViewModel));
            this.tabView = new CustomTabView(this.tabItems);
            // Joins name, account and sub-account; for example, Name "Band", Acct "1042" and Sub
            // "3" give "Band 1042-3". The text is built once and is not bound, so later ViewModel
            // changes do not update it.
            var lblContractName = new Label
            {
                Text = ViewModel.Name + " " + ViewModel.Acct + "-" + ViewModel.Sub,
                WidthRequest = 180 ,
                FontAttributes = FontAttributes.Bold
            };
            // Rows are a 10-unit gap, a 20-unit label row, a 10-unit gap, then a fixed 400-unit
            // row for the tabs that does not grow with the screen.
            this.viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0, //or whatever space you want
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition { Height = 10 },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = 10 },
                    new RowDefinition { Height = new GridLength(400, GridUnitType.Absolute) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                }
            };
            viewPage.Children.Add(lblContractName, 0, 1);
            viewPage.Children.Add(tabView, 0, 3);
        }

        public override void StyleView()
        {
            base.StyleView();
            // viewPage is null until CreateControls runs, so this step depends on that order.
            Content = viewPage;
        }
    }
}
