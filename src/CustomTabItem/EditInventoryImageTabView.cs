/*
 * Shows the product images of an inventory item in a carousel, with a button to take a new photo
 * and a delete button on each image. CreateControls builds the layout and the item template,
 * SetupBindings binds the carousel's items to ModelImagesSource, and InitlizeView sets the grid as
 * the tab content. Taking and deleting both go to the view model under the image group "MODEL";
 * for deletion, the view sends the position of the pressed image in the carousel's items.
 */
using System;
using System.Linq;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using Xamarin.Forms;
using Syncfusion.SfCarousel.XForms;
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.CustomTabItem
{
    /// <summary>
    /// Tab page for product images; its view model must derive from InventoryImagesViewModel, which
    /// supplies TakeAnImage, DeleteImage and the bound image source.
    /// </summary>
    public class EditInventoryImageTabView<VM> : BaseTabItem<VM> where VM : InventoryImagesViewModel
    {

        Grid imagesGrid;
        Button saveBtn;
        Button addImgBtn;
       
        CarouselView carouselView;

        SfCarousel imagesCarousel;


        public static EditInventoryImageTabView<VM> Create(VM viewModel)
        {
            return new EditInventoryImageTabView<VM>(viewModel);
        }

        public EditInventoryImageTabView(VM viewModel) : base(viewModel)
        {
            Title = "Images";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;
        
        public override void CreateControls()
        {
            base.CreateControls();
            // One star column; rows are a divider, the photo button, a divider and the carousel.
            // The fifth row gets no child.
            imagesGrid = new Grid()
            {

                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                    {
                        new RowDefinition{ Height = new GridLength(2, GridUnitType.Absolute) },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Absolute) },
                        
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = GridLength.Star}
                    }
            };

            BoxView line1 = new BoxView
            {

                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };

            BoxView line2 = new BoxView
            {

                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };

            


            saveBtn = new Button()
            {
                Text = "Add",
                FontSize = 12,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1

            };

            addImgBtn = new Button()
            {
                Text = "Take a Product Image",
                FontSize = 12,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                BorderWidth = 1

            };

            // Each carousel item is a fixed 200 by 200 box holding a 150 by 150 image.
            imagesCarousel = new SfCarousel() { ItemHeight = 200, ItemWidth = 200 };

            // The template runs once per item, so each item gets its own delete button whose
            // binding context is that item.
            imagesCarousel.ItemTemplate = new DataTemplate(() =>
            {
                var itemGrid = new Grid
                {

                    VerticalOptions = LayoutOptions.Start,
                    RowDefinitions =
                     {
                      new RowDefinition { Height = GridLength.Auto },
                    },
                    ColumnDefinitions = {
                    new ColumnDefinition {Width = GridLength.Star}
                  }
                };

                // Aligned End and Start and half transparent, it sits over the image's top right
                // corner rather than beside it.
                FAButton deleteToolBtn = new FAButton(FontAwesome.FATrashO)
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

                // The handler deletes the photo bound to the button that was pressed.
                deleteToolBtn.Clicked += DeleteBtn_Clicked;

                var image = new Image { Aspect = Aspect.AspectFit, WidthRequest = 150, HeightRequest = 150, HorizontalOptions = LayoutOptions.Center };

                // Each item's image comes from its "Source" property, so items in
                // ModelImagesSource need that property.
                image.SetBinding(Image.SourceProperty,
                                   "Source");

                itemGrid.Children.Add(image, 0, 0);
                // Placed in the same cell as the image and added after it, so the button is drawn
                // on top.
                itemGrid.Children.Add(deleteToolBtn, 0,0);
                return itemGrid;
            });

            imagesGrid.Children.Add(line1, 0, 0);
            imagesGrid.Children.Add(addImgBtn, 0, 1);
            imagesGrid.Children.Add(line2, 0, 2);
            imagesGrid.Children.Add(imagesCarousel,0,3);


            addImgBtn.Clicked += AddImgBtn_Clicked;



        }


        private async void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            // The pressed button's item gives the index, passed through as a nullable int, so the
            // view model gets null when the carousel is missing.
            var item = (sender as BindableObject)?.BindingContext;
            // Example: with three items in the source, pressing the third one's button makes
            // IndexOf return 2, so DeleteImage("MODEL", 2) is called; an item not found in the
            // list gives -1.
            var select = imagesCarousel?.ItemsSource?.Cast<object>().ToList().IndexOf(item);
            ViewModel.DeleteImage("MODEL",select);
           
        }

        /// <summary>
        /// The photo goes to the "MODEL" group, the same group the delete handler uses.
        /// </summary>
        private void AddImgBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.TakeAnImage("MODEL");

        }

        /// <summary>
        /// Must run after CreateControls, since it binds the carousel built there; the items appear
        /// once ModelImagesSource has a value on the binding context.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();

            imagesCarousel.SetBinding(SfCarousel.ItemsSourceProperty, "ModelImagesSource");
           
        }

        
        /// <summary>
        /// Unlike the barcode tab, no load call is made here, so the carousel shows whatever
        /// ModelImagesSource already holds.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();

            Content = Layout(ViewList.AddView(ViewList.Create(null), imagesGrid, false), 0);
        }

    }
}
