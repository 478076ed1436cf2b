/*
 * Page for logging a service request: the user picks a customer through a separate search screen,
 * identifies an item by typed, searched or scanned SKU or serial, and attaches notes or a short
 * voice recording. The chosen customer is shared through Services.ServiceCheckIn.SelectedCustomer,
 * which is read when the page appears and cleared when it disappears. The record, stop and play
 * handlers switch three buttons between enabled SteelBlue and disabled Silver. While
 * isTimerRunning is true, a one-second timer fills the minute and second text. Submit checks the
 * inputs in turn and then hands off to PostServiceRequest.
 */
using System;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using Plugin.AudioRecorder;

namespace ZendaDex.Core.Views
{
    public partial class ServiceCheckInView : ServiceCheckInViewBase
    {
        public ServiceCheckInViewModel ServiceCheckInVM;
        CustomSearchControl SearchControl;
        /// <summary>
        /// Its FilePath becomes the recording the view model submits.
        /// </summary>
        AudioRecorderService recorder;
        AudioPlayer player;
        /// <summary>
        /// The timer callback returns this flag, so setting it false ends the tick loop.
        /// Record_Clicked also reads it to see whether a stop has already been handled.
        /// </summary>
        bool isTimerRunning;
        int seconds;
        int minutes;

        public ServiceCheckInView(Services.IAppServices service) : base(service)
        {
            InitializeComponent();

            // Shifts the content down 28 units on iOS only.
            if (Device.RuntimePlatform == "iOS")
            {
                this.Padding = new Thickness(0, 28, 0, 0);
            }
            // The recorder stops itself after 15 seconds in total or after 2 seconds of silence.
            recorder = new AudioRecorderService
            {
                StopRecordingAfterTimeout = true,
                TotalAudioTimeout = TimeSpan.FromSeconds(15),
                AudioSilenceTimeout = TimeSpan.FromSeconds(2)
            };
            player = new AudioPlayer();
            player.FinishedPlaying += Finish_Playing;
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            // Uses whatever customer the shared service holds when the page appears. The name is
            // shown as the name followed by the account in parentheses, e.g. account 1042 ends in
            // "(1042)".
            if (this.Services.ServiceCheckIn.SelectedCustomer != null)
            {
                ViewModel.ShowCustomerNotFound = false;
                ViewModel.CustomerRecord = this.Services.ServiceCheckIn.SelectedCustomer;
                ViewModel.CustomerName = this.Services.ServiceCheckIn.SelectedCustomer.Name + " (" + this.Services.ServiceCheckIn.SelectedCustomer.Acct.ToString() + ")";
            }
            else
            {
                ViewModel.CustomerName = "Search Customer";
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing it means a later appearance without a new selection falls to the "Search
            // Customer" branch.
            this.Services.ServiceCheckIn.SelectedCustomer = null;
            Console.WriteLine("Entering PointOfSaleView - OnDisappearing");
            Console.WriteLine("Exiting PointOfSaleView - OnDisappearing");
        }
        
        public override void CreateControls()
        {
            base.CreateControls();

            SearchControl = CustomSearchControl.CreateSearch(this, "Any", HandleSearchAction, null, null);

        }

        void Search_Customer(object sender, EventArgs e)
        {
            this.Services.Navigation.Push<SearchCustomerViewModel>();
        }

        void Submit_Request(object sender, EventArgs e)
        {
            // Checks run in order and the first failure alerts and returns: item, then customer,
            // then content. Either a recording path or notes satisfies the last check.
            if(ViewModel.SearchString.Equals(string.Empty))
            {
                DisplayAlert("Alert", "Please input a SKU or Serial.", "OK");
                return;
            }
            if(ViewModel.CustomerRecord == null)
            {
                DisplayAlert("Alert", "Please select a customer.", "OK");
                return;
            }
            if(ViewModel.FilePath.IsEmpty() && ViewModel.Notes.IsEmpty())
            {
                DisplayAlert("Alert", "Please add a note or record for a service request.", "OK");
                return;
            }

            ViewModel.PostServiceRequest();
        }

        void HandleSearchAction(string value)
        {            
            ViewModel.LoadSearchInventory(value);
        }

        void SerialTxt_Unfocused(object sender, FocusEventArgs e)
        {
            var serialVal = serialTxt.Text;
            
            // An empty field triggers no lookup; otherwise the typed value is searched like a
            // scan.
            if (serialVal.IsEmpty())
            {
                return;
            }
            else
            {
                ViewModel.LoadSearchInventory(serialTxt.Text);
            }
        }

        async void ScanBtn_Clicked(object sender, EventArgs e)
        {
            // Scanning is abandoned if camera permission is not granted.
            if (!await Utils.CameraPermissions(this)) return;

            await IOC.Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                // An empty scan result is ignored. The cancel callback does nothing.
                if (code.IsNotEmpty())
                {
                    serialTxt.Text = code;
                    ViewModel.LoadSearchInventory(serialTxt.Text);
                    serialTxt.Unfocus();
                }
            }, () =>
            {

            });
        }

