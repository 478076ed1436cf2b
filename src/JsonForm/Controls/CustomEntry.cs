/*
 * Turns an element into a single-line, left-aligned text entry seeded with the element's value and
 * placeholder. Text is the value: SetValue writes it, GetValue and GetFormInput read it, and
 * HasValue demands non-empty text only for a required element. InitilizeControl applies width,
 * height, font size and colors only when each is given, and sets the enabled state from the
 * disabled flag. For three fixed ids it then binds the enabled state to the binding context.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomEntry : Entry, ICustomControl<Entry>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomEntry(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomEntry Create(Element element)
        {
            return new CustomEntry(element);
        }

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValuePair<string, string>(ID, Text);
        }

        public void SetValue(object value)
        {
            // The as cast turns any non-string argument into null, which clears the entry.
            Text = value as string;
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, Text);
        }

        public bool HasValue()
        {
            // Only null or empty text fails; a string of spaces passes.
            return !Element.required || !string.IsNullOrEmpty(Text);
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomEntry InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.entry;
            HorizontalTextAlignment = TextAlignment.Start;
            Text = element.value;
            Placeholder = element.placeholder;
            // Typed characters stay visible; no element field turns masking on here.
            IsPassword = false;

            if (element.width > 0)
            {
                WidthRequest = element.width;
            }
            if (element.height > 0)
            {
                HeightRequest = element.height;
            }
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

            // disable converge controls
            List<string> disabledConvergeControls = new List<string> { "AE_BANKROUTINGNUMBER", "AE_BANKACCOUNTNUMBER", "AE_BANKTRANSACTIONTYPE" };
            // Only exact, case-sensitive matches on the element id receive the binding.
            if (disabledConvergeControls.Contains(element.id))
            {
                // This binding is set after the fixed IsEnabled value. Once a binding context is
                // present, IsEnabled takes its value from that context's "disabled" property
                // instead of from element.disabled.
                this.SetBinding(IsEnabledProperty, "disabled");
            }
            return this;
        }
    }
}
