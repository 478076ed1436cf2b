/*
 * Declares one awaitable method that takes the file name of a sound to play.
 */
using System.Threading.Tasks;

namespace ZendaDex.Core.Interfaces
{
    public interface ISoundService
    {
        Task PlaySoundAsync(string filename);
    }
}
