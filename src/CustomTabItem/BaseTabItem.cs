/*
 * Base for tab pages built around a view model. The constructor sets the model as the binding
 * context, then runs six overridable hooks in a fixed order: create, initialize, style, load,
 * localize and bind. Subclasses build their content inside those hooks using the Add helpers.
 * These helpers append new controls to a caller-supplied list of views, usually bound to a
 * property path on the model. That list is then given to a Layout overload to become the tab's
 * Content.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using ZendaDex.Core.Classes;
using System.Linq;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TabView;

namespace ZendaDex.Core.CustomTabItem
{                
    public class BaseTabItem<VM> : SfTabItem
    {
        /// <summary>
        /// Held as object so subclasses can reach model-specific members through dynamic, as in
        /// ((dynamic)ViewModel).AddOns, which is resolved at run time.
        /// </summary>
        protected object ViewModel;
        protected IAppServices Services;
        /// <summary>
        /// Colour used for the text of the labels, entries and inputs the helpers build, and for
        /// the focused and unfocused colours of text input layouts.
        /// </summary>
        protected Color _TextColor = Color.FromHex("010101");

        /// <summary>
        /// ViewModel and BindingContext are set before the hooks run, so bindings and dynamic
        /// lookups made in CreateControls already resolve against the model. Because the hooks run
        /// inside this base constructor, a derived constructor body (such as one setting Title)
        /// executes only after every hook has finished.
        /// </summary>
        public BaseTabItem(VM viewModel)
        {
            Services = IOC.Services;
            ViewModel = viewModel;
            BindingContext = ViewModel;

            InitBaseTabItem();
        }

        /// <summary>
        /// Order matters: controls must exist before InitlizeView places them in Content and before
        /// SetupBindings binds them. In the grid tabs, swapping CreateControls and InitlizeView
        /// would set Content to a grid that is still null. Calling this again reruns all six hooks
        /// on the same instance.
        /// </summary>
        public void InitBaseTabItem()
        {
            CreateControls();
            InitlizeView();
            StyleView();
            LoadContent();
            LocalizeView();
            SetupBindings();
        }


        /// <summary>
        /// Adds a caption label, then an editable Material combo box that filters suggestions by
        /// "contains". An empty datasource binds DataSource to "." (the BindingContext itself); any
        /// other value binds it to that property path. Text is bound to model.
        /// </summary>
        protected SfComboBox AddSfComboBox(IList<View> controls, string name, string model, string datasource="", bool isEnabled=true)
        {
            var lbl = new Label { Text = name, TextColor = _TextColor };
            var combo = new SfComboBox {
                IsEditableMode = true, TextColor = _TextColor, MaximumDropDownHeight = 200, SuggestionBoxPlacement = SuggestionBoxPlacement.FromBottom, SuggestionMode = SuggestionMode.Contains, ComboBoxMode = ComboBoxMode.Material,
            };

            combo.SetBinding(VisualElement.IsEnabledProperty, new Binding("isEnabled"));
            combo.SetBinding(SfComboBox.DataSourceProperty, new Binding(String.IsNullOrEmpty(datasource) ? "." : datasource));
            combo.SetBinding(SfComboBox.TextProperty, new Binding(model));
            
            controls.Add(lbl);
            controls.Add(combo);
            return combo;
        }

        /// <summary>
        /// Appends a label and a 50-high entry whose Text follows the model path; the entry is
        /// returned so callers can adjust it further.
        /// </summary>
        protected Entry AddEntry(IList<View> controls, string name, string model, bool readOnly = false)
        {
            var lbl = new Label { Text = name, TextColor = _TextColor };
            var entry = new Entry { TextColor = _TextColor, HeightRequest = 50 };

            entry.SetBinding(Entry.TextProperty, new Binding(model));

            controls.Add(lbl);
            controls.Add(entry);
            return entry;
        }

        /// <summary>
        /// The grid fills both directions; with no datasource, ItemsSource binds to the
        /// BindingContext itself through ".".
        /// </summary>
        protected SfDataGrid AddSfDataGrid(IList<View> controls, string datasource = "")
        {
            var sfdatagrid = new SfDataGrid { VerticalOptions= LayoutOptions.FillAndExpand, HorizontalOptions=LayoutOptions.FillAndExpand};
            sfdatagrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding(String.IsNullOrEmpty(datasource) ? "." : datasource));

            controls.Add(sfdatagrid);
            return sfdatagrid;
        }

        /// <summary>
        /// Factories for row parts: name labels are bold, and every part uses 15-point text. The
        /// money box is fixed at 100 wide.
        /// </summary>
        protected Label MakeLabelName(string text) => new Label { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.StartAndExpand, FontAttributes = FontAttributes.Bold, FontSize = 15, TextColor = _TextColor, Text = text, };
        protected Label MakeLabelValue(string text) => new Label { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 15, TextColor = _TextColor, Text = text };
        protected Entry MakeEntryValue(string text) => new Entry { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 15, TextColor = _TextColor, Text = text };
        protected SfNumericTextBox MakeMoneyValue(string text) => new SfNumericTextBox { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.StartAndExpand, MinimumWidthRequest = 100, WidthRequest = 100, FontSize = 15, TextColor = _TextColor, Value = text, };

        /// <summary>
        /// Builds a numeric box formatted as currency ("c"), bound to model and disabled when
        /// allowPriceChanges is false. It is wrapped in a text input layout whose hint is name.
        /// Only the wrapper goes into controls; the inner box is returned.
        /// </summary>
        protected SfNumericTextBox AddSfMoneyInputLayout(IList<View> controls, string name, string model, string helperText = "", bool allowPriceChanges = true)
        {
            var lblInput = new SfNumericTextBox { TextColor = _TextColor, FormatString="c", IsEnabled= allowPriceChanges };

            lblInput.SetBinding(SfNumericTextBox.ValueProperty, model);
            AddSfTextInputLayout(controls, name, helperText, lblInput);
            return lblInput;
        }
        /// <summary>
        /// The button shows name as its text and binds Command to the model path, so model names a
        /// command property on the view model rather than a value.
        /// </summary>
        protected SfButton AddSfButtonLayout(IList<View> controls, string name, string model)
        {
            var lblInput = new SfButton { TextColor = _TextColor, Text = name };
            lblInput.SetBinding(SfButton.CommandProperty, model);
            controls.Add(lblInput);
            return lblInput;
        }


        /// <summary>
        /// The editor grows as its text changes and is wrapped the same way as the money inputs.
        /// Nothing is returned, so callers cannot reach the editor afterwards.
        /// </summary>
        protected void AddSfEditorInputLayout(IList<View> controls, string name, string model, string helperText = "")
        {
            var lblInput = new Editor { TextColor = _TextColor, AutoSize=EditorAutoSizeOption.TextChanges, BackgroundColor=Color.White };

            lblInput.SetBinding(Editor.TextProperty, model);
            AddSfTextInputLayout(controls, name, helperText, lblInput);
        }

        /// <summary>
        /// Wraps any input view in an SfTextInputLayout that shows name as its hint and helperText
        /// below; empty helper text is passed through unchanged.
        /// </summary>
        protected void AddSfTextInputLayout(IList<View> controls, string name, string helperText, View lblValue)
        {
            controls.Add(new SfTextInputLayout {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor=Color.White,
                Hint = name,
                HelperText = helperText,                
                InputView = lblValue,
            });
        }

        /// <summary>
        /// Read-only row: a bold name on the left and a label bound to model on the right, placed
        /// by AddRow.
        /// </summary>
        protected void AddTextRow(IList<View> controls, string name, string model,int width= 80)
        {
            var lblName = MakeLabelName(name);
            var lblValue = MakeLabelValue("");
            lblValue.SetBinding(Label.TextProperty, model);
            AddRow(controls, lblName, lblValue, width);
        }
        /// <summary>
        /// Same as AddTextRow, but the whole row's IsVisible is bound to modelVisable, so the model
        /// can hide the row.
        /// </summary>
        protected void AddTextVisableRow(IList<View> controls, string name, string model, string modelVisable, int width = 80)
        {
            var lblName = MakeLabelName(name);
            var lblValue = MakeLabelValue("");
            lblValue.SetBinding(Label.TextProperty, model);
            AddRow(controls, lblName, lblValue, width, modelVisable: modelVisable);
         }

        /// <summary>
        /// Editable variant: the value is an Entry whose Text is bound to model.
        /// </summary>
        protected void AddEditRow(IList<View> controls, string name, string model, int width = 80)
        {
            var lblName = MakeLabelName(name);
            var lblValue = MakeEntryValue("");
            lblValue.SetBinding(Entry.TextProperty, model);
            AddRow(controls, lblName, lblValue, width);
        }

        /// <summary>
        /// Money variant: an SfNumericTextBox bound to model; unlike AddSfMoneyInputLayout, no
        /// currency format string is set here.
        /// </summary>
        protected void AddMoneyRow(IList<View> controls, string name, string model, int width = 80)
        {
            var lblName = MakeLabelName(name);
            var lblValue = MakeMoneyValue("");
            lblValue.SetBinding(SfNumericTextBox.ValueProperty, model);
            AddRow(controls, lblName, lblValue, width);
        }


        /// <summary>
        /// Places one name/value pair in a one-row grid. Column 0 has the fixed width (default 80)
        /// and column 1 takes the rest: on a 300-wide row, 80 goes to the name and 215 to the value
        /// after the 5 column spacing. The bottom value pads below the row to separate stacked
        /// rows.
        /// </summary>
        protected void AddRow(IList<View> controls, View name, View value, int width = 80, int bottom = 4, string modelVisable="")
        {
            Grid grid = new Grid {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = new Thickness(0, 0, 0, bottom),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = width },
                    new ColumnDefinition { Width = GridLength.Star },
                },
            };

            // Children.Add(view, left, right, top, bottom) spans columns left to right-1, so name
            // sits in column 0 and value in column 1, both in row 0.
            grid.Children.Add(name, 0, 1, 0, 1);
            grid.Children.Add(value, 1, 2, 0, 1);
            // An empty modelVisable leaves IsVisible at its default, so the row stays shown.
            if (!string.IsNullOrEmpty(modelVisable))
            {
                grid.SetBinding(VisualElement.IsVisibleProperty, modelVisable);
            }
            controls.Add(grid);
        }

        #region LifeCycle

        /// <summary>
        /// The lifecycle hooks are empty here; subclasses override them and call base. They run
        /// during base construction, before any derived constructor body.
        /// </summary>
        public virtual void CreateControls()
        {
        }

        public virtual void SetupBindings()
        {
        }

        public virtual void LocalizeView()
        {
        }

        public virtual void StyleView()
        {
        }

        public virtual void InitlizeView()
        {
        }

        public virtual void LoadContent()
        {
        }
        #endregion

        #region Custom Layouts

        /// <summary>
        /// All Layout overloads forward to CustomLayout.Layout. The single-view overload wraps its
        /// view in a ViewList first, and the parameterless one passes no controls.
        /// </summary>
        protected AbsoluteLayout Layout(IList<View> controls, LayoutOptions verticalOptions, double spacing = 0, int padding = 0)
        {
            return Controls.CustomLayout.Layout(controls, verticalOptions, spacing, padding);
        }

        protected AbsoluteLayout Layout(IList<View> controls, double spacing = 0, int padding = 0)
        {
            return Controls.CustomLayout.Layout(controls, spacing: spacing, padding: padding);
        }

        protected AbsoluteLayout Layout(View control, double spacing = 0, int padding = 0)
        {
            return Controls.CustomLayout.Layout(ViewList.Create(control), spacing: spacing, padding: padding);
        }

        protected AbsoluteLayout Layout(double spacing = 0, int padding = 0)
        {
            return Controls.CustomLayout.Layout(spacing: spacing, padding: padding);
        }
        #endregion

    }
}
