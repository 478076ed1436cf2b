/*
 * Declares a crash list that is pushed to from an exception, a message, names plus either, or a
 * ready Crash, and that prints as text or HTML. Every Push overload returns a List<Crash>.
 */
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;

namespace ZendaDex.Core.Services
{
    public interface ICrashReportingService
    {
        bool Enabled { get; }
        void Clear();
        List<Crash> Push(string className, string methodName, Exception ex);
        List<Crash> Push(string className, string methodName, string message);
        List<Crash> Push(Exception ex);
        List<Crash> Push(string message);
        List<Crash> Push(Crash crash);
        List<Crash> GetList();
        string Print();
        string PrintHtml();
        void SendCrashLog();
    }
}
