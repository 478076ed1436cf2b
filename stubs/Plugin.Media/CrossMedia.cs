// Stands in for Plugin.Media.CrossMedia of Xam.Plugin.Media: the device's one camera and gallery.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    /// <summary>
    /// Entry point to the camera and gallery.
    /// </summary>
    public static class CrossMedia
    {
        static readonly IMedia current = new DeviceMedia();

        public static IMedia Current => current;
    }
}
