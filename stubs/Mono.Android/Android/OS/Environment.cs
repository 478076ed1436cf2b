// Stands in for Android.OS.Environment of Mono.Android: where the device's shared ("external")
// storage lives. On this device it is a folder under the user's local application data.
using System.IO;
using SysEnvironment = System.Environment;

namespace Android.OS
{
    /// <summary>
    /// The device's storage locations.
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Shared storage here is a folder on the one disk, as on phones that emulate it.
        /// </summary>
        public static bool IsExternalStorageEmulated => true;

        /// <summary>
        /// The root of shared storage; made on first use.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var root = SysEnvironment.GetFolderPath(SysEnvironment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(root))
                    root = Path.GetTempPath();
                var path = Path.Combine(root, "android-external-storage");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }
}
