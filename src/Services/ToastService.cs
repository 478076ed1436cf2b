using Android.App;
using Android.Widget;

namespace ZendaDex.Core.Services
{
    public class ToastService : BaseService, IToastService
    {
        public ToastService(IAppServices services) : base(services) { }
       
        public void ShowToast(string message)
        {
            // The message is shown as given, so braces in it are kept as literal text.
            Android.Widget.Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }

    }

}
