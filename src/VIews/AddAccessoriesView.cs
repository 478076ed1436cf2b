/*
 * Builds the page in code rather than XAML: CreateControls makes each control and binds it by
 * property name to the page's binding context, InitlizeView then places those controls, and
 * LoadContent sets the title. Typing a code and pressing return, or scanning one, both end in
 * ViewModel.GetScannedItem, which takes no argument and so gets the code only through SearchStr. A
 * tap flips the tapped accessory's IsSelected and ImageSource on the item itself before the view
 * model is told through UpdateList.
 */
using System;
using Xamarin.Forms;
using Image = Xamarin.Forms.Image;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The accessory catalog with the contract's accessories ticked: a tap or a scanned code
    /// ticks or unticks one, Done writes the ticked ones to the contract.
    /// </summary>
    public class AddAccessoriesView : BaseContentPage<AddAccessoriesViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Created in CreateControls and placed in InitlizeView, so they stay null until
        /// CreateControls has run.
        /// </summary>
        Entry searchTxt;
        Button scanBtn;
        ListView accessoryList;
        Button doneBtn;
        ActivityIndicator loading;

        public AddAccessoriesView(IAppServices service) : base(service)
        {
        }

        public AddAccessoriesView(IAppServices service, object data) : base(service, data)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Accessories";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            searchTxt = new Entry { Placeholder = "SKU or barcode" };
            // Entry.Text binds two-way by default, so typed text reaches SearchStr, which
            // SearchTxt_Completed reads.
            searchTxt.SetBinding(Entry.TextProperty, "SearchStr");
            searchTxt.Completed += SearchTxt_Completed;

            scanBtn = new Button { Text = "Scan" };
            scanBtn.Clicked += ScanBtn_Clicked;

            accessoryList = new ListView
            {
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() =>
                {
                    // Shows whichever image name the tap handler last set on the item, either
                    // "checked.png" or "unchecked.png".
                    var check = new Image { WidthRequest = 20, HeightRequest = 20 };
                    check.SetBinding(Image.SourceProperty, "ImageSource");
                    var desc = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
                    desc.SetBinding(Label.TextProperty, "AccessoryDesc");
                    var price = new Label { FontSize = 12, TextColor = Color.Black };
                    // The format only adds a prefix: a PriceStr of "12.50" shows as "Price: $
                    // 12.50".
                    price.SetBinding(Label.TextProperty, "PriceStr", stringFormat: "Price: $ {0}");
                    var selected = new Label { FontSize = 12, TextColor = Color.Black };
                    // IsSelected is a bool, so the label reads "Selected: True" or "Selected:
                    // False".
                    selected.SetBinding(Label.TextProperty, "IsSelected", stringFormat: "Selected: {0}");
                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = 5,
                            Children = { check, new StackLayout { Spacing = 0, Children = { desc, price, selected } } }
                        }
                    };
                })
            };
            // The list follows the Accessories property by name, so it shows whatever list that
            // property holds at the time.
            accessoryList.SetBinding(ListView.ItemsSourceProperty, "Accessories");
            accessoryList.ItemTapped += AccessoryList_ItemTapped;

            doneBtn = new Button { Text = "Done", BackgroundColor = Color.SteelBlue, TextColor = Color.White };
            doneBtn.Clicked += (sender, e) => ViewModel.AddAccessory();

            loading = new ActivityIndicator();
            // Visibility and spinning both follow IsLoading, so the spinner shows only while it
            // runs.
            loading.SetBinding(IsVisibleProperty, "IsLoading");
            loading.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
        }

        void SearchTxt_Completed(object sender, EventArgs e)
        {
            // A search box for which IsNotEmpty fails triggers no lookup.
            if (ViewModel.SearchStr.IsNotEmpty())
            {
                ViewModel.GetScannedItem();
            }
        }

        async void ScanBtn_Clicked(object sender, EventArgs e)
        {
            // The code may arrive off the UI thread, so the view model is updated through
            // Device.BeginInvokeOnMainThread.
            await Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                if (code.IsNotEmpty())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // SearchStr is set before GetScannedItem because that call reads the code
                        // from SearchStr, not from an argument.
                        ViewModel.SearchStr = code;
                        ViewModel.GetScannedItem();
                    });
                }
            }, () => { }, "");
        }

        /// <summary>
        /// A tap ticks or unticks the accessory; ticked ones move to the top.
        /// </summary>
        void AccessoryList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection keeps the tapped row from staying highlighted.
            accessoryList.SelectedItem = null;
            // A tap on anything that is not a C2BAccessoryGeneric, null included, changes nothing.
            if (!(e.Item is C2BAccessoryGeneric item))
            {
                return;
            }
            item.IsSelected = !item.IsSelected;
            item.ImageSource = item.IsSelected ? "checked.png" : "unchecked.png";
            // UpdateList is called after both flags are flipped, so it sees the item's new state.
            ViewModel.UpdateList(item);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            var searchRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { searchTxt, scanBtn }
            };
            // Lets the entry take the width the Scan button leaves in the row.
            searchTxt.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The children's order is the on-screen order from top to bottom.
            Content = new StackLayout
            {
                Padding = 10,
                Children = { searchRow, accessoryList, doneBtn, loading }
            };
        }
    }
}
