/*
 * Shows a product's SKU images in a carousel and, when Services.Image.AllowDelete is true, adds a
 * button for taking a new image and a trash button on each image card. CreateControls builds the
 * grid and the carousel, SetupBindings points the carousel at the view model's ModelImagesSource,
 * and InitlizeView makes the grid the tab's content. Both SetupBindings and InitlizeView use
 * fields that CreateControls assigns, so CreateControls has to run first. Neither button acts
 * here: each forwards to the view model through a dynamic call tagged "MODEL".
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
    public partial class InventoryImagesModelTabView<VM> : BaseTabItem<VM>
    {
        #region Variables
        Grid imagesGrid;
        Button saveBtn;
        Button addImgBtn;
        CarouselView carouselView;
        SfCarousel imagesCarousel;
        #endregion

        /// <summary>
        /// Hides the base Create with new so callers get this concrete tab type back; it only
        /// forwards to the constructor.
        /// </summary>
        public static new InventoryImagesModelTabView<VM> Create(VM viewModel)
        {
            return new InventoryImagesModelTabView<VM>(viewModel);
        }

        public InventoryImagesModelTabView(VM viewModel) : base(viewModel)
        {
            Title = "Model";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Row 0 holds the top rule, rows 1 and 2 the capture button and its rule, and row 3
            // the carousel, all in one star column; the Children.Add calls below use these row
            // numbers, so inserting or removing a row means renumbering them.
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

            // With AllowDelete false, rows 1 and 2 get no children: the Auto row collapses to
            // nothing but the fixed row still takes 2 units of height.
            if (Services.Image.AllowDelete)
            {
                BoxView boxView2 = new BoxView()
                {
                    Color = Color.Black,
                    WidthRequest = 100,
                    HeightRequest = 2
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

            // The template builds one card per item of ItemsSource, and that item becomes the
            // card's binding context, so each item needs a Source property for the image binding.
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

                    // The trash button shares cell 0,0 with the image and is aligned to the top
                    // end, so it overlays the picture; it inherits the card's binding context,
                    // which DeleteBtn_Clicked uses to find the item.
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
        /// The button's binding context is the image of its card; its position in the carousel's
        /// items decides what gets deleted, falling back to the selected index if it is not found.
        /// </summary>
        private async void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            var index = imagesCarousel?.SelectedIndex;
            var item = (sender as BindableObject)?.BindingContext;
            // IndexOf returns -1 for a missing item, and the chain yields null when the carousel
            // or ItemsSource is null; both fail the check below, since a lifted comparison with
            // null is false. With items a, b, c and b selected, tapping the card of c gives index
            // 2.
            var position = imagesCarousel?.ItemsSource?.Cast<object>().ToList().IndexOf(item);
            if (item != null && position >= 0)
                index = position;
            // dynamic defers member lookup to run time, so whatever type VM is must have a
            // DeleteImage that accepts a string and this nullable index, or the call throws.
            dynamic viewModel = ViewModel;
            viewModel.DeleteImage("MODEL", index);
        }

        private void AddImgBtn_Clicked(object sender, EventArgs e)
        {
            // Resolved at run time like DeleteImage; taking and storing the picture is left to the
            // view model's TakeAnImage under the "MODEL" key.
            dynamic viewModel = ViewModel;
            viewModel.TakeAnImage("MODEL");
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // imagesCarousel must already exist here, otherwise SetBinding is called on null.
            imagesCarousel.SetBinding(SfCarousel.ItemsSourceProperty, "ModelImagesSource");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The grid is wrapped in a ViewList and passed to the base class's Layout, whose
            // result becomes the tab content.
            var viewList = ViewList.Create();

            viewList.AddView(imagesGrid);

            Content = Layout(viewList, 0, 0);
        }
    }
}
