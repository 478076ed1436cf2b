/*
 * Shows one note in a large editor and expands two tokens as the user types: F4$ becomes a
 * timestamp and user name, and F6$ opens the comment catalog. State is shared with other pages
 * through Services.ContactManagement. EditorFieldName names the editor that holds an F6$ token,
 * SelectedComment carries the chosen comment back, and Notes returns the finished text.
 * OnAppearing resolves a pending token and OnDisappearing publishes the text.
 * EditContactManagementView copies that text into its editor when PrevPage carries this page's
 * marker.
 */
namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
    using ZendaDex.Core.Classes;
    using ZendaDex.Core.Services;
    using ZendaDex.Core.ViewModels;
    using Syncfusion.XForms.ComboBox;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactManagementNotesView : ContactManagementNotesViewBase
    {
        /// <summary>
        /// Each appearance overwrites this with the service's EditorFieldName, which may be this
        /// page's notesZoom or an editor on the edit page.
        /// </summary>
        public Editor fieldName;

        public ContactManagementNotesView(IAppServices service) : base(service)
        {
            this.InitializeComponent();
            this.fieldName = new Editor();
        }

        public ContactManagementNotesView(IAppServices service, object data) : base(service, data)
        {
            this.InitializeComponent();
            this.fieldName = new Editor();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // EditContactManagementView.OnAppearing compares against this marker before it copies
            // Notes back.
            this.Services.ContactManagement.PrevPage = "Contact Management Notes";
            this.fieldName = this.Services.ContactManagement.EditorFieldName;

            if (this.Services.ContactManagement.EditorFieldName != null)
            {
                if (this.Services.ContactManagement.SelectedComment != null)
                {
                    this.fieldName.Focus();
                    // For example, "Call F6$" with a comment whose Notes are "Left message"
                    // becomes "Call Left message ".
                    var replaced = this.fieldName.Text.Replace("F6$", this.Services.ContactManagement.SelectedComment.Notes + " ");
                    this.fieldName.Text = replaced.ToString();
                    // Both are cleared so a later appearance does not resolve the same token
                    // again.
                    this.Services.ContactManagement.EditorFieldName = null;
                    this.Services.ContactManagement.SelectedComment = null;
                }
                else
                {
                    // When the text is empty this returns before ViewModel.Notes is copied into
                    // notesZoom.
                    if(Utils.IsEmpty(this.fieldName.Text))
                    {
                        return;
                    }

                    var replaced = this.fieldName.Text.Replace("F6$", "");
                    this.fieldName.Text = replaced.ToString();
                    this.fieldName.Focus();

                    if(this.ViewModel.Notes != null)
                    {
                        this.notesZoom.Text = this.ViewModel.Notes;
                    }
                }
            }
        }

        protected override void OnDisappearing()
        {
            // This runs on every exit, including Save and pushing the catalog, and stores empty
            // text as string.Empty.
            if (Utils.IsEmpty(this.notesZoom.Text))
            {
                this.Services.ContactManagement.Notes = string.Empty;
            }
            else
            {
                this.Services.ContactManagement.Notes = this.notesZoom.Text;
            }
        }

        private void saveBtn_Clicked(object sender, EventArgs e)
        {
            this.Services.ContactManagement.Notes = this.notesZoom.Text;
            this.Services.Navigation.Pop();
        }

        void notesZoom_TextChanged(object sender, TextChangedEventArgs e)
        {
            // For example, "Called F4$" becomes "Called " followed by the current time, a space,
            // the Username and " - ".
            var replaced = this.notesZoom.Text.Replace("F4$", DateTime.Now.ToString() + " " + this.Services.Cache.Username + " - ");
            this.notesZoom.Text = replaced.ToString();

            // The token stays in the text, and OnAppearing replaces it once the catalog is popped.
            if (this.notesZoom.Text.Contains("F6$"))
            {
                this.Services.ContactManagement.EditorFieldName = this.notesZoom;
                this.Services.Navigation.Push<CommentCatalogViewModel>();
            }
        }

        void notesZoom_Unfocused(object sender, FocusEventArgs e)
        {
            this.ViewModel.Notes = this.notesZoom.Text;
        }
    }

    public class ContactManagementNotesViewBase : BaseContentPage<ContactManagementNotesViewModel>, IBaseContentPage
    {
        public ContactManagementNotesViewBase(IAppServices service) : base(service, null)
        {
        }

        public ContactManagementNotesViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
