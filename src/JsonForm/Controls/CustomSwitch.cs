/*
 * Wraps a form element description as a toggle switch that reports whether it is on. The
 * constructor copies the element's id, enabled flag, selected state as the starting toggle, and
 * optional background color. The form reads the state back through GetValue, GetFormInput and
 * HasValue.
 */
using System.Collections.Generic;
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomSwitch : Switch, ICustomControl<Switch>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public List<Element> Elements { get; set; }

        public int FormIndex { get; set; }

        /// <summary>
        /// True only when the element is required and the switch is off.
        /// </summary>
        public bool IsRequired => Element.required && !HasValue();

        #endregion

        #region Constructors

        public CustomSwitch(Element element, List<Element> elements = null)
        {
            Elements = elements;
            InitilizeControl(element);
        }

        public static CustomSwitch Create(Element element)
        {
            // Elements stays null when the control is built through this factory.
            return new CustomSwitch(element);
        }

        #endregion

        #region Image Interface

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValue<string, bool>(ID, IsToggled);
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            // Sent as "True" or "False".
            return new FormInput(ID, IsToggled.ToString());
        }

        public bool HasValue()
        {
            // A required switch must be on to count as filled.
            return !Element.required || IsToggled;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        #endregion

        #region Initilize Methods

        public CustomSwitch InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.checkbox;
            IsEnabled = !element.disabled;
            IsToggled = element.selected;
            if (!string.IsNullOrEmpty(element.backgroundcolor))
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);

            return this;
        }
        #endregion
    }
}
