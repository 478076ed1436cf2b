using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Classes
{
    /// <summary>
    /// BaseViewModel as the shared controls name it (e.g. its IsLoading, which the loading overlay
    /// binds to).
    /// </summary>
    public class ExtendBaseViewModel : BaseViewModel
    {
        public ExtendBaseViewModel()
        {
        }

        public ExtendBaseViewModel(IAppServices services) : base(services)
        {
        }
    }
}
