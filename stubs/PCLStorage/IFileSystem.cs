// Stand-in for PCLStorage.IFileSystem: the device's storage roots.
namespace PCLStorage
{
    public interface IFileSystem
    {
        /// <summary>
        /// The app's private folder on this device.
        /// </summary>
        IFolder LocalStorage { get; }
    }
}
