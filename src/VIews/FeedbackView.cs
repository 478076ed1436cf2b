/*
 * Shows the feedback web page as a page of its own, titled from the branding menu captions.
 */
using System;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
	public class FeedbackView : BaseContentPage<FeedbackViewModel>, IBaseContentPage
	{
		public FeedbackView(IAppServices service) : base(service, null)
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
			Title = this.Services.Branding.MenuCaptions.Feedback;
		}

		public override void CreateControls()
		{
			base.CreateControls();
		}

		public override void InitlizeView()
		{
			base.InitlizeView();
			// The page content is whatever web view the shared web view stack returns for the key
			// "Feedback" and the environment's feedback address.
			Content = this.Services.WebViewStack.GetWebView("Feedback", this.Services.Environment.Environment.FeedbackWebSite, "");
		}
	}
}
