using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The white-label sign-in page opened again after a password change.
    /// </summary>
    public class WhiteLabelLoginPageView : WhiteLabelLoginView
    {
        public WhiteLabelLoginPageView(IAppServices service) : base(service)
        {
        }
    }
}
