/*
 * Extension helpers that convert between enum values and strings. GetString reads a value's
 * StringValue attribute text, and GetList collects those texts for every value of an enum type.
 * The two GetEnum overloads parse a string back into an enum, one reporting success through a bool
 * and the other falling back to the default value. GetAccessControlListEnums applies the lenient
 * parser to AccessControlListEnums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZendaDex.Core.Enums;

namespace ZendaDex.Core.Extensions
{
    public static class StringEnum
    {
        /// <summary>
        /// Returns null when the enum field has no StringValue attribute, and uses only the first
        /// attribute found.
        /// </summary>
        public static string GetString(this Enum value)
        {
            string output = null;
            Type type = value.GetType();

            //Look for our 'StringValue' attribute
            //in the field's custom attributes
            FieldInfo fi = type.GetField(value.ToString());
            StringValue[] attrs =
               fi.GetCustomAttributes(typeof(StringValue),
                                       false) as StringValue[];
            if (attrs != null && attrs.Length > 0)
            {
                output = attrs[0].Value;
            }
            return output;
        }
        
        
        /// <summary>
        /// Uses case-sensitive TryParse, and on failure sets outputValue to default(TEnum).
        /// </summary>
        public static bool GetEnum<TEnum>(string value, out TEnum outputValue) where TEnum : struct
        {
            if (!Enum.TryParse(value, out TEnum sSelection))
            {
                outputValue = default(TEnum);
                return false;
            }

            outputValue = sSelection;
            return true;
        }

        public static List<string> GetList<T>() where T : struct
        {
            Type t = typeof(T);
            // Returns null when T is not an enum. Values without a StringValue attribute appear as
            // null entries.
            return !t.IsEnum ? null : Enum.GetValues(t).Cast<Enum>().Select(x => x.GetString()).ToList();
        }
        public static TEnum GetEnum<TEnum>(string value)
        {
            // Given a string, find the same word in the enum and return it as the enum
            try
            {
                // Strips spaces and parentheses and ignores case, so "Read (Only)" matches a
                // member named ReadOnly. Parse failures are logged and return the default.
                value = value.Replace(" ", "").Replace(")", "").Replace("(", "");
                return (TEnum)Enum.Parse(typeof(TEnum), value, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return default;
            }
        }
        
        public static AccessControlListEnums GetAccessControlListEnums(this string value)
        {
            return GetEnum<AccessControlListEnums>(value);
        }
    }
}
