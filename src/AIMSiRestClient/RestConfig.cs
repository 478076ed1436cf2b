/*
 * Holds the settings for the REST client: the endpoint, the device and app identity, the login
 * fields and four timeout values. The constructor gives every field a default. The class is marked
 * serializable, so an instance can be stored or passed as a whole.
 */
using System;

namespace ZendaDex.Core.AIMSiRestClient
{
	[Serializable]
	public class RestConfig
    {
        public RestConfig(string deviceID = "EE5571AE-4E15-4582-8A51-B966553FA567", string restUrl = "http://rest.example/api/")
        {
          // RestUrl is read from the shared service cache when the object is built. If the cache's
          // ApiEndpoint is reassigned later, this instance keeps the old value.
          RestUrl = IOC.Services.Cache.ApiEndpoint;
          DeviceID = deviceID;
          CurrentUser = "";
          Password = "";
          AppVersion = "1.000";
          AppName = "ZendaDex";
          SystemVersion = "iPhone OS+6.1"; 
          ModelName = "x86_64"; 
          RegistrationCode = ""; 
          // The timeouts are plain ints with setters, so callers can change them after
          // construction.
          NetworkOfflineTimeout = 5000; 
          PauseThreadTimeout = 60000; 
          RoundRobinTimeout = 30000;
          RestTimeout = 60000;
        }
		public string RestUrl;
		public string DeviceID;
		public string CurrentUser;
		public string Password;
		public string AppVersion;
		public string AppName;
		public string SystemVersion;
		public string ModelName;
		public string RegistrationCode;
		public int NetworkOfflineTimeout { get; set; }
		public int PauseThreadTimeout { get; set; }
		public int RoundRobinTimeout { get; set; }
        public int RestTimeout { get; set; }
	}
}
