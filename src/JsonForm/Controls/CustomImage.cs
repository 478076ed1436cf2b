/*
 * Shows a remote image whose address is the element's value, with an optional background color and
 * size. The image loads through a UriImageSource whose cached copy stays valid for seven days.
 * Like the other display-only controls, it returns empty values, ignores SetValue and reports
 * HasValue as true, so IsRequired is false.
 */
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomImage : Image, ICustomControl<Image>
    {
        public string ID { get; set; }
        public Element Element { get; set; }
        public ElementEnum ElementType { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get { return Element.required && !HasValue(); } }

        public CustomImage(Element element)
        {
            InitilizeControl(element);
        }

        public static CustomImage Create(Element element)
        {
            return new CustomImage(element);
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

        public CustomImage InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.image;
            // new Uri throws ArgumentNullException for a null value and UriFormatException for
            // text that is not an absolute URI, so construction fails for such elements.
            var source = new UriImageSource
            {
                Uri = new Uri(element.value),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(7, 0, 0, 0)
            };
            Source = source;

            if (!string.IsNullOrEmpty(element.backgroundcolor))
            {
                BackgroundColor = JsonForm.GetColor(element.backgroundcolor);
            }

            if (element.height > 0)
            {
                // Setting the minimum as well keeps the requested size as a floor; the width below
                // is handled the same way.
                HeightRequest = MinimumHeightRequest = element.height;
            }

            if (element.width > 0)
            {
                WidthRequest = MinimumWidthRequest = element.width;
            }
            IsEnabled = !element.disabled;

            return this;
        }
    }
}
