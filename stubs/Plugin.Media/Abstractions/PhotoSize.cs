// Stands in for Plugin.Media.Abstractions.PhotoSize of Xam.Plugin.Media.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// How large a photo is kept, as a share of the camera's full size.
    /// </summary>
    public enum PhotoSize
    {
        /// <summary>25% of full size.</summary>
        Small,
        /// <summary>50% of full size.</summary>
        Medium,
        /// <summary>75% of full size.</summary>
        Large,
        /// <summary>The camera's full size.</summary>
        Full
    }
}
