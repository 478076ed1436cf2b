/*
 * Has no fields, properties or commands of its own. InitlizeModel and LocalizeModel just forward
 * to the base, so all behaviour comes from BaseViewModel.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class HelpViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public HelpViewModel(Services.IAppServices services) : base(services)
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
