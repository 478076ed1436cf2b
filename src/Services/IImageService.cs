/*
 * Gets images as an ImageSource or as bytes from raw bytes, a URL, or a URL plus a base64 string,
 * each keyed by an id. DownloadImage has the same two URL overloads. Settable context sits beside
 * them: InvType, AllowDelete, InventoryItem and a nullable InventoryPk.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public interface IImageService
    {
        string InvType { get; set; }
        bool AllowDelete { get; set; }
        string InventoryItem { get; set; }

        long? InventoryPk { get; set; }

        Task<ImageSource> GetImageSource(string id, byte[] imageRaw);
        Task<ImageSource> GetImageSource(string id, string url, string base64);
        Task<ImageSource> GetImageSource(string id, string url);
        Task<byte[]> GetImageBytes(string id, string url, string base64);
        Task<byte[]> GetImageBytes(string id, string url);
        Task<byte[]> DownloadImage(string id, string url, string base64);
        Task<byte[]> DownloadImage(string id, string url);
    }
}
