/*
 * Sends a sale's receipt or a list of item barcode labels to a workstation, emails the receipt, or
 * shows it as a PDF, driven by user choices on the current page. Print stores the call context in
 * static fields and shows an action sheet. Print and email choices run a chain of calls:
 * GetLocation finds the device's location, GetWorkstations picks a listening workstation, then
 * PrintOrEmailReceipt or PrintBarcodes sends the request. View and device-email choices use
 * GetDetails to fetch the receipt as a stream and pass it to afterFinish or afterFinishEmail.
 * Every server callback moves its UI work to the main thread, and because the context is static, a
 * new call replaces the context of any flow still running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetLocations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations;
using GetWorkstations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetWorkstations;
using BarcodeLabels = ZendaDex.Core.AIMSiRestClient.RestRequestModels.BarcodeLabels;
using PrintReceipt = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintReceipt;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using System.Linq;
using ZendaDex.Core.Enums;

namespace ZendaDex.Core.Classes
{
	/// <summary>
	/// The static fields carry one flow's context across the asynchronous REST callbacks, because
	/// those callbacks take no state of their own.
	/// </summary>
	public static class PrintUtils
	{
		/// <summary>
		/// Holds the workstation descriptions from the last response, which become the button
		/// labels in the selection sheet.
		/// </summary>
		private static List<string> workstationsList = new List<string>();
		private static ContentPage parent = null;
		private static string refNum = "";
		private static bool popToRoot = true;
		/// <summary>
		/// Declared dynamic and set from the view model passed to Print, so later type tests can
		/// choose between resetting point-of-sale mode and reopening the receipt menu after a
		/// failure.
		/// </summary>
		private static dynamic viewModel = null;
		private static int? invoiceAcct = null;
		private static DateTime? invoiceDate = null;
		/// <summary>
		/// Set by PrintBarcode and read later by PrintBarcodes once a workstation has been chosen.
		/// </summary>
		private static List<ScanItem> itemsList = new List<ScanItem>();
		/// <summary>
		/// Records the context in the static fields before anything else, because every later
		/// callback reads those fields instead of its own parameters.
		/// </summary>
		public async static void Print(string refNumber, ContentPage contentPage, bool popRoot = true, IBaseViewModel vm = null, int? acct = null, DateTime? invDate = null)
        {
            refNum = refNumber;
            parent = contentPage;
            popToRoot = popRoot;
            viewModel = vm;
            invoiceAcct = acct;
            invoiceDate = invDate;
			// Copies the pop-to-root flag onto the shared print service too.
			IOC.Services.Print.PopToRoot = popToRoot;
            var result = "";
			// With EmailFromDevice access the sheet has four action buttons, with server and
			// device email listed separately. Without it, there is a single "Email Receipt"
			// button.
			var hasEmailFromDevice = IOC.Services.AccessList.HasAccess(AccessControlListEnums.EmailFromDevice);
			if(hasEmailFromDevice)
            {
				result = await ((Page)parent).DisplayActionSheet($"Receipt (#{refNum})", "Cancel Print", null, "Print Receipt", "Email Receipt from AIM", "Email Receipt from Device", "View Receipt");
			}
            else
            {
				result = await ((Page)parent).DisplayActionSheet($"Receipt (#{refNum})", "Cancel Print", null, "Print Receipt", "Email Receipt", "View Receipt");
			}

			

			// The switch matches the returned button text. "Cancel Print", or dismissing the
			// sheet, falls through to default.
			switch (result)
			{
				case "Print Receipt":
					GetLocation("Print");
					break;
				// Both email labels take the server-side email path through location and
				// workstation lookup.
				case "Email Receipt":
				case "Email Receipt from AIM":
					GetLocation("Email");
					break;
				// The view and device-email choices fetch the same receipt stream and differ only
				// in the handler that gets it.
				case "View Receipt":
					GetDetails(refNum, afterFinish);
					break;
				case "Email Receipt from Device":
					GetDetails(refNum, afterFinishEmail);
					break;
				// On cancel, point-of-sale mode is reset. A pending contract fulfillment is then
				// closed, otherwise the page stack pops to root when popToRoot is set.
				default:
					if (viewModel is PointOfSaleViewModel)
						((PointOfSaleViewModel)viewModel).ResetMode();
					
				    // Marks the contract invoiced, clears its item lists and pops two pages. This
				    // same block is repeated on the other exit paths.
				    if (IOC.Services.ContractFulfillment.POSItems?.Any() == true)
					{
						IOC.Services.ContractFulfillment.Invoiced = true;
						IOC.Services.ContractFulfillment.POSItems = null;
						IOC.Services.ContractFulfillment.UnhandledItems = null;
						parent.Navigation.PopAsync();
						parent.Navigation.PopAsync();
					}
					else
					{
						if (popToRoot)
							await parent.Navigation.PopToRootAsync();
					}
					break;
			}
 		}

        public async static void PrintBarcode(List<ScanItem> Items, ContentPage contentPage)
        {
            parent = contentPage;
            itemsList = Items;

            // A null or empty list only shows an alert and makes no server call.
            if (Items == null || !Items.Any())
            {
                await ((Page)parent).DisplayAlert("Alert!", "No items sent to print", "OK");
            }
            else
                GetLocation("Barcode");
		}



        /// <summary>
        /// Asks for all locations and keeps the first whose Desc exactly equals the cached client
        /// location. If none matches, the flow ends with no message.
        /// </summary>
        private static void GetLocation(string outputType)
        {
			IOC.Services.MobileRestClient.GetLocations(new GetLocations(), (queueLocations, response) =>
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (response == null)
					{
						await ((Page)parent).DisplayAlert("Alert!", "No response from server", "Ok");
						return;
					}
					// Here an empty error message counts as success, because Utils.IsEmpty is
					// checked rather than null.
					if (!Utils.IsEmpty(response.Status?.ErrorMessage))
					{
						await ((Page)parent).DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
						return;
					}
					LocationInfo currentLocation = response.Locations?.FirstOrDefault(o => o.Desc == IOC.Services.Cache.ClientLocation);

                    if (currentLocation != null)
					    GetWorkstations(currentLocation.Id, outputType);
				});
			});
        }

		private static void GetWorkstations(long id, string outputType)
		{
			// The location id arrives as a long and is cast to int for the request. OnlyListening
			// limits the results to workstations running the listener.
			GetWorkstations req = new GetWorkstations
			{
				LocationId = (int)id,
				OnlyListening = true
			};

			IOC.Services.MobileRestClient.GetWorkstations(req, async (queue, response) =>
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (response == null)
					{
						await ((Page)parent).DisplayAlert("Alert!", "No response from server", "Ok");
						return;
					}
					// After an error, the card-payment and payment-tender view models call Print
					// again so the user gets the receipt menu back.
					if (!Utils.IsEmpty(response.Status.ErrorMessage))
					{
						await ((Page)parent).DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
						if (viewModel is PointOfSaleCardPaymentViewModel || viewModel is PointOfSalePaymentTenderViewModel)
							Print(refNum, parent, popToRoot, viewModel, invoiceAcct, invoiceDate);
                
						return;
					}
					else if (response.Workstations != null && response.Workstations.Any())
					{
						workstationsList = response.Workstations.Select(o => o.Description).ToList();
						string workstation = "";

						// When only one workstation is listening it is used at once, without
						// showing a prompt.
						if (workstationsList.Count == 1)
							workstation = workstationsList.FirstOrDefault();
						else
						{
							workstation = await ((Page)parent).DisplayActionSheet("Select a workstation", "Cancel", null, workstationsList.ToArray());

							// Cancelling the workstation choice ends the flow with the same
							// cleanup and navigation as cancelling in Print.
							if (Utils.IsEmpty(workstation) || workstation == "Cancel")
							{
								if (IOC.Services.ContractFulfillment.POSItems?.Any() == true)
								{
									IOC.Services.ContractFulfillment.Invoiced = true;
									IOC.Services.ContractFulfillment.POSItems = null;
									IOC.Services.ContractFulfillment.UnhandledItems = null;
									parent.Navigation.PopAsync();
									parent.Navigation.PopAsync();
								}
								else
								{
									if (popToRoot)
										await parent.Navigation.PopToRootAsync();
								}
                
								return;
							}
						}

						// The record is found by description. If two workstations share a
						// description, the first one is used.
						var wrkRec = response.Workstations.FirstOrDefault(o => o.Description == workstation);

						// "Barcode" comes only from PrintBarcode. "Print" and "Email" come from
						// Print.
						if (outputType == "Barcode")
							PrintBarcodes(wrkRec);
						else
							PrintOrEmailReceipt(outputType, wrkRec);
					}
					else
					{
						// An empty list means no workstation is listening. Only the payment-tender
						// view model reopens the receipt menu here.
						await ((Page)parent).DisplayAlert("Alert", "Mobile Event Listener not running on any workstation. In AIM, go to Modules>Active-e>Other>Mobile Event Listener.", "Ok");
						if (viewModel is PointOfSalePaymentTenderViewModel)
							Print(refNum, parent, popToRoot, viewModel, invoiceAcct, invoiceDate);
					}
				});
			});
        }

        /// <summary>
        /// Sends the stored items with the chosen workstation's UserNumber as the output target.
        /// </summary>
        public static void PrintBarcodes(WorkstationInfo wrkRec)
        {
            var printParams = new BarcodeLabels
            {
                OutputWorkstation = wrkRec.UserNumber,
                Items = itemsList
            };

            var tskBarcodeLabels = IOC.Services.MobileRestClient.BarcodeLabels(
                                                printParams, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ((Page)parent).DisplayAlert("Alert!", "No response from server", "Ok");
                        return;
                    }
                    else if (response.Status.ErrorMessage != null)
                    {
                        await ((Page)parent).DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    else
                    {
                        await ((Page)parent).DisplayAlert("Success!", "Barcodes sent.", "Ok");
                    }
                });
            });
        }


        /// <summary>
        /// Builds a PRINT or EMAIL request from the stored reference, account and date, then sends
        /// it.
        /// </summary>
        public async static void PrintOrEmailReceipt(string outputType, WorkstationInfo wrkRec)
        {
            PrintReceipt printParams = null;

            switch (outputType)
            {
                case "Print":
                    printParams = new PrintReceipt()
                    {
                        Ref = refNum,
                        OutputType = "PRINT",
                        OutputTo = "",
                        OutputWorkstation = wrkRec.UserNumber,
                        CustomerAcct = invoiceAcct,
                        Date = invoiceDate
                    };
                    break;
                case "Email":

                    // The user enters an address at this point, after the workstation has been
                    // chosen. A null reply becomes an empty OutputTo and the request is still
                    // sent.
                    var email = await ((Page)parent).DisplayPromptAsync("Enter Email", "Enter an E-mail", "Ok", "Cancel", null, -1, null, "");
                    printParams = new PrintReceipt()
                    {
                        Ref = refNum,
                        OutputType = "EMAIL",
                        OutputTo = email ?? "",
                        OutputWorkstation = wrkRec.UserNumber,
                        CustomerAcct = invoiceAcct,
                        Date = invoiceDate
                    };
                    break;
                    
            }

            var tskPrintReceipt = IOC.Services.MobileRestClient.PrintReceipt(
                                                printParams, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A missing response or an error reopens the receipt menu for the payment view
                    // models, so the user can try another output.
                    if (response == null)
                    {
                        await ((Page)parent).DisplayAlert("Alert!", "No response from server", "Ok");

						if (viewModel is PointOfSaleCardPaymentViewModel || viewModel is PointOfSalePaymentTenderViewModel)
							Print(refNum, parent, popToRoot, viewModel, invoiceAcct, invoiceDate);
						return;
					}
                    else if (response.Status.ErrorMessage != null)
                    {
                        await ((Page)parent).DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
						if (viewModel is PointOfSaleCardPaymentViewModel || viewModel is PointOfSalePaymentTenderViewModel)
							Print(refNum, parent, popToRoot, viewModel, invoiceAcct, invoiceDate);
						return;
					}
                    else
                    {
						// On success the page is reset and left in the same way as on cancel.
						await ((Page)parent).DisplayAlert("Success!", "Receipt sent.", "Ok");

						if (viewModel is PointOfSaleViewModel)
							((PointOfSaleViewModel)viewModel).ResetMode();

						if (IOC.Services.ContractFulfillment.POSItems?.Any() == true)
						{
							IOC.Services.ContractFulfillment.Invoiced = true;
							IOC.Services.ContractFulfillment.POSItems = null;
							IOC.Services.ContractFulfillment.UnhandledItems = null;
							parent.Navigation.PopAsync();
							parent.Navigation.PopAsync();
						}
                        else
                        {
							if (popToRoot)
								await parent.Navigation.PopToRootAsync();
                        }
					}
                });
            });
        }

        /// <summary>
        /// Asks the server for the receipt as a STREAM with no workstation, then passes the
        /// response's PdfStream to OnFinish as the sender, with null EventArgs.
        /// </summary>
        public static void GetDetails(string refNumber, EventHandler OnFinish)
        {
            PrintReceipt printParams = new PrintReceipt()
            {
                Ref = refNumber,
                OutputType = "STREAM",
                OutputTo = "", 
                OutputWorkstation = null,
                CustomerAcct = invoiceAcct,
                Date = invoiceDate
            };

            var tskPrintReceipt = IOC.Services.MobileRestClient.PrintReceipt(
                                                printParams, (queue, response) =>
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The alerts here are not awaited, so for the payment view models the menu
                    // from Print may open while the alert is still showing.
                    if (response == null)
                    {
                        ((Page)parent).DisplayAlert("Alert!", "No response from server", "Ok");

						if (viewModel is PointOfSaleCardPaymentViewModel || viewModel is PointOfSalePaymentTenderViewModel)
							Print(refNum, parent, popToRoot, viewModel, invoiceAcct, invoiceDate);
						return;
					}
                    else if (response.Status.ErrorMessage != null)
                    {
                        ((Page)parent).DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");

						if (viewModel is PointOfSaleCardPaymentViewModel || viewModel is PointOfSalePaymentTenderViewModel)
							Print(refNum, parent, popToRoot, viewModel, invoiceAcct, invoiceDate);
						return;
					}
                    else
                    {
                        // OnFinish runs inside this main-thread callback, so the handlers it calls
                        // also start on the main thread.
                        OnFinish(response?.PdfStream, (EventArgs)null);
                    }
                });
            });
        }

        /// <summary>
        /// Reads the sender as a Base64 string of the PDF, decodes it into a MemoryStream and
        /// pushes the PDF viewer with that stream. ResetForm is set first so the point-of-sale form
        /// is reset.
        /// </summary>
        private static void afterFinish(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var bytes = StringExtensions.Base64DecodeRaw((string)sender);
                if (bytes != null)
                {
                    IOC.Services.PointOfSale.ResetForm = true;
                    Stream pdfStream = new MemoryStream(bytes);
                    if (pdfStream != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IOC.Services.Navigation.Push<PdfViewModel>(pdfStream);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the PDF in the same way and opens the device email composer with it attached and
        /// empty fields. Only a pending contract fulfillment triggers navigation here, and
        /// popToRoot is not used.
        /// </summary>
        private static void afterFinishEmail(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var bytes = StringExtensions.Base64DecodeRaw((string)sender);
                if (bytes != null)
                {
                    IOC.Services.PointOfSale.ResetForm = true;
                    var pdfStream = new MemoryStream(bytes);
                    if (pdfStream != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IOC.Services.Email.SendEmail(parent, pdfStream, "", "", "");
                        });

                        // This block runs right away on the current thread. It does not wait for
                        // the composer queued just above.
                        if (IOC.Services.ContractFulfillment.POSItems?.Any() == true)
                        {
                            IOC.Services.ContractFulfillment.Invoiced = true;
                            IOC.Services.ContractFulfillment.POSItems = null;
                            IOC.Services.ContractFulfillment.UnhandledItems = null;
                            parent.Navigation.PopAsync();
                            parent.Navigation.PopAsync();
                        }
                    }
                }
            }
        }
    }
}
