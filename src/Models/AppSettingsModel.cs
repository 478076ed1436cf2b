/*
 * Holds app settings loaded from the AppSettings.json resource through JsonHelper and cached in a
 * static field, so Instance returns one shared object.
 */
using System;
using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.Models
{

    public class AppSetting
    {
        public string AppTitle { get; set; }
        public string Environment { get; set; }
        public string Branding { get; set; }
    }

    public class AppSettingsModel
    {
        public AppSetting AppSettings;

        private static AppSettingsModel _AppSettingsModel = null;

        public static AppSettingsModel Instance()
        {
            // A null result from the load leaves the cache null, so the next call loads again.
            if (_AppSettingsModel == null)
            {
                _AppSettingsModel = JsonHelper.LoadResourcesFromAssembly<AppSettingsModel>("AppSettings.json");
            }
            Console.WriteLine(_AppSettingsModel);
            return _AppSettingsModel;
        }
    }
}
