/*
 * Collects a routing number, bank account number and account type and hands them to the view model
 * to update bank (ACH) details. CreateControls builds the form into a three-row grid and hooks up
 * the submit button. InitlizeView then makes that grid the page content, so it depends on
 * CreateControls having run first. The page title comes from the branding service's menu captions
 * instead of a fixed string.
 */
using System;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

using ZendaDex.Core.Services;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class UpdateBankInfoView : BaseContentPage<UpdateBankInfoViewModel>, IBaseContentPage
    {

        Label lblError;

        Xamarin.Forms.Entry routingEntry;
        Xamarin.Forms.Entry acctEntry;
        Xamarin.Forms.Entry typeEntry;

        Xamarin.Forms.Grid mGrid;
        Xamarin.Forms.Button submitButton;

        public UpdateBankInfoView(IAppServices service) : base(service)
        {
            // Removes the view model's scan toolbar item so it does not show on this page.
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
            // Reads the caption from branding at load time, so the title matches the menu entry
            // that leads here.
            Title = Services.Branding.MenuCaptions.UpdateBankInfo;
        }

        public override void CreateControls()
        {
            base.CreateControls();

            lblError = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = this.Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };

            routingEntry = new CustomEntry("Routing Number");
            acctEntry = new CustomEntry("Bank Account Number");
            // The account type is free text. The placeholder suggests S or C, but nothing in this
            // view limits what is typed.
            typeEntry = new CustomEntry("Account Type (ie. 'S' for Saving, 'C' for Checking.)");

            submitButton = new CustomButton("Submit")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            // The nesting order is the stacking order: routing, account, type, submit button, then
            // the error label under the button.
            var controls = Layout(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.Create(null), routingEntry), acctEntry), typeEntry), submitButton), lblError), LayoutOptions.CenterAndExpand, 10, 10);

            mGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
            };
            // The rows are 300 fixed units, a star row that takes the leftover height, and 200
            // fixed units. On a page 700 units tall the middle row gets 700 - 300 - 200 = 200.
            // Only row 0 holds controls.
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(300, GridUnitType.Absolute) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(200, GridUnitType.Absolute) });

            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            mGrid.Children.Add(controls, 0, 0);

            // The handler is attached once the button exists, and it reads the three entries
            // created above.
            submitButton.Clicked += SubmitButton_Clicked;
        }

        /// <summary>
        /// Copies the three entry texts as typed, with no trimming or checking here, and calls
        /// UpdateAchInfo only after all three fields are set.
        /// </summary>
        private void SubmitButton_Clicked(object sender, EventArgs e)
        {
            ViewModel.bankNumber = acctEntry.Text;
            ViewModel.routingNumber = routingEntry.Text;
            ViewModel.acctType = typeEntry.Text;
            ViewModel.UpdateAchInfo();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            Content = mGrid;
        }
    }
}
