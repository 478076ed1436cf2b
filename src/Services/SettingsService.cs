/*
 * Persists the REST token, its save time and a device identifier through the cross-platform
 * settings plugin. It derives whether the token has expired from those stored values.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace ZendaDex.Core.Services
{
    public class SettingsService : BaseService, ISettingsService
    {
        #region Setting Constants

        const string TokenKey = "token_key";
        const string TokenTimeKey = "tokentime_key";
        const string UDIDKey = "udid_key";

        static readonly string TokenDefault = string.Empty;
        /// <summary>
        /// Evaluated once when the class is initialised, so a missing stored time reads as 30 days
        /// old and counts as expired.
        /// </summary>
        static readonly DateTime TokenTimeDefault = DateTime.Now.AddDays(-30);
        static readonly string UDIDDefault = string.Empty;

        #endregion

        #region Setting Properties

        static ISettings AppSettings => CrossSettings.Current;

        public string RestToken
        {
            get => AppSettings.GetValueOrDefault(TokenKey, TokenDefault);
            set => AppSettings.AddOrUpdateValue(TokenKey, value);
        }

        public DateTime RestTokenTime
        {
            get => AppSettings.GetValueOrDefault(TokenTimeKey, TokenTimeDefault);
            set => AppSettings.AddOrUpdateValue(TokenTimeKey, value);
        }

        /// <summary>
        /// An empty token is always expired. Otherwise the token expires seven days after
        /// RestTokenTime: saved at noon on day 0, it is expired from just after noon on day 7.
        /// </summary>
        public bool IsTokenTimeExpired
        {
            get
            {
                if (string.IsNullOrEmpty(RestToken))
                {
                    return true;
                }
                return RestTokenTime.AddDays(7) < DateTime.Now;
            }
        }

        public string UDID
        {
            get
            {
                // The identifier is generated on first read and stored, so later reads return the
                // same value. Setting it to empty makes the next read generate a new one.
                var returnString = AppSettings.GetValueOrDefault(UDIDKey, UDIDDefault);
                if (String.IsNullOrEmpty(returnString))
                {
                    returnString = Guid.NewGuid().ToString();
                    AppSettings.AddOrUpdateValue(UDIDKey, returnString);
                }
                return returnString;
            }
            set => AppSettings.AddOrUpdateValue(UDIDKey, value);
        }

        #endregion
    }
}
