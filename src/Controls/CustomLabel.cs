/*
 * Plain Label subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomLabel : Label
    {
        public CustomLabel() : base() { }
    }
}
