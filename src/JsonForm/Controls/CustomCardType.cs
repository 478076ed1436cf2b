/*
 * Offers the card type as a picker whose first item is a "Select Card Type" prompt, followed by
 * Visa, Mastercard and Amex. InitilizeControl fills the items and preselects the one equal to the
 * element's value, otherwise the prompt. HasValue treats the prompt at index 0 as no choice.
 * GetValue and GetFormInput return the selected display string keyed by the element id, while
 * SetValue and GetJson do nothing.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomCardType : Picker, ICustomControl<Picker>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        /// <summary>
        /// True while a required element still shows the prompt at index 0.
        /// </summary>
        public bool IsRequired { get { return Element.required && !HasValue(); } }
        private Dictionary<string, string> values;

        public CustomCardType(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomCardType Create(Element element)
        {
            return new CustomCardType(element);
        }

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValuePair<string, object>(ID, SelectedItem);
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, SelectedItem.ToString(), true);
        }

        public bool HasValue()
        {
            // A non-required picker always counts as filled; a required one needs index 1 or more,
            // which means a real card type.
            return !Element.required || SelectedIndex > 0;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomCardType InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>
            {
                { "", "Select Card Type" },
                { "Visa", "Visa" },
                { "Mastercard", "Mastercard" },
                { "Amex", "Amex" }
            };

            // -1 marks that nothing has matched yet. indx follows each item's position, so a
            // preset "Amex" ends at index 3.
            SelectedIndex = -1;
            var indx = 0;
            foreach (var item in values)
            {
                Items.Add(item.Value);
                // This is a case-sensitive exact match: a preset "visa" would not select Visa, so
                // the prompt is shown instead.
                if (item.Value == element.value)
                {
                    SelectedIndex = indx;
                }
                indx++;
            }
            if (SelectedIndex < 0)
            {
                SelectedIndex = 0;
            }
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.cardtype;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Title = element.label;
            Margin = element.margin;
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
