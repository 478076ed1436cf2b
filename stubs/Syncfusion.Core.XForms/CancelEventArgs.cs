// Stand-in for Syncfusion's CancelEventArgs (Syncfusion.Core.XForms package): arguments of an
// event whose handler may stop what is about to happen.
using System;

namespace Syncfusion.XForms.Core
{
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Set to true to stop the action.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
