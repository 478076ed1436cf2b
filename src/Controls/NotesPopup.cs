/*
 * Builds a notes popup with a notes editor row and a Submit button, laid out by
 * CustomControlLayout and bound to a NotesPopupViewModel that holds this cell. ShowPopup creates a
 * fresh instance and wraps it in a non-full-screen CustomPopupLayout kept in a static field.
 * ClosePopup on any instance later closes that layout; calling it before any ShowPopup does
 * nothing.
 */
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Controls
{
    public class NotesPopup : BaseViewCell
    {
        NotesPopupViewModel VM;
        private CustomControlLayout customControlLayout;
        /// <summary>
        /// Static, so every instance shares it and only the most recently shown popup can be
        /// closed.
        /// </summary>
        private static CustomPopupLayout customPopupLayout;

        public NotesPopup()
        {
            VM = new NotesPopupViewModel(this);


            customControlLayout = CustomControlLayout.CreatePopup()
                .AddEditorBorderRow("Notes:", "Notes", 0, 100)
                .AddButtonRow("Submit", "OnSubmitCommand", "SubmitEnabled",  width:90); // Note: 90 Height for small width tablet  

            // Must run after the layout is built, since EnableSubmit finds the button through
            // customControlLayout.
            EnableSubmit(true);

            View = customControlLayout.GetPopupLayout(VM, 300);
        }
        public void EnableSubmit(bool state)
        {

            // The button is found by name; if no control is named Submit or it is not a
            // NamedButton, the call quietly does nothing.
            NamedButton type = customControlLayout.SearchControl("Submit") as NamedButton;
            if (type == null) { return; }
            type.IsEnabled = state;
        }
        public static NotesPopup Create()
        {
            return new NotesPopup();

        }

        /// <summary>
        /// Closes the popup window
        /// </summary>
        public void ClosePopup()
        {
            if (customPopupLayout == null) { return; }
            customPopupLayout.ClosePopup();
        }
        /// <summary>
        /// Show sever error messages
        /// </summary>
        /// <param name="error"></param>
        public void SetError(string error)
        {
            // The message goes to the view model, which the popup layout was built with.
            VM.Error = error;
        }
        /// <summary>
        /// Shows the popup window
        /// </summary>
        /// <returns></returns>
        public static CustomPopupLayout ShowPopup()
        {
            customPopupLayout = CustomPopupLayout.Create("Notes", Create(), false)
                .FullScreen(fullScreen: false, padding: 30)
                .ShowOnBackground();


            return customPopupLayout;

        }
    }
}
