using System;
using System.Threading.Tasks;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Password requests for a user, each sent as a Password call with its action. A call returns
    /// true when the server answers with no error message. The callback gets the status code and
    /// a message: the server's response text on success, its error message otherwise.
    /// </summary>
    public class PasswordManagementService : BaseService, IPasswordManagementService
    {
        #region Methods

        public Task<bool> Status(string username, Action<string, string> callBack = null)
        {
            return Send(new PasswordRequest { Action = "status", Username = username }, callBack);
        }

        public Task<bool> Change(string username, string PasswordToken, string password, Action<string, string> callBack = null)
        {
            return Send(new PasswordRequest { Action = "change", Username = username, PasswordToken = PasswordToken, Password = password }, callBack);
        }

        public Task<bool> VerifyCode(string username, string passwordToken, Action<string, string> callBack = null)
        {
            return Send(new PasswordRequest { Action = "verify", Username = username, PasswordToken = passwordToken }, callBack);
        }

        /// <summary>
        /// Asks the server to send the user a code for setting a new password.
        /// </summary>
        public Task<bool> Forgot(string username, Action<string, string> callBack = null)
        {
            return Send(new PasswordRequest { Action = "forgot", Username = username }, callBack);
        }

        public Task<bool> Enable(string username, Action<string, string> callBack = null)
        {
            return Send(new PasswordRequest { Action = "enable", Username = username }, callBack);
        }

        /// <summary>
        /// The client queues the request and answers through its callback, so the result is
        /// awaited there.
        /// </summary>
        private async Task<bool> Send(PasswordRequest request, Action<string, string> callBack)
        {
            var result = new TaskCompletionSource<bool>();

            await Services.MobileRestClient.Password(request, (queue, response) =>
            {
                var status = response?.Status;
                var ok = status != null && string.IsNullOrEmpty(status.ErrorMessage);
                var message = ok ? response.Response : (status?.ErrorMessage ?? "No response from the server.");
                callBack?.Invoke(status?.StatusCode ?? string.Empty, message ?? string.Empty);
                result.TrySetResult(ok);
            });

            return await result.Task;
        }

        #endregion
    }
}
