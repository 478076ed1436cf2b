/*
 * A view model with no state or commands of its own. Both overrides only call the base class, so
 * initialisation and localisation behave exactly as in BaseViewModel.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class FeedbackViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public FeedbackViewModel(Services.IAppServices services) : base(services)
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
