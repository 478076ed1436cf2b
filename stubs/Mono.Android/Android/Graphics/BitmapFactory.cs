// Stands in for Android.Graphics.BitmapFactory of Mono.Android: decodes encoded image bytes
// (PNG, JPEG, BMP, GIF ...) into a Bitmap.
using System;
using StbImageSharp;

namespace Android.Graphics
{
    /// <summary>
    /// Makes bitmaps from encoded images.
    /// </summary>
    public static class BitmapFactory
    {
        /// <summary>
        /// Decodes length bytes of data from offset; null when they are not an image.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (offset < 0 || length < 0 || offset + length > data.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            try
            {
                var bytes = new byte[length];
                Buffer.BlockCopy(data, offset, bytes, 0, length);
                var image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                return new Bitmap(image.Width, image.Height, image.Data);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Decoding settings and the size a decode found.
        /// </summary>
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }
}
