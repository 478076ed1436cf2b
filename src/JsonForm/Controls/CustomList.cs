/*
 * Turns an element into a picker of labelled choices, read from element.values as alternating key
 * and display pairs. InitilizeControl adds each display text to the picker, keeps a key-to-display
 * map and preselects the pair whose key equals the element's value. There is no prompt item, so
 * nothing is selected when no key matches, and HasValue accepts any index from 0. GetValue and
 * GetFormInput return the display text, not the key.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomList : Picker, ICustomControl<Picker>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }
        /// <summary>
        /// Maps each key, found at an even position in element.values, to its display text at the
        /// following odd position.
        /// </summary>
        private Dictionary<string, string> values;

        public CustomList(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomList Create(Element element)
        {
            return new CustomList(element);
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
            // The null-conditional returns null when SelectedIndex is -1.
            return new FormInput(ID, SelectedItem?.ToString());
        }

        public bool HasValue()
        {
            // Every item is a real choice, so -1 is the only empty state.
            return !Element.required || SelectedIndex > -1;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomList InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>();
            SelectedIndex = -1;
            // Steps two at a time. For values ["CA","California","NY","New York"] and value "NY",
            // the pair at i=2 selects index 2/2 = 1. An odd count makes values[i + 1] throw
            // ArgumentOutOfRangeException on the last key, and a repeated key makes Add throw
            // ArgumentException.
            for (int i = 0; i < element.values.Count; i +=2)
            {
                values.Add(element.values[i], element.values[i + 1]);
                Items.Add(element.values[i + 1]);
                // The match is on the key while the picker holds display texts, so a preset equal
                // only to a display text selects nothing.
                if (element.values[i] == element.value)
                {
                    SelectedIndex = i / 2;
                }
            }
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.list;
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
