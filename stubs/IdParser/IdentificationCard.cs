// Stands in for IdParser.IdentificationCard: what an AAMVA barcode says about its holder.
using System;

namespace IdParser
{
    /// <summary>
    /// An ID card read from its barcode.
    /// </summary>
    public class IdentificationCard
    {
        public Name Name { get; set; } = new Name();

        public Address Address { get; set; } = new Address();

        /// <summary>
        /// The card's number (element DAQ).
        /// </summary>
        public string IdNumber { get; set; }

        public DateTime DateOfBirth { get; set; }
    }
}
