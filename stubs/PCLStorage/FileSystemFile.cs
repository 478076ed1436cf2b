// Stand-in for PCLStorage.FileSystemFile: a file on disk.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    internal sealed class FileSystemFile : IFile
    {
        readonly string filePath;

        public FileSystemFile(string filePath) => this.filePath = filePath;

        /// <summary>
        /// Opens the existing file for reading and writing from its start.
        /// </summary>
        public Task<Stream> OpenAsync(FileAccess fileAccess) =>
            Task.FromResult<Stream>(new FileStream(filePath, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.Read));
    }
}
