using System;
using ZendaDex.Core.JsonForm;

namespace ZendaDex.Core.Extensions
{
    public static class ElementEnumExtensions
    {
        /// <summary>
        /// The form element kind whose StringValue text is the JSON "type", matched without regard
        /// to case ("entry", "entryWButton"). Null or unknown text gives ElementEnum.Unknown.
        /// </summary>
        public static ElementEnum GetElementEnum(this string type)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                return ElementEnum.Unknown;
            }

            var text = type.Trim();
            foreach (ElementEnum kind in Enum.GetValues(typeof(ElementEnum)))
            {
                if (string.Equals(kind.GetString(), text, StringComparison.OrdinalIgnoreCase))
                {
                    return kind;
                }
            }

            return ElementEnum.Unknown;
        }
    }
}
