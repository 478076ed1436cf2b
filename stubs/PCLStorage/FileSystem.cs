// Stand-in for PCLStorage.FileSystem: the app's local storage is the folder LocalStorage inside
// the folder named by ZENDADEX_DATA (default: ZendaDex under the system temp folder).
using System;
using System.IO;

namespace PCLStorage
{
    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DeviceFileSystem();

        sealed class DeviceFileSystem : IFileSystem
        {
            /// <summary>
            /// Made on first use; ZENDADEX_DATA is read on each access.
            /// </summary>
            public IFolder LocalStorage
            {
                get
                {
                    var data = Environment.GetEnvironmentVariable("ZENDADEX_DATA");
                    if (string.IsNullOrWhiteSpace(data))
                        data = Path.Combine(Path.GetTempPath(), "ZendaDex");
                    var folder = Path.Combine(data, "LocalStorage");
                    Directory.CreateDirectory(folder);
                    return new FileSystemFolder(folder);
                }
            }
        }
    }
}
