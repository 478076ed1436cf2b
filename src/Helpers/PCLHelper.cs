/*
 * Stores and reads image bytes in a Photos subfolder of the app's local storage through
 * PCLStorage, and answers whether a file name exists there. Each method fetches the local storage
 * root itself and opens or creates Photos with OpenIfExists. No folder state is kept between
 * calls, and the folder appears on first use.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PCLStorage;

namespace ZendaDex.Core.Helpers
{
    public static class PCLHelper
    {
        /// <summary>
        /// Returns the local storage root itself, not the Photos subfolder the other methods use.
        /// </summary>
        public static IFolder PhotoFolder()
        {
            return FileSystem.Current.LocalStorage;
        }

        public async static Task<bool> IsFileExistAsync(this string fileName)
        {
            IFolder rootFolder = FileSystem.Current.LocalStorage;

            if (rootFolder == null)
                return false;

            ExistenceCheckResult result;

            // The root is checked first, and a file found there returns true without looking in
            // Photos.
            ExistenceCheckResult action = await rootFolder.CheckExistsAsync(fileName);

            switch (action)
            {
                case ExistenceCheckResult.NotFound:
                    // Creates the Photos folder as a side effect, then checks again inside Photos,
                    // where SaveImage writes.
                    IFolder photos = await rootFolder.CreateFolderAsync("Photos", CreationCollisionOption.OpenIfExists);
                    result = await photos.CheckExistsAsync(fileName);
                    return (result == ExistenceCheckResult.FileExists);
                case ExistenceCheckResult.FileExists:
                    return true;
                // Any other result, such as a folder with that name, counts as not existing.
                default:
                    return false;
            }
        }

        public async static Task SaveImage(this byte[] image, string fileName)
        {
            IFolder rootFolder = FileSystem.Current.LocalStorage;
            // Photos is opened or created before the inputs are checked, so even a call with empty
            // bytes or an empty name leaves the folder in place.
            IFolder folder = await rootFolder.CreateFolderAsync("Photos", CreationCollisionOption.OpenIfExists);

            if (image != null && image.Length > 0 && !string.IsNullOrEmpty(fileName) && folder != null)
            {
                // ReplaceExisting overwrites an earlier image saved under the same name.
                var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

                if (file != null)
                {
                    using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        stream.Write(image, 0, image.Length);
                    }
                }
            }
        }

        public async static Task<byte[]> LoadImage(this byte[] image, string fileName)
        {
            IFolder rootFolder = FileSystem.Current.LocalStorage;
            var folder = await rootFolder.CreateFolderAsync("Photos", CreationCollisionOption.OpenIfExists);

            // Existence is checked in Photos, the same folder the file is read from.
            if (!string.IsNullOrEmpty(fileName) && folder != null && await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists)
            {
                var file = await folder.GetFileAsync(fileName);

                if (file != null)
                {
                    using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        if (stream != null && stream.Length > 0)
                        {
                            var length = stream.Length;
                            byte[] bytes = new byte[length];

                            if (bytes != null)
                            {
                                // The whole file is read in one call into a buffer sized from the
                                // stream length cast to int.
                                stream.Read(bytes, 0, (int)length);
                                return bytes;
                            }
                        }
                    }
                }
            }

            // Null means no name was given, the file is not in Photos, or the file is empty.
            return null;
        }
    }
}
