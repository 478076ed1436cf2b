// Stands in for IdParser.Barcode: parses the text of an AAMVA PDF417 barcode. The text starts
// with "@", line feed, record separator, carriage return, then the header: "ANSI " (or "AAMVA"),
// the issuer's 6-digit IIN, the 2-digit AAMVA version, from version 02 on a 2-digit jurisdiction
// version, the 2-digit number of subfiles and 10 characters per subfile (type, offset, length).
// Each subfile ("DL", "ID", "Z?") starts with its type and holds one element a line: a 3-letter
// element id followed by its value, e.g. "DCSSMITH".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IdParser
{
    /// <summary>
    /// Reads licence and ID card barcodes.
    /// </summary>
    public static class Barcode
    {
        #region [ Parse ]

        /// <summary>
        /// Parses barcode text into a DriversLicense (a "DL" subfile) or an IdentificationCard.
        /// </summary>
        public static IdentificationCard Parse(string rawPdf417Input, Validation validationLevel = Validation.Strict)
        {
            if (rawPdf417Input == null)
                throw new ArgumentNullException(nameof(rawPdf417Input));
            bool strict = validationLevel == Validation.Strict;

            var text = rawPdf417Input.Replace("\r\n", "\n").Replace('\r', '\n');
            var subfileTypes = new List<string>();
            int version = 0;
            string data = ReadHeader(text, subfileTypes, ref version);
            if (data == null)
            {
                if (strict)
                    throw new ArgumentException("The text has no AAMVA header (\"ANSI \" followed by the issuer number, version and subfiles).");
                data = text;
            }
            if (strict && !subfileTypes.Any(t => t == "DL" || t == "ID"))
                throw new ArgumentException("The barcode holds no DL or ID subfile.");

            var elements = ReadElements(data, subfileTypes);
            IdentificationCard card = subfileTypes.Contains("DL") || (subfileTypes.Count == 0 && elements.ContainsKey("DBA"))
                ? new DriversLicense()
                : new IdentificationCard();

            card.IdNumber = Get(elements, "DAQ");
            card.Name.Last = Get(elements, "DCS") ?? Get(elements, "DAB") ?? NamePart(Get(elements, "DAA"), 0);
            card.Name.First = Get(elements, "DAC") ?? NamePart(Get(elements, "DCT"), 0, ' ') ?? NamePart(Get(elements, "DAA"), 1);
            card.Address.StreetLine1 = Get(elements, "DAG");
            card.Address.City = Get(elements, "DAI");
            card.Address.JurisdictionCode = Get(elements, "DAJ");
            card.Address.PostalCode = PostalCode(Get(elements, "DAK"));

            var birth = Get(elements, "DBB");
            if (birth != null && TryDate(birth, out var dateOfBirth))
                card.DateOfBirth = dateOfBirth;
            else if (strict)
                throw new ArgumentException(birth == null ? "The barcode has no date of birth (DBB)." : "The date of birth (DBB) \"" + birth + "\" is not a date.");

            if (strict && string.IsNullOrEmpty(card.IdNumber))
                throw new ArgumentException("The barcode has no ID number (DAQ).");
            if (strict && string.IsNullOrEmpty(card.Name.Last))
                throw new ArgumentException("The barcode has no last name (DCS).");

            return card;
        }

        #endregion

        #region [ Helpers ]

        /// <summary>
        /// Reads the header and subfile designators; returns the text after them, or null when
        /// there is no header.
        /// </summary>
        static string ReadHeader(string text, List<string> subfileTypes, ref int version)
        {
            int start = text.IndexOf("ANSI ", StringComparison.Ordinal);
            if (start < 0)
                start = text.IndexOf("AAMVA", StringComparison.Ordinal);
            if (start < 0)
                return null;

            int pos = start + 5;
            if (!Digits(text, pos, 6) || !Digits(text, pos + 6, 2))
                return null;
            pos += 6;
            version = int.Parse(text.Substring(pos, 2), CultureInfo.InvariantCulture);
            pos += 2;
            if (version >= 2)
                pos += 2;
            if (!Digits(text, pos, 2))
                return null;
            int entries = int.Parse(text.Substring(pos, 2), CultureInfo.InvariantCulture);
            pos += 2;
            for (int i = 0; i < entries && pos + 10 <= text.Length; i++, pos += 10)
                subfileTypes.Add(text.Substring(pos, 2));
            return pos <= text.Length ? text.Substring(pos) : "";
        }

        /// <summary>
        /// One element a line; a line that opens a subfile starts with its type, which is dropped.
        /// Jurisdiction elements (ids starting with Z) are left out. The first value of an id wins.
        /// </summary>
        static Dictionary<string, string> ReadElements(string data, List<string> subfileTypes)
        {
            var elements = new Dictionary<string, string>();
            foreach (var raw in data.Split('\n'))
            {
                var line = raw.TrimStart(' ', '\t', '\u001e', '\u001c', '\u001d', '@');
                if (line.Length >= 5 && (subfileTypes.Contains(line.Substring(0, 2)) || line.StartsWith("DL") || line.StartsWith("ID"))
                    && IsElementId(line.Substring(2, 3)))
                    line = line.Substring(2);
                if (line.Length < 3 || !IsElementId(line.Substring(0, 3)) || line[0] == 'Z')
                    continue;
                var id = line.Substring(0, 3);
                if (!elements.ContainsKey(id))
                    elements[id] = line.Substring(3).Trim();
            }
            return elements;
        }

        static bool IsElementId(string id) => id.Length == 3 && (id[0] == 'D' || id[0] == 'Z') && id.All(c => c >= 'A' && c <= 'Z');

        static bool Digits(string text, int pos, int count) =>
            pos + count <= text.Length && text.Substring(pos, count).All(char.IsDigit);

        static string Get(Dictionary<string, string> elements, string id) =>
            elements.TryGetValue(id, out var value) && value.Length > 0 ? value : null;

        /// <summary>
        /// Part of a name field such as "SMITH,JOHN,Q" (last, first, middle).
        /// </summary>
        static string NamePart(string value, int index, char separator = ',')
        {
            if (value == null)
                return null;
            var parts = value.Split(new[] { separator, ',' }, StringSplitOptions.RemoveEmptyEntries);
            return index < parts.Length ? parts[index].Trim() : null;
        }

        /// <summary>
        /// A 9-digit US code is shown as ZIP+4, or as the 5-digit ZIP when the +4 is "0000";
        /// other codes (Canadian) stay as given.
        /// </summary>
        static string PostalCode(string value)
        {
            if (value == null)
                return null;
            if (value.Length == 9 && value.All(char.IsDigit))
                return value.EndsWith("0000") ? value.Substring(0, 5) : value.Substring(0, 5) + "-" + value.Substring(5);
            return value;
        }

        /// <summary>
        /// Dates are MMDDCCYY (US) or CCYYMMDD (Canada and version 01); a leading four digits
        /// above 1231 can only be a year.
        /// </summary>
        static bool TryDate(string value, out DateTime date)
        {
            date = default(DateTime);
            if (value.Length != 8 || !value.All(char.IsDigit))
                return false;
            var format = int.Parse(value.Substring(0, 4), CultureInfo.InvariantCulture) > 1231 ? "yyyyMMdd" : "MMddyyyy";
            return DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        #endregion
    }
}
