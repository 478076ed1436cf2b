/*
 * Builds the first sign-in page: a grid that offers either linking to an AIM system by QR code or
 * typing a username and password, with a loading indicator layered above it. Controls are created
 * in CreateControls, bound in SetupBindings and placed in an absolute layout by InitlizeView, so
 * creation has to happen before the other two. Sign-in goes through the view model's LoginCommand.
 * It is reached from the login button after the entry texts are copied over, or from OnAppearing
 * once a fingerprint or face check succeeds. Biometric sign-in is tried only when the cached
 * EnableBiometrics flag is already true and secure storage also holds "true" for that key.
 */
using System;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

using ZendaDex.Core.Services;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;
using Xamarin.Essentials;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace ZendaDex.Core.Views
{
    public class MaidenLoginView : BaseContentPage<MaidenLoginViewModel>, IBaseContentPage
    {
        Button scanQRButton;
        Button loginButton;

        Image mTopImage;
        Image mBottomImage;

        Grid mGrid;

        Label lblError;
        Label lblOr;
        Label lblGetQR;

        Xamarin.Forms.Entry userNameEntry;
        Xamarin.Forms.Entry passwordEntry;

        // For showing a loading bar/indicator
        ActivityIndicator loadingIndicator;
        /// <summary>
        /// A dark, half-transparent backdrop built to hold loadingIndicator; its visibility follows
        /// the same IsVisible property.
        /// </summary>
        StackLayout loadingStacklayout;

        public MaidenLoginView(IAppServices service) : base(service)
        {
        }

        /// <summary>
        /// Runs every time the page appears. It is async void, so exceptions are caught inside and
        /// shown as an alert instead of escaping to the caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Emulators and simulators skip biometric sign-in entirely.
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                return;
            }
            try
            {
                // Continues only when the cached flag is exactly true; any other value stops here
                // before secure storage is read.
                if (IOC.Services.Cache.EnableBiometrics != true)
                {
                    return;
                }
                // The stored setting is a string. A missing key comes back as null and ends the
                // attempt without any alert.
                var result = await SecureStorage.GetAsync("EnableBiometrics");

                if (result == null)
                {
                    return;
                }
                
                // The match ignores case, so "True" or "TRUE" also enable biometrics. Any other
                // stored text turns the cached flag off.
                if (result.ToString().ToLower().Equals("true"))
                {
                    IOC.Services.Cache.EnableBiometrics = true;
                    // Checks that fingerprint or face sign-in is set up on the device. If it is
                    // not, the user is told to set it up and no login is tried.
                    var isAvailble = await CrossFingerprint.Current.IsAvailableAsync();
                    if (!isAvailble)
                    {
                        await DisplayAlert("Alert", "Setup face id or fingerprint on mobile device.", "OK");
                        return;
                    }
                    // The system prompt is shown from the main thread, and the awaited result says
                    // whether the user passed.
                    var result1 =  await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("Alert", "I would like to use your biometrics to login.")));
                    
                    if (result1.Authenticated)
                    {
                        try
                        {
                            // Uses whatever Username and Password the view model already holds.
                            // The entry fields are not copied here, unlike in LoginButton_Clicked.
                            ViewModel.LoginCommand();
                        }
                        catch (Exception ex)
                        {
                            await DisplayAlert("Error", ex.Message, "OK");
                        }
                    }
                    else
                    {
                        // Covers a failed or cancelled prompt; the form stays available for a
                        // typed sign-in.
                        await DisplayAlert("Error", "Authentication failed.", "OK");
                    }
                    return;
                }
                else
                {
                    // Clears the cached flag, so later appearances return at the first flag check
                    // without reading secure storage.
                    IOC.Services.Cache.EnableBiometrics = false;
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Binding paths are strings resolved against the binding context, so a renamed view-model
        /// property breaks the binding without a compile error. The scan button acts through the
        /// OnScanQRClick command, while the login button uses a Clicked handler set in
        /// CreateControls.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();
            lblError.SetBinding(Label.TextProperty, "Error");
            lblError.SetBinding(Label.IsVisibleProperty, "ErrorVisable");
            scanQRButton.SetBinding(Button.CommandProperty, "OnScanQRClick");
            // The backdrop and the spinner both follow IsVisible, which also starts and stops the
            // spinner's animation.
            loadingStacklayout.SetBinding(IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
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

            // Starts hidden and idle; Scale 2 draws it at twice its normal size.
            loadingIndicator = new ActivityIndicator()
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2,
                Color = Color.Silver,
                Opacity = 1
            };

            loadingStacklayout = new StackLayout()
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };
            loadingStacklayout.Children.Add(loadingIndicator);
            loadingStacklayout.SetBinding(IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");

            lblError = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = this.Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };

            userNameEntry = new CustomEntry("username", false, "DEFAULT");
            passwordEntry = new CustomEntry("password", true, "PASSWORD");

            loginButton = new CustomButton("Login to Mobile Demo System")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            scanQRButton = new CustomButton("Link to your AIM system")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

        // AspectFit keeps the whole logo visible inside its row.
        mTopImage = new Image
        {
            Aspect = Aspect.AspectFit,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Source = this.Services.Branding.BrandingImages.GetMenuLogo(),
            BackgroundColor = Color.Transparent
        };

        // AspectFill covers the whole row, so the edges of the image may be cropped.
        mBottomImage = new Image
        {
            Aspect = Aspect.AspectFill,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Source = this.Services.Branding.BrandingImages.GetBottomLoginLogo(),
            BackgroundColor = Color.Transparent
        };

        lblOr = new Label()
        {
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Color.Black,
            Text = "OR",
            FontSize = 10,
            Padding = new Thickness(0,5,0,0)

        };

        lblGetQR = new Label()
        {
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Color.Black,
            Text = "Generate QR Code in your AIM software under Maintenance>Active-e Maintenance>Mobile Setup Launcher.",
            FontSize = 15,
            Padding = new Thickness(0, 10, 0, 0)

        };

        // Three identical 100 by 2 black bars serve as dividers. Each is a separate instance
        // because one view can have only one parent.
        BoxView boxView1 = new BoxView
        {
            Color = Color.Black,
            WidthRequest = 100,
            HeightRequest = 2
        };

        BoxView boxView2 = new BoxView
        {
            Color = Color.Black,
            WidthRequest = 100,
            HeightRequest = 2
        };

        BoxView boxView3 = new BoxView
        {
            Color = Color.Black,
            WidthRequest = 100,
            HeightRequest = 2
        };

        // The nesting order is the stacking order: divider, instructions, then the scan button.
        var getqr = Layout(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.Create(null), boxView1), lblGetQR), scanQRButton), LayoutOptions.CenterAndExpand, 10, 10);

        // The sign-in block follows the same pattern: divider, OR label, username, password, error
        // label, login button, then a closing divider.
        var login = Layout(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.AddView(ViewList.Create(null), boxView2), lblOr), userNameEntry), passwordEntry), lblError), loginButton), boxView3), LayoutOptions.CenterAndExpand, 10, 10);

        mGrid = new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            Padding = 0,
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            BackgroundColor = Color.White,
        };
        // Five fixed rows total 650 units (50 + 100 + 225 + 225 + 50). Row 0 gets no child and
        // acts as a 50-unit top margin.
        mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50, GridUnitType.Absolute) });
        mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(100, GridUnitType.Absolute) });
        mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(225, GridUnitType.Absolute) });
        mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(225, GridUnitType.Absolute) });
        mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50, GridUnitType.Absolute) });

        mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

        // The arguments are column then row: logo in row 1, QR block in row 2, sign-in form in row
        // 3 and bottom image in row 4.
        mGrid.Children.Add(mTopImage, 0, 1);
        mGrid.Children.Add(getqr, 0, 2);
        mGrid.Children.Add(login, 0, 3);
        mGrid.Children.Add(mBottomImage, 0, 4);

        // With AbsoluteLayoutFlags.All the rectangle is proportional, so (0, 0, 1, 1) stretches
        // the view over the whole page. The indicator gets the same bounds so it sits above the
        // grid.
        AbsoluteLayout.SetLayoutBounds(mGrid, new Rectangle(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(mGrid, AbsoluteLayoutFlags.All);

        AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);

        loginButton.Clicked += LoginButton_Clicked;
        }

        /// <summary>
        /// Copies the typed credentials into the view model before calling LoginCommand, so the
        /// command sees the current entry texts.
        /// </summary>
        private void LoginButton_Clicked(object sender, EventArgs e)
        {
           ViewModel.Username = userNameEntry.Text;
           ViewModel.Password = passwordEntry.Text;
           ViewModel.LoginCommand();
        }

        /// <summary>
        /// Children added later are drawn on top, so the indicator is added after the grid to
        /// appear over it while loading.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();
            var absLayout = new AbsoluteLayout();
            absLayout.Children.Add(mGrid);
            absLayout.Children.Add(loadingIndicator);
            Content = absLayout;
        }

    }
}
