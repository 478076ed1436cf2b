/*
 * Builds form controls from JSON-described elements by turning each element's type string into an
 * enum value and handing the element and its target layout to a matching Process method. Only the
 * checkbox and cdfcheckbox kinds also receive the caller's element list; every other kind gets
 * just the element and layout.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.JsonForm.Models;
using Xamarin.Forms.PlatformConfiguration;
using ZXing.Net.Mobile.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Element = ZendaDex.Core.JsonForm.Models.Element;

namespace ZendaDex.Core.JsonForm
{
    public partial class JsonForm
    {
        /// <summary>
        /// Adds the control for one element to the given layout. Because stackLayout is dynamic,
        /// each Process call below is bound at runtime against the layout's actual type, so a
        /// layout type that fits no overload fails when that case runs, not at compile time. The
        /// elements list is optional and defaults to null.
        /// </summary>
        public void AddJsonControl(Element element,  dynamic stackLayout, List<Element> elements = null)
        {
            View view = null;
            // Returning early on a null element or layout means element.type is never read for a
            // null element, and nothing is added.
            if (element == null || stackLayout == null) return;

            // The type string is mapped once and the switch picks exactly one handler; a value
            // that matches no case passes through the switch without calling any handler.
            switch (element.type.GetElementEnum())
            {
                case ElementEnum.button:
                    ProcessButton(element, stackLayout);
                    break;
                case ElementEnum.cardmonth:
                    ProcessCardMonth(element, stackLayout);
                    break;
                case ElementEnum.cardtype:
                    ProcessCardType(element, stackLayout);
                    break;
                case ElementEnum.cardyear:
                    ProcessCardYear(element, stackLayout);
                    break;
                // Checkbox handling also takes the surrounding element list, which may be null
                // when the caller omitted it.
                case ElementEnum.checkbox:
                    ProcessCheckBox(element, stackLayout, elements);
                    break;
                case ElementEnum.dropdown:
                    ProcessDropDown(element, stackLayout);
                    break;
                case ElementEnum.entry:
                    ProcessEntry(element, stackLayout);
                    break;
                case ElementEnum.editor:
                    ProcessEditor(element, stackLayout);
                    break;
                case ElementEnum.group:
                    ProcessGroup(element, stackLayout);
                    break;
                case ElementEnum.label:
                    ProcessLabel(element, stackLayout);
                    break;
                case ElementEnum.list:
                    ProcessList(element, stackLayout);
                    break;
                case ElementEnum.option:
                    ProcessOption(element, stackLayout);
                    break;
                case ElementEnum.picker:
                    ProcessPicker(element, stackLayout);
                    break;
                case ElementEnum.password:
                    ProcessPasswordEntry(element, stackLayout);
                    break;
                case ElementEnum.rowdue:
                    ProcessRowDue(element, stackLayout);
                    break;
                case ElementEnum.rowcheckbox:
                    ProcessRowCheckBox(element, stackLayout);
                    break;
                case ElementEnum.rowoption:
                    ProcessRowOption(element, stackLayout);
                    break;
                case ElementEnum.rowproduct:
                    ProcessRowProduct(element, stackLayout);
                    break;
                case ElementEnum.tabledue:
                    ProcessTableDue(element, stackLayout);
                    break;
                case ElementEnum.tableprice:
                    ProcessTablePrice(element, stackLayout);
                    break;
                case ElementEnum.tableproduct:
                    ProcessTableProduct(element, stackLayout);
                    break;
                case ElementEnum.webview:
                    ProcessWebView(element, stackLayout);
                    break;
                case ElementEnum.image:
                    ProcessImage(element, stackLayout);
                    break;
                case ElementEnum.licensemap:
                    ProcessLicenseMap(element, stackLayout);
                    break;
                case ElementEnum.hyperlink:
                    ProcessLink(element, stackLayout);
                    break;
                case ElementEnum.sigcapture:
                    ProcessSignature(element, stackLayout);
                    break;
                case ElementEnum.dupcustomer:
                    ProcessDupButton(element, stackLayout);
                    break;
                // Like the plain checkbox case, the cdfcheckbox case forwards the optional element
                // list along with the element and layout.
                case ElementEnum.cdfcheckbox:
                    ProcessCDFCheckbox(element, stackLayout, elements);
                    break;
            }

            // The append after the switch runs only for a non-null view, and Children.Add is
            // resolved at runtime through the dynamic layout.
            if (view != null)
            {
                stackLayout.Children.Add(view);
            }
        }

    }

}
