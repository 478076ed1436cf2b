/*
 * Five image quality levels, from Lowest (0) to Orignal (4).
 */
using Xamarin.Forms;

namespace ZendaDex.Core
{
    public enum ImageQuailityEnum
    {
        Lowest,
        Low,
        Medium,
        High,
        Orignal
    }
}
