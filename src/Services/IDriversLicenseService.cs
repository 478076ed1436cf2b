/*
 * Parses license text at a chosen Validation level into an IdParser IdentificationCard. The card
 * is also offered as a JsonDriversModel or as a string map.
 */
using ZendaDex.Core.Models;
using IdParser;
using System.Collections.Generic;

namespace ZendaDex.Core.Services
{
    public interface IDriversLicenseService
    {
        IdentificationCard identificationCard { get; }

        IdentificationCard Parse(string info, Validation validationLevel);

        JsonDriversModel GetDriversModel();
        Dictionary<string, string> GetDriversMap();
    }
}
