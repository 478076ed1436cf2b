/*
 * Holds a collection of customer web orders as a settable property. It starts null, and nothing
 * here fills it.
 */
using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    public class PickOrderService : BaseService, IPickOrderService
    {
        public ObservableCollection<CustomerWebOrder> Records { get; set; }
    }
}
