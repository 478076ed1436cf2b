// Stand-in for Syncfusion's SfButton (Syncfusion.Buttons.XForms package): a Xamarin.Forms button,
// so a click works as on any button, with an optional icon view.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : Button
    {
        /// <summary>
        /// Whether the icon (ImageSource or Image) is shown beside the text.
        /// </summary>
        public bool ShowIcon { get; set; }

        /// <summary>
        /// Icon given as a view.
        /// </summary>
        public new Image Image { get; set; }

        public Alignment ImageAlignment { get; set; } = Alignment.Left;
    }

    public enum Alignment
    {
        Start,
        Top,
        End,
        Bottom,
        Left,
        Right
    }
}
