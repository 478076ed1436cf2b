// Stands in for the device side of Xam.Plugin.Media: this device's camera sees nothing, so every
// photo it takes or the gallery gives is a blank white image, stored as PNG on disk.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using StbImageWriteSharp;

namespace Plugin.Media
{
    /// <summary>
    /// A camera of 320 x 240 pixels facing nothing, and a gallery of its photos.
    /// </summary>
    class DeviceMedia : IMedia
    {
        #region [ Properties ]

        const int SensorWidth = 320;
        const int SensorHeight = 240;

        bool initialized;

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        #endregion

        #region [ Methods ]

        public Task<bool> Initialize()
        {
            initialized = true;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Takes a blank photo and stores it as options.Directory/options.Name under the
        /// device's pictures folder.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!initialized)
                throw new InvalidOperationException("Only call TakePhotoAsync after Initialize has completed.");
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            var folder = Path.Combine(PicturesFolder(), options.Directory ?? "");
            var name = string.IsNullOrEmpty(options.Name)
                ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg"
                : Path.GetFileName(options.Name);
            return Task.FromResult(Store(folder, name, options.PhotoSize));
        }

        /// <summary>
        /// Picks a photo from the gallery: a blank one, copied to the app's cache folder.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            if (!initialized)
                throw new InvalidOperationException("Only call PickPhotoAsync after Initialize has completed.");

            var folder = Path.Combine(Path.GetTempPath(), "Plugin.Media", "Pick");
            var name = "IMG_" + Guid.NewGuid().ToString("N") + ".jpg";
            return Task.FromResult(Store(folder, name, (options ?? new PickMediaOptions()).PhotoSize));
        }

        static MediaFile Store(string folder, string name, PhotoSize size)
        {
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            using (var file = File.Create(path))
                WriteBlankPng(file, size);
            return new MediaFile(path);
        }

        /// <summary>
        /// A white image at the sensor's size scaled by the photo size, encoded as PNG.
        /// </summary>
        static void WriteBlankPng(Stream stream, PhotoSize size)
        {
            double scale = size == PhotoSize.Small ? 0.25 : size == PhotoSize.Medium ? 0.5 : size == PhotoSize.Large ? 0.75 : 1.0;
            int width = (int)(SensorWidth * scale);
            int height = (int)(SensorHeight * scale);
            var pixels = new byte[width * height * 3];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = 255;
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
        }

        static string PicturesFolder()
        {
            var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(root))
                root = Path.GetTempPath();
            return Path.Combine(root, "Pictures");
        }

        #endregion
    }
}
