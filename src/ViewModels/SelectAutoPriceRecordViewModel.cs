/*
 * Presents auto-price records as cells. The data constructor copies the records it receives into
 * the observable AutoPriceRecords. ItemFunc returns one cell per call, walking that collection in
 * order and wrapping back to the start. LoadRecords needs AutoPriceRecords to exist already, and
 * only InitlizeModel creates it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
	public class SelectAutoPriceRecordViewModel : BaseViewModel
    {
        public Func<AutoPriceCell> ItemFunc;
        public ToolbarItem toolSettings;
        private int mRecordIndex = -1;
        public int Acct;
        public List<AutoPriceRecord> AutoPriceList;
        public ObservableCollection<AutoPriceRecord> AutoPriceRecords;

        public SelectAutoPriceRecordViewModel(IAppServices services) : base(services)
		{
		}

        public SelectAutoPriceRecordViewModel(IAppServices services, dynamic data) : base(services)
        {
            // The data argument is dynamic, so its AutoPriceRecords member is resolved at run
            // time. This replaces the empty list made in InitlizeModel.
            AutoPriceList = data.AutoPriceRecords;
            LoadRecords();
        }
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            AutoPriceRecords = new ObservableCollection<AutoPriceRecord>();
            AutoPriceList = new List<AutoPriceRecord>();
            ItemFunc = () =>
            {
                // The index starts at -1 and advances with wrap-around. With 3 records, successive
                // calls give 0, 1, 2, 0. The collection must hold at least one record when this is
                // called.
                mRecordIndex = ((mRecordIndex + 1 < AutoPriceRecords.Count) ? mRecordIndex + 1 : 0);
                return new AutoPriceCell(AutoPriceRecords[mRecordIndex], mRecordIndex);
            };
        }

        private void LoadRecords()
        {
            foreach (var record in AutoPriceList)
            {
                AutoPriceRecords.Add(record);
            }
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
