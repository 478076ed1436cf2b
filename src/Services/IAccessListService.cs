/*
 * Declares an access list that can be cleared, added to, queried and set. The string and
 * AccessControlListEnums overloads exist for each operation, AddAccess also takes an AccessList,
 * and every add and set returns a bool.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Enums;

namespace ZendaDex.Core.Services
{
    public interface IAccessListService
    {
        void ClearAccessList();
        bool AddAccess(string access);
        bool AddAccess(AccessControlListEnums access);
        bool AddAccess(AccessList access);
        bool HasAccess(string access);
        bool HasAccess(AccessControlListEnums access);
        bool SetAccess(string access, bool status);
        bool SetAccess(AccessControlListEnums access, bool status);
    }
}
