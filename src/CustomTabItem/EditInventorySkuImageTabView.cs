/*
 * Builds the SKU image tab: a button that asks the view model for a new photo, and a carousel of
 * the current photos, each with an overlaid trash button. CreateControls must run before
 * SetupBindings and InitlizeView, because those bind and place the controls it creates. The
 * carousel shows whatever SkuImagesSource holds. A trash click turns the tapped item into its
 * index in that source and sends it to the view model with the SKU tag. The view-model calls are
 * dynamic and are resolved only when the button is clicked.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Models;
using Syncfusion.SfCarousel.XForms;
using System;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class EditInventorySkuImageTabView<VM> : BaseTabItem<VM>
    {
        private Grid imagesGrid;
        private Button saveBtn;
        private Button addImgBtn;
        private CarouselView carouselView;
        private SfCarousel imagesCarousel;

        public static EditInventorySkuImageTabView<VM> Create(VM viewModel)
        {
            return new EditInventorySkuImageTabView<VM>(viewModel);
        }

        public EditInventorySkuImageTabView(VM viewModel) : base(viewModel)
        {
            Title = "SKU Images";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Rows 0 to 3 take a 2-unit black rule, the capture button, another rule and the
            // carousel, all in one star column that fills the width.
            imagesGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(2)},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = new GridLength(2)},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = GridLength.Star }
                }
            };

            var topBoxView = new BoxView { Color = Color.Black, WidthRequest = 100, HeightRequest = 2 };
            var bottomBoxView = new BoxView { Color = Color.Black, WidthRequest = 100, HeightRequest = 2 };

            saveBtn = new Button
            {
                Text = "Add",
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,

                BorderWidth = 1,
                FontSize = 12
            };

            addImgBtn = new Button
            {
                Text = "Take a Product Image",
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1,
                FontSize = 12,
            };

            // The 200 by 200 slots leave room around the 150 by 150 thumbnail image.
            imagesCarousel = new SfCarousel
            {
                ItemHeight = 200,
                ItemWidth = 200
            };
            // Called once for each item shown, so each thumbnail has its own button, and every
            // button is routed to the single DeleteBtn_Clicked.
            imagesCarousel.ItemTemplate = new DataTemplate(() =>
            {
                var saveThumbnailGrid = new Grid()
                {
                    VerticalOptions = LayoutOptions.Start,
                    RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width =  GridLength.Star}
                    }
                };
                var deleteFAButton = new FAButton(FontAwesome.FATrashO)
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
                    Padding = 2
                };
                deleteFAButton.Clicked += DeleteBtn_Clicked;
                // Each thumbnail reads a property named Source from its item, and AspectFit scales
                // the photo to fit inside 150 by 150 without cropping.
                var templateImage = new Image
                {
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 150,
                    HeightRequest = 150,
                    HorizontalOptions = LayoutOptions.Center
                };
                templateImage.SetBinding(Image.SourceProperty, "Source");
                // Both controls occupy cell 0,0. Because the button is added after the image, it
                // sits above it at the top-right, half transparent.
                saveThumbnailGrid.Children.Add(templateImage, 0, 0);
                saveThumbnailGrid.Children.Add(deleteFAButton, 0, 0);
                return saveThumbnailGrid;
            });

            imagesGrid.Children.Add(topBoxView, 0, 0);
            imagesGrid.Children.Add(addImgBtn, 0, 1);
            imagesGrid.Children.Add(bottomBoxView, 0, 2);
            imagesGrid.Children.Add(imagesCarousel, 0, 3);


            // Delete buttons are wired per item inside the template, so only the capture button is
            // hooked up here.
            addImgBtn.Clicked += AddImgBtn_Clicked;
        }

        private async void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            // The clicked delete button belongs to a template copy whose BindingContext is the
            // item it sits on, so that item's position in the source decides which photo is removed.
            var item = (sender as BindableObject)?.BindingContext;
            // The index is null if the carousel or its ItemsSource is null, -1 if the tapped item
            // is absent, and otherwise its zero-based position. With four photos, tapping the
            // first one's trash gives 0.
            var selIndex = imagesCarousel?.ItemsSource?.Cast<object>().ToList().IndexOf(item);
            ((dynamic)ViewModel).DeleteImage("SKU", selIndex);
        }

        private void AddImgBtn_Clicked(object sender, EventArgs e)
        {
            ((dynamic)ViewModel).TakeAnImage("SKU");
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // Resolved by name against the binding context at run time, so a missing property
            // leaves the carousel empty without an error.
            imagesCarousel.SetBinding(SfCarousel.ItemsSourceProperty, "SkuImagesSource");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The grid goes through ViewList and Layout to become the tab's content.
            // CreateControls must already have set imagesGrid.
            Content = Layout(ViewList.AddView(ViewList.Create(null), imagesGrid));
        }
    }
}
