using Xamarin.Forms;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Side menu: the logo shown above the entries.
    /// </summary>
    public class LeftMenuViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public LeftMenuViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        public ImageSource TopPhoto => Services.Branding.BrandingImages.GetTopLoginLogo();
        #endregion
    }
}
