/*
 * Shows a picker whose choices come from a flat list of three-entry groups in the element
 * description: a key, an entry this code does not read, and a label. The labels fill the picker's
 * items, and the group whose key equals the element's value is selected at start. The form reads
 * back the chosen label, or an empty string when nothing is picked.
 */
using System.Collections.Generic;
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomPicker : Picker, ICustomControl<Picker>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public int FormIndex { get; set; }

        public bool IsRequired => Element.required && !HasValue();

        private Dictionary<string, string> values;

        #endregion

        #region Constructors

        public CustomPicker(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomPicker Create(Element element)
        {
            return new CustomPicker(element);
        }

        #endregion

        #region Image Interface

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            // Returns the label shown, not the key, and null when nothing is picked.
            return new KeyValue<string, object>(ID, SelectedItem);
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            // SelectedItem is null while SelectedIndex is -1, so an empty value is sent if nothing is picked.
            return new FormInput(ID, SelectedItem?.ToString() ?? "");
        }

        public bool HasValue()
        {
            // A required picker counts as filled once any item is picked.
            return !Element.required || SelectedIndex > -1;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        #endregion

        #region Initilize Methods

        public CustomPicker InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>();
            SelectedIndex = -1;

            // The count must be a multiple of three. E.g. ["1","x","One","2","y","Two"] with value
            // "2" matches at i = 3 and selects index 3 / 3 = 1, "Two".
            for (int i = 0; i < element.values.Count; i += 3)
            {
                // A repeated key makes Dictionary.Add throw.
                values.Add(element.values[i], element.values[i + 2]);
                Items.Add(element.values[i + 2]);

                if (element.values[i] == element.value)
                {
                    SelectedIndex = i / 3;
                }
            }

            ID = element.id;
            Element = element;
            ElementType = ElementEnum.picker;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // Zero or negative sizes keep the picker's default size.
            if (element.width > 0)
                WidthRequest = element.width;
            if (element.height > 0)
                HeightRequest = element.height;
            Title = element.label;
            Margin = new Thickness(element.margin);
            if (!string.IsNullOrEmpty(element.backgroundcolor))
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);
            if (!string.IsNullOrEmpty(element.textcolor))
                TextColor = JsonForm.GetColor(element.textcolor);
            IsEnabled = !element.disabled;

            return this;
        }
        

        #endregion
    }
}
