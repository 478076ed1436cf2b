/*
 * Backs the notes popup of one unfinished contract. The constructor copies the contract's notes
 * into the editable Notes, and the submit command copies the edited text back onto that same
 * contract object, then closes the popup.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using UnfinishedContract = ZendaDex.Core.AIMSiRestClient.RestResponseModels.UnfinishedContract;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The notes popup of an unfinished contract: Submit writes the notes back to the contract,
    /// which sends them when it is submitted, and closes the popup.
    /// </summary>
    public class UnfinishedContractPopopViewModel : BaseViewModel
    {
        #region [ CTOR ]
        public UnfinishedContractPopopViewModel(UnfinishedContract record, UnfinishedContractPopup popup) : base(IOC.Services)
        {
            Record = record;
            Popup = popup;
            // A null contract or null notes opens the editor with empty text rather than null.
            Notes = record?.Notes ?? "";
        }
        #endregion

        #region [ Public Props ]
        public UnfinishedContract Record { get; }

        public UnfinishedContractPopup Popup { get; }

        string _Notes = "";
        public string Notes
        {
            get { return _Notes; }
            set { OnPropertyChanged(_Notes = value); }
        }

        bool _SubmitEnabled = true;
        public bool SubmitEnabled
        {
            get { return _SubmitEnabled; }
            set { OnPropertyChanged(_SubmitEnabled = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnSubmitCommand
        {
            // A new Command is built on every read of this property; each one wraps the same
            // OnSubmit.
            get { return new Command(OnSubmit); }
        }

        public void OnSubmit()
        {
            // With no contract the error is set and ClosePopup is skipped, so the popup stays
            // open.
            if (Record == null)
            {
                Error = "No contract to add notes to.";
                return;
            }
            Record.Notes = Notes;
            Popup.ClosePopup();
        }
        #endregion
    }
}
