/*
 * Code-behind for a page that enters a new contact-management record. Control events copy field
 * values into the view model, and the save button gathers the three notes editors and a combined
 * date and time before asking the view model to save. In the notes editors, a typed F4$ marker
 * becomes a timestamp and the user name, and a typed F6$ marker opens the comment catalog. Before
 * the page leaves for the catalog or the notes page, it stores the active editor in the shared
 * ContactManagement service. OnAppearing reads that editor back to insert the picked comment or
 * the returned notes, then clears the shared state.
 */
using System;
using ZendaDex.Core;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	// BaseContentPage must be defined in .xaml.cs file. See: https://bugzilla.xamarin.com/show_bug.cgi?id=41030 and https://developer.xamarin.com/guides/xamarin-forms/xaml/xamlc/
	public partial class NewContactMagementView : NewContactMagementViewBase
    {
        /// <summary>
        /// Set to the control that raised FocusEvent and reset to null by UnfocusEvent.
        /// </summary>
        public object FocusedElement = null;
        /// <summary>
        /// Refreshed from the shared service each time the page appears; OnAppearing writes
        /// returned text into this editor.
        /// </summary>
        public Editor fieldName = null;
        public NewContactMagementView(IAppServices service) : base(service)
        {
            InitializeComponent();

        }

        /// <summary>
        /// Used when the page opens with data. It clears the topic, action, group and notes on the
        /// view model so the form starts empty; the one-argument constructor doesn't do this.
        /// </summary>
        public NewContactMagementView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
            ViewModel.SelectedTopic = null;
            ViewModel.SelectedAction = null;
            ViewModel.SelectedActionGroup = null;
            ViewModel.Notes1 = "";
            ViewModel.Notes2 = "";
            ViewModel.Notes3 = "";

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();           
            // Read before either branch, so fieldName keeps the editor even after the shared
            // reference is cleared below.
            this.fieldName = Services.ContactManagement.NewContactMgmtEditor;
           
            // Coming back from the notes page, the text held in Services.ContactManagement.Notes
            // replaces the editor's text. PrevPage is then reset, so a later appearance doesn't
            // apply it again.
            if (Services.ContactManagement.PrevPage != null && Services.ContactManagement.PrevPage.Equals("Contact Management Notes"))
            {
                this.fieldName.Text = Services.ContactManagement.Notes;
                // Done with that editor, so the notes brought back are not emptied below.
                Services.ContactManagement.NewContactMgmtEditor = null;
                Services.ContactManagement.PrevPage = "";
            }
        
            // The editor reference is stored by the notes TextChanged handlers before they open
            // the comment catalog. If no comment was picked, that editor is emptied and focused.
            if (Services.ContactManagement.NewContactMgmtEditor != null)
            {
                if (Services.ContactManagement.SelectedComment != null)
                {
                    this.fieldName.Focus();
                    // Every F6$ in the editor becomes the comment text plus a space. For example,
                    // "Call F6$" with the comment "left message" becomes "Call left message ".
                    // Both shared values are then cleared, so the next appearance changes nothing.
                    String notes = fieldName.Text.Replace("F6$", Services.ContactManagement.SelectedComment.Notes + " ");
                    this.fieldName.Text = notes;
                    Services.ContactManagement.NewContactMgmtEditor = null;
                    Services.ContactManagement.SelectedComment = null;

                }
                else
                {
                    // The whole text is cleared, including anything typed before the marker.
                    this.fieldName.Text = "";
                    this.fieldName.Focus();

                }
            }
        }

        private void emailTxt_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.Email = emailTxt.Text;
        }

        void closedSwitch_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            ViewModel.Closed = closedSwitch.IsToggled;
            if (closedSwitch.IsToggled)
            {
                // Turning the switch on sets the close time to the current time of day; turning it
                // off leaves the picker unchanged.
                closedTimePicker.Time = DateTime.Now.TimeOfDay;
            }
        }


        void contactTxt_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ViewModel.Contact = contactTxt.Text;
        }


        void groupPicker_SelectionChanged(System.Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // SelectedItem is cast directly, so the combo box's items must be ContactActionGroup
            // objects; a cleared selection passes null through.
            ViewModel.SelectedActionGroup = (ContactActionGroup)((SfComboBox)sender).SelectedItem;
        }


        void actionPicker_SelectionChanged(System.Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            ViewModel.SelectedAction = (ContactAction)((SfComboBox)sender).SelectedItem;
        }


        void topicPicker_SelectionChanged(System.Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            ViewModel.SelectedTopic = (ContactTopic)((SfComboBox)sender).SelectedItem;
        }


        void OnDateSelected(object sender, DateChangedEventArgs e)
        {
            ViewModel.ActionDate = e.NewDate;
        }

        void saveBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            // Editor text reaches the view model only here, so the notes are copied when Save is
            // pressed.
            ViewModel.Notes1 =notes1.Text;
            ViewModel.Notes3 = notes3.Text;
            ViewModel.Notes2 = notes2.Text;
            // If ActionDate holds only a date at midnight and SelectedTime is 14:30, the result is
            // that day at 14:30.
            ViewModel.ActionDateTime = ViewModel.ActionDate.Add(ViewModel.SelectedTime);
            ViewModel.SaveNewContactMgmt();
        }

        void addAtchBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            ViewModel.TakeImage();
        }

        private void notes1_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Every F4$ becomes the current date and time in the device culture's format, a space,
            // the cached user name and " - ". Assigning the result changes the text only when a
            // marker was present.
            string notes = notes1.Text.Replace("F4$", DateTime.Now.ToString() +" "+ Services.Cache.Username + " - " );
            notes1.Text = notes;

            if (notes1.Text.Contains("F6$"))
            {
                // The editor is stored before navigation so OnAppearing knows which editor should
                // receive the picked comment. The F6$ marker stays in the text until then.
                Services.ContactManagement.NewContactMgmtEditor = notes1;
                Services.Navigation.Push<CommentCatalogViewModel>();

            }



        }

        private void notes2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same marker handling as the first notes editor, applied to the second.
            string notes = notes2.Text.Replace("F4$", System.DateTime.Now.ToString() + " " + Services.Cache.Username + " - ");
            notes2.Text = notes;
            if (notes2.Text.Contains("F6$"))
            {
                Services.ContactManagement.NewContactMgmtEditor = notes2;
                Services.Navigation.Push<CommentCatalogViewModel>();

            }
        }

        private void Notes3_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same marker handling, applied to the third notes editor.
            string notes = notes3.Text.Replace("F4$", DateTime.Now.ToString() +" "+ Services.Cache.Username + " - ");
            notes3.Text = notes;

            if (notes3.Text.Contains("F6$"))
            {
                Services.ContactManagement.NewContactMgmtEditor = notes3;
                Services.Navigation.Push<CommentCatalogViewModel>();

            }

        }


        void AddTimestamp_Tapped(System.Object sender, System.EventArgs e)
        {
            FocusedElement = "test";
        }


        void AddComment_Tapped(System.Object sender, System.EventArgs e)
        {
            // No editor is stored here, so a picked comment is inserted only if an earlier handler
            // left an editor in the shared service.
            Services.Navigation.Push<CommentCatalogViewModel>();
        }


        void FocusEvent(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            FocusedElement = sender;
        }


        void UnfocusEvent(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            FocusedElement = null;
        }

        void notes1Btn_Clicked(System.Object sender, System.EventArgs e)
        {
            // OnAppearing reads NewContactMgmtEditor to know where the returned notes go.
            Services.ContactManagement.NewContactMgmtEditor = notes1;
            Services.ContactManagement.EditorFieldName = notes1;
            // The editor's current text goes to the notes page as the Notes property of an
            // anonymous object.
            Services.Navigation.Push<ContactManagementNotesViewModel>(new { Notes = notes1.Text });
        }


        void notes2Btn_Clicked(System.Object sender, System.EventArgs e)
        {
            Services.ContactManagement.NewContactMgmtEditor = notes2;
            Services.ContactManagement.EditorFieldName = notes2;
            Services.Navigation.Push<ContactManagementNotesViewModel>(new { Notes = notes2.Text });
        }


        void notes3Btn_Clicked(System.Object sender, System.EventArgs e)
        {
            Services.ContactManagement.NewContactMgmtEditor = notes3;
            Services.ContactManagement.EditorFieldName = notes3;
            Services.Navigation.Push<ContactManagementNotesViewModel>(new { Notes = notes3.Text });
        }

        private void timePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var time = ((TimePicker)sender).Time;
        }


        void popUpSwitch_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            // e.Value is the switch's new state.
            ViewModel.PopUp = e.Value;
        }

    }

    /// <summary>
    /// Non-generic base that closes BaseContentPage over the page's view model type.
    /// </summary>
    public class NewContactMagementViewBase : BaseContentPage<NewContactMagementViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Passes null as data, so the base page receives no data.
        /// </summary>
        public NewContactMagementViewBase(IAppServices service) : base(service, null)
        {
        }

        public NewContactMagementViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
