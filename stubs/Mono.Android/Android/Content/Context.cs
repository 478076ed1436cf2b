// Stands in for Android.Content.Context of Mono.Android: the handle to the running app that
// Android calls such as Toast.MakeText take.
namespace Android.Content
{
    /// <summary>
    /// The app's context on this device; it carries no state of its own.
    /// </summary>
    public class Context
    {
    }
}