        /// <summary>
        /// Returns the buttons to the idle state once playback ends.
        /// </summary>
        void Finish_Playing(object sender, EventArgs e)
        {
            bntRecord.IsEnabled = true;
            bntRecord.BackgroundColor = Color.SteelBlue;
            bntPlay.IsEnabled = true;
            bntPlay.BackgroundColor = Color.SteelBlue;
            bntStop.IsEnabled = false;
            bntStop.BackgroundColor = Color.Silver;
            ViewModel.RecordingLbl = "Recording finished playing..";
        }

        async void Record_Clicked(object sender, EventArgs e)
        {
            // A press while already recording does nothing.
            if (!recorder.IsRecording)
            {
                ViewModel.RecordingLbl = "Recording..";
                seconds = 0;
                minutes = 0;
                isTimerRunning = true;
                // Each tick adds one second and pads single digits, so 5 becomes "05" and 12 stays
                // "12". At the 60th tick the minutes go from 0 to 1 and the seconds text is reset
                // to "00".
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    seconds++;
                    if (seconds.ToString().Length == 1)
                    {
                        ViewModel.RecordingSec = "0" + seconds.ToString();
                    }
                    else
                    {
                        ViewModel.RecordingSec = seconds.ToString();
                    }

                    if (seconds == 60)
                    {
                        minutes++;
                        seconds = 0;
                        if (minutes.ToString().Length == 1)
                        {
                            ViewModel.RecordingMin = "0" + minutes.ToString();
                        }
                        else
                        {
                            ViewModel.RecordingMin = minutes.ToString();
                        }
                        ViewModel.RecordingSec = "00";
                    }

                    return isTimerRunning;
                });

                // The awaited call hands back a second task that completes when the recording
                // ends. The buttons switch to the recording state only once recording has started.
                var recordTask = await recorder.StartRecording();
                bntRecord.IsEnabled = false;
                bntRecord.BackgroundColor = Color.Silver;
                bntPlay.IsEnabled = false;
                bntPlay.BackgroundColor = Color.Silver;
                bntStop.IsEnabled = true;
                bntStop.BackgroundColor = Color.SteelBlue;
                // If the timer is still running here, Stop was not pressed and the recorder's own
                // timeout ended it, so the UI is reset now. After a Stop press, the flag is
                // already false and this is skipped.
                await recordTask;
                if (isTimerRunning)
                    StopRecording();
            }
        }

        async void Stop_Clicked(object sender, EventArgs e)
        {
            // The UI is reset and the flag cleared before the recorder is told to stop, so the
            // awaiting Record_Clicked does not reset it a second time.
            StopRecording();
            if (recorder.IsRecording)
                await recorder.StopRecording();
        }

        void StopRecording()
        {
            // Stores the recorder's file path so Submit_Request sees a recording.
            ViewModel.FilePath = recorder.FilePath;
            isTimerRunning = false;
            bntRecord.IsEnabled = true;
            bntRecord.BackgroundColor = Color.SteelBlue;
            bntPlay.IsEnabled = true;
            bntPlay.BackgroundColor = Color.SteelBlue;
            bntStop.IsEnabled = false;
            bntStop.BackgroundColor = Color.Silver;
            ViewModel.RecordingLbl = "Recording stopped..";

            // Copies the displayed minute and second labels back into the view model, fixing the
            // shown length.
            ViewModel.RecordingMin = lblMinutes.Text;
            ViewModel.RecordingSec = lblSeconds.Text;
        }

        void Play_Clicked(object sender, EventArgs e)
        {
            try
            {
                var filePath = recorder.FilePath;
                // Plays only once the recorder has a file path. StopRecording resets the buttons
                // and timer first, and its status text is then replaced.
                if (filePath != null)
                {
                    StopRecording();
                    ViewModel.RecordingLbl = "Recording playing..";
                    player.Play(filePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }        

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        void NotesInput_Unfocused(object sender, FocusEventArgs e)
        {
            // Notes reach the view model only when the field loses focus.
            ViewModel.Notes = NotesInput.Text;
        }

        void serialDesc_Unfocused(object sender, FocusEventArgs e)
        {
            // Null or empty text leaves the previous description in place.
            if (serialDesc.Text != null && !serialDesc.Text.Equals(""))
            {
                ViewModel.ItemDescription = serialDesc.Text;
            }
        }

        void retainChk_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel.RetainCustomer = retainChk.IsChecked;
        }
    }
}
