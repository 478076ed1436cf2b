using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Debug console: the page shows the messages the debug console recorded; Reset clears them,
    /// and the page refreshes on the "Debug" message the service sends.
    /// </summary>
    public class DebugViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public DebugViewModel(IAppServices services) : base(services)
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
            Services.Debug.Clear();
        }
        #endregion
    }
}
