/*
 * Follows the crash list contract for Debug entries, but has no Push(Exception) overload and no
 * send method.
 */
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;

namespace ZendaDex.Core.Services
{
    public interface IDebugConsoleService
    {
        bool Enabled { get; }
        void Clear();
        List<Debug> Push(string className, string methodName, Exception ex);
        List<Debug> Push(string className, string methodName, string message);
        List<Debug> Push(string message);
        List<Debug> Push(Debug debug);
        List<Debug> GetList();
        string Print();
        string PrintHtml();
    }
}
