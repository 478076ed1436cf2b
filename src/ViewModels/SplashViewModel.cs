/*
 * Has no state of its own. Beyond the base initialisation and localisation, its one action,
 * GotoCorrectView, hands the choice of the next view to App.GotoCorrectView.
 */
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.ViewModels
{
    public class SplashViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public SplashViewModel(Services.IAppServices services) : base(services)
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

        #region [ Prop Events ]
        public void GotoCorrectView()
        {
            App.GotoCorrectView();
        }
        #endregion
    }
}
