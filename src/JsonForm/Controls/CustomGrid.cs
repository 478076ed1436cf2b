/*
 * Turns an element into a full-width grid container with zero spacing and padding, the element's
 * margin and an optional background color. It carries no input: the value methods return empty
 * strings, SetValue does nothing, and HasValue is always true, so IsRequired is false. No children
 * are added here; InitilizeControl only lays out and styles the grid itself.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomGrid : Grid, ICustomControl<Grid>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomGrid(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomGrid Create(Element element)
        {
            return new CustomGrid(element);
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

        public CustomGrid InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.grid;
            // With zero spacing and padding, the element's margin is the only gap this control
            // sets around or between its cells.
            ColumnSpacing = 0;
            RowSpacing = 0;
            Padding = 0;
            Margin = element.margin;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            if (!string.IsNullOrEmpty(element.backgroundcolor))
            {
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);
            }
            IsEnabled = !element.disabled;
            return this;
        }
    }
}
