using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A custom menu entry's web page: its title and address come from the menu it was opened
    /// from.
    /// </summary>
    public class ClientWebViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ClientWebViewModel(IAppServices services) : base(services)
        {
        }

        public ClientWebViewModel(IAppServices services, MenuModel menu) : base(services)
        {
            MenuTitle = menu?.Title;
            Url = menu?.Url;
        }
        #endregion

        #region [ Public Props ]
        string _MenuTitle;
        public string MenuTitle
        {
            get { return _MenuTitle; }
            set { OnPropertyChanged(_MenuTitle = value); }
        }

        string _Url;
        public string Url
        {
            get { return _Url; }
            set { OnPropertyChanged(_Url = value); }
        }
        #endregion
    }
}
