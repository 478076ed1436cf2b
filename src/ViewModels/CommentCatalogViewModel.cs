/*
 * Loads the comment catalog from the server into an observable list and shares that list with the
 * contact-management service. The constructor creates an empty Records collection and then calls
 * GetCommentCatalog. That method clears the list and sends a request with no fields set. Its
 * callback moves to the main thread and shows an alert on a null response or an error message.
 * Otherwise it appends every returned row and assigns the same collection to
 * Services.ContactManagement.Records.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using CommentCatalog = ZendaDex.Core.AIMSiRestClient.RestRequestModels.CommentCatalog;
using ZendaDex.Core.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class CommentCatalogViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        CommentRecord _SelectedComment;
        public CommentRecord SelectedComment
        {
            get { return _SelectedComment; }
            set { OnPropertyChanged(_SelectedComment = value, "SelectedComment"); }
        }

        ObservableCollection<CommentRecord> _Records;
        public ObservableCollection<CommentRecord> Records
        {
            get { return _Records; }
            set { OnPropertyChanged(_Records = value, "Records"); }
        }

        public CommentCatalogViewModel(IAppServices services) : base(services)
        {
            Records = new ObservableCollection<CommentRecord>();
            GetCommentCatalog();
        }
        public void GetCommentCatalog()
        {
            // Clearing first makes each call a full reload, and the list stays empty if the
            // request then fails.
            Records.Clear();
            var request = new CommentCatalog
            {

            };

            Services.MobileRestClient.CommentCatalog(request, (queue, response) =>
            {
                // All work happens on the main thread, because the callback updates a bound
                // collection and shows alerts.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }

                    // Any non-null message, including an empty one, ends the callback before rows
                    // are added.
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    foreach (var row in response.Records)
                    {
                        Records.Add(row);
                    }
                    
                    // This assigns a reference, not a copy, so later changes to Records are
                    // visible through the service.
                    Services.ContactManagement.Records = Records;
                });
            });
        }
    }
}
