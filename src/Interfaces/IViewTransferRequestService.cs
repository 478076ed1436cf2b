/*
 * Pairs a selected REST response Transfer with a separate list of line items. The contract does
 * not link the two, so setting one does not update the other.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using System.Collections.Generic;

namespace ZendaDex.Core.Interfaces
{
    public interface IViewTransferRequestService
    {
        AIMSiRestClient.RestResponseModels.Transfer SelectedTransfer { get; set; }
        List<TransferLineItem> SelectedTransferLineItems { get; set; }
    }
}
