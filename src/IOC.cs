/*
 * Holds the app's service locator. Setup registers AppServices as the single IAppServices in
 * TinyIoC's process-wide container and caches the instance. Services returns that cache and
 * resolves it on first use when Setup has not filled it.
 */
using TinyIoC;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Views;
using ZendaDex.Core.ViewModels;
using SignaturePad.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core
{
    public static class IOC
    {
        static ZendaDex.Core.Services.IAppServices _Services;

        public static void Setup()
        {
            Container.Register<ZendaDex.Core.Services.IAppServices, ZendaDex.Core.Services.AppServices>().AsSingleton();

            _Services = Container.Resolve<ZendaDex.Core.Services.IAppServices>();
        }

        public static TinyIoCContainer Container { get { return TinyIoCContainer.Current; } }

        public static IAppServices Services
        {
            get
            {
                if (_Services != null)
                    return _Services;
                // The registration is a singleton, so this yields the same instance Setup would
                // have cached.
                return _Services = Container.Resolve<ZendaDex.Core.Services.IAppServices>();
            }
        }
    }
}
