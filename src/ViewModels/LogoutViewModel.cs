/*
 * Signs the user out on command. LogoutCommand blanks the cached auth token and then calls
 * App.GetCorrectLogin with true to move to a login screen.
 */
using ZendaDex.Core.Extensions;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class LogoutViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public LogoutViewModel(IAppServices services) : base(services)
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

        #region [ Commands ]
        public ICommand OnLogoutClick
        {
            get
            {
                return new Command(LogoutCommand);
            }
        }

        /// <summary>
        /// The token is already empty by the time GetCorrectLogin is called.
        /// </summary>
        public void LogoutCommand()
        {
            Services.Cache.AuthToken = "";
            App.GetCorrectLogin(true);
        }
        #endregion
    }
}
