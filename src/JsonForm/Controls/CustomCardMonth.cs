/*
 * Offers a card expiry month as a picker whose first item is a "Select Month" prompt, followed by
 * "01" through "12". InitilizeControl fills the items and preselects the entry equal to the
 * element's value, falling back to the prompt. HasValue then treats the prompt at index 0 as no
 * choice. GetValue and GetFormInput return the selected display string keyed by the element id,
 * while SetValue and GetJson do nothing.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomCardMonth : Picker, ICustomControl<Picker>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }
        /// <summary>
        /// The prompt text is keyed by an empty string and each month is keyed by itself; only the
        /// display values are added to the picker.
        /// </summary>
        private Dictionary<string, string> values;

        public CustomCardMonth(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomCardMonth Create(Element element)
        {
            return new CustomCardMonth(element);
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
            // After InitilizeControl some item is selected, the prompt at worst, so SelectedItem
            // has a value to call ToString on unless the index is later moved to -1.
            return new FormInput(ID, SelectedItem.ToString(), true);
        }

        public bool HasValue()
        {
            // Index 0 is the prompt, so a required month counts as filled only from index 1 ("01")
            // upward; a non-required one always counts as filled.
            return !Element.required || SelectedIndex > 0;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomCardMonth InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>
            {
                { "", "Select Month" },
                { "01", "01" },
                { "02", "02" },
                { "03", "03" },
                { "04", "04" },
                { "05", "05" },
                { "06", "06" },
                { "07", "07" },
                { "08", "08" },
                { "09", "09" },
                { "10", "10" },
                { "11", "11" },
                { "12", "12" }
            };

            // Starting at -1 lets the loop show whether any item matched. The position counter
            // tracks each item's index in Items, so a preset value of "07" selects index 7.
            SelectedIndex = -1;
            var indx = 0;
            foreach (var item in values)
            {
                Items.Add(item.Value);
                // Matching uses exact string equality, so a preset "7" or "July" matches nothing
                // and falls back to the prompt.
                if (item.Value == element.value)
                {
                    SelectedIndex = indx;
                }
                indx++;
            }
            // With no match the prompt is selected, which HasValue treats as empty.
            if (SelectedIndex < 0)
            {
                SelectedIndex = 0;
            }
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.cardmonth;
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
