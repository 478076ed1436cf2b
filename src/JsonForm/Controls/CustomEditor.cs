/*
 * Turns an element into a multi-line text editor seeded with the element's value and placeholder.
 * Text is the single value: SetValue writes it, and GetValue and GetFormInput return it keyed by
 * the element id. HasValue requires non-empty text only when the element is required.
 * InitilizeControl applies height, font size and colors only when each is given, and sets the
 * enabled state from the disabled flag.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomEditor : Editor, ICustomControl<Editor>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        /// <summary>
        /// True for a required editor whose text is null or empty.
        /// </summary>
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomEditor(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomEditor Create(Element element)
        {
            return new CustomEditor(element);
        }

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValuePair<string, string>(ID, Text);
        }

        public void SetValue(object value)
        {
            // A non-string argument becomes null through the as cast, which clears the editor
            // instead of throwing.
            Text = value as string;
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, Text);
        }

        public bool HasValue()
        {
            // Text made only of spaces counts as a value, since only null and empty are rejected.
            return !Element.required || !string.IsNullOrEmpty(Text);
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }

        public CustomEditor InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.editor;
            Text = element.value;
            Placeholder = element.placeholder;
            // Height is applied only when positive, as in the entry and label
            // controls.
            if (element.height > 0)
            {
                HeightRequest = element.height;
                // Also setting the minimum to the same height keeps the requested height as a
                // floor when space is short.
                MinimumHeightRequest = element.height;
            }

            if (element.fontsize > 0)
            {
                FontSize = element.fontsize;
            }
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
