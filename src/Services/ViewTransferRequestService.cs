/*
 * Holds the transfer being viewed and its line items as two settable properties. The alias makes
 * Transfer mean the REST response model type.
 */
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Transfer = ZendaDex.Core.AIMSiRestClient.RestResponseModels.Transfer;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    public class ViewTransferRequestService : BaseService, IViewTransferRequestService
    {
        public Transfer SelectedTransfer { get; set; }
        public List<TransferLineItem> SelectedTransferLineItems { get; set; }
    }
}
