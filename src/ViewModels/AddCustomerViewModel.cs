/*
 * Loads a form layout for adding a customer from the REST client, renders it, submits the entered
 * values and routes the user by the server's reply. GetMobileLayout requests the layout,
 * serializes the returned object back to JSON in JsonForm, and calls BuildCustomForm, which parses
 * it into a Form and draws it into formStackLayout. CallAPI reads input values from the jsonForm
 * that BuildCustomForm created, so a layout must have loaded first. Results pass to other screens
 * through Services.AddCustomer: SubmittedOnce chooses the duplicate-check mode, and DupList, Acct
 * and HasNewCustomer carry the outcome. LoadSearchCustomer runs a customer search and hands the
 * exact account match to point-of-sale and service check-in.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.JsonForm;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using AddCustomer = ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddCustomer;
using MobileLayout = ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileLayout;
using SearchCustomers = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers;

namespace ZendaDex.Core.ViewModels
{
    public class AddCustomerViewModel : BaseViewModel
    {
        public string JsonForm { get; set; }
        /// <summary>
        /// The page must assign this before the layout response arrives, since BuildCustomForm
        /// clears and refills its children.
        /// </summary>
        public StackLayout formStackLayout;
        public JsonForm.JsonForm jsonForm;
        public Form formModel;
        public List<CustomerSearchRecord> CusMatches { get; set; }
        /// <summary>
        /// Both constructors reset the shared SubmittedOnce flag, so the first submit from a new
        /// screen always asks the server for a duplicate check.
        /// </summary>
        public AddCustomerViewModel()
        {
            CusMatches = new List<CustomerSearchRecord>();
            Services.AddCustomer.SubmittedOnce = false;
        }

        public AddCustomerViewModel(IAppServices services) : base(services)
        {
            CusMatches = new List<CustomerSearchRecord>();
            Services.AddCustomer.SubmittedOnce = false;

        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            
            // The layout request is sent as soon as the model is initialized; the form is built
            // later, inside the response callback.
            GetMobileLayout();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void GetMobileLayout()
        {
            var request = new MobileLayout()
            {
                LayoutType = "Add Customer"
            };
            Services.MobileRestClient.MobileLayout(request, (queue, response) =>
            {
                // The callback is marshalled to the main thread because it shows alerts and
                // rebuilds layout children.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    if (response == null || response.MobileLayout == null)
                    {
                        ContentPage.DisplayAlert("Alert!", "No layout was created. You need to create in AIM", "OK");
                        return;
                    }
                    // The layout object is turned back into JSON, with null members omitted, and
                    // kept in JsonForm; BuildCustomForm then parses that text as a Form.
                    var layoutStr = JsonConvert.SerializeObject(response.MobileLayout, Newtonsoft.Json.Formatting.Indented,
                      new JsonSerializerSettings
                      {
                          NullValueHandling = NullValueHandling.Ignore
                      });
                    JsonForm = layoutStr;
                    BuildCustomForm();
                });
            });
        }

        public void BuildCustomForm()
        {
            formModel = JsonConvert.DeserializeObject<Form>(JsonForm);
            Title = formModel.title;
            jsonForm = new JsonForm.JsonForm(ContentPage);

            // Marks the shared add-customer state as a new record rather than an edit before the
            // form is drawn.
            Services.AddCustomer.IsEdit = false;
            // Clearing first keeps a rebuild from stacking a second copy of the form under the
            // first.
            formStackLayout.Children.Clear();
            jsonForm.CreateJsonForm(formModel, formStackLayout, null, null);
        }

        public async void CallAPI()
        {
            var formInputs = jsonForm.GetFormInputValues();

            // This placeholder is replaced in both branches below; only the duplicate-check mode
            // differs.
            var request = new AddCustomer(null);
            IsLoading = true;
            // The first submit sends CHECK. Any reply, including a null or an error, sets
            // SubmittedOnce, so a later submit (for example after returning from the duplicates
            // screen) sends SKIP.
            if (!Services.AddCustomer.SubmittedOnce)
            {
                request = new AddCustomer(null)
                {
                    FormInputList = formInputs,
                    DuplicateCheckMode = "CHECK"
                };
            }
            else
            {
                request = new AddCustomer(null)
                {
                    FormInputList = formInputs,
                    DuplicateCheckMode = "SKIP"
                };
            }
            await Services.MobileRestClient.AddCustomer(request, (queue, response) =>
            {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Set before the reply is inspected, so a failed first attempt also
                        // switches the next submit to SKIP.
                        Services.AddCustomer.SubmittedOnce = true;
                        IsLoading = false;
                        if (response == null)
                        {
                            await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                            return;
                        }
                        else if (!Classes.Utils.IsEmpty(response.Status.ErrorMessage))
                        {
                            // A non-empty server error is shown and the user stays on the form to
                            // correct input.
                            await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                            return;
                        }
                        else if (response.PossibleDuplicates?.Any() == true)
                        {

                            // The possible duplicates are stored on the shared service for the
                            // duplicates view model pushed next.
                            Services.AddCustomer.DupList = response.PossibleDuplicates;
                            Services.Navigation.Push<AddCustomerDuplicatesViewModel>();

                        }
                        else
                        {
                            // On success the new account id and a flag are left on the shared
                            // service, and the screen is popped so the previous page can pick up
                            // the new customer.
                            Services.AddCustomer.Acct = response.Id;
                            Services.AddCustomer.HasNewCustomer = true;
                            Services.Navigation.Pop();
                        }
                    });

                

            });
        }
        /// <summary>
        /// Searches with the given offset and page size. Each returned customer whose Acct, as
        /// text, equals searchString becomes the selected customer; e.g. searchString "1024"
        /// matches Acct 1024 but not 10240, and if several match, the last one wins. A null or
        /// empty result only clears IsLoading.
        /// </summary>
        public void  LoadSearchCustomer(string searchString = null, long startOffset = 0, int pageSize = 10, EventHandler OnFinish = null)
        { 
            IsLoading = true;
            var request = new SearchCustomers
            {
                SearchString = searchString,
                StartOffset = startOffset,
                RecordCount = pageSize
            };
            
            Services.MobileRestClient.SearchCustomer(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
            
                    if (response != null && response.Customers != null && response.Customers.Count > 0)
                    {
                        foreach (var item in response.Customers)
                        {
                            if (item.Acct.ToString().Equals(searchString))
                            {
            
                                Services.PointOfSale.Customer = item;
                                Services.ServiceCheckIn.SelectedCustomer = item;
                            }
            
                        }
                        // Two pages are popped whenever any customers came back, even if none
                        // matched the search string.
                        Services.Navigation.Pop();
                        Services.Navigation.Pop();
                    }
                });
            
            });
        }

    }
}
