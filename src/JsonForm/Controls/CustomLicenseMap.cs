/*
 * Presents an element as a button styled the same way as CustomButton, which also holds a Code
 * string as its value. GetValue returns Code keyed by the element id, and HasValue is true only
 * once Code is non-empty. A required element therefore reports IsRequired until something assigns
 * Code. GetFormInput still returns an empty string and SetValue does nothing, so Code changes only
 * through its property.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomLicenseMap : Button, ICustomControl<Button>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        /// <summary>
        /// Starts as null; HasValue and GetValue depend on it alone.
        /// </summary>
        public string Code { get; set; }

        public CustomLicenseMap(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomButton Create(Element element)
        {
            return new CustomButton(element);
        }

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValuePair<string, string>(ID, Code);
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
            // The required flag is not consulted here, so an optional element without a Code also
            // returns false; IsRequired still checks Element.required first.
            return !string.IsNullOrEmpty(Code);
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomLicenseMap InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            // Tagged as button, so code that checks ElementType cannot tell this control from
            // CustomButton.
            ElementType = ElementEnum.button;
            Text = element.label;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            if (element.fontsize > 0)
            {
                FontSize = element.fontsize;
            }

            if (!string.IsNullOrEmpty(element.backgroundcolor))
            {
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);
            }

            if (!string.IsNullOrEmpty(element.textcolor))
            {
                TextColor = JsonForm.GetColor(element.textcolor);
            }

            IsEnabled = !element.disabled;

            return this;
        }
    }
}
