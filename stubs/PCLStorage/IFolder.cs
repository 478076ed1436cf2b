// Stand-in for PCLStorage.IFolder: a folder in the device's storage.
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFolder
    {
        /// <summary>
        /// Whether the name in this folder is a file, a folder or nothing.
        /// </summary>
        Task<ExistenceCheckResult> CheckExistsAsync(string name);

        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);

        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);

        /// <summary>
        /// The file of that name in this folder; a missing file throws FileNotFoundException.
        /// </summary>
        Task<IFile> GetFileAsync(string name);
    }
}
