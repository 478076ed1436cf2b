/*
 * Drives a time clock page where the user picks a work location, can type notes, and clocks in or
 * out through TimeClockViewModel. Choosing a location starts a detail lookup on the view model,
 * notes are copied into it when the input loses focus, and the clock buttons post the entry. A
 * clock in after an unclosed clock in, or a clock out after a clock out, needs the user's
 * confirmation first.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.AIMSiRestClient;
    using Syncfusion.XForms.ComboBox;

    public partial class TimeClockView : TimeClockViewBase
    {
        /// <summary>
        /// The last item taken from the picker; its Desc is written back as the picker's text.
        /// </summary>
        private LocationInfo selectedLocation;

        public TimeClockView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void locationPicker_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // A negative index means nothing is selected, so the first location is forced before
            // the lookup. Both paths look up details by the picker's current Text, which is read
            // before it is replaced with Desc below.
            if (locationPicker.SelectedIndex < 0)
            {
                locationPicker.SelectedIndex = 0;

                ViewModel.GetSelectedLocationDetails(locationPicker.Text);
            }
            else
            {
                ViewModel.GetSelectedLocationDetails(locationPicker.Text);
            }

            // The lookup sets the view model's location when it answers; the page shows the picked
            // one of the Locations it lists.
            this.selectedLocation = (LocationInfo)locationPicker.SelectedItem;
            locationPicker.Text = this.selectedLocation.Desc;
        }

        private async void clockInBtn_Clicked(Object sender, EventArgs e)
        {
            // When the last entry was already a clock in, posting needs a Yes; the third flag is
            // true only on that confirmed path and false for a normal clock in.
            if (ViewModel.HasClockedIn)
            {
                if (await DisplayAlert("Continue?", $"You did not clock out. Your last entry was a clock In on {ViewModel.LastActivity}. Are you sure you want to Continue? \n\nIf you continue, Contact Management to correct your time card.", "Yes", "No"))
                {
                    ViewModel.PostTimeClock(true, false, true);
                }
            }
            else
            {
                ViewModel.PostTimeClock(true, false, false);
            }
        }

        private async void clockOutBtn_Clicked(Object sender, EventArgs e)
        {
            if (ViewModel.HasClockedOut)
            {
                if (await DisplayAlert("Continue?", $"You already clock out. Your last entry was a clock Out on {ViewModel.LastActivity}. Are you sure you want to Continue? \n\nIf you continue, Contact Management to correct your time card.", "Yes", "No"))
                {
                    ViewModel.PostTimeClock(false, true, true);
                }
            }
            else
            {
                ViewModel.PostTimeClock(false, true, false);
            }
        }

        private void NotesInput_Unfocused(object sender, FocusEventArgs e)
        {
            // Blank notes leave any earlier Notes value on the view model unchanged.
            if (Utils.IsEmpty(NotesInput.Text))
            {
                return;
            }

            ViewModel.Notes = NotesInput.Text;
        }
    }

    public class TimeClockViewBase : BaseContentPage<TimeClockViewModel>, IBaseContentPage
    {
        public TimeClockViewBase(IAppServices service) : base(service)
        {
        }
    }
}
