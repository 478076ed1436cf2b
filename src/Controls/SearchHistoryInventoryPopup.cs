/*
 * Builds the detail popup for a history record: a cell of labeled rows bound to the record's
 * properties, shown in a CustomPopupLayout with a footer. ShowPopup creates the footer and the
 * popup, then opens it.
 */
using ZendaDex.Core.Models;
using Xamarin.Forms;


namespace ZendaDex.Core.Controls
{
    public class SearchHistoryInventoryPopup : BaseViewCell
    {
        /// <summary>
        /// Each row pairs a label with a property name taken by nameof, so renaming a model
        /// property keeps the binding path in step. Every row is given the same value, 90.
        /// </summary>
        public SearchHistoryInventoryPopup(HistroyRecordModel inventory)
        {
            View = CustomControlLayout.CreatePopup()
                .AddInfoRow("Date:", nameof(inventory.DateVal), 90)
                .AddInfoRow("Acct:", nameof(inventory.Acct), 90)
                .AddInfoRow("Type:", nameof(inventory.Type), 90)
                .AddInfoRow("Amount:", nameof(inventory.Amt), 90)
                .AddInfoRow("SubAcct:", nameof(inventory.Sub), 90)
                .AddInfoRow("CustName:", nameof(inventory.CusName), 90)
                .AddInfoRow("Qty:", nameof(inventory.Qty), 90)
                .AddInfoRow("Ref#:", nameof(inventory.Ref), 90)
                .AddInfoRow("Serial#:", nameof(inventory.Serial), 90)
                .AddInfoRow("Employee:", nameof(inventory.Employee), 90)
                .AddInfoRow("Description:", nameof(inventory.SoldDesc), 90)
                .AddInfoRow("Location:", nameof(inventory.Location), 90)
                .GetPopupLayout(inventory, 0);
        }

        /// <summary>
        /// Factory that returns the cell without placing it in a popup.
        /// </summary>
        public static SearchHistoryInventoryPopup Create(HistroyRecordModel inventory)
        {
            return new SearchHistoryInventoryPopup(inventory);
        }


        /// <summary>
        /// Creates a non-full-screen popup titled "Detail" with the record's footer, then queues
        /// opening on the main thread. The returned popup may not be visible yet.
        /// </summary>
        public static CustomPopupLayout ShowPopup(HistroyRecordModel inventory)
        {
            // The footer holds the Print button for the record.
            SearchHistoryInventoryFooter footer = SearchHistoryInventoryFooter.Create(inventory);

            return CustomPopupLayout.Create("Detail", new SearchHistoryInventoryPopup(inventory), false)
                .LoadFooter(footer)
                .ShowOnBackground();
        }

    }
}
