/*
 * Shows a form generated from the embedded "fullform.json" resource and lets the user submit it.
 * The constructor adds a "Reload" toolbar item bound to the view model's OnReloadRecords command.
 * InitlizeView parses the resource, has JsonForm.JsonForm fill a StackLayout with its fields, and
 * places a Submit button under it. On submit, required fields are checked first, and only a
 * passing form is turned back into JSON, shown in an alert and written to the console.
 */
using System;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Models.RestResponseModel.RestResponseModels;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using MobileLayout = ZendaDex.Core.Models.RestResponseModel.RestResponseModels.MobileLayout;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Models;
using Newtonsoft.Json;
using ZendaDex.Core.JsonForm;
using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.Views
{
    public class JsonTestFormView : BaseContentPage<JsonTestFormViewModel>, IBaseContentPage
    {
        public JsonTestFormView(IAppServices service) : base(service)
        {
            // Uses ViewModel right after the base constructor and keeps the item on it as well as
            // in the toolbar; a null ViewModel at this point would throw.
            ViewModel.ReloadButton = new ToolbarItem { Command = ViewModel.OnReloadRecords, Text = "Reload" };
            ToolbarItems.Add(ViewModel.ReloadButton);
        }
        #region View Setup
        public override void SetupBindings()
        {
            base.SetupBindings();
        }
        public override void StyleView()
        {
            base.StyleView();
        }

        #region View Loading

        public override void LoadContent()
        {
            base.LoadContent();

            this.Title = "Json Test Form";
            NavigationPage.SetHasNavigationBar(this, true);
        }
        public override void CreateControls()
        {
            base.CreateControls();
        }
        public override void InitlizeView()
        {
            base.InitlizeView();

            // The same resource is parsed into two types; only the Form instance builds the
            // controls and supplies returnurl on submit.
            var form = Helpers.JsonHelper.LoadResourcesFromAssembly<Form>("fullform.json");
            var restForm = Helpers.JsonHelper.LoadResourcesFromAssembly<MobileLayout>("fullform.json");
            var f2 = JsonConvert.SerializeObject(restForm);
            var stack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 5, 5, 5),
                Spacing = 10,
            };
            var m = new JsonForm.JsonForm(this.ViewModel.ContentPage);
            // The generator adds its controls into the stack and keeps their state, so the click
            // handler below must use this same instance m to validate and read values.
            m.CreateJsonForm(form, stack, null, null);


            Button buttonSubmit = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Submit"
            };
            buttonSubmit.Clicked += (sender, e) =>
            {
                // A non-null result means a required field is missing; it is logged and the
                // handler returns before any JSON is built.
                var valid = m.ValdiateRequired();
                if (valid != null)
                {
                    Console.WriteLine(valid);
                    return;
                }
                var output = m.GetJson();
                this.DisplayAlert("Json", output, "ok");
                Console.WriteLine(output);
                Console.WriteLine(form.returnurl);
            };

            // The stack is added before the Submit button, so the button appears under the
            // generated fields.
            Content = this.Layout(ViewList.AddView(ViewList.AddView(ViewList.Create(), stack), buttonSubmit, false), 0, 0);

        }


        #endregion


        #region UI Functions

        #endregion

        #endregion
    }
}
