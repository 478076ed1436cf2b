/*
 * Lets a user record a new contact-management entry for a customer account: choose an action
 * group, an action and an optional topic, fill in the contact, notes and flags, attach camera
 * photos, and post the entry to the server. The data constructor takes the customer details and
 * account from the navigation data and reuses the action groups, topics and actions held on
 * Services.ContactManagement when they are present. GetActions refills the Actions collection from
 * the server for the selected group. TakeImage captures, resizes and base64-encodes a photo into
 * Attachments. SaveNewContactMgmt builds an AddContactRecord from all of these and, on success,
 * sets ContactManagement.PrevPage and pops the page.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using FileAttachment = ZendaDex.Core.AIMSiRestClient.RestRequestModels.FileAttachment;
using AddContactRecord = ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddContactRecord;
using ContactActions = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActions;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.ViewModels
{
    public class NewContactMagementViewModel : BaseViewModel
    {

        /// <summary>
        /// Backing field for Acct; because it is public, code that writes it directly bypasses the
        /// property and raises no change notification.
        /// </summary>
        public int _Acct;
        /// <summary>
        /// The three notes are sent as Note1 to Note3 on save; as auto-properties they raise no
        /// change notification.
        /// </summary>
        public string Notes1 { get; set; }
        public string Notes2 { get; set; }
        public string Notes3 { get; set; }

        public int Acct
        {
            get { return _Acct; }
            set
            {
                OnPropertyChanged(ref _Acct, value);
            }
        }

        /// <summary>
        /// Set once in the constructor to today's date as a short date string in the current
        /// culture.
        /// </summary>
        public string DateToday { get; set; }

        private ImageSource _mainImage;
        public ImageSource MainImage
        {
            get
            {
                return _mainImage;
            }
            set
            {
                OnPropertyChanged(ref _mainImage, value);
            }
        }

        public string CustomerDetails { get; set; }

        private string _Email = "";
        public string Email
        {
            get { return _Email; }
            set
            {
                OnPropertyChanged(ref _Email, value);
            }
        }

        private string _Contact = "";

        public string Contact
        {
            get { return _Contact; }
            set
            {
                OnPropertyChanged(ref _Contact, value);
            }
        }

        private bool _Closed;
        public bool Closed
        {
            get { return _Closed; }
            set
            {
                OnPropertyChanged(ref _Closed, value);
            }
        }

        private bool _PopUp;
        public bool PopUp
        {
            get { return _PopUp; }
            set
            {
                OnPropertyChanged(ref _PopUp, value);
            }
        }

        private bool _EnableTopic = true;
        public bool EnableTopic
        {
            get { return _EnableTopic; }
            set
            {
                OnPropertyChanged(ref _EnableTopic, value);
            }
        }

        private DateTime _ActionDate;
        public DateTime ActionDate
        {
            get { return _ActionDate; }
            set
            {
                OnPropertyChanged(ref _ActionDate, value);
            }
        }

        /// <summary>
        /// SaveNewContactMgmt sends this value as the record's ActionDate.
        /// </summary>
        private DateTime _ActionDateTime;
        public DateTime ActionDateTime
        {
            get { return _ActionDateTime; }
            set
            {
                OnPropertyChanged(ref _ActionDateTime, value);
            }
        }

        /// <summary>
        /// Starts as the time of day at construction, as a span since midnight; for example, at
        /// 14:05:30 it holds 14 hours, 5 minutes and 30 seconds.
        /// </summary>
        private TimeSpan selectedTime;
        public TimeSpan SelectedTime
        {
            get
            {
                return selectedTime;
            }
            set
            {
                OnPropertyChanged(ref selectedTime, value);
            }
        }


        private ObservableCollection<ContactActionGroup> _ActionGroups;
        public ObservableCollection<ContactActionGroup> ActionGroups
        {
            get { return _ActionGroups; }
            set { OnPropertyChanged(ref _ActionGroups, value); }
        }

        private ContactActionGroup _SelectedActionGroup;
        public ContactActionGroup SelectedActionGroup
        {
            get { return _SelectedActionGroup; }
            set
            {
                OnPropertyChanged(ref _SelectedActionGroup, value);
            }
        }

        private ObservableCollection<ContactAction> _Actions;
        public ObservableCollection<ContactAction> Actions
        {
            get { return _Actions; }
            set
            {
                OnPropertyChanged(ref _Actions, value);
            }
        }

        private ContactAction _SelectedAction;
        public ContactAction SelectedAction
        {
            get { return _SelectedAction; }
            set
            {
                OnPropertyChanged(ref _SelectedAction, value);
            }
        }

        private ObservableCollection<ContactTopic> _Topics;
        public ObservableCollection<ContactTopic> Topics
        {
            get { return _Topics; }
            set
            {
                OnPropertyChanged(ref _Topics, value);
            }
        }

        private ObservableCollection<CommentRecord> _Records;
        public ObservableCollection<CommentRecord> Records
        {
            get { return _Records; }
            set
            {
                OnPropertyChanged(ref _Records, value);
            }
        }

        private List<FileAttachment> _Attachments;
        public List<FileAttachment> Attachments
        {
            get { return _Attachments; }
            set
            {
                OnPropertyChanged(ref _Attachments, value);
            }
        }

        private ContactTopic _SelectedTopic;
        public ContactTopic SelectedTopic
        {
            get { return _SelectedTopic; }
            set
            {
                OnPropertyChanged(ref _SelectedTopic, value);
            }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { OnPropertyChanged(ref _fileName, value); }
        }

        private bool _showFileName;
        public bool ShowFileName
        {
            get { return _showFileName; }
            set { OnPropertyChanged(ref _showFileName, value); }
        }

        private string _fileNameStr;
        public string FileNameStr
        {
            get { return _fileNameStr; }
            set { OnPropertyChanged(ref _fileNameStr, value); }
        }
        /// <summary>
        /// Filled by ResizeImage and read by TakeImage right afterwards, so it holds only the most
        /// recent photo's bytes.
        /// </summary>
        public byte[] resizedImage;
        /// <summary>
        /// Base64 of the latest resized photo. MainImage's stream factory reads this property each
        /// time it runs, so replacing it changes what a reload of MainImage shows.
        /// </summary>
        public string Base64Str { get; set; }

        public NewContactMagementViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data must carry CustomerDetails and Acct, and Acct must convert to int through the
        /// dynamic binder; the same data is also passed to the base as an object.
        /// </summary>
        public NewContactMagementViewModel(IAppServices service, dynamic data) : base(service, (object)data)
        {

            CustomerDetails = data.CustomerDetails;
            Acct = data.Acct;
            // The date alone: the save adds SelectedTime to it.
            ActionDate = DateTime.Today;
            DateToday = DateTime.Now.ToShortDateString();
            SelectedTime = DateTime.Now - DateTime.Today;

            // These collections are taken by reference from the shared ContactManagement service,
            // so changes made here change the service's collections too; for example, GetActions
            // clears and refills the shared Actions. When a collection is null, the property stays
            // null.
            if (Services.ContactManagement.ActionGroups != null)
            {
                ActionGroups = Services.ContactManagement.ActionGroups;
            }

            if (Services.ContactManagement.Topics != null)
            {
                Topics = Services.ContactManagement.Topics;
            }
            if (Services.ContactManagement.Actions != null)
            {
                Actions = Services.ContactManagement.Actions;
            }
        }

        /// <summary>
        /// Empties Actions at once and refills it only when the reply arrives, so the list stays
        /// empty until then and after an error. With no group selected, the request carries no
        /// ActionGroupId.
        /// </summary>
        public void GetActions()
        {

            Actions.Clear();

            ContactActions record = new ContactActions() { };

            if (SelectedActionGroup != null) { record = new ContactActions() { ActionGroupId = SelectedActionGroup.Id }; }

            Services.MobileRestClient.ContactActions(record, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }
                    // Any non-null ErrorMessage counts as a failure here, an empty one included,
                    // whereas ACHPaymentViewModel tests it with Utils.IsEmpty.
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }
                    else
                    {
                        // Items are added to the existing collection one by one, so views bound to
                        // it see each addition without being given a new instance.
                        foreach (ContactAction action in response.Actions)
                        {
                            Actions.Add(action);
                        }
                    }

                });
            });


        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers, so failures from capture, resize or
        /// the prompt are caught below and shown as an alert. A null photo returns with nothing
        /// changed.
        /// </summary>
        public async void TakeImage()
        {
            var newAttachment = new FileAttachment();
            try
            {

                var photo = await MediaPicker.CapturePhotoAsync();
                if (photo == null)
                    return;

                var stream = await photo.OpenReadAsync();

                // Fills resizedImage, which the next line reads.
                await ResizeImage(stream);

                Base64Str = Convert.ToBase64String(resizedImage);
                MainImage = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(Convert.FromBase64String(Base64Str));
                });

                stream.Dispose();

                FileName = await ContentPage.DisplayPromptAsync("File Name", "Enter an optional File Name");

                if (Utils.IsEmpty(FileName))
                {

                    // The generated name uses local time with no zero padding; for example, month
                    // 3, day 5 at 9:07:03.045 gives IMG followed by the year, then -3-5-9:7:3:45.
                    DateTime todayDate = DateTime.Now;
                    FileName = $"IMG{todayDate.Year}-{todayDate.Month}-{todayDate.Day}-{todayDate.Hour}:{todayDate.Minute}:{todayDate.Second}:{todayDate.Millisecond}";
                }

                FileNameStr = string.Concat("File Name: " ,FileName);

                // Each capture appends a new attachment, so several photos produce several
                // attachments, while MainImage and FileNameStr show only the last one.
                newAttachment.FileName = FileName;
                newAttachment.Base64Contents = Base64Str;
                newAttachment.IsImage = true;
                if (Attachments == null)
                    Attachments = new List<FileAttachment>();
                Attachments.Add(newAttachment);
            }
            catch (Exception ex)
            {
                await ContentPage.DisplayAlert("Alert!", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Reads the whole stream into memory and passes the bytes to ImageResizer with 800 and 800
        /// as the size. The result is stored in resizedImage, not returned.
        /// </summary>
        protected async Task ResizeImage(Stream stream)
        {
            byte[] bytesOfImage;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // This copy is synchronous, so the calling thread is blocked while the full photo
                // stream is read.
                stream.CopyTo(memoryStream);
                bytesOfImage = memoryStream.ToArray();
            }

            resizedImage = await XamFormsImageResize.ImageResizer.ResizeImage(bytesOfImage, 800, 800);
        }



        /// <summary>
        /// An action is required; a topic is optional, and when none is chosen TopicId is sent as
        /// null. The two record branches differ only in TopicId. ColorValue, OverrideLanID,
        /// FormattedNotes and Attributes are null in both.
        /// </summary>
        public void SaveNewContactMgmt()
        {

            if (SelectedAction == null)
            {
                // This alert is not awaited, so the method returns while it is still on screen.
                ContentPage.DisplayAlert("Alert!", "Select an action.", "OK");
                return;
            }

            AddContactRecord record;

            if (SelectedTopic == null)
            {
                record = new AddContactRecord()
                {
                    Contact = Contact,
                    CustomerAcct = Acct,
                    ActionId = SelectedAction.Id,
                    ActionDate = ActionDateTime,
                    TopicId = null,
                    PopUp = this.PopUp,
                    Closed = this.Closed,
                    ColorValue = null,
                    OverrideLanID = null,
                    FormattedNotes = null,
                    Note1 = this.Notes1,
                    Note2 = this.Notes2,
                    Note3 = this.Notes3,
                    Attachments = this.Attachments,
                    Attributes = null,
                };

            }
            else
            {
                record = new AddContactRecord()
                {
                    Contact = Contact,
                    CustomerAcct = Acct,
                    ActionId = SelectedAction.Id,
                    ActionDate = ActionDateTime,
                    TopicId = SelectedTopic.Id,
                    PopUp = this.PopUp,
                    Closed = this.Closed,
                    ColorValue = null,
                    OverrideLanID = null,
                    FormattedNotes = null,
                    Note1 = this.Notes1,
                    Note2 = this.Notes2,
                    Note3 = this.Notes3,
                    Attachments = this.Attachments,
                    Attributes = null,
                };
            }

            Services.MobileRestClient.AddContactRecord(record, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }
                    else
                    {

                        // The success alert is awaited, so the page stays until the user dismisses
                        // it and only then navigates.
                        await ContentPage.DisplayAlert("Success!", "New Contact Management added with Reference #: " + response.RefNumber, "OK");
                        // Records on the shared service that a contact-management entry was just
                        // added, before popping back to the previous page.
                        Services.ContactManagement.PrevPage = "Added Contact Management";
                        Services.Navigation.Pop();
                    }
                });
            });
        }
    }
}
