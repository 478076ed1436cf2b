/*
 * Offers a card expiry year as a picker built at construction from the local clock.
 * InitilizeControl builds the items, preselects the year equal to the element's value and
 * otherwise defaults to the prompt, which HasValue treats as an empty answer. GetValue and
 * GetFormInput return the chosen display string keyed by the element id; SetValue and GetJson do
 * nothing. Because the range is computed when the control is created, the years offered depend on
 * the day it is built.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    /// <summary>
    /// A picker for the card expiry year. Index 0 holds the "Select Year" prompt, and the years are
    /// twenty consecutive years starting at the current year.
    /// </summary>
    public class CustomCardYear : Picker, ICustomControl<Picker>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        /// <summary>
        /// True only when the element is required and the picker still rests on the prompt at index
        /// 0.
        /// </summary>
        public bool IsRequired { get { return Element.required && !HasValue(); } }
        private Dictionary<string, string> values;

        public CustomCardYear(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomCardYear Create(Element element)
        {
            return new CustomCardYear(element);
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
            // Index 0 is the prompt, so a required year needs index 1 or above; a non-required one
            // always counts as filled.
            return !Element.required || SelectedIndex > 0;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomCardYear InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>
            {
                { "", "Select Year" }
            };
            // DateTime.Now uses the device's local time. With a current year Y, the items become
            // the prompt and then Y through Y+19, 21 entries in all, so the last index is 20.
            var firstYear = DateTime.Now.Year;
            // The exclusive bound firstYear + 20 yields exactly twenty years.
            for (var year = firstYear; year < firstYear + 20; year++)
            {
                values.Add(year.ToString(), year.ToString());
            }

            // -1 lets the loop show whether any item matched, and indx tracks the position each
            // item takes in Items.
            SelectedIndex = -1;
            var indx = 0;
            foreach (var item in values)
            {
                Items.Add(item.Value);
                // A preset year outside the list finds no match, so the picker shows the
                // prompt instead.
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
            ElementType = ElementEnum.cardyear;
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
