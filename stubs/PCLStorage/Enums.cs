// Stand-in for PCLStorage's enums: what a name refers to, what to do when it is taken, and how a
// file is opened.
namespace PCLStorage
{
    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public enum CreationCollisionOption
    {
        /// <summary>
        /// An existing item of that name is deleted and a new empty one made.
        /// </summary>
        ReplaceExisting,

        /// <summary>
        /// An existing item of that name is returned as it is.
        /// </summary>
        OpenIfExists
    }

    public enum FileAccess
    {
        ReadAndWrite
    }
}
