/*
 * Presents an element's values as a Syncfusion combo box, with the element's label as the
 * watermark. InitilizeControl uses the element's list of strings as the data source, shows the
 * element's preset value as text, and applies layout, color and enabled settings. Unlike the card
 * pickers there is no prompt item, so HasValue accepts any selection at index 0 or above. GetValue
 * returns the selected item and GetFormInput its string, or null when nothing is selected;
 * SetValue and GetJson do nothing.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Syncfusion.XForms.ComboBox;
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomDropDown : SfComboBox, ICustomControl<Picker>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }
        /// <summary>
        /// Each entry maps a value string to itself.
        /// </summary>
        private Dictionary<string, string> values;

        public CustomDropDown(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomDropDown Create(Element element)
        {
            return new CustomDropDown(element);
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
            // The null-conditional yields null instead of throwing when nothing is selected.
            return new FormInput(ID, SelectedItem?.ToString());
        }

        public bool HasValue()
        {
            // With no prompt entry, -1 is the only state that means nothing is chosen.
            return !Element.required || SelectedIndex > -1;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomDropDown InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>();

            var list = new List<string>();
            // A value listed twice makes Dictionary.Add throw ArgumentException, so element.values
            // must hold distinct strings; an empty list gives an empty combo box.
            for (int i = 0; i < element.values.Count; i++)
            {
                values.Add(element.values[i], element.values[i]);
                list.Add(element.values[i]);
            }
            DataSource = list;

            ID = element.id;
            Element = element;
            ElementType = ElementEnum.dropdown;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            ShowClearButton = false;
            // The preset goes in as Text rather than as SelectedIndex; the values list is not
            // searched for it here.
            if (!element.value.IsEmpty())
            {
                Text = element.value;
            }
            Watermark = element.label;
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
