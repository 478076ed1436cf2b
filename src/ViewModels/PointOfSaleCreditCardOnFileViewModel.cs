/*
 * Lists the stored card tokens of the current point-of-sale customer and charges the current sale
 * to one of them. InitlizeModel creates Info, sets up ItemFunc to hand out cells in turn, and
 * starts an asynchronous token request whose callback refills Info. CreditCardOnFilePayment builds
 * a SubmitPOSTransaction from the shared Services.PointOfSale state with tender type "ONFILE" and
 * a transaction mode taken from SelectedMode. On success that shared sale state is cleared and the
 * result is printed by reference number. Both methods read Customer.Acct, so a customer must be
 * selected before either is called.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using Plugin.Media;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CcInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens.CcInfo;

namespace ZendaDex.Core.ViewModels
{
    public class PointOfSaleCreditCardOnFileViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// Returns a TokenCell for the next record in Info on each call and wraps back to the start
        /// after the last one; the position is held in mRecordIndex.
        /// </summary>
        public Func<TokenCell> ItemFunc;

        public ToolbarItem toolSettings;
        public ObservableCollection<CcInfo> Info;

        /// <summary>
        /// Index of the last record handed out by ItemFunc; it starts at -1 so the first call
        /// yields index 0.
        /// </summary>
        private int mRecordIndex = -1;

        public PointOfSaleCreditCardOnFileViewModel(IAppServices services)
            : base(services)
        {
           
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();

            Info = new ObservableCollection<CcInfo>();

            // Example: with three tokens, successive calls give indexes 0, 1, 2, 0, and so on. The
            // index is not reset when Info is reloaded, and index 0 is read even when Info is
            // empty, so callers must invoke this only while Info has at least one entry.
            ItemFunc = () =>
            {
                mRecordIndex++;
                if (mRecordIndex >= Info.Count)
                    mRecordIndex = 0;

                return new TokenCell(Info[mRecordIndex], mRecordIndex);
            };

            // The request is asynchronous, so Info is still empty when this returns.
            LoadGetCustomerTokens();
        }

        public void LoadGetCustomerTokens()
        {
            // IsLoading stays true until the response callback runs.
            IsLoading = true;

            // Inactive and expired cards are requested too, so the list holds every stored token
            // for the account.
            GetCustomerTokens t = new GetCustomerTokens()
            {
                Acct = Services.PointOfSale.Customer.Acct,
                GetInactiveCards = true,
                GetExpiredCards = true
            };

            Services.MobileRestClient.GetCustomerTokens(t, (queue, response) =>
            {
                // Info is cleared before it is filled, so a reload replaces its contents rather
                // than appending; a null or empty response leaves Info empty.
                IsLoading = false;
                Info.Clear();

                if (response != null && response.CustomerTokens != null && response.CustomerTokens.Count > 0)
                {
                    foreach(CcInfo c in response.CustomerTokens)
                    {
                        Info.Add(c);
                    }
                }

            });
        }

        /// <summary>
        /// tokenPk identifies the stored card to charge. Apart from TransactionMode and Deposit,
        /// all four request branches set the same fields.
        /// </summary>
        public void CreditCardOnFilePayment(long? tokenPk = null)
        {
            IsLoading = true;

            SubmitPOSTransaction restRequest;

            // Mode mapping, matched case-sensitively: "Proposal" gives PROPOSAL, "Approval" gives
            // APPROVAL, any other non-empty value gives INVOICE, and a null or empty mode leaves
            // TransactionMode unset.
            if (Services.PointOfSale.SelectedMode != null && !Services.PointOfSale.SelectedMode.Equals(""))
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    restRequest = new SubmitPOSTransaction()
                    {
                        Acct = Services.PointOfSale.Customer.Acct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = Services.PointOfSale.ItemsWithDiscount,
                        TenderType = "ONFILE",
                        CardToken = null,
                        TokenPk = tokenPk,
                        SaveCard = false,
                        TransactionMode = "PROPOSAL",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Approval"))
                {
                    // Only the approval request carries the Deposit amount.
                    restRequest = new SubmitPOSTransaction()
                    {
                        Acct = Services.PointOfSale.Customer.Acct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = Services.PointOfSale.ItemsWithDiscount,
                        TenderType = "ONFILE",
                        CardToken = null,
                        TokenPk = tokenPk,
                        SaveCard = false,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else
                {
                    restRequest = new SubmitPOSTransaction()
                    {
                        Acct = Services.PointOfSale.Customer.Acct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = Services.PointOfSale.ItemsWithDiscount,
                        TenderType = "ONFILE",
                        CardToken = null,
                        TokenPk = tokenPk,
                        SaveCard = false,
                        TransactionMode = "INVOICE",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
            }
            else
            {
                // No TransactionMode is set here, so the request keeps whatever default that
                // property has.
                restRequest = new SubmitPOSTransaction()
                {
                    Acct = Services.PointOfSale.Customer.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = Services.PointOfSale.ItemsWithDiscount,
                    TenderType = "ONFILE",
                    CardToken = null,
                    TokenPk = tokenPk,
                    SaveCard = false,
                    Notes = Services.PointOfSale.Notes,
                    OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                };
            }

            Services.MobileRestClient.SubmitPOSTransaction(restRequest, (queue, response) =>
            {
                // The result is handled on the main thread because it changes bound properties and
                // shows alerts.
                Device.BeginInvokeOnMainThread(async () =>
                   {
                       IsLoading = false;

                       // Success needs a non-null response, no error items and a reference number.
                       // The shared sale totals, customer, items and notes are then reset so the
                       // next sale starts empty.
                       if (response != null && response.ErrorItems.Count <= 0 && response.RefNumber != null)
                       {
                           Services.PointOfSale.Total = 0;
                           Services.PointOfSale.SubTotal = 0;
                           Services.PointOfSale.TaxTotal = 0;
                           Services.PointOfSale.Customer = null;
                           Services.PointOfSale.POSItems = null;
                           Services.PointOfSale.ItemsWithDiscount = null;
                           Services.PointOfSale.Notes = "";

                           // The reference number comes from the response, so printing is
                           // unaffected by the state reset above.
                           PrintUtils.Print(response.RefNumber, ContentPage);
                       }
                       else if (response != null && response.ErrorItems.Count > 0)
                       {

                           await ContentPage.DisplayAlert("Card Payment Unsuccessful", "Reach out to customer service.", "OK");
                       }
                       else if (response != null && response.Status?.ErrorCode == "152")
                       {
                           // Reached only when there are no error items and no reference number;
                           // status code "152" is reported as an expired card, and
                           // PointOfSaleTenderViewModel is then pushed.
                           await ContentPage.DisplayAlert("Transaction Failed", "The card used has expired.", "OK");
                           Services.Navigation.Push<PointOfSaleTenderViewModel>();
                       }

                       else
                       {
                           // Reached for a null response, and also for a non-null one with no
                           // error items, no reference number and a status code other than "152".
                           await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                       }
                   });
            });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
