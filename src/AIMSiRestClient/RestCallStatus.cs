namespace ZendaDex.Core.AIMSiRestClient
{
    /// <summary>
    /// Status of a Web Service call
    /// </summary>
    public enum RestCallStatus
    {
        /// <summary>
        /// Waiting for a response
        /// </summary>
        Waiting,
        /// <summary>
        /// Service Responded with a successful login
        /// </summary>
        Successful,
        /// <summary>
        /// Failed to connect to Service
        /// </summary>
        Failed,
        /// <summary>
        /// No network connection
        /// </summary>
        NoNetwork,
        /// <summary>
        /// The call gave up before any response arrived.
        /// </summary>
        Timeout,
        /// <summary>
        /// Values from here on describe why a call was made rather than its outcome.
        /// </summary>
        Login,
        Register,
        Logout
    }
}
