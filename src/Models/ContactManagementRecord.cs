/*
 * Holds one contact-management entry on top of BaseRecordModel: a reference, a status, a topic, a
 * timestamp, a closed flag, three notes, a contact email and Lanid.
 */
using System;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Models
{
    public class ContactManagementRecord : BaseRecordModel
    {
        public static ContactManagementRecord Create() => new ContactManagementRecord();
        /// <summary>
        /// Builds an empty record, fills it from item through the CopyFrom extension, and returns
        /// the filled record.
        /// </summary>
        public static ContactManagementRecord Create<T>(T item) => Create().CopyFrom<ContactManagementRecord, T>(item);
        public string Ref { get; set; }
        public string Status { get; set; }
        public string Topic { get; set; }
        public DateTime DateTime { get; set; }
        public bool Closed { get; set; }
        public string Note1 { get; set; }
        public string Note2 { get; set; }
        public string Note3 { get; set; }
        public string ContactEmail { get; set; }
        public string Lanid { get; set; }
    }
}
