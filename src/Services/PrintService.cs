/*
 * Holds one print flag, PopToRoot, which defaults to false.
 */
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    public class PrintService : BaseService, IPrintService
    {
        public bool PopToRoot { get; set; }
    }
}
