/*
 * Holds contact-management state as settable properties and does no work of its own: comment
 * records with the selected one, two editor controls, notes, the chosen action group, action and
 * topic with their option lists, cases and an account number.
 */
using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ContactManagementRecord = ZendaDex.Core.AIMSiRestClient.RestResponseModels.ContactManagementRecord;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public class ContactManagementService : BaseService, IContactManagementService
    {
        /// <summary>
        /// None of the collections here has an initializer, so each is null until a caller assigns
        /// it.
        /// </summary>
        public ObservableCollection<CommentRecord> Records { get; set; }
        public CommentRecord SelectedComment { get; set; }
        /// <summary>
        /// These hold Xamarin.Forms Editor controls themselves, not their text.
        /// </summary>
        public Editor EditorFieldName { get; set; }
        public Editor NewContactMgmtEditor { get; set; }
        public string PrevPage { get; set; }
        public string Notes { get; set; }
        public ContactActionGroup SelectedActionGroup { get; set; }
        public ContactAction SelectedAction { get; set; }
        public ContactTopic SelectedTopic { get; set; }
        public ObservableCollection<ContactManagementRecord> Cases { get; set; }
        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        public int Acct { get; set; }
        public ObservableCollection<ContactActionGroup> ActionGroups { get; set; }
        public ObservableCollection<ContactAction> Actions { get; set; }
        public ObservableCollection<ContactTopic> Topics { get; set; }

    }
}
