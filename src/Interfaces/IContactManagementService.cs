/*
 * Holds state shared across contact management screens: comment records and the selected comment,
 * cases, the action groups, actions and topics with the selected one of each, notes, and the
 * previous page name.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface IContactManagementService
    {
        ObservableCollection<CommentRecord> Records { get; set; }
        CommentRecord SelectedComment { get; set; }
        /// <summary>
        /// These two properties hold Xamarin.Forms Editor controls themselves rather than their
        /// text, so anything holding this service also keeps references to those views.
        /// </summary>
        Editor EditorFieldName { get; set; }
        string PrevPage { get; set; }
        string Notes { get; set; }
        Editor NewContactMgmtEditor { get; set; }
        ContactActionGroup SelectedActionGroup { get; set; }
        ContactAction SelectedAction { get; set; }
        ContactTopic SelectedTopic { get; set; }
        ObservableCollection<ContactManagementRecord> Cases { get; set; }
        int Acct { get; set; }
        ObservableCollection<ContactActionGroup> ActionGroups { get; set; }
        ObservableCollection<ContactAction> Actions { get; set; }
        ObservableCollection<ContactTopic> Topics { get; set; }
    }
}
