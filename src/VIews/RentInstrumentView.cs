/*
 * Builds the instrument rental form: a QR-scan button, a column of eight editable, searchable
 * combo boxes, and a Rent button. The combo boxes are created here but stored on the view model.
 * The view model handles each box's ValueChanged event and supplies the lists they are bound to.
 * InitlizeView asks the view model to load plan codes, districts and locations before it stacks
 * the controls. CreateControls must run before SetupBindings and InitlizeView, because both use
 * the controls it creates. A scanned code is passed to ViewModel.ProcessScanCode.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Views;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;

namespace ZendaDex.Core.Views
{
    public class RentInstrumentView : BaseContentPage<RentInstrumentViewModel>, IBaseContentPage
    {
        #region Controls

        private CustomSearchControl SearchControl;
        private SfButton processButton;
        private Grid planCodeGrid;
        private SfComboBoxWScanner planCodePicker;
        private Button qrCodeBtn;
        #endregion

        #region Constructors
        public RentInstrumentView(IAppServices service) : base(service)
        {
        }
        #endregion

        #region Search And ComboBoxes

        #region Setup Bindings

        public override void SetupBindings()
        {
            base.SetupBindings();
            // These paths resolve against the page's binding context. processButton and the
            // pickerLocation box are created in CreateControls, so that method must already have
            // run.
            processButton.SetBinding(SfButton.CommandProperty, new Binding("OnProcessClick"));
            processButton.SetBinding(IsEnabledProperty, new Binding("ProcessCommandEnabled"));
            // Shows the location box only while LocationVisible is true.
            ViewModel.pickerLocation.SetBinding(IsVisibleProperty, new Binding("LocationVisible"));
        }
        #endregion



        #region Styling
        public override void StyleView()
        {
            base.StyleView();
        }
        #endregion
        #region Load Content
        public override void LoadContent()
        {
            base.LoadContent();
            // Turns the navigation bar on so the branded RentInstrument title is shown.
            NavigationPage.SetHasNavigationBar(this, true);
            Title = Services.Branding.MenuCaptions.RentInstrument;
        }

        /// <summary>
        /// Creates an editable combo box with suggestions. itemSource is the binding path of its
        /// list, and bindingName is the item property it displays. For example, with itemSource
        /// "Districts" and bindingName "DistrictName", typing "Ea" suggests the districts whose
        /// DistrictName starts with "Ea" and highlights the first match. SelectedIndex 0 asks for
        /// the first list item to be selected.
        /// </summary>
        public SfComboBox CreateComboBox(string title, string itemSource, string bindingName, string watermarkTxt)
        {

            var pickerBox = new SfComboBox
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                DisplayMemberPath = bindingName,
                SelectedIndex = 0,
                HeightRequest = 50,
                ComboBoxMode = ComboBoxMode.SuggestionSearch,
                SuggestionMode = SuggestionMode.StartsWith,
                TextHighlightMode = OccurrenceMode.FirstOccurence,
                Watermark = watermarkTxt,
                IsEditableMode = true,
                Margin = 10
            };
            // This is a string-path binding, so the list follows whatever the binding context
            // holds under that property name.
            pickerBox.SetBinding(SfComboBox.DataSourceProperty, itemSource);
            pickerBox.SetBinding(SfComboBox.TextColorProperty, bindingName);
            return pickerBox;
        }

        /// <summary>
        /// Builds a non-editable SfPicker instead of a combo box. title becomes the header text,
        /// and the header uses the branded selection background colour. There is no footer.
        /// itemSource and bindingName play the same roles as in CreateComboBox.
        /// </summary>
        public Syncfusion.SfPicker.XForms.SfPicker CreatePicker(string title, string itemSource, string bindingName)
        {

            var pickerBox = new Syncfusion.SfPicker.XForms.SfPicker
            {
                HeaderText = title,
                HeaderBackgroundColor = Services.Branding.BrandingColors.SelectionBackgroundColor.ToColor(),
                ShowFooter = false,
                PickerMode = Syncfusion.SfPicker.XForms.PickerMode.Default,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                DisplayMemberPath = bindingName,
                SelectedIndex = 0,
                HeightRequest = 200,
            };
            pickerBox.SetBinding(Syncfusion.SfPicker.XForms.SfPicker.ItemsSourceProperty, itemSource);

            return pickerBox;
        }
        #endregion
        #endregion

        /// <summary>
        /// Stores the searched text as the view model's plan code, without checking it.
        /// </summary>
        private void HandleSearchAction(string value)
        {
            ViewModel.planCode = value;
        }
        public override void CreateControls()
        {
            base.CreateControls();

            // Sits at the top of the form. Its Clicked handler starts the barcode scanner.
            qrCodeBtn = new Button
            {
                Text = "Scan QR Code",
                HeightRequest = 30,
                BorderColor = Color.Gray,
                BorderWidth = 1,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                Margin = new Thickness(5, 10, 5, 5),
            };
            qrCodeBtn.Clicked += QrCodeBtn_Clicked;

            // Each box is kept on the view model, and its ValueChanged goes straight to a
            // view-model handler, so the selection logic lives there rather than in this page. The
            // second argument names the view-model list that feeds the box, and the third names
            // the item property it shows.
            ViewModel.pickerPlanCode = CreateComboBox("Please Select A Plan Code".Resource(), "PlanCodes", "CodeName", "Select Plan Code (if applicable)");
            ViewModel.pickerPlanCode.ValueChanged += ViewModel.PickerPlanCodes_SelectedIndexChanged;
            ViewModel.pickerDistricts = CreateComboBox("Please Select A Districts".Resource(), "Districts", "DistrictName", "Select a District");
            ViewModel.pickerDistricts.ValueChanged += ViewModel.PickerDistricts_SelectedIndexChanged;
            ViewModel.pickerSchools = CreateComboBox("Please Select A School".Resource(), "Schools", "SchoolName", "Select a School");
            ViewModel.pickerSchools.ValueChanged += ViewModel.PickerSchools_SelectedIndexChanged;
            ViewModel.pickerTeacher = CreateComboBox("Please Select A Teacher".Resource(), "Teachers", "TeacherName", "Select a Teacher");
            ViewModel.pickerTeacher.ValueChanged += ViewModel.PickerTeacher_SelectedIndexChanged;
            ViewModel.pickerInstruments = CreateComboBox("Please Select An Instrument".Resource(), "Instruments", "InstrumentName", "Select an Instrument");
            ViewModel.pickerInstruments.ValueChanged += ViewModel.PickerInstruments_SelectedIndexChanged;
            ViewModel.pickerInstrumentsGrades = CreateComboBox("Please Select Grade".Resource(), "InstrumentsGrades", "InstrumentGrade", "Select an Instrument Grade");
            ViewModel.pickerInstrumentsGrades.ValueChanged += ViewModel.PickerInstrumentsGrades_SelectedIndexChanged;
            ViewModel.pickerDelivery = CreateComboBox("Please Select Delivery Option".Resource(), "DeliveryOptions", "AccessoryDesc", "Select a Delivery Option");
            ViewModel.pickerDelivery.ValueChanged += ViewModel.PickerDelivery_SelectedIndexChanged;
            ViewModel.pickerLocation = CreateComboBox("Please Select a Location".Resource(), "Locations", "Desc", @"Select a Location");
            ViewModel.pickerLocation.ValueChanged += ViewModel.PickerLocation_SelectedIndexChanged;

            // The button's command and enabled state are bound in SetupBindings. Its text goes
            // through the Resource() extension, like the box titles.
            processButton = new SfButton
            {
                Text = "Rent".Resource()
            };
        }

        /// <summary>
        /// This is async void because it is an event handler. The first callback passes the scanned
        /// code to the view model. The second passes an empty code instead. The last argument to
        /// ScanBarcode is an empty string.
        /// </summary>
        private async void QrCodeBtn_Clicked(object sender, System.EventArgs e)
        {
            await Services.BarCodeScanner.ScanBarcode(this,
                code => { ViewModel.ProcessScanCode(code); },
                () => { ViewModel.ProcessScanCode(""); },
                "");

        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Requests the plan code, district and location lists before the layout is built, so
            // the boxes bound to PlanCodes, Districts and Locations have data. Schools, teachers,
            // instruments, grades and delivery options are not requested here.
            ViewModel.GetPlanCodes();
            ViewModel.UpdateDistricts();
            ViewModel.UpdateLocation();

            // The stack order is the on-screen order from top to bottom: scan button, plan code,
            // district through location, and the Rent button last.
            var stack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                    qrCodeBtn,
                    ViewModel.pickerPlanCode,
                    ViewModel.pickerDistricts,
                    ViewModel.pickerSchools,
                    ViewModel.pickerTeacher,
                    ViewModel.pickerInstruments,
                    ViewModel.pickerInstrumentsGrades,
                    ViewModel.pickerDelivery,
                    ViewModel.pickerLocation,
                    processButton
                }
            };
            Content = Layout(stack);
        }
    }
}
