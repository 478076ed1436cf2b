/*
 * Shows the current contract's type "A" accessories so the user can remove them, and writes the
 * result back to the shared ContractFulfillment contract. Each write merges the edited list with
 * the contract's accessories of other types, which this view never shows or changes.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using System.Linq;

namespace ZendaDex.Core.ViewModels
{
    public class DeleteAccessoriesViewModel : BaseViewModel
    {
        /// <summary>
        /// Working copy of the contract's type "A" accessories; the contract changes only when a
        /// merged list is assigned back to it.
        /// </summary>
        public RangeObservableCollection<C2BAccessory> Accessories { get; set; }

        public DeleteAccessoriesViewModel()
        {
            Accessories = new RangeObservableCollection<C2BAccessory>();

            foreach (var item in this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "A"))
            {
                Accessories.AddNoNotify(item);
            }
        }

        public DeleteAccessoriesViewModel(IAppServices services) : base(services)
        {
            Accessories = new RangeObservableCollection<C2BAccessory>();

            foreach (var item in this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "A"))
            {
                Accessories.AddNoNotify(item);
            }
        }

        /// <summary>
        /// Replaces the contract's type "A" accessories with this collection, keeping accessories
        /// of other types on the contract.
        /// </summary>
        public void DeleteAccessory(C2BAccessory accessory)
        {
            Accessories.Remove(accessory);
            this.Services.ContractFulfillment.CurrentContract.Accessories = MergedAccessories();
        }

        /// <summary>
        /// Non-"A" accessories come first, then this list, so a contract [A1, M1, A2] with A1
        /// deleted becomes [M1, A2]. ToList snapshots the contract's items before the caller
        /// replaces its list.
        /// </summary>
        private RangeObservableCollection<C2BAccessory> MergedAccessories()
        {
            var merged = new RangeObservableCollection<C2BAccessory>();
            foreach (var item in this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type != "A").ToList())
            {
                merged.AddNoNotify(item);
            }
            foreach (var item in Accessories)
            {
                merged.AddNoNotify(item);
            }
            return merged;
        }

        public void AddAccessory()
        {
            // The add screen's AddAccessory replaces the contract's list, and RefreshAccessories
            // rebuilds this view's copy from it.
            this.Services.Navigation.Push<AddAccessoriesViewModel>(null);
        }

        public void UpdateAccessories()
        {
            this.Services.ContractFulfillment.CurrentContract.Accessories = MergedAccessories();

            this.Services.Navigation.Pop();
        }

        public void RefreshAccessories()
        {
            // Rebuilt from the contract so that changes made there by another view, such as
            // AddAccessoriesViewModel.AddAccessory, appear here.
            Accessories.Clear();
            foreach (var item in this.Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "A"))
            {
                Accessories.AddNoNotify(item);
            }
        }
    }
}
