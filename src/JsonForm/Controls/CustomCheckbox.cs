/*
 * Wraps a form element description as a checkbox that reports its checked state to the form. The
 * constructor copies the element's id, enabled and checked flags and optional background color
 * onto the control. The form later reads the state back through GetValue or GetFormInput and
 * checks it with HasValue and IsRequired.
 */
using System.Collections.Generic;
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomCheckbox : CheckBox, ICustomControl<CheckBox>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public List<Element> Elements { get; set; }

        public int FormIndex { get; set; }

        /// <summary>
        /// True only when the element is required and the box is unchecked, since HasValue returns
        /// true for any element that is not required.
        /// </summary>
        public bool IsRequired => Element.required && !HasValue();

        #endregion

        #region Constructors

        public CustomCheckbox(Element element, List<Element> elements = null)
        {
            Elements = elements;
            InitilizeControl(element);
        }

        public static CustomCheckbox Create(Element element)
        {
            // Elements stays null when the control is built through this factory.
            return new CustomCheckbox(element);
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
            // The value is sent as the text of a bool, "True" or "False".
            return new FormInput(ID, IsChecked.ToString());
        }

        public bool HasValue()
        {
            return !Element.required || IsChecked;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        #endregion

        #region Initilize Methods

        public CustomCheckbox InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.checkbox;
            IsEnabled = !element.disabled;
            IsChecked = element.selected;
            // An empty color keeps the control's default background.
            if (!string.IsNullOrEmpty(element.backgroundcolor))
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);

            return this;
        }
        #endregion
    }
}
