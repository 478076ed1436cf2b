/*
 * Page with the Settings menu caption and an empty layout. Every override only calls the base
 * implementation, except LoadContent, which sets the title, and InitlizeView, which sets the
 * content to Layout(0).
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    public class ScanApiQRView : BaseContentPage<ScanApiQRViewModel>, IBaseContentPage
    {
        public ScanApiQRView(IAppServices service) : base(service)
        {
        }


        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = Services.Branding.MenuCaptions.Settings;
        }

        public override void CreateControls()
        {
            base.CreateControls();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The layout is created from just the argument 0, with no child views passed.
            Content = Layout(0);
        }
    }
}
