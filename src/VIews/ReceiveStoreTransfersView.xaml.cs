/*
 * Lists the store transfers waiting to be received, with the receiving location at the top, a
 * column header and a list of transfers. Each time the page appears, it clears the shared
 * service's line items and asks the view model to reload the transfers. Tapping a row stores that
 * transfer on the shared ReceiveStoreTransfer service and pushes ReceiveStoreTransferListView. The
 * next page reads its selection from the service, not from a parameter. Controls are built in
 * CreateControls and bound in SetupBindings, which uses the transfers list created there.
 */
using System;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class ReceiveStoreTransfersView : BaseContentPage<ReceiveStoreTransfersViewModel>, IBaseContentPage
    {
        #region Fields
        public ListView transfers;
        public Grid tableHeader, viewPage;
        #endregion

        #region Constructors
        public ReceiveStoreTransfersView(IAppServices services) : base(services)
        {
            // Removes the view model's scan button from this page's toolbar.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }
        #endregion

        #region Methods
        public override void SetupBindings()
        {
            base.SetupBindings();
            // nameof ties the binding path to the view model property, so renaming Transfers keeps
            // the path in step.
            this.transfers.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(ViewModel.Transfers)));
        }
        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Title = Services.Branding.MenuCaptions.ReceiveStoreTransfers;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the shared line items before reloading, so no lines from an earlier selection
            // stay in the service.
            Services.ReceiveStoreTransfer.LineItems = null;
            ViewModel.GetReceivedTranfers();
            // Clears the highlight so the same transfer can be tapped again when the user comes
            // back.
            transfers.SelectedItem = null;
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Rows use star sizes 1 : 0.5 : 9. Out of 10.5 units, the list gets about 86% of the
            // height and the header about 5%. The first column is Auto so it fits the location
            // caption, and the second takes the rest.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(9, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = GridLength.Auto},
                    new ColumnDefinition() {Width = GridLength.Star}
                },
            };

            var receiveLocationLabel = new Label() { WidthRequest = 90, Text = "Receiving Location: " };
            var locationLabel = new Label() { WidthRequest = 150 };
            locationLabel.SetBinding(Label.TextProperty, nameof(ViewModel.LocationFrom));

            // Star widths 80 : 80 : 90 : 20 split 270 units. For example, Ref Number gets 80/270,
            // about 30% of the width, and the last column is a blank slot above the row icon.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.CadetBlue,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star)}
                }
            };

            var refNumberLabel = new Label() { WidthRequest = 80, Text = "Ref Number" };
            var dateLabel = new Label() { WidthRequest = 80, Text = "Date" };
            var transferFromLabel = new Label() { WidthRequest = 90, Text = "Transfer From" };
            var blank = new Label() { WidthRequest = 20, Text = "" };

            tableHeader.Children.Add(refNumberLabel, 0, 0);
            tableHeader.Children.Add(dateLabel, 1, 0);
            tableHeader.Children.Add(transferFromLabel, 2, 0);
            tableHeader.Children.Add(blank, 3, 0);

            // The template runs once per cell. Each cell binds to RefNumber, DateTime and
            // From.Desc on its Transfer item and lays them out in a horizontal stack.
            transfers = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var refNumber = new Label() { WidthRequest = 80 };
                    refNumber.SetBinding(Label.TextProperty, "RefNumber");

                    var dateLabel = new Label() { WidthRequest = 130 };
                    dateLabel.SetBinding(Label.TextProperty, "DateTime");

                    var transferFrom = new Label() { WidthRequest = 100 };
                    transferFrom.SetBinding(Label.TextProperty, "From.Desc");

                    // The ellipsis image has no tap handler. A tap on it counts as selecting the
                    // row.
                    var accessoryStack = new Image() { Source = "ellipsis.png", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(1,0,1,0)};

                    return new ViewCell()
                    {
                        View = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,

                            Children =
                            {
                                refNumber,
                                dateLabel,
                                transferFrom,
                                accessoryStack
                            }
                        }
                    };
                }),
                SelectedItem = null
            };

            // Selection is the only way to open a transfer.
            transfers.ItemSelected += Transfers_ItemSelected;

            viewPage.Children.Add(receiveLocationLabel, 0, 0);
            viewPage.Children.Add(locationLabel, 1, 0);
            // Header and list both start in column 0, and the spans set below stretch them across
            // both columns.
            viewPage.Children.Add(tableHeader, 0, 1);
            viewPage.Children.Add(transfers, 0, 2);

            Grid.SetColumnSpan(tableHeader, 2);
            Grid.SetColumnSpan(transfers, 2);
        }

        private void Transfers_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again, and this check stops
            // that second call from going further.
            if (((ListView)sender).SelectedItem == null ) return;

            // The cast assumes every item in Transfers is a Models.Transfer.
            var transfer = (Models.Transfer)e.SelectedItem;
            Services.ReceiveStoreTransfer.SelectedTransfer = transfer;
            ((ListView)sender).SelectedItem = null;
            // The push is not awaited, so the handler returns before navigation finishes.
            Navigation.PushAsync(new ReceiveStoreTransferListView());
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // viewPage is the only child of the AbsoluteLayout.
            Content = new AbsoluteLayout()
            {
                Children =
                {
                    viewPage
                }
            };
        }

        #endregion
    }
}
