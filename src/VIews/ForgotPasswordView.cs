/*
 * Builds the password-reset request screen: one email entry, a "Request" button, a "Login" button
 * and an error label, centred between a top and a bottom branding image. CreateControls creates
 * the controls and the three-row grid, SetupBindings binds them to the Error, ErrorVisable,
 * Username, OnActionClick and OnCancelClick paths, and InitlizeView shows the grid. Both later
 * steps use fields set only in CreateControls, so that method must come first.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class ForgotPasswordView : BaseContentPage<ForgotPasswordViewModel>, IBaseContentPage
    {
        Label lblError;
        Entry userNameEntry;
        Button actionButton;
        Button cancelButton;
        Image mTopImage;
        Image mBottomImage;
        Grid mGrid;

        public ForgotPasswordView(IAppServices service) : base(service)
        {
        }

        #region View Setup

        public override void SetupBindings()
        {
            base.SetupBindings();

            // Error text and its visibility are bound separately, so the label can stay hidden
            // while Error still holds text.
            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));
            // The entry asks for an email address but writes to the Username property, so the
            // value reaches the view model under that name.
            userNameEntry.SetBinding(Entry.TextProperty, new Binding("Username"));
            // All button behaviour comes through these bound commands; the page adds no click
            // handlers of its own.
            actionButton.SetBinding(Button.CommandProperty, new Binding("OnActionClick"));
            cancelButton.SetBinding(Button.CommandProperty, new Binding("OnCancelClick"));
        }

        public override void StyleView()
        {
            base.StyleView();
        }


        #region View Loading

        public override void LoadContent()
        {
            base.LoadContent();
            // Hides the navigation bar, so no title or back button appears above the images.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public override void CreateControls()
        {
            base.CreateControls();
            lblError = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Services.Branding.BrandingColors.LabelTextErrorColor.ToColor(),
            };

            // Unlike the password entries on the change-password screen, this one is built with
            // false as the second argument.
            userNameEntry = new CustomEntry("Enter your Email Address.", false);

            actionButton = new CustomButton("Request")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
            };

            // Shown as "Login" yet bound to OnCancelClick; transparent colours make it look like a
            // link beneath the Request button.
            cancelButton = new CustomButton("Login")
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
            };

            mTopImage = new Image
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = Services.Branding.BrandingImages.GetTopLoginLogo(),
                BackgroundColor = Color.Transparent,
            };

            mBottomImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = Services.Branding.BrandingImages.GetBottomLoginLogo(),
                BackgroundColor = Color.Transparent,
            };

            // The innermost AddView runs first, so the stack holds the email entry, then Request,
            // then Login, with the error label last.
            var contentLayout = Layout(
                ViewList.AddView(
                    ViewList.AddView(
                        ViewList.AddView(
                            ViewList.AddView(ViewList.Create(), userNameEntry), actionButton), cancelButton), lblError), LayoutOptions.CenterAndExpand, 10, 10);

            // Each of the three star rows gets one third of the height, e.g. 300 of 900 units, so
            // the email form stays in the middle band.
            mGrid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition { Height = GridLength.Star},
                    new RowDefinition { Height = GridLength.Star},
                },
                ColumnDefinitions = {
                    new ColumnDefinition {Width = GridLength.Star},
                },
            };

            mGrid.Children.Add(mTopImage, 0, 0);
            mGrid.Children.Add(contentLayout, 0, 1);
            mGrid.Children.Add(mBottomImage, 0, 2);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Swaps in the grid made in CreateControls as the visible page.
            Content = mGrid;
        }

        #endregion

        #region UI Functions

        #endregion


        #endregion
    }
}
