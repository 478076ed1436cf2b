/*
 * Shows the items of one web order, lets the user mark items as picked, and posts a fulfillment
 * request. The data constructor reads SelectedWebOrder from a dynamic object, copies its customer
 * and references into bindable properties, and fills OrderItems through GetOrderItems. SubmitItems
 * builds fulfillment items from the picked rows and posts them through the REST client. It then
 * reports the outcome on the main thread and, on success, clears RefString and the items and pops
 * the page. The parameterless and services-only constructors leave both collections null, so
 * GetOrderItems and SubmitItems depend on the data constructor.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using PostCustomerOrderFulfillment = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostCustomerOrderFulfillment;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class PickOrderItemsViewModel : BaseViewModel
    {

        /// <summary>
        /// Null until the data constructor assigns a new collection.
        /// </summary>
        public ObservableCollection<CustomerOrderItem> _OrderItems = null;
        private string _Customer = string.Empty;
        private string _RefString = string.Empty;
        private string _WebOrderRef = string.Empty;
        public ObservableCollection<CustomerWebOrder> _Orders = null;
        private CustomerWebOrder _SelectedWebOrder;

        public ObservableCollection<CustomerOrderItem> OrderItems
        {
            get { return _OrderItems; }
            set { 
                _OrderItems = value;
                OnPropertyChanged("OrderItems");
            }
        }

        public ObservableCollection<CustomerWebOrder> Orders
        {
            get { return _Orders; }
            set
            {
                _Orders = value;
                OnPropertyChanged("Orders");
            }
        }

        public CustomerWebOrder SelectedWebOrder
        {
            get { return _SelectedWebOrder; }
            set
            {
                _SelectedWebOrder = value;
                OnPropertyChanged("SelectedWebOrder");
            }
        }

        public string Customer
        {
            get { return _Customer; }
            set
            {
                _Customer = value;
                OnPropertyChanged("Customer");
            }
        }

        public string RefString
        {
            get { return _RefString; }
            set
            {
                _RefString = value;
                OnPropertyChanged("RefString");
            }
        }

        public string WebOrderRef
        {
            get { return _WebOrderRef; }
            set
            {
                _WebOrderRef = value;
                OnPropertyChanged("WebOrderRef");
            }
        }

        public PickOrderItemsViewModel() : base() { }
        public PickOrderItemsViewModel(IAppServices services) : base(services) { }

        public PickOrderItemsViewModel(IAppServices services, object data) : base(services)
        {
            OrderItems = new ObservableCollection<CustomerOrderItem>();
            Orders = new ObservableCollection<CustomerWebOrder>();
            SelectedWebOrder = new CustomerWebOrder();

            // data is accessed dynamically. It must expose SelectedWebOrder with Customer,
            // WebOrderRef, WebOrder and Items members, or these lines throw at runtime.
            SelectedWebOrder = ((dynamic)data).SelectedWebOrder;
            Customer = ((dynamic)data).SelectedWebOrder.Customer;
            WebOrderRef = ((dynamic)data).SelectedWebOrder.WebOrderRef;
            // RefString takes the order's WebOrder value. SubmitItems sends this value as
            // WebOrder, and the alerts show it.
            RefString = ((dynamic)data).SelectedWebOrder.WebOrder;
            // Must run after RefString is set, because the empty-order alert includes RefString.
            GetOrderItems(((dynamic)data).SelectedWebOrder);
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();         
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Declared async void, so callers, including the constructor, cannot await it. The
        /// empty-order alert may therefore appear after construction has returned.
        /// </summary>
        public async void GetOrderItems(CustomerWebOrder selectedWebOrder)
        {
            // Items are appended one by one to the existing OrderItems collection, so the bound
            // list updates in place. A null or empty Items list shows an alert instead.
            if (selectedWebOrder.Items != null && selectedWebOrder.Items.Any())
            {
                foreach (CustomerOrderItem item in selectedWebOrder.Items)
                {
                    OrderItems.Add(item);
                }
            }
            else
            {
                await ContentPage.DisplayAlert("Alert!", "No items found for order " + RefString, "OK");
            }
        }

        public async void SubmitItems()
        {
            IsLoading = true;
            List<CustomerOrderFulfillmentItem> items = new List<CustomerOrderFulfillmentItem>();

            // Only rows flagged Picked are sent. The quantity sent is a running total of earlier
            // picks plus the current ones: 3 already picked and 2 picked now gives 5.
            foreach (CustomerOrderItem item in OrderItems.Where(o => o.Picked))
            {
                items.Add(new CustomerOrderFulfillmentItem
                {
                    Id = item.Id,
                    QuantityPicked = item.QuantityPicked + item.CurrentlyPicked
                });
            }

            // With nothing picked no request is made, so loading ends before this return.
            if (!items.Any())
            {
                IsLoading = false;
                await ContentPage.DisplayAlert("Alert!", "No picked items to submit", "OK");                
                return;
            }

            var newOrderFulfillment = new PostCustomerOrderFulfillment
            {
                WebOrder = RefString,
                Items = items
            };

            // IsLoading is reset only inside the callback. All UI work there is dispatched to the
            // main thread.
            await Services.MobileRestClient.PostCustomerOrderFulfillment(newOrderFulfillment, async (queueLocations, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }

                    // A response that arrives with a non-empty status error message is still
                    // treated as a failure. Items, RefString and navigation are left unchanged.
                    if (!response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");                        
                        return;
                    }

                    await ContentPage.DisplayAlert("Success!", "Picked items submitted successfully", "OK");
                    RefString = "";
                    // Assigns a new empty collection rather than clearing the old one, so bindings
                    // receive the OrderItems change notification before the page is popped.
                    OrderItems = new ObservableCollection<CustomerOrderItem>();
                    Services.Navigation.Pop();
                });
            });
        }
    }
}
