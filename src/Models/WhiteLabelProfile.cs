/*
 * Holds a store's branding profile and turns its logo into an image source on demand. Depending on
 * StoreLogoType, the logo arrives either as base64 text or as a URL; StoreImage is left out of
 * JSON.
 */
using System;
using System.Net;
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Models
{
    public class WhiteLabelProfile
    {
        public string Email { get; set; }
        public string StoreLogo { get; set; }
        public string StoreLogoType { get; set; }

        public string StoreName { get; set; }
        public string StoreCode { get; set; }
        public string ApiKey { get; set; }

        /// <summary>
        /// One static WebClient is shared by every profile for logo downloads.
        /// </summary>
        private static WebClient Client = new WebClient();
        private ImageSource _storeImage;

        [Newtonsoft.Json.JsonIgnore]
        public ImageSource StoreImage
        {
            get
            {
                // The image is rebuilt on every read. For STREAM, the base64 is decoded only when
                // the stream is requested, so bad base64 throws FormatException then rather than
                // here. For URL, the logo is downloaded synchronously on each read, and any error
                // falls back to icon.png. Any other type, or a missing logo, returns the image
                // built last, which is null at first.
                if (!StoreLogo.IsEmpty() && !StoreLogoType.IsEmpty())
                {
                    if (StoreLogoType == "STREAM")
                    {
                        _storeImage = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(this.StoreLogo)));
                    }
                    else if (StoreLogoType == "URL")
                    {
                        try
                        {
                            var byteArray = Client.DownloadData(this.StoreLogo);
                            _storeImage = ImageSource.FromStream(() => new System.IO.MemoryStream(byteArray));
                        }
                        catch (Exception)
                        {
                            _storeImage = ImageSource.FromFile("icon.png");
                        }
                    }
                    
                    return _storeImage;
                }
                else
                {
                    return _storeImage;
                }
            }
        }

    }
}
