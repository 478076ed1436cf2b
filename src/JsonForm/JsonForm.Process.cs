/*
 * Turns parsed form elements into Xamarin.Forms views and appends them, in order, to the caller's
 * StackLayout. Every Process method first ignores a null element or a null layout. Most methods
 * then build one control through a Create helper, sometimes with a label above it. Groups,
 * sections and table elements pass their children back through AddJsonControl, so nesting is
 * handled by recursion. Choice-style controls are registered with AddElement, and the dropdown's
 * selection handler uses that registry to find the "cdfcheckbox" control that ProcessSection
 * inserts in edit mode.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.JsonForm.Controls;
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using SignaturePad.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm
{
    public partial class JsonForm
    {
        /// <summary>
        /// Appends the single view returned by CreateDupButton to the end of the layout.
        /// </summary>
        private void ProcessDupButton(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            control = this.CreateDupButton(element);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Appends the view from CreateSigCapture, so the signature control keeps its place in
        /// element order.
        /// </summary>
        private void ProcessSignature(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            control = this.CreateSigCapture(element);
            stackLayout.Children.Add(control);
        }

        private void ProcessACH(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Appends the view returned by CreateButtonLink.
        /// </summary>
        private void ProcessLink(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            control = this.CreateButtonLink(element);
            stackLayout.Children.Add(control);
        }

        private void ProcessSelectCustomer(Element element, dynamic stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Adds a label on its own. Entry-type methods below reuse CreateLabel to put a caption
        /// above their control.
        /// </summary>
        public void ProcessLabel(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            control = this.CreateLabel(element);
            stackLayout.Children.Add(control);
        }

        public void ProcessButton(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            control = this.CreateButton(element);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Appends the view from CreateLicenseMap, which is built from the element alone.
        /// </summary>
        public void ProcessLicenseMap(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            control = this.CreateLicenseMap(element);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// A non-empty label becomes a separate view placed directly above the entry. With a null
        /// or empty label, only the entry is added.
        /// </summary>
        public void ProcessEntry(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            if (!string.IsNullOrEmpty(element.label))
            {
                control = this.CreateLabel(element);
                stackLayout.Children.Add(control);
            }
            control = this.CreateEntry(element);
            stackLayout.Children.Add(control);
        }

        public void ProcessEditor(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            if (!string.IsNullOrEmpty(element.label))
            {
                control = this.CreateLabel(element);
                stackLayout.Children.Add(control);
            }
            control = this.CreateEditor(element);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Follows the same label-then-control order as ProcessEntry, with the view coming from
        /// CreateWebView.
        /// </summary>
        public void ProcessWebView(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            if (!string.IsNullOrEmpty(element.label))
            {
                control = this.CreateLabel(element);
                stackLayout.Children.Add(control);
            }
            control = this.CreateWebView(element);
            stackLayout.Children.Add(control);
        }

        public void ProcessImage(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            if (!string.IsNullOrEmpty(element.label))
            {
                control = this.CreateLabel(element);
                stackLayout.Children.Add(control);
            }
            control = this.CreateImage(element);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Adds the optional caption first, then the view from CreatePasswordEntry.
        /// </summary>
        public void ProcessPasswordEntry(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = null;
            if (!string.IsNullOrEmpty(element.label))
            {
                control = this.CreateLabel(element);
                stackLayout.Children.Add(control);
            }
            control = this.CreatePasswordEntry(element);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Renders the group as a bold heading followed by its children. The children go into the
        /// same layout rather than a nested one, so they sit at the heading's level.
        /// </summary>
        public void ProcessGroup(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            View control = this.CreateLabel(element, FontAttributes.Bold);
            stackLayout.Children.Add(control);
            if (element.elements != null && element.elements.Count > 0)
            {
                foreach (Element subelement in element.elements)
                {
                    this.AddJsonControl(subelement, stackLayout);
                }
            }
        }

        /// <summary>
        /// Works on the section's own element list, both reordering it and inserting into it, and
        /// then renders every element. Running this twice on the same Section object in edit mode
        /// would insert a second checkbox.
        /// </summary>
        public void ProcessSection(Section section, StackLayout stackLayout)
        {
            if (section == null || stackLayout == null) return;

            // Returning here skips the accessories and edit-mode steps, so an empty section adds
            // nothing to the layout.
            if (section.elements == null || section.elements.Count <= 0) return;

            // Upper-casing makes "Accessories" and "accessories" match as well. The rows are
            // expected in the first child element. For example, DeliveryId 42 gives the id
            // "C2B_ACCESSORY_42", and a null requestRec gives "C2B_ACCESSORY_".
            if (section.header.ToUpper() == "ACCESSORIES")
            {
                var deliveryStr = string.Format("C2B_ACCESSORY_{0}", this.requestRec?.DeliveryId);
                var accessoriesSection = section.elements.FirstOrDefault();
                var currentAccessories = accessoriesSection.elements.FirstOrDefault(o => o.id == deliveryStr);
                var orgAccessories = accessoriesSection.elements.FirstOrDefault(o => o.id == deliveryStr);
                // The delivery's row moves to the end of the list; a form without one keeps its list.
                accessoriesSection.elements.Remove(currentAccessories);
                if (orgAccessories != null)
                    accessoriesSection.elements.Add(orgAccessories);
            }

            // In edit mode, a checkbox element is built and placed straight after the
            // "AE_CDFSELECT" dropdown. Picker_SelectionChanged later looks it up by the id
            // "cdfcheckbox".
            if (IOC.Services.AddCustomer.IsEdit)
            {
                var cdfSelect = section.elements.FirstOrDefault(o => o.id == "AE_CDFSELECT");
                if (cdfSelect != null)
                {
                    int index = section.elements.IndexOf(cdfSelect);
                    var element = new Element
                    {
                        addvalue = false,
                        disabled = false,
                        elements = new List<Element>(),
                        id = "cdfcheckbox",
                        index = 0,
                        label = "Update Customer Default Values On Save",
                        map = new List<Map>(),
                        type = "cdfcheckbox",
                        values = new List<string>(),
                        required = false,
                        selected = false
                    };

                    // Inserting at index + 1 keeps the checkbox right under the dropdown. For
                    // example, a dropdown at position 3 puts the checkbox at 4, and every later
                    // element moves down one place.
                    section.elements.Insert(index + 1, element);
                }
            }

            // Rendering happens only after the reorder and the insertion, so the layout shows the
            // modified list.
            foreach (Element element in section.elements)
            {
                this.AddJsonControl(element, stackLayout);
            }
        }

        /// <summary>
        /// Builds a two-column grid: a star column that takes the remaining width, then a fixed
        /// column 100 units wide. Child elements are added to the grid, not to the stack layout.
        /// </summary>
        public void ProcessTableDue(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            CustomGrid stackGroup = this.CreateGrid(element);
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = GridLength.Star });
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = 100 });

            if (element.elements != null && element.elements.Count > 0)
            {
                foreach (Element subelement in element.elements)
                {
                    this.AddJsonControl(subelement, stackGroup);
                }
            }
            // The grid is attached only after all its children have been added.
            stackLayout.Children.Add(stackGroup);
        }

        /// <summary>
        /// Skips the control entirely when values is null or holds an odd count. For example, 3
        /// values add nothing, while 0 or 4 values go ahead.
        /// </summary>
        public void ProcessOption(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null || element.values.Count % 2 == 1) return;

            var control = new CustomOption(element);
            this.AddElement<Picker>(control);
            // Within this file, only the option and picker controls are passed to AddAutoElement
            // as well as AddElement.
            this.AddAutoElement(control);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// Returns when the number of values leaves a remainder of 1 after dividing by three. For
        /// example, 4 values are skipped, while 5 or 6 go ahead.
        /// </summary>
        public void ProcessPicker(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null || element.values.Count % 3 == 1) return;

            var control = new CustomPicker(element);
            this.AddElement<Picker>(control);
            this.AddAutoElement(control);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// The card month, card type, card year and list methods share the same even-count check.
        /// They register the control with AddElement but not with AddAutoElement.
        /// </summary>
        public void ProcessCardMonth(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null || element.values.Count % 2 == 1) return;

            var control = new CustomCardMonth(element);
            this.AddElement<Picker>(control);
            stackLayout.Children.Add(control);
        }

        public void ProcessCardType(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null || element.values.Count % 2 == 1) return;

            var control = new CustomCardType(element);
            this.AddElement<Picker>(control);
            stackLayout.Children.Add(control);
        }

        public void ProcessCardYear(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null || element.values.Count % 2 == 1) return;

            var control = new CustomCardYear(element);
            this.AddElement<Picker>(control);
            stackLayout.Children.Add(control);
        }

        public void ProcessList(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null || element.values.Count % 2 == 1) return;

            var control = new CustomList(element);
            this.AddElement<Picker>(control);
            stackLayout.Children.Add(control);
        }

        /// <summary>
        /// The null check on values runs before the label is created, so a dropdown without values
        /// leaves no caption behind.
        /// </summary>
        public void ProcessDropDown(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;

            if (element.values == null) return;

            View control = null;
            if (!string.IsNullOrEmpty(element.label))
            {
                control = this.CreateLabel(element);
                stackLayout.Children.Add(control);
            }

            var dropDown = new CustomDropDown(element);
            // The handler is attached before registration, so every dropdown built here reports
            // selection changes to Picker_SelectionChanged.
            dropDown.SelectionChanged += Picker_SelectionChanged;
            this.AddElement<Picker>(dropDown);
            stackLayout.Children.Add(dropDown);
        }

        /// <summary>
        /// Acts only when all three hold: the dropdown's ID is "AE_CDFSELECT", the form is in edit
        /// mode, and the shown text differs from the customer's default value. It then enables the
        /// registered "cdfcheckbox" control. Nothing here disables it again.
        /// </summary>
        private void Picker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var dropDown = (CustomDropDown)sender;
            string defaultday = IOC.Services.AddCustomer.DefaultCusDefault;
            if (dropDown.ID == "AE_CDFSELECT" && IOC.Services.AddCustomer.IsEdit && dropDown.Text != defaultday)
            {
                var update = Elements.FirstOrDefault(o => o.Key == "cdfcheckbox");
                // Returns when no control has been registered under "cdfcheckbox", for example
                // when the section had no "AE_CDFSELECT" element.
                if (update.Value == null) return;
                if (update.Value is CustomSwitch customSwitch)
                {
                    customSwitch.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Builds three columns: fixed 60-unit columns on both sides and a star column in the
        /// middle that takes the remaining width.
        /// </summary>
        public void ProcessTablePrice(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            CustomGrid stackGroup = this.CreateGrid(element);
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = 60 });
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = GridLength.Star });
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = 60 });

            if (element.elements != null && element.elements.Count > 0)
            {
                foreach (Element subelement in element.elements)
                {
                    this.AddJsonControl(subelement, stackGroup);
                }
            }
            stackLayout.Children.Add(stackGroup);
        }

        /// <summary>
        /// Uses two star columns, so each column gets half of the grid's width.
        /// </summary>
        public void ProcessTableProduct(Element element, StackLayout stackLayout)
        {
            if (element == null || stackLayout == null) return;
            CustomGrid stackGroup = this.CreateGrid(element);
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = GridLength.Star });
            stackGroup.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = GridLength.Star });

            if (element.elements != null && element.elements.Count > 0)
            {
                foreach (Element subelement in element.elements)
                {
                    this.AddJsonControl(subelement, stackGroup);
                }
            }
            stackLayout.Children.Add(stackGroup);
        }
    }
}
