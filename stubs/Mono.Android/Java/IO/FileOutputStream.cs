// Stands in for Java.IO.FileOutputStream of Mono.Android: opening one creates (or empties) the
// file on disk.
using System.IO;

namespace Java.IO
{
    /// <summary>
    /// Writes bytes to a file.
    /// </summary>
    public class FileOutputStream
    {
        readonly FileStream stream;

        public FileOutputStream(File file)
        {
            try
            {
                stream = new FileStream(file.ToString(), FileMode.Create, FileAccess.Write);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new FileNotFoundException(file + " (No such file or directory)", e);
            }
        }

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);

        public void Flush() => stream.Flush();

        public void Close() => stream.Dispose();
    }
}
