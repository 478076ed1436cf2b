/*
 * A view model holding no state. Its two overrides call straight through to BaseViewModel, so
 * initialising or localising it does only what the base does.
 */
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class HomeViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public HomeViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion
    }
}
