// The Host is the phone's stand-in. This file is the phone's browser for the form of an HTML page
// that a WebView shows (a card processor's page): its fields take typing, its check boxes toggle,
// and its submit button posts it as a browser would, following a redirect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace ZendaDex.Host
{
    /// <summary>The first form of a web view's HTML, with the values typed into it.</summary>
    public sealed class WebForm
    {
        #region [ Reading ]

        static readonly ConditionalWeakTable<WebView, Dictionary<string, string>> s_values = new ConditionalWeakTable<WebView, Dictionary<string, string>>();
        static readonly Regex s_form = new Regex(@"<form\b([^>]*)>(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        static readonly Regex s_control = new Regex(@"(?:<label>([^<]*))?<(input|button)\b([^>]*)>(?:([^<]*)</button>)?", RegexOptions.IgnoreCase);
        static readonly Regex s_attribute = new Regex(@"([\w-]+)\s*=\s*""([^""]*)""");

        public WebView View { get; private set; }
        public string Action { get; private set; }
        public List<WebField> Fields { get; } = new List<WebField>();
        public List<WebButton> Buttons { get; } = new List<WebButton>();
        public Dictionary<string, string> Values => s_values.GetOrCreateValue(View);

        static Dictionary<string, string> Attributes(string text) =>
            s_attribute.Matches(text).ToDictionary(m => m.Groups[1].Value.ToLowerInvariant(), m => WebUtility.HtmlDecode(m.Groups[2].Value));

        /// <summary>The form of the page the web view shows, or null when it shows none.</summary>
        public static WebForm Read(WebView view)
        {
            var match = view.Source is HtmlWebViewSource html ? s_form.Match(html.Html ?? "") : Match.Empty;
            if (!match.Success) return null;
            var form = new WebForm { View = view, Action = Attributes(match.Groups[1].Value).GetValueOrDefault("action") };
            foreach (Match m in s_control.Matches(match.Groups[2].Value))
            {
                var a = Attributes(m.Groups[3].Value);
                var type = a.GetValueOrDefault("type") ?? (m.Groups[2].Value.ToLowerInvariant() == "button" ? "submit" : "text");
                if (type == "submit") { form.Buttons.Add(new WebButton { Form = form, Text = m.Groups[4].Value.Trim() is var t && t != "" ? t : a.GetValueOrDefault("value") ?? "Submit" }); continue; }
                if (!a.TryGetValue("name", out var name)) continue;
                if (!form.Values.ContainsKey(name) && type != "checkbox") form.Values[name] = a.GetValueOrDefault("value") ?? "";
                form.Fields.Add(new WebField { Form = form, Name = name, Type = type, Value = a.GetValueOrDefault("value") ?? "true", Label = m.Groups[1].Value.Trim(), Placeholder = a.GetValueOrDefault("placeholder") });
            }
            return form;
        }

        #endregion

        #region [ Submitting ]

        /// <summary>
        /// Posts the form's values to its action; the web view is told of each address it goes to
        /// (it may stop there) and then shows the answer.
        /// </summary>
        public void Submit()
        {
            var baseUrl = (View.Source as HtmlWebViewSource)?.BaseUrl;
            var url = baseUrl != null ? new Uri(new Uri(baseUrl), Action ?? "") : new Uri(Action);
            var values = Values.Where(v => Fields.Any(f => f.Name == v.Key)).ToList();
            if (!Navigating(url)) return;
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var response = http.PostAsync(url, new FormUrlEncodedContent(values)).GetAwaiter().GetResult();
            while ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && response.Headers.Location != null)
            {
                url = new Uri(url, response.Headers.Location);
                if (!Navigating(url)) return;
                response = http.GetAsync(url).GetAwaiter().GetResult();
            }
            View.Source = new HtmlWebViewSource { Html = response.Content.ReadAsStringAsync().GetAwaiter().GetResult(), BaseUrl = url.ToString() };
            View.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, View.Source, url.ToString(), WebNavigationResult.Success));
        }

        /// <summary>Tells the web view it is going to url; false when it cancels.</summary>
        bool Navigating(Uri url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, View.Source, url.ToString());
            View.SendNavigating(args);
            return !args.Cancel;
        }

        #endregion
    }

    /// <summary>A text field or check box of a web form.</summary>
    public sealed class WebField
    {
        public WebForm Form;
        public string Name, Type, Value, Label, Placeholder;

        public string Text
        {
            get => Form.Values.GetValueOrDefault(Name);
            set => Form.Values[Name] = value;
        }

        public bool IsChecked
        {
            get => Form.Values.ContainsKey(Name);
            set { if (value) Form.Values[Name] = Value; else Form.Values.Remove(Name); }
        }
    }

    /// <summary>A web form's submit button.</summary>
    public sealed class WebButton
    {
        public WebForm Form;
        public string Text;

        public void SendClicked() => Form.Submit();
    }
}
