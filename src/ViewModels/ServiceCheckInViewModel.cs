/*
 * Drives a service check-in screen: find an item, link it to a customer, optionally attach a voice
 * recording, and post a service ticket. LoadSearchInventory looks up the item and sets the item
 * fields, then calls LoadInventoryDetail. That method reads the first serial's customer account
 * and may call GetCustomerDetails to fill CustomerRecord and CustomerName. PostServiceRequest
 * sends the search text, customer account, notes and recording, prints the returned reference, and
 * resets the inputs. GetMobileLayout fetches a layout as JSON, and BuildCustomForm renders it into
 * formStackLayout. Every REST callback here updates bound properties through
 * Device.BeginInvokeOnMainThread.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using CustomerInfoRequest = ZendaDex.Core.AIMSiRestClient.RestRequestModels.CustomerInfoRequest;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryDetail;
using InventoryLookup = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup;
using PostServiceTicket = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostServiceTicket;
using ZendaDex.Core.Classes;
using ZendaDex.Core.JsonForm;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ServiceCheckInViewModel : BaseViewModel
    {
        /// <summary>
        /// Both constructors set the same starting display state: no not-found flags, empty item
        /// text, and a 00:00 recording timer.
        /// </summary>
        public ServiceCheckInViewModel(IAppServices services) : base(services)
        {
            ShowItemNotFound = false;
            ItemSerial = string.Empty;
            ItemDescription = string.Empty;
            ShowCustomerNotFound = false;
            ShowItemNotFound = false;
            RecordingLbl = "Record Service Check In Request";
            RecordingSec = "00";
            RecordingMin = "00";
        }
        public ServiceCheckInViewModel()
        {
            ShowItemNotFound = false;
            ItemSerial = string.Empty;
            ItemDescription = string.Empty;
            ShowCustomerNotFound = false;
            ShowItemNotFound = false;
            RecordingLbl = "Record Service Check In Request";
            RecordingSec = "00";
            RecordingMin = "00";
        }

        public override void InitlizeModel()
	       {
		      base.InitlizeModel();
	       }

	       public override void LocalizeModel()
	       {
		      base.LocalizeModel();
	       }

        /// <summary>
        /// BuildCustomForm clears and fills this layout, so it must be assigned before the form is
        /// built. Writing the public field directly raises no change notice; only the private
        /// property does.
        /// </summary>
        public StackLayout formStackLayout;
        private StackLayout FormStackLayout
        {
            get => formStackLayout;
            set => OnPropertyChanged(ref formStackLayout, value);
        }

        public JsonForm.JsonForm jsonForm;
        public JsonForm.Models.Form formModel;
        /// <summary>
        /// Holds the text of the last inventory search. PostServiceRequest sends it as the ticket's
        /// SerialNumber and clears it after a successful post.
        /// </summary>
        public string SearchString = string.Empty;
        public string JsonForm { get; set; }

        public void GetMobileLayout()
        {
            var request = new MobileLayout { LayoutType = "Service Ticket"};

            Services.MobileRestClient.MobileLayout(request,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsLoading = false;
                        if (response == null || response.MobileLayout == null)
                        {
                            // The alert task is discarded because this lambda is not async.
                            _ = ContentPage.DisplayAlert("Alert!", "No layout was created. You need to create in AIM", "OK");
                            return;
                        }
                        // Null members are dropped from the JSON. The resulting text in JsonForm
                        // is the input that BuildCustomForm parses.
                        var json = JsonConvert.SerializeObject(response.MobileLayout, Formatting.Indented,
                            new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore});
                        JsonForm = json;
                        BuildCustomForm();
                    });
                });
        }
        public void BuildCustomForm()
        {
            // Parses JsonForm into the form model and uses its title as the page title. Then it
            // makes a new renderer for the page, removes any previous controls and renders the
            // form.
            formModel = JsonConvert.DeserializeObject<Core.JsonForm.Models.Form>(JsonForm);
            Title = formModel.title;
            jsonForm = new JsonForm.JsonForm(ContentPage);
            formStackLayout.Children.Clear();
            jsonForm.CreateJsonForm(formModel, formStackLayout, null, null);
        }

        private string _searchItem = string.Empty;
        public string SearchItem
        {
            get => _searchItem;
            set => OnPropertyChanged(ref _searchItem, value);
        }

        private string _itemSerial = string.Empty;
        public string ItemSerial
        {
            get => _itemSerial;
            set => OnPropertyChanged(ref _itemSerial, value);
        }

        /// <summary>
        /// The placeholder text shown when no customer is chosen. Every path that clears
        /// CustomerRecord restores it.
        /// </summary>
        private string _customerName = "Search Customer";
        public string CustomerName
        {
            get => _customerName;
            set => OnPropertyChanged(ref _customerName, value);
        }

        private string _customerPopMsg = string.Empty;
        public string CustomerPopMsg
        {
            get => _customerPopMsg;
            set => OnPropertyChanged(ref _customerPopMsg, value);
        }

        private string _itemDescription = string.Empty;
        public string ItemDescription
        {
            get => _itemDescription;
            set => OnPropertyChanged(ref _itemDescription, value);
        }

        private string _notes = string.Empty;
        public string Notes
        {
            get => _notes;
            set => OnPropertyChanged(ref _notes, value);
        }

        private string _filePath = string.Empty;
        public string FilePath
        {
            get => _filePath;
            set => OnPropertyChanged(ref _filePath, value);
        }
        
        private bool _showItemNotFound;
        public bool ShowItemNotFound
        {
            get => _showItemNotFound;
            set => OnPropertyChanged(ref _showItemNotFound, value);
        }

        private bool _showCustomerNotFound;
        public bool ShowCustomerNotFound
        {
            get => _showCustomerNotFound;
            set => OnPropertyChanged(ref _showCustomerNotFound, value);
        }

	    /// <summary>
	    /// When true, a successful post keeps the current customer for the next ticket.
	    /// </summary>
	    private bool _retainCustomer;
	    public bool RetainCustomer
	    {
		    get => _retainCustomer;
		    set => OnPropertyChanged(ref _retainCustomer, value);
	    }
	    
	    private bool _enableSerialInput;
	    public bool EnableSerialInput
	    {
		    get => _enableSerialInput;
		    set => OnPropertyChanged(ref _enableSerialInput, value);
	    }

	    private bool _showSerialSku;
	    public bool ShowSerialSku
	    {
		    get => _showSerialSku;
		    set => OnPropertyChanged(ref _showSerialSku, value);
	    }

	    private bool _enableRecordBtn = true;
	    public bool EnableRecordBtn
	    {
		    get => _enableRecordBtn;
		    set => OnPropertyChanged(ref _enableRecordBtn, value);
	    }

	    private bool _enableStopBtn;
	    public bool EnableStopBtn
	    {
		    get => _enableStopBtn;
		    set => OnPropertyChanged(ref _enableStopBtn, value);
	    }

	    private bool _enablePlayBtn;
	    public bool EnablePlayBtn
	    {
		    get => _enablePlayBtn;
		    set => OnPropertyChanged(ref _enablePlayBtn, value);
	    }

	    private string _recordingMin = "00";
	    public string RecordingMin
	    {
		    get => _recordingMin;
		    set => OnPropertyChanged(ref _recordingMin, value);
	    }
	    
	    private string _recordingSec ="00";
	    public string RecordingSec
	    {
		    get => _recordingSec;
		    set => OnPropertyChanged(ref _recordingSec, value);
	    }
	    
	    private string _recordingLbl = "Record Service Check In Request";
	    public string RecordingLbl
	    {
		    get => _recordingLbl;
		    set => OnPropertyChanged(ref _recordingLbl, value);
	    }

	    private CustomerSearchRecord _customerRecord;

	    public CustomerSearchRecord CustomerRecord
	    {
		    get => _customerRecord;
		    set => OnPropertyChanged(ref _customerRecord, value);
	    }
	    
	    public void LoadSearchInventory(String searchString = null)
	    {
		    IsLoading = true;
		    SearchString = searchString;
		    ShowCustomerNotFound = false;
		    long Pk = 0;
		    string PkType = string.Empty;
		    
		    var request = new InventoryLookup
		    {
			    Item = searchString
		    };
		    Services.MobileRestClient.InventoryLookup(request,
			    (queue, response) =>
			    {
				    Device.BeginInvokeOnMainThread(() =>
				    {
					    IsLoading = false;
					   
					    // Results are handled in order. With several results, later ones overwrite
					    // the item fields, and each starts its own detail request.
					    if (response?.Results != null && response.Results.Count > 0)
					    {
						    foreach (var content in response.Results)
						    {
							    // Type S with a serial uses the SAS key and shows "sku (serial)";
							    // for example, Sku SKU1 with Serial S9 shows "SKU1 (S9)". Type S
							    // without a serial uses the SKU key as a Serialized Sku, which
							    // only prompts for a serial number. Type A loads details by SKU
							    // and hides the serial row. Any other type is skipped.
							    if (content.InventoryType.Equals("S"))
							    {
									if(content.Serial != null)
									{
										Pk = (long)content.SasPk;
										PkType = "SAS";
										ItemSerial = content.Sku + " (" + content.Serial + ")";
										LoadInventoryDetail(Pk,"SAS", "Serial");
									}
									else
									{
										Pk = content.SkuPk;
										PkType = "SKU";
										ItemSerial = content.Sku;
										LoadInventoryDetail(Pk,"SKU", "Serialized Sku");
									}
								    
								    ItemDescription = content.Description;
								    ShowSerialSku = true;
								    ShowItemNotFound = false;
							    }
							    else if (content.InventoryType.Equals("A"))
							    {
								    Pk = content.SkuPk;
								    PkType = "SKU";
								    LoadInventoryDetail(Pk, "SKU", "Sku");
								    ItemDescription = content.Description;
								    ShowSerialSku = false;
								    ShowItemNotFound = false;
							    }
						    }
					    }
					    else
					    {
						    // No results clears the description and shows the item-not-found flag.
						    ItemDescription = string.Empty;
						    ShowItemNotFound = true;
							ShowSerialSku = false;
					    }
				    });
			    });
	    }

	    /// <summary>
	    /// The itemType text selects the branch. "Serialized Sku" only shows an alert, "Serial" or
	    /// "Sku" fetches details, and anything else reports an unknown item. Callers cannot await
	    /// this method.
	    /// </summary>
	    public async void LoadInventoryDetail(long pk, string pktype, string itemType)
	    {
		    if (itemType.Equals("Serialized Sku"))
		    {
			    await ContentPage.DisplayAlert("Alert", "Scanned item is a Serialized Sku. Please enter a serial number.", "OK");
		    }
		    else if (itemType == "Serial" || itemType == "Sku")
		    {
			    var request = new InventoryDetail
			    {
				    Pk = pk,
				    PkType = pktype
			    };
				
			    await Services.MobileRestClient.InventoryDetail(request,
				    (queue, response) =>
				    {
					    Device.BeginInvokeOnMainThread(async () =>
					    {
						    IsLoading = false;
						    if (response != null)
						    {

							    // The whole chain is tested first: the first variant, its first
							    // location, and a non-empty serial list. Only after that are the
							    // [0] indexes below read directly.
							    if (response.VariantDetails?.FirstOrDefault()?.LocationDetails?.FirstOrDefault()?.Serials?.Any() == true)
							    {
									// If a customer is already chosen, and the serial has an
									// account that IsEmpty does not flag and that differs from it,
									// the user is asked before switching. In every other case, the
									// serial's account is loaded straight away.
									if(CustomerRecord != null && !response.VariantDetails[0].LocationDetails[0].Serials[0].CustomerAcct.IsEmpty() &&
									    response.VariantDetails[0].LocationDetails[0].Serials[0].CustomerAcct != CustomerRecord.Acct )
									{
										var popupResult =  await ContentPage.DisplayAlert("Alert!", "The selected customer does not match the customer on the serial. Update selected customer?", "Yes", "No");
										if(popupResult)
										{	
											GetCustomerDetails(response.VariantDetails[0].LocationDetails[0].Serials[0].CustomerAcct);
											ShowCustomerNotFound = false;
										}
									}
									else
									{
										GetCustomerDetails(response.VariantDetails[0].LocationDetails[0].Serials[0].CustomerAcct);
										ShowCustomerNotFound = false;
									}
							    }
							    else
							    {
								    // The item has no serial customer. If a customer is chosen,
								    // the user is asked first, and Yes clears it and shows
								    // customer-not-found. With no customer chosen, it is cleared
								    // without asking.
								    if (CustomerRecord != null)
								    {
									    var popupResult = await ContentPage.DisplayAlert("Alert!",
										    "The selected customer does not match the customer on the serial. Update selected customer?",
										    "Yes", "No");

									    if (popupResult)
									    {
										    ShowCustomerNotFound = true;
										    CustomerRecord = null;
										    CustomerName = "Search Customer";
									    }
								    }
								    else
								    {
									    ShowCustomerNotFound = true;
										CustomerRecord = null;
										CustomerName = "Search Customer";
								    }
							    }
						    }
						    else
						    {
							    await ContentPage.DisplayAlert("Alert", "Null response from server.", "OK");
						    }
					    });
				    });
		    }
		    else
		    {
			    await ContentPage.DisplayAlert("Alert", "Item is not a serial nor a sku", "OK");
		    }
	    }
	    /// <summary>
	    /// Loads one customer by account number and shows it as "Name (Acct)", for example "Name
	    /// (1042)". A null reply, or one without a customer, leaves the current customer unchanged.
	    /// </summary>
	    public async void GetCustomerDetails(int custAcct)
	    {
		    var request = new CustomerInfoRequest()
		    {
			       Acct = custAcct
		    };

		    await Services.MobileRestClient.CustomerInfo(request,
			    (queue, response) =>
			    {
				    Device.BeginInvokeOnMainThread(() =>
				    {
					    IsLoading = false;

					    if (response != null && response.Customer != null)
					    {
						    CustomerRecord = response.Customer;
						    CustomerName = response.Customer.Name + " (" + response.Customer.Acct + ")";
					    }
				    });
			    });
		   
	    }
	    /// <summary>
	    /// CustomerRecord must be set, because its Acct goes into the request. If FilePath is not
	    /// empty, the file at that path is read and sent as Base64; for example, 3 bytes become 4
	    /// characters.
	    /// </summary>
	    public void PostServiceRequest()
	    {
		    string voiceRecording = null;
		    
		    if(FilePath.IsEmpty() == false)
		    {
			    var fileBytes = System.IO.File.ReadAllBytes(FilePath);
			    voiceRecording = Convert.ToBase64String(fileBytes);
		    }
		    
		    var request = new PostServiceTicket
		    {
			    ItemDescription = ItemDescription,
			    SerialNumber = SearchString,
			    CustomerAcct = CustomerRecord.Acct,
			    Notes = Notes,
			    VoiceRecording = voiceRecording,
			    FormInputList = null
		    };

		    Services.MobileRestClient.PostServiceTicket(request,
			    (queue, response) =>
			    {
				    Device.BeginInvokeOnMainThread(async () =>
				    {
					    IsLoading = false;
					    if (response == null)
					    {
						    await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
						    return;
					    }
					
					    // An error message stops the flow before printing or clearing, so the
					    // user's inputs stay in place.
					    if (response.Status.ErrorMessage != null)
					    {
						    await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
						    return;
					    }

					    SearchString = string.Empty;
					    // The account is passed to printing before the customer may be cleared
					    // below.
					    PrintUtils.Print(response.WebRef, ContentPage, true, this, CustomerRecord?.Acct);

					    if (!RetainCustomer)
					    {
						    CustomerRecord = null;
						    CustomerName = "Search Customer";
					    }

					    // Resets every input and the recording timer to the constructor's starting
					    // values. It also turns off serial input, so the next check-in starts
					    // empty apart from a retained customer.
					    Notes = string.Empty;
					    FilePath = null;
					    ItemSerial = string.Empty;
					    ItemDescription = string.Empty;
					    SearchItem = string.Empty;
					    RecordingLbl = "Record Service Check In Request";
					    RecordingSec = "00";
					    RecordingMin = "00";
					    ShowItemNotFound = false;
					    EnableSerialInput = false;
				    });
			    });
	    }
    }
}
