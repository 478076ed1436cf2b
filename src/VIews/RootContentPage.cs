/*
 * A ContentPage base that holds a typed view model and the app services, taken from the caller or
 * from IOC.Services when none is passed.
 */
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class RootContentPage<VM> : ContentPage where VM : BaseViewModel
    {
        public VM ViewModel;
        public IAppServices Services;

        public RootContentPage(IAppServices service)
        {
            Services = service;
        }

        public RootContentPage()
        {
            Services = IOC.Services;
        }

        /// <summary>
        /// Forwards to ViewModel, which nothing here assigns, so reading or setting it before
        /// ViewModel is set throws.
        /// </summary>
        public bool IsLoading { get { return this.ViewModel.IsLoading; } set { this.ViewModel.IsLoading = value; } }

    }
}
