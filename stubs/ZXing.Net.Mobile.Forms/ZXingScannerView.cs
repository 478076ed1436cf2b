// Stands in for ZXing.Net.Mobile.Forms.ZXingScannerView: the camera preview that decodes
// barcodes. This device's camera is the phone's input: Scan(text) is a barcode held in front of
// it, decoded while the view is scanning and analyzing.
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// A scanner on screen. A decoded barcode is put in Result, raised through OnScanResult and
    /// passed to ScanResultCommand.
    /// </summary>
    public class ZXingScannerView : View
    {
        #region [ Bindable Properties ]

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true, BindingMode.TwoWay);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay);

        public static readonly BindableProperty ResultProperty =
            BindableProperty.Create(nameof(Result), typeof(Result), typeof(ZXingScannerView), null, BindingMode.TwoWay);

        public static readonly BindableProperty ScanResultCommandProperty =
            BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView));

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(MobileBarcodeScanningOptions), typeof(ZXingScannerView));

        #endregion

        #region [ Properties ]

        public event ScanResultDelegate OnScanResult;

        /// <summary>
        /// The camera runs while true.
        /// </summary>
        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>
        /// Frames are decoded while true.
        /// </summary>
        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        /// <summary>
        /// The last decoded barcode.
        /// </summary>
        public Result Result
        {
            get => (Result)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        public ICommand ScanResultCommand
        {
            get => (ICommand)GetValue(ScanResultCommandProperty);
            set => SetValue(ScanResultCommandProperty, value);
        }

        public MobileBarcodeScanningOptions Options
        {
            get => (MobileBarcodeScanningOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        #endregion

        #region [ Methods ]

        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        /// <summary>
        /// The camera sees a barcode with this text: while scanning and analyzing it is decoded as
        /// CODE_128 and delivered; otherwise nothing happens.
        /// </summary>
        public void Scan(string text)
        {
            if (!IsScanning || !IsAnalyzing)
                return;

            var result = new Result(text, null, null, BarcodeFormat.CODE_128);
            Result = result;
            OnScanResult?.Invoke(result);

            var command = ScanResultCommand;
            if (command != null && command.CanExecute(result))
                command.Execute(result);
        }

        #endregion
    }
}
