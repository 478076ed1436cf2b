// Stand-in for Syncfusion's SfNumericTextBox (Syncfusion.SfNumericTextBox.XForms package): a box
// that holds a number, shown with FormatString.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfNumericTextBox.XForms
{
    /// <summary>
    /// Value is two-way by default and held as a double. A string set as Value is read as a number
    /// (current culture, then invariant); an empty string clears it and other text is ignored.
    /// </summary>
    public class SfNumericTextBox : View
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericTextBox), null, BindingMode.TwoWay,
                coerceValue: (b, v) => Parse(v, ((SfNumericTextBox)b).Value),
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b).ValueChanged?.Invoke(b, new ValueEventArgs(n)));

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfNumericTextBox), Color.Black);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfNumericTextBox), 14d);

        /// <summary>
        /// Setting it raises ValueChanged when the number changes.
        /// </summary>
        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// .NET numeric format, e.g. "c" for currency.
        /// </summary>
        public string FormatString { get; set; }

        public event EventHandler<ValueEventArgs> ValueChanged;

        /// <summary>
        /// Text that is not a number leaves the value as it was.
        /// </summary>
        private static object Parse(object value, object current)
        {
            if (value == null || value is double)
            {
                return value;
            }
            if (!(value is string text))
            {
                // Any other number is held as a double, so a value that comes back through a
                // two-way binding as a decimal is the same value.
                return value is IConvertible convertible && convertible.GetTypeCode() >= TypeCode.SByte && convertible.GetTypeCode() <= TypeCode.Decimal
                    ? convertible.ToDouble(CultureInfo.InvariantCulture)
                    : value;
            }
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var number)
                || double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return current;
        }
    }

    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
