// Stands in for IdParser.Validation.
namespace IdParser
{
    /// <summary>
    /// How strictly Barcode.Parse checks its input.
    /// </summary>
    public enum Validation
    {
        /// <summary>The AAMVA header and the licence number, last name and birth date must be there and well formed.</summary>
        Strict,
        /// <summary>Whatever elements are found are read; the rest stay empty.</summary>
        None
    }
}
