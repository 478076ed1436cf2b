using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using DatabaseInfo = ZendaDex.Core.AIMSiRestClient.RestRequestModels.DatabaseInfo;
using SubmitErrorLog = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitErrorLog;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Info console: the device, environment and branding as text, the database name from the
    /// server, and a Submit that sends the text to the server's error log.
    /// </summary>
    public class InfoViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public InfoViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem SubmitButton { get; set; }

        string _InfoLogTxt;
        public string InfoLogTxt
        {
            get { return _InfoLogTxt; }
            set { OnPropertyChanged(_InfoLogTxt = value); }
        }

        string _DbName;
        public string DbName
        {
            get { return _DbName; }
            set { OnPropertyChanged(_DbName = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnSubmit => new Command(SubmitCommand);

        /// <summary>
        /// Sends the console text to the server and tells the user the number it was logged under.
        /// </summary>
        public void SubmitCommand()
        {
            if (InfoLogTxt.IsEmpty() || IsLoading)
            {
                return;
            }

            IsLoading = true;
            var request = new SubmitErrorLog { ErrorLog = InfoLogTxt };
            Services.MobileRestClient.SubmitErrorLog(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Status == null || !response.Status.ErrorMessage.IsEmpty())
                    {
                        Error = response?.Status?.ErrorMessage ?? "The log could not be sent.";
                        await ContentPage.DisplayAlert("Info", Error, "Ok");
                        return;
                    }
                    Error = "";
                    await ContentPage.DisplayAlert("Info", "The log was sent as number " + response.Result + ".", "Ok");
                });
            });
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Asks the server for its database; once the answer arrives the name goes into DbName and
        /// into the console text.
        /// </summary>
        public void GetDatabaseInfo()
        {
            Services.MobileRestClient.DatabaseInfo(new DatabaseInfo(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (response?.Status == null || !response.Status.ErrorMessage.IsEmpty())
                    {
                        return;
                    }
                    var shown = "Database Name: " + DbName + "\n";
                    DbName = response.Name;
                    InfoLogTxt = InfoLogTxt?.Replace(shown, "Database Name: " + DbName + "\n");
                });
            });
        }
        #endregion
    }
}
