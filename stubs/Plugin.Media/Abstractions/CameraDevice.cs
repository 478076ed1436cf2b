// Stands in for Plugin.Media.Abstractions.CameraDevice of Xam.Plugin.Media.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Which camera takes the photo.
    /// </summary>
    public enum CameraDevice
    {
        Rear,
        Front
    }
}
