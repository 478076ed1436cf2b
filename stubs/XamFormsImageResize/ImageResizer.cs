// Stands in for XamFormsImageResize.ImageResizer: scales an encoded image down to fit within a
// width and height, keeping its proportions, and returns it as JPEG.
using System;
using System.IO;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace XamFormsImageResize
{
    /// <summary>
    /// Resizes photos.
    /// </summary>
    public static class ImageResizer
    {
        const int JpegQuality = 90;

        /// <summary>
        /// The image scaled to fit within width x height. An image that already fits, or bytes
        /// that are not an image, come back unchanged.
        /// </summary>
        public static Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            if (imageData == null)
                throw new ArgumentNullException(nameof(imageData));

            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(imageData, ReadComponents.RedGreenBlue);
            }
            catch (Exception)
            {
                return Task.FromResult(imageData);
            }

            double scale = Math.Min(width / image.Width, height / image.Height);
            if (scale >= 1 || scale <= 0)
                return Task.FromResult(imageData);

            int w = Math.Max(1, (int)Math.Round(image.Width * scale));
            int h = Math.Max(1, (int)Math.Round(image.Height * scale));
            var pixels = new byte[w * h * 3];
            for (int y = 0; y < h; y++)
            {
                int sy = Math.Min(image.Height - 1, (int)(y / scale));
                for (int x = 0; x < w; x++)
                {
                    int sx = Math.Min(image.Width - 1, (int)(x / scale));
                    Buffer.BlockCopy(image.Data, (sy * image.Width + sx) * 3, pixels, (y * w + x) * 3, 3);
                }
            }

            using (var stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(pixels, w, h, WriteComponents.RedGreenBlue, stream, JpegQuality);
                return Task.FromResult(stream.ToArray());
            }
        }
    }
}
