/*
 * Edits one contact management record. The data constructor copies view model values into the
 * controls, control events write them back, and Update combines the date and time pickers before
 * calling UpdateContactManagement. Each of the three note editors can open the zoomed notes page,
 * or the comment catalog when F6$ is typed. The editor involved is stored in
 * Services.ContactManagement so those pages can write into it. On return from the notes page,
 * OnAppearing copies the shared Notes into that editor, and Back asks for confirmation and leaves
 * without saving.
 */
namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.ViewModels;
    using ZendaDex.Core.Services;
    using Syncfusion.XForms.ComboBox;
    using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;
    using System.ComponentModel;
    using Xamarin.Forms;
    using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
    using System;


    public partial class EditContactManagementView : EditContactManagementViewBase
    {
        /// <summary>
        /// Reassigned on each appearance to the service's NewContactMgmtEditor, the note editor
        /// that last opened the notes page or the catalog.
        /// </summary>
        public Editor fieldName;

        public EditContactManagementView(IAppServices service) : base(service)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Copies the view model's values into the controls once, after InitializeComponent has
        /// created them; the topic and action text come from the service's current selections (a
        /// case without a topic has none).
        /// </summary>
        public EditContactManagementView(IAppServices service, object data) : base(service, data)
        {
            this.InitializeComponent();
            this.Notes1.Text = this.ViewModel.Notes1;
            this.Notes2.Text = this.ViewModel.Notes2;
            this.Notes3.Text = this.ViewModel.Notes3;
            this.emailTxt.Text = this.ViewModel.Email;
            this.contactTxt.Text = this.ViewModel.Contact;
            this.closedSwitch.IsToggled = this.ViewModel.Closed;
            this.topicPicker.Text = this.Services.ContactManagement.SelectedTopic?.Description;
            // Unlike the topic line, this reads SelectedAction without a null check, so an action
            // must be selected in the service before this constructor runs.
            this.actionPicker.Text = this.Services.ContactManagement.SelectedAction.Description;
            this.startDatePicker.Date = this.ViewModel.ActionDate;
            this.timePicker.Time = this.ViewModel.SelectedTime;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.fieldName = this.Services.ContactManagement.NewContactMgmtEditor;

            // PrevPage is set by ContactManagementNotesView.OnAppearing, and the null check covers
            // the case where that page has not been opened.
            if(this.Services.ContactManagement.PrevPage != null && this.Services.ContactManagement.PrevPage.Equals("Contact Management Notes"))
            {
                this.fieldName.Text = this.Services.ContactManagement.Notes;
            }
        }

        private void emailTxt_Unfocused(object sender, FocusEventArgs e)
        {
            this.ViewModel.Email = this.emailTxt.Text;
        }

        private void closedSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            this.ViewModel.Closed = this.closedSwitch.IsToggled;
        
            // Turning Closed on sets ShowClosedPicker and seeds the closed time with the current
            // time of day, while turning it off only clears ShowClosedPicker.
            if(this.ViewModel.Closed)
            {
                this.ViewModel.ShowClosedPicker = true;
                this.closedTimePicker.Time = DateTime.Now.TimeOfDay;
            }
            else
            {
                this.ViewModel.ShowClosedPicker = false;
            }
        }

        private void contactTxt_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void groupPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each picker handler casts the combo box's SelectedItem to its model type and stores
            // it on the view model.
            this.ViewModel.SelectedActionGroup = (ContactActionGroup)((SfComboBox)sender).SelectedItem;
        }

        private void actionPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ViewModel.SelectedAction = (ContactAction)((SfComboBox)sender).SelectedItem;
        }

        private void topicPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ViewModel.SelectedTopic = (ContactTopic)((SfComboBox)sender).SelectedItem;
        }

        private void updateBtn_Clicked(object sender, System.EventArgs e)
        {
            // The note texts are copied only here, so edits reach the view model when Update is
            // pressed.
            this.ViewModel.Notes1 = this.Notes1.Text;
            this.ViewModel.Notes2 = this.Notes2.Text;
            this.ViewModel.Notes3 = this.Notes3.Text;
            // Adds the picked time to the picked date: a date at midnight plus a SelectedTime of
            // 14:30 gives that day at 14:30.
            this.ViewModel.ActionDateTime = this.ViewModel.ActionDate.Add(this.ViewModel.SelectedTime);
            // The closed values are combined the same way even when Closed is off.
            this.ViewModel.ClosedDateTime = this.ViewModel.ClosedDate.Add(this.ViewModel.ClosedTime);
            this.ViewModel.UpdateContactManagement();
        }

        void Notes1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Notes1 keeps its case, so only uppercase F4$ expands here, followed by a space and
            // the employee with no trailing dash. F6$ is matched in either case.
            var replaced = this.Notes1.Text.Replace("F4$", DateTime.Now.ToString() + " " + this.ViewModel.Employee);
            this.Notes1.Text = replaced.ToString();

            if (this.Notes1.Text.Contains("F6$") || this.Notes1.Text.Contains("f6$"))
            {
                // Records which editor holds the token before the catalog is pushed.
                this.Services.ContactManagement.NewContactMgmtEditor = this.Notes1;
                this.Services.Navigation.Push<CommentCatalogViewModel>();
            }
        }

        void Notes2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Notes2 and Notes3 upper-case the whole text first, so "call f4$" becomes "CALL "
            // followed by the time and the employee name, and the name keeps its own case.
            var replaced = this.Notes2.Text.ToUpper().Replace("F4$", DateTime.Now.ToString() + " " + this.ViewModel.Employee);
            this.Notes2.Text = replaced.ToString();

            if (this.Notes2.Text.Contains("F6$") || this.Notes2.Text.Contains("f6$"))
            {
                this.Services.ContactManagement.NewContactMgmtEditor = this.Notes2;
                this.Services.Navigation.Push<CommentCatalogViewModel>();
            }
        }

        void Notes3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var replaced = this.Notes3.Text.ToUpper().Replace("F4$", DateTime.Now.ToString() + " " + this.ViewModel.Employee);
            this.Notes3.Text = replaced.ToString();

            if (this.Notes3.Text.Contains("F6$") || this.Notes3.Text.Contains("f6$"))
            {
                this.Services.ContactManagement.NewContactMgmtEditor = this.Notes3;
                this.Services.Navigation.Push<CommentCatalogViewModel>();
            }
        }

        private void notes1Btn_Clicked(object sender, System.EventArgs e)
        {
            // Both shared references point at this editor. The notes page resolves tokens through
            // EditorFieldName, and this page's OnAppearing writes returned Notes into
            // NewContactMgmtEditor. The current text goes along as the Notes navigation data.
            this.Services.ContactManagement.NewContactMgmtEditor = this.Notes1;
            this.Services.ContactManagement.EditorFieldName = this.Notes1;
            this.Services.Navigation.Push<ContactManagementNotesViewModel>(new { Notes = this.Notes1.Text });
        }

        private void notes2Btn_Clicked(object sender, System.EventArgs e)
        {
            this.Services.ContactManagement.NewContactMgmtEditor = this.Notes2;
            this.Services.ContactManagement.EditorFieldName = this.Notes2;
            this.Services.Navigation.Push<ContactManagementNotesViewModel>(new { Notes = this.Notes2.Text });
        }

        private void notes3Btn_Clicked(object sender, System.EventArgs e)
        {
            this.Services.ContactManagement.NewContactMgmtEditor = this.Notes3;
            this.Services.ContactManagement.EditorFieldName = this.Notes3;
            this.Services.Navigation.Push<ContactManagementNotesViewModel>(new { Notes = this.Notes3.Text });
        }

        void OnDateSelected(object sender, DateChangedEventArgs e)
        {
            // Update later combines this ActionDate with SelectedTime.
            this.ViewModel.ActionDate = e.NewDate;
        }

        void timePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var newTime = ((TimePicker)sender).Time;
        }

        private void popUpSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            this.ViewModel.PopUp = e.Value;
        }

        void closedDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Stored for Update, which adds ClosedTime to it.
            this.ViewModel.ClosedDate = e.NewDate;
        }

        void closedTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var newTime = ((TimePicker)sender).Time;
        }

        /// <summary>
        /// Returning true cancels the default back navigation, and ShowPopup decides whether to
        /// pop.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.ShowPopup();
            return true;
        }

        /// <summary>
        /// Started without awaiting from OnBackButtonPressed. On No the page stays, and on Yes it
        /// pops without calling UpdateContactManagement, so unsaved edits are dropped.
        /// </summary>
        private async void ShowPopup()
        {
            bool answer = await DisplayAlert("Alert", "Are you sure you want to continue? If yes, all changes will be removed.", "Yes", "No");
            if (answer)
            {
                await Navigation.PopAsync();
            }
        }
    }

    /// <summary>
    /// Binds EditContactManagementViewModel to BaseContentPage, and the one-argument constructor
    /// passes null as data.
    /// </summary>
    public class EditContactManagementViewBase : BaseContentPage<EditContactManagementViewModel>, IBaseContentPage
    {
        public EditContactManagementViewBase(IAppServices service) : base(service, null)
        {
        }

        public EditContactManagementViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
