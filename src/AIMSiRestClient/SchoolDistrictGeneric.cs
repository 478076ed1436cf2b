/*
 * Plain data shape for a school district: its id, name and school count.
 */
namespace ZendaDex.Core.AIMSiRestClient
{
    public class SchoolDistrictGeneric
    {
        public long Id { get; set; }
        public string District { get; set; }
        public int NumberOfSchools { get; set; }
    }
}
