/*
 * Builds the SKU image tab: a carousel of images bound to the view model's SkuImagesSource, plus,
 * only when Services.Image.AllowDelete is true, a "Take a Product Image" button and a trash button
 * on every card. CreateControls assigns imagesGrid and imagesCarousel, which SetupBindings and
 * InitlizeView then read, so it must be called before them. Button taps are not handled locally
 * but passed to the view model by late-bound calls carrying the "SKU" key. Layout and behaviour
 * match the model image tab apart from the title, the key and the bound property.
 */
using System;
using System.Linq;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using PCLStorage;
using Syncfusion.SfCarousel.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventoryImagesSkuTabView<VM> : BaseTabItem<VM>
    {
        #region Variables
        Grid imagesGrid;
        Button saveBtn;
        Button addImgBtn;
        CarouselView carouselView;
        SfCarousel imagesCarousel;
        #endregion

        /// <summary>
        /// Shadows the base Create so the factory returns this SKU tab type; it just calls the
        /// constructor.
        /// </summary>
        public static new InventoryImagesSkuTabView<VM> Create(VM viewModel)
        {
            return new InventoryImagesSkuTabView<VM>(viewModel);
        }

        public InventoryImagesSkuTabView(VM viewModel) : base(viewModel)
        {
            Title = "SKU";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Rows by index: 0 is the top rule, 1 the capture button, 2 its rule, 3 the carousel;
            // the two fixed rows are 2 units high and the rest size to content.
            imagesGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(2) },
                    new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) },
                    new RowDefinition() { Height = new GridLength(2) },
                    new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) },
                    new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                }
            };

            BoxView boxView = new BoxView()
            {
                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };

            imagesGrid.Children.Add(boxView, 0, 0);

            // Everything added inside this block depends on AllowDelete, so when it is false only
            // the top rule and the carousel appear.
            if (Services.Image.AllowDelete)
            {
                BoxView boxView2 = new BoxView()
                {
                    Color = Color.Black,
                    WidthRequest = 100,
                    HeightRequest = 2
                };

                saveBtn = new Button()
                {
                    Text = $"Add",
                    FontSize = 12,
                    BackgroundColor = Color.SteelBlue,
                    TextColor = Color.White,
                    BorderWidth = 1
                };

                addImgBtn = new Button()
                {
                    Text = $"Take a Product Image",
                    FontSize = 12,
                    BackgroundColor = Color.SteelBlue,
                    TextColor = Color.White,
                    BorderWidth = 1
                };

                addImgBtn.Clicked += AddImgBtn_Clicked;

                imagesGrid.Children.Add(addImgBtn, 0, 1);
                imagesGrid.Children.Add(boxView2, 0, 2);
            }

            // Each 200 by 200 slot hosts a card built by the template below, with a 150 by 150
            // image that keeps its aspect ratio inside it.
            imagesCarousel = new SfCarousel
            {
                ItemHeight = 200,
                ItemWidth = 200,
                ItemTemplate = new DataTemplate(() => {
                    Grid gridCard = new Grid()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        RowDefinitions =
                        {
                            new RowDefinition() { Height = GridLength.Auto },
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition() { Width = GridLength.Star },
                        }
                    };

                    Image imageSource = new Image
                    {
                        Aspect = Aspect.AspectFit,
                        WidthRequest = 150,
                        HeightRequest = 150,
                        HorizontalOptions = LayoutOptions.Center
                    };

                    imageSource.SetBinding(Image.SourceProperty, "Source");
                    gridCard.Children.Add(imageSource, 0, 0);

                    // The trash button is placed in the image's own cell at the top end, so it
                    // floats over the picture and carries that card's item as its binding context.
                    if (Services.Image.AllowDelete)
                    {
                        FAButton deleteImage = new FAButton(FontAwesome.FATrashO)
                        {
                            FontSize = 30,
                            Margin = new Thickness(4, 5, 4, 5),
                            BackgroundColor = Xamarin.Forms.Color.White,
                            TextColor = Color.Black,
                            HorizontalOptions = LayoutOptions.End,
                            VerticalOptions = LayoutOptions.Start,
                            WidthRequest = 50,
                            CornerRadius = 23,
                            Opacity = 0.5,
                            Padding = 2
                        };

                        deleteImage.Clicked += DeleteBtn_Clicked;

                        gridCard.Children.Add(deleteImage, 0, 0);
                    }

                    return gridCard;
                })
            };

            imagesGrid.Children.Add(imagesCarousel, 0, 3);
        }

        /// <summary>
        /// The deleted image is the one bound to the card whose button was tapped, falling back to
        /// the carousel's SelectedIndex when that card's item cannot be found.
        /// </summary>
        private async void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            var index = imagesCarousel?.SelectedIndex;
            var item = (sender as BindableObject)?.BindingContext;
            // An item not found gives -1, and a null carousel or ItemsSource gives null; neither
            // passes the test below, so index keeps SelectedIndex. For items x, y, z with x
            // selected, tapping z's card deletes index 2, not 0.
            var position = imagesCarousel?.ItemsSource?.Cast<object>().ToList().IndexOf(item);
            if (item != null && position >= 0)
                index = position;
            // The call binds at run time, so the view model must provide a DeleteImage matching a
            // string and a nullable int, or a runtime binder exception is thrown.
            dynamic viewModel = ViewModel;
            viewModel.DeleteImage("SKU", index);
        }

        private void AddImgBtn_Clicked(object sender, EventArgs e)
        {
            // Bound at run time, like the delete call; the view model's TakeAnImage decides how
            // the picture is captured and where it is stored for "SKU".
            dynamic viewModel = ViewModel;
            viewModel.TakeAnImage("SKU");
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // Depends on CreateControls having created imagesCarousel; the items of
            // SkuImagesSource are what the template's Source binding reads.
            imagesCarousel.SetBinding(SfCarousel.ItemsSourceProperty, "SkuImagesSource");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            var viewList = ViewList.Create();
            // The ViewList holds only the image grid, and Layout from the base class turns it into
            // the tab's content.
            viewList.AddView(imagesGrid);
            Content = Layout(viewList, 0, 0);
        }
    }
}
