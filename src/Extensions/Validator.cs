using System.Text.RegularExpressions;

namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Checks on values the user types in.
    /// </summary>
    public static class Validator
    {
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// True for one "name@domain.tld" address without spaces. Null or empty text is not valid.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && EmailPattern.IsMatch(email.Trim());
        }
    }
}
