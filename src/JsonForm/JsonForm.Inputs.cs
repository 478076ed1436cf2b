/*
 * Builds the form's Xamarin.Forms input controls from parsed Element descriptions. Each factory
 * returns null for a null element; otherwise it constructs the control and, except for labels,
 * hands it to AddElement. A few ids get special handling. A "cdfcheckbox" switch is indented,
 * disabled and pushes its state into the add-customer service. Customer entry fields are prefilled
 * from the current unfinished contract when one exists. Text edits on an add-customer page clear
 * that service's SubmittedOnce flag.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using UnfinishedContract = ZendaDex.Core.AIMSiRestClient.RestResponseModels.UnfinishedContract;
using ZendaDex.Core.JsonForm.Controls;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Models;
using ZendaDex.Core.Views;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm
{
	public partial class JsonForm
	{
		public CustomSwitch CreateSwitch(Element element, List<Element> elements = null)
		{
			if (element == null)
				return null;

			var customSwitch = new CustomSwitch(element, elements)
			{
			};

			// The left indent of 25 matches the margin CreateLabel gives a label with the same id,
			// so the switch lines up with its label.
			if (element.id == "cdfcheckbox")
			{
				customSwitch.Margin = new Thickness(25, 0, 0, 0);
				customSwitch.IsEnabled = false;
				customSwitch.Toggled += CustomSwitch_Toggled;
			}

			if (element.id == "InstrumentDownPayment")
			{
				customSwitch.IsEnabled = false;
			}

			return AddElement(customSwitch);
		}

		/// <summary>
		/// The switch's toggled state is copied straight into the add-customer service's
		/// UpdateDefaultValues, so that flag follows the last toggle of a cdfcheckbox switch.
		/// </summary>
		private void CustomSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			CustomSwitch switchSender = (CustomSwitch)sender;

			if (switchSender == null)
				return;

			IOC.Services.AddCustomer.UpdateDefaultValues = switchSender.IsToggled;
		}


		public CustomSwitch CreateCheckBox(Element element, List<Element> elements = null)
		{
			if (element == null)
				return null;

			var customCheckBox = new CustomCheckbox(element, elements)
			{
			};

			return AddElement(customCheckBox);
		}

		private void CreateACHTable(Element element)
		{
		}

		private void AchSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			CustomSwitch switchSender = (CustomSwitch)sender;

			foreach (var autoElement in AutoElements)
			{
			}
		}

		public CustomRadio CreateRadio(Element element)
		{
			if (element == null)
				return null;

			var customRadio = new CustomRadio(element)
			{
			};
			return AddElement(customRadio);
		}

		public CustomEntry CreateEntry(Element element)
		{
			if (element == null)
				return null;

			var customEntry = new CustomEntry(element);
			// The handler is attached before the prefill below. Setting Text then raises
			// TextChanged, so prefilling on an AddCustomerView also clears SubmittedOnce.
			customEntry.TextChanged += CustomEntry_TextChanged;

			if (IOC.Services.ContractFulfillment.HasContractInfo)
			{
				UnfinishedContract contract = IOC.Services.ContractFulfillment.CurrentContract;
				// ToUpper makes the match case-insensitive, so an id of "ae_CusName" selects the
				// CustomerName case. Ids not listed leave the entry empty.
				switch(element.id.ToUpper())
				{
					case "AE_CUSNAME":
						customEntry.Text = contract.CustomerName;
						break;
					case "AE_CUSEMAIL":
						customEntry.Text = contract.Email;
						break;
					case "AE_CUSADDRESS":
						customEntry.Text = contract.Address;
						break;
					case "AE_CUSCITY":
						customEntry.Text = contract.City;
						break;
					case "AE_CUSSTATE":
						customEntry.Text = contract.State;
						break;
					case "AE_CUSZIP":
						customEntry.Text = contract.Zip;
						break;
					case "AE_CUSPHONE":
						customEntry.Text = contract.Phone;
						break;
					case "AE_CUSCOUNTRY":
						customEntry.Text = contract.Country;
						break;
				}
			}

			return AddElement(customEntry);
		}

		/// <summary>
		/// Any text change on an add-customer page resets SubmittedOnce; on other pages the flag is
		/// left untouched.
		/// </summary>
		private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (ContentPage is AddCustomerView)
			{
				IOC.Services.AddCustomer.SubmittedOnce = false;
			}
		}

		public CustomEditor CreateEditor(Element element)
		{
			if (element == null)
				return null;

			var customEditor = new CustomEditor(element);

			return AddElement(customEditor);
		}

		public CustomWebView CreateWebView(Element element)
		{
			if (element == null)
				return null;

			var customWebView = new CustomWebView(element);
			return AddElement(customWebView);
		}

		public CustomImage CreateImage(Element element)
		{
			if (element == null)
				return null;

			var customImage = new CustomImage(element);
			return AddElement(customImage);
		}

		public CustomEntry CreatePasswordEntry(Element element)
		{
			if (element == null)
				return null;

			// Unlike CreateEntry, a password entry gets no TextChanged handler and no contract
			// prefill.
			var customEntry = new CustomEntry(element)
			{
				IsPassword = true
			};

			return AddElement(customEntry);
		}

		public CustomLabel CreateLabel(Element element, FontAttributes fontAttributes = FontAttributes.None)
		{
			if (element == null)
				return null;

			var customLabel = new CustomLabel(element)
			{
				FontAttributes = fontAttributes
			};

			if (element.id == "cdfcheckbox")
			{
				customLabel.Margin = new Thickness(25, 5, 0, 0);
			}

			// The label is returned without going through AddElement, unlike the other factories
			// here.
			return customLabel;
		}

		/// <summary>
		/// Null or empty strings fall back to black. Anything else goes to Color.FromHex, so
		/// "#FF0000" yields red.
		/// </summary>
		public static Color GetColor(string color)
		{
			if (!string.IsNullOrEmpty(color))
				return Color.FromHex(color);

			return Color.Black;
		}
	}
}
