/*
 * Prepares photos for display and upload: raw JPEG bytes are decoded into Android bitmaps, scaled
 * to a configured fraction of their width, recompressed at a configured JPEG quality, and returned
 * as bytes, base64 or an ImageSource. The fractions come from two comma-separated environment
 * settings, which the constructor parses into lists indexed by ImageQuailityEnum;
 * GetImageQuaility, GetImageQuailityValue and GetImageWidthValue share these lists. Other members
 * fetch image bytes by id, first from a file cache named after a hash of the id, then from a URL
 * or a base64 string. Base64 copies can also be kept in Preferences.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public class ImageService : BaseService, IImageService
    {
        /// <summary>
        /// Created by the options property on first read and reused for the life of the service,
        /// set for full decoding with no downsampling.
        /// </summary>
        private Android.Graphics.BitmapFactory.Options _options;
        /// <summary>
        /// Indexed by the power of 1024 that SizeSuffix computes: 0 is bytes, 1 is KB, 2 is MB, and
        /// so on.
        /// </summary>
        private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        /// <summary>
        /// Five fractions of the original width, one per quality level. The list stays empty if the
        /// setting does not split into exactly five parts.
        /// </summary>
        private List<double> PhotoWidths;
        /// <summary>
        /// Five quality fractions, one per level. The compression code doubles each one onto a
        /// 0–100 scale.
        /// </summary>
        private List<double> PhotoQuailitys;

        /// <summary>
        /// Used only by the static DownloadImage; the instance DownloadImage creates its own client
        /// on each call.
        /// </summary>
        private static readonly System.Net.Http.HttpClient _client = new System.Net.Http.HttpClient();

        public Dictionary<ImageQuailityEnum, long> ImageSizes { get; set; }
        public bool AllowDelete { get; set; }
        public string InvType { get; set; }
        public string InventoryItem { get; set; }
        public long? InventoryPk { get; set; }

        private Android.Graphics.BitmapFactory.Options options
        {
            get
            {
                if (_options == null)
                {
                    _options = new Android.Graphics.BitmapFactory.Options();
                    _options.InJustDecodeBounds = false;
                    _options.InSampleSize = 1;
                }

                return _options;
            }
        }

        public ImageService(IAppServices services) : base(services)
        {
            PhotoWidths = new List<double>();
            PhotoQuailitys = new List<double>();
            ImageSizes = new Dictionary<ImageQuailityEnum, long>();
            AllowDelete = false;

            // Removes everything except digits, dots and commas before splitting. For example,
            // "0.5, 0.4 ;0.3,0.2,0.1" becomes "0.5,0.40.3,0.2,0.1", which splits into four parts
            // and is ignored.
            var number_regex = new Regex("[^0-9.,]");

            var photService = (Services.Environment.Environment.PhotoQuaility ?? "").Trim();
            photService = number_regex.Replace(photService, "").Trim();
            var PhotoQuailityList = photService.Split(',');
            if (PhotoQuailityList.Length == 5)
            {
                foreach(var PhotoQuailityItem in PhotoQuailityList)
                {
                    // Invariant culture makes the dot the decimal separator whatever the device
                    // locale is.
                    PhotoQuailitys.Add(Convert.ToDouble(PhotoQuailityItem, System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            photService = (Services.Environment.Environment.PhotoWidths ?? "").Trim();
            photService = number_regex.Replace(photService, "").Trim();
            var PhotoWidthList = photService.Split(',');
            // With any count other than five, this list stays empty and every later width lookup
            // by index throws.
            if(PhotoWidthList.Length == 5)
            {
                foreach (var PhotoWidthItem in PhotoWidthList)
                {
                    PhotoWidths.Add(Convert.ToDouble(PhotoWidthItem, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Decodes, scales and recompresses through GetImageData, then base64-encodes the resulting
        /// JPEG bytes.
        /// </summary>
        public string GetBase64Image(byte[] RawImageData, int quailityIndex)
        {
            byte[] width_data = GetImageData(RawImageData, quailityIndex);
            return Convert.ToBase64String(width_data);
        }

        public ImageSource GetImageSource(byte[] RawImageData, int quailityIndex)
        {
            ImageSource PhotoResult = null;
            // The factory reruns the full decode, scale and compress each time the stream is
            // requested, and gives a null stream when GetImageData returns no bytes.
            PhotoResult = ImageSource.FromStream(() =>
            {
                MemoryStream stream = null;
                byte[] width_data = GetImageData(RawImageData, quailityIndex);
                if (width_data != null && width_data.Length != 0)
                {
                    stream = new MemoryStream(width_data);
                }
                return stream;
            });
            return PhotoResult;
        }

        //image_quality is 1-100
        public long GetImageSize(Bitmap image, ImageQuailityEnum imageQuailityEnum)
        {
            // Quality is the configured fraction times 200, truncated and then capped: 0.35 gives
            // 70, 0.333 gives 66, and 0.6 gives 120, which is capped to 100.
            double image_quality = (int)(GetImageQuailityValue(imageQuailityEnum) * 200.0);
            if (image_quality > 100.0) image_quality = 100.0;

            double widthValue = GetImageWidthValue(imageQuailityEnum);

            // Target width is the configured fraction of the current width, so 0.5 on a 4000 px
            // photo gives 2000 px. Only the length of the compressed bytes is kept.
            Bitmap resizeImage = ResizeImage(image, widthValue * (image.Width));
            byte[] imageContent = GetBytesFromBitmap(resizeImage, (int)image_quality);
            long result = imageContent.Length;
            imageContent = null;
            return result;
        }

        public Bitmap ResizeImage(Bitmap imageFull, double maxWidth)
        {
            // A target wider than the bitmap returns the same instance unscaled, so fractions
            // above 1 never enlarge the image.
            if (maxWidth > imageFull.Width)
            {
                return imageFull;
            }
            // Height keeps the aspect ratio and truncates: 4000×3000 scaled to 2000 wide gives
            // 1500, and 1000×750 scaled to 333 wide gives 249.75, stored as 249.
            int maxHeight = (int)(((double)(maxWidth * imageFull.Height) / imageFull.Width));
            return Bitmap.CreateScaledBitmap(imageFull, (int)maxWidth, maxHeight, false);
        }

        public byte[] GetImageData(byte[] RawImageData, int quailityIndex)
        {
            byte[] data = null;
            // Indices above 4 fall back to Medium. The resulting level then selects both the
            // quality entry and the width entry.
            ImageQuailityEnum imageQuailityEnum = GetImageQuaility((int)quailityIndex);
            double image_quality = (int)(GetImageQuailityValue(imageQuailityEnum) * 200.0);
            if (image_quality > 100.0) image_quality = 100.0;
            double widthValue = GetImageWidthValue(imageQuailityEnum);
            var bmp = GetBitmapFromBytes(RawImageData);

            // The Orignal level skips scaling and only recompresses at its quality.
            if (imageQuailityEnum == ImageQuailityEnum.Orignal)
            {
                data = GetBytesFromBitmap(bmp, (int)image_quality);
            }
            else
            {
                Bitmap imageResized = ResizeImage(bmp, widthValue * (bmp.Width));
                data = GetBytesFromBitmap(imageResized, (int)image_quality);
                imageResized = null;
            }
            bmp = null;
            // Forces a collection after the bitmap references are dropped, so the decoded pixels'
            // memory can be reclaimed before the next image.
            GC.Collect();
            return data;
        }

        private Bitmap BitmapToJpegCodec(Bitmap bitmap, int quality)
        {
            Bitmap bitmap_result = null;
            var stream = new MemoryStream();
            // Round-trips through JPEG, so the returned bitmap carries the loss from compressing
            // at the given quality.
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
            bitmap_result = GetBitmapFromBytes(stream.ToArray());
            stream.Dispose();
            return bitmap_result;
        }

        public byte[] GetBytesFromBitmap(Bitmap bitmap, int quality)
        {
            byte[] byteArray = null;
            var stream = new MemoryStream();
            // Output is always JPEG, with the quality on the 0–100 scale that Bitmap.Compress
            // takes.
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
            byteArray = stream.ToArray();
            stream.Dispose();
            return byteArray;
        }

        public Bitmap GetBitmapFromBytes(byte[] image)
        {
            // Decodes with default options; DecodeByteArray returns null for data it cannot
            // decode.
            return BitmapFactory.DecodeByteArray(image, 0, image.Length);
        }


        /// <summary>
        /// Reads the source size from OutHeight and OutWidth of the options passed in and returns a
        /// power of two, or 1 when the image already fits.
        /// </summary>
        public int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {
                // Calculate ratios of height and width to requested height and width
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) >= reqHeight
                        && (halfWidth / inSampleSize) >= reqWidth)
                {
                    // Example: for a 4000×3000 image asked to fit 1000×750, the halves are
                    // 2000×1500. The size doubles to 2 and then to 4, since 1000≥1000 and 750≥750.
                    // It stops there, giving 4 and a 1000×750 decode.
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }


        //use for the static framework
        public static Task<byte[]> DownloadImage(string imageUrl)
        {
            // Request failures, including a non-success status, surface as exceptions through the
            // returned task.
            return _client.GetByteArrayAsync(imageUrl);
        }

        public async Task<ImageSource> GetImageSource(string id, string url, string base64)
        {
            // Both url and base64 must be non-empty; otherwise the method returns null without
            // touching the cache.
            if(url.IsNotEmpty() && base64.IsNotEmpty())
            {
                byte[] imageBytes = null;
                byte[] imageData = await GetImageBytes(id, url, base64);

                if (imageData != null)
                {
                    imageBytes = imageData;
                }

                // Null bytes still produce an ImageSource, whose stream factory then returns null.
                ImageSource source = await GetImageSource(id, imageBytes);
                return source;
            }

            return null;
        }

        public async Task<ImageSource> GetImageSource(string id, string url)
        {
            byte[] imageBytes = null;
            byte[] imageData = await GetImageBytes(id, url);

            if (imageData != null)
            {
                imageBytes = imageData;
            }

            ImageSource source = await GetImageSource(id, imageBytes);
            return source;
        }

        public async Task<ImageSource> GetImageSource(string id, byte[] imageRaw)
        {
            // Awaits a no-op task only so the method stays async; the source itself is built
            // synchronously.
            await Task.Run(() => { });

            ImageSource photoResult = ImageSource.FromStream(() =>
            {
                // Wraps the same array in a new MemoryStream each time the stream is requested.
                return imageRaw != null ? new MemoryStream(imageRaw) : null;
            });



            return photoResult;
        }

        public async Task<byte[]> GetImageBytes(string id, string url)
        {
            // If no image found in cache, download image from web
            string fileNameHash = id.GetHashString() + ".jpg";

            byte[] imageBytes = null;

            //Load image from file from disk first
            var isExist = await PCLHelper.IsFileExistAsync(fileNameHash);
            if (isExist)
            {
                // A load that yields null falls through to a fresh download.
                imageBytes = await PCLHelper.LoadImage(imageBytes, fileNameHash);
                if (imageBytes != null)
                {
                    return imageBytes;
                }
            }


            imageBytes = await DownloadImage(id, url);
            // The downloaded bytes are passed to SaveImage under the same name before returning,
            // even when the download gave null.
            await PCLHelper.SaveImage(imageBytes, fileNameHash);

            return imageBytes;
        }

        public async Task<byte[]> GetImageBytes(string id, string url, string base64)
        {
            string fileNameHash = id.GetHashString() + ".jpg";

            byte[] imageBytes = null;

            //Load image from file from disk first
            var isExist = await PCLHelper.IsFileExistAsync(fileNameHash);
            if (isExist)
            {
                imageBytes = await PCLHelper.LoadImage(imageBytes, fileNameHash);
                if (imageBytes != null)
                {
                    return imageBytes;
                }
            }

            // The url is not used here; the bytes come only from decoding base64.
            imageBytes = await DownloadImage(id, url, base64);

            await PCLHelper.SaveImage(imageBytes, fileNameHash);

            return imageBytes;
        }

        public async Task<byte[]> DownloadImage(string id, string imageUrl)
        {
            using (var _client = new System.Net.Http.HttpClient())
            {
                // After 30 seconds the request throws, and the catch below handles it.
                _client.Timeout = TimeSpan.FromSeconds(30);

                try
                {
                    using (var httpResponse = await _client.GetAsync(imageUrl))
                    {
                        // Any status other than 200 gives null without being logged.
                        if (httpResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            var imageData = await httpResponse.Content.ReadAsByteArrayAsync();
                            return imageData;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Request errors are reported to the crash service and turned into null.
                    Services.Crash.Push(ex);
                    return null;
                }
            }

            return null;
        }

        public async Task<byte[]> DownloadImage(string id, string url, string base64)
        {
            await Task.Run(() => { });


            // Decodes with the Base64DecodeRaw extension; id and url play no part.
            return base64.Base64DecodeRaw();
        }

        //This is used for the static framework
        public static void SaveToDisk(string imageFileName, byte[] imageAsBase64String)
        {
            // Stores the bytes as a base64 string in Preferences, using the file name as the key.
            Preferences.Set(imageFileName, Convert.ToBase64String(imageAsBase64String));
        }

        public static ImageSource GetFromDisk(string imageFileName)
        {
            // A missing key yields the empty default. Decoding happens inside the factory each
            // time the stream is requested.
            var imageAsBase64String = Preferences.Get(imageFileName, string.Empty);

            return ImageSource.FromStream(() =>
                new MemoryStream(Convert.FromBase64String(imageAsBase64String)));
        }

        #region Utilities

        private static byte[] ReadFully(Stream input)
        {
            // Copies the input in 16 KB chunks until Read returns 0 at the end of the stream.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        private static string SizeSuffix(Int64 value, int decimalPlaces = 1)
        {
            if (decimalPlaces < 0) { throw new ArgumentOutOfRangeException("decimal Places"); }
            if (value < 0) { return "-" + SizeSuffix(-value, 1); }
            if (value == 0) { return string.Format("{0:n" + decimalPlaces + "} bytes", 0); }

            // Picks the power of 1024 below the value: 1,572,864 bytes gives mag 2, an adjusted
            // size of 1.5, and "1.5 MB".
            int mag = (int)Math.Log(value, 1024);
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            // Values that would round to 1000 or more move up a unit: 1,048,000 bytes is about
            // 1023.4 KB, so it becomes about 0.999 MB and prints as "1.0 MB".
            if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:n" + decimalPlaces + "} {1}",
                adjustedSize,
                SizeSuffixes[mag]);
        }

        public ImageQuailityEnum GetImageQuaility(int ImageQuailityIndex)
        {
            if(ImageQuailityIndex > 4)
            {
                return ImageQuailityEnum.Medium;
            }

            // Indices 0–4 are cast directly, and the same number indexes both lists, so a negative
            // index throws at the list lookup.
            return (ImageQuailityEnum)ImageQuailityIndex;
        }

        public double GetImageQuailityValue(ImageQuailityEnum imageQuaility)
        {
            
            // Throws when the list is empty because the quality setting did not have five values.
            return PhotoQuailitys[(int)imageQuaility];
        }

        public double GetImageWidthValue(ImageQuailityEnum imageQuaility)
        {
            
            return PhotoWidths[(int)imageQuaility];
        }


        #endregion Utilites
    }
}
