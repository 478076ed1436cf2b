// Stands in for Plugin.Media.Abstractions.IMedia of Xam.Plugin.Media: what the device's camera
// and gallery offer.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// The camera and photo gallery.
    /// </summary>
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
