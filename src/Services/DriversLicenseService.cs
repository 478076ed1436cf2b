/*
 * Turns a scanned ID barcode string into an IdentificationCard and exposes nine fixed DL_* fields
 * from it, either as a JsonDriversModel or as a string dictionary. Parse stores the card in
 * identificationCard, and both getters read only that stored card, so Parse must run before either
 * getter. Until then, both getters return null.
 */
using System.Collections.Generic;
using System.Linq;
using ZendaDex.Core.Models;
using IdParser;
using Newtonsoft.Json;

namespace ZendaDex.Core.Services
{
    public class DriversLicenseService : BaseService, IDriversLicenseService
    {
        public IdentificationCard identificationCard { get; private set; }

        /// <summary>
        /// Replaces the stored card on every call, so the getters always reflect the most recent
        /// parse. The default validation level is Strict.
        /// </summary>
        public IdentificationCard Parse(string info, Validation validationLevel = Validation.Strict)
        {
            identificationCard = Barcode.Parse(info, validationLevel);
            return identificationCard;
        }

        public JsonDriversModel GetDriversModel()
        {
            if (identificationCard == null)
                return null;

            // For the names Ana and Ruiz, DL_FULLNAME becomes "Ana Ruiz". When Name is null, the
            // interpolation yields a single space. DL_BIRTHDAY uses the current culture's short
            // date pattern.
            var result = new JsonDriversModel()
            {
                DL_FULLNAME = $"{identificationCard?.Name?.First} {identificationCard?.Name?.Last}",
                DL_FIRSTNAME = identificationCard?.Name?.First,
                DL_LASTNAME = identificationCard?.Name?.Last,
                DL_ADDRESS = identificationCard?.Address?.StreetLine1,
                DL_CITY = identificationCard?.Address?.City,
                DL_STATE = identificationCard?.Address?.JurisdictionCode,
                DL_ZIP = identificationCard?.Address?.PostalCode,
                DL_NUM = identificationCard?.IdNumber,
                DL_BIRTHDAY = identificationCard?.DateOfBirth.ToShortDateString(),
            };

            return result;
        }

        public Dictionary<string, string> GetDriversMap()
        {
            if (identificationCard == null)
                return null;

            // Holds the same keys and values as GetDriversModel, so a field added to one should be
            // added to the other.
            var result = new Dictionary<string, string>()
            {
                { "DL_FULLNAME" , $"{identificationCard?.Name?.First} {identificationCard?.Name?.Last}" },
                { "DL_FIRSTNAME" , identificationCard?.Name?.First },
                { "DL_LASTNAME" , identificationCard?.Name?.Last },
                { "DL_ADDRESS" , identificationCard?.Address?.StreetLine1 },
                { "DL_CITY" , identificationCard?.Address?.City },
                { "DL_STATE" , identificationCard?.Address?.JurisdictionCode },
                { "DL_ZIP" , identificationCard?.Address?.PostalCode },
                { "DL_NUM" , identificationCard?.IdNumber },
                { "DL_BIRTHDAY" ,identificationCard?.DateOfBirth.ToShortDateString() },
            };

            return result;
        }
    }
}
