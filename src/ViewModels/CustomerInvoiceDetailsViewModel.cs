/*
 * Declares an empty view model with only a parameterless constructor and no state.
 */
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class CustomerInvoiceDetailsViewModel
    {
        public CustomerInvoiceDetailsViewModel()
        {

        }
    }
}
