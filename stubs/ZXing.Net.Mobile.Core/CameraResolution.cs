// Stands in for ZXing.Mobile.CameraResolution of ZXing.Net.Mobile.
namespace ZXing.Mobile
{
    /// <summary>
    /// A preview size the camera offers, in pixels.
    /// </summary>
    public class CameraResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
