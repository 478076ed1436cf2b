// Stand-in for Xamarin.Essentials.Browser: prints the page the in-app browser would open.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        /// <summary>
        /// A string that is not an absolute URI throws, as on the phone.
        /// </summary>
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            Console.WriteLine("[browser] " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }
}
