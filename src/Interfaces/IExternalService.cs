/*
 * Contract for handing a view model to an outside processing service.
 */
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Interfaces
{
    public interface IExternalService
    {
        void ProcessRequest(BaseViewModel requestResponseModel);
    }
}
