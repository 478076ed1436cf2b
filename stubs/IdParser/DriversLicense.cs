// Stands in for IdParser.DriversLicense.
namespace IdParser
{
    /// <summary>
    /// A card whose barcode holds a driver's licence ("DL") subfile.
    /// </summary>
    public class DriversLicense : IdentificationCard
    {
    }
}
