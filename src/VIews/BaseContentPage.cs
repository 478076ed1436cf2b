/*
 * Provides a generic base page that creates its view model, binds to it, and then runs a fixed
 * sequence of overridable hooks, so subclasses only fill in the steps they need. Construction goes
 * through InitBaseContentPage, which obtains a VM from the services and an optional argument
 * object, hands the view model this page and makes it the binding context before any hook runs.
 * The protected helpers build labels, entries, switches, numeric boxes, combo boxes and Syncfusion
 * input layouts that share one text colour, bind them to view-model property paths and append them
 * to a caller-supplied list for the Layout overloads to arrange. Back navigation is guarded by a
 * confirmation in HandleBackButton and by OnBackButtonPressed on the root page.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using Syncfusion.XForms;
using Syncfusion.XForms.TextInputLayout;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using Xamarin.Essentials;

namespace ZendaDex.Core.Views
{
    public class BaseContentPage<VM> : RootContentPage<VM> where VM : BaseViewModel
    {
        /// <summary>
        /// Near-black colour read by the control helpers at the moment they build a control, so a
        /// subclass must change it before its controls are created; the hooks run inside the base
        /// constructor, so a change made in a derived constructor body comes too late for controls
        /// made in CreateControls.
        /// </summary>
        protected Color _TextColor = Xamarin.Forms.Color.FromHex("010101");
        public bool OverrideBackButton { get; set; }

        public bool ForcePop { get; set; }

        /// <summary>
        /// Read by HandleBackButton, which asks for confirmation before leaving while this is true.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                _editMode = value;
            }
        }

        private bool _editMode = false;

        /// <summary>
        /// While EditMode is on, a Cancel answer returns without navigating; a Continue answer, or
        /// EditMode off, pops the page. ForcePop reads true only while the awaited PopAsync is in
        /// progress and is reset afterwards.
        /// </summary>
        public virtual async void HandleBackButton(object sender, EventArgs e)
        {
            if (EditMode)
            {
                bool exitPage = await DisplayAlert("Confirm", "Your changes will be lost. Continue anyway?", "Continue", "Cancel");
                if (!exitPage)
                {
                    return;
                }
            }
            ForcePop = true;
            await Navigation.PopAsync();
            ForcePop = false;
        }

        /// <summary>
        /// Turns on the iOS safe-area option so content stays clear of the notch and system bars;
        /// the overload below skips this step.
        /// </summary>
        public BaseContentPage(IAppServices service, dynamic obj = null)
        {
            InitBaseContentPage(service, obj);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }
        /// <summary>
        /// Uses the shared IOC.Services container instead of an injected one and does not apply the
        /// iOS safe-area setting.
        /// </summary>
        public BaseContentPage(dynamic obj = null)
        {
            InitBaseContentPage(IOC.Services, obj);
        }

        

        /// <summary>
        /// Called from both constructors, so every hook runs during construction and overrides
        /// execute before a derived constructor body; that is why CrashView and DebugView add
        /// toolbar items after base(...) returns. Controls are created first so InitlizeView can
        /// place them, then content is loaded, then bindings are attached to controls that already
        /// exist, and the toolbar comes last.
        /// </summary>
        public void InitBaseContentPage(IAppServices service, dynamic obj = null)
        {
            this.Services = service;
            // SetView gives the view model a reference to this page before any hook reads
            // ViewModel.
            ViewModel = ObjectExtentions.GetObject<VM>(this.Services, obj, null);
            ((BaseViewModel)ViewModel).SetView(this);
            // Set before the hooks, so binding paths used by the helpers resolve against the view
            // model as soon as controls are created.
            BindingContext = ViewModel;

            NavigationPage.SetHasNavigationBar(this, true);
            CreateControls();
            InitlizeView();
            StyleView();
            LoadContent();
            LocalizeView();
            SetupBindings();
            CreateToolbar();
        }

        /// <summary>
        /// Last hook and empty by default, so toolbar items come only from overrides or derived
        /// constructors.
        /// </summary>
        public virtual void CreateToolbar()
        {

        }

        public virtual void CreateControls()
        {

        }

        public virtual void SetupBindings()
        {
        }

        /// <summary>
        /// LoadContent runs right after this and sets the same branding colour again, so a
        /// different BackgroundColor set in an override here is replaced unless LoadContent is
        /// overridden without calling base.
        /// </summary>
        public virtual void StyleView()
        {
            BackgroundColor = this.Services.Branding.Branding.BrandingColors.ViewBackgroundColor.ToColor();
        }

        public virtual void LocalizeView()
        {

        }

        public virtual void InitlizeView()
        {

        }

        /// <summary>
        /// Sets the title to the branding app title; the shown subclasses call this first and then
        /// replace Title with their own text.
        /// </summary>
        public virtual void LoadContent()
        {
            Title = Services.Branding.Branding.AppTitle;
            BackgroundColor = Services.Branding.Branding.BrandingColors.ViewBackgroundColor.ToColor();
            NavigationPage.SetHasNavigationBar(this, true);

        }

        /// <summary>
        /// Wrappers over CustomLayout.Layout; this overload lets the caller choose the vertical
        /// options, the next one fixes them to FillAndExpand.
        /// </summary>
        protected AbsoluteLayout Layout(IList<View> controls, LayoutOptions verticalOptions, double spacing = 0, int padding = 0)
        {
            return CustomLayout.Layout(controls, verticalOptions, spacing, padding);
        }

        protected AbsoluteLayout Layout(IList<View> controls, double spacing = 0, int padding = 0)
        {
            return CustomLayout.Layout(controls, LayoutOptions.FillAndExpand, spacing, padding);
        }

        protected AbsoluteLayout Layout(View control, double spacing = 0, int padding = 0)
        {
            return CustomLayout.Layout(ViewList.Create(control), LayoutOptions.FillAndExpand, 0, 0, false);
        }

        protected AbsoluteLayout Layout(double spacing = 0, int padding = 0)
        {
            return CustomLayout.Layout(null, LayoutOptions.FillAndExpand, 0, 0, false);
        }

        /// <summary>
        /// Bold variant of the value label below; both use font size 15, the shared colour, and sit
        /// at the top of their row.
        /// </summary>
        protected Label MakeLabelName(string text)
        {
            var lblName = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                TextColor = this._TextColor,
                Text = text
            };
            return lblName;
        }

        protected Label MakeLabelValue(string text)
        {
            var lblValue = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 15,
                TextColor = this._TextColor,
                Text = text
            };
            return lblValue;
        }

        protected Entry MakeEntryValue(string text)
        {
            var txtValue = new Entry
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 15,
                TextColor = this._TextColor,
                Text = text
            };
            return txtValue;
        }

        /// <summary>
        /// Numeric box with a fixed 100-unit width; AddMoneyRow passes an empty string here and
        /// then binds Value to the model path.
        /// </summary>
        protected SfNumericTextBox MakeMoneyValue(string text)
        {
            var lblValue = new SfNumericTextBox
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MinimumWidthRequest = 100,
                WidthRequest = 100,
                FontSize = 15,
                TextColor = this._TextColor,
                Value = text
            };
            return lblValue;
        }

        protected Switch MakeSwitchValue(bool isToggled)
        {
            var swtMakeSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MinimumWidthRequest = 100,
                WidthRequest = 100,
                IsToggled = isToggled
            };
            return swtMakeSwitch;
        }

        /// <summary>
        /// Builds a currency-formatted numeric box (format string "c") bound to the model path,
        /// wraps it in a hinted input layout and returns it for further setup.
        /// </summary>
        protected SfNumericTextBox AddSfMoneyInputLayout(IList<View> controls, string name, string model, string helperText = "", bool showLabel = true)
        {

            var text = new SfNumericTextBox { TextColor = _TextColor, FormatString = "c" };
            text.SetBinding(SfNumericTextBox.ValueProperty, model, BindingMode.Default);
            AddSfTextInputLayout(controls, name, helperText, text, showLabel);
            return text;
        }

        /// <summary>
        /// Both arguments are binding paths: model supplies the Command and name supplies the
        /// button text, so a literal caption passed as name is read as a property name.
        /// </summary>
        protected SfButton AddSfButtonLayout(IList<View> controls, string name, string model)
        {

            var sfButton = new SfButton { TextColor = _TextColor, FontAttributes = FontAttributes.Bold };
            sfButton.SetBinding(SfButton.CommandProperty, model, BindingMode.Default);
            sfButton.SetBinding(SfButton.TextProperty, name, BindingMode.Default);
            controls.Add(sfButton);
            return sfButton;
        }

        /// <summary>
        /// Adds two views to controls: a label with the name, then an editable combo box that
        /// suggests items containing the typed text. With an empty datasource the DataSource binds
        /// to "." (the binding context itself), otherwise to the named property.
        /// </summary>
        protected Syncfusion.XForms.ComboBox.SfComboBox AddSfComboBox(IList<View> controls, string name, string model, string datasource = "")
        {


            var txtName = new Label { Text = name, TextColor = _TextColor };

            var cbxWidget = new Syncfusion.XForms.ComboBox.SfComboBox()
            {
                IsEditableMode = true,
                TextColor = _TextColor,

                MaximumDropDownHeight = 200,
                SuggestionBoxPlacement = Syncfusion.XForms.ComboBox.SuggestionBoxPlacement.Top,
                SuggestionMode = Syncfusion.XForms.ComboBox.SuggestionMode.Contains,
                ComboBoxMode = Syncfusion.XForms.ComboBox.ComboBoxMode.Advanced
            };
            cbxWidget.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.DataSourceProperty, new Xamarin.Forms.Binding(String.IsNullOrEmpty(datasource) ? "." : datasource, BindingMode.Default));

            cbxWidget.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.TextProperty, new Binding(model, BindingMode.Default));
            controls.Add(txtName);
            controls.Add(cbxWidget);
            return cbxWidget;
        }

        protected void AddSfEditorInputLayout(IList<View> controls, string name, string model, string helperText = "", bool enableLabel = true)
        {
            var editor = new Editor { TextColor = this._TextColor, AutoSize = EditorAutoSizeOption.TextChanges };
            editor.SetBinding(Editor.TextProperty, model, BindingMode.Default);
            AddSfTextInputLayout(controls, name, helperText, editor, enableLabel);
        }

        /// <summary>
        /// Uses name as the hint and the shared colour for both focus states; enableLabel sets
        /// IsEnabled on the whole layout, so false also disables the wrapped input.
        /// </summary>
        protected void AddSfTextInputLayout(IList<View> controls, string name, string helperText, View lblValue, bool enableLabel)
        {

            var sfTextInputLayout = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                Hint = name,
                HelperText = helperText,
            };
            sfTextInputLayout.InputView = lblValue;
            sfTextInputLayout.IsEnabled = enableLabel;
            controls.Add(sfTextInputLayout);

        }

        /// <summary>
        /// Read-only name/value row; the label starts empty and gets its text from the model path
        /// through the binding.
        /// </summary>
        protected void AddTextRow(IList<View> controls, string name, string model, int width = 80)
        {
            var nameLabel = MakeLabelName(name);
            var valueLabel = MakeLabelValue("");
            valueLabel.SetBinding(Label.TextProperty, model, BindingMode.Default);

            AddRow(controls, nameLabel, valueLabel, width);
        }

        /// <summary>
        /// Here model is a plain bool, not a path, and the switch is disabled, so the row shows a
        /// fixed on/off value the user cannot change.
        /// </summary>
        protected void AddSwitchRow(IList<View> controls, string name, bool model, int width = 80)
        {
            var nameLabel = MakeLabelName(name);
            var valueLabel = MakeSwitchValue(model);
            valueLabel.IsEnabled = false;
            AddRow(controls, nameLabel, valueLabel, width);
        }


        protected void AddTextRowWordWrap(IList<View> controls, string name, string model, int width = 80)
        {
            var nameLabel = MakeLabelName(name);
            var valueLabel = MakeLabelValue("");
            valueLabel.SetBinding(Label.TextProperty, model, BindingMode.Default);
            valueLabel.LineBreakMode = LineBreakMode.WordWrap;
            AddRow(controls, nameLabel, valueLabel, width);
        }

        protected void AddTextVisableRow(IList<View> controls, string name, string model, string modelVisable, int width = 80)
        {
            var nameLabel = MakeLabelName(name);
            var valueLabel = MakeLabelValue("");
            valueLabel.SetBinding(Label.TextProperty, model, BindingMode.Default);
            AddRow(controls, nameLabel, valueLabel, width, 4, modelVisable);
        }

        /// <summary>
        /// Entry.Text binds two-way by default, so unlike AddTextRow, typing here updates the model
        /// property.
        /// </summary>
        protected void AddEditRow(IList<View> controls, string name, string model, int width = 80)
        {
            var nameLabel = MakeLabelName(name);
            var valueLabel = MakeEntryValue("");
            valueLabel.SetBinding(Entry.TextProperty, model, BindingMode.Default);
            AddRow(controls, nameLabel, valueLabel, width);
        }

        protected void AddMoneyRow(IList<View> controls, string name, string model, int width = 80)
        {
            var nameLabel = MakeLabelName(name);
            var valueLabel = MakeMoneyValue("");
            valueLabel.SetBinding(SfNumericTextBox.ValueProperty, model, BindingMode.Default);
            AddRow(controls, nameLabel, valueLabel, width);
        }

        /// <summary>
        /// Places name and value side by side in a one-row grid with a fixed-width first column and
        /// a star column for the rest. With width 80 on a 360-unit row, the name gets 80, the
        /// 5-unit spacing follows and the value gets 275. The bottom padding (default 4) separates
        /// consecutive rows.
        /// </summary>
        protected void AddRow(IList<View> controls, View name, View value, int width = 80, int bottom = 4, string modelVisable = "")
        {
            var bnf = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = new Thickness(0, 0, 0, bottom),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                RowDefinitions =
                                        {
                                            new RowDefinition
                                            {
                                                Height = new GridLength(1, GridUnitType.Auto)
                                            }
                                        },
                ColumnDefinitions =
                                        {
                                            new ColumnDefinition
                                            {
                                                Width = width
                                            },
                                            new ColumnDefinition
                                            {
                                                Width = GridLength.Star
                                            }
                                        }
            };
            // The arguments are left, right, top, bottom, so the name fills exactly column 0 of
            // row 0 and the value column 1.
            bnf.Children.Add(name, 0, 1, 0, 1);
            bnf.Children.Add(value, 1, 2, 0, 1);
            // Visibility is bound only when a path is given; with an empty string the row stays
            // visible.
            if (!String.IsNullOrEmpty(modelVisable))
            { bnf.SetBinding(IsVisibleProperty, modelVisable, BindingMode.Default); }

            controls.Add(bnf);
        }

        /// <summary>
        /// With more than one page on the stack the default handling pops the page; on the root
        /// page returning true marks the press as handled, so the default behaviour does not run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Navigation.NavigationStack.Count > 1)
            {
                return base.OnBackButtonPressed();
            }
            else
            {
                return true;
            }
        }
    }
}
