/*
 * Plays a sound from the app's Android assets and returns a task that completes when playback
 * finishes.
 */
using Android.App;
using Android.Media;
using ZendaDex.Core.Interfaces;
using System.Threading.Tasks;

using Xamarin.Essentials;

namespace ZendaDex.Droid.Services
{
    public class AndroidSoundService : ISoundService
    {
        public Task PlaySoundAsync(string filename)
        {
            var player = new MediaPlayer();

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            var context = Application.Context;
            var assets = context.Assets;
            var descriptor = assets.OpenFd(filename);

            // The handlers are attached before Prepare, so Start runs once the player is ready,
            // and Completion both releases the player and finishes the task; if playback never
            // completes, the task never finishes.
            player.Prepared += (s, e) => { player.Start(); };
            player.Completion += (sender, e) => { player.Release(); tcs.SetResult(true); };
            player.SetDataSource(descriptor.FileDescriptor, descriptor.StartOffset, descriptor.Length);
            // Android lets the caller close the descriptor once SetDataSource has returned.
            descriptor.Close();
            player.Prepare();

            return tcs.Task;
        }
    }
}
