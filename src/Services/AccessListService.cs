/*
 * Keeps the user's granted access values as a list of access-control enum values held in the cache
 * service. Both constructors take the cache's list, each add writes the list back to the cache,
 * and lookups test whether a value is in it. String inputs are first turned into an enum by an
 * extension method and then passed to the enum overloads.
 */
using System.Collections.Generic;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using AccessControlListEnums = ZendaDex.Core.Enums.AccessControlListEnums;


namespace ZendaDex.Core.Services
{
    public class AccessListService : BaseService, IAccessListService
    {
        /// <summary>
        /// Set from Services.Cache.AccessControlList at construction and assigned back to the cache
        /// after each add.
        /// </summary>
        List<AccessControlListEnums> AccessControlList;

        public AccessListService(IAppServices services) : base(services)
        {
            AccessControlList = Services.Cache.AccessControlList;
        }
        public AccessListService()
        {
            // Services comes from IOC.Services through the BaseService parameterless constructor,
            // so that must already be set when this runs.
            AccessControlList = Services.Cache.AccessControlList;
        }

        public void ClearAccessList()
        {
            AccessControlList.Clear();
        }

        public bool AddAccess(string access)
        {
            var auth = access.GetAccessControlListEnums();
            return AddAccess(auth);
        }

        public bool AddAccess(AccessControlListEnums access)
        {
            if (!AccessControlList.Contains(access))
            {
                AccessControlList.Add(access);
            }

            Services.Cache.AccessControlList = AccessControlList;
            // The result means "the list is non-empty", not "this call added something". Adding a
            // value that is already present still returns true.
            return (AccessControlList.Count == 0) ? false : true;
        }

        public bool AddAccess(AccessList access)
        {
            // A null AccessList, a null ProgramList or an empty ProgramList adds nothing. The
            // return value then only reports whether earlier entries exist.
            if (access != null && access.ProgramList != null && access.ProgramList.Count > 0)
            {
                foreach (var auth in access.ProgramList)
                {
                    // Each entry goes through a single-item overload, so a value repeated in
                    // ProgramList is stored once.
                    AddAccess(auth);
                }
            }

            Services.Cache.AccessControlList = AccessControlList;
            return (AccessControlList.Count == 0) ? false : true;
        }

        public bool HasAccess(string access)
        {
            var auth = access.GetAccessControlListEnums();
            return HasAccess(auth);
        }

        public bool HasAccess(AccessControlListEnums access)
        {
            return AccessControlList.Contains(access);
        }

        public bool SetAccess(string access, bool status)
        {
            return false;
        }

        public bool SetAccess(AccessControlListEnums access, bool status)
        {
            return false;
        }
    }
}
