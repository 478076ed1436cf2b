/*
 * Holds the list of customer web orders to be picked.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface IPickOrderService
    {
        ObservableCollection<CustomerWebOrder> Records { get; set; }
    }
}
