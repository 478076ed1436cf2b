/*
 * PricesObj pairs a description with a price and formats both as one label.
 * SelectSerialSkuViewModel takes a list of lookup results with duplicate serials from a dynamic
 * data argument and copies them into SerialDetails with a single batched notification. ItemFunc
 * then builds one SerialDetailCell per call, walking the collection in order and wrapping around.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ListCustomerPOs = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ListCustomerPOs;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.ViewModels
{
    public class PricesObj
    {
        public PricesObj()
        {
        }
        public string Description { get; set; }
        public double Price
        {
            get;set;
        }

        public string PriceStr
        {
            get
            {
                // A description "Retail" with price 12.5 gives "Retail: " followed by 12.5
                // formatted by ToMoneyString.
                return Description + ": " + Convert.ToDouble(Price).ToMoneyString();
            }
        }
    }

    public class SelectSerialSkuViewModel : BaseViewModel
    {

        //STORES CUSTOMER POS
        ListCustomerPOs _request;

        #region "CONSTRUCTOR"
        public SelectSerialSkuViewModel(IAppServices services) : base(services)
        {

        }

        //Serial Number from change serial number (Inventory Out) - AIM-2081
        public SelectSerialSkuViewModel(IAppServices services, dynamic data) : base(services)
        {
            // The data argument is dynamic, so DuplicateSerials is resolved at run time, and a
            // missing member throws a runtime binder exception.
            DuplicateSerials = data.DuplicateSerials;

            // Relies on SerialDetails already existing; it is assigned only in InitlizeModel.
            LoadCustomerPOs();
        }

        #endregion

        #region "PROPERTIES"
        public Func<SerialDetailCell> ItemFunc;
        public ToolbarItem toolSettings;

        public List<InventoryLookupObj> DuplicateSerials;

        public RangeObservableCollection<InventoryLookupObj> SerialDetails;
        #endregion
        #region "METHODS"
        public override void InitlizeModel()
        {
            base.InitlizeModel();
             
            SerialDetails = new RangeObservableCollection<InventoryLookupObj>();

            ItemFunc = () =>
            {
                // mRecordIndex starts at -1, so with three items successive calls give indexes 0,
                // 1, 2 and then 0 again.
                mRecordIndex = (mRecordIndex + 1 < SerialDetails.Count) ? mRecordIndex + 1 : 0;
                return new SerialDetailCell(SerialDetails[mRecordIndex], mRecordIndex);
            };
        }

        //Serial Number from change serial number (Inventory Out) - AIM-2081
        int mRecordIndex = -1;
        private void LoadCustomerPOs()
        {
            foreach (InventoryLookupObj item in DuplicateSerials)
            {
                // Items are added without individual notifications.
                SerialDetails.AddNoNotify(item);
            }
            // A single notification is raised after all items are in.
            SerialDetails.SendNotifications();
        }
        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        #endregion
    }
}
