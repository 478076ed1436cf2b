using ZendaDex.Core.Services;

namespace ZendaDex.Core.Classes
{
    /// <summary>
    /// Base for helpers outside the services that need the app's services: BaseService under the
    /// name those helpers use. Without arguments the services come from IOC.Services.
    /// </summary>
    public class BaseServices : BaseService
    {
        public BaseServices()
        {
        }

        public BaseServices(IAppServices services) : base(services)
        {
        }
    }
}
