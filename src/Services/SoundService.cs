using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Plays the app's short sounds (e.g. "beep.wav" after a scan) through the phone's
    /// ISoundService, which the platform project registers with the DependencyService. Where none
    /// is registered, it writes the sound's name to the console instead.
    /// </summary>
    public class SoundService : ISoundService
    {
        public Task PlaySoundAsync(string filename)
        {
            ISoundService platform = null;
            try
            {
                platform = DependencyService.Get<ISoundService>();
            }
            catch (InvalidOperationException)
            {
                // Xamarin.Forms is not started, so there is no platform service.
            }

            if (platform == null || platform is SoundService)
            {
                Console.WriteLine($"Sound: {filename}");
                return Task.CompletedTask;
            }

            return platform.PlaySoundAsync(filename);
        }
    }
}
