/*
 * A page for changing an item's price, built from an InventoryDetail. CreateControls makes a price
 * entry styled with the branding edit colors and an Update Price button wired to its click
 * handler. MakeLabel builds small labels in list-cell colors.
 */
using System;
using System.Linq.Expressions;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using Xamarin.Essentials;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetail;
using Syncfusion.XForms.ComboBox;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.Views
{
	public class UpdatePriceView : BaseContentPage<UpdatePriceViewModel>, IBaseContentPage
	{
		Entry priceField;
		Button updatePriceButton;


		public UpdatePriceView(IAppServices service) : base(service, null)
		{
		}

		/// <summary>
		/// The inventory details go to the base page as its data object; the other constructor
		/// passes null.
		/// </summary>
		public UpdatePriceView(IAppServices service, InventoryDetail details) : base(service, details)
		{
			
		}

		public override void SetupBindings()
		{
			base.SetupBindings();
		}

		public override void StyleView()
		{
			base.StyleView();
		}

		public override void LoadContent()
		{
			base.LoadContent();
			Title = "UpdatePrice";
		}

		public override void CreateControls()
		{
			base.CreateControls();

			// The entry's background and text colors come from the branding edit colors.
			priceField = new Entry()
			{
				BackgroundColor = this.Services.Branding.BrandingColors.EditBackgroundColor.ToColor(),
				TextColor = this.Services.Branding.BrandingColors.EditTextColor.ToColor()
			};

			updatePriceButton = new Button() { Text = "Update Price" };
			updatePriceButton.Clicked += UpdatePriceButton_Clicked;
		}

        private void UpdatePriceButton_Clicked(object sender, EventArgs e)
        {
			
        }

        private Label MakeLabel(string text)
		{
			// Labels use a 10-point font, the branding list-cell text and background colors, and
			// start alignment that expands to fill the row.
			var label = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 10, TextColor = IOC.Services.Branding.BrandingColors.ListCellTextColor.ToColor(), BackgroundColor = IOC.Services.Branding.BrandingColors.ListCellBackgroundColor.ToColor() };
			label.Text = text;

			return label;
		}

		public override void InitlizeView()
		{
			base.InitlizeView();
		}
	}

}
