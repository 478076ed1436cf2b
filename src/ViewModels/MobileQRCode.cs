namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// This model is used to parse the 2D code on various documents that we print.
    /// {"PlanId":54,"SchoolId":1}
    /// </summary>
    public class MobileQRCode
    {
        public long? PlanId { get; set; }
        public long? DistrictId { get; set; }
        public long? SchoolId { get; set; }
        public long? TeacherId { get; set; }
        public long? InstrumentId { get; set; }
        public long? GradeId { get; set; }
        public long? DeliveryId { get; set; }
    }
}
