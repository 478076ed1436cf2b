/*
 * Holds one named environment's settings: the API endpoint and keys, the REST timeout, which menus
 * and scanners are enabled, a default login, linked websites, logging switches and photo settings.
 * Default merges a fallback environment into this one in place, so a partly filled environment
 * inherits whatever it leaves blank. The merge takes strings from the fallback only when they are
 * null or empty here, and takes the timeout only when it is zero or negative here. The listed
 * boolean switches end up true when either side is true.
 */
using System;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Models
{
    public class Environment
    {
        #region Config File Parameters
        //EnvironmentData
        public string EnvironmentName { get; set; }

        //Defaults
        public string ApiEndpoint { get; set; }
        public string EndpointName { get; set; }
        public string PassKey { get; set; }
        public string ApiLiveDomain { get; set; }
        public string ApiVersion { get; set; }
        public int RestTimeout { get; set; }
        public bool DebugConsoleMenu { get; set; }
        public bool CrashReportingConsoleMenu { get; set; }
        public bool SettingsMenu { get; set; }
        public bool HelpMenu { get; set; }
        public bool FeedbackMenu { get; set; }
        public bool ContactusMenu { get; set; }
        public bool JsonTestFormMenu { get; set; }
        public bool ScanApiQREnabled { get; set; }
        public bool ScanDriversLicense { get; set; }
        public bool InfoMenu { get; set; }

        //API Key
        public string ApiKey { get; set; }

        //Default User
        public string DefaultUser { get; set; }
        public string DefaultPassword { get; set; }

        //Websites that Display
        public string HomeWebSite { get; set; }
        public string FeedbackWebSite { get; set; }
        public string ContactusWebSite { get; set; }
        public string HelpWebSite { get; set; }

        public bool LogCatEnabled { get; set; }

        public bool FiddlerEnabled { get; set; }

        public string PhotoWidths { get; set; }

        public string PhotoQuaility { get; set; }

        #endregion Config File Parameters

        #region Public Methods

        /// <summary>
        /// Changes and returns this same instance, so calls can be chained; the fallback is only
        /// read. Example: if ApiEndpoint is empty here and set in _default, the fallback's value is
        /// copied, but a non-empty value here is kept.
        /// </summary>
        public Environment Default(Environment _default)
        {
            // With no fallback there is nothing to merge, and the instance comes back unchanged.
            if (_default == null)
            {
                return this;
            }

            if (string.IsNullOrEmpty(this.ApiEndpoint))
            {
                this.ApiEndpoint = _default.ApiEndpoint;
            }

            if (string.IsNullOrEmpty(this.EndpointName))
            {
                this.EndpointName = _default.EndpointName;
            }

            if (string.IsNullOrEmpty(this.PassKey))
            {
                this.PassKey = _default.PassKey;
            }

            if (string.IsNullOrEmpty(this.ApiLiveDomain))
            {
                this.ApiLiveDomain = _default.ApiLiveDomain;
            }

            if (string.IsNullOrEmpty(this.ApiKey))
            {
                this.ApiKey = _default.ApiKey;
            }

            if (string.IsNullOrEmpty(this.ApiVersion))
            {
                this.ApiVersion = _default.ApiVersion;
            }

            // A timeout of zero or below counts as unset; the fallback's value is then copied as
            // is, even if it is also zero or below.
            if (this.RestTimeout <= 0)
            {
                this.RestTimeout = _default.RestTimeout;
            }

            // Each of these switches takes the fallback's true when that is set and otherwise
            // keeps its own value, which amounts to a logical OR: false here with true in the
            // fallback gives true, while true here survives a false fallback.
            this.DebugConsoleMenu = _default.DebugConsoleMenu ? _default.DebugConsoleMenu : this.DebugConsoleMenu;
            this.CrashReportingConsoleMenu = _default.CrashReportingConsoleMenu ? _default.CrashReportingConsoleMenu : this.CrashReportingConsoleMenu;
            this.SettingsMenu = _default.SettingsMenu ? _default.SettingsMenu : this.SettingsMenu;
            this.HelpMenu = _default.HelpMenu ? _default.HelpMenu : this.HelpMenu;
            this.FeedbackMenu = _default.FeedbackMenu ? _default.FeedbackMenu : this.FeedbackMenu;
            this.ContactusMenu = _default.ContactusMenu ? _default.ContactusMenu : this.ContactusMenu;
            this.JsonTestFormMenu = _default.JsonTestFormMenu ? _default.JsonTestFormMenu : this.JsonTestFormMenu;
            this.ScanApiQREnabled = _default.ScanApiQREnabled ? _default.ScanApiQREnabled : this.ScanApiQREnabled;
            this.ScanDriversLicense = _default.ScanDriversLicense ? _default.ScanDriversLicense: this.ScanDriversLicense;

            // User and password are checked separately, so an environment that names its own user
            // but leaves the password blank keeps its user and gets the fallback password.
            if (string.IsNullOrEmpty(this.DefaultUser))
            {
                this.DefaultUser = _default.DefaultUser;
            }

            if (string.IsNullOrEmpty(this.DefaultPassword))
            {
                this.DefaultPassword = _default.DefaultPassword;
            }

            if (string.IsNullOrEmpty(this.HomeWebSite))
            {
                this.HomeWebSite = _default.HomeWebSite;
            }

            if (string.IsNullOrEmpty(this.FeedbackWebSite))
            {
                this.FeedbackWebSite = _default.FeedbackWebSite;
            }

            if (string.IsNullOrEmpty(this.ContactusWebSite))
            {
                this.ContactusWebSite = _default.ContactusWebSite;
            }

            if (string.IsNullOrEmpty(this.HelpWebSite))
            {
                this.HelpWebSite = _default.HelpWebSite;
            }

            // Both logging switches merge in the same OR-like way as the menu switches above.
            this.LogCatEnabled = _default.LogCatEnabled ? _default.LogCatEnabled : this.LogCatEnabled;

            this.FiddlerEnabled = _default.FiddlerEnabled ? _default.FiddlerEnabled : this.FiddlerEnabled;

            // Photo settings stay raw strings; nothing here parses them.
            if (string.IsNullOrEmpty(this.PhotoWidths))
            {
                this.PhotoWidths = _default.PhotoWidths;
            }

            if (string.IsNullOrEmpty(this.PhotoQuaility))
            {
                this.PhotoQuaility = _default.PhotoQuaility;
            }
             
            return this;
        }

        #endregion
    }
}
