/*
 * Shows a web view inside a form, loading the element's value as its source. It takes no input
 * from the user, so GetValue and GetFormInput carry an empty string. HasValue always returns true,
 * which keeps IsRequired false.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomWebView : WebView, ICustomControl<WebView>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public int FormIndex { get; set; }

        public bool IsRequired => Element.required && !HasValue();

        #endregion

        #region Constructors

        public CustomWebView(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomWebView Create(Element element)
        {
            return new CustomWebView(element);
        }

        #endregion

        #region Image Interface

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValue<string, string>(ID, "");
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, "");
        }

        public bool HasValue()
        {
            return true;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        #endregion

        #region Initilize Methods

        public CustomWebView InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.webview;
            IsEnabled = !element.disabled;
            // A positive height becomes both the requested and the minimum height, so layout
            // cannot shrink the view below it. Zero keeps the default.
            if (element.height > 0) HeightRequest = MinimumHeightRequest = element.height;
            if (!string.IsNullOrEmpty(element.backgroundcolor))
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);

            // The string converts implicitly to a URL source, so the value is loaded as an
            // address.
            Source = element.value;

            return this;
        }

        
        #endregion
    }
}
