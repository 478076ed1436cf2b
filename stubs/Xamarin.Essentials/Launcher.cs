// Stand-in for Xamarin.Essentials.Launcher: prints the URI the phone would hand to another app.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>
        /// A string that is not an absolute URI throws, as on the phone.
        /// </summary>
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            Console.WriteLine("[launcher] " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }
}
