/*
 * Backs the mobile settings page: its switch and combo handlers write each control's current value
 * into the shared cache service, which the base page reads back whenever the page appears.
 * LoadContent fills in the version text and database info on the view model. The scanner position
 * combo is restored from the cache on appearing, with a fixed default when nothing is stored.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using ZendaDex.Core.Extensions;
using Xamarin.Essentials;

namespace ZendaDex.Core.Views
{
    public partial class MobileSettingsView : MobileSettingsViewBase
    {
        /// <summary>
        /// A second view model instance built in the constructor; the handlers and LoadContent here
        /// work through the base page's ViewModel instead.
        /// </summary>
        public MobileSettingsViewModel SettingsVM;
        
        public MobileSettingsView(IAppServices service) : base(service)
        {
            InitializeComponent();
            SettingsVM = new MobileSettingsViewModel(service);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            ViewModel.VersionNumber = "Version Number: " + Services.DeviceInfo.GetVersionNumber();
            ViewModel.GetDatabaseInfo();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loads previous scanner position that's stored locally.
            // If empty then set the default position to index 4.
            if (!Utils.IsEmpty(Services.Cache.ScannerPosition))
            {
                // Restores the stored display text rather than an index, matching what the
                // selection handler saves.
                scannerPositionCombo.Text = Services.Cache.ScannerPosition;
            }
            else
            {
                // The index is zero-based, so the fifth item in the combo's list becomes the
                // default.
                scannerPositionCombo.SelectedIndex = 4;
            }
        }

        public void promptForQtySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            IOC.Services.Cache.PhysicalPromptForQty = promptForQtySwitch.IsToggled;
        }
        public void infoBtn_Clicked(object sender, EventArgs e)
        {
            Services.Navigation.Push<InfoViewModel>();
        }

        public void scanQrBtn_Clicked(object sender, EventArgs e)
        {
        }

        public void planCodeSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            IOC.Services.Cache.PlanCodeRestrict = planCodeSwitch.IsToggled;
        }

        public void scannerModeSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            IOC.Services.Cache.DefaultScannerMode = scannerModeSwitch.IsToggled;
        }

        public async void enableBiometricsSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // On an emulator or simulator the toggle is ignored, so neither the cache nor secure
            // storage changes.
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
                return;

            IOC.Services.Cache.EnableBiometrics = enableBiometricsSwitch.IsToggled;
            if (IOC.Services.Cache.EnableBiometrics)
            {
                // Saves the flag as its bool text, "True" in this branch, under the
                // EnableBiometrics key.
                await SecureStorage.SetAsync("EnableBiometrics", IOC.Services.Cache.EnableBiometrics.ToString());
            }
            else
            {
                // In this branch the saved text is "False".
                await SecureStorage.SetAsync("EnableBiometrics", IOC.Services.Cache.EnableBiometrics.ToString());
            }
        }

        public void scannerPositionCombo_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Saves the combo's text, not its index, so OnAppearing can write it straight back
            // into the combo.
            IOC.Services.Cache.ScannerPosition = scannerPositionCombo.Text;
        }
    }
}
