/*
 * Lets the user pick a point-of-sale mode and writes the pick to the shared PointOfSale service as
 * soon as it changes. OnAppearing records the mode in force when the page opens, and the Done
 * handler compares the current pick against it. If items are already on the list and the mode
 * differs, the user must confirm. Declining puts back the earlier mode. Confirming sets the
 * ModeChanged flag and closes the page.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeModeView : ChangeModeViewBase
    {
        /// <summary>
        /// Stays empty when no mode was set on entry, so any pick then counts as a change in the
        /// Done handler.
        /// </summary>
        string previousMode = "";

        public ChangeModeView()
        {
            InitializeComponent();
        }

        public ChangeModeView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The placeholder is written first and then replaced when a mode exists, so the text
            // never carries over from an earlier visit.
            this.modesPicker.Text = "Select mode";
            if (Services.PointOfSale.SelectedMode != null)
            {
                this.previousMode = Services.PointOfSale.SelectedMode;
                this.modesPicker.Text = Services.PointOfSale.SelectedMode;
            }
        }

        void modesPicker_SelectionChanged(System.Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // A negative index means nothing is picked. The first entry is forced so the view
            // model and the service never receive a blank mode.
            if(modesPicker.SelectedIndex < 0) 
            {
                this.modesPicker.SelectedIndex = 0;
                this.ViewModel.SelectedMode = modesPicker.Text;
            }
            else
            {
                this.ViewModel.SelectedMode = modesPicker.Text;
            }

            // The service is updated on every change, not only on Done, which is why the No branch
            // in DoneUpdate_Clicked has to restore it.
            Services.PointOfSale.SelectedMode = modesPicker.Text;
        }
        
        private async void DoneUpdate_Clicked(System.Object sender, System.EventArgs e)
        {
            // Only "Approval" and "Order" show the deposit button, and the match is exact and
            // case-sensitive.
            if(this.modesPicker.Text.Equals("Approval") || this.modesPicker.Text.Equals("Order"))
            {
                Services.PointOfSale.ShowDepositBtn = true;
            }
            else
            {
                Services.PointOfSale.ShowDepositBtn = false;
            }
            
            // The warning appears only when items exist and the mode really changed; previousMode
            // is captured in OnAppearing. If the user answers No, the page stays open but the
            // stored mode and deposit button go back to the previous ones.
            if(Services.PointOfSale.POSItems.Count > 0 && !this.previousMode.Equals(modesPicker.Text))
            {
                if (await DisplayAlert("Alert!", "There are items on the list. If you proceed to change the mode, these items will be deleted.", "Yes", "No"))
                {
                    Services.PointOfSale.SelectedMode = modesPicker.Text;
                    // This flag is raised only on this confirmed path; leaving through the plain
                    // Pop below does not touch it.
                    Services.PointOfSale.ModeChanged = true;
                    Services.Navigation.Pop();
                }
                else
                {
                    Services.PointOfSale.SelectedMode = this.previousMode;
                    Services.PointOfSale.ShowDepositBtn = this.previousMode.Equals("Approval") || this.previousMode.Equals("Order");
                }
            }
            else
            {
                Services.Navigation.Pop();
            }
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }
    }

    /// <summary>
    /// Fixes the page's view model type to ChangeModeViewModel; the parameterless constructor
    /// passes a null object to the base page.
    /// </summary>
    public class ChangeModeViewBase : BaseContentPage<ChangeModeViewModel>
    {
        public ChangeModeViewBase() : base((object)null)
        {
        }

        public ChangeModeViewBase(IAppServices service) : base(service)
        {
        }
    }
}
