/*
 * Holds app-wide cached state as settable properties: tokens, the endpoint and key, admin flags,
 * user details, locations, white-label profiles, crash logs, scanner and inventory settings, and
 * an access control list. ResetLogin is the only method.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Services
{
    public interface ICacheService
    {
        string AuthToken { get; set; }
        string OAuthToken { get; set; }
        string PushToken { get; set; }
        string PushActionKey { get; set; }
        bool IsAdmin { get; set; }
        /// <summary>
        /// IsAdmin and IsSuperAdmin are independent flags, and nothing in the contract derives one
        /// from the other.
        /// </summary>
        bool IsSuperAdmin { get; set; }

        List<Crash> CrashLogs { get; set; }

        string ApiEndpoint { get; set; }
        string EndpointName { get; set; }
        string ApiKey { get; set; }

        /// <summary>
        /// This is a DateTime, unlike the string and bool settings around it.
        /// </summary>
        DateTime TimeSlept { get; set; }

        void ResetLogin();

        bool EnableBiometrics { get; set; }
        string ScannerPosition { get; set; }
        string PhysicalInventoryLoc { get; set; }
        string ClientLocation { get; set; }
        string TaxAuthorityName { get; set; }
        bool DefaultScannerMode { get; set; }
        bool PhysicalPromptForQty { get; set; }
        bool PlanCodeRestrict { get; set; }
        string Username { get; set; }

        UserDetails UserDetails { get; set; }
        List<LocationInfo> Locations { get; set; }
        List<WhiteLabelProfile> WhiteLabelProfiles { get; set; }
        /// <summary>
        /// These records are observable, so views bound to this collection see items added and
        /// removed.
        /// </summary>
        ObservableCollection<InventoryLookupModel> PhysicalInvRecords { get; set; }

        /// <summary>
        /// This list of enum values is separate from IAccessListService, and the contract keeps no
        /// link between the two.
        /// </summary>
        List<AccessControlListEnums> AccessControlList { get; set; }
        bool IsStaging { get; set; }
        string TrainingVideoLink { get; set; }
    }
}
