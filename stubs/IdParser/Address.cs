// Stands in for IdParser.Address.
namespace IdParser
{
    /// <summary>
    /// The holder's address; JurisdictionCode is the state or province (e.g. "WA").
    /// </summary>
    public class Address
    {
        public string StreetLine1 { get; set; }

        public string City { get; set; }

        public string JurisdictionCode { get; set; }

        public string PostalCode { get; set; }
    }
}
