/*
 * Renders a form element as a full-width button. The button's text, font size, colors and enabled
 * state come from the element's JSON fields. The button carries no input: GetValue, GetFormInput
 * and GetJson yield empty values, and SetValue does nothing. HasValue is always true, so
 * IsRequired stays false even for a required element. The constructor and Create both run
 * InitilizeControl, which reads every field through the element and so needs a non-null one.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;
namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomButton : Button, ICustomControl<Button>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        /// <summary>
        /// True only for a required element that lacks a value; because HasValue here always
        /// returns true, this is always false.
        /// </summary>
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomButton(Element element)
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
            return new KeyValuePair<string, string>(ID, "");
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

        public CustomButton InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.button;
            Text = element.label;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            // A zero or negative size keeps the platform's default font size; the two color fields
            // below are likewise skipped when empty.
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

            // The disabled flag is inverted, so a disabled element yields a button that does not
            // respond to taps.
            IsEnabled = !element.disabled;

            return this;
        }
    }
}
