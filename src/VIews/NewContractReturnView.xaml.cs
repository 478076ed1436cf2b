/*
 * Provides the page for scheduling a contract return. Each time the page appears, it reads the
 * shared ContractReturn state on Services (customer, selected contract and notes) and pushes it
 * into the view model and the controls. Control events are passed on to the view model. A serial
 * number, typed in or scanned, starts a contract lookup. The enableDate checkbox switches the date
 * picker between a placeholder format and a real date, and submit copies the chosen option before
 * the view model sends the scheduled return.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewContractReturnView : NewContractReturnViewBase
    {
        public ObservableCollection<SchoolGeneric> Schools { set; get; }

        public NewContractReturnView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public NewContractReturnView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The format is set again on every appearance, so the picker's placeholder always
            // matches the checkbox state.
            if (enableDate.IsChecked)
            {
                datePicker.Format = "";
            }
            else
            {
                datePicker.Format = "...";
            }

            // OnAppearing runs again whenever the page comes back into view, so a customer or
            // contract put on the shared state elsewhere shows up at that point.
            if (this.Services.ContractReturn.Customer != null)
            {
                ViewModel.CusText = this.Services.ContractReturn.Customer.Name;
            }
            else
            {
                ViewModel.CusText = "Select Customer";
            }

            if (this.Services.ContractReturn.SelectedContract != null)
            {
                // If the contract has no inventory items, FirstOrDefault yields null and the
                // serial becomes null rather than throwing.
                ViewModel.Serial = this.Services.ContractReturn.SelectedContract.Inventory.FirstOrDefault()?.Serial;
                // The edit fields and their colouring are turned on only while a contract is
                // selected.
                ViewModel.EnableFields = true;
                ViewModel.ChangeColor(true);
            }
            else
            {
                ViewModel.EnableFields = false;
                ViewModel.ChangeColor(false);
            }

            // The code only ever sets Bold and never clears it, so once notes exist the button
            // stays bold for the life of this page.
            if (!this.Services.ContractReturn.Notes.IsEmpty())
            {
                notesBtn.FontAttributes = FontAttributes.Bold;
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Statuses are loaded once when the view initialises, not on each appearance.
            ViewModel.GetStatuses();
        }

        public void selectCustomerBtn_Clicked(object sender, EventArgs e)
        {
            this.Services.Navigation.Push<SearchCustomerViewModel>();
        }

        public void datePicker_Focused(object sender, FocusEventArgs e)
        {
            // Focusing the picker turns on the checkbox, which raises enableDate_CheckedChanged
            // and copies the current date into the view model.
            if (enableDate.IsChecked)
                return;
            enableDate.IsChecked = true;
        }

        public void scannedItemTxt_Unfocused(object sender, FocusEventArgs e)
        {
            // The contract lookup runs on leaving the field, so the scan callback unfocuses a
            // focused field to start the same lookup, and otherwise starts it directly.
            if (scannedItemTxt.Text.IsEmpty()) return;
            ViewModel.GetContractFromSerial(scannedItemTxt.Text);
        }

        public async void scanBtn_Clicked(object sender, EventArgs e)
        {
            // CheckStatusAsync only reads the current camera status and asks the user nothing, so
            // any status other than Granted shows the alert and stops.
            var AudioAuthStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (AudioAuthStatus != PermissionStatus.Granted)
            {
                await this.DisplayAlert("Alert!",
                    "Please enable camera permissions for AIM Mobile in your device settings.", "OK");
                return;
            }

            // The callback ignores an empty code, so a cancelled or empty scan leaves the field
            // and the lookup untouched.
            await IOC.Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                if (code.IsNotEmpty())
                {
                    scannedItemTxt.Text = code;
                    if (scannedItemTxt.IsFocused)
                        scannedItemTxt.Unfocus();
                    else
                        ViewModel.GetContractFromSerial(code);
                }
            });
        }

        public void enableDate_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (enableDate.IsChecked)
            {
                datePicker.Format = "";
                // The date reaches the view model only when the box is checked; later picker
                // changes are not copied here.
                ViewModel.ReturnDate = datePicker.Date;
            }
            else
            {
                datePicker.Format = "...";
            }
        }

        void OnClosePopup()
        {
            if (this.Services.ContractReturn.Notes.IsNotEmpty())
            {
                notesBtn.FontAttributes = FontAttributes.Bold;
            }
        }

        public void optionsPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast yields null when nothing is selected.
            ViewModel.SelectedOption = (ContractScheduledReturnOption) optionsPicker.SelectedItem;
        }

        void statusPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public void notesBtn_Clicked(object sender, EventArgs e)
        {
            // When the popup closes, OnClosePopup runs so that notes added in the popup make the
            // button bold.
            NotesPopup.ShowPopup().ShowOnBackground().OnClose(OnClosePopup);
        }

        public void submitBtn_Clicked(object sender, EventArgs e)
        {
            // The option is copied again right before submit, so the view model holds the picker's
            // current item even if no selection event was raised.
            ViewModel.SelectedOption = (ContractScheduledReturnOption) optionsPicker.SelectedItem;
            ViewModel.SubmitScheduledReturn();
        }
    }

    /// <summary>
    /// Closes the generic BaseContentPage over NewContractReturnViewModel, so the partial page
    /// class derives from a non-generic type.
    /// </summary>
    public class NewContractReturnViewBase : BaseContentPage<NewContractReturnViewModel>, IBaseContentPage
    {
        public NewContractReturnViewBase(IAppServices service) : base(service)
        {
        }

        public NewContractReturnViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
