namespace ZendaDex.Core.Models.RestResponseModel.GenericModels
{
    /// <summary>
    /// A tax authority that point-of-sale totals can be taxed under.
    /// </summary>
    public class TaxAuthorityInfo
    {
        public long Id { get; set; }
        public string Desc { get; set; }
        public string ShortDesc { get; set; }

        /// <summary>
        /// ShortDesc followed by Desc in parentheses, for example "CO (Colorado)".
        /// </summary>
        public string FullDisplayStr => ShortDesc + " (" + Desc + ")";
    }
}
