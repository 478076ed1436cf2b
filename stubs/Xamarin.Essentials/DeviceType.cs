// Stand-in for Xamarin.Essentials.DeviceType: whether the app runs on hardware or an emulator.
namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }
}
