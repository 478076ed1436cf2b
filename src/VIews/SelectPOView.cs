/*
 * Lets the user choose a purchase order number either by typing it and pressing Submit or by
 * tapping one in a list of the view model's POs. Both paths write the number to
 * Services.PointOfSale.PoNumber and then pop this page, so the page that opened it can read the
 * choice. CreateControls builds the entry grid and the list and wires their events, and
 * InitlizeView places both on the page, so CreateControls has to run before InitlizeView.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Plugin.Settings;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public partial class SelectPOView : BaseContentPage<SelectPOViewModel>, IBaseContentPage
    {
        ListView customerPOList;
        Grid customerPoGrid;
        Entry poNumEntry;
        private Label lblEntry;
        private Button submitButton;

        public SelectPOView(IAppServices service) : base(service) 
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }
        /// <summary>
        /// Same as the other constructor but also passes data on to the base page.
        /// </summary>
        public SelectPOView(IAppServices service, object data): base(service, data)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        //Use this method to set up bindings on controls to objects this is
        //separate from the creation of controls so that we have a place we can guarantee
        //that the view model and view will be bound so that clean up data will happen.
        //(mostly resetting/ clearing properties to their default or empty state.)
        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        //Use this method to apply final styling to controls.
        public override void StyleView()
        {
            base.StyleView();
        }

        //Use this method to load in or reset values on controls
        public override void LoadContent()
        {
            base.LoadContent();
            // Turns the navigation bar on so the title and back navigation show on this page.
            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Select PO#";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            poNumEntry = new Entry()
            {
                TextColor = IOC.Services.Branding.BrandingColors.EditTextColor.ToColor(),
                BackgroundColor = IOC.Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
                Placeholder = "Enter PO#"
            };

            lblEntry = new Label
            {
                TextColor = IOC.Services.Branding.BrandingColors.LabelColor.ToColor(),
                Text = "Enter PO#"
            };
            var boxView = new BoxView
            {
                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2
            };
            // Pressing the button runs SubmitButton_Clicked, which checks the typed number before
            // using it.
            submitButton = new CustomButton("Submit")
            {
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
            };
            submitButton.Clicked += SubmitButton_Clicked;


            // Three fixed rows: 50 for the entry, 50 for the button and 2 for the black BoxView,
            // which draws a thin dividing line; the single star column spans the full width
            // whatever its weight.
            customerPoGrid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 5,
                Padding = (0),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,

                RowDefinitions =
                {
                    new RowDefinition{ Height = (50)},
                    new RowDefinition{ Height = (50)},
                    new RowDefinition{ Height = (2)},
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) }
                },

            };

            customerPoGrid.Children.Add(poNumEntry, 0, 0);
            customerPoGrid.Children.Add(submitButton, 0, 1);
            customerPoGrid.Children.Add(boxView, 0, 2);

            // Rows come from the view model's ItemFunc template and may differ in height; nothing
            // is selected at first, so the first tap raises ItemSelected.
            customerPOList = new ListView
            {
                ItemsSource = ViewModel.POs,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorColor = this.Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null
            };
            customerPOList.ItemSelected += CustomerPOList_ItemSelected;


        }

        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            // With an empty entry the user is told to type or pick a PO, and the method returns,
            // leaving PoNumber unchanged and the page open.
            if(poNumEntry.Text.IsEmpty())
            {
                await DisplayAlert("Alert!", "Please enter a PO number or select one below", "Ok");
                return;
            }
            // A typed number is stored as entered, with no check against the listed POs.
            this.Services.PointOfSale.PoNumber = poNumEntry.Text;
            Services.Navigation.Pop();
        }

        public void CustomerPOList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires when the selection is cleared to null, and that case is
            // ignored here.
            if (e.SelectedItem != null)
            {
                // Expects every list item to be a CustomerPO, since the as cast gives null for any
                // other type.
                var selectedpo = e.SelectedItem as CustomerPO;
                Services.PointOfSale.PoNumber = selectedpo.PoNumber;
                Services.Navigation.Pop();
            }
        }


        public override void InitlizeView()
        {
            base.InitlizeView();
            // Nests two AddView calls so the view list gets the entry grid first and the PO list
            // second, and hands that list to Layout to build the page content.
            Content = Layout(ViewList.AddView(ViewList.AddView(ViewList.Create(), customerPoGrid), customerPOList));
        }

    }
}
