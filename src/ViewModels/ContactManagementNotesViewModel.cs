/*
 * Holds the notes text of a contact-management entry for display; the data constructor reads it
 * from the passed object, and the other constructor leaves Notes null.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Core.ViewModels
{
    public class ContactManagementNotesViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        string _Notes;
        public string Notes
        {
            get
            {
                return _Notes;
            }
            set { OnPropertyChanged(_Notes = value, "Notes"); }
        }

        public ContactManagementNotesViewModel(IAppServices services) : base(services)
        {
        }

        public ContactManagementNotesViewModel(IAppServices service, object data) : base(service, data)
        {
            // The member is resolved at run time, so data without a Notes member throws a binder
            // exception here.
            Notes = ((dynamic)data).Notes;
        }
    }
}
