/*
 * A footer cell holding one Print button for a history record. Pressing it builds a
 * HistoryPDFPopup for that record and shows it with ShowOnBackground.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class SearchHistoryInventoryFooter : BaseViewCell
    {
        private HistroyRecordModel mInventory;

        private Button printButton;

        public SearchHistoryInventoryFooter(HistroyRecordModel inventory)
        {
            mInventory = inventory;
            printButton = new CustomButton("Print");
            printButton.SetBinding(Button.CommandProperty, new Binding("OnPrintClick"));
            // The binding context is this cell and not the row's data, so the path OnPrintClick
            // resolves to the property below.
            printButton.BindingContext = this;
            View = printButton;
        }

        public static SearchHistoryInventoryFooter Create(HistroyRecordModel inventory)
        {
            return new SearchHistoryInventoryFooter(inventory);
        }

        /// <summary>
        /// Each read returns a new Command that runs PrintCommand.
        /// </summary>
        public ICommand OnPrintClick
        {
            get
            {
                return new Command(PrintCommand);
            }
        }

        public void PrintCommand()
        {
            HistoryPDFPopup.ShowPopup(mInventory).ShowOnBackground();
        }
    }
}
