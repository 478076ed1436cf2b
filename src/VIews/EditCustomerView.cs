/*
 * Builds the edit-customer page in code rather than XAML. CreateControls makes an empty stack
 * layout, keeps it on the view model for the form to fill, and creates a submit button.
 * InitlizeView stacks the form above the button and sets that as the page content, so it needs
 * both controls to exist already. On submit, the view model's jsonForm is checked for required
 * fields. A non-null result is the message shown in a "Required" alert and stops the submit. Only
 * a null result lets CallAPI run.
 */
using System;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Views
{
    public class EditCustomerView : BaseContentPage<EditCustomerViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Created in CreateControls and placed under the form in InitlizeView.
        /// </summary>
        Button submitForm;

        public EditCustomerView(IAppServices service)
        : base(service, null)
        {
        }

        public EditCustomerView(IAppServices service, object data)
        : base(service, data)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }



        public override void StyleView()
        {
            base.StyleView();
        }
        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Edit Customer";
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

        }

        public override void CreateControls()
        {
            base.CreateControls();

            var vm = ViewModel;

            // Stored on the view model rather than the page, so the view model's form code can add
            // fields to it.
            vm.formStackLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(5, 5, 5, 5), Spacing = 10 };

            submitForm = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Submit",
                BorderColor = Color.Gray,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
            submitForm.Clicked += (object sender, EventArgs e) => {
                var validate = ViewModel.jsonForm.ValdiateRequired();
                // Any non-null string counts as a failed check and is used as the alert text.
                if(validate != null)
                {
                    this.DisplayAlert("Required", validate, "OK");
                    return;
                }
                ViewModel.CallAPI();
            };
        }


        public override void InitlizeView()
        {
            base.InitlizeView();
            // The form is added first and the button second, so the button sits below the form.
            // Neither part scrolls on its own.
            this.Content = Layout(ViewList.AddView(ViewList.AddView(ViewList.Create(), ViewModel.formStackLayout, enableScrolling: false), submitForm, enableScrolling: false), 0, 0);
        }
    }
}
