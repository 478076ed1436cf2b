/*
 * Shows a web page chosen from a menu. On load, the page title comes from the view model's
 * MenuTitle. When the view is initialised, the whole content becomes a web view that
 * Services.WebViewStack builds from that title and the view model's Url. The other overrides only
 * call the base page.
 */
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class ClientWebView : BaseContentPage<ClientWebViewModel>, IBaseContentPage
    {
        #region Constructors
        public ClientWebView(Services.IAppServices service) : base(service)
        {
        }
        public ClientWebView(Services.IAppServices service, MenuModel menu) : base(service, menu)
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
            Title = ViewModel.MenuTitle;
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

            // The web view gets the same MenuTitle as its caption and an empty third argument. It
            // replaces whatever Content the base InitlizeView set, so it fills the whole page.
            Content = Services.WebViewStack.GetWebView(ViewModel.MenuTitle, ViewModel.Url, "");
        }

    }

}
