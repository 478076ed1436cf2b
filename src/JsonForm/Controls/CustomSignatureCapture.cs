/*
 * Puts a signature pad into a form, styled by the element description with a black stroke of width
 * 3, a white background and a height of 100. It reports no value to the form: GetValue and
 * GetFormInput carry an empty string, and HasValue always returns true, so the pad is never
 * flagged as required.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using SignaturePad.Forms;
using Xamarin.Forms;
using Frame = Xamarin.Forms.Frame;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomSignatureCapture : SignaturePadView, ICustomControl<SignaturePadView>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public int FormIndex { get; set; }

        /// <summary>
        /// Always false, because HasValue returns true.
        /// </summary>
        public bool IsRequired => Element.required && !HasValue();

        Grid mGrid;
        #endregion

        #region Constructors

        public CustomSignatureCapture(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomSignatureCapture Create(Element element)
        {
            return new CustomSignatureCapture(element);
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
            // Drawn strokes are not part of the submitted form input.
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

        public CustomSignatureCapture InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.sigcapture;
            StrokeWidth = 3;
            StrokeColor = Color.Black;
            // White is set first so that an element's own background color, applied below,
            // replaces it.
            BackgroundColor = Color.White;
            Cleared += SignatureView_Cleared;
            HeightRequest = 100;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            if (!string.IsNullOrEmpty(element.backgroundcolor))
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);
            IsEnabled = !element.disabled;

            return this;
        }

        private void SignatureView_Cleared(object sender, System.EventArgs e)
        {
        }

        
        #endregion
    }
}
