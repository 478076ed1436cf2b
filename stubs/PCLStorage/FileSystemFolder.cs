// Stand-in for PCLStorage.FileSystemFolder: a folder on disk.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Maps folder calls onto System.IO in one directory: every name first passes through Child,
    /// which rejects empty names, slashes, "." and "..", before it is joined to folderPath. The
    /// disk work runs synchronously and its result is wrapped in Task.FromResult, so errors throw
    /// from the call itself rather than from the returned task.
    /// </summary>
    internal sealed class FileSystemFolder : IFolder
    {
        readonly string folderPath;

        public FileSystemFolder(string folderPath) => this.folderPath = folderPath;

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = Child(name);
            var result = File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                : ExistenceCheckResult.NotFound;
            return Task.FromResult(result);
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Child(desiredName);
            if (File.Exists(path))
                throw new IOException($"A file named {desiredName} is in the way of the folder.");
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Child(desiredName);
            if (Directory.Exists(path))
                throw new IOException($"A folder named {desiredName} is in the way of the file.");
            if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(path))
                File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IFile> GetFileAsync(string name)
        {
            var path = Child(name);
            if (!File.Exists(path))
                throw new FileNotFoundException($"No file named {name} in {folderPath}.", path);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        /// <summary>
        /// A name is one entry of this folder, not a path.
        /// </summary>
        string Child(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A name is required.", nameof(name));
            if (name.IndexOfAny(new[] { '/', '\\' }) >= 0 || name == "." || name == "..")
                throw new ArgumentException($"{name} is not a file or folder name.", nameof(name));
            return Path.Combine(folderPath, name);
        }
    }
}
