/*
 * Shows the loaner items a customer account has out and posts the ones marked as returned.
 * GetReturnLoaners asks the server for the account's loaners and, on the main thread, fills
 * LoanerItems and sets ShowNoCustomer and ShowNoLoaner. PostReturnLoaners builds ReturnLoanerItems
 * from every item flagged IsReturned, posts that list, and when a response arrives passes its
 * RefNumber to PrintUtils.Print and resets the screen to its no-customer state. SelectedCustomer
 * has to be set before the post's response is handled, because its Acct is read there.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ReturnLoaners = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReturnLoaners;
using ReturnLoanersPost = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReturnLoanersPost;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using ZendaDex.Core.AIMSiRestClient;

namespace ZendaDex.Core.ViewModels
{
    public class ReturnLoanerViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as "Customer" and is set back to that text after a successful post.
        /// </summary>
        public string _customerName = "Customer";
        public string CustomerName
        {
            get { return _customerName; }
            set { OnPropertyChanged(_customerName = value, "CustomerName"); }
        }

        /// <summary>
        /// Its Acct is passed to PrintUtils.Print when the post response arrives; the setter only
        /// raises a change notice.
        /// </summary>
        public CustomerSearchRecord _selectedCustomer;
        public CustomerSearchRecord SelectedCustomer
        {
            get { return _selectedCustomer; }
            set { OnPropertyChanged(_selectedCustomer = value, "SelectedCustomer"); }
        }

        /// <summary>
        /// True at start, false as soon as GetReturnLoaners runs, and true again after a successful
        /// post.
        /// </summary>
        public bool _showNoCustomer = true;
        public bool ShowNoCustomer
        {
            get { return _showNoCustomer; }
            set { OnPropertyChanged(_showNoCustomer = value, "ShowNoCustomer"); }
        }

        /// <summary>
        /// Becomes true only when the account's response has no items, and is set false for each
        /// item that is listed.
        /// </summary>
        public bool _showNoLoaner;
        public bool ShowNoLoaner
        {
            get { return _showNoLoaner; }
            set { OnPropertyChanged(_showNoLoaner = value, "ShowNoLoaner"); }
        }

        public bool _showLoanerList;
        public bool ShowLoanerList
        {
            get { return _showLoanerList; }
            set { OnPropertyChanged(_showLoanerList = value, "ShowLoanerList"); }
        }

        /// <summary>
        /// Set false when a post starts and true again only once a non-null post response has been
        /// handled.
        /// </summary>
        public bool _enableCustomerBtn = true;

        public bool EnableCustomerBtn
        {
            get { return _enableCustomerBtn; }
            set { OnPropertyChanged(_enableCustomerBtn = value, "EnableCustomerBtn"); }
        }

        public ObservableCollection<LoanerItem> _loanerItems;
        public ObservableCollection<LoanerItem> LoanerItems
        {
            get { return _loanerItems; }
            set { OnPropertyChanged(_loanerItems = value, "LoanerItems"); }
        }

        /// <summary>
        /// Rebuilt by each PostReturnLoaners call and the same list object is placed in the
        /// request.
        /// </summary>
        public List<ReturnLoanerItem> _returnLoanerItems;
        public List<ReturnLoanerItem> ReturnLoanerItems
        {
            get { return _returnLoanerItems; }
            set { OnPropertyChanged(_returnLoanerItems = value, "ReturnLoanerItems"); }
        }

        public ReturnLoanerViewModel(IAppServices services) : base(services)
        {
            LoanerItems = new ObservableCollection<LoanerItem>();
            ReturnLoanerItems = new List<ReturnLoanerItem>();

            ShowNoCustomer = true;
            ShowNoLoaner = false;
        }

        /// <summary>
        /// LoanerItems is cleared before the request so an account's list never mixes with the
        /// previous account's items.
        /// </summary>
        public void GetReturnLoaners(int CustAcct)
        {
            LoanerItems.Clear();
            ShowNoCustomer = false;
            var ReturnLoaner = new ReturnLoaners
            {
                CustomerAccount = CustAcct
            };
            Services.MobileRestClient.ReturnLoaners(ReturnLoaner, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "Null response from server.", "OK");
                        return;
                    }
                    // A response with zero items shows ShowNoLoaner and an alert, leaving
                    // LoanerItems empty.
                    if (response.Items.Count > 0)
                    {
                        foreach (var loaner in response.Items)
                        {
                            ShowNoLoaner = false;
                            LoanerItems.Add(loaner);
                        }
                    }
                    else
                    {
                        ShowNoLoaner = true;
                        await ContentPage.DisplayAlert("Alert", "Customer don't have return loaner.", "OK");
                        return;
                    }

                });
            });
        }
        /// <summary>
        /// Items are not re-read from the server before posting; the flags currently on LoanerItems
        /// decide what is sent.
        /// </summary>
        public void PostReturnLoaners()
        {
            EnableCustomerBtn = false;
            // ReturnLoanerItems is cleared before this loop, so a call after a null response
            // starts from an empty list rather than adding the same items again.
            ReturnLoanerItems.Clear();
            foreach (var item in LoanerItems)
            {
                var ReturnLoanerItem = new ReturnLoanerItem();
                // Only items flagged IsReturned go into the request; the rest produce an entry
                // that is discarded.
                if (item.IsReturned)
                {
                    ReturnLoanerItem.Id = item.Id;
                    // The whole loaned quantity is returned; an item with Quantity 2 is posted
                    // with QuantityReturned 2.
                    ReturnLoanerItem.QuantityReturned = item.Quantity;
                    ReturnLoanerItems.Add(ReturnLoanerItem);
                }
            }

            var ReturnLoanerPost = new ReturnLoanersPost
            {
                ItemsToReturn = ReturnLoanerItems
            };
            
                Services.MobileRestClient.ReturnLoanersPost(ReturnLoanerPost, (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response == null)
                        {
                            await ContentPage.DisplayAlert("Alert", "Null response from server.", "OK");
                            return;
                        }
                        // Printing happens before the reset below, while SelectedCustomer still
                        // holds the account.
                        PrintUtils.Print(response.RefNumber, ContentPage, false, null, SelectedCustomer.Acct);
                        LoanerItems.Clear();
                        ReturnLoanerItems.Clear();
                        // The loaner service's SelectedCustomer is cleared, while this view
                        // model's SelectedCustomer property keeps its value.
                        Services.Loaner.SelectedCustomer = null;
                        CustomerName = "Customer";
                        ShowNoCustomer = true;
                        EnableCustomerBtn = true;
                    });
                });
       }
    }
}
