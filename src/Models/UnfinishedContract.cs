/*
 * Models an unfinished contract with its reference, date, people, instrument and accessory list;
 * Create builds an empty one, or fills a new one from any item through CopyFrom.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Models
{
    public class UnfinishedContract : BaseRecordModel
    {
        public string Ref { get; set; }
        public DateTime DateTime { get; set; }
        public string Teacher { get; set; }
        public string Instrument { get; set; }
        public string CustomerName { get; set; }
        public string StudentName { get; set; }
        public IList<C2BAccessory> Accessories { get; set; }

        public static UnfinishedContract Create()
        {

            return new UnfinishedContract();
        }

        /// <summary>
        /// Returns whatever CopyFrom gives for a fresh instance, so any field mapping comes from
        /// that extension.
        /// </summary>
        public static UnfinishedContract Create<T>(T item)
        {
            return Create().CopyFrom(item);
        }
    }

    public class C2BAccessory
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public string Type { get; set; }
        public string Sku { get; set; }
        public int? Category { get; set; }
        public bool Delivered { get; set; }
        /// <summary>
        /// Formats Price with decimal's default ToString, which follows the current culture, e.g.
        /// 12.50 shows as "12.50" or "12,50".
        /// </summary>
        public string PriceStr
        {
            get
            {
                return Price.ToString();
            }
        }
    }
}
