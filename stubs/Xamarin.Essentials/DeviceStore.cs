// Stand-in for the phone's app-private storage behind Xamarin.Essentials' Preferences and
// SecureStorage: string values kept in a JSON file in the data folder, read and written on each call.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A key/value file in the folder named by ZENDADEX_DATA (default: ZendaDex under the system
    /// temp folder). The file is the store, so a changed ZENDADEX_DATA is honoured at once.
    /// </summary>
    internal sealed class DeviceStore
    {
        readonly string fileName;
        readonly object sync = new object();

        public DeviceStore(string fileName) => this.fileName = fileName;

        public static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ZENDADEX_DATA");
                return string.IsNullOrWhiteSpace(folder) ? Path.Combine(Path.GetTempPath(), "ZendaDex") : folder;
            }
        }

        string FilePath => Path.Combine(DataFolder, fileName);

        public string Get(string key)
        {
            lock (sync)
                return Load().TryGetValue(key, out var value) ? value : null;
        }

        public void Set(string key, string value)
        {
            lock (sync)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                ?? new Dictionary<string, string>();
        }
    }
}
