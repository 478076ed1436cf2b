/*
 * Builds the form's row controls (due-amount labels, priced switch rows, delivery radio rows) and
 * its buttons, and keeps three running money totals in step with what the user selects: subtotal,
 * tax and grand total. Each row builder places a control and its label as one pair on a grid row.
 * If the control starts on, the builder adds that row's price to the totals, then hooks a handler.
 * The handlers Check_Toggled and Check_CheckedChanged later add or subtract the same amounts and
 * call UpdateTotalAmount, which rewrites the total labels held in AutoElements. Button builders
 * wrap the element in a CustomButton and may attach a click handler that runs a duplicate-customer
 * check or opens a link.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using AddCustomer = ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddCustomer;
using ZendaDex.Core.Extensions;
using Newtonsoft.Json;
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaDex.Core.JsonForm.Controls;
using ZendaDex.Core.JsonForm.Models;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using Xamarin.Essentials;
using static System.Net.Mime.MediaTypeNames;
using Element = ZendaDex.Core.JsonForm.Models.Element;

namespace ZendaDex.Core.JsonForm
{
    public partial class JsonForm
    {
        // Process Row and Columns
        #region Process Row Columns

        public void ProcessRowDue(Element element, Grid stackLayout)
        {
            if (element == null || stackLayout == null)
                return;

            // Both labels are built from the same element. The second one has its text replaced by
            // an amount below, and the first keeps what CreateLabel gives it.
            CustomLabel label1 = CreateLabel(element);
            CustomLabel label2 = CreateLabel(element);
            // Only the two due ids are matched, case-insensitively. Any other id shows the grand
            // total. Amounts use the current culture's currency format with two decimals.
            switch (element.id.ToUpper())
            {
                case "SUBTOTALDUE":
                    {
                        label2.Text = subTotalAmt.ToString("C2");
                        break;
                    }
                case "TAXTOTALDUE":
                    {
                        label2.Text = taxTotalAmt.ToString("C2");
                        break;
                    }
                default:
                    {
                        label2.Text = totalAmt.ToString("C2");
                        break;
                    }
            }
            label2.HorizontalTextAlignment = TextAlignment.End;
            // Every row holds exactly two children, so half the child count is the next empty row
            // index. For example, a grid with 4 children (rows 0 and 1) gets this pair at row 2.
            // This only holds while every caller adds two children per row.
            int location = stackLayout.Children.Count / 2;
            stackLayout.Children.Add(label1, 0, location);
            stackLayout.Children.Add(label2, 1, location);
            // UpdateTotalAmount later rewrites labels found in AutoElements whose element has
            // totalamount set, so this label can be refreshed after toggles.
            AddAutoElement(label2);
        }

        /// <summary>
        /// Lays the switch into a fixed 60-unit column and the label into a star column that takes
        /// the remaining width. The grid is then appended to the stack as one row.
        /// </summary>
        public void ProcessCheckBox(Element element, StackLayout stackLayout, List<Element> elements = null)
        {
            if (element == null || stackLayout == null)
                return;

            CustomGrid grid = CreateGrid(element);
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = 60 });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            CustomSwitch @switch = CreateSwitch(element, elements);
            CustomLabel label = CreateLabel(element);

            grid.Children.Add(@switch, 0, 0);
            grid.Children.Add(label, 1, 0);
            stackLayout.Children.Add(grid);
        }

        /// <summary>
        /// Builds the same two-column switch row as ProcessCheckBox.
        /// </summary>
        public void ProcessCDFCheckbox(Element element, StackLayout stackLayout, List<Element> elements = null)
        {
            if (element == null || stackLayout == null)
                return;

            CustomGrid grid = CreateGrid(element);
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = 60 });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            CustomSwitch @switch = CreateSwitch(element, elements);
            CustomLabel label = CreateLabel(element);

            grid.Children.Add(@switch, 0, 0);
            grid.Children.Add(label, 1, 0);
            stackLayout.Children.Add(grid);
        }


        public void ProcessRowCheckBox(Element element, Grid stackLayout)
        {
            if (element == null || stackLayout == null)
                return;

            // Labels listed in deliveryList are built as radio rows instead of switches. The rest
            // of this method is skipped for them.
            if (deliveryList.Contains(element.label))
            {
                ProcessRowDeliveryCheckBox(element, stackLayout);
                return;
            }

            CustomSwitch @switch = CreateSwitch(element);

            C2BAccessoryGeneric accessory = null;
            // The accessory id is the numeric suffix. For example, "C2B_ACCESSORY_42" looks up id
            // 42 in AccessoryList. A non-numeric suffix or an unmatched id leaves accessory null,
            // and the row falls through to the later branches.
            if (element.id.StartsWith("C2B_ACCESSORY_"))
            {
                long accessoryId;
                if (long.TryParse(element.id.Substring("C2B_ACCESSORY_".Length), out accessoryId))
                {
                    accessory = instrumentRec.AccessoryList.FirstOrDefault(o => o.Id == accessoryId);
                }
            }

            decimal price;
            // A maintenance row's price is DownMaint plus its tax, with a null tax counted as 0;
            // for example, 20 + 1.60 gives 21.60. Any other row parses element.value, and a failed
            // parse leaves price at 0.
            if (maintList.Contains(element.label))
                price = instrumentRec.Grade.DownMaint + (instrumentRec.Grade.DownMaintTax ?? 0);
            else
                decimal.TryParse(element.value, out price);
            // The total is only raised when the switch starts on. The maintenance and plain
            // branches below do the same for the subtotal and tax; the others use their own rules.
            if (@switch.IsToggled)
            {
                totalAmt += price;
            }

            string str;
            if (maintList.Contains(element.label) && instrumentRec.Grade.DownMaintTax != default(decimal))
            {
                // Maintenance rows with a non-zero tax show the base and the tax separately. With
                // the switch on, the 21.60 example adds 20 to the subtotal, 1.60 to the tax and
                // 21.60 to the total.
                str = element.label + $" {instrumentRec.Grade.DownMaint:C2} (+ {instrumentRec.Grade.DownMaintTax:C2} in Tax)";
                if (@switch.IsToggled)
                {
                    subTotalAmt += instrumentRec.Grade.DownMaint;
                    taxTotalAmt += (instrumentRec.Grade.DownMaintTax ?? 0);
                }
            }
            else if (accessory != null && accessory.TaxAmount != null && accessory.TaxAmount != default(decimal))
            {
                // In this branch the accessory's own IsSelected flag decides what reaches the
                // subtotal and tax. The switch state does not. Adding decimal.Zero leaves both
                // unchanged.
                if (!accessory.IsSelected)
                {
                    subTotalAmt += decimal.Zero;
                    taxTotalAmt += decimal.Zero;
                }
                else
                {
                    subTotalAmt += accessory.Price;
                    taxTotalAmt += (accessory.TaxAmount ?? 0);
                }
                str = element.label + $" {accessory.Price:C2} (+ {accessory.TaxAmount:C2} in Tax)";
            }
            else if (element.id == "InstrumentDownPayment" && instrumentRec.Grade.DownPayTax != default(decimal))
            {
                // The down payment's base and tax go into the subtotal and tax whatever the switch
                // state is. Only the grand total above follows the switch.
                str = element.label + $" {instrumentRec.Grade.DownPay:C2} (+ {instrumentRec.Grade.DownPayTax:C2} in Tax)";
                subTotalAmt += instrumentRec.Grade.DownPay;
                taxTotalAmt += (instrumentRec.Grade.DownPayTax ?? 0);
            }
            else
            {
                // Plain rows append the parsed price to the label. Only these rows add to the
                // subtotal, and only when the switch starts on.
                str = element.label + $"{price:C2}";
                if (@switch.IsToggled)
                    subTotalAmt += price;
            }
            if (maintList.Contains(element.label))
            {
                // The old maintList entry is swapped for the new label text. After the label
                // changes below, Check_Toggled looks the row up by its current label, and that
                // check still has to find it.
                maintList.Remove(element.label);
                maintList.Add(str);
            }

            element.label = str;
            CustomLabel label = CreateLabel(element);
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            int location = stackLayout.Children.Count / 2;
            stackLayout.Children.Add(@switch, 0, location);
            stackLayout.Children.Add(label, 1, location);
            // The handler is attached after the starting state has been counted, so later toggles
            // adjust the totals from that baseline.
            @switch.Toggled += Check_Toggled;
            AddAutoElement(@switch);
        }

        /// <summary>
        /// Handles every switch built by ProcessRowCheckBox, but returns early for any element
        /// whose type is not "rowcheckbox". The price and accessory are found the same way as in
        /// the build step.
        /// </summary>
        private void Check_Toggled(object sender, ToggledEventArgs e)
        {
            if (!(sender is CustomSwitch control))
                return;

            if (control.Element == null)
                return;

            if (control.Element.type != "rowcheckbox")
                return;

            decimal price;
            if (maintList.Contains(control.Element.label))
                price = instrumentRec.Grade.DownMaint + (instrumentRec.Grade.DownMaintTax ?? 0);
            else
                decimal.TryParse(control.Element.value, out price);

            C2BAccessoryGeneric accessory = null;
            if (control.Element.id.StartsWith("C2B_ACCESSORY_"))
            {
                long accessoryId;
                if (long.TryParse(control.Element.id.Substring("C2B_ACCESSORY_".Length), out accessoryId))
                {
                    accessory = instrumentRec.AccessoryList.FirstOrDefault(o => o.Id == accessoryId);
                }
            }
            // Every change must be the exact reverse of the matching add, so the three totals stay
            // in step. The subtotal and tax change by the same amounts the build step used for
            // the row.
            if (control.IsToggled)
            {
                totalAmt += price;
                // The accessory branch is tested before the maintenance branch here, while the
                // build step tested maintenance first. If a label is in maintList and also has a
                // taxed accessory, the two paths move different amounts.
                if (accessory != null && accessory.TaxAmount != null && accessory.TaxAmount != default(decimal))
                {
                    subTotalAmt += accessory.Price;
                    taxTotalAmt += (accessory.TaxAmount ?? 0);
                }
                else if (maintList.Contains(control.Element.label))
                {
                    subTotalAmt += instrumentRec.Grade.DownMaint;
                    taxTotalAmt += (instrumentRec.Grade.DownMaintTax ?? 0);
                }
                else if (!(control.Element.id == "InstrumentDownPayment" && instrumentRec.Grade.DownPayTax != default(decimal)))
                {
                    // Down payment rows with a tax are skipped for the subtotal and tax. The build
                    // step added them once regardless of the switch, so toggling only moves the
                    // grand total.
                    subTotalAmt += price;
                }

            }
            else
            {
                totalAmt -= price;
                if (accessory != null && accessory.TaxAmount != null && accessory.TaxAmount != default(decimal))
                {
                    subTotalAmt -= accessory.Price;
                    taxTotalAmt -= (accessory.TaxAmount ?? 0);
                }
                else if (maintList.Contains(control.Element.label))
                {
                    subTotalAmt -= instrumentRec.Grade.DownMaint;
                    taxTotalAmt -= (instrumentRec.Grade.DownMaintTax ?? 0);
                }
                else if (!(control.Element.id == "InstrumentDownPayment" && instrumentRec.Grade.DownPayTax != default(decimal)))
                {
                    subTotalAmt -= price;
                }
            }

            // Pushes the changed totals into every registered total label.
            UpdateTotalAmount();
        }

        /// <summary>
        /// Same pattern as ProcessRowCheckBox but with a radio control, and the accessory is looked
        /// up in DeliveryList instead of AccessoryList.
        /// </summary>
        private void ProcessRowDeliveryCheckBox(Element element, Grid stackLayout)
        {
            if (element == null || stackLayout == null)
                return;

            CustomRadio radio = CreateRadio(element);

            C2BAccessoryGeneric accessory = null;
            if (element.id.StartsWith("C2B_ACCESSORY_"))
            {
                long accessoryId;
                if (long.TryParse(element.id.Substring("C2B_ACCESSORY_".Length), out accessoryId))
                {
                    accessory = instrumentRec.DeliveryList.FirstOrDefault(o => o.Id == accessoryId);
                }
            }
            decimal price;
            decimal.TryParse(element.value, out price);

            if (radio.IsChecked)
            {
                totalAmt += price;
                // When an accessory matches, its price and tax always go to the subtotal and tax,
                // with a null tax added as 0. The grand total uses the parsed element value
                // instead.
                if (accessory != null)
                {
                    subTotalAmt += accessory.Price;
                    taxTotalAmt += (accessory.TaxAmount ?? 0);
                }
            }

            if (accessory != null && accessory.TaxAmount != null && accessory.TaxAmount != default(decimal))
            {
                // This appends to the existing label rather than replacing it. Only a non-null,
                // non-zero tax gets the "in Tax" wording; otherwise the parsed price is shown.
                element.label += $" {accessory.Price:C2} (+ {accessory.TaxAmount:C2} in Tax)";
            }
            else
            {
                element.label += $" {price:C2}";
            }
            CustomLabel label = CreateLabel(element);
            int location = stackLayout.Children.Count / 2;
            stackLayout.Children.Add(radio, 0, location);
            stackLayout.Children.Add(label, 1, location);
            radio.CheckedChanged += Check_CheckedChanged;
            AddAutoElement(radio);
        }

        /// <summary>
        /// Mirrors the radio build step. A check adds the same amounts the build step would add for
        /// a checked row, and an uncheck subtracts them. This keeps the three totals in step as the
        /// selection moves.
        /// </summary>
        private void Check_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!(sender is CustomRadio control))
                return;

            if (control.Element == null)
                return;

            if (control.Element.type != "rowcheckbox")
                return;

            decimal price;
            decimal.TryParse(control.Element.value, out price);

            C2BAccessoryGeneric accessory = null;
            if (control.Element.id.StartsWith("C2B_ACCESSORY_"))
            {
                long accessoryId;
                if (long.TryParse(control.Element.id.Substring("C2B_ACCESSORY_".Length), out accessoryId))
                {
                    accessory = instrumentRec.DeliveryList.FirstOrDefault(o => o.Id == accessoryId);
                }
            }
            if (control.IsChecked)
            {
                totalAmt += price;
                if (accessory != null)
                {
                    subTotalAmt += accessory.Price;
                    taxTotalAmt += (accessory.TaxAmount ?? 0);
                }
            }
            else
            {
                totalAmt -= price;
                if (accessory != null)
                {
                    subTotalAmt -= accessory.Price;
                    taxTotalAmt -= (accessory.TaxAmount ?? 0);
                }
            }
            UpdateTotalAmount();
        }

        public void UpdateTotalAmount()
        {
            foreach (KeyValuePair<string, object> element in AutoElements)
            {
                // Each AutoElements value is read through dynamic, so each entry must expose an
                // Element property, or the call fails at run time. Entries whose element has
                // totalamount set are cast to CustomLabel.
                dynamic value = element.Value;
                Element item = value.Element;
                if (item.totalamount)
                {
                    // Ids are matched case-insensitively, as in ProcessRowDue. These texts use
                    // ToMoneyString rather than the "C2" format that ProcessRowDue used for the
                    // first display.
                    if (item.id.ToUpper() == "SUBTOTALDUE")
                    {
                        ((CustomLabel)value).Text = subTotalAmt.ToMoneyString();
                    }
                    else if (item.id.ToUpper() == "TAXTOTALDUE")
                    {
                        ((CustomLabel)value).Text = taxTotalAmt.ToMoneyString();
                    }
                    else
                    {
                        ((CustomLabel)value).Text = totalAmt.ToMoneyString();
                    }
                }
            }
        }

        public void ProcessRowOption(Element element, Grid stackLayout)
        {
            // Adds nothing to the grid in every case.
            if (element == null)
                return;

            return;
        }

        public void ProcessRowProduct(Element element, Grid stackLayout)
        {
            // Adds nothing to the grid in every case.
            if (element == null)
                return;

            return;
        }

        #endregion


        // Create Controls
        #region Create Elements

        public CustomButton CreateButton(Element element)
        {
            if (element == null)
                return null;

            // The element is wrapped in a CustomButton and passed through AddElement<Button>,
            // whose result is returned. A null element returns null instead.
            var element_button = new CustomButton(element);
            return AddElement<Button>(element_button);
        }

        public CustomButton CreateDupButton(Element element)
        {
            if (element == null)
                return null;

            var element_button = new CustomButton(element);
            // Clicking runs a check-only duplicate customer lookup with the form's current
            // non-empty values.
            element_button.Clicked += DupButtonClicked;
            return AddElement<Button>(element_button);
        }

        /// <summary>
        /// An async void event handler. The AddCustomer call gets DuplicateCheckMode "CHECKONLY"
        /// and reports back through the callback rather than a return value.
        /// </summary>
        private async void DupButtonClicked(object sender, EventArgs e)
        {
            var values = GetNonEmptyFormValues();
            var customer = new AddCustomer(null);
            customer = new AddCustomer(null)
            {
                FormInputList = values,
                DuplicateCheckMode = "CHECKONLY"
            };
            await IOC.Services.MobileRestClient.AddCustomer(customer, (queue, response) =>
           {
               // Alerts and navigation are posted to the main thread, because the callback's
               // thread is not guaranteed to be the UI thread.
               Device.BeginInvokeOnMainThread(async () =>
               {
                   // A null response, an error message, and an empty duplicate list each end in an
                   // alert. Only a non-empty PossibleDuplicates list leads to navigation.
                   if (response == null)
                   {
                       await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                       return;
                   }
                   if (!response.Status.ErrorMessage.IsEmpty())
                   {
                       await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                       return;
                   }
                   if (response.PossibleDuplicates != null && response.PossibleDuplicates.Any())
                   {
                       // The duplicate list is stored on the shared AddCustomer service first, and
                       // then the duplicates view model is pushed.
                       IOC.Services.AddCustomer.DupList = response.PossibleDuplicates;
                       IOC.Services.Navigation.Push<ViewModels.AddCustomerDuplicatesViewModel>();
                   }
                   else
                   {
                       await ContentPage.DisplayAlert("Alert!", "No duplicates found.", "OK");
                   }
                   return;
               });
           });
        }

        private CustomSignatureCapture CreateSigCapture(Element element)
        {
            if (element == null)
                return null;

            var element_signature = new CustomSignatureCapture(element);
            // Passed through AddElement<SignaturePadView> like the other controls, so a null
            // element yields null.
            return AddElement<SignaturePadView>(element_signature);
        }

        public CustomButton CreateButtonLink(Element element)
        {
            if (element == null)
                return null;

            var element_button = new CustomButton(element);
            // Clicking opens the element's value as a web address.
            element_button.Clicked += CustomButton_Clicked;
            return AddElement<Button>(element_button);
        }

        public CustomButton CreateSigButton(Element element)
        {
            if (element == null)
                return null;

            var element_button = new CustomButton(element);
            element_button.Clicked += SignatureCaptureClicked;
            return AddElement<Button>(element_button);
        }

        /// <summary>
        /// Has an empty body, so signature buttons do nothing when clicked.
        /// </summary>
        private void SignatureCaptureClicked(object sender, EventArgs e)
        {
        }

        private async void CustomButton_Clicked(object sender, EventArgs e)
        {
            CustomButton element = (CustomButton)sender;
            // The cast assumes the sender is a CustomButton. An empty value returns without
            // opening anything.
            if (element.Element.value.IsEmpty())
                return;
            string url = element.Element.value.Contains("https") ? element.Element.value : "https://" + element.Element.value;
            // iOS opens the address through Launcher, while other platforms open it with Browser;
            // both come from Xamarin.Essentials.
            if (Device.RuntimePlatform == "iOS")
            {
                await Launcher.OpenAsync(url);
            }
            else
            {
                await Browser.OpenAsync(url);
            }
        }

        public CustomEntryWButton CreateLicenseMap(Element element)
        {
            if (element == null)
                return null;

            // This control gets the whole Elements collection and the page, not just its own
            // element.
            var customEntryWButton = new CustomEntryWButton(element, Elements, ContentPage);
            return AddElement<Grid>(customEntryWButton);
        }
        
        public CustomGrid CreateGrid(Element element)
        {
            if (element == null)
                return null;
            // Unlike the other builders, the grid is not passed through AddElement. Callers such
            // as ProcessCheckBox add it to their layout themselves.
            CustomGrid grid = new CustomGrid(element);
            return grid;
        }
        #endregion
    }
}
