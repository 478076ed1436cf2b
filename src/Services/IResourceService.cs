/*
 * Declares a resource loader, string lookup by search text, and a training-videos string getter.
 */
namespace ZendaDex.Core.Services
{
    public interface IResourceService
    {
        void LoadResource();
        string Get(string search);
        string GetTrainingVideos();
    }
}
