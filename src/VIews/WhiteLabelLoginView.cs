/*
 * Builds a branded login screen entirely in code. A five-row grid stacks a top logo, two caption
 * labels, the login form and a bottom logo. CreateControls fills every field, and SetupBindings
 * and InitlizeView then dereference those fields, so CreateControls has to run first. Entry text,
 * error text and visibility, and the three button commands are bound by property name to the view
 * model. LoadContent hides the navigation bar.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class WhiteLabelLoginView : BaseContentPage<WhiteLabelViewModel>
    {
        private Label lblError;
        private Label lblSales;
        private Label lblQuavevik;
        private Xamarin.Forms.Entry userNameEntry;
        private Xamarin.Forms.Entry passwordEntry;
        private Button loginButton;
        private Button forgotPasswordButton;
        private Button registerUserButton;
        private Xamarin.Forms.Image mTopImage;
        private Xamarin.Forms.Image mBottomImage;
        private Grid mGrid;

        public WhiteLabelLoginView(IAppServices service) : base(service)
        {
            
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // Paths are plain strings, so they must match the view model's property names exactly
            // as spelled, including "ErrorVisable". A mismatch raises no exception; the control
            // simply stays unbound.
            this.lblError.SetBinding(Label.TextProperty, "Error");
            this.lblError.SetBinding(Label.IsVisibleProperty, "ErrorVisable");
            this.userNameEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, "Username");
            this.passwordEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, "Password");
            // Each button runs the view model command named in its binding rather than a Clicked
            // handler on this page.
            this.loginButton.SetBinding(Button.CommandProperty, "OnLoginClick");
            this.forgotPasswordButton.SetBinding(Button.CommandProperty, "OnForgotPasswordClick");
            this.registerUserButton.SetBinding(Button.CommandProperty, "OnRegisterUserClick");
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        public override void CreateControls()
        {
            base.CreateControls();

            lblError = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };
            userNameEntry = new CustomEntry("Email");
            passwordEntry = new CustomEntry("password", true);
            
            loginButton = new CustomButton("Login")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            forgotPasswordButton = new CustomButton("Forgot Password")
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            registerUserButton = new CustomButton("Register Account")
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            // AspectFill crops the top logo so it fills the fixed 200-high first row.
            mTopImage = new Xamarin.Forms.Image()
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = Services.Branding.BrandingImages.GetTopLoginLogo(),
                BackgroundColor = Color.Transparent
            };

            // AspectFit keeps the whole bottom logo visible inside the 75-high last row.
            mBottomImage = new Xamarin.Forms.Image()
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = Services.Branding.BrandingImages.GetBottomLoginLogo(),
                BackgroundColor = Color.Transparent
            };

            lblQuavevik = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex("#b8d9ee"),
                Text = "AIM Mobile",
                FontSize = 25,
                FontAttributes = FontAttributes.Bold
            };

            lblSales = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex("#b8d9ee"),
                Text = $"AIM Users contact your sales at 800-555-0100 for login credentials",
                FontSize = 15,
                Padding = new Thickness(0, 5, 0, 15)
            };

            // The nesting order sets the vertical order of the form: username, password, login,
            // forgot password, register, then the error label last.
            var absLayout = ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.Create(),
                userNameEntry).AddView(passwordEntry), loginButton), forgotPasswordButton), registerUserButton), lblError).Layout(
                LayoutOptions.CenterAndExpand, 10, 10);

            mGrid = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };

            // Rows 0 and 4 have fixed heights for the logos, while rows 1 to 3 size to the
            // captions and the form. If the form grows, the grid gets taller instead of squeezing
            // it.
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 200 });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = 75 });
            // A single star column gives every child the full page width.
            mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Children.Add takes the column first and the row second, so these place each view in
            // its own row of column 0.
            mGrid.Children.Add(mTopImage, 0, 0);
            mGrid.Children.Add(lblQuavevik, 0, 1);
            mGrid.Children.Add(lblSales, 0, 2);
            mGrid.Children.Add(absLayout, 0, 3);
            mGrid.Children.Add(mBottomImage, 0, 4);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Assigning the grid here shows the page. It is still null until CreateControls has
            // run.
            Content = mGrid;
        }
    }
}
