/*
 * Declares a permission request and two snapshot calls that take a PhotoSize. Each call can also
 * report through an optional callback, one receiving a string and bytes, the other an ImageSource,
 * bytes, a string and a long.
 */
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public interface ICameraService
    {
        Task RequestPermission();
        Task<string> TakeSnapshot(PhotoSize photoSize, Action<string, byte[]> callback = null);
        Task<ImageSource> TakeSnapshotImageSource(PhotoSize photoSize, Action<ImageSource, byte[], string, long> callback = null);
    }
}
