/*
 * View model for a QR-scanning screen that adds nothing of its own: the constructor and both
 * overrides only defer to the base view model.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient;

namespace ZendaDex.Core.ViewModels
{
    public class ScanApiQRViewModel : BaseViewModel
    {
        public ScanApiQRViewModel(IAppServices services) : base(services)
        {

        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

    }

}
