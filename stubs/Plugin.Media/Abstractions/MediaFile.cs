// Stands in for Plugin.Media.Abstractions.MediaFile of Xam.Plugin.Media: a photo stored on the
// device's disk.
using System.IO;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// A taken or picked photo: its path and a stream over its bytes.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// A new read stream over the stored photo.
        /// </summary>
        public Stream GetStream() => File.OpenRead(Path);
    }
}
