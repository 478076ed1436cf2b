/*
 * Plain data shape for one school: its id, name and district, its postal address and phone, and a
 * TaxAuth value.
 */
namespace ZendaDex.Core.AIMSiRestClient
{
    public class SchoolGeneric
    {
        public long Id { get; set; }
        public string SchoolName { get; set; }
        public string District { get; set; }

        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string TaxAuth { get; set; }
    }
}
