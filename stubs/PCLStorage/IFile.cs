// Stand-in for PCLStorage.IFile: a file in the device's storage.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFile
    {
        Task<Stream> OpenAsync(FileAccess fileAccess);
    }
}
