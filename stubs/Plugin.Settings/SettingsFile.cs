// Stand-in for the phone's shared-preferences file behind Plugin.Settings: a JSON file in the
// data folder that every read loads and every change writes back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    /// <summary>
    /// Settings in a JSON file: booleans and strings as JSON values, dates as round-trip strings
    /// (their Kind is kept). The file is the store, so a changed ZENDADEX_DATA is honoured at once.
    /// </summary>
    internal sealed class SettingsFile : ISettings
    {
        readonly string fileName;
        readonly object sync = new object();

        public SettingsFile(string fileName) => this.fileName = fileName;

        #region [ Data folder ]

        static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ZENDADEX_DATA");
                return string.IsNullOrWhiteSpace(folder) ? Path.Combine(Path.GetTempPath(), "ZendaDex") : folder;
            }
        }

        string FilePath => Path.Combine(DataFolder, fileName);

        #endregion

        #region [ ISettings ]

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            Read(key) is JValue value && value.Type == JTokenType.Boolean ? (bool)value : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue) =>
            Read(key) is JValue value && value.Type == JTokenType.String ? (string)value : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            Read(key) is JValue value && value.Type == JTokenType.String
            && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date)
                ? date
                : defaultValue;

        public bool AddOrUpdateValue(string key, bool value) => Write(key, new JValue(value));

        public bool AddOrUpdateValue(string key, string value) => Write(key, value == null ? null : new JValue(value));

        public bool AddOrUpdateValue(string key, DateTime value) =>
            Write(key, new JValue(value.ToString("o", CultureInfo.InvariantCulture)));

        #endregion

        #region [ File ]

        JToken Read(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (sync)
                return Load().TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// Stores the value (null removes the key) and writes the file. Returns whether the
        /// stored value changed.
        /// </summary>
        bool Write(string key, JToken value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (sync)
            {
                var values = Load();
                values.TryGetValue(key, out var old);
                if (JToken.DeepEquals(old, value))
                    return false;
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
                return true;
            }
        }

        Dictionary<string, JToken> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, JToken>();
            var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            return JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path), settings)
                ?? new Dictionary<string, JToken>();
        }

        #endregion
    }
}
