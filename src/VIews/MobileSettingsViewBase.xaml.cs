/*
 * Each time the settings page appears, copies four cached settings into the view model so its
 * switches show the stored values.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Views
{
    public class MobileSettingsViewBase : BaseContentPage<MobileSettingsViewModel>, IBaseContentPage
    {
        public MobileSettingsViewBase(IAppServices service) : base(service)
        {
        }

        /// <summary>
        /// Update the settings view properties with the settings stored on the device.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The derived page calls this base first, so these values are set before it restores
            // the scanner position.
            ViewModel.DefaultScannerMode = IOC.Services.Cache.DefaultScannerMode;
            ViewModel.PromptForQty = IOC.Services.Cache.PhysicalPromptForQty;
            ViewModel.PlanCodeRestrict = IOC.Services.Cache.PlanCodeRestrict;
            ViewModel.EnableBiometrics = IOC.Services.Cache.EnableBiometrics;
        }
    }
}
