namespace ZendaDex.Core.Services
{
    using Newtonsoft.Json;
    using Plugin.Settings;
    using Plugin.Settings.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
    using ZendaDex.Core.Enums;
    using ZendaDex.Core.Extensions;
    using ZendaDex.Core.Models;
    using Xamarin.Essentials;
    using LocationInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.LocationInfo;

    /// <summary>
    /// Cache service.
    /// </summary>
    public class CacheService : BaseService, ICacheService
    {
        #region Life cycle

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:ZendaDex.Core.Services.CacheService"/> class.
        /// </summary>
        /// <param name="services">Services.</param>
        public CacheService(IAppServices services)
            : base(services)
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// In-memory copies of the JSON settings below; null means not yet read, so each getter
        /// parses the stored string once.
        /// </summary>
        private List<WhiteLabelProfile> _WhiteLabelProfiles;
        private UserDetails _UserDetails;
        private List<LocationInfo> _Locations;
        private ObservableCollection<InventoryLookupModel> _PhysicalInvRecords;

        #endregion

        #region Properties

        /// <summary>
        /// Settings
        /// </summary>
        /// <value>The application settings.</value>
        static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Resets the login.
        /// </summary>
        public void ResetLogin()
        {
            // IsSuperAdmin lives only in memory, while IsAdmin and both tokens are persisted, so
            // all four are reset here together with the REST client's login state.
            this.IsAdmin = false;
            this.IsSuperAdmin = false;
            this.AuthToken = "";
            this.OAuthToken = "";

            this.Services.MobileRestClient.ResetLogin();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:ZendaDex.Core.Services.CacheService"/> is admin.
        /// </summary>
        /// <value><c>true</c> if is admin; otherwise, <c>false</c>.</value>
        public bool IsAdmin
        {
            // Persisted in device settings, so the flag survives restarts until ResetLogin clears
            // it.
            get { return AppSettings.GetValueOrDefault(key: "IsAdmin_key", defaultValue: false); }
            set { AppSettings.AddOrUpdateValue(key: "IsAdmin_key", value: value); }
        }

        /// <summary>
        /// Flags super admin attribute for menu items that should only be displayed to super admins.
        /// </summary>
        /// <value><c>true</c> if is super admin; otherwise, <c>false</c>.</value>
        public bool IsSuperAdmin { get; set; }

        /// <summary>
        /// Deep Link To A Specific Training Video
        /// </summary>
        /// <value>The <c>string</c> URL of the training video</value>
        public string TrainingVideoLink { get; set; }

        /// <summary>
        /// Gets or sets the push action key.
        /// </summary>
        /// <value>The push action key.</value>
        public string PushActionKey
        {
            get { return AppSettings.GetValueOrDefault(key: "PushActionKey_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "PushActionKey_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the white label profiles.
        /// </summary>
        /// <value>The white label profiles.</value>
        public List<WhiteLabelProfile> WhiteLabelProfiles
        {
            get
            {
                // Once cached, later changes made to the stored string directly are not seen.
                if (this._WhiteLabelProfiles != null)
                {
                    return this._WhiteLabelProfiles;
                }

                try
                {
                    string s = AppSettings.GetValueOrDefault(key: "WhiteLabelProfiles_key", defaultValue: string.Empty);
                    // An empty string means nothing was stored yet and is never parsed.
                    if (!string.IsNullOrEmpty(value: s))
                    {
                        this._WhiteLabelProfiles =
                            JsonConvert.DeserializeObject<List<WhiteLabelProfile>>(value: s);
                    }

                    // JSON "null" deserializes to null, so callers always get a list, even an
                    // empty one.
                    if (this._WhiteLabelProfiles == null)
                    {
                        this._WhiteLabelProfiles = new List<WhiteLabelProfile>();
                    }
                }
                catch (Exception ex)
                {
                    // Bad stored JSON is reported as a crash and replaced by an empty list, but
                    // only in memory; the stored string stays as it was.
                    this._WhiteLabelProfiles = new List<WhiteLabelProfile>();
                    this.Services.Crash.Push(message: ex.ToString());
                }

                return this._WhiteLabelProfiles;
            }
            set
            {
                // Persists first, then replaces the cache; a null value is stored as "null" and
                // reads back as an empty list.
                var j = JsonConvert.SerializeObject(value: value);
                AppSettings.AddOrUpdateValue(key: "WhiteLabelProfiles_key", value: j);
                this._WhiteLabelProfiles = value;
            }
        }

        /// <summary>
        /// Gets or sets the push token.
        /// </summary>
        /// <value>The push token.</value>
        public string PushToken
        {
            get { return AppSettings.GetValueOrDefault(key: "pushtoken_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "pushtoken_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username
        {
            get { return AppSettings.GetValueOrDefault(key: "username_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "username_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the user details.
        /// </summary>
        /// <value>The user details.</value>
        public UserDetails UserDetails
        {
            get
            {
                // Same lazy JSON pattern as WhiteLabelProfiles: empty, "null" or invalid data all
                // give a new, empty UserDetails.
                if (this._UserDetails != null)
                {
                    return this._UserDetails;
                }

                try
                {
                    string s = AppSettings.GetValueOrDefault(key: "UserDetails_key", defaultValue: string.Empty);
                    if (!string.IsNullOrEmpty(value: s))
                    {
                        this._UserDetails = JsonConvert.DeserializeObject<UserDetails>(value: s);
                    }

                    if (this._UserDetails == null)
                    {
                        this._UserDetails = new UserDetails();
                    }
                }
                catch (Exception ex)
                {
                    this._UserDetails = new UserDetails();
                    this.Services.Crash.Push(message: ex.ToString());
                }

                return this._UserDetails;
            }
            set
            {
                var j = JsonConvert.SerializeObject(value: value);
                AppSettings.AddOrUpdateValue(key: "UserDetails_key", value: j);
                this._UserDetails = value;
            }
        }

        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        /// <value>The locations.</value>
        public List<LocationInfo> Locations
        {
            get
            {
                // Lazy JSON list; empty, "null" or unparsable data all give an empty list.
                if (this._Locations != null)
                {
                    return this._Locations;
                }

                try
                {
                    string s = AppSettings.GetValueOrDefault(key: "Locations_key", defaultValue: string.Empty);
                    if (!string.IsNullOrEmpty(value: s))
                    {
                        this._Locations = JsonConvert.DeserializeObject<List<LocationInfo>>(value: s);
                    }

                    if (this._Locations == null)
                    {
                        this._Locations = new List<LocationInfo>();
                    }
                }
                catch (Exception ex)
                {
                    this._Locations = new List<LocationInfo>();
                    this.Services.Crash.Push(message: ex.ToString());
                }

                return this._Locations;
            }
            set
            {
                var j = JsonConvert.SerializeObject(value: value);
                AppSettings.AddOrUpdateValue(key: "Locations_key", value: j);
                this._Locations = value;
            }
        }

        /// <summary>
        /// Gets or sets the physical inv records.
        /// </summary>
        /// <value>The physical inv records.</value>
        public ObservableCollection<InventoryLookupModel> PhysicalInvRecords
        {
            get
            {
                // Lazy JSON collection. Changes made to the returned collection are not saved
                // until the setter is called again.
                if (this._PhysicalInvRecords != null)
                {
                    return this._PhysicalInvRecords;
                }

                try
                {
                    string s = AppSettings.GetValueOrDefault(key: "PhysicalInvRecords_key",
                        defaultValue: string.Empty);
                    if (!string.IsNullOrEmpty(value: s))
                    {
                        this._PhysicalInvRecords =
                            JsonConvert.DeserializeObject<ObservableCollection<InventoryLookupModel>>(value: s);
                    }

                    if (this._PhysicalInvRecords == null)
                    {
                        this._PhysicalInvRecords = new ObservableCollection<InventoryLookupModel>();
                    }
                }
                catch (Exception ex)
                {
                    this._PhysicalInvRecords = new ObservableCollection<InventoryLookupModel>();
                    this.Services.Crash.Push(message: ex.ToString());
                }

                return this._PhysicalInvRecords;
            }
            set
            {
                var j = JsonConvert.SerializeObject(value: value);
                AppSettings.AddOrUpdateValue(key: "PhysicalInvRecords_key", value: j);
                this._PhysicalInvRecords = value;
            }
        }
        
        
        /// <summary>
        /// Gets or sets the auth token.
        /// </summary>
        /// <value>The auth token.</value>
        public string AuthToken
        {
            get { return AppSettings.GetValueOrDefault(key: "AuthToken_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "AuthToken_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the time slept.
        /// </summary>
        /// <value>The time slept.</value>
        public DateTime TimeSlept
        {
            get
            {
                return AppSettings.GetValueOrDefault(
                    key: "TimeSlept_key",
                    defaultValue: default(DateTime));
            }
            set
            {
                // Stored in UTC. Before anything is stored, the getter returns default(DateTime).
                AppSettings.AddOrUpdateValue(key: "TimeSlept_key",
                    value: value.ToUniversalTime());
            }
        }

        /// <summary>
        /// Gets or sets the physical inventory loc.
        /// </summary>
        /// <value>The physical inventory loc.</value>
        public string PhysicalInventoryLoc
        {
            get
            {
                return AppSettings.GetValueOrDefault(key: "PhysicalInventoryLoc_key",
                    defaultValue: string.Empty);
            }
            set { AppSettings.AddOrUpdateValue(key: "PhysicalInventoryLoc_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the client location.
        /// </summary>
        /// <value>The client location.</value>
        public string ClientLocation
        {
            get { return AppSettings.GetValueOrDefault(key: "ClientLocation_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "ClientLocation_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the taxing authority name.
        /// </summary>
        /// <value>The taxing authority name.</value>
        public string TaxAuthorityName
        {
            get { return AppSettings.GetValueOrDefault(key: "TaxAuthorityName_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "TaxAuthorityName_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the o auth token.
        /// </summary>
        /// <value>The o auth token.</value>
        public string OAuthToken
        {
            get { return AppSettings.GetValueOrDefault(key: "OAuthToken_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "OAuthToken_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the scanner position.
        /// </summary>
        /// <value>The scanner position.</value>
        public string ScannerPosition
        {
            get { return AppSettings.GetValueOrDefault(key: "ScannerPosition_key", defaultValue: string.Empty); }
            set { AppSettings.AddOrUpdateValue(key: "ScannerPosition_key", value: value); }
        }

        /// <summary>
        /// Gets or sets the name of the endpoint.
        /// </summary>
        /// <value>The name of the endpoint.</value>
        public string EndpointName
        {
            get
            {
                // The settings key uses "_Key" (capital K), unlike most keys here, and must stay
                // unchanged to read existing data.
                var endpointName = AppSettings.GetValueOrDefault(key: "EndpointName_Key", defaultValue: string.Empty);
                if (endpointName.IsEmpty())
                {
                    // On first read the environment default is written back, so later reads keep
                    // it even if the environment changes.
                    this.EndpointName = endpointName = this.Services.Environment.Environment.EndpointName;
                }
                return endpointName;
            }
            // A null value stores the environment default instead.
            set { AppSettings.AddOrUpdateValue(key: "EndpointName_Key", value: value ?? this.Services.Environment.Environment.EndpointName); }
        }

        /// <summary>
        /// Gets or sets the API endpoint.
        /// </summary>
        /// <value>The API endpoint.</value>
        public string ApiEndpoint
        {
            get
            {
                var endpoint = AppSettings.GetValueOrDefault(key: "ApiEndpoint_Key", defaultValue: string.Empty);
                if (endpoint.IsEmpty())
                {
                    // Same write-back of the environment default as EndpointName, so the value
                    // stays fixed after the first read.
                    this.ApiEndpoint = endpoint = this.Services.Environment.Environment.ApiEndpoint;
                }
                return endpoint;
            }
            set { AppSettings.AddOrUpdateValue(key: "ApiEndpoint_Key", value: value ?? this.Services.Environment.Environment.ApiEndpoint); }
        }

        /// <summary>
        /// Gets or sets the API key.
        /// </summary>
        /// <value>The API key.</value>
        public string ApiKey
        {
            get
            {
                var key = AppSettings.GetValueOrDefault(key: "ApiKey_Key", defaultValue: string.Empty);
                if (key.IsEmpty())
                {
                    // Same write-back of the environment default as EndpointName.
                    this.ApiKey = key = this.Services.Environment.Environment.ApiKey;
                }
                return key;
            }
            set { AppSettings.AddOrUpdateValue(key: "ApiKey_Key", value: value ?? this.Services.Environment.Environment.ApiKey); }
        }

        /// <summary>
        /// Gets or sets the default scanner mode.
        /// </summary>
        /// <value>The default scanner mode.</value>
        public bool DefaultScannerMode
        {
            get { return AppSettings.GetValueOrDefault(key: "DefaultScannerMode_key", defaultValue: false); }
            set { AppSettings.AddOrUpdateValue(key: "DefaultScannerMode_key", value: value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance physical prompt for qty.
        /// </summary>
        /// <value><c>true</c> if instance physical prompt for qty; otherwise, <c>false</c>.</value>
        public bool PhysicalPromptForQty
        {
            get { return AppSettings.GetValueOrDefault(key: "PhysicalPromptForQty_key", defaultValue: false); }
            set { AppSettings.AddOrUpdateValue(key: "PhysicalPromptForQty_key", value: value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance enable biometrics.
        /// </summary>
        /// <value><c>true</c> if instance enable biometrics; otherwise, <c>false</c>.</value>
        public bool EnableBiometrics
        {
            get { return AppSettings.GetValueOrDefault(key: "EnableBiometrics_key", defaultValue: false); }
            set { AppSettings.AddOrUpdateValue(key: "EnableBiometrics_key", value: value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance plan code restrict.
        /// </summary>
        /// <value><c>true</c> if instance plan code restrict; otherwise, <c>false</c>.</value>
        public bool PlanCodeRestrict
        {
            get { return AppSettings.GetValueOrDefault(key: "PlanCodeRestrict_key", defaultValue: false); }
            set { AppSettings.AddOrUpdateValue(key: "PlanCodeRestrict_key", value: value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is staging.
        /// </summary>
        /// <value><c>true</c> if instance is staging; otherwise, <c>false</c>.</value>
        public bool IsStaging
        {
            // Unlike the other keys, this one has no "_key" suffix.
            get { return AppSettings.GetValueOrDefault(key: "IsStaging", defaultValue: false); }
            set { AppSettings.AddOrUpdateValue(key: "IsStaging", value: value); }
        }

        /// <summary>
        /// Gets or sets the crashlog.
        /// </summary>
        /// <value>The crashlog.</value>
        public List<Crash> CrashLogs
        {
            get
            {
                // Unlike the lists above, this is never cached, so every read parses the stored
                // JSON again.
                List<Crash> CrashList = null;

                try
                {
                    string s = AppSettings.GetValueOrDefault(key: "crashlogs_key", defaultValue: string.Empty);
                    if (!string.IsNullOrEmpty(value: s))
                    {
                        CrashList = JsonConvert.DeserializeObject<List<Crash>>(value: s);
                    }

                    if (CrashList == null)
                    {
                        // Writes an empty list back so later reads find valid JSON.
                        this.CrashLogs = CrashList = new List<Crash>();
                    }
                }
                catch (Exception ex)
                {
                    // Parse failures reset the stored log to empty, which drops the stored
                    // crashes. Pushing through Crash then adds to the service's own list, not to
                    // this one.
                    this.CrashLogs = CrashList = new List<Crash>();
                    this.Services.Crash.Push(message: ex.ToString());

                    return this.CrashLogs;
                }

                return CrashList;
            }
            set
            {
                string v = JsonConvert.SerializeObject(value: value);
                AppSettings.AddOrUpdateValue(key: "crashlogs_key", value: v);
            }
        }

        /// <summary>
        /// Gets or sets the access control list.
        /// </summary>
        /// <value>The access control list.</value>
        public List<AccessControlListEnums> AccessControlList
        {
            get
            {
                // Not cached; it re-parses on every read and writes back an empty list when
                // nothing valid is stored.
                List<AccessControlListEnums> AccessControlList = null;

                try
                {
                    string s = AppSettings.GetValueOrDefault(key: "accessControlList_key", defaultValue: string.Empty);
                    if (!string.IsNullOrEmpty(value: s))
                    {
                        AccessControlList = JsonConvert.DeserializeObject<List<AccessControlListEnums>>(value: s);
                    }

                    if (AccessControlList == null)
                    {
                        this.AccessControlList = AccessControlList = new List<AccessControlListEnums>();
                    }
                }
                catch (Exception ex)
                {
                    // Invalid stored data is overwritten with an empty list and reported as a
                    // crash.
                    this.AccessControlList = AccessControlList = new List<AccessControlListEnums>();
                    this.Services.Crash.Push(message: ex.ToString());

                    return this.AccessControlList;
                }

                return AccessControlList;
            }
            set
            {
                string v = JsonConvert.SerializeObject(value: value);
                AppSettings.AddOrUpdateValue(key: "accessControlList_key", value: v);
            }
        }

        #endregion
    }
}
