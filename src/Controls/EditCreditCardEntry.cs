/*
 * Branded Entry that satisfies ICustomEditControl for form use. It takes a placeholder, optional
 * password masking, and text and background colors from branding.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    /// <summary>
    /// Custom EditText Control
    /// </summary>
    public class EditCreditCardEntry : Entry, ICustomEditControl<Entry>
    {
        public string Name { get; set; }
        public System.Type Type { get; set; }
        public string ID { get; set; }
        public int FormIndex { get; set; }
        public bool IsRequired { get; set; }
        public EditCreditCardEntry(string placeholder = "", bool isPassword = false)
        {
            Placeholder = placeholder;
            IsPassword = isPassword;
            TextColor = IOC.Services.Branding.BrandingColors.EditTextColor.ToColor();
            BackgroundColor = IOC.Services.Branding.BrandingColors.EditBackgroundColor.ToColor();
        }

        /// <summary>
        /// Returns a boxed (ID, empty string) tuple; the entered text is not part of the result.
        /// </summary>
        public object GetValue()
        {
            return (this.ID, string.Empty);
        }
        /// <summary>
        /// Counts as filled when Text passes IsNotEmpty.
        /// </summary>
        public bool HasValue()
        {
            return Text.IsNotEmpty();
        }

        /// <summary>
        /// Returns the same instance so the call can be chained where the control is built.
        /// </summary>
        public EditCreditCardEntry InitilizeControl()
        {
            return this;
        }
    }
}
