using System.Collections.Generic;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Picks the point-of-sale mode; the names are the ones the sale submits under, and an Invoice
    /// is what any other mode sends.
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
