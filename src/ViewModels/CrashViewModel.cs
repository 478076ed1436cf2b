using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Crash console: the page shows the crash reports recorded; Reset clears them, and the page
    /// refreshes on the "Crash" message the service sends.
    /// </summary>
    public class CrashViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public CrashViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem ResetButton { get; set; }
        #endregion

        #region [ Commands ]
        public ICommand OnResetRecords => new Command(ResetRecords);

        public void ResetRecords()
        {
            Services.Crash.Clear();
        }
        #endregion
    }
}
