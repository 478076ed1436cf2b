/*
 * Turns an element into a full-width text label that shows the element's label rather than its
 * value, with optional size, font size and colors. SetValue can replace the text, and GetValue and
 * GetFormInput return the current text keyed by the element id. HasValue is always true, so
 * IsRequired is false for a label.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomLabel : Label, ICustomControl<Label>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomLabel(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomLabel Create(Element element)
        {
            return new CustomLabel(element);
        }

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            // Returns the displayed text, which starts as element.label until SetValue changes it.
            return new KeyValuePair<string, string>(ID, Text);
        }

        public void SetValue(object value)
        {
            // Non-string input becomes null through the as cast, which blanks the label.
            Text = value as string;
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, Text);
        }

        public bool HasValue()
        {
            return true;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomLabel InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.label;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Text = element.label;
            Margin = element.margin;
            if (element.width > 0)
            {
                WidthRequest = element.width;
            }
            if (element.height > 0)
            {
                HeightRequest = element.height;
            }
            // The font size is applied only when both a text alignment string and a positive size
            // are given; a size without textalign keeps the default. The alignment value itself is
            // not applied to the label here.
            if (!string.IsNullOrEmpty(element.textalign) && element.fontsize > 0)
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
