/*
 * Builds a Xamarin.Forms page that lists error items in three text columns (SKU, serial, error
 * message) plus an ellipsis image, with a fixed header row above the list. The list's items come
 * from a binding to the view model's ErrorItems. SetupBindings and InitlizeView use the controls
 * built in CreateControls, so CreateControls must have run before either of them, or they hit null
 * fields.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class ReceiveStoreTransferErrorItemsView :
        BaseContentPage<ReceiveStoreTransferErrorItemsViewModel>, IBaseContentPage
    {
        public ListView errorItems;
        public Grid tableHeader;
        public Grid viewPage;

        public ReceiveStoreTransferErrorItemsView(IAppServices services)
            : base(services)
        {
            // Drops the view model's scan button from this page's toolbar; if the button is not in
            // ToolbarItems, Remove returns false and nothing changes.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);

        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // The path is the literal text "ErrorItems", resolved against the list's binding
            // context, so renaming the property without updating this leaves the list empty rather
            // than failing to compile.
            errorItems.SetBinding(ItemsView<Cell>.ItemsSourceProperty,
                new Binding(nameof(ViewModel.ErrorItems)));
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Error Items";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Star rows split the height 1:10, so the header gets 1/11 of the page and the list
            // gets 10/11.
            viewPage = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                   {
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                        new RowDefinition {Height = new GridLength(10, GridUnitType.Star)}
                   },
                ColumnDefinitions =
                   {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) }
                   },
            };

            // Star widths 80:80:90:20 share 270 parts, so SKU and Serial each get about 30% of the
            // width, the message column about 33%, and the last column about 7%.
            tableHeader = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                   {
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                   },
                ColumnDefinitions =
                   {
                        new ColumnDefinition {Width = new GridLength(80, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(80, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(90, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star) }
                   },
            };

            var lblSKU = new Label { WidthRequest = 50, Text = "SKU" };
            var lblSerial = new Label { WidthRequest = 50, Text = "Serial" };
            var lblErrorMessage = new Label { WidthRequest = 120, Text = "Error Message" };
            // A blank label fills the fourth column so the header has a cell above each row's
            // image.
            var lblButton = new Label { WidthRequest = 20, Text = " " };

            tableHeader.Children.Add(lblSKU, 0, 0);
            tableHeader.Children.Add(lblSerial, 1, 0);
            tableHeader.Children.Add(lblErrorMessage, 2, 0);
            tableHeader.Children.Add(lblButton, 3, 0);

            errorItems = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    // Rows lay out in a horizontal StackLayout with fixed widths of 60, 60 and 150
                    // plus the 20-wide image, not the header's star columns, so rows and header
                    // line up only roughly.
                    var receiveOrderSku = new Label { WidthRequest = 60 };
                    // Each row binds by string path to the item's Sku, Serial and ErrorMessage; a
                    // misspelt path leaves the label blank instead of throwing.
                    receiveOrderSku.SetBinding(Label.TextProperty, "Sku");

                    var receiveOrderSerial = new Label { WidthRequest = 60 };
                    receiveOrderSerial.SetBinding(Label.TextProperty, "Serial");

                    var lblErrorMsg = new Label { WidthRequest = 150 };
                    lblErrorMsg.SetBinding(Label.TextProperty, "ErrorMessage");

                    var addToReceiveErrorButton = new Image { Source = "ellipsis.png", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(1, 0, 1, 0) };

                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children = {
                                receiveOrderSku,
                                receiveOrderSerial,
                                lblErrorMsg,
                                addToReceiveErrorButton
                            },
                        }
                    };
                })
            };

            // The header goes in the short top row and the list in the tall bottom row.
            viewPage.Children.Add(tableHeader, 0, 0);
            viewPage.Children.Add(errorItems, 0, 1);

        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The grid is placed inside an AbsoluteLayout, which then becomes the page's content.
            var viewPageLayout = new AbsoluteLayout();
            viewPageLayout.Children.Add(viewPage);

            Content = viewPageLayout;
        }
    }
}
