using System;
using System.Net;

namespace ZendaDex.Core.Models
{
    /// <summary>
    /// One entry of the debug console and the log: when, where and what.
    /// </summary>
    public class Debug
    {
        #region Properties

        public DateTime DebugDate { get; set; }
        public string ClassName { get; set; }
        public string MethodName { get; set; }
        public string Message { get; set; }

        #endregion

        #region Constructors

        public Debug(string className, string methodName, string message)
        {
            DebugDate = DateTime.Now;
            ClassName = className ?? string.Empty;
            MethodName = methodName ?? string.Empty;
            Message = message ?? string.Empty;
        }

        public Debug(string message) : this(string.Empty, string.Empty, message)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// One line of text, e.g. "2024-05-01 10:00:00 LoginViewModel.Login: signed in"; the class
        /// and method part is left out when both are empty.
        /// </summary>
        public string Print()
        {
            var place = ClassName.Length == 0 && MethodName.Length == 0 ? string.Empty : $"{ClassName}.{MethodName}: ";
            return $"{DebugDate:yyyy-MM-dd HH:mm:ss} {place}{Message}";
        }

        /// <summary>
        /// The four table cells of a console row (date, class, method, message), HTML-encoded.
        /// </summary>
        public string PrintHtml()
        {
            return $"<td>{DebugDate:yyyy-MM-dd HH:mm:ss}</td>" +
                   $"<td>{WebUtility.HtmlEncode(ClassName)}</td>" +
                   $"<td>{WebUtility.HtmlEncode(MethodName)}</td>" +
                   $"<td>{WebUtility.HtmlEncode(Message)}</td>";
        }

        #endregion
    }
}
