/*
 * Backs a popup where a barcode is typed by hand and submitted with Enter or a button. Submitting
 * stores the text on a shared service chosen by mode, then closes the popup: the scanner service
 * in default mode, otherwise the import service's Serial only when the popup was opened from the
 * scan-for-import view.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class CustomBarcodeEntryPopupViewModel : BaseViewModel
    {
        CustomBarcodeEntryPopup Popup;
        BarCodeScannerService BarcodeService;
        private string _barcode;
        private bool _SubmitEnabled = false;

        public Page PreviousPage { get; set; }
        public bool IsDefaultBarcode { get; set;  }
        public string Barcode
        {
            get { return _barcode; }
            set
            {
                OnPropertyChanged(_barcode = value, nameof(Barcode));
            }
        }

        public CustomBarcodeEntryPopupViewModel(CustomBarcodeEntryPopup popup)
        {
            Popup = popup;
            BarcodeService = new BarCodeScannerService(IOC.Services);
        }
        public string Notes { get; set; }
        public bool SubmitEnabled
        {
            get { return _SubmitEnabled; }
            set
            {
                OnPropertyChanged(_SubmitEnabled = value, nameof(SubmitEnabled));
            }
        }

        public ICommand OnSubmitCommand
        {
            get
            {
                return new Command(OnSubmit);
            }
        }

        public void OnSubmit()
        {
            // In default mode the value goes to the scanner service, whatever page opened the
            // popup.
            if (IsDefaultBarcode)
            {
                IOC.Services.BarCodeScanner.Barcode = Barcode;
                Popup.ClosePopup();
                return;
            }

            // Matches the full runtime type name of the calling page; callers of any other type
            // close the popup without storing the barcode.
            string classFromNavigation = PreviousPage.GetType().ToString();
            if(classFromNavigation == "ZendaDex.Core.Views.ScanForImportView")
            {
                IOC.Services.ScanForImport.Serial = Barcode;
            }

            Popup.ClosePopup();
        }

        public ICommand EnterKeyPressed
        {
            get
            {
                return new Command(KeyPressed);
            }
        }
        /// <summary>
        /// Enter takes the same path as the submit button.
        /// </summary>
        public void KeyPressed()
        {
            OnSubmit();
        }
    }
}
