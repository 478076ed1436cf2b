using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// A side-menu row: the entry's icon and title.
    /// </summary>
    public class CustomMenuCell : ImageCell
    {
    }
}
