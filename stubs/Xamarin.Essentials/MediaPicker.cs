// Stand-in for Xamarin.Essentials.MediaPicker: this virtual device's camera sees nothing, so a
// photo it takes is a blank white 320 x 240 image, stored as PNG in the temp folder.
using System;
using System.IO;
using System.Threading.Tasks;
using StbImageWriteSharp;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Xamarin.Essentials", "Camera");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "IMG_" + Guid.NewGuid().ToString("N") + ".png");
            var pixels = new byte[320 * 240 * 3];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = 255;
            using (var file = File.Create(path))
                new ImageWriter().WritePng(pixels, 320, 240, ColorComponents.RedGreenBlue, file);
            return Task.FromResult(new FileResult(path));
        }
    }
}
