/*
 * Popup content for adding notes to an unfinished contract: a bordered Notes editor and a Submit
 * button, both bound to an UnfinishedContractPopopViewModel that is given the record and this
 * popup. EnableSubmit, SetError and ClosePopup act on the button, on the view model's Error and on
 * the popup last shown by ShowPopup.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Button = Xamarin.Forms.Button;

namespace ZendaDex.Core.Controls
{
    public class UnfinishedContractPopup : BaseViewCell
    {
        private UnfinishedContractPopopViewModel VM;
        private CustomControlLayout customControlLayout;

        public UnfinishedContractPopup(UnfinishedContract record)
        {
            VM = new UnfinishedContractPopopViewModel(record, this);

            // A width of 0 falls back to AddRow's 90, and a height of 100 sets the editor's
            // height; the button's IsEnabled binds to SubmitEnabled.
            customControlLayout = CustomControlLayout.CreatePopup()
                                     .AddEditorBorderRow("Notes:", "Notes", 0, 100)
                                     .AddButtonRow("Submit", "OnSubmitCommand", "SubmitEnabled");

            EnableSubmit(true);

            View = customControlLayout.GetPopupLayout(VM, 300);
        }

        public void EnableSubmit(bool state)
        {
            // Finds the button under "Submit", the name AddButtonRow registered; if no such button
            // is found the call does nothing.
            var btnSubmit = customControlLayout.SearchControl("Submit") as NamedButton;

            if (btnSubmit == null)
                return;

            btnSubmit.IsEnabled = state;
        }

        public static UnfinishedContractPopup Create(UnfinishedContract inventory)
        {
            return new UnfinishedContractPopup(inventory);
        }

        /// <summary>
        /// Being static, this holds the popup from the latest ShowPopup call, and every instance's
        /// ClosePopup acts on that one. Before any ShowPopup it is null, and closing does nothing.
        /// </summary>
        private static CustomPopupLayout customPopupLayout;

        public void ClosePopup()
        {
            if (customPopupLayout == null)
                return;

            customPopupLayout.ClosePopup();
        }

        public void SetError(string error)
        {
            VM.Error = error;
        }

        public static CustomPopupLayout ShowPopup(UnfinishedContract inventory)
        {
            customPopupLayout = CustomPopupLayout.Create("Notes", Create(inventory))
                             .FullScreen(false,30)
                             .ShowOnBackground();

            return customPopupLayout;
        }
    }
}
