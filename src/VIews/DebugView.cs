/*
 * Shows the debug log as HTML in a web view and rebuilds it on the main thread whenever a "Debug"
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
    public class DebugView : BaseContentPage<DebugViewModel>, IBaseContentPage
    {
        public static View webView;

        public DebugView(IAppServices service) : base(service)
        {

            ViewModel.ResetButton = new ToolbarItem { Command = ViewModel.OnResetRecords, Text = "Reset" }; ToolbarItems.Add(ViewModel.ResetButton);

        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Debug Console";
            this.Content = Services.WebViewStack.GetWebView("Debug Console", "", Services.Debug.PrintHtml());
            // Subscribed once per page, during construction; the handler marshals to the UI thread
            // because publishers may send from any thread.
            MessagingCenter.Subscribe<Object>(this, "Debug", obj => {
                Device.BeginInvokeOnMainThread(() => {
                    Content = Services.WebViewStack.GetWebView("Debug Console", "", Services.Debug.PrintHtml());
                });
            });

        }
    }
}
