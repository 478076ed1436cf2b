using System.Collections.Generic;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Picks the point-of-sale mode by the names the sale is submitted under; a sale in no other
    /// mode goes as an invoice.
    /// </summary>
    public class ChangeModeViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ChangeModeViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        public List<string> Modes { get; } = new List<string> { "Invoice", "Proposal", "Order", "Approval", "Loaner" };

        string _SelectedMode;
        public string SelectedMode
        {
            get { return _SelectedMode; }
            set { OnPropertyChanged(_SelectedMode = value); }
        }
        #endregion
    }
}
