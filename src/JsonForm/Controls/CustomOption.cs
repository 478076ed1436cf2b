/*
 * Shows a picker whose choices come from a flat list of key and label pairs in the element
 * description. The labels fill the picker's items, and the pair whose key equals the element's
 * value is selected at start. The form reads back the chosen label through GetValue or
 * GetFormInput.
 */
using System.Collections.Generic;
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomOption : Picker, ICustomControl<Picker>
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

        public CustomOption(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomOption Create(Element element)
        {
            return new CustomOption(element);
        }

        #endregion

        #region Image Interface

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            // The selected label is returned, not its key.
            return new KeyValue<string, object>(ID, SelectedItem);
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            // Gives a null value when nothing is selected, because SelectedItem is null at index -1.
            return new FormInput(ID, SelectedItem?.ToString());
        }

        public bool HasValue()
        {
            // A required option counts as filled once any item is picked. SelectedIndex is -1 when
            // none is picked.
            return !Element.required || SelectedIndex > -1;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        #endregion

        #region Initilize Methods

        public CustomOption InitilizeControl(Element element)
        {
            values = new Dictionary<string, string>();
            // Starts with nothing selected, so an element value that matches no key leaves the
            // picker empty.
            SelectedIndex = -1;

            // Values alternate key then label, so the count must be even or the last read runs
            // past the end. E.g. ["a","Apple","b","Banana"] with value "b" matches at i = 2 and
            // selects index 1, Banana.
            for (int i = 0; i < element.values.Count; i += 2)
            {
                // A repeated key makes Dictionary.Add throw.
                values.Add(element.values[i], element.values[i + 1]);
                Items.Add(element.values[i + 1]);

                if (element.values[i] == element.value)
                {
                    SelectedIndex = i / 2;
                }
            }

            ID = element.id;
            Element = element;
            ElementType = ElementEnum.option;
            HorizontalOptions = LayoutOptions.FillAndExpand;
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
