/*
 * Drives an instrument rental form whose layout comes from the server as JSON. The constructor
 * takes the request, layout and instrument details from the caller and asks for a system variable
 * that decides whether a no-payment choice is shown. LoadJsonCommand fetches a fresh layout, and
 * BuildCustomForm turns the JsonForm string into controls inside formStackLayout. CallAPI then
 * gathers the entered values, a signature image and the payment type, and either hands them to the
 * ACH page or posts the rental. The view must assign formStackLayout before a form is built, and
 * jsonForm must exist before GetCustomerInfo or CallAPI runs.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;
using SignaturePad.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.AIMSiRestClient;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using RestResponseModels = ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.JsonForm;
using ZendaDex.Core.JsonForm.Controls;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZendaDex.Core.ViewModels
{
    public class RentInstrumentJsonViewModel : BaseViewModel, IBaseViewModel
    {
        public ToolbarItem ResetButton;

        public RentInstrumentJsonViewModel(IAppServices services) : base(services)
        {
        }

        bool _noPayVisible;

        public bool NoPayVisible
        {
            get { return _noPayVisible; }
            set { this.OnPropertyChanged(_noPayVisible = value, "NoPayVisible"); }
        }

        /// <summary>
        /// Reads C2BGetInstrumentDetail, JsonForm and InstrumentDetails from the dynamic data.
        /// PaymentType starts as "Credit Card", and the system variable lookup starts at once.
        /// </summary>
        public RentInstrumentJsonViewModel(IAppServices services, dynamic data) : base(services)
        {
            C2BGetInstrumentDetail = data.C2BGetInstrumentDetail;
            JsonForm = data.JsonForm;
            InstrumentDetails = data.InstrumentDetails;
            PaymentType = "Credit Card";
            NoPayVisible = false;
            GetSysVar();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public RestRequestModels.C2BGetInstrumentDetail C2BGetInstrumentDetail { get; set; }

        public RestResponseModels.C2BInstrumentDetailGeneric InstrumentDetails { get; set; }

        public string JsonForm { get; set; }

        public string PaymentType { get; set; }

        /// <summary>
        /// Any reply other than "Y", compared case-insensitively through ToUpper, shows the no-pay
        /// option. A null reply leaves NoPayVisible false, as the constructor set it.
        /// </summary>
        public void GetSysVar()
        {
            IsLoading = true;
            var rest = new Info
            {
                RequestedInfo = "SystemVariable",
                RequestedSubInfo = "MobileContractsRequirePaymentInfo"
            };

            this.Services.MobileRestClient.Info(rest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    if (response == null)
                        return;

                    if (response.Info.ToUpper() == "Y")
                    {
                        NoPayVisible = false;
                    } else
                    {
                        NoPayVisible = true;
                    }

                });

            });
        }

        /// <summary>
        /// The account number comes from the cached user details. The customer is stored on the
        /// shared RentInstrument service before SetFormInputValues refills the form, so the form
        /// can read it from there. A null customer leaves the form unchanged.
        /// </summary>
        public void GetCustomerInfo()
        {
            IsLoading = true;

            var rest = new RestRequestModels.CustomerInfoRequest
            {
                Acct = Services.Cache.UserDetails.AccountNumber.Value,
            };

            this.Services.MobileRestClient.CustomerInfo(rest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    if (response == null)
                        return;

                    if (response.Customer != null)
                    {
                        Services.RentInstrument.CustomerInfo = response.Customer;
                        jsonForm.SetFormInputValues();
                    }

                });

            });

        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public ICommand OnReloadRecords
        {
            get { return new Command(ShowOnReloadRecords); }
        }

        void ShowOnReloadRecords()
        {
            LoadJsonCommand();
        }

        /// <summary>
        /// The returned layout is serialized back to indented JSON with null members dropped, then
        /// rebuilt through BuildCustomForm. If the response, its InstrumentDetails or its
        /// MobileLayout is null, the current form stays as it is. The InstrumentDetails property
        /// keeps the value given to the constructor.
        /// </summary>
        public void LoadJsonCommand()
        {
            IsLoading = true;

            this.Services.MobileRestClient.C2BGetInstrumentDetail(this.C2BGetInstrumentDetail, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    if (response == null)
                        return;

                    if (response.InstrumentDetails == null)
                        return;

                    if (response.MobileLayout == null)
                        return;

                    var json = JsonConvert.SerializeObject(response.MobileLayout, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    this.JsonForm = json;

                    BuildCustomForm();

                });

            });
        }

		/// <summary>
		/// Each build creates a new JsonForm for the page and replaces the existing one. Customer
		/// details are requested only when the app name is "White Label".
		/// </summary>
		public void BuildCustomForm()
		{
			formModel = JsonConvert.DeserializeObject<Form>(JsonForm);
			Title = formModel.title;

			jsonForm = new JsonForm.JsonForm(ContentPage);

            Services.AddCustomer.IsEdit = false;

            // Clearing first keeps a reload from stacking a second copy of the controls under the
            // old ones.
            formStackLayout.Children.Clear();
            jsonForm.CreateJsonForm(formModel, formStackLayout, InstrumentDetails, this.C2BGetInstrumentDetail);


            if (AppInfo.Name == "White Label")
            {
                GetCustomerInfo();
            }

		}

		public async void CallAPI()
		{
			IsLoading = true;

			var str = jsonForm.GetJson();
			Services.Debug.Push("RentInstrumentJsonView", "jsonForm.GetJson", str);

			var controls = this.jsonForm.GetControls();
			var FormInputs = jsonForm.GetFormInputValues();

			// If no control has the key SIGCAPTURE, FirstOrDefault returns a default pair whose
			// Value is null, so the capture step is skipped.
			var signature = controls.FirstOrDefault(o => o.Key == "SIGCAPTURE");
			if (signature.Value != null)
			{
				try
				{
					var stream = await ((CustomSignatureCapture)signature.Value).GetImageStreamAsync(SignatureImageFormat.Png);
					byte[] b = new byte[stream.Length];
					// The position is rewound before reading so that the whole PNG is copied into
					// the buffer, whatever state the capture left the stream in.
					stream.Position = 0;
					stream.Read(b, 0, (int)stream.Length);
					var base64 = Convert.ToBase64String(b);
					var formInput = new ZendaDex.Core.Models.FormInput()
					{
						Key = "SIGCAPTURE",
						Value = base64,
						Encrypted = false
					};
					FormInputs.Add(formInput);
				}
				catch (Exception)
				{
					// After this alert, the submission continues without a SIGCAPTURE input.
					await ContentPage.DisplayAlert("Alert!", "No  signature was added.", "Ok");
				}
			}

			var paymentFormInput = new ZendaDex.Core.Models.FormInput()
			{
				Encrypted = false,
				Key = "AE_PAYMENTTYPE",
				Value = PaymentType
			};
			// The chosen payment type always travels with the inputs under the key AE_PAYMENTTYPE.
			FormInputs.Add(paymentFormInput);


            if (PaymentType == "ACH")
            {
                // For ACH nothing is posted here. The inputs and the request go to the ACH page
                // instead.
                this.Services.Navigation.Push<ACHPaymentViewModel>(new {
                    Inputs = FormInputs,
                    Detail = this.C2BGetInstrumentDetail
                });
            }
            else
            {
                var rest = new RestRequestModels.C2BPostRental(this.C2BGetInstrumentDetail, FormInputs);

                await this.Services.MobileRestClient.C2BPostRental(rest, (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsLoading = false;

                        // A missing reply or an empty Topic stops here without navigating
                        // anywhere.
                        if (response == null || string.IsNullOrEmpty(response.Topic))
                            return;

                        switch (PaymentType)
                        {
                            case "Credit Card":
                                // For card payments, the contract Topic, WebRef and BaseUrl go to
                                // the payment page.
                                this.Services.Navigation.Push<RentInstrumentPaymentViewModel>(new
                                {
                                    Topic = response.Topic,
                                    WebRef = response.WebRef,
                                    BaseUrl = response.BaseUrl
                                });
                                break;

                            default:
                                // For any other type, a PaymentRequired reply only raises an
                                // alert. Otherwise the completed page becomes the root, and it
                                // reads Topic and WebRef from this object.
                                if (response.PaymentRequired)
                                {
                                    await ContentPage.DisplayAlert("Alert!", "Payment Required", "OK");
                                    break;
                                }


                                this.Services.Navigation.PushToRoot<RentInstrumentCompletedViewModel>(new
                                {
                                    Topic = response.Topic,
                                    WebRef = response.WebRef,
                                    BaseUrl = response.BaseUrl
                                });
                                break;
                        }
                    });
                });
            }
		}


		/// <summary>
		/// formStackLayout is set from outside and holds the controls that BuildCustomForm
		/// generates. The jsonForm and formModel fields are replaced on each build.
		/// </summary>
		public StackLayout formStackLayout;
		public JsonForm.JsonForm jsonForm;
		public Form formModel;
	}
}
