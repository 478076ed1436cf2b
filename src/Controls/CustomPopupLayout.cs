/*
 * Configures a Syncfusion SfPopupLayout with branded header colors, a close button, a dark overlay
 * and zoom animation, with content from a DataTemplate or a ViewCell. The fluent methods return
 * the same instance, so callers can chain setup and display. On every close, the Closing handler
 * looks up a "Barcode" entry among CustomBarcodeEntryPopup's controls. It copies that entry's text
 * into the shared barcode scanner service, then runs the callback set by OnClose. GetBarcode reads
 * the service value back.
 */
using ZendaDex.Core.Extensions;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.PopupLayout;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomPopupLayout : SfPopupLayout
    {
        /// <summary>
        /// Set by OnClose(Action) and invoked on each Closing event after the barcode step; when it
        /// is null, nothing extra runs.
        /// </summary>
        private Action OnCloseCallback;

        public CustomPopupLayout(string title, DataTemplate dataTemplate, bool fullScreen = false, int padding = 30)
        {
            Initlize(title, dataTemplate, fullScreen, padding);
        }

        public CustomPopupLayout(string title, ViewCell viewCell, bool fullScreen = false, int padding = 30)
        {
            // The template factory returns the same ViewCell.View instance every time it runs; a
            // null viewCell gives null content.
            Initlize(title, new DataTemplate(() => viewCell?.View), fullScreen, padding);
        }
        public CustomPopupLayout LoadFooter(ViewCell viewCell)
        {
            // A null viewCell leaves the footer hidden, as Initlize set it.
            if (viewCell != null)
            {
                PopupView.ShowFooter = true;
                PopupView.FooterTemplate = new DataTemplate(() => viewCell?.View);
            }
            return this;
        }

        private void Initlize(string title, DataTemplate dataTemplate, bool fullScreen = false, int padding = 30)
        {
            Padding = new Thickness(padding);
            // Full screen auto-sizes both width and height; otherwise only the height fits the
            // content.
            PopupView.AutoSizeMode = fullScreen ? AutoSizeMode.Both : AutoSizeMode.Height;
            PopupView.ShowHeader = true;
            PopupView.ShowFooter = false;
            PopupView.ShowCloseButton = true;
            PopupView.ContentTemplate = (dataTemplate);
            PopupView.IsFullScreen = fullScreen;
            // The popup starts closed; ShowPopup or ShowOnBackground opens it.
            this.IsOpen = false;
            // Subscribed once per construction, so every close of this popup goes through the
            // barcode lookup below.
            Closing += CustomPopupLayout_Closing;
            this.PopupView.AnimationMode = AnimationMode.Zoom;

            // Header Text
            this.PopupView.HeaderTitle = title;
            this.PopupView.PopupStyle.HeaderBackgroundColor = IOC.Services.Branding.BrandingColors.PopupHeaderBackgroundColor.ToColor();
            this.PopupView.PopupStyle.HeaderTextColor = IOC.Services.Branding.BrandingColors.PopupHeaderTextColor.ToColor();
            this.PopupView.PopupStyle.OverlayColor = Color.Black;
            this.PopupView.PopupStyle.OverlayOpacity = 0.6;
        }

        public void CustomPopupLayout_Closing(object sender, CancelEventArgs e)
        {
            this.IsOpen = false;

            // The lookup runs for any popup. When no "Barcode" NamedEntry is found, only the
            // callback runs and the scanner value is left unchanged.
            var asd = CustomBarcodeEntryPopup.GetControls();
            var barcode = asd?.SearchControl("Barcode") as NamedEntry;

            if (barcode == null)
            {
                OnCloseCallback?.Invoke();
                return;
            }

            // The text is stored on the shared service so GetBarcode and other readers can get it
            // after the popup is gone.
            IOC.Services.BarCodeScanner.Barcode = barcode.Text;
            OnCloseCallback?.Invoke();
        }

        public CustomPopupLayout ShowPopup()
        {
            this.IsOpen = true;
            return this;
        }

        public CustomPopupLayout ClosePopup()
        {
            this.IsOpen = false;
            return this;
        }

        /// <summary>
        /// Applies the same sizing rules as Initlize, so a popup can be switched to or from full
        /// screen after it is created.
        /// </summary>
        public CustomPopupLayout FullScreen(bool fullScreen = true, int padding = 30)
        {
            Padding = new Thickness(padding);
            PopupView.AutoSizeMode = fullScreen ? AutoSizeMode.Both : AutoSizeMode.Height;

            PopupView.IsFullScreen = fullScreen;

            return this;
        }

        /// <summary>
        /// Replaces any earlier callback; calling it with no argument clears the callback.
        /// </summary>
        public void OnClose(Action callback = null)
        {
            OnCloseCallback = callback;
        }

        public CustomPopupLayout ShowOnBackground()
        {
            // Opening is queued onto the main thread, so this returns before the popup is open.
            // The focus step runs after opening, so the barcode entry receives input.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.IsOpen = true;
                var bo = CustomBarcodeEntryPopup.GetControls();

                // Popups without barcode controls simply open with no focus change.
                if (bo == null) return;
                var barcode = bo.SearchControl("Barcode") as NamedEntry;
                if (barcode == null) return;
                barcode.Focus();
            });

            return this;
        }

        public static CustomPopupLayout Create(string title, DataTemplate dataTemplate, bool fullScreen = false)
        {
            return new CustomPopupLayout(title, dataTemplate, fullScreen);
        }

        public void OnClose(object v)
        {

        }

        public async Task<string> GetBarcode()
        {
            // A null scanner value is reported as an empty string.
            return IOC.Services.BarCodeScanner.Barcode == null ? "" : IOC.Services.BarCodeScanner.Barcode;
        }

        public static CustomPopupLayout Create(string title, ViewCell dataTemplate, bool fullScreen = false)
        {
            return new CustomPopupLayout(title, dataTemplate, fullScreen);
        }
    }
}
