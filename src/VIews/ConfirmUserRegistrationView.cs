/*
 * Builds a registration-confirmation form with entries for name, email, password and the code sent
 * by email, plus a Send button and a Cancel button. Each control is bound by path name to a
 * property or command of ConfirmUserRegistrationViewModel. CreateControls has to run before
 * SetupBindings and InitlizeView, because both read the fields it assigns and would dereference
 * null otherwise.
 */
using Xamarin.Forms;

using ZendaDex.Core.Controls;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class ConfirmUserRegistrationView : BaseContentPage<ConfirmUserRegistrationViewModel> , IBaseContentPage
    {
        /// <summary>
        /// Both its text and its visibility come from the view model's Error and ErrorVisable
        /// properties, so it shows only when the view model makes it visible; its colour comes from
        /// the branding service.
        /// </summary>
        Label lblError;

		Entry nameEntry;
		Entry emailEntry;
		Entry passwordEntry;
		Entry passwordTokenEntry;

        Button actionButton;
        Button cancelButton;

		public ConfirmUserRegistrationView  (IAppServices service): base(service)
		{
		}

        /// <summary>
        /// These bindings name no source, so they resolve against the page's binding context. A
        /// path that does not match a view-model member leaves that control unbound without
        /// throwing.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();

            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));

			nameEntry.SetBinding(Entry.TextProperty, new Binding("Name"));
			passwordTokenEntry.SetBinding(Entry.TextProperty, new Binding("PasswordToken"));
			emailEntry.SetBinding(Entry.TextProperty, new Binding("Email"));
			passwordEntry.SetBinding(Entry.TextProperty, new Binding("Password"));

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

			// Hides the bar this page would otherwise get when it is shown inside a
			// NavigationPage.
			NavigationPage.SetHasNavigationBar(this, false);
		}

        public override void CreateControls()
        {
            base.CreateControls();

            lblError = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };

			nameEntry = new CustomEntry("Name", false, "");
			emailEntry = new CustomEntry("Email address", false, "");
			// This is the only entry built with true as its second CustomEntry argument.
			passwordEntry = new CustomEntry("Password", true, "");

			passwordTokenEntry = new CustomEntry("Enter Code From Email", false, "");
			actionButton = new CustomButton("Send")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            cancelButton = new CustomButton("Cancel")
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TextColor = Color.SteelBlue,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Controls stack top to bottom in this order, with the error label directly under the
            // instruction text and above the fields.
            Content = Layout(ViewList.Create()
			   .AddView(new CustomLabel()
			   {
				   Text = "Please fill in the fileds below and confirm your code received to your email address.",
			   }, false)
 			   .AddView(lblError, false)
			   .AddView(nameEntry, false)
			   .AddView(emailEntry, false)
			   .AddView(passwordEntry, false)
			   .AddView(passwordTokenEntry, false)
			   .AddView(actionButton, false)
               .AddView(cancelButton, false)
            );

        }
    }
}
