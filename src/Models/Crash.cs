/*
 * Records one error with its class, method, message and UTC time, and at construction captures a
 * text snapshot of version, device, environment and branding colors; Print and PrintHtml render
 * the record as a bold header plus the message.
 */
using Newtonsoft.Json;
using System;

namespace ZendaDex.Core.Models
{
    public class Crash
    {
        public string ClassName;
        public string MethodName;
        public string Message;
        public string InfoContent;
        public bool Uploaded;
        public DateTime CrashDate;

        /// <summary>
        /// Every constructor ends by calling Info, so IOC.Services must already supply DeviceInfo,
        /// Environment and Branding when a Crash is created.
        /// </summary>
        public Crash(string className, string methodName, string message)
        {
            Uploaded = false;
            Message = message;
            ClassName = className;
            MethodName = methodName;
            CrashDate = DateTime.UtcNow;
            Info();
        }
        public Crash(string message)
        {
            Uploaded = false;
            Message = message;
            ClassName = "";
            MethodName = "";
            CrashDate = DateTime.UtcNow;
            Info();
        }

        public Crash()
        {
            Uploaded = false;
            CrashDate = DateTime.UtcNow;
            Info();
        }

        /// <summary>
        /// Stores the snapshot in InfoContent and returns it; the device, environment and branding
        /// colors objects are serialized whole as indented JSON with Newtonsoft.
        /// </summary>
        public string Info()
        {
            return InfoContent = string.Format("Version Number: {0}\nBuild Number: {1}\nEnviroment: {2}\n\nDeviceInfo:\n{3}\n\nEnvironment:\n\n{4}BrandingColors:\n{5}"
            , IOC.Services.DeviceInfo.GetVersionNumber()
            , IOC.Services.DeviceInfo.GetBuildNumber()
            , IOC.Services.Environment.Environment.EnvironmentName
            , JsonConvert.SerializeObject(IOC.Services.DeviceInfo, Formatting.Indented)
            , JsonConvert.SerializeObject(IOC.Services.Environment.Environment, Formatting.Indented)
            , JsonConvert.SerializeObject(IOC.Services.Branding.BrandingColors, Formatting.Indented));
        }
        /// <summary>
        /// CrashDate uses its default string form, and the header is wrapped in HTML bold tags even
        /// in this plain variant.
        /// </summary>
        public string Print()
        {
            return string.Format("<b>[{0} {1} {2}]</b> {3}", CrashDate, ClassName, MethodName, Message);
        }
        public string PrintHtml()
        {
            // Spaces become &nbsp; and newlines become breaks, so the layout of the message
            // survives in HTML.
            return string.Format("<b>[{0} {1} {2}]</b><br/> {3}<br/>", CrashDate, ClassName, MethodName, Message.Replace(" ", "&nbsp;").Replace("\n", "</br>"));
        }
    }
}
