// Stand-in for Plugin.Settings.Abstractions.ISettings: the app's typed key/value settings.
using System;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Typed settings by key. A key that was never set reads as the given default.
    /// </summary>
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, string value);

        bool AddOrUpdateValue(string key, DateTime value);
    }
}
