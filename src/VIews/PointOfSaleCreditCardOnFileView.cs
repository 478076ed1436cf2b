/*
 * Lists a customer's stored card tokens and starts a card-on-file payment with the token the user
 * taps. The list takes its rows from the view model's Info and builds each cell with ItemFunc.
 * After the first appearance, every return to the page asks the view model to reload the tokens.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Controls;
using Xamarin.Forms;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens;
using CcInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens.CcInfo;

using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Views
{
    public class PointOfSaleCreditCardOnFileView : BaseContentPage<PointOfSaleCreditCardOnFileViewModel>, IBaseContentPage
    {
        public PointOfSaleCreditCardOnFileView(IAppServices service) : base(service)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        /// <summary>
        /// Stays false until the first OnAppearing, which lets the first showing skip a reload.
        /// </summary>
        bool alreadyAppeared;

        ListView TokenList;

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

            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Choose Credit Card";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            TokenList = new ListView
            {
                ItemsSource = ViewModel.Info,
                RowHeight = Controls.TokenCell.GetHeight(),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = this.Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            TokenList.ItemSelected += TokenList_ItemSelected;
        }
        public void TokenList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises ItemSelected again with a null item, and this
            // check ignores that second call.
            if (e.SelectedItem != null)
            {
                CcInfo item = e.SelectedItem as CcInfo;
                ((ListView)sender).SelectedItem = null;

                // Passes only the chosen card's TokenPk to the view model.
                ViewModel.CreditCardOnFilePayment(item.TokenPk);
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            Content = Layout(TokenList, 0, 0);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The first appearance only sets the flag. Later ones, such as coming back from a page
            // pushed on top, reload the tokens.
            if (!alreadyAppeared)
            {
                alreadyAppeared = true;
            }
            else
            {
                ViewModel.LoadGetCustomerTokens();
            }
        }

    }
}
