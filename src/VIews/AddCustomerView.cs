/*
 * Builds a customer entry page: a form layout kept on the view model, with a Submit button beneath
 * it. Submit asks the view model's JSON form for a required-field message, and shows it in an
 * alert when there is one; only when there is none does it call the view model's API method.
 * Leaving the page clears the shared contract-info flag.
 */
#region

using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

#endregion

namespace ZendaDex.Core.Views
{
    public class AddCustomerView : BaseContentPage<AddCustomerViewModel>, IBaseContentPage
    {
        
        /// <summary>
        /// Created in CreateControls and placed in Content by InitlizeView, so CreateControls must
        /// run first or the layout would receive a null view.
        /// </summary>
        Button submitForm;
        public AddCustomerView(IAppServices service) : base(service, null)
        {
            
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
            Title = Services.Branding.MenuCaptions.AddCustomer;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared on every exit, so the contract-info flag never stays set after this page has
            // been left.
            Services.ContractFulfillment.HasContractInfo = false;
        }
        #region Layout


        public override void CreateControls()
        {
            base.CreateControls();


            // Kept on the view model rather than the page, so the view model owns the container
            // that InitlizeView places above the button.
            ViewModel.formStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 5, 5, 5),
                Spacing = 10
            };

            submitForm = new Button
            {
                
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Submit",
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
            submitForm.Clicked += (sender, e) =>
            {

                // A null result means every required field passed. Any other value is the text
                // shown to the user, and the API call is skipped.
                string message = ViewModel.jsonForm.ValdiateRequired();
                if(message != null)
                {
                    // The alert is not awaited, so the handler returns at once while the alert
                    // stays open.
                    DisplayAlert("Required", message, "OK");
                    return;
                }
                ViewModel.CallAPI();
            };
            


        }
        #endregion

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The page body is a fresh ViewList with the form layout added first and the button
            // second, turned into a view by Layout.
            Content =
                ViewList.AddView(
                    ViewList.AddView(
                        ViewList.Create(),
                        ViewModel.formStackLayout),
                    submitForm).Layout();
        }
    }
}
