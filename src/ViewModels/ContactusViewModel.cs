using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Contact Us screen: the page shows the environment's contact web site. It adds nothing to
    /// the base view model.
    /// </summary>
    public class ContactusViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ContactusViewModel(IAppServices services) : base(services)
        {
        }
        #endregion
    }
}
