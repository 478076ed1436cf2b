using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Controls;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The notes popup of a new scheduled return: Submit keeps the notes on the contract-return
    /// service, which sends them with the return, and closes the popup.
    /// </summary>
    public class NotesPopupViewModel : BaseViewModel
    {
        #region [ CTOR ]
        public NotesPopupViewModel(NotesPopup popup) : base(IOC.Services)
        {
            Popup = popup;
            Notes = Services.ContractReturn.Notes ?? "";
        }
        #endregion

        #region [ Public Props ]
        public NotesPopup Popup { get; }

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
            get { return new Command(OnSubmit); }
        }

        public void OnSubmit()
        {
            Services.ContractReturn.Notes = Notes;
            Popup.ClosePopup();
        }
        #endregion
    }
}
