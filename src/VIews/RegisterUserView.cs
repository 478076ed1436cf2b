/*
 * Builds an account-creation page that collects name, email, password, phone, company, two address
 * lines, city, state and zip. Each entry's text is bound to a property of RegisterUserViewModel
 * with the matching name. A Create Free Account button fires OnActionClick, and a button captioned
 * Login fires OnCancelClick. Fields are created in CreateControls, bound in SetupBindings and
 * stacked in InitlizeView. CreateControls must therefore run before the other two, or they would
 * dereference null fields.
 */
using Xamarin.Forms;

using ZendaDex.Core.Controls;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class RegisterUserView : BaseContentPage<RegisterUserViewModel> , IBaseContentPage
    {
        /// <summary>
        /// Its text and visibility are both driven by the view model, and its colour comes from the
        /// branding error colour.
        /// </summary>
        Label lblError;

		Entry nameEntry;
		Entry phoneEntry;
		Entry companyEntry;
		Entry address1Entry;
		Entry address2Entry;
		Entry cityEntry;
		Entry stateEntry;
		Entry emailEntry;
		Entry zipEntry;

		/// <summary>
		/// This is the only entry built with true as its second CustomEntry argument.
		/// </summary>
		Entry passwordEntry;

        Button actionButton;
        Button cancelButton;

		public RegisterUserView  (IAppServices service): base(service)
		{
		}

        /// <summary>
        /// This sets up twelve property bindings and two command bindings. Each path must match a
        /// view-model member name exactly, because a mismatched path leaves that field unbound
        /// without any exception.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();

            lblError.SetBinding(Label.TextProperty, new Binding("Error"));
            lblError.SetBinding(Label.IsVisibleProperty, new Binding("ErrorVisable"));

			nameEntry.SetBinding(Entry.TextProperty, new Binding("Name"));
			phoneEntry.SetBinding(Entry.TextProperty, new Binding("Phone"));
			companyEntry.SetBinding(Entry.TextProperty, new Binding("Company"));
			address1Entry.SetBinding(Entry.TextProperty, new Binding("Address1"));
			address2Entry.SetBinding(Entry.TextProperty, new Binding("Address2"));
			cityEntry.SetBinding(Entry.TextProperty, new Binding("City"));
			stateEntry.SetBinding(Entry.TextProperty, new Binding("State"));
			emailEntry.SetBinding(Entry.TextProperty, new Binding("Email"));
			zipEntry.SetBinding(Entry.TextProperty, new Binding("Zip"));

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

			// Hides the bar this page would otherwise get when it is pushed inside a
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
			passwordEntry = new CustomEntry("Password", true, "");

			phoneEntry = new CustomEntry("Phone", false, "");
			companyEntry = new CustomEntry("Company", false, "");
			address1Entry = new CustomEntry("Address", false, "");
			address2Entry = new CustomEntry("Address Line 2", false, "");
			cityEntry = new CustomEntry("City", false, "");
			stateEntry = new CustomEntry("State", false, "");
			zipEntry = new CustomEntry("Zip", false, "");

			actionButton = new CustomButton("Create Free Account")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };

            // Although its caption is Login, this button is bound to OnCancelClick, which is how
            // the user leaves this page.
            cancelButton = new CustomButton("Login")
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

            // Email and password follow name directly, ahead of the contact and address fields.
            // The on-screen order is set here, not by the order in which the fields are declared
            // or created.
            Content = Layout(ViewList.Create()
			   .AddView(new CustomLabel()
			   {
				   Text = "Please fill in the fileds below to create your free account.",
			   }, false)
 			   .AddView(lblError, false)
			   .AddView(nameEntry, false)
			   .AddView(emailEntry, false)
			   .AddView(passwordEntry, false)
			   .AddView(phoneEntry,false)
			   .AddView(companyEntry, false)
			   .AddView(address1Entry, false)
			   .AddView(address2Entry, false)
			   .AddView(cityEntry, false)
			   .AddView(stateEntry, false)
			   .AddView(zipEntry, false)
			   .AddView(actionButton, false)
               .AddView(cancelButton, false)
            );

        }
    }
}
