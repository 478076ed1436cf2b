/*
 * Code-only page that shows training videos in a web view. LoadContent sets the title from the
 * branding menu captions. InitlizeView takes a web view from the shared WebViewStack, built with
 * the view model's RequestedInfo, and places it in a ScrollView as the page content.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class TrainingVideosView : BaseContentPage<TrainingVideosViewModel>, IBaseContentPage
    {
        public TrainingVideosView(IAppServices service) : base(service)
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
            Title = Services.Branding.MenuCaptions.TrainingVideos;
        }

        public override void CreateControls()
        {
            base.CreateControls();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            ScrollView scroll = new ScrollView();
            scroll.Content = Services.WebViewStack.GetWebView("Training Videos", ViewModel.RequestedInfo, "");
            // Assigning Content replaces whatever the page held, leaving the ScrollView as its
            // only child.
            Content = scroll;
        }
    }
}
