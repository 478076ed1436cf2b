using Android.App;
using Android.Widget;

namespace ZendaDex.Core.Services
{
    public class ToastService : BaseService, IToastService
    {
        public ToastService(IAppServices services) : base(services) { }
       
        public void ShowToast(string message)
        {
            // The message is passed through string.Format with no arguments, so braces in it are
            // read as format syntax.
            Android.Widget.Toast.MakeText(Application.Context, string.Format(message), ToastLength.Short).Show();
        }

    }

}
