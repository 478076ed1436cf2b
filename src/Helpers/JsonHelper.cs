/*
 * Reads JSON from embedded assembly resources or from any stream into typed objects with
 * Newtonsoft.Json, and writes objects back to a stream. The resource loaders find a resource by
 * name, open its stream and pass it to DeserializeStream, which uses default serializer settings.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace ZendaDex.Core.Helpers
{
    public static class JsonHelper
    {
        public static T LoadResourcesFromAssembly<T>() where T : class, new()
        {
            // The resource is looked up by the simple type name, e.g. a type named Settings
            // matches a resource such as App.Data.Settings.json.
            return LoadResourcesFromAssembly<T>(typeof(T).Name);
        }

        public static T LoadResourcesFromAssembly<T>(string fileName) where T : class, new()
        {
            var assembly = typeof(T).GetTypeInfo().Assembly;

            var jsonResourceName = fileName;

            var names = assembly.GetManifestResourceNames();

            // The first manifest name that contains the text wins, so Settings would also match
            // UserSettings.json if that name is listed first.
            var exactName = names.ToList().Find(name => name.Contains(jsonResourceName));

            using (Stream stream = assembly.GetManifestResourceStream(exactName))
            {
                return DeserializeStream<T>(stream);
            }
        }

        public static void SerializeStream(object value, Stream s)
        {
            // Disposing the writer also closes the caller's stream, so the stream cannot be used
            // after this returns.
            using (StreamWriter sw = new StreamWriter(s))
            using (JsonTextWriter jw = new JsonTextWriter(sw))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(jw, value);
                jw.Flush();
            }
        }

        public static T DeserializeStream<T>(Stream s)
        {
            // The reader closes the passed stream when it is disposed, so each stream can be
            // deserialized only once.
            using (StreamReader sr = new StreamReader(s))
            using (JsonTextReader jr = new JsonTextReader(sr))
            {
                JsonSerializer serializer = new JsonSerializer();
                return serializer.Deserialize<T>(jr);
            }
        }
    }
}
