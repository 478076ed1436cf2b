using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using ZendaDex.Core.Classes;

namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Helpers on strings. Emptiness and number parsing go through Utils, so both give the same
    /// answers.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Null, "" and whitespace-only text are empty (Utils.IsEmpty).
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return Utils.IsEmpty(value);
        }

        public static bool IsNotEmpty(this string value)
        {
            return !Utils.IsEmpty(value);
        }

        /// <summary>
        /// Case-insensitive comparison; two nulls are equal.
        /// </summary>
        public static bool IsEqual(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The number in the text, or 0 when it does not parse (Utils.TryParseD).
        /// </summary>
        public static decimal ToDecimal(this string value)
        {
            return Utils.TryParseD(value);
        }

        /// <summary>
        /// Splits on a whole string, as "a-b".Split("-") does on newer frameworks.
        /// </summary>
        public static string[] Split(this string value, string separator)
        {
            return value.Split(new[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// The text before the first occurrence of marker, or the whole text when marker is not
        /// found. Example: "http://host/api/v1".Before("/api") gives "http://host".
        /// </summary>
        public static string Before(this string value, string marker)
        {
            if (value == null || string.IsNullOrEmpty(marker))
            {
                return value;
            }

            var index = value.IndexOf(marker, StringComparison.Ordinal);
            return index < 0 ? value : value.Substring(0, index);
        }

        /// <summary>
        /// The bytes a base64 text holds. Null, empty or malformed text gives null.
        /// </summary>
        public static byte[] Base64DecodeRaw(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            try
            {
                return Convert.FromBase64String(value.Trim());
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// SHA-256 of the UTF-8 text as lower-case hex, usable as a file name. Null hashes as "".
        /// </summary>
        public static string GetHashString(this string value)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// GZip of the UTF-8 text, as base64. Null gives null.
        /// </summary>
        public static string CompressString(this string text)
        {
            if (text == null)
            {
                return null;
            }

            var bytes = Encoding.UTF8.GetBytes(text);
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }
    }
}
