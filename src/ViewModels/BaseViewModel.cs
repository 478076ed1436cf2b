using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Base of every view model: the app services, the page it is bound to, the loading and error
    /// state the pages bind to, and property change notification.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged, IBaseViewModel
    {
        #region [ CTOR ]
        public BaseViewModel(IAppServices services)
        {
            Services = services;
            InitlizeModel();
            LocalizeModel();
        }

        public BaseViewModel() : this(IOC.Services)
        {
        }

        public BaseViewModel(IAppServices services, object data) : this(services)
        {
        }
        #endregion

        #region [ Public Props ]
        public IAppServices Services { get; protected set; }

        /// <summary>
        /// The page this view model is bound to; alerts and navigation go through it.
        /// </summary>
        public ContentPage ContentPage { get; private set; }

        /// <summary>
        /// A scan button that pages may offer in their toolbar.
        /// </summary>
        public ToolbarItem toolbarScanButton { get; } = new ToolbarItem { Text = "Scan" };

        string _Title;
        public string Title
        {
            get { return _Title; }
            set { OnPropertyChanged(_Title = value); }
        }

        bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set { OnPropertyChanged(_IsLoading = value); }
        }

        string _Error = "";
        /// <summary>
        /// The message shown on the page; an empty one hides the error label.
        /// </summary>
        public string Error
        {
            get { return _Error; }
            set
            {
                OnPropertyChanged(_Error = value);
                OnPropertyChanged(nameof(ErrorVisable));
            }
        }

        public bool ErrorVisable => Error.IsNotEmpty();
        #endregion

        #region [ BaseViewModel ]
        public void SetView(ContentPage page)
        {
            ContentPage = page;
        }

        /// <summary>
        /// Receives the navigation parameter after the page is built.
        /// </summary>
        public virtual void Init(object parameter)
        {
        }

        public virtual void InitlizeModel()
        {
        }

        public virtual void LocalizeModel()
        {
        }
        #endregion

        #region [ INotifyPropertyChanged ]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged()
        {
            RaisePropertyChanged(null);
        }

        /// <summary>
        /// Called either with the value just set (the caller's name is the property) or with a
        /// property's name: a string that names a property of this model is raised as well.
        /// </summary>
        protected virtual void OnPropertyChanged<T>(T value, [CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
            if (value is string name && name != propertyName && GetType().GetRuntimeProperty(name) != null)
            {
                RaisePropertyChanged(name);
            }
        }

        protected bool OnPropertyChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
