/*
 * Edits an existing customer through a server-defined form. InitlizeModel requests the mobile
 * layout; when it arrives, the layout is serialized to JSON, parsed into a Form, and rendered into
 * formStackLayout. LoadSearchCustomer then looks up the customer by account number and fills the
 * new controls with its values. CallAPI sends the edited inputs back and pops the page on success.
 * Every server callback runs its UI work on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.JsonForm;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class EditCustomerViewModel : BaseViewModel, IBaseViewModel
    {

        //Form Container Layout
        public StackLayout formStackLayout;
        /// <summary>
        /// Rebuilt in BuildCustomForm; CallAPI and LoadSearchCustomer both use it, so the form must
        /// be built first.
        /// </summary>
        public JsonForm.JsonForm jsonForm;
        public Form formModel;

        // place holders for variables passed to model
        public int Acct;


        /// <summary>
        /// Layout JSON, written by GetMobileLayout and read by BuildCustomForm.
        /// </summary>
        public string JsonForm
        {
            get;
            set;
        }

        public EditCustomerViewModel()
        {

        }


        public EditCustomerViewModel(IAppServices services) : base(services)
        {
        }

        public EditCustomerViewModel(IAppServices services, dynamic data) : base(services)
        {
            // The dynamic value is converted at runtime, so a value not convertible to int throws
            // here.
            Acct = (int)data.Acct;
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            GetMobileLayout();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void GetMobileLayout()
        {
            // The edit screen requests the layout stored under the "Add Customer" type, so adding
            // and editing share one form definition.
            MobileLayout mobileLayoutRequest = new MobileLayout
            {
                LayoutType = "Add Customer",
            };

            Services.MobileRestClient.MobileLayout(mobileLayoutRequest, (queue, response) =>
            {
                // The callback may arrive off the UI thread, so alerts and bound properties are
                // updated on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    if (response == null || response.MobileLayout == null)
                    {
                        ContentPage.DisplayAlert("Alert!", "No layout was created. You need to create in AIM", "OK");
                    }
                    else
                    {
                        var layout = response.MobileLayout;
                        // Null members are left out, so the JSON holds only what the layout sets
                        // before BuildCustomForm parses it back.
                        var jsonString = JsonConvert.SerializeObject(layout, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        JsonForm = jsonString;
                        BuildCustomForm();
                    }
                });
            });
        }

        public void BuildCustomForm()
        {
            formModel = JsonConvert.DeserializeObject<Form>(JsonForm);
           Title = formModel.title;
            jsonForm = new JsonForm.JsonForm(ContentPage);
            Services.AddCustomer.IsEdit = true;
            // formStackLayout must be assigned before this runs; clearing it removes the controls
            // of any earlier build.
            formStackLayout.Children.Clear();
            jsonForm.CreateJsonForm(formModel, formStackLayout);

            // Runs only after the controls exist, because SetEditValues writes into the form
            // created just above.
            LoadSearchCustomer();
        }


        public async void CallAPI()
        {
            // Collects the current values of the rendered inputs for the update request.
            List<FormInput> formInputValues = jsonForm.GetFormInputValues();
            UpdateCustomer updateCustomerRequest = new UpdateCustomer()
            {
                Acct = Acct,
                FormInputList = formInputValues,
                RefreshCustomerDefaults = IOC.Services.AddCustomer.UpdateDefaultValues
            };
            IsLoading = true;
            // Each outcome shows an alert: no response, a server error message, or success.
            await Services.MobileRestClient.UpdateCustomer(updateCustomerRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                    }
                    else if (!Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Success!", "Customer updated successfully", "OK");
                        // The page is left only on success; after an error the user stays on the
                        // form with their edits.
                        Services.Navigation.Pop();
                    }
                });
            });
        }



        public void LoadSearchCustomer(string searchString = null, long startOffset = 0, int pageSize = 10, EventHandler OnFinish = null)
        {
            IsLoading = true;
            // The account number is the search text, so Acct 1024 searches "1024"; with the
            // defaults only 10 records from offset 0 are requested.
            SearchCustomers request = new SearchCustomers
            {
                SearchString = Acct.ToString(),
                StartOffset = startOffset,
                RecordCount = pageSize,
                IncludeAdditionalDetails = true
            };
            Services.MobileRestClient.SearchCustomer(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;

                    if (response != null && response.Customers != null && response.Customers.Count > 0)
                    {
                        // A text search can match several customers, so only an exact Acct match
                        // is used; with none, the form keeps its empty values.
                        var customerResult = response.Customers.FirstOrDefault(o => o.Acct == Acct);
                        if (customerResult == null) return;


                        jsonForm.SetEditValues(customerResult);
                    }
                });
            });
        }
    }

}
