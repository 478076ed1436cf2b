/*
 * Shows the crash log as HTML in a web view and rebuilds it on the main thread whenever a "Crash"
 * message is published. A Reset toolbar item using the view model's command is added after base
 * construction.
 */
using System;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace ZendaDex.Core.Views
{
    public class CrashView : BaseContentPage<CrashViewModel>, IBaseContentPage
    {

        public CrashView(IAppServices service) : base(service)
        {

            ViewModel.ResetButton = new ToolbarItem { Command = ViewModel.OnResetRecords, Text = "Reset" }; ToolbarItems.Add(ViewModel.ResetButton);

        }

        public override void LoadContent()
        {
            base.LoadContent();
            NavigationPage.SetHasNavigationBar(this, true); 
            Title = "Crash Console"; 

            Content = Services.WebViewStack.GetWebView("Crash Console", "", Services.Crash.PrintHtml());
            // Subscribed once per page, since LoadContent runs once during construction; the
            // publisher's thread may not be the UI thread, hence the marshalling before Content is
            // replaced.
            MessagingCenter.Subscribe<Object>(this, "Crash", obj => {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Content = Services.WebViewStack.GetWebView("Crash Console", "", Services.Crash.PrintHtml());
                });
            });

        }
    }
}
