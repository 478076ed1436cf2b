/*
 * Wraps a form element description as a radio button that reports whether it is checked. The
 * constructor copies the element's id, enabled and selected flags and optional background color.
 * The form reads the state back through GetValue, GetFormInput and HasValue.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomRadio : RadioButton, ICustomControl<RadioButton>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public int FormIndex { get; set; }

        /// <summary>
        /// True only for a required radio that is not checked.
        /// </summary>
        public bool IsRequired => Element.required && !HasValue();

        #endregion

        #region Constructors

        public CustomRadio(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomRadio Create(Element element)
        {
            return new CustomRadio(element);
        }

        #endregion

        #region Image Interface

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValue<string, bool>(ID, IsChecked);
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            // Sent as "True" or "False".
            return new FormInput(ID, IsChecked.ToString());
        }

        public bool HasValue()
        {
            // A radio that is not required always counts as having a value.
            return !Element.required || IsChecked;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        #endregion

        #region Initilize Methods

        public CustomRadio InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.checkbox;
            IsEnabled = !element.disabled;
            IsChecked = element.selected;
            if (!string.IsNullOrEmpty(element.backgroundcolor))
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);

            return this;
        }
        #endregion
    }
}
