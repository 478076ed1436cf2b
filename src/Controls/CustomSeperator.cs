/*
 * A BoxView whose only setting is the requested height passed in, with a static factory.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomSeperator : BoxView
    {
        public CustomSeperator(int height)
        {
            HeightRequest = height;
        }

        public static CustomSeperator GetView(int height)
        {
            return new CustomSeperator(height);
        }
    }
}
