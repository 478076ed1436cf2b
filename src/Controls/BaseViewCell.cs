/*
 * A ViewCell base that carries an app-services reference, taken from the constructor argument or
 * from IOC.Services, and a property-change helper that raises both the bindable-object
 * notification and a second public event.
 */
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class BaseViewCell : ViewCell, System.ComponentModel.INotifyPropertyChanged
    {
        public IAppServices Services;

        public BaseViewCell(IAppServices service)
        {
            Services = service;
        }

        public BaseViewCell() : base()
        {
            Services = IOC.Services;
        }


        protected virtual void OnPropertyChanged<T>(T propertyValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (propertyName != string.Empty)
            {
                base.OnPropertyChanged(propertyName);
                // Listeners of mPropertyChanged receive the same property name as the base
                // notification, raised right after it.
                mPropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                   
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler mPropertyChanged;


    }
 }
