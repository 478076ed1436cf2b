/*
 * BoxView with a fixed height request; the static factory just wraps the constructor.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomBoxView : BoxView
    {
        public CustomBoxView(int height)
        {
            HeightRequest = height;

        }

        public static CustomBoxView GetView(int height)
        {
            return new CustomBoxView(height);
        }
    }
}
