// Stand-in for Xamarin.Essentials.MediaPicker: this virtual device has no camera, so taking a
// photo fails the way it does on a phone without one.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync() =>
            Task.FromException<FileResult>(new FeatureNotSupportedException("This device has no camera."));
    }
}
