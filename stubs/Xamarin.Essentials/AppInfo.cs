// Stand-in for Xamarin.Essentials.AppInfo: the installed app's name and version. The name is a
// setting of this device: ZENDADEX_APP_NAME (default "ZendaDex"), or Name set in code, so the
// same build can run as the "White Label" app.
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Facts about the installed app.
    /// </summary>
    public static class AppInfo
    {
        static string name;

        /// <summary>
        /// The app's display name: the value set here, else ZENDADEX_APP_NAME, else "ZendaDex".
        /// Setting null goes back to the environment variable.
        /// </summary>
        public static string Name
        {
            get
            {
                if (name != null)
                    return name;
                var fromEnvironment = Environment.GetEnvironmentVariable("ZENDADEX_APP_NAME");
                return string.IsNullOrWhiteSpace(fromEnvironment) ? "ZendaDex" : fromEnvironment;
            }
            set => name = value;
        }

        static Version Version => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName().Version ?? new Version(1, 0);

        /// <summary>
        /// The version the user sees (major.minor.build of the running program).
        /// </summary>
        public static string VersionString => $"{Version.Major}.{Version.Minor}.{Math.Max(Version.Build, 0)}";

        /// <summary>
        /// The build number (the revision of the running program's version).
        /// </summary>
        public static string BuildString => Math.Max(Version.Revision, 0).ToString();
    }
}
