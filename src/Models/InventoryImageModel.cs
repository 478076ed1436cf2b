using System;
using System.IO;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Models
{
    /// <summary>
    /// One image of an item in the image carousels: what it shows, its data for saving, and its
    /// key on the server (null until it is saved).
    /// </summary>
    public class InventoryImageModel
    {
        public ImageSource Source { get; set; }
        public string ImageStream { get; set; }
        public long? UriPk { get; set; }

        /// <summary>
        /// An image from the server, given as base 64 data or as a link.
        /// </summary>
        public static InventoryImageModel Create(ImageInfo image)
        {
            return new InventoryImageModel
            {
                Source = !string.IsNullOrEmpty(image.ImageStream) ? FromBytes(Convert.FromBase64String(image.ImageStream))
                    : !string.IsNullOrEmpty(image.Url) ? ImageSource.FromUri(new Uri(image.Url)) : null,
                ImageStream = image.ImageStream,
                UriPk = image.UriPk
            };
        }

        /// <summary>
        /// A new image, not yet saved.
        /// </summary>
        public static InventoryImageModel Create(byte[] data)
        {
            return new InventoryImageModel
            {
                Source = FromBytes(data),
                ImageStream = Convert.ToBase64String(data)
            };
        }

        static ImageSource FromBytes(byte[] data)
        {
            return ImageSource.FromStream(() => new MemoryStream(data));
        }
    }
}
