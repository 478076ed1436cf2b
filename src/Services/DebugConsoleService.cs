namespace ZendaDex.Core.Services
{
	using System.Collections.Generic;

    using ZendaDex.Core.Models;

    using Xamarin.Forms;

    /// <summary>
    /// Debug console service.
    /// </summary>
    public class DebugConsoleService : BaseService, IDebugConsoleService
    {
        
        #region Life cycle

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:ZendaDex.Core.Services.DebugConsoleService"/> class.
        /// </summary>
        /// <param name="services">Services.</param>
		public DebugConsoleService(IAppServices services) 
			: base(services)
		{
			// Debug entries are kept in memory only and are lost on restart.
			this.debugList = new List<Debug>();
		}

        #endregion

        #region Variables

        List<Debug> debugList;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return this.Services.Environment.Environment.DebugConsoleMenu; }
        }

        #endregion

        #region Public Methods 

        /// <summary>
        /// Clear this instance.
        /// </summary>
        public void Clear()
        {
            this.debugList.Clear();
            
            MessagingCenter.Send<object>(true, "Debug");
        }

        /// <summary>
        /// Push the specified className, methodName and ex.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="className">Class name.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="ex">Ex.</param>
        public List<Debug> Push(string className, string methodName, System.Exception ex)
		{
            return this.Push(new Debug(className, methodName, ex.ToString()));
        }

        /// <summary>
        /// Push the specified className, methodName and message.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="className">Class name.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="message">Message.</param>
        public List<Debug> Push(string className, string methodName, string message)
		{
            return this.Push(new Debug(className, methodName, message));
        }

        /// <summary>
        /// Push the specified message.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="message">Message.</param>
        public List<Debug> Push(string message)
        {
            return this.Push(new Debug(message));
        }

        /// <summary>
        /// Push the specified debug.
        /// </summary>
        /// <returns>The push.</returns>
        /// <param name="debug">Debug.</param>
        public List<Debug> Push(Debug debug)
        {
            // When disabled, entries are not kept but are still written to the console.
            if (this.Enabled)
            {
                this.debugList.Add(debug);
                try
                {
                    MessagingCenter.Send<object>(true, "Debug");
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine($"{ex}");
                }
            }
            System.Console.WriteLine(debug.Print());
            return this.debugList;
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <returns>The list.</returns>
        public List<Debug> GetList()
        {
            return this.debugList;
        }

        /// <summary>
        /// Print debugs.
        /// </summary>
        /// <returns>The print.</returns>
        public string Print()
        {
            var html = "";

            if (this.debugList.Count > 0)
            {
                foreach (Debug debug in this.debugList)
                {
                    html += string.Format("{0}\n", debug.Print());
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
            var html = "<html><head><meta name=\"viewport\" content=\"user-scalable=yes, width=device-width, initial-scale=1\"></head>" +
                        "<body style=\"margin:0;padding:0\">" +
                        "<table><tr bgcolor='#aaaaaa'><td>DebugDate</td><td>ClassName</td><td>MethodName</td><td>Message</tr>";

            if (this.debugList.Count > 0)
            {
                // Newest entries come first; the row color depends on the original index, not the
                // display order.
                for (var i = this.debugList.Count - 1; i >= 0; i--)
                {
                    html += string.Format(
                        "<tr bgcolor='{0}' style='font-size:8px;'>{1}</tr>",
                        i % 2 == 0 ? "#EEEEEE" : "#CCCCCC",
                        this.debugList[i].PrintHtml()
                    );
                }
            }

            html += "</table></body></html>";

            return html;
        }

        #endregion
    }
}
