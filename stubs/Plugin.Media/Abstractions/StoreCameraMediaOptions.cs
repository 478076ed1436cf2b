// Stands in for Plugin.Media.Abstractions.StoreCameraMediaOptions of Xam.Plugin.Media.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Settings for taking a photo: the folder and file name it is stored under, its size and
    /// the camera used.
    /// </summary>
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        public CameraDevice DefaultCamera { get; set; } = CameraDevice.Rear;
    }
}
