/*
 * Builds the page that lists the items that failed during a transfer out: a header row of column
 * titles above a list bound to the view model's ErrorItems collection. CreateControls makes the
 * grid, header and list. SetupBindings and InitlizeView both use those controls, so CreateControls
 * has to run before either of them. InitlizeView places the finished grid inside an AbsoluteLayout
 * as the page content.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class TransferInventoryOutErrorItemsView : BaseContentPage<TransferInventoryOutErrorItemsViewModel>, IBaseContentPage
    {
        #region Controls
        public ListView errorItems;
        public Grid tableHeader;
        public Grid viewPage;


        #endregion
        public TransferInventoryOutErrorItemsView(IAppServices services) : base(services)
        {
            // Uses ViewModel inside the constructor, so it relies on the base constructor having
            // set it up; the view model's scan button is taken off this page's toolbar.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // Each element of ErrorItems becomes one row, and the row template's bindings ("Sku",
            // "Serial", "ErrorMessage") are resolved against that element.
            errorItems.SetBinding(ListView.ItemsSourceProperty, new Binding("ErrorItems", BindingMode.Default));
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
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
            };

            // Star heights 1 and 10 split the page height 1:11 and 10:11, so the header row gets
            // about 9% and the list about 91%.
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            viewPage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            viewPage.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
            };
            tableHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Header columns share the width 80:80:90:20 out of 270; for example, SKU gets 80/270,
            // about 30%, and the last column about 7%.
            tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            tableHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            Label skuLabel = new Label()
            {
                WidthRequest = 50,
                Text = "SKU"
            };

            Label serialLabel = new Label()
            {
                WidthRequest = 50,
                Text = "Serial"
            };

            Label errorMsgLabel = new Label()
            {
                WidthRequest = 120,
                Text = "Error Message"
            };

            // Empty label that fills the fourth header column, which stands above each row's icon.
            Label btnLabel = new Label()
            {
                WidthRequest = 20,
                Text = ""
            }; 

            tableHeader.Children.Add(skuLabel, 0, 0);
            tableHeader.Children.Add(serialLabel, 1, 0);
            tableHeader.Children.Add(errorMsgLabel, 2, 0);
            tableHeader.Children.Add(btnLabel, 3, 0);



            //SET UP LIST VIEW COLUMNS
            this.errorItems = new ListView
            {
                
                ItemTemplate = new DataTemplate(() =>
                {
                    // Row cells are sized by fixed WidthRequest values (60, 60, 150, 20) in a
                    // horizontal stack, not by the header grid's star columns.
                    var skuColumn = new Label() { WidthRequest = 60 };
                    skuColumn.SetBinding(Label.TextProperty, "Sku");

                    var serialColumn = new Label() { WidthRequest = 60 };
                    serialColumn.SetBinding(Label.TextProperty, "Serial");

                    var errorMesColumn = new Label() { WidthRequest = 150 };
                    errorMesColumn.SetBinding(Label.TextProperty, "ErrorMessage");

                    // The icon has a fixed image source and no binding, so it looks the same in
                    // every row.
                    var errorIcon = new Image
                    {
                        Source = "ellipsis.png",
                        HeightRequest = 20,
                        WidthRequest = 20,
                        Margin = new Thickness(1, 0, 1, 0),
                    };

                    return new ViewCell
                    {
                        View = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                            skuColumn,
                            serialColumn,
                            errorMesColumn,
                            errorIcon
                            }
                        }
                    };



                })
            };







            // Header goes in row 0 (the 1-star row) and the list in row 1 (the 10-star row).
            viewPage.Children.Add(tableHeader, 0, 0);
            viewPage.Children.Add(errorItems, 0, 1);

        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Needs viewPage from CreateControls; if this ran first, a null child would be added.
            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(viewPage);

            Content = absoluteLayout;
        }
        
    }
}
