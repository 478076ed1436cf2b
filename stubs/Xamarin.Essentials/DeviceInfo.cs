// Stand-in for Xamarin.Essentials.DeviceInfo: this device is a virtual Android phone running on
// the host machine, whose name and OS version it reports.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Facts about the device the app runs on.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Virtual: no biometrics, no camera hardware.
        /// </summary>
        public static DeviceType DeviceType => DeviceType.Virtual;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string Model => "Virtual device";

        /// <summary>
        /// The machine's name.
        /// </summary>
        public static string Name => Environment.MachineName;

        /// <summary>
        /// The host operating system's version.
        /// </summary>
        public static string VersionString => Environment.OSVersion.Version.ToString();
    }
}
