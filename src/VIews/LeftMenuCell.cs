using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// A side-menu row built for one entry and its position in the menu.
    /// </summary>
    public class LeftMenuCell : ViewCell
    {
        public LeftMenuCell(SlideMenuItem menuItem, int index)
        {
            View = new Label { Text = menuItem.Title };
        }
    }
}
