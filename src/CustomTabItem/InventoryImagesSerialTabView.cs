/*
 * Builds a tab titled "Serial" that shows the view model's SerialImagesSource as a carousel of
 * images, with a button for taking a new image and a trash button on each image. CreateControls
 * builds the grid and carousel. SetupBindings then binds the carousel's items, and InitlizeView
 * sets the grid as Content; both read fields that CreateControls sets, so it has to run before
 * them. The take-image button and the per-image delete buttons appear only when
 * Services.Image.AllowDelete is true. Clicks are passed to the view model: TakeAnImage for a new
 * image, or DeleteImage with the clicked item's index.
 */
namespace ZendaDex.Core.CustomTabItem
{
    using System;
    using System.Linq;
    using ZendaDex.Core.ViewModels;
    using ZendaDex.Core.Classes;
    using ZendaDex.Core.Controls;
    using ZendaDex.Core.Extensions;
    using Syncfusion.SfCarousel.XForms;
    using Syncfusion.SfDataGrid.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Inventory images serial tab view.
    /// </summary>
    /// <typeparam name="VM">The 1st type parameter.</typeparam>
    public partial class InventoryImagesSerialTabView<VM>
        : BaseTabItem<VM> where VM : InventoryImagesViewModel
    {
        /// <summary>
        /// The images grid.
        /// </summary>
        private Grid imagesGrid;

        /// <summary>
        /// The save button.
        /// </summary>
        private Button saveBtn;
        /// <summary>
        /// The add image button.
        /// </summary>
        private Button addImgBtn;

        /// <summary>
        /// The carousel view.
        /// </summary>
        private CarouselView carouselView;

        /// <summary>
        /// The images carousel.
        /// </summary>
        private SfCarousel imagesCarousel;

        /// <summary>
        /// Create the specified viewModel.
        /// </summary>
        /// <returns>The create.</returns>
        /// <param name="viewModel">View model.</param>
        public static InventoryImagesSerialTabView<VM> Create(VM viewModel)
        {
            // Factory that only forwards to the constructor; it adds no setup of its own.
            return new InventoryImagesSerialTabView<VM>(viewModel);
        }

        public InventoryImagesSerialTabView(VM viewModel) : base(viewModel)
        {
            // The text shown on this tab.
            Title = "Serial";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        /// <inheritdoc />
        public override void CreateControls()
        {
            base.CreateControls();

            // Rows top to bottom: a 2-unit line, the take-image button, another 2-unit line, the
            // carousel, and a final Auto row. When AllowDelete is false, the Auto row for the
            // button collapses, but row 2 still takes its 2 units.
            this.imagesGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(2) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(2) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                },
            };

            var topLine1 = new BoxView { Color = Color.Black, WidthRequest = 100, HeightRequest = 2 };
            this.imagesGrid.Children.Add(topLine1, 0, 0);
            // The same flag also decides whether each carousel item gets a delete button, so both
            // controls depend on one permission.
            if (this.Services.Image.AllowDelete)
            {
                var topLine2 = new BoxView { Color = Color.Black, WidthRequest = 100, HeightRequest = 2 };
                this.saveBtn = new Button { Text = "Add", FontSize = 12, BackgroundColor = Color.SteelBlue, TextColor = Color.White, BorderWidth = 1 };
                this.addImgBtn = new Button { Text = "Take a Product Image", FontSize = 12, BackgroundColor = Color.SteelBlue, TextColor = Color.White, BorderWidth = 1 };
                this.addImgBtn.Clicked += this.AddImgBtn_Clicked;
                this.imagesGrid.Children.Add(this.addImgBtn, 0, 1);

                this.imagesGrid.Children.Add(topLine2, 0, 2);
            }

            // Each item slot is 200×200, and the template's 150×150 image fits inside it.
            this.imagesCarousel = new SfCarousel() { ItemHeight = 200, ItemWidth = 200 };

            // The template is invoked once per item. Each grid it returns takes that item as its
            // BindingContext, which the image binding and the delete handler rely on.
            this.imagesCarousel.ItemTemplate = new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                };

                var image = new Image()
                {
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 150,
                    HeightRequest = 150,
                    HorizontalOptions = LayoutOptions.Center,
                };

                // Each carousel item must expose a Source property for the image to show.
                image.SetBinding(Image.SourceProperty, "Source");
                grid.Children.Add(image, 0, 0);

                // The flag is read each time an item is built, not once per view. Items built
                // after the flag changes follow its new value.
                if (this.Services.Image.AllowDelete)
                {
                    // The button shares cell (0,0) with the image and is aligned top-end, so it
                    // sits semi-transparent over the image's corner.
                    FAButton deleteBtn = new FAButton(FontAwesome.FATrashO)
                    {
                        FontSize = 30,
                        Margin = new Thickness(4, 5, 4, 5),
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        WidthRequest = 50,
                        CornerRadius = 23,
                        Opacity = 0.5,
                        Padding = 2,
                    };
                    // One handler serves every item; it finds the item through the button's
                    // BindingContext, not through the button instance.
                    deleteBtn.Clicked += this.DeleteBtn_Clicked;
                    grid.Children.Add(deleteBtn, 0, 0);
                }

                return grid;
            });

            this.imagesGrid.Children.Add(this.imagesCarousel, 0, 3);
        }

        /// <summary>
        /// Handles the delete button clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private async void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the item it sits on, so that item's position in the
            // carousel's source decides which image is deleted. The index is null when the
            // carousel has not been created.
            var item = (sender as BindableObject)?.BindingContext;
            // IndexOf copies the source to a list on each click. For example, clicking the third
            // item gives 2, and an item not in the source gives -1, which is still passed on.
            var selectedIndex = this.imagesCarousel?.ItemsSource?.Cast<object>().ToList().IndexOf(item);
            ViewModel.DeleteImage(selectedIndex);
        }

        /// <summary>
        /// Handles the add image button clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void AddImgBtn_Clicked(object sender, EventArgs e)
        {
            // Passes the fixed tag "SERIAL"; TakeAnImage decides what that tag selects.
            ViewModel.TakeAnImage("SERIAL");
        }

        /// <inheritdoc/>
        public override void SetupBindings()
        {
            base.SetupBindings();

            // Setting the items later through this binding replaces the carousel contents. A null
            // imagesCarousel here means CreateControls has not run yet.
            this.imagesCarousel.SetBinding(SfCarousel.ItemsSourceProperty, "SerialImagesSource");
        }

        /// <summary>
        /// Initializes the content.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();

            // imagesGrid must already exist, or a null view is added to the layout.
            this.Content = this.Layout(ViewList.AddView(ViewList.Create(null), this.imagesGrid, false), 0, 0);
        }
    }
}
