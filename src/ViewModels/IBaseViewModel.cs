/*
 * Declares the initialization and localization methods that an implementing view model must
 * provide.
 */
namespace ZendaDex.Core.ViewModels
{
    public interface IBaseViewModel
    {
        void InitlizeModel();
        void LocalizeModel();
    }
}
