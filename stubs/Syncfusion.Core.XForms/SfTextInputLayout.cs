// Stand-in for Syncfusion's SfTextInputLayout (Syncfusion.Core.XForms package): wraps one input
// view with a hint and a helper text.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    /// <summary>
    /// The input view is the layout's content, so it sits in the visual tree under the hint.
    /// </summary>
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), "");

        public static readonly BindableProperty HelperTextProperty =
            BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), "");

        /// <summary>
        /// Caption shown over the input.
        /// </summary>
        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public string HelperText
        {
            get => (string)GetValue(HelperTextProperty);
            set => SetValue(HelperTextProperty, value);
        }

        public View InputView
        {
            get => Content;
            set => Content = value;
        }

        public Color FocusedColor { get; set; } = Color.Default;
        public Color UnfocusedColor { get; set; } = Color.Default;
        public Color ErrorColor { get; set; } = Color.Red;
    }
}
