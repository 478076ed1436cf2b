/*
 * Loads customer orders awaiting fulfillment, flattens every order's items into one list for the
 * pick screen, and opens the item picking screen for an order chosen by its web order reference.
 * Both constructors start GetOrders, which sends the request with ExcludeFullyPickedOrders set
 * from ShowFullyPicked and fills Orders, Customers and OrderItems on the main thread when the
 * callback runs. Each item receives a command bound to SetQuantityInput, which marks it picked
 * once the count picked now covers what remains. GetOrderItems searches only the orders already
 * loaded, so it finds nothing until a GetOrders response has been applied.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetCustomerOrderFulfillment = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerOrderFulfillment;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class PickOrdersViewModel : BaseViewModel
    {
        /// <summary>
        /// Public backing field; assigning it directly skips the change notification that the
        /// OrderItems property raises.
        /// </summary>
        public RangeObservableCollection<CustomerOrderItem> _OrderItems;
        public RangeObservableCollection<CustomerOrderItem> OrderItems
        {
            get { return _OrderItems; }
            // The assignment runs as the argument, so the field already holds the new value when
            // OnPropertyChanged raises the notice; every property in this class follows the same
            // pattern.
            set { OnPropertyChanged(_OrderItems = value, "OrderItems"); }
        }


        /// <summary>
        /// Holds the orders in the order the response lists them; GetOrderItems searches this
        /// collection.
        /// </summary>
        public RangeObservableCollection<CustomerWebOrder> _Orders;
        public RangeObservableCollection<CustomerWebOrder> Orders
        {
            get { return _Orders; }
            set { OnPropertyChanged(_Orders = value, "Orders"); }
        }
        /// <summary>
        /// Plain field with no change notification, set by GetOrderItems to the matching order or
        /// null; GetOrders never writes it, because the SelectedOrder in its loop is a local.
        /// </summary>
        public CustomerWebOrder SelectedOrder;
        public ObservableCollection<string> _Customers;
        public ObservableCollection<string> Customers
        {
            get { return _Customers; }
            set { OnPropertyChanged(_Customers = value, "Customers"); }
        }
        /// <summary>
        /// Compared for exact equality with each order's WebOrder in GetOrderItems, and appended to
        /// the alert shown when a load returns no orders.
        /// </summary>
        public string _RefString = "";
        public string RefString
        {
            get { return _RefString; }
            set { OnPropertyChanged(_RefString = value, "RefString"); }
        }
        /// <summary>
        /// Read only when GetOrders builds its request, so changing it has no effect until
        /// GetOrders runs again.
        /// </summary>
        public bool _ShowFullyPicked;
        public bool ShowFullyPicked
        {
            get { return _ShowFullyPicked; }
            set { OnPropertyChanged(_ShowFullyPicked = value, "ShowFullyPicked"); }
        }

        public bool _ShowLoadingIndicator;
        public bool ShowLoadingIndicator
        {
            get { return _ShowLoadingIndicator; }
            set { OnPropertyChanged(_ShowLoadingIndicator = value, "ShowLoadingIndicator"); }
        }
        #region Constructor

        /// <summary>
        /// The collections must exist before GetOrders runs, because it calls Clear on them at once
        /// and its callback adds to them.
        /// </summary>
        public PickOrdersViewModel(IAppServices services) : base(services)
        {
            OrderItems = new RangeObservableCollection<CustomerOrderItem>();
            Orders = new RangeObservableCollection<CustomerWebOrder>();
            Customers = new ObservableCollection<string>();
            SelectedOrder = new CustomerWebOrder();
            RefString = "";
            GetOrders();
        }


        /// <summary>
        /// Builds the same state and starts the same load as the other constructor.
        /// </summary>
        public PickOrdersViewModel(IAppServices services, object data)  : base(services)
        {
            OrderItems = new RangeObservableCollection<CustomerOrderItem>();
            Orders = new RangeObservableCollection<CustomerWebOrder>();
            Customers = new ObservableCollection<string>();
            SelectedOrder = new CustomerWebOrder();
            RefString = "";
            GetOrders();
        }
        
        #endregion Constructor

        #region Localization

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        #endregion Localization

        #region Methods

        /// <summary>
        /// IsLoading and ShowLoadingIndicator are raised before the request and lowered in the
        /// callback, which then either shows an alert or fills the collections.
        /// </summary>
        public void GetOrders()
        {
            IsLoading = true;
            ShowLoadingIndicator = true;
            // Clearing before the request empties the list while the call is out, so rows from an
            // earlier load are not mixed with the new ones.
            Orders.Clear();
            OrderItems.Clear();
            // With ShowFullyPicked false (the default), the request asks for fully picked orders
            // to be left out; with it true, they are included.
            var GetcustomerOrder = new GetCustomerOrderFulfillment
            {
                ExcludeFullyPickedOrders = !ShowFullyPicked
            };
            Services.MobileRestClient.GetCustomerOrderFulfillment(GetcustomerOrder, async (queueLocations, response) =>
            {
                // The callback's work is moved to the main thread because it changes bound
                // collections and properties and shows alerts.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // ShowLoadingIndicator is turned off as soon as the response arrives, on every
                    // path.
                    IsLoading = false;
                    ShowLoadingIndicator = false;

                    //Null Response
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }

                    //Response With String
                    if (!StringExtensions.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    // A null or empty Orders list falls to the else branch and shows the "No items
                    // found" alert instead of filling the lists.
                    if (response.Orders != null && response.Orders.Any())
                    {
                        foreach (var order in response.Orders)
                        {
                            
                            Customers.Add(order.CustomerName);
                            // Rows go in through AddNoNotify; SendNotifications is then called on
                            // OrderItems after each order's items and on Orders once after the
                            // loop.
                            Orders.AddNoNotify(order);
                            // This local hides the SelectedOrder field and ends up as just another
                            // name for the current order.
                            var SelectedOrder = new CustomerWebOrder();
                            SelectedOrder = order;
                            foreach (var item in SelectedOrder.Items)
                            {
                               

                                // Example: Quantity 3 and QuantityPicked 3 sets Picked true; with
                                // QuantityPicked 2, Picked keeps whatever value the response gave
                                // it.
                                if (item.QuantityPicked.Equals(item.Quantity))
                                {
                                    item.Picked = true;
                                }

                                // Only items not already picked accept quantity input.
                                item.EnableQtyInput = !item.Picked;
                                // CurrentlyPicked starts at zero on every load; SetQuantityInput
                                // compares it with the quantity still outstanding.
                                item.CurrentlyPicked = 0;

                                // Each item gets its own command, which receives the item as its
                                // parameter and passes it to SetQuantityInput.
                                item.SetQuantityInput = new Xamarin.Forms.Command<CustomerOrderItem>(orderItem => SetQuantityInput(orderItem));

                                OrderItems.AddNoNotify(item);
                            }
                            OrderItems.SendNotifications();
                        }
                        Orders.SendNotifications();
                        ShowLoadingIndicator = false;
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Alert!", "No items found for order " + RefString, "OK");
                    }
                });
            });
        }

        /// <summary>
        /// Marks the item picked only when CurrentlyPicked equals exactly the outstanding amount;
        /// with Quantity 5 and QuantityPicked 2, a CurrentlyPicked of 3 sets Picked, while 2 or 4
        /// changes nothing, and Picked is never set back to false here.
        /// </summary>
        public void SetQuantityInput(CustomerOrderItem OrderItem)
        {
            if (OrderItem.CurrentlyPicked == (OrderItem.Quantity - OrderItem.QuantityPicked))
            {
                OrderItem.Picked = true;
            }
        }


        /// <summary>
        /// RefString must equal a loaded order's WebOrder exactly. IsLoading is set here and
        /// cleared by this method only when no order matches.
        /// </summary>
        public async void GetOrderItems()
        {
            IsLoading = true;
           
            // If several loaded orders share the same WebOrder, the first in the list is chosen.
            SelectedOrder = Orders.FirstOrDefault(a => a.WebOrder == RefString);

            if (SelectedOrder == null)
            {
                IsLoading = false;
                 await ContentPage.DisplayAlert("Alert!","Web order not found!", "OK");
            }
            else
            {
                // The order is passed as an anonymous object with a SelectedWebOrder member, which
                // the next view model reads.
                Services.Navigation.Push<PickOrderItemsViewModel>(new { SelectedWebOrder = SelectedOrder });
            }

        }
        #endregion Methods
    }
}
