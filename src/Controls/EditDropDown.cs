/*
 * Branded Picker that satisfies ICustomEditControl for form use, with text and background colors
 * from branding.
 */
using ZendaDex.Core.Extensions;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    /// <summary>
    /// Custom Picker Control
    /// </summary>
    public class EditDropDown : Picker, ICustomEditControl<Picker>
    {
        public string Name { get; set; }
        public System.Type Type { get; set; }
        public string ID { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get; set; }
        public EditDropDown()
        {
            TextColor = IOC.Services.Branding.BrandingColors.EditTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.EditBackgroundColor.ToColor();
        }

        /// <summary>
        /// Returns a boxed (ID, empty string) tuple; the selected item is not included.
        /// </summary>
        public object GetValue()
        {
            return (this.ID, string.Empty);
        }
        /// <summary>
        /// Any non-null selection counts as a value, whatever the item is.
        /// </summary>
        public bool HasValue()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// Returns the same instance for chaining.
        /// </summary>
        public EditDropDown InitilizeControl()
        {
            return this;
        }
    }
}
