/*
 * Code-behind for an invoice details page that only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerInvoiceDetailsView : ContentPage
	{
		public CustomerInvoiceDetailsView()
		{
			InitializeComponent();
		}
    }
}
