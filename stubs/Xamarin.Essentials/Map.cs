// Stand-in for Xamarin.Essentials.Map: prints the address the maps app would open.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Map
    {
        /// <summary>
        /// Only prints the joined address, where Xamarin.Essentials opens the maps app.
        /// </summary>
        public static Task OpenAsync(Placemark placemark)
        {
            if (placemark == null)
                throw new ArgumentNullException(nameof(placemark));
            var parts = new[] { placemark.Thoroughfare, placemark.Locality, placemark.AdminArea, placemark.PostalCode }
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(p => p.Trim());
            Console.WriteLine("[map] " + string.Join(", ", parts));
            return Task.CompletedTask;
        }
    }
}
