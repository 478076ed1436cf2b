/*
 * Asks for an email address and looks up the user's stores through the view model. CreateControls
 * makes the entry, button and error label, and SetupBindings binds them by property-name strings,
 * so CreateControls must have run first. The button does nothing of its own and acts only through
 * the bound OnLookupClick command.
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
    /// Email entry that finds the user's stores; shown when the app knows no store yet.
    /// </summary>
    public class WhiteLabelRegisterView : BaseContentPage<WhiteLabelRegisterViewModel>, IBaseContentPage
    {
        Label lblError;
        Entry emailEntry;
        Button actionButton;

        public WhiteLabelRegisterView(IAppServices service) : base(service)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            // Visibility follows ErrorVisable, separate from the text, so the label can hold text
            // and still be hidden.
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));
            emailEntry.SetBinding(Entry.TextProperty, new Binding("Email"));
            actionButton.SetBinding(Button.CommandProperty, new Binding("OnLookupClick"));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Find Your Store";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The error color is taken from the branding service's colors.
            lblError = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Services.Branding.BrandingColors.LabelTextErrorColor.ToColor()
            };

            emailEntry = new CustomEntry("Email address", false, "");

            actionButton = new CustomButton("Find My Store")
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
            // The instruction label is built inline since nothing else refers to it; the error
            // label goes last, under the button.
            Content = Layout(ViewList.Create()
                .AddView(new CustomLabel { Text = "Enter the email address your store knows you by." }, false)
                .AddView(emailEntry, false)
                .AddView(actionButton, false)
                .AddView(lblError, false)
                , LayoutOptions.CenterAndExpand, 10, 10);
        }
    }
}
