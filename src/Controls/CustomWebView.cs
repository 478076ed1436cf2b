using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    /// <summary>
    /// Web view for app pages: LoadingFinished is raised after each page has loaded, and
    /// EvaluateJavascript runs a script in the page and gives back its result.
    /// </summary>
    public class CustomWebView : WebView
    {
        public event EventHandler LoadingFinished;

        public CustomWebView()
        {
            Navigated += (sender, e) => LoadingFinished?.Invoke(this, EventArgs.Empty);
        }

        public Task<string> EvaluateJavascript(string script)
        {
            return EvaluateJavaScriptAsync(script);
        }
    }
}
