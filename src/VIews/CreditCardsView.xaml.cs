/*
 * Lists the customer's stored card tokens and opens the payment page, either to add a new card or
 * for a tapped one. Both paths go through CallAPI, which fetches the pay page HTML and pushes
 * AddUpdateCardPaymentViewModel with that HTML, its base URL and the token key as text, which is
 * null for a new card. A switch passes its toggled state to the view model's
 * ExpireCreditCardActions. Every appearance after the first reloads the token list.
 */
using System;
using System.Windows.Input;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetPayPage = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPayPage;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens;
using CcInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens.CcInfo;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class CreditCardsView : BaseContentPage<CreditCardsViewModel>, IBaseContentPage
    {
        ListView TokenList;
        FAButton addCreditCardBtn;

        Label switchLbl;
        Switch switchControl;
        Grid creditCardsGrid;

        public CreditCardsView(IAppServices service) : base(service, null)
        {
            // Removes the view model's scan button from this page's toolbar.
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
            NavigationPage.SetHasNavigationBar(this, true);
            Title = this.Services.Branding.MenuCaptions.CreditCards;
        }


        /// <summary>
        /// Builds a new Command on every get; it follows the same add-card path as the button, with
        /// no token.
        /// </summary>
        public System.Windows.Input.ICommand OnAddNewCard
        {
            get
            {
                return new Xamarin.Forms.Command(ShowOnAddNewCard);
            }
        }
        private void ShowOnAddNewCard()
        {
            CallAPI();
        }

        public override void CreateControls()
        {
            base.CreateControls();

            //creditCardsGrid
            creditCardsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Two auto-sized rows hold the switch line and the button, and the star row gives the
            // list the remaining height. With GridUnitType.Auto the numeric value has no effect.
            creditCardsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Auto) });
            creditCardsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Auto) });
            creditCardsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });

            // Column 1 sizes to its content, the switch, and column 0 takes the width that is
            // left.
            creditCardsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200, GridUnitType.Star) });
            creditCardsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Auto) });



            //Main layout
            addCreditCardBtn = new FAButton("Add New Credit Card")
            {
                Text = "Add New Credit Card",
                HeightRequest = 30,
                BorderWidth = 1,
                TextColor = Color.Black,
                Margin = 1,
            };
            addCreditCardBtn.Clicked += AddCreditCardBtn_Clicked;


            Switch switchControl = new Switch { IsToggled = false };
            switchControl.Toggled += SwitchControl_Toggled;

            Label switchLbl = new Label { Text = "Include Expired Cards" };

            //lists


            TokenList = new ListView
            {
                ItemsSource = ViewModel.Info,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = this.Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            TokenList.ItemSelected += TokenList_ItemSelected;

            // The label and the switch share row 0, while the button and the list each span both
            // columns.
            creditCardsGrid.Children.Add(switchLbl, 0, 0);
            creditCardsGrid.Children.Add(switchControl, 1, 0);

            creditCardsGrid.Children.Add(addCreditCardBtn, 0, 1);
            creditCardsGrid.Children.Add(TokenList, 0, 2);

            Grid.SetColumnSpan(addCreditCardBtn, 2);
            Grid.SetColumnSpan(TokenList, 2);

        }

        private void SwitchControl_Toggled(object sender, ToggledEventArgs e)
        {
            ViewModel.ExpireCreditCardActions(e.Value);
        }

        private void AddCreditCardBtn_Clicked(object sender, EventArgs e)
        {
            CallAPI();
        }

        public void TokenList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Check whether the item tapped is null. If so, no further action is required. The ItemSelected event
            // also gets fired when you programatically set the selected item to null.
            if (e.SelectedItem != null)
            {
                // Typecast the item to our data type.
                CcInfo tappedItem = e.SelectedItem as CcInfo;

                // deselect the item within the list.
                ((ListView)sender).SelectedItem = null;

                // The tapped card's TokenPk is passed on, so the pushed page receives that token
                // key instead of null.
                CallAPI(tappedItem.TokenPk);
            }

        }


        public void CallAPI(long? tokenPk = null)
        {
            // IsLoading is cleared in the callback, on both the empty path and the successful
            // path.
            IsLoading = true;

            var payPageRestRequest = new GetPayPage() { UseNewPage = true };

            var payPageTask = Services.MobileRestClient.GetPayPage(payPageRestRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    // A missing response or empty HTML ends here silently, with no message to the
                    // user.
                    if (response == null || string.IsNullOrEmpty(response.PageHtml)) return;

                    // TokenPk travels as a string and is null when a new card is being added.
                    Services.Navigation.Push<AddUpdateCardPaymentViewModel>(new { Html = response.PageHtml, response.BaseUrl, TokenPk = tokenPk?.ToString() });
                });
            });
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            Content = Layout(creditCardsGrid);
        }

        private bool alreadyAppeared = false;
        /// <summary>
        /// The first appearance skips the reload. Every later one, such as coming back from the
        /// pushed payment page, calls LoadGetCustomerTokens so the list picks up changes.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (alreadyAppeared) ViewModel.LoadGetCustomerTokens();
            alreadyAppeared = true;
        }
    }

}
