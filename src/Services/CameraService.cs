using System;
using System.IO;
using System.Threading.Tasks;
using ZendaDex.Core.Extensions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Takes or picks photos through Plugin.Media and returns the file path, a data URI or an
    /// ImageSource.
    /// </summary>
    public class CameraService : BaseService, ICameraService
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraService"/> class.
        /// </summary>
        /// <param name="services">Services.</param>
        public CameraService(IAppServices services)
            : base(services)
        {
        }

        #region Public Methods

        /// <summary>
        /// Requests the permission.
        /// </summary>
        /// <returns>The permission.</returns>
        [Obsolete]
        public async Task RequestPermission()
        {
            // The result is ignored, so a denied permission does not stop the capture attempt.
            var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] {
                    Plugin.Permissions.Abstractions.Permission.Storage
            });
        }

        /// <summary>
        /// Takes the photo / camera snap.
        /// </summary>
        /// <returns>The photo.</returns>
        /// <param name="photoSize">Photo size.</param>
        [Obsolete]
        public async Task<string> TakePhoto(PhotoSize photoSize)
        {
            // A new GUID name on each call keeps new photos from overwriting earlier files in the
            // "AIMSI" folder.
            var filename = System.Guid.NewGuid().ToString() + ".jpg";
            try
            {
                await RequestPermission();
                await CrossMedia.Current.Initialize();
                MediaFile file = null;
                // Debug builds pick an existing photo instead of using the camera.
                if (this.Services.Status.IsDebug)
                {
                    // IOS Don't Allow To Take Photos From The Users Camera Is It Will Crash When Uploading Builds To testflight
                    // Nothing We Can Do About This
                    // Even Old XamarinForms Version Have This Bug As Well
                    // We Just Have to Pick A Photo
                    if (CrossMedia.Current.IsPickPhotoSupported)
                    {
                        MediaFile mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                        {
                            PhotoSize = photoSize
                        });
                        file = mediaFile;
                    }
                }
                else
                {
                    if (CrossMedia.Current.IsTakePhotoSupported &&
                        CrossMedia.Current.IsCameraAvailable)
                    {
                        MediaFile photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            Directory = "AIMSI",
                            Name = filename,
                            PhotoSize = photoSize,
                            DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                        });
                        file = photo;
                    }
                }
                // A cancelled or unsupported capture leaves file null, and the method returns
                // null.
                if (file != null)
                {
                    return file.Path;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into a null result, so callers only need to check
                // for null.
                IOC.Services.Crash.Push(ex);
                return null;
            }

            return null;
        }
        
        /// <summary>
        /// Takes the snapshot.
        /// </summary>
        /// <returns>The snapshot.</returns>
        /// <param name="photoSize">Photo size.</param>
        [Obsolete]
        public async Task<ImageSource> TakeSnapshotImageSource(PhotoSize photoSize, Action<ImageSource, byte[], string, long> callback = null)
        {
            var size = 0L;
            ImageSource data = null;
            var path = await TakePhoto(photoSize);
            byte[] imageData = null;
            // A null or empty path skips the file read; the callback then gets nulls and size 0.
            if (!string.IsNullOrEmpty(path))
            {
                imageData = File.ReadAllBytes(path);
                // The stream factory wraps the same byte array, so each image load gets a fresh
                // stream.
                data = ImageSource.FromStream(() => new MemoryStream(imageData));
                size = imageData.Length;
            }
            callback?.Invoke(data, imageData, path, size);
            return data;
        }

        /// <summary>
        /// Takes the snapshot.
        /// </summary>
        /// <returns>The snapshot.</returns>
        /// <param name="photoSize">Photo size.</param>
        [Obsolete]
        public async Task<string> TakeSnapshot(PhotoSize photoSize, Action<string, byte[]> callback = null)
        {
            // Placeholder data URI returned when no photo is taken, so callers always get a usable
            // image string.
            var data = "data:image/png;base64, iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAYAAACNbyblAAAAHElEQVQI12P4//8/w38GIAXDIBKE0DHxgljNBAAO9TXL0Y4OHwAAAABJRU5ErkJggg==";
            var path = await TakePhoto(photoSize);
            byte[] imageData = null;

            if (!string.IsNullOrEmpty(path))
            {
                imageData = File.ReadAllBytes(path);
                // The photo is a JPEG, so its URI uses image/jpg, unlike the placeholder's
                // image/png.
                data = $"data:image/jpg;base64, {Convert.ToBase64String(imageData)}";
            }
            callback?.Invoke(data, imageData);
            return data;
        }

        #endregion

    }
}
