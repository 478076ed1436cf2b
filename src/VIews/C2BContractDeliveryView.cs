/*
 * Shows a page whose only content is a single placeholder label inside a stack layout.
 */
using ZendaDex.Core.Services;
using Xamarin.Forms;

using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
	public class C2BContractDeliveryView : ContentPage
	{
		public C2BContractDeliveryView()
		{
			Content = new StackLayout
			{
				Children = {
					new Label { Text = "Hello ContentPage" }
				}
			};
		}
	}
}
