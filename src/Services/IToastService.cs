/*
 * Declares one method that shows a toast containing the given message text.
 */
namespace ZendaDex.Core.Services
{
    public interface IToastService
    {
        void ShowToast(string message);
    }
}
