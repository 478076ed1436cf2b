/*
 * Declares an Enabled flag and four Print overloads, two taking class and method names with an
 * exception or a message, and two taking only one of these.
 */
using System;

namespace ZendaDex.Core.Services
{
    public interface ILogCatService
    {
        bool Enabled { get; }
        void Print(string className, string methodName, Exception ex);
        void Print(string className, string methodName, string message);
        void Print(string message);
        void Print(Exception ex);
    }
}
