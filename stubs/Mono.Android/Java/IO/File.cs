// Stands in for Java.IO.File of Mono.Android: a path on the device's disk with Java's file
// operations (Mkdir makes one folder and only under an existing parent).
using System.IO;

namespace Java.IO
{
    /// <summary>
    /// A file or folder path.
    /// </summary>
    public class File
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname;
        }

        public File(File parent, string child)
        {
            path = Path.Combine(parent.ToString(), child);
        }

        /// <summary>
        /// True when a file or folder exists at the path.
        /// </summary>
        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);

        /// <summary>
        /// Makes this one folder; false when it exists already, its parent is missing or it
        /// cannot be made.
        /// </summary>
        public bool Mkdir()
        {
            try
            {
                var parent = Path.GetDirectoryName(Path.GetFullPath(path));
                if (Exists() || (parent != null && !Directory.Exists(parent)))
                    return false;
                Directory.CreateDirectory(path);
                return true;
            }
            catch (IOException) { return false; }
            catch (System.UnauthorizedAccessException) { return false; }
        }

        /// <summary>
        /// Deletes the file, or the folder when it is empty; false when nothing was deleted.
        /// </summary>
        public bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                    return true;
                }
                if (Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0)
                {
                    Directory.Delete(path);
                    return true;
                }
            }
            catch (IOException) { }
            catch (System.UnauthorizedAccessException) { }
            return false;
        }

        public override string ToString() => path;
    }
}
