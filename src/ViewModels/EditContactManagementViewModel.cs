/*
 * Edits a contact-management record and saves it through the REST client. The data constructor
 * takes the employee id and the record from a dynamic object and copies the shared lookup lists
 * from Services.ContactManagement. It fills the editable fields, splits the action and closed
 * date-times into date and time parts, and preselects topic, action and group through
 * GetGroupActionTopic. UpdateContactManagement requires a topic and an action and builds an
 * EditContactRecord, which carries ClosedDate only for closed records. It sends the request and,
 * on a response with a status and no error, sets PrevPage and pops navigation.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using EditContactRecord = ZendaDex.Core.AIMSiRestClient.RestRequestModels.EditContactRecord;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class EditContactManagementViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        ContactManagementRecord _CurrentRecordData;
        public ContactManagementRecord CurrentRecordData
        {
            get { return _CurrentRecordData; }
            set { OnPropertyChanged(_CurrentRecordData = value, "CurrentRecordData"); }
        }

        string _Ref;
        public string Ref
        {
            get { return _Ref; }
            set { OnPropertyChanged(_Ref = value, "Ref"); }
        }

        string _Email;
        public string Email
        {
            get { return _Email; }
            set { OnPropertyChanged(_Email = value, "Email"); }
        }

        string _Contact;
        public string Contact
        {
            get { return _Contact; }
            set { OnPropertyChanged(_Contact = value, "Contact"); }
        }

        string _Employee;
        public string Employee
        {
            get { return _Employee; }
            set { OnPropertyChanged(_Employee = value, "Employee"); }
        }

        bool _Closed;
        public bool Closed
        {
            get { return _Closed; }
            set { OnPropertyChanged(_Closed = value, "Closed"); }
        }

        bool _PopUp;
        public bool PopUp
        {
            get { return _PopUp; }
            set { OnPropertyChanged(_PopUp = value, "PopUp"); }
        }

        /// <summary>
        /// Starts true; no shown code changes it.
        /// </summary>
        bool _EnableTopic = true;
        public bool EnableTopic
        {
            get { return _EnableTopic; }
            set { OnPropertyChanged(_EnableTopic = value, "EnableTopic"); }
        }

        bool _ShowClosedPicker;
        public bool ShowClosedPicker
        {
            get { return _ShowClosedPicker; }
            set { OnPropertyChanged(_ShowClosedPicker = value, "ShowClosedPicker"); }
        }

        DateTime _ActionDate;
        public DateTime ActionDate
        {
            get { return _ActionDate; }
            set { OnPropertyChanged(_ActionDate = value, "ActionDate"); }
        }

        DateTime _ActionDateTime;
        public DateTime ActionDateTime
        {
            get { return _ActionDateTime; }
            set { OnPropertyChanged(_ActionDateTime = value, "ActionDateTime"); }
        }

        /// <summary>
        /// Holds the time-of-day part of the action date-time.
        /// </summary>
        TimeSpan selectedTime;

        public TimeSpan SelectedTime
        {
            get { return selectedTime; }
            set { OnPropertyChanged(selectedTime = value, "SelectedTime"); }
        }

        DateTime _ClosedDate;
        public DateTime ClosedDate
        {
            get { return _ClosedDate; }
            set { OnPropertyChanged(_ClosedDate = value, "ClosedDate"); }
        }

        DateTime _ClosedDateTime;
        public DateTime ClosedDateTime
        {
            get { return _ClosedDateTime; }
            set { OnPropertyChanged(_ClosedDateTime = value, "ClosedDateTime"); }
        }

        /// <summary>
        /// Time-of-day part of the closing moment; for open records, it is the time elapsed since
        /// midnight when the page opened.
        /// </summary>
        TimeSpan _ClosedTime;
        public TimeSpan ClosedTime
        {
            get { return _ClosedTime; }
            set { OnPropertyChanged(_ClosedTime = value, "ClosedTime"); }
        }

        /// <summary>
        /// These hold the service's own collection instances, and stay null when the service's
        /// lists are null at construction.
        /// </summary>
        public ObservableCollection<ContactActionGroup> ActionGroups { get; set; }
        public ObservableCollection<ContactAction> Actions { get; set; }
        public ObservableCollection<ContactTopic> Topics { get; set; }

        ContactActionGroup _SelectedActionGroup;

        public ContactActionGroup SelectedActionGroup
        {
            get { return _SelectedActionGroup; }
            set { OnPropertyChanged(_SelectedActionGroup = value, "SelectedActionGroup"); }
        }


        ContactAction _SelectedAction;
        public ContactAction SelectedAction
        {
            get { return _SelectedAction; }
            set { OnPropertyChanged(_SelectedAction = value, "SelectedAction"); }
        }

        ContactTopic _SelectedTopic;
        public ContactTopic SelectedTopic
        {
            get { return _SelectedTopic; }
            set { OnPropertyChanged(_SelectedTopic = value, "SelectedTopic"); }
        }

        /// <summary>
        /// Ids copied from the record by the data constructor; preselection uses the service's
        /// SelectedTopic and SelectedAction rather than these values.
        /// </summary>
        long SelectedTopicId;
        long SelectedActionId;
        string SelectedActionGroupId;

        public EditContactManagementViewModel(IAppServices service) : base(service)
        {
        }

        /// <summary>
        /// Plain fields, so assigning them raises no property-change notification.
        /// </summary>
        public bool IsVisible = true;
        /// <summary>
        /// Filled from Note1 to Note3 of the record and sent back unchanged in the same order.
        /// </summary>
        public string Notes1;
        public string Notes2;
        public string Notes3;

        /// <summary>
        /// data must expose EmployeeId and CurrentRecord; a CurrentRecord of another type throws an
        /// InvalidCastException, while null passes.
        /// </summary>
        public EditContactManagementViewModel(IAppServices service, object data) : base(service, data)
        {
            IsVisible = true;
            Employee = ((dynamic)data).EmployeeId;
            CurrentRecordData = (ContactManagementRecord)((dynamic)data).CurrentRecord;

            if (this.Services.ContactManagement.ActionGroups != null)
            {
                this.ActionGroups = this.Services.ContactManagement.ActionGroups;
            }

            if (this.Services.ContactManagement.Topics != null)
            {
                this.Topics = this.Services.ContactManagement.Topics;
            }

            if (this.Services.ContactManagement.Actions != null)
            {
                this.Actions = this.Services.ContactManagement.Actions;

            }

            // With a null record, every field keeps its default and no preselection runs.
            if (CurrentRecordData != null)
            {
                PopUp = CurrentRecordData.PopUp;
                Ref = CurrentRecordData.Ref;
                Notes1 = CurrentRecordData.Note1;
                Notes2 = CurrentRecordData.Note2;
                Notes3 = CurrentRecordData.Note3;
                Contact = CurrentRecordData.Contact;
                Closed = CurrentRecordData.Closed;
                SelectedActionId = CurrentRecordData.ActionId;
                // TopicId is nullable: a case opened without a topic has none.
                SelectedTopicId = CurrentRecordData.TopicId ?? 0;
                ActionDateTime = CurrentRecordData.ActionDate;
                // For an action at 14:30, ActionDate holds that day at midnight and SelectedTime
                // holds 14:30.
                ActionDate = ActionDateTime.Date;
                SelectedTime = ActionDateTime.TimeOfDay;

                if (CurrentRecordData.Closed)
                {
                    ShowClosedPicker = true;
                    // The casts assume a closed record always carries a ClosedDate value.
                    ClosedDateTime = (DateTime)CurrentRecordData.ClosedDate;
                    ClosedDate = ((DateTime)CurrentRecordData.ClosedDate).Date;
                    ClosedTime = ((DateTime)CurrentRecordData.ClosedDate).TimeOfDay;
                }
                else
                {
                    ShowClosedPicker = false;
                    ClosedDateTime = DateTime.Today;
                    ClosedDate = DateTime.Today.Date;
                    // The time elapsed since midnight; at 09:15:30 it is 9 h 15 min 30 s.
                    ClosedTime = DateTime.Now - DateTime.Today;
                }
                // Runs after the lists are copied, because it searches ActionGroups.
                GetGroupActionTopic();
            }

            IsVisible = false;
        }
        
        /// <summary>
        /// Preselects topic and action from the service's current selections and derives the group
        /// from the action.
        /// </summary>
        public void GetGroupActionTopic()
        {
            // A null service selection leaves the field unchanged.
            if (this.Services.ContactManagement.SelectedTopic != null)
            {
                SelectedTopic = this.Services.ContactManagement.SelectedTopic;
            }

            if (this.Services.ContactManagement.SelectedAction != null)
            {
                SelectedAction = this.Services.ContactManagement.SelectedAction;

                // The group is matched by Description against the action's ActionGroup text; with
                // no match, it is null.
                SelectedActionGroup = ActionGroups.FirstOrDefault(o => o.Description == SelectedAction.ActionGroup);
            }
            
        }
        public void UpdateContactManagement()
        {
            // The alert is not awaited, so the method returns as soon as the alert is shown.
            if (this.SelectedTopic == null)
            {
                ContentPage.DisplayAlert("Alert!", "Select a topic.", "OK");
                return;
            }

            if (this.SelectedAction == null)
            {
                ContentPage.DisplayAlert("Alert!", "Select an action.", "OK");
                return;
            }

            // ActionDate is reset to the current time; the request takes its action date from
            // ActionDateTime.
            ActionDate = DateTime.Now;

            // Color, attachments and attributes are sent as null, and both notes flags are sent as
            // false.
            var request = new EditContactRecord
            {
                RefNumber = this.CurrentRecordData.Ref,
                Contact = this.Contact,
                CustomerAcct = this.CurrentRecordData.CusAcct,
                ActionId = this.SelectedAction.Id,
                ActionDate = this.ActionDateTime,
                TopicId = this.SelectedTopic.Id,
                PopUp = this.PopUp,
                Closed = this.Closed,
                ColorValue = null,
                LanID = this.Employee,
                FormattedNotes = false,
                AppendNotes = false,
                Note1 = this.Notes1,
                Note2 = this.Notes2,
                Note3 = this.Notes3,
                Attachments = null,
                Attributes = null
            };

            // A closed record is rebuilt with the same values plus ClosedDate, so the two
            // initializers must be changed together.
            if (Closed == true)
            {
                request = new EditContactRecord
                {
                    RefNumber = this.CurrentRecordData.Ref,
                    Contact = this.Contact,
                    CustomerAcct = this.CurrentRecordData.CusAcct,
                    ActionId = this.SelectedAction.Id,
                    ActionDate = this.ActionDateTime,
                    TopicId = this.SelectedTopic.Id,
                    PopUp = this.PopUp,
                    Closed = this.Closed,
                    ClosedDate = this.ClosedDateTime,
                    ColorValue = null,
                    LanID = this.Employee,
                    FormattedNotes = false,
                    AppendNotes = false,
                    Note1 = this.Notes1,
                    Note2 = this.Notes2,
                    Note3 = this.Notes3,
                    Attachments = null,
                    Attributes = null
                };
            }

            // The callback is moved to the main thread because it shows alerts and navigates.
            Services.MobileRestClient.EditContactRecord(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        IsVisible = false;
                        return;
                    }

                    // An error counts only when Status is present and Utils.IsEmpty rejects its
                    // message.
                    if (response.Status != null && !Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
                        IsVisible = false;
                        return;

                    }
                    else
                    {
                        // A missing Status counts as failure: the page stays open, and IsVisible
                        // is not reset on this branch.
                        if (response.Status == null)
                        {
                            await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                            return;
                        }
                        else
                        {
                            // PrevPage is set before Pop, so it already holds this value when
                            // navigation returns.
                            this.Services.ContactManagement.PrevPage = "Edit Contact Management";
                            Services.Navigation.Pop();
                        }
                    }
                });

            });

        }
    }
}
