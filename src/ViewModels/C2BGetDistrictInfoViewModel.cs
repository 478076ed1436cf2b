/*
 * Loads district records from the mobile REST client into an observable collection and supplies
 * district cells for a list. InitlizeModel creates the collection and the cell factory, then
 * starts the load. The callback clears the loading flag and replaces the collection only when a
 * non-empty district list comes back. A null response or empty list keeps the earlier contents.
 * The cell factory walks the collection in turn through a shared index. The list's selection
 * handler clears each selection right after it is made.
 */
using System;
using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using C2BGetDistrictInfo = ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetDistrictInfo;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class C2BGetDistrictInfoViewModel : BaseViewModel, IBaseViewModel
    {

        /// <summary>
        /// Each call returns a cell for the next district in order. It wraps to the start after the
        /// last, so three districts give indexes 0, 1, 2, 0, and so on.
        /// </summary>
        public Func<DistrictCell> ItemFunc;

        public ObservableCollection<C2BDistrictGeneric> District;

        /// <summary>
        /// Starts at -1 so the first ItemFunc call yields index 0.
        /// </summary>
        private int mRecordIndex = -1;

        public C2BGetDistrictInfoViewModel(IAppServices services) : base(services)
        {
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            District = new ObservableCollection<C2BDistrictGeneric>();
            ItemFunc = () =>
            {
                // Expects District to hold at least one item, because the wrapped index 0 is read
                // straight away.
                mRecordIndex = ((mRecordIndex + 1) < District.Count) ? mRecordIndex + 1 : 0;
                return new DistrictCell(District[mRecordIndex], mRecordIndex);
            };
            LoadC2BGetDistrictInfo();
        }

        public void LoadC2BGetDistrictInfo()
        {
            IsLoading = true;
            C2BGetDistrictInfo request = new C2BGetDistrictInfo();
            Services.MobileRestClient.C2BGetDistrictInfo(request, (queue, response) =>
            {
                IsLoading = false;
                // The old list is cleared only inside the Count check, so an empty reply leaves
                // the earlier districts on screen.
                if (response != null && response.Districts != null)
                {
                    if (response.Districts.Count > 0)
                    {
                        District.Clear();
                        foreach (var district in response.Districts)
                        {
                            District.Add(district);
                            // Each district is also written to the console as JSON.
                            Console.WriteLine(district.ToJson());
                        }
                    }
                }
            });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void DistrictList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // don't do anything if we just de-selected the row
            if (e.SelectedItem == null) return;
            C2BDistrictGeneric item = e.SelectedItem as C2BDistrictGeneric;
            ((ListView)sender).SelectedItem = null; // de-select the row
        }
    }
}
