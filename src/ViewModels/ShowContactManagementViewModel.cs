/*
 * Shows one contact management case read-only, each display property reading through Record so
 * they give null or empty while no case is set. Editing fills the contact management service's
 * selected topic and action and opens the edit page with the case. LoadCustomerCases asks the
 * server again, closed cases included, and swaps in the record with the matching reference.
 */
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ContactManagementRecord = ZendaDex.Core.AIMSiRestClient.RestResponseModels.ContactManagementRecord;
using SearchContactManagement = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchContactManagement;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One contact management case, read-only; the pencil opens it for editing, and the case is
    /// read again from the server when the edit is saved.
    /// </summary>
    public class ShowContactManagementViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ShowContactManagementViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the case as Record.
        /// </summary>
        public ShowContactManagementViewModel(IAppServices services, object data) : base(services)
        {
            // data is read late-bound, so any object whose Record member is a
            // ContactManagementRecord works; a value of another type in Record fails the cast at
            // run time.
            Record = (ContactManagementRecord)((dynamic)data).Record;
        }
        #endregion

        #region [ Public Props ]
        ContactManagementRecord _Record;
        public ContactManagementRecord Record
        {
            get { return _Record; }
            set
            {
                _Record = value;
                OnPropertyChanged();
            }
        }

        public bool isClosed => Record?.Closed == true;

        public string RefNum => Record?.Ref;

        public string DateTime => Date(Record?.DateTime);

        /// <summary>
        /// The case's action.
        /// </summary>
        public string Status => Record?.Status;

        public string Topic => Record?.Topic;

        public string Employee => Record?.Lanid;

        public string ActionDate => Date(Record?.ActionDate);

        public string ClosedDate => Date(Record?.ClosedDate);

        public string Note1 => Record?.Note1;

        public string Note2 => Record?.Note2;

        public string Note3 => Record?.Note3;

        public string ContactEmail => Record?.Contact;
        #endregion

        #region [ Public Methods ]
        /// <summary>
        /// Reads the case again (refNum, else this case) after it was edited.
        /// </summary>
        public void LoadCustomerCases(int startIndex = 0, int pageSize = 10, string refNum = "", string keyword = "")
        {
            // Without a case there is no account or reference to search for, so nothing is sent.
            if (Record == null)
            {
                return;
            }
            IsLoading = true;
            var request = new SearchContactManagement
            {
                Acct = Record.CusAcct != 0 ? Record.CusAcct : Services.ContactManagement.Acct,
                Ref = refNum.IsEmpty() ? Record.Ref : refNum,
                SearchString = keyword,
                IncludeClosed = true
            };
            Services.MobileRestClient.SearchContactManagement(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Goes on only when a status came back with an empty message; a null reply or
                    // missing status stops here with the server's message or, lacking one, "No
                    // response from server".
                    if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                    {
                        await ContentPage.DisplayAlert("Warning!", response?.Status?.ErrorMessage ?? "No response from server", "OK");
                        return;
                    }
                    // Only the record whose Ref equals the requested one replaces the case; if
                    // none matches, the shown case stays as it was.
                    var record = response.ContactManagementRecords?.FirstOrDefault(o => o.Ref == request.Ref);
                    if (record != null)
                    {
                        Record = record;
                    }
                });
            });
        }

        /// <summary>
        /// Opens the case for editing, its topic (if it has one) and action chosen; the signed-in
        /// employee is the one who edits it.
        /// </summary>
        public void GoToEditContactMgmt()
        {
            if (Record == null)
            {
                return;
            }
            var contactManagement = Services.ContactManagement;
            // A case without a topic id selects no topic; otherwise the loaded topic with that id,
            // or, when none is loaded, a new one built from the case's id and topic text.
            contactManagement.SelectedTopic = Record.TopicId == null ? null : contactManagement.Topics?.FirstOrDefault(o => o.Id == Record.TopicId)
                ?? new ContactTopic { Id = Record.TopicId.Value, Description = Record.Topic };
            // The action likewise falls back to one built from the case's ActionId and its Status
            // text.
            contactManagement.SelectedAction = contactManagement.Actions?.FirstOrDefault(o => o.Id == Record.ActionId)
                ?? new ContactAction { Id = Record.ActionId, Description = Record.Status };
            contactManagement.PrevPage = "";
            Services.Navigation.Push<EditContactManagementViewModel>(new { EmployeeId = Services.Cache.Username, CurrentRecord = Record });
        }
        #endregion

        static string Date(System.DateTime? date)
        {
            // Null and DateTime's default value both show as empty; any other date uses the "g"
            // format, short date and short time in the current culture.
            return date == null || date == default(System.DateTime) ? "" : date.Value.ToString("g");
        }
    }
}
