/*
 * Shows a customer's history records and lets the user open related customer screens.
 * CreateControls builds an action picker with a Go button and a list bound to the view model's
 * History. SetupBindings binds the list cells, and InitlizeView stacks the picker row above the
 * list. Go navigates by the picked text. Tapping a record either opens a rental contract or prints
 * it. The two handlers in the Print region turn a Base64 string passed as sender into a PDF
 * stream, then show or email it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using System.Linq;
using Xamarin.Essentials;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.IO;
using Syncfusion.XForms.ComboBox;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;

namespace ZendaDex.Core.Views
{
	public class GetCustomerHistoryView : BaseContentPage<GetCustomerHistoryViewModel>, IBaseContentPage
	{
		ListView HistoryList;
		SfComboBox GoActionPicker;
		Button GoButton;
		Grid goGrid;
		Grid historyGrid;

		/// <summary>
		/// The options are sorted alphabetically before the picker gets them. GoButton_Clicked
		/// matches on this exact text, so a renamed entry also needs its case label changed.
		/// </summary>
		public List<string> goDatasource = new List<string>(new[]
			{
			 "View Invoices",
			 "Contact Management",
			 "View Service Tickets",
			 "View Orders",
			 "View Contracts",
			 "View Short Term Rentals"
			}.OrderBy(o => o));

		public GetCustomerHistoryView(IAppServices service) : base(service, null)
		{
		}

		/// <summary>
		/// The data object goes to the base page along with the services; the parameterless-data
		/// constructor passes null instead.
		/// </summary>
		public GetCustomerHistoryView(IAppServices service, object data) : base(service, data)
		{
			
		}

		public override void SetupBindings()
		{
			base.SetupBindings();

			// ItemTemplate only exists once CreateControls has run, so this relies on
			// CreateControls coming before SetupBindings. Each cell takes its main text from Ref
			// and its detail line from Desc.
			this.HistoryList.ItemTemplate.SetBinding(TextCell.TextProperty, "Ref");
			this.HistoryList.ItemTemplate.SetBinding(TextCell.DetailProperty, "Desc");
		}

		public override void StyleView()
		{
			base.StyleView();
		}

		public override void LoadContent()
		{
			base.LoadContent();
			// The view model's Name goes into the title, for example "Customer History (Smith)".
			Title = "Customer History (" + ViewModel.Name + ")";
		}

		public override void CreateControls()
		{
			base.CreateControls();
			GoActionPicker = new SfComboBox()
			{
				Margin = 1,
				DataSource = goDatasource,
				ShowClearButton = false,
				Watermark = "Select Option...",
				HeightRequest = 50,
				WidthRequest = 80
			};

			GoButton = new FAButton("Go")
			{
				HeightRequest = 20,
				BorderWidth = 1,
				TextColor = Color.White,
				Margin = 5,
				BorderColor = Color.Gray,
				BackgroundColor = Color.SteelBlue
			};

			GoButton.Clicked += GoButton_Clicked;

			HistoryList = new ListView()
			{
				ItemsSource = this.ViewModel.History,
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.Default,
				ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
				SeparatorColor = this.Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
				IsGroupingEnabled = false,
				SelectedItem = null,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			HistoryList.ItemSelected += this.HistoryList_ItemSelected;

			BoxView seperator = new BoxView()
			{
				Color = Color.Black,
				WidthRequest = 100,
				HeightRequest = 5
			};

            // The row and column using GridUnitType.Auto size to their content and ignore the
            // number given. The picker takes the star column, so it gets the width left after the
            // button's auto column. The single star row below holds the separator.
            goGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
				Padding = 0,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.White,
				
                RowDefinitions =
                {	
                    new RowDefinition { Height=new GridLength(75, GridUnitType.Auto)},
					new RowDefinition { Height=new GridLength(5, GridUnitType.Star)},
				},
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=new GridLength(200, GridUnitType.Star)},
					new ColumnDefinition { Width=new GridLength(20, GridUnitType.Auto)},
				}
            };
			goGrid.Children.Add(GoActionPicker,0,0);
			goGrid.Children.Add(GoButton,1,0);
			goGrid.Children.Add(seperator, 0, 1);
			// The separator spans both columns so it runs under the picker and the button.
			Grid.SetColumnSpan(seperator, 2);

			historyGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0,
				Padding = 0,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.White,

				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(0, GridUnitType.Auto)}
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width=new GridLength(1, GridUnitType.Star)}
				}
			};
			historyGrid.Children.Add(HistoryList,0,0);
		}

		async void GoButton_Clicked(object sender, EventArgs e)
		{
			// With nothing picked, the user gets a warning and no navigation happens.
			if (GoActionPicker.SelectedItem == null)
			{
				await DisplayAlert("Warning", "Please select an option from the picker.", "Ok");
				return;
			}

			// Each pushed view model gets an anonymous object carrying Acct plus either Email or
			// Name. For example, "View Contracts" sends Acct and Name to the contracts screen.
			// Text with no matching case does nothing.
			switch (GoActionPicker.SelectedItem.ToString())
			{
				case "View Invoices":
					Services.Navigation.Push<CustomerInvoicesViewModel>(new { ViewModel.Acct, ViewModel.Email });

					break;

				case "Contact Management":
					Services.Navigation.Push<ContactManagementViewModel>(new { ViewModel.Acct, ViewModel.Name });

					break;
				case "View Service Tickets":
					Services.Navigation.Push<CustomerServiceTicketsViewModel>(new { ViewModel.Acct, ViewModel.Email });

					break;
					
				case "View Orders":
					Services.Navigation.Push<CustomerOrdersViewModel>(new { ViewModel.Acct, ViewModel.Email });

					break;
				case "View Contracts":
					Services.Navigation.Push<CustomerContractsViewModel>(new { ViewModel.Acct, ViewModel.Name });

					break;
				case "View Short Term Rentals":
					Services.Navigation.Push<CustomerSTRViewModel>(new { ViewModel.Acct, ViewModel.Email });

					break;
			}
		}

		/// <summary>
		/// Selection is the only trigger here, and SelectedItem is cleared after each pick, so
		/// tapping the same record again raises a new event.
		/// </summary>
		public async void HistoryList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem to null below raises this event again with a null item, and
			// this return ends that second call.
			if (e.SelectedItem == null)
			{
				return;
			}
			HistoryList.SelectedItem = null;

			var history = e.SelectedItem as Record;

			// Records of type "RNT" open the contract screen with the record's Ref. Every other
			// type goes to printing instead.
			if (history.RefType == "RNT")
			{
				Services.Navigation.Push<ViewContractViewModel>(new { ViewModel.Acct, history.Ref, ViewModel.Name });
				return;
			}

			// Non-rental records are handed to PrintUtils with the record's Ref as a string, this
			// page, the account and the record date.
			Classes.PrintUtils.Print(history.Ref.ToString(), this, false, null, ViewModel.Acct, history.Date);
			return;
		}

        #region Print
        /// <summary>
        /// The sender carries a Base64 string, which is decoded to bytes and wrapped in a
        /// MemoryStream for the PDF viewer.
        /// </summary>
        void afterFinish(object sender, EventArgs e)
        {
            if (sender != null)
            {
				byte[] pdfbytes = ((string)sender).Base64DecodeRaw();
                if (pdfbytes != null)
                {
                    Stream pdfStream = new MemoryStream(pdfbytes);
                    if (pdfStream != null)
                    {
                        // The push is marshalled to the main thread because navigation changes the
                        // UI and this handler may run elsewhere.
                        Device.BeginInvokeOnMainThread(() => { IOC.Services.Navigation.Push<PdfViewModel>(pdfStream); });
                    }

                }
            }
        }

		/// <summary>
		/// Decodes the Base64 sender just as afterFinish does, but hands the stream to the email
		/// service. The recipient, subject and body come from the view model.
		/// </summary>
		async void getEmailPDF(object sender, EventArgs e)
		{
			if (sender != null)
			{
				byte[] pdfbytes = ((string)sender).Base64DecodeRaw();
				if (pdfbytes != null)
				{
					Stream pdfStream = new MemoryStream(pdfbytes);
					if (pdfStream != null)
					{
							Device.BeginInvokeOnMainThread(() =>
							{
								this.Services.Email.SendEmail(this, pdfStream, ViewModel.Email, ViewModel.EmailSubject, ViewModel.EmailBody);

	
							});
					}

				}
			}
		}
		#endregion

		public override void InitlizeView()
		{
			base.InitlizeView();

			// Builds the list of views from an empty start, with the picker grid first and the
			// history list second, then lays them out as the page content.
			var viewList = ViewList.AddView(ViewList.AddView(ViewList.Create(null), goGrid, false), HistoryList, false);
			Content = Layout(viewList, 0, 0);
		}
	}
}
