// Stands in for Plugin.SimpleAudioPlayer.ISimpleAudioPlayer of Xam.Plugin.SimpleAudioPlayer. The
// shared code only declares fields of this type and calls none of its members, so it has none.
namespace Plugin.SimpleAudioPlayer
{
    /// <summary>
    /// A player of short sounds.
    /// </summary>
    public interface ISimpleAudioPlayer
    {
    }
}
