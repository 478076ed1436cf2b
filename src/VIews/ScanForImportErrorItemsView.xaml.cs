/*
 * Shows a list of import error items, each with its SKU, serial and error message, under a header
 * row. It is a view only: no selection handler is wired, so tapping a row does not navigate. The
 * list's items come from the view model's ErrorItems through a binding made in SetupBindings. That
 * binding uses the list control created in CreateControls.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class ScanForImportErrorItemsView : BaseContentPage<ScanForImportErrorItemsViewModel>, IBaseContentPage
    {
        #region Fields
        public ListView errorItems;
        public Grid tableHeader, viewPage;
        #endregion

        #region Constructors
        public ScanForImportErrorItemsView(IAppServices services) : base(services)
        {
            // Removes the view model's scan button from this page's toolbar.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }
        #endregion

        #region Methods
        public override void SetupBindings()
        {
            base.SetupBindings();
            // errorItems is created in CreateControls, so this binding relies on that method
            // having run first.
            this.errorItems.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(ViewModel.ErrorItems)));
        }
        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The title is fixed text here, not taken from branding captions.
            Title = "Error Items";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Row heights use star sizes 1 : 10, so the header gets about 9% of the height and the
            // list about 91%. There is one column, which takes the full width.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)}
                },
            };

            // Star widths 80 : 80 : 90 : 20 split 270 units. For example, Error Message gets
            // 90/270, one third of the width. The 20-unit column is blank space above each row's
            // icon.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star)}
                }
            };

            // These header WidthRequest values are requests only. The star column widths above
            // decide the header layout.
            var skuLabel = new Label() { WidthRequest = 50, Text = "SKU" };
            var serialLabel = new Label() { WidthRequest = 50, Text = "Serial" };
            var errorMessageLabel = new Label() { WidthRequest = 120, Text = "Error Message" };
            var blank = new Label() { WidthRequest = 20, Text = "" };

            tableHeader.Children.Add(skuLabel, 0, 0);
            tableHeader.Children.Add(serialLabel, 1, 0);
            tableHeader.Children.Add(errorMessageLabel, 2, 0);
            tableHeader.Children.Add(blank, 3, 0);

            // The template builds a new cell for each item, binding Sku, Serial and ErrorMessage
            // into a horizontal stack that ends with an ellipsis icon.
            errorItems = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var sku = new Label() { WidthRequest = 60 };
                    sku.SetBinding(Label.TextProperty, "Sku");

                    var serial = new Label() { WidthRequest = 60 };
                    serial.SetBinding(Label.TextProperty, "Serial");

                    var errorMessage = new Label() { WidthRequest = 150 };
                    errorMessage.SetBinding(Label.TextProperty, "ErrorMessage");

                    // The icon has no handler of its own.
                    var accessoryStack = new Image() { Source = "ellipsis.png", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(1, 0, 1, 0) };

                    return new ViewCell()
                    {
                        View = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,

                            Children =
                            {
                                sku,
                                serial,
                                errorMessage,
                                accessoryStack
                            }
                        }
                    };
                }),
            };

            // The header goes in the short top row and the list in the tall bottom row.
            viewPage.Children.Add(tableHeader, 0, 0);
            viewPage.Children.Add(errorItems, 0, 1);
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
