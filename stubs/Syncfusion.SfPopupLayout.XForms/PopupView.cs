// Stand-in for Syncfusion's PopupView and PopupStyle (Syncfusion.SfPopupLayout.XForms package):
// the header, body and footer of a popup.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    /// <summary>
    /// When the popup opens, its content is a stack of the views built from ContentTemplate and,
    /// with ShowFooter, FooterTemplate.
    /// </summary>
    public class PopupView : ContentView
    {
        public string HeaderTitle { get; set; }
        public DataTemplate ContentTemplate { get; set; }
        public DataTemplate FooterTemplate { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public bool ShowCloseButton { get; set; }
        public bool IsFullScreen { get; set; }
        public AutoSizeMode AutoSizeMode { get; set; }
        public AnimationMode AnimationMode { get; set; }
        public PopupStyle PopupStyle { get; } = new PopupStyle();

        internal void Build()
        {
            // A template may hand back the same view each time; it leaves the old stack first.
            (Content as StackLayout)?.Children.Clear();
            var stack = new StackLayout();
            var body = Create(ContentTemplate);
            if (body != null)
            {
                stack.Children.Add(body);
            }
            var footer = ShowFooter ? Create(FooterTemplate) : null;
            if (footer != null)
            {
                stack.Children.Add(footer);
            }
            Content = stack;
        }

        /// <summary>
        /// A template may give a view or a cell; a cell gives its view.
        /// </summary>
        private static View Create(DataTemplate template)
        {
            var made = template?.CreateContent();
            return made as View ?? (made as ViewCell)?.View;
        }
    }

    public class PopupStyle
    {
        public Color HeaderBackgroundColor { get; set; } = Color.Default;
        public Color HeaderTextColor { get; set; } = Color.Default;
        public Color OverlayColor { get; set; } = Color.Black;
        public double OverlayOpacity { get; set; } = 0.5;
    }

    public enum AutoSizeMode
    {
        None,
        Height,
        Width,
        Both
    }

    public enum AnimationMode
    {
        Zoom,
        Fade,
        SlideOnLeft,
        SlideOnRight,
        SlideOnTop,
        SlideOnBottom,
        None
    }
}
