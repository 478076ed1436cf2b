// Stands in for Plugin.Media.Abstractions.PickMediaOptions of Xam.Plugin.Media.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Settings for picking a photo from the gallery.
    /// </summary>
    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }
}
