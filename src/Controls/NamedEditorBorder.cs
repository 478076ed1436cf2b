/*
 * Rounded light-gray frame wrapping a NamedEditor, exposing the inner editor's text as its Value
 * and binding that text to a path through SetBinding.
 */
using ZendaDex.Core.Controls;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class NamedEditorBorder : Frame, INamedControl
    {
        public NamedEditor namedEditor { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Value
        {
            get { return namedEditor.Text; }
            set { namedEditor.Text = value; }
        }

        public bool ValueExsists => !string.IsNullOrEmpty(Value);

        public NamedEditorBorder(string name, int height = 50)
        {
            namedEditor = new NamedEditor(name);
            Padding = new Thickness(0, 0, 0, 0);
            // Zero or negative heights fall back to 50 for both the requested and the minimum
            // height, so 0 gives 50 and 120 stays 120.
            HeightRequest = height <= 0 ? 50 : height;
            MinimumHeightRequest = height <= 0 ? 50 : height;
            BorderColor = Color.LightGray;
            CornerRadius = 5;
            HasShadow = false;
            Content = namedEditor;
        }

        public void SetBinding(string model)
        {
            namedEditor.SetBinding(Editor.TextProperty, model);
        }
    }
}
