/*
 * Drives a time clock screen: it loads the store locations and the user's current clock status,
 * and posts clock-in or clock-out requests for a chosen location. The constructor starts three
 * requests in a row (the location list, the clock status, and a second location lookup that picks
 * the location whose Desc matches the cached ClientLocation), and their responses can arrive in
 * any order. PostTimeClock needs SelectedLocation to be set, updates HasClockedIn and
 * HasClockedOut before sending, and after a successful response calls GetTimeClock to reload the
 * status and LastActivityText. Every response is applied on the main thread, where the bound
 * properties change.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetLocations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations;
using TimeClock = ZendaDex.Core.AIMSiRestClient.RestRequestModels.TimeClock;
using TimeClockGet = ZendaDex.Core.AIMSiRestClient.RestResponseModels.TimeClockGet;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class TimeClockViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Backing fields for the bound properties below; _Notes is sent as the Notes of each clock
        /// post.
        /// </summary>
        public string _CustomerLocation = "";
        public string _LastActivityText = "";
        public string _Notes = "";
        public bool _HasClockedIn = false;
        public bool _HasClockedOut = false;
        #endregion Fields

        #region Properties
        public string CustomerLocation
        {
            get { return _CustomerLocation; }
            set { OnPropertyChanged(_CustomerLocation = value, "CustomerLocation"); }
        }
        public string LastActivityText
        {
            get { return _LastActivityText; }
            set { OnPropertyChanged(_LastActivityText = value, "LastActivityText"); }
        }
        public string Notes
        {
            get { return _Notes; }
            set { OnPropertyChanged(_Notes = value, "Notes"); }
        }

        public bool HasClockedIn
        {
            get { return _HasClockedIn; }
            set { OnPropertyChanged(_HasClockedIn = value, "HasClockedIn"); }
        }


        public bool HasClockedOut
        {
            get { return _HasClockedOut; }
            set { OnPropertyChanged(_HasClockedOut = value, "HasClockedOut"); }
        }


        /// <summary>
        /// Holds LastClockActivity formatted with DateTime.ToString, so its text follows the
        /// device's current culture.
        /// </summary>
        public string _LastActivity = string.Empty;

        public string LastActivity
        {
            get { return _LastActivity; }
            set { OnPropertyChanged(_LastActivity = value, "LastActivity"); }
        }

        public LocationInfo _SelectedLocation;

        public LocationInfo SelectedLocation
        {
            get { return _SelectedLocation; }
            set { OnPropertyChanged(_SelectedLocation = value, "SelectedLocation"); }
        }

        /// <summary>
        /// The most recent status response, replaced whole on each successful GetTimeClock.
        /// </summary>
        public TimeClockGet _TimeClockGet;
        public TimeClockGet TimeClockGet
        {
            get { return _TimeClockGet; }
            set { OnPropertyChanged(_TimeClockGet = value, "TimeClockGet"); }
        }

        /// <summary>
        /// Replaced as a whole on each response; a null response sets it to null.
        /// </summary>
        private List<LocationInfo> _locations;

        public List<LocationInfo> Locations
        {
            get { return _locations; }
            set { OnPropertyChanged(_locations = value, "Locations"); }
        }

        #endregion Properties

     

        #region Constructors
        /// <summary>
        /// Both location requests set IsLoading true and each callback sets it false, so the flag
        /// drops when the first of them returns.
        /// </summary>
        public TimeClockViewModel(IAppServices services) : base(services)
        {
            CustomerLocation = Services.Cache.ClientLocation;
            GetLocations();
            GetTimeClock();
            GetSelectedLocationDetails(Services.Cache.ClientLocation);
        }

        /// <summary>
        /// Sends an empty location request and publishes the returned list through Locations.
        /// </summary>
        public void GetLocations()
        {
            IsLoading = true;

            var request = new GetLocations();

            // The answer is handed to the main thread, where the page binds it; a null response gives no list.
            Services.MobileRestClient.GetLocations(request, (queueLocations, response) => Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                IsLoading = false;
                Locations = response?.Locations;
            }));
        }

        /// <summary>
        /// Does not touch IsLoading; a null response shows an alert and leaves every status
        /// property unchanged.
        /// </summary>
        public void GetTimeClock()
        {
            Services.MobileRestClient.TimeClockGet(new AIMSiRestClient.RestRequestModels.TimeClockGet(), (queue, response) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "Null response from server.", "OK");
                        return;
                    }

                    TimeClockGet = response;
                    // Both flags are copied exactly as the server sends them, even if both are
                    // true.
                    HasClockedOut = response.CurrentlyClockedOut;
                    HasClockedIn = response.CurrentlyClockedIn;
                    if (response.LastClockActivity != null)
                        LastActivity = ((DateTime)response.LastClockActivity).ToString();
                    // If both flags are true, the clocked-in text wins; if neither is true, or
                    // LastClockActivity is null, LastActivityText keeps its earlier value.
                    if (HasClockedIn)
                    {
                        if (response.LastClockActivity != null)
                            LastActivityText = "Clocked in last " + LastActivity;
                    }
                    else if (HasClockedOut)
                    {
                        if (response.LastClockActivity != null)
                            LastActivityText = "Clocked out last " + LastActivity;
                    }
                });
            });
        }

        /// <summary>
        /// The match is delivered by setting the SelectedLocation property inside the callback; the
        /// constructor does not use the return value.
        /// </summary>
        public LocationInfo GetSelectedLocationDetails(string locationDesc)
        {
            // This local hides the SelectedLocation property, which is why the callback writes
            // through this to reach the property.
            LocationInfo SelectedLocation = null;

            IsLoading = true;
            var request = new GetLocations();
            Services.MobileRestClient.GetLocations(request, (queueLocations, response) => Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                IsLoading = false;
                // A null response or list leaves SelectedLocation as it was.
                if (response?.Locations == null)
                    return;
                foreach (var item in response.Locations)
                {
                    // Matching is an exact, case-sensitive comparison of Desc; a null Desc never
                    // matches. If several locations match, the last one wins.
                    if (item.Desc?.Equals(locationDesc) == true)
                    {
                        this.SelectedLocation = item;
                        SelectedLocation = item;
                    }

                }
            }));
            return SelectedLocation;
        }


        /// <summary>
        /// Example: clockIn true with overrideInOut false sets HasClockedIn, posts, and on success
        /// shows "Clocked in successfully." and reloads the status.
        /// </summary>
        public void PostTimeClock(bool clockIn, bool clockOut, bool overrideInOut)
        {
            // SelectedLocation is set by the location lookup; until then, or when no location
            // matches, nothing is posted.
            if (SelectedLocation == null)
            {
                ContentPage.DisplayAlert("Alert", "Please select a location.", "OK");
                return;
            }

            // When both clockIn and clockOut are true, clockIn wins for the local flags, yet both
            // values are still sent; when neither is true, the flags stay as they were.
            if (clockIn)
            {
                HasClockedIn = true;
                HasClockedOut = false;
            }
            else if (clockOut)
            {
                HasClockedOut = true;
                HasClockedIn = false;
            }
            // LocationId comes from the SelectedLocation checked above, and Notes is whatever is
            // bound at the moment of the call.
            var PostTimeClock = new TimeClock
            {
                LocationId = SelectedLocation.Id,
                ClockIn = clockIn,
                ClockOut = clockOut,
                Notes = Notes,
                Override = overrideInOut
            };
          
            Services.MobileRestClient.TimeClock(PostTimeClock, (queue, response) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "Null response from server.", "OK");
                        return;
                    }
                    // The error message is checked before the null Status case, and the null check
                    // in this condition keeps it from reading a null Status.
                    if (response.Status != null && !Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        IsLoading = false;
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    if (response.Status == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                        return;
                    }
                    // The override flag does not change the message: each pair of branches shows
                    // the same text for clocked in or clocked out, and when neither flag is true
                    // no message is shown and the status is not reloaded.
                    if (HasClockedIn && !overrideInOut)
                    {
                        await ContentPage.DisplayAlert("Success", "Clocked in successfully.", "OK");
                        GetTimeClock();
                    }
                    else if (HasClockedOut && !overrideInOut)
                    {
                        await ContentPage.DisplayAlert("Success", "Clocked out successfully.", "OK");
                        GetTimeClock();
                    }
                    else if (HasClockedIn && overrideInOut)
                    {
                        await ContentPage.DisplayAlert("Success", "Clocked in successfully.", "OK");
                        GetTimeClock();
                    }
                    else if (HasClockedOut && overrideInOut)
                    {
                        await ContentPage.DisplayAlert("Success", "Clocked out successfully.", "OK");
                        GetTimeClock();
                    }
                });
            });
        }
        #endregion Constructors
    }
}
