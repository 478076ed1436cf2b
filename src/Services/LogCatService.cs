/*
 * Writes debug messages to the console only while the current environment has LogCatEnabled set.
 * Every overload wraps its input in a Debug and ends in the Debug overload.
 */
using ZendaDex.Core.Models;
using System;

namespace ZendaDex.Core.Services
{
    public class LogCatService : BaseService, ILogCatService
    {
        public LogCatService(IAppServices services) : base(services)
        {
        }

        public bool Enabled
        {
            get
            {
                // Read on every call rather than cached, so it follows the shared Environment
                // object.
                return Services.Environment.Environment.LogCatEnabled;
            }
        }

        public void Print(string className, string methodName, Exception ex)
        {
            // Checking Enabled first means ex.ToString() is never built while logging is off.
            if (!Enabled)
                return;

            Print(new Debug(className, methodName, ex.ToString()));
        }

        public void Print(string className, string methodName, string message)
        {
            if (!Enabled)
                return;

            Print(new Debug(className, methodName, message));
        }

        public void Print(string message)
        {
            if (!Enabled)
                return;

            Print(new Debug(message));
        }

        public void Print(Exception ex)
        {
            if (!Enabled)
                return;

            Print(new Debug(ex.ToString()));
        }

        public void Print(Debug debug)
        {
            if (!Enabled)
                return;

            // The Debug object's Print method formats the output line.
            System.Console.WriteLine(debug.Print());
        }
    }
}
