/*
 * Builds the password-reset form: a code entry, two password entries, an update button and an
 * error label. CreateControls makes the controls and SetupBindings ties them to the view model by
 * property-name strings, so the fields are null until CreateControls has run. The button's action
 * comes only from the bound OnUpdateClick command, as no click handler is attached.
 */
using Xamarin.Forms;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// White-label password reset: the code from the email and the new password twice.
    /// </summary>
    public class WhiteLabelForgotPasswordView : BaseContentPage<WhiteLabelForgotPasswordViewModel>, IBaseContentPage
    {
        Label lblError;
        Entry codeEntry;
        Entry password1Entry;
        Entry password2Entry;
        Button actionButton;

        public WhiteLabelForgotPasswordView(IAppServices service) : base(service)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            // Text and visibility bind to separate properties, so the label can hold text and
            // still be hidden.
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));
            codeEntry.SetBinding(Entry.TextProperty, new Binding("Code"));
            password1Entry.SetBinding(Entry.TextProperty, new Binding("Password1"));
            password2Entry.SetBinding(Entry.TextProperty, new Binding("Password2"));
            actionButton.SetBinding(Button.CommandProperty, new Binding("OnUpdateClick"));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Forgot Password";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The error color is taken from the branding service's colors, not a fixed value.
            lblError = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };

            codeEntry = new CustomEntry("Enter Code From Email", false, "");
            // The second argument is true for both password entries and false for the code entry.
            password1Entry = new CustomEntry("Password", true, "");
            password2Entry = new CustomEntry("Re-Enter Password", true, "");

            actionButton = new CustomButton("Update Password")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Views stack in the order added, so the error label sits below the button.
            Content = Layout(ViewList.Create()
                .AddView(codeEntry, false)
                .AddView(password1Entry, false)
                .AddView(password2Entry, false)
                .AddView(actionButton, false)
                .AddView(lblError, false)
                , LayoutOptions.CenterAndExpand, 10, 10);
        }
    }
}
