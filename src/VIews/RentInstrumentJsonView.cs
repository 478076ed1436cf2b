/*
 * Shows a rent-instrument form whose fields the view model builds, followed by a payment-type
 * radio group and a Submit button. CreateControls creates the Reset toolbar item, the form's stack
 * layout, two separators, three radio buttons and Submit. The stack layout is stored on the view
 * model so that BuildCustomForm, called from InitlizeView, can fill it before the page is laid
 * out. A radio change writes the checked button's text to PaymentType. Submit either shows the
 * first validation message or calls the API. The root page's gesture is switched off while this
 * page is visible and switched back on when it disappears.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using Syncfusion.SfDataGrid.XForms;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using Syncfusion.XForms.Buttons;
using Newtonsoft.Json;

namespace ZendaDex.Core.Views
{
    public class RentInstrumentJsonView : BaseContentPage<RentInstrumentJsonViewModel>, IBaseContentPage
    {
        Button submitForm;
        public Label radioLbl;
        public SfRadioGroup radioForm;
        public SfRadioButton noPayButton;
        public BoxView separator;
        public BoxView separator2;

        public RentInstrumentJsonView(IAppServices service) : base(service)
        {
        }

        public RentInstrumentJsonView(IAppServices service, object data) : base(service, data)
        {
            // Only the constructor that receives data removes the view model's scan toolbar item
            // from this page.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The main page is cast to RootPage, so any other kind of main page throws an
            // InvalidCastException here.
            var rootPage = ((RootPage)Application.Current.MainPage);
            rootPage.IsGestureEnabled = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var rootPage = ((RootPage)Application.Current.MainPage);
            rootPage.IsGestureEnabled = true;
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // The No Payment choice shows or hides with NoPayVisible, while the other two choices
            // stay visible.
            noPayButton.SetBinding(IsVisibleProperty, nameof(ViewModel.NoPayVisible));
        }


        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.Title = "Rent Instrument";
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
        }

        public override void CreateControls()
        {
            base.CreateControls();

            ViewModel.ResetButton = new ToolbarItem();
            ViewModel.ResetButton.Command = ViewModel.OnReloadRecords;
            ViewModel.ResetButton.Text = "Reset";
            ToolbarItems.Add(ViewModel.ResetButton);

            // Lives on the view model, because BuildCustomForm adds the generated form fields to
            // it.
            ViewModel.formStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5,5,5,5),
                Spacing = 10
            };

            separator = new BoxView() { Color = Color.Black };
            separator.WidthRequest = 100;
            separator.HeightRequest = 2;
            // Only the first separator gets a top margin, which spaces it from the form above.
            separator.Margin = new Thickness(0, 10, 0, 0);

            separator2 = new BoxView() { Color = Color.Black };
            separator2.WidthRequest = 100;
            separator2.HeightRequest = 2;

            radioForm = new SfRadioGroup()
            {
                Orientation = StackOrientation.Horizontal,
            };
            radioForm.Margin = new Thickness(20, 20, 0, 20);
            var achButton = new SfRadioButton
            {
                Text = "ACH",
                FontSize = 20,
            };
            var creditCardBtn = new SfRadioButton
            {
                Text = "Credit Card",
                IsChecked = true,
                FontSize = 20,
            };
            noPayButton = new SfRadioButton
            {
                Text = "No Payment",
                FontSize = 20,
            };
            // All three buttons share one handler, and only the newly checked button writes
            // PaymentType.
            achButton.StateChanged += AchButton_StateChanged;
            creditCardBtn.StateChanged += AchButton_StateChanged;
            noPayButton.StateChanged += AchButton_StateChanged;

            radioForm.Children.Add(creditCardBtn);
            radioForm.Children.Add(achButton);
            radioForm.Children.Add(noPayButton);

            submitForm = new Button
            {
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Submit",
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                BorderColor = Color.Gray,
                Margin = 10
            };
            submitForm.Clicked += (object sender, EventArgs e) =>
            {
                // A null result means every required field is filled. Otherwise the result is the
                // message shown in the alert, and the API is not called.
                string validReq = ViewModel.jsonForm.ValdiateRequired();
                if (validReq != null)
                {
                    this.DisplayAlert("Required", validReq, "OK");
                }
                else
                {
                    this.ViewModel.CallAPI();
                }
            };
        }

        private void AchButton_StateChanged(object sender, StateChangedEventArgs e)
        {
            // The sender is cast to SfRadioButton, so a sender of another type throws before the
            // null check.
            SfRadioButton radioBtn = (SfRadioButton)sender;
            if (radioBtn == null)
            {
                return;
            }
            else
            {
                // Unchecking a button writes nothing, so PaymentType keeps the text of the button
                // that became checked, such as "ACH".
                if ((bool)radioBtn.IsChecked)
                {
                    ViewModel.PaymentType = radioBtn.Text;
                }
            }
        }


        public override void InitlizeView()
        {
            base.InitlizeView();

            // The form is filled before its stack layout is placed in the page.
            ViewModel.BuildCustomForm();

            // Places the controls top to bottom: form, separator, payment choices, separator,
            // Submit.
            Content = Layout(ViewList.Create()
                .AddView(ViewModel.formStackLayout)
                .AddView(separator)
                .AddView(radioForm)
                .AddView(separator2)
                .AddView(submitForm)
                );
        }
    }
}
