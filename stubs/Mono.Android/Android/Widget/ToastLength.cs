// Stands in for Android.Widget.ToastLength of Mono.Android.
namespace Android.Widget
{
    /// <summary>
    /// How long a toast stays up.
    /// </summary>
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }
}
