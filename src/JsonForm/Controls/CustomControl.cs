/*
 * Represents a form element as a bare View that draws nothing and carries no input.
 * InitilizeControl only records the id and element and tags the type as Unknown, so no size, color
 * or enabled settings are applied. The value methods return empty strings, and HasValue is always
 * true, so IsRequired is always false.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomControl : View, ICustomControl<View>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomControl(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomControl Create(Element element)
        {
            return new CustomControl(element);
        }

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValuePair<string, string>(ID, "");
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, "");
        }

        public bool HasValue()
        {
            return true;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomControl InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            // Unknown is the only type tag set here; none of the element's layout, color or
            // disabled fields are read.
            ElementType = ElementEnum.Unknown;

            return this;
        }
    }
}
