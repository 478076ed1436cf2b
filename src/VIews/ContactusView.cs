/*
 * Shows the contact page. Its title is the branded Contactus menu caption, and its content is a
 * web view of the contact site set in the current environment, built through
 * Services.WebViewStack. Bindings, styling and control creation add nothing beyond the base page.
 */
using System;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;

namespace ZendaDex.Core.Views
{
    public class ContactusView : BaseContentPage<ContactusViewModel>, IBaseContentPage
    {
        #region Constructors
        public ContactusView(Services.IAppServices service) : base(service)
        {
        }

        #endregion

        #region Setup Bindings
        public override void SetupBindings()
        {
            base.SetupBindings();
        }
        #endregion

        #region Styling
        public override void StyleView()
        {
            base.StyleView();
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            base.LoadContent();
            Title = Services.Branding.MenuCaptions.Contactus;
        }
        #endregion
        #region Controls
        public override void CreateControls()
        {
            base.CreateControls();
        }
        #endregion

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The web view's caption is the fixed text "Contact Us", which is separate from the
            // branded page Title set in LoadContent.
            Content = Services.WebViewStack.GetWebView("Contact Us", Services.Environment.Environment.ContactusWebSite, "");
        }

    }

}
