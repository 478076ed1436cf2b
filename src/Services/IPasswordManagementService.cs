/*
 * Declares asynchronous password operations keyed by username. Each returns a Task<bool> and takes
 * an optional two-string callback that defaults to null.
 */
using System;
using System.Threading.Tasks;

namespace ZendaDex.Core.Services
{
    public interface IPasswordManagementService
    {
        Task<bool> Status(string username, Action<string, string> callBack = null);
        /// <summary>
        /// Change and VerifyCode also take a password token along with the username.
        /// </summary>
        Task<bool> Change(string username, string PasswordToken, string password, Action<string, string> callBack = null);
        Task<bool> VerifyCode(string username, string passwordToken, Action<string, string> callBack = null);
        Task<bool> Forgot(string username, Action<string, string> callBack = null);
        Task<bool> Enable(string username, Action<string, string> callBack = null);
    }
}
