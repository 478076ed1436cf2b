/*
 * ListView that exposes an app-services reference, either passed in or taken from IOC.Services,
 * and forwards the caching strategy, RetainElement by default, to the base ListView.
 */
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomServicesListView : ListView, ICustomServicesControls
    {
        public IAppServices Services { get; set; }

		public CustomServicesListView(IAppServices services, ListViewCachingStrategy cachingStrategy = ListViewCachingStrategy.RetainElement)
			: base(cachingStrategy)
		{
            this.Services = services;
        }

        public CustomServicesListView(ListViewCachingStrategy cachingStrategy = ListViewCachingStrategy.RetainElement)
            : base(cachingStrategy)
        {
            this.Services = IOC.Services;
        }
    }
}
