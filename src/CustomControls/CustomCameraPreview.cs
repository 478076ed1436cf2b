/*
 * A list cell that shows a live barcode camera with three overlay buttons. It reports each
 * non-empty code through OnValueChagned and cancels through OnScanCancel. The inline scanner
 * pauses after each read, beeps, passes the text on and restarts half a second later. The keyboard
 * button opens manual entry and reopens it after each non-empty entry, except on
 * EditInventoryView. The expand button runs a separate scan through the shared BarCodeScanner
 * service. The lightbulb button toggles the torch, using the Xamarin.Essentials flashlight on iOS.
 */
using System;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace ZendaDex.Core.CustomControls
{
    public class CustomCameraPreview : BaseViewCell
    {
        FAButton KeyboardButton;
        FAButton LightbulbButton;
        FAButton ExpandButton;
        ZXingScannerView zxingScanner;
        Page Page;
        /// <summary>
        /// Only the iOS path reads or updates this flag; the other path toggles through the scanner
        /// view and leaves it unchanged.
        /// </summary>
        bool isTorchOn;

        /// <summary>
        /// Called with each non-empty code from any of the three input paths; it may be null, so
        /// every call uses ?.Invoke.
        /// </summary>
        public Action<string> OnValueChagned { get; set; }
        /// <summary>
        /// Raised when manual entry or the expanded scan is cancelled, and when the inline scanner
        /// yields a result whose text is empty.
        /// </summary>
        public Action OnScanCancel { get; set; }

        public static CustomCameraPreview GetCameraPreview(Page page, Action<string> onValueChagned = null, Action onScanCancel = null)
        {
            return new CustomCameraPreview(page, onValueChagned, onScanCancel);
        }

        /// <summary>
        /// Plays the beep for inline scans only; the other two paths don't use it.
        /// </summary>
        SoundService sv = new SoundService();
        public CustomCameraPreview(Page page, Action<string> onValueChagned = null, Action onScanCancel = null)
        {
            Page = page;
            OnValueChagned = onValueChagned;
            OnScanCancel = onScanCancel;

            // Scanning starts as soon as the cell is built; SetScanningStatus can switch it off.
            zxingScanner = new ZXingScannerView
            {
                IsScanning = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            zxingScanner.OnScanResult += ZxingScanner_OnScanResult;
            var zxingContentView = new ContentView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Content = zxingScanner };

            KeyboardButton = new FAButton(FontAwesome.FAKeyboardO)
            {
                FontSize = 30,
                Margin = new Thickness(4, 5, 4, 5),
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 50,
                CornerRadius = 23,
                Opacity = .5,
                Padding = 2
            };
            KeyboardButton.Clicked += KeyboardButton_Clicked;

            LightbulbButton = new FAButton(FontAwesome.FALightbulbO)
            {
                FontSize = 30,
                Margin = new Thickness(4, 5, 4, 5),
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 50,
                CornerRadius = 23,
                Opacity = .5,
                Padding = 2
            };
            LightbulbButton.Clicked += LightbulbButton_Clicked;

            ExpandButton = new FAButton(FontAwesome.FAExpand)
            {
                FontSize = 30,
                Margin = new Thickness(4, 5, 4, 5),
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 50,
                CornerRadius = 23,
                Opacity = .5,
                Padding = 2
            };
            ExpandButton.Clicked += ExpandButton_Clicked;

            // All four views go into row 0, column 0 and are layered in the order they are added.
            // The buttons therefore sit over the camera, and their Start/End options pin them to
            // the corners: keyboard bottom-right, lightbulb top-right, expand bottom-left. Rows 1
            // and 2 are one unit tall and stay empty.
            var grid = new Grid()
            {
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition() { Height = 200 },
                    new RowDefinition() { Height = 1 },
                    new RowDefinition() { Height = 1 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) }
                }
            };
            grid.Children.Add(zxingContentView, 0, 1, 0, 1);
            grid.Children.Add(KeyboardButton, 0, 1, 0, 1);
            grid.Children.Add(LightbulbButton, 0, 1, 0, 1);
            grid.Children.Add(ExpandButton, 0, 1, 0, 1);

            // set grid as view
            View = grid;
        }

        private async void ExpandButton_Clicked(object sender, EventArgs e)
        {
            await Services.BarCodeScanner.ScanBarcode(Page, (code) =>
                                                  {
                                                      // An empty code is ignored without calling
                                                      // OnScanCancel; only the cancel callback reports a
                                                      // cancel.
                                                      if (code.IsNotEmpty())
                                                      {
                                                          OnValueChagned?.Invoke(code);
                                                      }
                                                  }, () =>
                                                  {
                                                      OnScanCancel?.Invoke();
                                                  });
        }

        private async void LightbulbButton_Clicked(object sender, EventArgs e)
        {
            // On iOS the torch goes through Xamarin.Essentials Flashlight; on other platforms the
            // ZXing view toggles its own torch.
            if (Device.RuntimePlatform == "iOS")
            {
                await ToggleTorchOniOS();
            }
            else
            {
                zxingScanner.ToggleTorch();
            }
        }
        async System.Threading.Tasks.Task ToggleTorchOniOS()
        {
            try
            {
                if (isTorchOn)
                {
                    await Xamarin.Essentials.Flashlight.TurnOffAsync();
                }
                else
                {
                    await Xamarin.Essentials.Flashlight.TurnOnAsync();
                }

                // The flag flips only after the call succeeds, so a failed call leaves isTorchOn
                // at the last known state. The exception is caught and the tap has no effect.
                isTorchOn = !isTorchOn;
            }
            catch (Exception ex)
            {
                // Unable to operate flashlight
            }
        }


        private async void KeyboardButton_Clicked(object sender, EventArgs e)
        {
            // Not awaited; the callbacks drive a loop. After each non-empty entry the method calls
            // itself again, so codes can be keyed in one after another until the user cancels. An
            // empty entry ends the loop without calling OnScanCancel.
            Services.BarCodeScanner.EnterBarcode(Page, (code) =>
                                                 {
                                                     if (code.IsNotEmpty())
                                                     {
                                                         OnValueChagned?.Invoke(code);

                                                         // On EditInventoryView the first code ends the loop
                                                         // instead of reopening the prompt.
                                                         if (Page is EditInventoryView)
                                                         {
                                                             // in edit inventory if they choose enter then just call the call back
                                                             //  now the screen will be closed by the user
                                                             return;
                                                         }

                                                         // re cursive to prompt again (scanner enter a manully)
                                                         KeyboardButton_Clicked(Page, null);
                                                     }
                                                 }, () =>
                                                  {
                                                      OnScanCancel?.Invoke();
                                                  });
        }

        /// <summary>
        /// The parameter defaults to false, so calling this with no argument stops the inline
        /// camera from scanning.
        /// </summary>
        public void SetScanningStatus(bool scanStatus = false)
        {
            zxingScanner.IsScanning = scanStatus;
        }

        /// <summary>
        /// The handling runs on the main thread through BeginInvokeOnMainThread because it changes
        /// view properties.
        /// </summary>
        public void ZxingScanner_OnScanResult(Result result) =>
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Stop analysis until we navigate away so we don't keep reading barcodes
                                    if (zxingScanner.IsScanning)
                                    {
                                        // A result that arrives while IsScanning is false is
                                        // dropped. This covers the 500 ms pause below and a
                                        // scanner stopped through SetScanningStatus.
                                        zxingScanner.IsScanning = false;
                                        zxingScanner.IsAnalyzing = false;
                                        zxingScanner.IsVisible = false;

                                        if (result.ToString().IsNotEmpty())
                                        {
                                            // The beep is started without waiting, so
                                            // OnValueChagned isn't held up by playback.
                                            sv.PlaySoundAsync("beep.wav");
                                            OnValueChagned?.Invoke(result.ToString());
                                        }
                                        else
                                        {
                                            OnScanCancel?.Invoke();
                                        }

                                        // After a 500 ms pause the scanner is switched back on,
                                        // shown and analysing again, ready for the next barcode.
                                        await System.Threading.Tasks.Task.Delay(500);
                                        zxingScanner.IsScanning = true;
                                        zxingScanner.IsVisible = true;
                                        zxingScanner.IsAnalyzing = true;
                                    }
                                });
        
    }
}
