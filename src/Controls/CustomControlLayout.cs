/*
 * Builds form-like layouts row by row through a chained API, then turns the rows into an
 * AbsoluteLayout through CustomLayout.Layout. The Make methods create styled named controls and
 * register them in Controls so they can be looked up by name later. The row helpers bind those
 * controls to property paths, wrap them in a two-column Grid and append that grid to GridControls.
 * The layout getters pass GridControls to the layout and can set a BindingContext, which the path
 * bindings resolve against. InventoryDetailPopup shows the pattern: chained rows ending in
 * GetPopupLayout with the data object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.ComponentModel;
using ZendaDex.Core.Classes;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using Button = Xamarin.Forms.Button;
using Switch = Xamarin.Forms.Switch;
using Xamarin.Forms.Internals;
using Color = Xamarin.Forms.Color;

namespace ZendaDex.Core.Controls
{
    public class CustomControlLayout : BaseServices
    {
        /// <summary>
        /// Exposes the same list that the rows are appended to, not a copy.
        /// </summary>
        public IList<View> GetViewList { get { return GridControls; } }
        /// <summary>
        /// Top-level views in display order; AddRow, Add and AddView append here, and both layout
        /// getters pass this list to CustomLayout.Layout.
        /// </summary>
        IList<View> GridControls;
        /// <summary>
        /// Holds every control built by a Make method and is used only by SearchControl;
        /// registering a control here does not put it on screen.
        /// </summary>
        IList<INamedControl> Controls;
        /// <summary>
        /// Selects the popup colour scheme in every CustomLayout colour lookup, and GetPopupLayout
        /// passes it to the layout.
        /// </summary>
        bool IsPopup;

        public CustomControlLayout(bool isPopup = false)
        {
            GridControls = ViewList.Create();
            Controls = new List<INamedControl>();
            IsPopup = isPopup;
        }

        /// <summary>
        /// Scans the list in order and returns the first control whose Name equals name, or null if
        /// none does, so with duplicate names the earliest one registered wins. Row helpers give
        /// labels a suffixed name and the value control the plain name, so after AddInfoRow("Qty:",
        /// ...) a search for "Qty:" returns the value label.
        /// </summary>
        public INamedControl SearchControl(string name)
        {
            foreach( var control in this.Controls)
            {
                if (control.Name == name)
                    return control;
            }

            return null;
        }

        public static CustomControlLayout Create(bool isPopup = false)
        {
            return new CustomControlLayout(isPopup);
        }

        public static CustomControlLayout CreatePopup()
        {
            return new CustomControlLayout(true);
        }

        /// <summary>
        /// Passes false and 0 to CustomLayout.Layout whatever IsPopup is, so the result always uses
        /// the non-popup layout. BindingContext is set only when obj is given.
        /// </summary>
        public AbsoluteLayout GetLayout(object obj = null, int width = 300)
        {
            var customLayout = CustomLayout.Layout(GridControls, LayoutOptions.StartAndExpand, 0, 5, false, 0);

            if (obj != null)
                customLayout.BindingContext = obj;

            return customLayout;
        }

        /// <summary>
        /// Unlike GetLayout, this forwards IsPopup and width and also paints the container
        /// background. UnfinishedContractPopup passes its view model here so that its Notes and
        /// Submit bindings resolve against it.
        /// </summary>
        public AbsoluteLayout GetPopupLayout(object obj = null, int width = 0)
        {
            var customLayout = CustomLayout.Layout(GridControls, LayoutOptions.StartAndExpand, 0, 5, IsPopup, width);
            customLayout.BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup);

            if (obj != null)
                customLayout.BindingContext = obj;

            return customLayout;
        }

        public CustomControlLayout AddView(View control)
        {
            ViewList.AddView(GetViewList, control);
            return this;
        }

        /// <summary>
        /// Builds a bold caption label. Like every Make method it only creates and registers the
        /// control, so the caller still has to place it with AddRow or Add.
        /// </summary>
        public NamedLabel MakeLabelName(string name, string text)
        {
            var namedLabel = new NamedLabel(name)
            {
                BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup),
                TextColor = CustomLayout.GetTextColor(IsPopup),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = 15,
                Text = text
            };

            this.Controls.Add(namedLabel);
            return namedLabel;
        }

        public NamedLabel MakeLabelValue(string name, string text)
        {
            var namedLabel = new NamedLabel(name)
            {
                BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup),
                TextColor = CustomLayout.GetTextColor(IsPopup),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 15,
                Text = text
            };

            this.Controls.Add(namedLabel);
            return namedLabel;
        }

        /// <summary>
        /// The text argument becomes the placeholder, not the entry's content.
        /// </summary>
        public NamedEntry MakeEntryValue(string name, string text)
        {
            var namedEntry = new NamedEntry(name)
            {
                BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup),
                TextColor = CustomLayout.GetTextColor(IsPopup),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 15,
                Placeholder = text,
                Keyboard = Keyboard.Default
            };

            this.Controls.Add(namedEntry);
            return namedEntry;
        }

        /// <summary>
        /// A height of zero or less falls back to 50 for both the requested and the minimum height,
        /// so 0 gives 50 and 100 gives 100.
        /// </summary>
        public NamedEditor MakeEditorValue(string name, string text, int height = 50)
        {
            var namedEntry = new NamedEditor(name)
            {
                BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup),
                TextColor = CustomLayout.GetTextColor(IsPopup),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 15,
                Placeholder = text,
                HeightRequest = height <= 0 ? 50 : height,
                MinimumHeightRequest = height <= 0 ? 50 : height,
            };

            this.Controls.Add(namedEntry);
            return namedEntry;
        }

        /// <summary>
        /// Styles the editor inside the border wrapper but registers the wrapper, so SearchControl
        /// returns the NamedEditorBorder and not the inner editor.
        /// </summary>
        public NamedEditorBorder MakeNamedEditorBorderValue(string name, string text, int height = 50)
        {
            var namedEntryBoarder = new NamedEditorBorder(name, height);

            var namedEntry = namedEntryBoarder.namedEditor;
            namedEntry.BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup);
            namedEntry.TextColor = CustomLayout.GetTextColor(IsPopup);
            namedEntry.VerticalOptions = LayoutOptions.Center;
            namedEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            namedEntry.FontSize = 15;
            namedEntry.HeightRequest = height <= 0 ? 50 : height;
            namedEntry.MinimumHeightRequest = height <= 0 ? 50 : height;

            this.Controls.Add(namedEntryBoarder);
            return namedEntryBoarder;
        }

        public NamedButton MakeButtonValue(string name, string text)
        {
            var namedButton = new NamedButton(name)
            {
                BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup),
                TextColor = CustomLayout.GetTextColor(IsPopup),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 15,
                Text = text
            };

            this.Controls.Add(namedButton);
            return namedButton;
        }

        public CustomControlLayout AddInfoRow(string name, string model, int width = 90)
        {
            // The caption takes name plus "_label" so that the value label can own the plain name;
            // the value label's text then comes from binding model against the BindingContext.
            var LabelName = MakeLabelName(name + "_label", name);
            var LabelValue = MakeLabelValue(name, "");
            LabelValue.SetBinding(Label.TextProperty, model);
            return this.AddRow(LabelName, LabelValue, width);
        }

        public CustomControlLayout AddErrorRow(string model, string modelShow, int width = 90)
        {
            // The label is registered under the binding path itself. Its text and its visibility
            // are both bound, so the row follows the modelShow property, and the single view spans
            // both columns.
            var LabelErrorValue = MakeLabelValue(model, model);
            LabelErrorValue.TextColor = Color.Red;
            LabelErrorValue.HorizontalTextAlignment = TextAlignment.Center;
            LabelErrorValue.HorizontalOptions = LayoutOptions.FillAndExpand;
            LabelErrorValue.FontAttributes = FontAttributes.Bold;
            LabelErrorValue.SetBinding(Label.TextProperty, model);
            LabelErrorValue.SetBinding(VisualElement.IsVisibleProperty, modelShow);
            return this.AddRow(LabelErrorValue, null, width);
        }

        public CustomControlLayout AddButtonRow(string name, string model, string enabled, int width = 90)
        {
            // The name is both the button text and the lookup key. The enabled binding is skipped
            // when enabled is null or empty, which leaves IsEnabled to be set directly, as
            // UnfinishedContractPopup.EnableSubmit does.
            var buttonValue = MakeButtonValue(name, name);
            buttonValue.SetBinding(Button.CommandProperty, model);

            if( !string.IsNullOrEmpty(enabled) )
              buttonValue.SetBinding(Button.IsEnabledProperty, enabled);

            return this.AddRow(buttonValue, null, width);
        }

        public CustomControlLayout AddEntryRow(string name, string model, string keyPressed, int width = 90, bool hideLabel = false)
        {
            var LabelName = MakeLabelName(name + "_entry", name);
            var EntryValue = MakeEntryValue(name, name);

            // Pressing return runs the command found at path keyPressed, and the text binds to
            // model. With hideLabel the caption is still created and registered under name plus
            // "_entry", but it is not placed in the row.
            EntryValue.SetBinding(Entry.ReturnCommandProperty, keyPressed);
            EntryValue.SetBinding(Entry.TextProperty, model);

            if (hideLabel)
                return AddRow(EntryValue, null, width);
            else
                return AddRow(LabelName, EntryValue, width);

        }

        public CustomControlLayout AddEditorRow(string name, string model, int width = 90, int height = 50)
        {
            var EditorValue = MakeEditorValue(name, name, height);
            EditorValue.SetBinding(Editor.TextProperty, model);
            return this.AddRow(EditorValue, null, width);
        }

        public CustomControlLayout AddEditorBorderRow(string name, string model, int width = 90, int height = 50)
        {
            var EditorValue = MakeNamedEditorBorderValue(name, name, height);
            // Binding is left to NamedEditorBorder.SetBinding, which is given only the path.
            EditorValue.SetBinding(model);
            return this.AddRow(EditorValue, null, width);
        }

        /// <summary>
        /// Wraps one or two views in a single auto-height row with a fixed first column and a star
        /// second column; a width of zero or less falls back to 90. With view2 the views take one
        /// column each, for example an AddInfoRow caption in the 90-wide column and its value in
        /// the rest. Without view2, view1 spans both columns.
        /// </summary>
        public CustomControlLayout AddRow(View view1, View view2, int width = 90)
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpacing = 5,
                RowSpacing = 2,
                BackgroundColor = CustomLayout.GetBackgroundColor(IsPopup)
            };

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = width <= 0 ? 90 : width });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            if (view2 != null)
            {
                // The arguments are left, right, top and bottom, with the right and bottom ends
                // exclusive, so 0,1 means column 0 and 1,2 means column 1.
                grid.Children.Add(view1, 0, 1, 0, 1);
                grid.Children.Add(view2, 1, 2, 0, 1);
            }
            else
            {
                grid.Children.Add(view1, 0, 2, 0, 1);
            }

            GridControls.Add(grid);

            return this;
        }

        /// <summary>
        /// Appends the view as its own entry, with no grid wrapper and no registration.
        /// </summary>
        public CustomControlLayout Add(View view)
        {
            GridControls.Add(view);
            return this;
        }

        /// <summary>
        /// Creates and registers a label, then appends it without a row grid; ExceptionPopup uses
        /// this for its single line of text.
        /// </summary>
        public CustomControlLayout Add(string name, string value)
        {
            return Add(MakeLabelValue(name, value));
        }
    }

    /// <summary>
    /// Read-only popup content that lists InventoryDetail fields. Each row binds a path such as
    /// "Amt" against the inventoryDetail passed to GetPopupLayout.
    /// </summary>
    public class InventoryDetailPopup : BaseViewCell
    {
        public AIMSiRestClient.RestResponseModels.InventoryDetail mInventoryDetail;

        public InventoryDetailPopup(AIMSiRestClient.RestResponseModels.InventoryDetail inventoryDetail)
        {
            mInventoryDetail = inventoryDetail;

            View =
                  CustomControlLayout.CreatePopup()
                                     .AddInfoRow("Date:", "DateVal")
                                     .AddInfoRow("Acct:", "Acct")
                                     .AddInfoRow("Type:", "Type")
                                     .AddInfoRow("Amount:", "Amt")
                                     .AddInfoRow("SubAcct:", "Sub")
                                     .AddInfoRow("CustName:", "CustName")
                                     .AddInfoRow("Qty:", "Qty")
                                     .AddInfoRow("Ref#:", "Ref")
                                     .AddInfoRow("Serial#:", "Serial")
                                     .AddInfoRow("Employee:", "Employee")
                                     .AddInfoRow("Location:", "Location")
                                     .AddInfoRow("Description:", "SoldDesc")
                                     .GetPopupLayout(inventoryDetail);
        }

        public static InventoryDetailPopup Create(AIMSiRestClient.RestResponseModels.InventoryDetail inventoryDetail)
        {
            return new InventoryDetailPopup(inventoryDetail);
        }

        /// <summary>
        /// Builds the popup and shows it at once, returning the CustomPopupLayout from
        /// ShowOnBackground.
        /// </summary>
        public static CustomPopupLayout ShowPopup(AIMSiRestClient.RestResponseModels.InventoryDetail inventoryDetail)
        {
            return CustomPopupLayout.Create("Inventory Detail", new InventoryDetailPopup(inventoryDetail))
                             .FullScreen(true,30)
                             .ShowOnBackground();
        }

    }
}
