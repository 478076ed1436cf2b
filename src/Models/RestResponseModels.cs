/*
 * Gathers request and response shapes for several REST features: error and info log submissions,
 * inventory lookup results, store transfers, point-of-sale totals and inventory search rows. The
 * data-contract types serialize only their DataMember properties. InventoryLookupModel and
 * TransferLineItem rebuild their display labels from SKU, serial and description on every read.
 * SearchInventoryRecordModel converts a search record into a display row with a photo source.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace ZendaDex.Core.Models
{
    #region Submit Error Log

    [DataContract]
    public class SubmitErrorLogResponse
    {
        [DataMember]
        public string Result { get; set; }
    }

    #endregion Submit Error Log

    #region Search Lookup of Inventory by Sku or Serial Number

    public class InventoryLookup
    {
    }

    public class InventoryLookupModel
    {
        public string ResultType { get; set; }

        public string Sku { get; set; }

        public string Serial { get; set; }
        
        public string Description { get; set; }

        public decimal ComputerQty { get; set; }

        public decimal AvailableQty { get; set; }

        public long SadPk { get; set; }
        
        public long SkuPk { get; set; }

        public long? SasPk { get; set; }

        public string InventoryType { get; set; }

        public int ScanQuantity { get; set; }

        public string Base64Image { get; set; }

        public int? Category { get; set; }

        public int? SubCategory { get; set; }

        public decimal? NicsPrice { get; set; }

        public bool IsADBook { get; set; }

        #region Logic
        /// <summary>
        /// Joins Sku and Serial with the serial in parentheses, skipping any part that
        /// Utils.IsEmpty reports as empty. Example: Sku "A100" and Serial "55" give "A100(55)"; no
        /// Sku gives "(55)"; neither gives an empty string.
        /// </summary>
        public string SkuSerial
        {
            get
            {
                var returnValue = "";

                if (!Core.Classes.Utils.IsEmpty(this.Sku))
                {
                    returnValue += this.Sku;
                }

                if (!Core.Classes.Utils.IsEmpty(this.Serial))
                {
                    returnValue += "(" + this.Serial + ")";
                }

                return returnValue;

            }
        }

        /// <summary>
        /// Joins Sku and Description with " - ". Example: "A100" and "Flute" give "A100 - Flute",
        /// but a missing Sku leaves a leading separator, as in " - Flute".
        /// </summary>
        public string SkuDescription
        {
            get
            {
                var returnValue = "";

                if (!Core.Classes.Utils.IsEmpty(this.Sku))
                {
                    returnValue += this.Sku;
                }

                if (!Core.Classes.Utils.IsEmpty(this.Description))
                {
                    returnValue += " - " + this.Description;
                }

                return returnValue;

            }
        }
        #endregion Logic
    }
    #endregion Search Lookup of Inventory by Sku or Serial Number

    #region Transfer
    public class TransferLineItem
    {
        /// <summary>
        /// Quantities here are decimal, while TransferLineItemWithColor holds them as int, so
        /// moving values across needs an explicit conversion, and a cast drops any fraction.
        /// </summary>
        public decimal QtyIn { get; set; }
        public decimal QtyOut { get; set; }
        public string Sku { get; set; }
        public string Desc { get; set; }
        public string Notes { get; set; }
        public bool OverShipment { get; set; }
        public bool IsADBook { get; set; }
        public long? SkuPk { get; set; }
        public long? SaqPk { get; set; }
        public long? SasPk { get; set; }

        #region Logic
        /// <summary>
        /// Follows the same rule as InventoryLookupModel.SkuDescription, with Desc as the
        /// description.
        /// </summary>
        public string SkuDescription
        {
            get
            {
                var returnValue = "";

                if (!Core.Classes.Utils.IsEmpty(this.Sku))
                {
                    returnValue += this.Sku;
                }

                if (!Core.Classes.Utils.IsEmpty(this.Desc))
                {
                    returnValue += " - " + this.Desc;
                }

                return returnValue;

            }
        }

        #endregion Logic
    }

    public class Transfer
    {
        public string RefNumber { get; set; }
        public DateTime DateTime { get; set; }
        public LocationInfo From { get; set; }
        public LocationInfo To { get; set; }
    }

    public class TransferDetails
    {
        /// <summary>
        /// The line items and the header are set separately; the header holds the reference number,
        /// the time and the from and to locations.
        /// </summary>
        public List<TransferLineItem> LineItems { get; set; }
        public Transfer TransferInfo { get; set; }
    }

    /// <summary>
    /// Display form of a transfer line without the key fields, with an added Color string for the
    /// row.
    /// </summary>
    public class TransferLineItemWithColor
    {
        public int QtyIn { get; set; }
        public int QtyOut { get; set; }
        public string Sku { get; set; }
        public string Desc { get; set; }
        public string Notes { get; set; }
        public bool OverShipment { get; set; }
        public bool IsADBook { get; set; }
        public string Color { get; set; }
    }
    #endregion Transfer

    #region Info Log
    /// <summary>
    /// Works like ErrorLogSubmission, but also sends a DeviceId with the log.
    /// </summary>
    [DataContract]
    public class InfoLogSubmission
    {
        [DataMember]
        public string PassKey { get; set; }

        [DataMember]
        public string ClientApiKey { get; set; }

        [DataMember]
        public string InfoLog { get; set; }

        [DataMember]
        public string DeviceId { get; set; }
    }


    [DataContract]
    public class SubmitInfoLogResponse
    {
        [DataMember]
        public string Result { get; set; }
    }


    #endregion

    #region POS

    /// <summary>
    /// Combines int totals with three lists: POS response items, looked-up inventory records and
    /// scanned items that carry discounts.
    /// </summary>
    public class PointOfSaleModel
    {
        public int SubTotal { get; set; }
        public int TaxTotal { get; set; }
        public int Total { get; set; }
        public List<PosResponseItem> PosResponseItems { get; set; }
        public List<InventoryLookupModel> InventoryRecords { get; set; }
        public List<ScanItemWithDiscount> WithDiscountItems { get; set; }
    }
    #endregion

    #region Search Inventory

    /// <summary>
    /// One row of the inventory search; Photo is loaded from the record's icon URL.
    /// </summary>
    public class SearchInventoryRecordModel
    {
        public int Pk { get; set; }
        public string Sku { get; set; }
        public string Model { get; set; }
        public string Description { get; set; }
        public double OurPrice { get; set; }
        public double CustomerPrice { get; set; }
        public double AvailableQuantity { get; set; }
        public ImageSource Photo { get; set; }

        /// <summary>
        /// Copies each field from record and turns IconUrl into a URI image source, leaving Photo
        /// null when the URL is null or empty. A non-empty string that is not an absolute URI makes
        /// new Uri throw UriFormatException, and a null record throws NullReferenceException.
        /// </summary>
        public static SearchInventoryRecordModel Create(SearchInventoryRecord record)
        {
            return new SearchInventoryRecordModel
            {
                Pk = record.Pk,
                Sku = record.Sku,
                Model = record.Model,
                Description = record.Description,
                OurPrice = record.OurPrice,
                CustomerPrice = record.CustomerPrice,
                AvailableQuantity = record.AvailableQuantity,
                Photo = string.IsNullOrEmpty(record.IconUrl) ? null : ImageSource.FromUri(new Uri(record.IconUrl))
            };
        }
    }
    #endregion
}
