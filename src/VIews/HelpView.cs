/*
 * Holds two web-content pages. HomeView loads a fixed home page straight into a WebView. HelpView
 * takes its help page from the shared web view stack inside a ScrollView. Both set their titles
 * from branding menu captions in LoadContent and their content in InitlizeView.
 */
using System;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using Xamarin.Essentials;

namespace ZendaDex.Core.Views
{
	public class HomeView : BaseContentPage<HomeViewModel>, IBaseContentPage
	{
		public HomeView(IAppServices service) : base(service,null)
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

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		public override void LoadContent()
		{
			base.LoadContent();
			Title = this.Services.Branding.MenuCaptions.Home;
		}

		public override void CreateControls()
		{
			base.CreateControls();
		}

		public override void InitlizeView()
		{
			base.InitlizeView();

			// The home page uses a plain WebView with a fixed address, not the shared web view
			// stack.
			Content = new WebView() { Source = "https://www.storefront.example/skins/skin_1/mobile/home.html" };
			return;
		}


	}

	public class HelpView : BaseContentPage<HelpViewModel>, IBaseContentPage
	{
		public HelpView(IAppServices service) : base(service,null)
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
			// The help page is titled with the ZendaDexSetup caption, not a help-specific one.
			Title = this.Services.Branding.MenuCaptions.ZendaDexSetup;

		}

		public override void CreateControls()
		{
			base.CreateControls();
		}

		public override void InitlizeView()
		{
			base.InitlizeView();
			var scv = new ScrollView();
			// When the app name is exactly "White Label", the help address comes from the
			// environment settings. Any other name gets the fixed help address.
			if (AppInfo.Name == "White Label")
			{
				scv.Content = this.Services.WebViewStack.GetWebView("Help", this.Services.Environment.Environment.HelpWebSite, "");
			}
			else
			{
				scv.Content = this.Services.WebViewStack.GetWebView("Help", "https://www.storefront.example/download/AIMHelp12/index.html#cshid=1895", "");
			}

			Content = scv;
		}

		
	}


}
