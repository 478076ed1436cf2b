/*
 * Provides a property-change notification base for records, with an IsLoading flag that notifies
 * on every assignment.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZendaDex.Core.Models
{
    public class BaseRecordModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged<T>(T propertyValue, [CallerMemberName] string propertyName = null)
        {
            // A null name still passes this check and is raised.
            if (PropertyChanged != null && propertyName != string.Empty)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        bool _IsLoading;
        public bool IsLoading
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                // The assignment stores the value before notifying, and CallerMemberName supplies
                // "IsLoading"; the event fires even when the value is unchanged.
                OnPropertyChanged(_IsLoading = value);
            }
        }
    }
}
