/*
 * Carries one queued REST call: its engine and call status, the response once there is one, the
 * call's parameters and payload, a cache flag and the callback that receives the request.
 * NetworkStatus starts as null in both constructors.
 */
using System;
using System.Collections.Specialized;
using RestSharp;

namespace ZendaDex.Core.AIMSiRestClient
{
	// this class is used to keep the queue of rest requests
	[Serializable]
	public class RestQueueRequest
    {
        /// <summary>
        /// Used when the status and response already exist, for example when a finished call is
        /// recorded.
        /// </summary>
        public RestQueueRequest(EngineStatus engineStatus, RestCallStatus restCallStatus, IRestResponse response, Action<RestQueueRequest> callBack, NameValueCollection parameters, object data, bool cache)
        {
            EngineStatus = engineStatus;
            RestCallStatus = restCallStatus;
            RestResponse = response;
            NetworkStatus = null;
            Parameters = parameters;
            Data = data;
            CallBack = callBack;
            Cache = cache;
        }

        /// <summary>
        /// Starts a new request in Waiting with no response yet.
        /// </summary>
        public RestQueueRequest(EngineStatus engineStatus, Action<RestQueueRequest> callBack, NameValueCollection parameters, object data, bool cache)
        {
            EngineStatus = engineStatus;
            RestCallStatus = RestCallStatus.Waiting;
            RestResponse = null;
            NetworkStatus = null;
            Parameters = parameters;
            Data = data;
            CallBack = callBack;
            Cache = cache;
        }
		public EngineStatus EngineStatus { get; set; }
		public RestCallStatus RestCallStatus { get; set; }
		public IRestResponse RestResponse { get; set; }
		public Services.INetworkService NetworkStatus { get; set; }
		public NameValueCollection Parameters { get; set; }
		public Object Data { get; set; }
        public bool Cache { get; set; }
		public Action<RestQueueRequest> CallBack { get; set; }

		/// <summary>
		/// Returns null when Parameters is null or the name is absent. For a key added twice, as
		/// "1" and then "2", NameValueCollection joins the values into "1,2".
		/// </summary>
		public string GetString(string name)
		{
			if (Parameters != null)
			{
				if (Parameters[name] != null)
					return Parameters[name];
			}
			return null;
		}
    }
}
