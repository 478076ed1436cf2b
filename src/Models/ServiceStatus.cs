/*
 * Describes one service status option by id, status, description and code.
 */
namespace ZendaDex.Core.Models
{
    public class ServiceStatus
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
    }
}
