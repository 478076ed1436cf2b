using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// JSON test form: the page builds its form from the embedded fullform.json; Reload builds it
    /// again, so the fields start empty.
    /// </summary>
    public class JsonTestFormViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public JsonTestFormViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem ReloadButton { get; set; }
        #endregion

        #region [ Commands ]
        public ICommand OnReloadRecords => new Command(ReloadRecords);

        public void ReloadRecords()
        {
            (ContentPage as IBaseContentPage)?.InitlizeView();
        }
        #endregion
    }
}
