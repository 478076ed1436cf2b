/*
 * A list cell holding a search entry, a Search button and a barcode scan button, which reports
 * searches through the OnValueChagned callback. Clicking Search hands the entry's current text to
 * that callback. A scan can be started from the scan button, the OnScanBarcode command or
 * StartScanner; it writes a non-empty code into the entry and then takes the same search path,
 * while cancelling calls OnScanCancel instead.
 */
using ZendaDex.Core.Extensions;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomSearchControl : BaseViewCell
    {
        Entry SearchBox;
        Button SearchButton;

        FAButton ScanButton;

        Page Page;
        public Action<string> OnValueChagned { get; set; }
        public Action OnScanCancel { get; set; }

        /// <summary>
        /// Returns a constant; it is not derived from the grid's row definitions, which are 50 and
        /// 1.
        /// </summary>
        public static int GetHeight()
        {
            return 33;
        }

        /// <summary>
        /// Factory that fixes the button caption to "Search" and forwards the other arguments.
        /// </summary>
        public static CustomSearchControl CreateSearch(Page page, string placeholder = "", Action<string> onValueChagned = null, Action onScanCancel = null, string searchString = null)
        {
            return new CustomSearchControl(page, placeholder, "Search", onValueChagned, onScanCancel, searchString);
        }

        public CustomSearchControl(Page page, string placeholder = "", string search = "Search", Action<string> onValueChagned = null, Action onScanCancel = null, string searchString = null)
            : base()
        {
            // Services is already set here because the parameterless base constructor assigned
            // IOC.Services before this body runs.
            Page = page;
            OnValueChagned = onValueChagned;
            OnScanCancel = onScanCancel;
            SearchBox = new Entry
            {
                Placeholder = placeholder,
                BackgroundColor = Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                TextColor = Services.Branding.BrandingColors.EditTextColor.ToColor(),
            };

            SearchButton = new Button
            {
                Text = search,
                FontSize = 12,
                BackgroundColor = Services.Branding.Branding.BrandingColors.ButtonBackgroundColor.ToColor(),
                TextColor = Services.Branding.Branding.BrandingColors.ButtonTextColor.ToColor(),
            };

            SearchButton.Clicked += SearchButton_Clicked;

            ScanButton = new FAButton(FontAwesome.FABarcode)
            {
                FontSize = 30,
                Margin = new Thickness(4, 3, 4, 0),
                BackgroundColor = Color.Transparent,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40,
            };
            ScanButton.Clicked += ScanButton_Clicked;

            var Layout = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = IOC.Services.Branding.BrandingColors.ListCellBackgroundColor.ToColor(),                
            };

            // Row 0 holds the controls at height 50; row 1 is a 1-unit strip.
            Layout.RowDefinitions.Add(new RowDefinition { Height = 50 });
            Layout.RowDefinitions.Add(new RowDefinition { Height = 1 });

            // Column 0 takes all the width left after the fixed 80-wide column 1 that holds the
            // Search button.
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            Layout.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

            // Add(view, left, right, top, bottom) uses exclusive right and bottom edges, so
            // 0,1,0,1 is column 0, row 0; the entry and the scan button share that cell, and the
            // scan button, aligned End and 40 wide, overlays the entry's right side.
            Layout.Children.Add(SearchBox, 0, 1, 0, 1);
            Layout.Children.Add(ScanButton, 0, 1, 0, 1);
            Layout.Children.Add(SearchButton, 1, 2, 0, 1);

            View = Layout;
        }

        public System.Windows.Input.ICommand OnScanBarcode
        {
            get
            {
                // Each get builds a new Command that starts a scan.
                return new Command(new Action(ShowScanBarcode));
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

        void SearchButton_Clicked(object sender, EventArgs e)
        {
            OnValueChagned?.Invoke(SearchBox.Text);
        }

        async void ScanButton_Clicked(object sender, EventArgs e)
        {
            await Services.BarCodeScanner.ScanBarcode(Page, (code) =>
            {
                // An empty scan result leaves the entry and the callback untouched.
                if (code.IsNotEmpty())
                {
                    SearchBox.Text = code;
                    // Reuses the Search handler so the scanned code reaches OnValueChagned exactly
                    // as typed text would.
                    SearchButton_Clicked(this, null);
                }
            }, () =>
            {
                OnScanCancel?.Invoke();
            }, "");
        }

        public void SetText(string text)
        {
            SearchBox.Text = text;
        }

    }

}
