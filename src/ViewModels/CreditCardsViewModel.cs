/*
 * Loads the signed-in customer's stored card tokens from the REST client into Info and hands them
 * to a list one cell at a time through ItemFunc. InitlizeModel creates Info and ItemFunc before
 * starting the first load, so both exist when a response arrives. LoadGetCustomerTokens and
 * ExpireCreditCardActions send the same request except for GetExpiredCards. Each response replaces
 * the whole contents of Info on the main thread. A null or empty response leaves Info empty and
 * queues a prompt to log in as a customer.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetCustomerTokens = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerTokens;
using CcInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens.CcInfo;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class CreditCardsViewModel : BaseViewModel, IBaseViewModel
    {
        public ToolbarItem toolSettings;
        public CreditCardsViewModel(IAppServices services) : base(services)
        {
        }

        public System.Collections.ObjectModel.ObservableCollection<CcInfo> Info;
        public Func<TokenCell> ItemFunc;

        /// <summary>
        /// Position of the last cell built by ItemFunc. The value -1 means no cell has been built
        /// yet, so the first call yields index 0.
        /// </summary>
        private int mRecordIndex = -1;

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Info = new System.Collections.ObjectModel.ObservableCollection<CcInfo>();
            ItemFunc = () =>
            {
                mRecordIndex++;
                // Wraps the position. With three tokens the calls yield 0, 1 and 2; the fourth
                // call's 3 is not below Count, so it returns to 0.
                mRecordIndex = mRecordIndex < Info.Count ? mRecordIndex > -1 ? mRecordIndex : 0 : 0;
                var cell = new TokenCell(Info[mRecordIndex], mRecordIndex);

                return cell;
            };
            LoadGetCustomerTokens();
        }

        public void LoadGetCustomerTokens()
        {
            // The response callback clears this flag on every outcome, including an empty result.
            IsLoading = true;
            var _request = new GetCustomerTokens
            {
                Acct = null,
                GetInactiveCards = null,
                GetExpiredCards = false
            };

            // The callback runs on the main thread, where Info is bound to the list.
            Services.MobileRestClient.GetCustomerTokens(_request, (queue, response) => Device.BeginInvokeOnMainThread(() =>
            {

                IsLoading = false;
                // Info is cleared before the result is checked, so a failed or empty reply also
                // removes the tokens shown before.
                Info.Clear();

                if (response != null && response.CustomerTokens != null && response.CustomerTokens.Count > 0)
                {
                    foreach (var item in response.CustomerTokens)
                    {
                        Info.Add(item);
                    }
                }
                else
                {
                    // The alert is queued as a separate main-thread action, so it is awaited after
                    // this callback has finished updating Info and IsLoading.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ContentPage.DisplayAlert("", "Please login as a customer.", "OK");
                    });
                }
            }));
        }

        public void ExpireCreditCardActions(bool isShown)
        {
            IsLoading = true;
            // When true, the request sets GetExpiredCards to true. When false, it sends the same
            // request as LoadGetCustomerTokens.
            if (isShown)
            {
                var _request = new GetCustomerTokens
                {
                    Acct = null,
                    GetInactiveCards = null,
                    GetExpiredCards = true
                };

                Services.MobileRestClient.GetCustomerTokens(_request, (queue, response) => Device.BeginInvokeOnMainThread(() =>
                {

                    IsLoading = false;
                    Info.Clear();

                    if (response != null && response.CustomerTokens != null && response.CustomerTokens.Count > 0)
                    {
                        foreach (var item in response.CustomerTokens)
                        {
                            Info.Add(item);
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ContentPage.DisplayAlert("", "Please login as a customer.", "OK");
                        });
                    }
                }));
            }
            else
            {
                // Both branches handle the reply the same way; only the request flag differs.
                var _request = new GetCustomerTokens
                {
                    Acct = null,
                    GetInactiveCards = null,
                    GetExpiredCards = false
                };

                Services.MobileRestClient.GetCustomerTokens(_request, (queue, response) => Device.BeginInvokeOnMainThread(() =>
                {

                    IsLoading = false;
                    Info.Clear();

                    if (response != null && response.CustomerTokens != null && response.CustomerTokens.Count > 0)
                    {
                        foreach (var item in response.CustomerTokens)
                        {
                            Info.Add(item);
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ContentPage.DisplayAlert("", "Please login as a customer.", "OK");
                        });
                    }
                }));
            }
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
