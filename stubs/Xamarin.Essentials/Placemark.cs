// Stand-in for Xamarin.Essentials.Placemark: a street address to show on a map.
namespace Xamarin.Essentials
{
    public class Placemark
    {
        public string Thoroughfare { get; set; }

        public string Locality { get; set; }

        public string AdminArea { get; set; }

        public string PostalCode { get; set; }
    }
}
