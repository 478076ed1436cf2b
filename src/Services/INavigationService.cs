using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using System;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Navigation is addressed by view model type, never by page, so a view model needs a mapped
    /// page to be reachable. The Action properties are the hooks that actually perform page
    /// changes, and each receives the resolved page and the caller's parameter.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Gets or sets the navigate to master view.
        /// </summary>
        /// <value>The navigate to master view.</value>
        Action<ContentPage, object> NavigateToMasterView { get; set; }

        /// <summary>
        /// Gets or sets the navigate to view.
        /// </summary>
        /// <value>The navigate to view.</value>
        Action<ContentPage, object> NavigateToView { get; set; }

        /// <summary>
        /// Gets or sets the push view.
        /// </summary>
        /// <value>The push view.</value>
        Action<ContentPage, object> PushView { get; set; }

        /// <summary>
        /// Gets or sets the pop view.
        /// </summary>
        /// <value>The pop view.</value>
        Action PopView { get; set; }

        /// <summary>
        /// Registers the view mapping.
        /// </summary>
        /// <param name="nameSpace">Name space.</param>
        void RegisterViewMapping(string nameSpace);

        /// <summary>
        /// Navigates to T.
        /// </summary>
        void NavigateTo<TVM>(object parameter = null) where TVM : BaseViewModel;

        /// <summary>
        /// Navigates to master T.
        /// </summary>
        void NavigateToMaster<TVM>(object parameter = null) where TVM : BaseViewModel;

        /// <summary>
        /// Push this instance.
        /// </summary>
        void Push<TVM>(object parameter = null) where TVM : BaseViewModel;

        /// <summary>
        /// Pushs to root.
        /// </summary>
        void PushToRoot<TVM>(object parameter = null) where TVM : BaseViewModel;

        /// <summary>
        /// Pushs to master.
        /// </summary>
        void PushToMaster<TVM>(object parameter = null) where TVM : BaseViewModel;

        /// <summary>
        /// Pop this instance.
        /// </summary>
        void Pop();
    }
}
