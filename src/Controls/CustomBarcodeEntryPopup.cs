/*
 * Builds a popup holding one barcode entry row and an Ok button row, both bound to a view model,
 * and shows it over the current page. The view model, control layout and popup layout sit in
 * static fields. As a result, ShowPopup, GetControls, SetError and ClosePopup all work on the most
 * recently constructed instance.
 */
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Controls
{
    public class CustomBarcodeEntryPopup : BaseViewCell
    {
        private static CustomBarcodeEntryPopupViewModel VM;
        private static CustomControlLayout customControlLayout;
        private static CustomPopupLayout customPopupLayout;
        public CustomBarcodeEntryPopup()
        {
            // The view model gets this cell so it can call back into it. This overwrites the
            // static VM shared by all instances.
            VM = new CustomBarcodeEntryPopupViewModel(this);
            customControlLayout = CustomControlLayout.CreatePopup()
                .AddEntryRow("Barcode", "Item Number (Barcode,Sku,Serial,NICS)", "EnterKeyPressed", 90, true)
                .AddButtonRow("Ok", "OnSubmitCommand", "SubmitEnabled", 90);

            // This must come after the layout is built, because EnableSubmit looks the Ok button
            // up inside it.
            EnableSubmit(true);
            View = customControlLayout.GetPopupLayout(VM, 300);
        }

        public void EnableSubmit(bool state)
        {
            // The lookup name has to match the button row's name "Ok". If no NamedButton is found,
            // the method does nothing.
            var btn = customControlLayout.SearchControl("Ok") as NamedButton;

            if (btn == null)
                return;
            else
                btn.IsEnabled = state;
        }

        public static CustomBarcodeEntryPopup Create()
        {
            return new CustomBarcodeEntryPopup();
        }

        public void ClosePopup()
        {
            // Stays null until ShowPopup has run, so closing before that is a no-op.
            if (customPopupLayout == null)
                return;

            customPopupLayout.ClosePopup();
        }

        public void SetError(string error)
        {
            VM.Error = error;
        }

        public static CustomControlLayout GetControls()
        {
            return customControlLayout;
        }

        public static CustomPopupLayout ShowPopup(Page page, bool isDefaultBarcode, string title = "Enter Item")
        {
            customPopupLayout = CustomPopupLayout.Create(title, Create() as ViewCell, false)
                .FullScreen(false, 30)
                .ShowOnBackground();

            IOC.Services.ScanForImport.Serial = null;
            // These are set after Create(), because Create() replaces the static VM and would
            // discard earlier values.
            VM.IsDefaultBarcode = isDefaultBarcode;
            VM.PreviousPage = page;

            return customPopupLayout;
        }

        
    }
}
