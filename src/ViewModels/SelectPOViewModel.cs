/*
 * Lists a customer's unexpired purchase orders for selection. The data constructor reads Acct from
 * a dynamic argument and immediately requests the POs. The response handler runs on the main
 * thread, replaces the contents of POs in one batch and shows any server error. ItemFunc hands out
 * SelectPOCell instances by cycling through POs with mRecordIndex.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class SelectPOViewModel : BaseViewModel, IBaseViewModel
    {

        #region ======= [ Private Fields ] ================================================ 

        private AIMSiRestClient.RestRequestModels.ListCustomerPOs _request;

        #endregion

        #region =========== [ Public Properties ] ============================================
        public Func<Controls.SelectPOCell> ItemFunc;
        public ToolbarItem toolSettings;
        public int Acct;
        public RangeObservableCollection<Models.CustomerPO> POs;
        /// <summary>
        /// Starts at -1 so the first ItemFunc call yields index 0.
        /// </summary>
        private int mRecordIndex = -1;
      

        #endregion

        #region =========== [ ViewModel Constructor ] ========================================

        public SelectPOViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data is dynamic, so Acct is bound at runtime, and a missing member fails only then.
        /// LoadCustomerPOs runs after Acct is set because the request uses it.
        /// </summary>
        public SelectPOViewModel(IAppServices services, dynamic data)
            : base(services)
        {
            Acct = data.Acct;

            LoadCustomerPOs();
        }

        #endregion

        #region =========== [ Public Methods ] ================================================

        public override void InitlizeModel()
        {
            base.InitlizeModel();

            // LoadCustomerPOs's handler clears and fills this collection, so it must exist before
            // that handler runs.
            POs = new RangeObservableCollection<ZendaDex.Core.Models.CustomerPO>();


            ItemFunc = () =>
            {
                // Example: with 3 POs, successive calls give indexes 0, 1, 2, 0. With an empty POs
                // the index becomes 0 and the indexer throws, so cells must only be requested when
                // POs has items.
                mRecordIndex = (mRecordIndex + 1 < POs.Count) ? mRecordIndex + 1 : 0;
                return new Controls.SelectPOCell(POs[mRecordIndex], mRecordIndex);
            };
        }

        private void LoadCustomerPOs()
        {
            IsLoading = true;
            _request = new AIMSiRestClient.RestRequestModels.ListCustomerPOs
            {
                IncludeExpired = false,
                CustomerAcct = Acct
            };

            Services.MobileRestClient.ListCustomerPOs(_request,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsLoading = false;
                        // Cleared even on a null or failed response, so earlier POs do not remain.
                        POs.Clear();

                        if ((response != null) && (response.POs != null) && (response.POs.Count > 0))
                        {
                            foreach(AIMSiRestClient.RestResponseModels.CustomerPO po in response.POs)
                            {
                                Models.CustomerPO poC = Models.CustomerPO.Create(po);
                                // Items are added without notifications, and SendNotifications
                                // then raises one update for the whole batch.
                                POs.AddNoNotify(poC);
                                System.Console.WriteLine(po.ToJson());
                            }

                            POs.SendNotifications();
                        }

                        // The error message is shown even when POs were also returned.
                        if (response != null && response.Status.ErrorMessage != null)
                        {
                            await ContentPage.DisplayAlert("Error", response.Status.ErrorMessage, "OK");
                        } 
                    });
                });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        #endregion

    }
}
