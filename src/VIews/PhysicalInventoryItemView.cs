/*
 * Code-built page that shows one item's description under the title "Item Details". It uses the
 * BaseContentPage overrides: CreateControls builds the controls, SetupBindings binds the
 * description label to the view model's Description, and InitlizeView sets the page content.
 * SetupBindings and InitlizeView both use fields that CreateControls assigns, so CreateControls
 * has to run before either of them.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class PhysicalInventoryItemView : BaseContentPage<PhysicalInventoryItemViewModel>, IBaseContentPage
    {
        Grid itemGrid;
        Grid descriptionGrid;
        Label descriptionValue;

        StackLayout stackLayout;

        public PhysicalInventoryItemView(IAppServices services)
            : base(services)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            descriptionValue.SetBinding(Label.TextProperty, "Description");
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Item Details";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            Label test = new Label();
            test.Text = "Test";

            stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1
            };

            // A grid with one star-sized row and two equal star-sized columns.
            descriptionGrid = new Grid() { RowSpacing = 0 };
            descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            descriptionValue = new Label();

            // Grid.Children.Add takes the column first and then the row. The caption goes in
            // column 0, row 0, and the value goes below it in column 0, row 1.
            descriptionGrid.Children.Add(new Label() { Text = "Description: " }, 0, 0);
            descriptionGrid.Children.Add(descriptionValue, 0, 1);
            stackLayout.Children.Add(descriptionGrid);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The stack built in CreateControls becomes the page content here, wrapped by the base
            // Layout and ViewList helpers.
            Content = Layout(
                ViewList.AddView(ViewList.Create(null), stackLayout),
                LayoutOptions.FillAndExpand,
                0, 0
                );
        }
    }
}
