// Stands in for Android.Graphics.Bitmap of Mono.Android: an image held as RGBA pixels in memory,
// scaled with CreateScaledBitmap and encoded with Compress.
using System;
using System.IO;
using StbImageWriteSharp;

namespace Android.Graphics
{
    /// <summary>
    /// A decoded image of Width x Height pixels, four bytes (R, G, B, A) each, row by row.
    /// </summary>
    public sealed class Bitmap
    {
        #region [ Properties ]

        public int Width { get; }

        public int Height { get; }

        internal byte[] Pixels { get; }

        #endregion

        #region [ CTOR ]

        internal Bitmap(int width, int height, byte[] rgba)
        {
            Width = width;
            Height = height;
            Pixels = rgba;
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// A new bitmap of the given size drawn from src; filter samples between pixels
        /// (bilinear), otherwise the nearest pixel is taken.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new ArgumentException("width and height must be > 0");
            if (dstWidth == src.Width && dstHeight == src.Height)
                return src;

            var dst = new byte[dstWidth * dstHeight * 4];
            double sx = (double)src.Width / dstWidth;
            double sy = (double)src.Height / dstHeight;
            for (int y = 0; y < dstHeight; y++)
            {
                for (int x = 0; x < dstWidth; x++)
                {
                    int o = (y * dstWidth + x) * 4;
                    if (!filter)
                    {
                        int px = Math.Min(src.Width - 1, (int)(x * sx));
                        int py = Math.Min(src.Height - 1, (int)(y * sy));
                        Buffer.BlockCopy(src.Pixels, (py * src.Width + px) * 4, dst, o, 4);
                        continue;
                    }
                    double fx = Math.Max(0, (x + 0.5) * sx - 0.5);
                    double fy = Math.Max(0, (y + 0.5) * sy - 0.5);
                    int x0 = Math.Min(src.Width - 1, (int)fx), y0 = Math.Min(src.Height - 1, (int)fy);
                    int x1 = Math.Min(src.Width - 1, x0 + 1), y1 = Math.Min(src.Height - 1, y0 + 1);
                    double ax = fx - x0, ay = fy - y0;
                    for (int c = 0; c < 4; c++)
                    {
                        double top = src.At(x0, y0, c) * (1 - ax) + src.At(x1, y0, c) * ax;
                        double bottom = src.At(x0, y1, c) * (1 - ax) + src.At(x1, y1, c) * ax;
                        dst[o + c] = (byte)Math.Round(top * (1 - ay) + bottom * ay);
                    }
                }
            }
            return new Bitmap(dstWidth, dstHeight, dst);
        }

        /// <summary>
        /// Writes the image to stream in the given format; quality (0-100) sets the JPEG quality.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format == null || stream == null)
                throw new ArgumentNullException(format == null ? nameof(format) : nameof(stream));
            if (quality < 0 || quality > 100)
                throw new ArgumentException("quality must be 0..100");

            // JPEG has no alpha: the pixels go out as RGB.
            var rgb = new byte[Width * Height * 3];
            for (int i = 0, j = 0; i < Pixels.Length; i += 4, j += 3)
            {
                rgb[j] = Pixels[i];
                rgb[j + 1] = Pixels[i + 1];
                rgb[j + 2] = Pixels[i + 2];
            }
            new ImageWriter().WriteJpg(rgb, Width, Height, ColorComponents.RedGreenBlue, stream, Math.Max(1, quality));
            return true;
        }

        int At(int x, int y, int c) => Pixels[(y * Width + x) * 4 + c];

        #endregion

        /// <summary>
        /// The encodings Compress can write.
        /// </summary>
        public sealed class CompressFormat
        {
            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");

            readonly string name;

            CompressFormat(string name) => this.name = name;

            public override string ToString() => name;
        }
    }
}
