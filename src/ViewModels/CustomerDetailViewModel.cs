/*
 * Holds the customer search record for a customer detail screen. The record comes from the second
 * constructor; the first leaves it null. The initialize and localize overrides only call the base
 * view model.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient;

namespace ZendaDex.Core.ViewModels
{
    public class CustomerDetailViewModel : BaseViewModel
    {
        public ToolbarItem SubmitButton = null;
        /// <summary>
        /// Null unless the second constructor supplied a record.
        /// </summary>
        public CustomerSearchRecord CusRec = null;
        public CustomerDetailViewModel(IAppServices services) : base(services)
        {
            CusRec = null;
        }

        public CustomerDetailViewModel(IAppServices services, CustomerSearchRecord customer) : base(services)
        {
            CusRec = customer;
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

    }
}
