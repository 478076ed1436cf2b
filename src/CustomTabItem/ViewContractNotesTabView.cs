/*
 * Builds a read-only tab titled "Notes" that shows one label bound to a Notes property. The label
 * sits in a padded white grid, which is wrapped in a scroll view so long text can scroll.
 * CreateControls builds the grid, label and scroll view. InitlizeView then puts the scroll view
 * into a white stack layout as the tab's content, so CreateControls must run first.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public class ViewContractNotesTabView<VM> : BaseTabItem<VM>
    {
        private Grid tableHeader;
        private Grid viewPage;
        private ScrollView scrollNotes;

        public static ViewContractNotesTabView<VM> Create(VM viewModel)
        {
            return new ViewContractNotesTabView<VM>(viewModel);
        }

        public ViewContractNotesTabView(VM viewModel) : base(viewModel)
        {
            Title = "Notes";
        }
        public override void CreateControls()
        {
            base.CreateControls();

            // Row 0 is a fixed 15-unit gap and row 1 is the only star row, so its 400 weight has
            // no relative effect. Row 1 takes all the height left after the 15 units, the 1-unit
            // row spacing and 10 units of padding on top and bottom.
            viewPage = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,

                RowDefinitions = {   new RowDefinition{ Height=15},
                                new RowDefinition{ Height = new GridLength(400, GridUnitType.Star)}},


                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }

            };

            var lblNotes = new Label { WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand };
            // The path is resolved against the tab's binding context, so the text follows that
            // object's Notes value.
            lblNotes.SetBinding(Label.TextProperty, "Notes");
            lblNotes.FontSize = 16;

            viewPage.Children.Add(lblNotes, 0, 1);

            // The scroll view wraps the whole grid rather than the label alone, so the top gap
            // scrolls away together with the text.
            scrollNotes = new ScrollView
            {
                Content = viewPage
            };
        }

        public override void SetupBindings()
        {

            base.SetupBindings();


        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = 0
            };
            content.Children.Add(scrollNotes);
            Content = content;
        }
    }
}
