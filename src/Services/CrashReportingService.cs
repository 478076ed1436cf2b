namespace ZendaDex.Core.Services
{
	using System;
    using ZendaDex.Core.Extensions;
    using ZendaDex.Core.Models;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using RestSharp;
    using RestSharp.Serializers.NewtonsoftJson;

    using Xamarin.Forms;
    using ExceptionModel = System.Exception;

    /// <summary>
    /// Crash reporting service.
    /// </summary>
    public class CrashReportingService : BaseService, ICrashReportingService
    {

        #region Life cycle

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:ZendaDex.Core.Services.CrashReportingService"/> class.
        /// </summary>
        /// <param name="services">Services.</param>
        public CrashReportingService(IAppServices services)
            : base(services)
        {
            // Reads the persisted crash log once; from then on this list is kept in memory and
            // written back after each change.
            this.crashList = this.Services.Cache.CrashLogs;
        }

        #endregion

        #region Variables

        List<Crash> crashList;

        #endregion

        #region Properties

        /// <summary>
		/// Gets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public bool Enabled { get { return this.Services.Environment.Environment.CrashReportingConsoleMenu; } }

        #endregion

        #region Public Methods
        /// <summary>
        /// Clear all crashes.
        /// </summary>
        public void Clear()
        {
            this.crashList.Clear();
            this.Services.Cache.CrashLogs = this.crashList;

            // Tells subscribers of "Crash" (e.g. a crash console view) to refresh.
            MessagingCenter.Send<object>(true, "Crash");
        }

        /// <summary>
        /// Push the specified className, methodName and ex.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="className">Class name.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="ex">Exception.</param>
        public List<Crash> Push(string className, string methodName, ExceptionModel ex)
        {
            return this.Push(new Crash(className, methodName, ex.ToString()));
        }

        /// <summary>
        /// Push the specified className, methodName and message.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="message">Message.</param>
        /// <param name="className">Class name.</param>
        /// <param name="methodName">Method name.</param>
        public List<Crash> Push(string className, string methodName, string message)
        {
            return this.Push(new Crash(className, methodName, message));
        }

        /// <summary>
        /// Push the specified exception.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="ex">Exception.</param>
		public List<Crash> Push(Exception ex)
        {
            return this.Push(new Crash(ex.ToString()));
        }

        /// <summary>
        /// Push the specified message.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="message">Message.</param>
		public List<Crash> Push(string message)
        {
            return this.Push(new Crash(message));
        }

        /// <summary>
        /// Push the specified crash.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="crash">Crash.</param>
        public List<Crash> Push(Crash crash)
        {
            // Each push saves the whole list again, so the cost grows with the number of crashes
            // kept.
            this.crashList.Add(crash);
            this.Services.Cache.CrashLogs = this.crashList;
            try
            {
                // A messaging failure is only written to the console, so it cannot cause a
                // recursive Push.
                MessagingCenter.Send<object>(true, "Crash");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine($"{ex}");
            }
            return this.crashList;
        }

        /// <summary>
		/// Gets the list.
		/// </summary>
		/// <returns>The list.</returns>
		public List<Crash> GetList()
        {
            return this.crashList;
        }

        /// <summary>
		/// Print crashes.
		/// </summary>
		/// <returns>Print crash logs.</returns>
		public string Print()
        {
            string html = "";

            if (this.crashList.Count > 0)
            {
                foreach (Crash crash in this.crashList)
                {
                    html += string.Format("{0}\n", crash.Print());
                }
            }

            return html;
        }

        /// <summary>
        /// Prints the html.
        /// </summary>
        /// <returns>The html.</returns>
		public string PrintHtml()
        {
            var html = "";
            try
            {
                html = "<html><head><meta name=\"viewport\" content=\"user-scalable=yes, width=device-width, initial-scale=1\"></head>" +
                        "<body style=\"margin:0;padding:0\">" +
                        "<table width='100%' cellpadding='3' cellspacing='0'>" +
                        "<tr bgcolor='#999999'>" +
                        "<td><b>Exception</b></td>" +
                        "</tr>";

                // Shows at most the first 11 entries (i from 0 to 10), with alternating row
                // colors.
                if (this.crashList != null && this.crashList.Count > 0)
                {
                    var i = 0;
                    foreach (Crash crash in this.crashList)
                    {
                        if (i > 10)
                        {
                            break;
                        }
                        html += string.Format(
                            "<tr bgcolor='{0}'>" +
                            "<td style='font-size:8px;'>{1}" +
                            "<td>" +
                            "</tr>",
                            i % 2 == 0 ? "#EEEEEE" : "#CCCCCC",
                            crash.PrintHtml()
                        );
                        i++;
                    }
                }

                html += "</table></body></html>";
            }
            catch (Exception ex)
            {
                // Logs its own failure through the same service and returns whatever HTML was
                // built so far.
                this.Services.Crash.Push(ex);
            }
            return html;
        }

        /// <summary>
        /// Make call to the api and send crash log. Removes entries once successfully uploaded.
        /// </summary>
        public void SendCrashLog()
        {
            if (this.crashList == null || this.crashList.Count <= 0)
            {
                return;
            }

            // Uploads from the front of the list in order and stops at the first failure, so
            // unsent entries keep their order for the next call.
            while (this.crashList.Count > 0)
            {
                Crash crash = this.crashList[0];
                // An entry already marked Uploaded is neither sent nor removed, so the loop would
                // never end while it sits at index 0.
                if (!crash.Uploaded)
                {
                    string content = crash.ToJson();

                    IRestClient client = new RestClient("https://api.crashhub.example/");
                    client.UseNewtonsoftJson(new JsonSerializerSettings
                    {
                        DateFormatHandling = DateFormatHandling.IsoDateFormat
                    });

                    var request = new RestRequest("api/SubmitErrorLog", Method.POST);
                    request.AddJsonBody(new ErrorLogSubmission
                    {
                        PassKey = "YOUR_PASS_KEY",
                        ClientApiKey = IOC.Services.Environment.Environment.ApiKey,
                        ErrorLog = content.CompressString()
                    });

                    try
                    {
                        var res = client.Execute<SubmitErrorLogResponse>(request);

                        // Only a result of exactly "OK" counts as success; any other reply keeps
                        // the entry and ends this run.
                        if (res.Data?.Result == "OK")
                        {
                            crash.Uploaded = true;
                            this.crashList.RemoveAt(0);
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine($"{ex}");
                        break;
                    }
                }
            }

            // Persists whatever is left, including entries kept after a failed upload.
            this.Services.Cache.CrashLogs = this.crashList;
        }

        #endregion
    }
}
