/*
 * Builds a "Prices" tab for editing an inventory item: six currency inputs, each wrapped in a
 * hinted input layout, an Auto Price button, and a row holding an all-locations switch.
 * CreateControls fills the control fields and the ordered `controls` list. SetupBindings ties
 * those fields to view-model properties by name, and InitlizeView turns the list into the tab's
 * content. Both of those read fields that CreateControls assigns, so it has to run first. Toggling
 * the switch passes its new state to the view model.
 */
using System.Collections.Generic;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.TextInputLayout;
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;
using ZendaDex.Core.Enums;
using Plugin.Media.Abstractions;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class EditInventoryOtherTabView<VM> : BaseTabItem<VM> where VM : EditInventoryItemViewModel
    {
        #region Declarations
        /// <summary>
        /// Ordered list of the tab's top-level controls; the order of the Add calls in
        /// CreateControls is the order they are laid out.
        /// </summary>
        IList<View> controls;
        Button autoPriceBtn;
        Grid allLocationGrid;
        Switch allLocationSwitch;
        Label allLocationLbl;
        /// <summary>
        /// Numeric price inputs; each is bound to its own view-model price property in
        /// SetupBindings.
        /// </summary>
        SfNumericTextBox txtRetail, txtOurPrice, txtMinPrice, txtPriceA, txtPriceB, txtPriceC;
        /// <summary>
        /// Input layouts that supply the hint text and colours around the matching numeric input.
        /// </summary>
        SfTextInputLayout loRetail, loOurPrice, loMinPrice, loPriceA, loPriceB, loPriceC;
        #endregion

        #region Create

        public static EditInventoryOtherTabView<VM> Create(VM viewModel)
        {
            return new EditInventoryOtherTabView<VM>(viewModel);
        }

        public EditInventoryOtherTabView(VM viewModel) : base(viewModel)
        {
            Title = "Prices";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;
        #endregion
        /// <summary>
        /// Binding paths are plain strings, so renaming a view-model property breaks the binding at
        /// run time rather than at compile time.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();

            // The grid, switch and label all follow the same ShowAllLocationSwitch flag, so the
            // whole all-locations row shows or hides as one.
            allLocationGrid.SetBinding(Grid.IsVisibleProperty, "ShowAllLocationSwitch");
            allLocationSwitch.SetBinding(Switch.IsVisibleProperty, "ShowAllLocationSwitch");
            allLocationLbl.SetBinding(Label.IsVisibleProperty, "ShowAllLocationSwitch");

            txtRetail.SetBinding(SfNumericTextBox.ValueProperty, "EditRetailPrice");
            txtMinPrice.SetBinding(SfNumericTextBox.ValueProperty, "EditMinPrice");
            txtOurPrice.SetBinding(SfNumericTextBox.ValueProperty, "EditOurPrice");
            txtPriceA.SetBinding(SfNumericTextBox.ValueProperty, "EditPriceA");
            txtPriceB.SetBinding(SfNumericTextBox.ValueProperty, "EditPriceB");
            txtPriceC.SetBinding(SfNumericTextBox.ValueProperty, "EditPriceC");

            // All six inputs are enabled or disabled together by AllowPriceChanges and follow
            // later changes to it, unlike the Auto Price button, which reads it only once.
            txtRetail.SetBinding(SfNumericTextBox.IsEnabledProperty, "AllowPriceChanges");
            txtMinPrice.SetBinding(SfNumericTextBox.IsEnabledProperty, "AllowPriceChanges");
            txtOurPrice.SetBinding(SfNumericTextBox.IsEnabledProperty, "AllowPriceChanges");
            txtPriceA.SetBinding(SfNumericTextBox.IsEnabledProperty, "AllowPriceChanges");
            txtPriceB.SetBinding(SfNumericTextBox.IsEnabledProperty, "AllowPriceChanges");
            txtPriceC.SetBinding(SfNumericTextBox.IsEnabledProperty, "AllowPriceChanges");
        }
        public override void CreateControls()
        {
            base.CreateControls();

            controls = ViewList.Create();

            // Format string "c" displays the value as currency in the current culture.
            this.txtRetail = new SfNumericTextBox { FormatString = "c" };
            this.loRetail = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor = Color.White,
                Hint = "Retail Price:",
                InputView = this.txtRetail
            };
            controls.Add(this.loRetail);


            this.txtOurPrice = new SfNumericTextBox { FormatString = "c" };
            this.loOurPrice = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor = Color.White,
                Hint = "Our Price:",
                InputView = this.txtOurPrice
            };
            controls.Add(this.loOurPrice);

            this.txtMinPrice = new SfNumericTextBox { FormatString = "c" };
            this.loMinPrice = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor = Color.White,
                Hint = "Min Price:",
                InputView = this.txtMinPrice
            };
            controls.Add(this.loMinPrice);


            this.txtPriceA = new SfNumericTextBox { FormatString = "c" };
            this.loPriceA = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor = Color.White,
                Hint = "Price A:",
                InputView = this.txtPriceA
            };
            controls.Add(this.loPriceA);

            this.txtPriceB = new SfNumericTextBox { FormatString = "c" };
            this.loPriceB = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor = Color.White,
                Hint = "Price B:",
                InputView = this.txtPriceB
            };
            controls.Add(this.loPriceB);


            this.txtPriceC = new SfNumericTextBox { FormatString = "c" };
            this.loPriceC = new SfTextInputLayout
            {
                FocusedColor = _TextColor,
                UnfocusedColor = _TextColor,
                ErrorColor = Color.Red,
                BackgroundColor = Color.White,
                Hint = "Price C:",
                InputView = this.txtPriceC
            };
            controls.Add(this.loPriceC);


            // The command is read from the view model when the button is built, so replacing
            // OnAutoPriceClick afterwards does not reach this button.
            this.autoPriceBtn = new Button
            {
                Text = "Auto Price",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Command = ViewModel.OnAutoPriceClick,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White
            };
            // Enabled state and grey background come from AllowPriceChanges at creation time only;
            // they are not bound, so a later change to that property leaves the button as it was.
            this.autoPriceBtn.IsEnabled = ViewModel.AllowPriceChanges;
            if (!ViewModel.AllowPriceChanges)
            {
                this.autoPriceBtn.BackgroundColor = Color.LightGray;
            }
            controls.Add(this.autoPriceBtn);

            this.allLocationSwitch = new Switch
            {
                IsToggled = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            // Each toggle, whether by the user or by setting IsToggled in code, raises this
            // handler and reaches the view model.
            allLocationSwitch.Toggled += AllLocationSwitch_Toggled;

            this.allLocationLbl = new Label
            {
                Text = "Update for All Location",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            // Holds the label and switch side by side in one row.
            this.allLocationGrid = new Grid
            {
                ColumnSpacing = 2,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Three rows of 10, 40 and 5 units; the 10 and 5 rows are spacing, and the 40 row
            // carries the label and switch.
            this.allLocationGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = (GridLength)10
            });
            this.allLocationGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = (GridLength)40
            });
            this.allLocationGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = (GridLength)5
            });
            // Star widths split the space 2:1: at 302 units wide with ColumnSpacing 2, 300
            // remains, giving the label column 200 and the switch column 100.
            this.allLocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            this.allLocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            //placing labels/fields on grid
            this.allLocationGrid.Children.Add(this.allLocationLbl, 0, 1);
            // Children.Add takes (view, column, row), so both the label and the switch sit in row
            // 1, the 40-unit row.
            this.allLocationGrid.Children.Add(this.allLocationSwitch, 1, 1);

            // Added last, so the all-locations row appears below the Auto Price button.
            controls.Add(this.allLocationGrid);
        }
        private void AllLocationSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // e.Value is the switch's new toggled state, forwarded unchanged.
            ViewModel.UpdateAllLocationsSwitch(e.Value);
        }
        public override void InitlizeView()
        {
            base.InitlizeView();
            // Lays out the list built in CreateControls, starting from the top; if CreateControls
            // had not run, `controls` would still be null here.
            Content = Layout(controls, LayoutOptions.StartAndExpand);
        }
    }
}
