/*
 * Shows a page where the user enters the code received by email, with a Send button and a second
 * button captioned Login. Error text and visibility, the token text and both button commands come
 * from EnterPasswordTokenViewModel through path bindings. CreateControls builds every control and
 * also assembles them into a three-row grid, with a branding image above the form and another
 * below it. InitlizeView only installs that prebuilt grid as the page content. SetupBindings and
 * InitlizeView both depend on fields that CreateControls assigns, so CreateControls has to run
 * first.
 */
using Xamarin.Forms;

using ZendaDex.Core.Controls;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class EnterPasswordTokenView : BaseContentPage<EnterPasswordTokenViewModel> , IBaseContentPage
    {
        Label lblError;

        Entry passwordTokenEntry;

        Button actionButton;
        Button cancelButton;

		Image mTopImage;
		Image mBottomImage;

		/// <summary>
		/// This is the page's root view. CreateControls builds it and InitlizeView hands it to
		/// Content, so Content stays empty if CreateControls has not run.
		/// </summary>
		Grid mGrid;

		public EnterPasswordTokenView  (IAppServices service): base(service)
		{
		}

        public override void SetupBindings()
        {
            base.SetupBindings();

            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            // The label's visibility is bound as well as its text, so an empty error can still be
            // hidden or shown independently.
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));

            passwordTokenEntry.SetBinding(Entry.TextProperty, new Binding("PasswordToken"));

            actionButton.SetBinding(Button.CommandProperty, new Binding("OnActionClick"));
            cancelButton.SetBinding(Button.CommandProperty, new Binding("OnCancelClick"));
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

            lblError = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };

			passwordTokenEntry = new CustomEntry("Enter Code From Email", false, "");
            actionButton = new CustomButton("Send")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            // Although its caption is Login, this button is bound to OnCancelClick, so leaving for
            // login is this page's cancel action.
            cancelButton = new CustomButton("Login")
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

			// The top image uses AspectFill and is cropped to cover its whole row. The bottom
			// image uses AspectFit and keeps its full picture, which can leave empty bands.
			mTopImage = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Source = Services.Branding.BrandingImages.GetTopLoginLogo(),
				BackgroundColor = Color.Transparent
			};

			mBottomImage = new Image
			{
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Source = Services.Branding.BrandingImages.GetBottomLoginLogo(),
				BackgroundColor = Color.Transparent
			};

			// Here the error label sits below the buttons rather than above the entry. The form is
			// centred in its cell, and 10 and 10 are passed through to Layout.
			var layout = Layout(ViewList.Create()
			   .AddView(passwordTokenEntry, false)
			   .AddView(actionButton, false)
			   .AddView(cancelButton, false)
			   .AddView(lblError, false)
			   , LayoutOptions.CenterAndExpand, 10, 10
			);

			mGrid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				Padding = 0,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.White
			};

			// The three star rows split the height into equal thirds. For example, a page 900
			// units tall gives each row 300 units: image, form, image.
			mGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			mGrid.Children.Add(mTopImage, 0, 0);
			mGrid.Children.Add(layout, 0, 1);
			mGrid.Children.Add(mBottomImage, 0, 2);
		}

        public override void InitlizeView()
        {
            base.InitlizeView();
			// The grid already holds every control, so this page does not call the Layout helper
			// here.
			Content = mGrid;
		}
	}
}
