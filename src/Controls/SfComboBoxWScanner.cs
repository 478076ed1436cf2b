/*
 * Combines an editable, list-backed combo box and a barcode button into one cell, so a value can
 * be typed, picked or scanned. A scan can start from the button, the OnScanBarcode command or
 * StartScanner, and all three run ScanButton_Clicked. That handler passes the stored page to the
 * barcode service. A usable code is written into the box and reported through OnValueChagned,
 * while a cancel calls OnScanCancel.
 */
using System;
using System.Windows.Input;
using ZendaDex.Core.Extensions;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using static ZendaDex.Core.Extensions.ColorExtentions;

namespace ZendaDex.Core.Controls
{
    public class SfComboBoxWScanner : BaseViewCell
    {
        /// <summary>
        /// In this class it fires only after a scan returns a usable code, and it receives the
        /// combo box text. Typing or picking from the list does not call it.
        /// </summary>
        public Action<string> OnValueChagned { get; set; }
        public Action OnScanCancel { get; set; }

        SfComboBox ComboBox;
        Button SearchButton;
        FAButton ScanButton;
        Page Page;

        public static int GetHeight()
        {
            return 33;
        }

        public SfComboBoxWScanner(Page page, string placeholder = "", string datasource = "", string displayName = "", Action<string> onValueChagned = null, Action onScanCancel = null)
        {
            Page = page;
            OnValueChagned = onValueChagned;
            OnScanCancel = onScanCancel;

            ComboBox = new SfComboBox
            {
                BackgroundColor = Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                TextColor = Services.Branding.BrandingColors.EditTextColor.ToColor(),
                IsEditableMode = true,
                Watermark = placeholder
            };

            // Both arguments are binding paths into the cell's BindingContext, not literal values.
            // The datasource argument names the property holding the items, and displayName names
            // a property whose value is the member path to display.
            ComboBox.SetBinding(SfComboBox.DataSourceProperty, datasource);
            ComboBox.SetBinding(SfComboBox.DisplayMemberPathProperty, displayName);

            ScanButton = new FAButton(FontAwesome.FABarcode)
            {
                FontSize = 30,
                Margin = new Thickness(4, 3, 4, 0),
                BackgroundColor = Color.Transparent,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            ScanButton.Clicked += ScanButton_Clicked;

            var viewGrid = new Grid
            {
                Margin = 10,
                ColumnSpacing = 5,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The scan button shares cell (0,0) with the combo box. Because it is added later it
            // draws on top, and its End alignment and 40 width put it over the right edge of the
            // box.
            viewGrid.Children.Add(ComboBox, 0, 1, 0, 1);
            viewGrid.Children.Add(ScanButton, 0, 1, 0, 1);

            View = viewGrid;
        }

        public ICommand OnScanBarcode
        {
            get
            {
                return new Command(ShowScanBarcode);
            }
        }

        private void ShowScanBarcode()
        {
            ScanButton_Clicked(this, new EventArgs());
        }

        public void StartScanner()
        {
            ScanButton_Clicked(this, new EventArgs());
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {

            OnValueChagned?.Invoke(ComboBox.Text);
        }

        private async void ScanButton_Clicked(object sender, EventArgs e)
        {
            await Services.BarCodeScanner.ScanBarcode(Page, code =>
            {
                // A code that IsNotEmpty rejects is ignored, leaving the text unchanged and
                // OnValueChagned uncalled. For example, a scan of "12345" sets the text to "12345"
                // and then passes "12345" on.
                if (code.IsNotEmpty())
                {
                    ComboBox.Text = code;
                    SearchButton_Clicked(this, null);
                }
            }, () =>
            {
                OnScanCancel?.Invoke();
            });
        }
    }
}
