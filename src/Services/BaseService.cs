/*
 * Gives every service a shared IAppServices reference, either passed in or taken from
 * IOC.Services.
 */
namespace ZendaDex.Core.Services
{
    public class BaseService
    {
        protected IAppServices Services;

        public BaseService(IAppServices services)
        {
            Services = services;
        }

        public BaseService()
        {
            Services = IOC.Services;
        }
    }
}
