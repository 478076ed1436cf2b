/*
 * Runs one background worker that takes queued REST requests one at a time and sends each to the
 * server through RestSharp. A caller queues a request tagged with an EngineStatus, and the loop in
 * Run pops it and copies that status into State. ProcessStateMachine then maps the status to a
 * resource name, an HTTP method and request and response model types, and CallExecuteApi or SignOn
 * builds, sends and reports the call through the response event. Between requests the worker sits
 * in Sleeping, polls the queue every 100 ms, checks that the server is reachable before each pass,
 * and obeys pause and kill flags set from other threads. When a response names a new endpoint,
 * HandleRedirect rebuilds the RestClient on the main thread, and the worker waits on a completion
 * source before repeating the call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Xamarin.Forms;

namespace ZendaDex.Core.AIMSiRestClient
{
    /// <summary>
    /// StartEngine must run before queued requests are processed, because only the worker loop in
    /// Run pops the queue. State, CurrentQueueRequest and the RestClient are shared between that
    /// worker, the main thread and outside callers.
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Guards writes to State and CurrentQueueRequest, which both the worker thread and outside
        /// callers touch.
        /// </summary>
        private readonly object lock_Object = new object();
        /// <summary>
        /// Set by PauseEngine and cleared by StartEngine or QueueStateMachine. Run checks it at the
        /// top of each pass and idles in 10 ms slices while it is set.
        /// </summary>
        private bool mPaused;
        /// <summary>
        /// Ends the Run loop once it is seen. Run also checks it inside the pause wait, so a long
        /// pause timeout does not delay a kill.
        /// </summary>
        private bool mKillEngine;
        /// <summary>
        /// The worker thread. Run sets it back to null on exit so that a later StartEngine creates
        /// a fresh thread, because a finished Thread cannot be started again.
        /// </summary>
        private Thread mThread;

        /// <summary>
        /// Scheme, host and port of the configured RestUrl, computed once in the constructor. Run
        /// uses it for every reachability check, and endpoint changes made later by InitRestService
        /// do not update it.
        /// </summary>
        private string mServerDomain;
        /// <summary>
        /// Sent as the User-Agent of every request. The three-argument InitRestService assigns it,
        /// and it is copied onto each new RestClient.
        /// </summary>
        private string UserAgent { get; set; }
        /// <summary>
        /// Base URL of the current mRestClient. InitRestService compares its argument against this
        /// value to decide whether to rebuild the client.
        /// </summary>
        public string RestUrl { get; set; }
        public string CookieID { get; set; }
        /// <summary>
        /// Refreshed by UpdateCookie from each decoded response.
        /// </summary>
        public string SessionID { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Device identifier sent in the X-Device header of every request.
        /// </summary>
        public string UserUUID { get; set; }
        /// <summary>
        /// Written through UpdateStateMachine, and written directly by Run when it pops a queued
        /// request. ProcessStateMachine dispatches on this value.
        /// </summary>
        public EngineStatus State { get; private set; }

        /// <summary>
        /// Holds the timeouts used by Run and by the REST client, and receives the credentials of
        /// the user who signs on in SignOn.
        /// </summary>
        private RestConfig mRestConfig;
        /// <summary>
        /// May be null, in which case NetworkOnline always reports the network as offline.
        /// </summary>
        private INetworkService mNetworkStatus;

        /// <summary>
        /// The queued request being processed. Run sets it when it pops the queue and clears it
        /// after each pass. CallExecuteApi and SignOn read the request body from it, and
        /// Fire_RestServiceResponse attaches the response to it.
        /// </summary>
        private RestQueueRequest CurrentQueueRequest;

        /// <summary>
        /// Rebuilt by InitRestService whenever the base URL changes, so a redirect swaps it out for
        /// every later request.
        /// </summary>
        private RestClient mRestClient;
        /// <summary>
        /// Target of the parameterless UpdateStateMachine. InitStateMachine sets it to Start, and
        /// every UpdateStateMachine(status) call resets it to Sleeping, so after startup it always
        /// sends the machine back to idle.
        /// </summary>
        private EngineStatus newStateMachineStatus;
        /// <summary>
        /// HandleRedirect replaces this before it posts work to the main thread. The caller awaits
        /// its task so that the retried request uses the rebuilt client.
        /// </summary>
        private TaskCompletionSource<bool> mRedirectDone;
        
        /// <summary>
        /// Sets up the REST client and the state machine but does not start the worker; StartEngine
        /// does that. The three-argument InitRestService runs while RestUrl is still null, so the
        /// client is always built here.
        /// </summary>
        public Client(RestConfig restConfig, INetworkService network)
        {
            mRestConfig = restConfig;
            mNetworkStatus = network;

            mServerDomain = new Uri(mRestConfig.RestUrl).GetLeftPart(UriPartial.Authority);

            // This local hides the property of the same name, and the three-argument
            // InitRestService copies it into that property. Each part is wrapped in literal braces
            // and the parts are joined by plus signs, so an AppName of App and an AppVersion of
            // 1.0 give {App}+{1.0}+ followed by the braced device model and version.
            string UserAgent = $"{{{mRestConfig.AppName}}}+{{{mRestConfig.AppVersion}}}+{{{IOC.Services.DeviceInfo.Model}}}+{{{IOC.Services.DeviceInfo.Version}}}";
            // The device Id becomes UserUUID, and the cached OAuth token is written back into the
            // cache.
            InitRestService(mRestConfig.RestUrl, IOC.Services.DeviceInfo.Id, UserAgent);

            InitStateMachine();
            
            mThread = null;
            mPaused = false;
            mKillEngine = false;
        }

        /// <summary>
        /// Creates the worker if none exists and starts it if it is not running. It then clears
        /// both flags and moves State to Start, so the next Run pass drops into Sleeping. If this
        /// runs while an old thread is still leaving its loop, mThread is still non-null and alive,
        /// so clearing mKillEngine lets that same thread carry on.
        /// </summary>
        public void StartEngine()
        {
            if (mThread == null)
            {
                mThread = new Thread(Run);
            }

            if (!mThread.IsAlive)
            {
                mThread.Start();
            }

            mPaused = false;
            mKillEngine = false;

            // Start makes the next ProcessStateMachine pass switch to Sleeping, which is where
            // queued requests are picked up.
            UpdateStateMachine(EngineStatus.Start);
        }

        /// <summary>
        /// Does nothing before StartEngine has created the thread. Setting State to Paused also
        /// ends Run's 100 ms queue wait, which only runs while State is Sleeping. A request already
        /// being sent still completes.
        /// </summary>
        public void PauseEngine()
        {
            if (mThread != null)
            {
                UpdateStateMachine(EngineStatus.Paused);
                mPaused = true;
            }
        }

        /// <summary>
        /// The state change ends the queue wait, and the flag ends the loop. As it exits, the
        /// worker sets Terminated again and clears mThread. A request already in progress finishes
        /// first.
        /// </summary>
        public void KillEngine()
        {
            if (mThread != null)
            {
                UpdateStateMachine(EngineStatus.Terminated);
                mKillEngine = true;
            }
        }

        /// <summary>
        /// Blocks on the network service's task. It raises NetworkStatusHandler with the result on
        /// every check, whether the network is online or not.
        /// </summary>
        private bool NetworkOnline(string domain)
        {
            return Fire_NetworkStatusHandler(mNetworkStatus != null && mNetworkStatus.IsNetworkActive(domain).Result);
        }

        /// <summary>
        /// Worker loop. Each pass obeys a pause, checks the network, lets ProcessStateMachine
        /// handle the current State, and then waits for the next queued request.
        /// ProcessStateMachine is awaited by blocking on Result, so only one request is in flight
        /// at a time.
        /// </summary>
        private void Run()
        {
            var dbInterval = 0;
            while (!mKillEngine)
            {
                if (mPaused)
                {
                    // Waits up to PauseThreadTimeout ms in 10 ms slices; for example, 1000 gives
                    // 100 slices. It exits early on resume or kill, and the outer loop then checks
                    // again. A value below 10 gives zero slices, so the loop goes round again
                    // without sleeping.
                    dbInterval = mRestConfig.PauseThreadTimeout / 10;
                    while (dbInterval > 0 && mPaused && !mKillEngine)
                    {
                        dbInterval--;

                        Thread.Sleep(10);
                    }
                    continue;
                }

                // When the worker comes back from offline, a CheckingNetwork change is raised
                // before the check itself, so subscribers see each retry.
                if (State == EngineStatus.NetworkOffline)
                {
                    UpdateStateMachine(EngineStatus.CheckingNetwork);
                }

                // While the network is offline, the worker sleeps NetworkOfflineTimeout ms between
                // checks and does no request work. Queued requests stay in the list until then.
                if (!NetworkOnline(mServerDomain))
                {
                    UpdateStateMachine(EngineStatus.NetworkOffline);

                    Thread.Sleep(mRestConfig.NetworkOfflineTimeout);
                    continue;
                }

                // ProcessStateMachine returns true on every path that completes, so this branch
                // runs after each pass.
                if (ProcessStateMachine(false).Result)
                {
                    lock (lock_Object)
                    {
                        // Drops the finished request so that the next response cannot be attached
                        // to it.
                        CurrentQueueRequest = null;
                    }
                    // Polls the queue every 100 ms for up to RoundRobinTimeout ms; for example,
                    // 5000 gives 50 polls. If nothing arrives, the loop falls through and the next
                    // pass checks the network again. It stops at once if State leaves Sleeping,
                    // for example through PauseEngine or KillEngine.
                    dbInterval = mRestConfig.RoundRobinTimeout / 100;
                    while (dbInterval > 0 && State == EngineStatus.Sleeping)
                    {
                        dbInterval--;

                        Thread.Sleep(100);

                        // Count is checked outside the lock, so Pop may still return null; the
                        // else branch below handles that case.
                        if (RestQueueRequestList.Count() > 0)
                        {                           
                            lock (lock_Object)
                            {
                                CurrentQueueRequest = RestQueueRequestList.Pop();
                                if (CurrentQueueRequest != null)
                                {
                                    // State is written directly here, so no StateMachineChanged
                                    // event is raised for the popped status. The next pass
                                    // dispatches on it.
                                    State = CurrentQueueRequest.EngineStatus;
                                }
                                else
                                {
                                    State = EngineStatus.Sleeping;
                                }
                            }
                            // Leaves the wait at once so the popped request is processed on the
                            // next pass without waiting out the rest of the interval.
                            break;
                        }
                    }
                }
            }
            // Reached only after a kill. Clearing mThread lets StartEngine build a new thread.
            UpdateStateMachine(EngineStatus.Terminated);

            mThread = null;
        }

        #region Rest Service Request Event Handling
        public event RestServiceResponse RestServiceResponseHandler;

        // Define event specific delegate.
        public delegate void RestServiceResponse(RestQueueRequest restQueueRequest, EngineStatus engineStatus, IRestResponse response, bool succesful);

        /// <summary>
        /// Stores the response on the current request and notifies subscribers with the current
        /// State, but only when someone is subscribed. It returns the decoded data either way, or
        /// null when the response itself is null.
        /// </summary>
        protected T Fire_RestServiceResponse<T>(IRestResponse<T> response, bool succesful) where T : RestResponseModels.StandardResponse
        {
            if (RestServiceResponseHandler != null)
            {
                CurrentQueueRequest.RestResponse = response;
                RestServiceResponseHandler(CurrentQueueRequest, State, response, succesful);
            }
            return response?.Data;
        }
        #endregion

        #region Execute Rest Service
        public event RestServiceRequest RestServiceRequestHandler;

        // Define event specific delegate.
        public delegate void RestServiceRequest(EngineStatus engineStatus, object request);

        /// <summary>
        /// Raised before each call with the request body that is about to be sent.
        /// </summary>
        protected void Fire_RestServiceRequest(object request)
        {
            RestServiceRequestHandler?.Invoke(State, request);
        }
        #endregion

        #region State Machine Event Handling
        public event StateMachineChanged StateMachineChangedHandler;

        // Define event specific delegate.
        public delegate void StateMachineChanged(EngineStatus symmetricDSStatus);

        /// <summary>
        /// UpdateStateMachine raises this only when the status actually changes.
        /// </summary>
        protected void Fire_StateMachineChangedHandler(EngineStatus engineStatus)
        {
            StateMachineChangedHandler?.Invoke(engineStatus);
        }
        #endregion

        #region Login Required Event Handling
        public event LoginRequired LoginRequiredHandler;

        // Define event specific deligate.
        public delegate void LoginRequired();

        /// <summary>
        /// CheckRestError raises this for a 401 response.
        /// </summary>
        protected void Fire_LoginRequiredHandler()
        {
            LoginRequiredHandler?.Invoke();
        }

        /// <summary>
        /// GetRestRequest raises this for every request it builds, so subscribers can add
        /// authentication headers before the request is sent.
        /// </summary>
        public event LoginHeadersRequired LoginHeadersRequiredHandler;
        public delegate void LoginHeadersRequired(RestRequest restRequest);

        protected void Fire_LoginHeadersRequiredHandler(RestRequest request)
        {
            LoginHeadersRequiredHandler?.Invoke(request);
        }
        #endregion

        #region Network Status Event Handling
        public event NetworkStatus NetworkStatusHandler;

        // Define event specific delegate.
        public delegate void NetworkStatus(bool networkOnline);

        /// <summary>
        /// Returns its argument so that NetworkOnline can notify and answer in one expression.
        /// </summary>
        protected Boolean Fire_NetworkStatusHandler(bool networkOnline)
        {
            NetworkStatusHandler?.Invoke(networkOnline);
            return networkOnline;
        }
        #endregion

        #region Client Details
        /// <summary>
        /// Used by the constructor. It passes on the cached OAuth token rather than clearing it.
        /// </summary>
        protected void InitRestService(string restUrl, string userUUID, string userAgent)
        {
            UserUUID         = userUUID;
            UserAgent = userAgent;
            InitRestService(restUrl, IOC.Services.Cache.OAuthToken);
        }

        /// <summary>
        /// Points the client back at the environment's API endpoint with an empty token.
        /// InitRestService acts only when that endpoint differs from the current RestUrl; when they
        /// match, the client and the cached token stay as they are.
        /// </summary>
        public void ResetLogin()
        {
            mRestConfig.RestUrl = Core.IOC.Services.Environment.Environment.ApiEndpoint;
            InitRestService(mRestConfig.RestUrl, "");
        }

        /// <summary>
        /// Stores the new key in both the environment and the cache before resetting, so both
        /// sources hold the same key when the client is reset.
        /// </summary>
        public void ResetLogin(string newApiKey)
        {
            // The endpoint is the environment's setting (Environments.json or the cache);
            // ResetLogin() reads it back as the new RestUrl.
            var endpoint = Core.IOC.Services.Environment.Environment.ApiEndpoint;
            Core.IOC.Services.Cache.ApiEndpoint = endpoint;

            Core.IOC.Services.Environment.Environment.ApiKey = newApiKey;
            Core.IOC.Services.Cache.ApiKey = newApiKey;

            ResetLogin();
        }


        /// <summary>
        /// Rebuilds the RestClient and writes the token, endpoint and staging flag to the cache,
        /// but only when restUrl differs from RestUrl. A call with the same URL changes nothing,
        /// not even the token. Request bodies are serialized with Newtonsoft using ISO 8601 dates.
        /// </summary>
        protected void InitRestService(string restUrl, string oAuthToken = "", bool isStaging = false)
        {
            if (RestUrl != restUrl)
            {
                RestUrl = restUrl;

                mRestClient = new RestClient(RestUrl);
                // RestTimeout comes from the config and applies to every request made by this
                // client.
                mRestClient.Timeout = mRestConfig.RestTimeout;
                mRestClient.UserAgent = UserAgent;

                mRestClient.UseNewtonsoftJson(new JsonSerializerSettings
                {
                    DateFormatHandling = DateFormatHandling.IsoDateFormat
                });

                IOC.Services.Cache.OAuthToken = oAuthToken;
                // After every rebuild, the cache's ApiEndpoint holds the current base URL.
                Core.IOC.Services.Cache.ApiEndpoint = restUrl;
                Core.IOC.Services.Cache.IsStaging = isStaging;
            }
        }

        /// <summary>
        /// Only SessionID is taken from the response. A null response, such as one whose body did
        /// not decode, leaves it unchanged.
        /// </summary>
        private void UpdateCookie(RestResponseModels.StandardResponse response)
        {
            if (response == null)
            {
                return;
            }

            SessionID = response.SessionID;
        }

        /// <summary>
        /// Builds a request for one resource with the standard headers. A GET body becomes query
        /// parameters, and every other method sends the body as JSON.
        /// </summary>
        private RestRequest GetRestRequest<R>(string ServiceName, Method method, R body) where R : RestRequestModels.StandardRequest
        {
            RestRequest restRequest = new RestRequest(ServiceName, method);
            restRequest.AddHeader("Accept-Encoding", "gzip, deflate");
            restRequest.AddHeader("X-Device",        UserUUID);
            restRequest.AddHeader("Content-Type", "application/json");

            // Raised after the fixed headers are added so that subscribers can add their own. It
            // fires again for each request rebuilt after a redirect.
            Fire_LoginHeadersRequiredHandler(restRequest);
            if (method == Method.GET)
            {
                if (body != null)
                {
                    // Flattens the model by round-tripping it through JSON into a string
                    // dictionary; for example, a body with Id 5 and Name x becomes ?Id=5&Name=x.
                    // Every property must be a scalar, because a nested object or array cannot be
                    // read as a string and the deserialize throws.
                    string JsonPayload = JsonConvert.SerializeObject(body);
                    if (JsonPayload.Length > 0)
                    {
                        var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonPayload);
                        if (dict != null && dict.Count > 0)
                        {
                            foreach (var jv in dict)
                            {
                                restRequest.AddQueryParameter(jv.Key, jv.Value);
                            }
                        }
                    }
                }
            }
            else
            {
                if (body != null)
                {
                    // Serialized with the Newtonsoft settings that InitRestService configured on
                    // the client.
                    restRequest.AddJsonBody(body);
                }
            }

            return restRequest;
        }

        /// <summary>
        /// Sends the request and checks the result. When nothing could be decoded, it probes
        /// GetApiVersion, and if that fails too it sends the app to the logout page and returns
        /// null. A decoded response with Login set also triggers the logout page, but that response
        /// is still returned.
        /// </summary>
        private async Task<IRestResponse<T>> ExecuteApi<T>(RestRequest request) where T : RestResponseModels.StandardResponse
        {
            var response = await mRestClient.ExecuteAsync<T>(request);
            // A null Data covers transport failures, timeouts and bodies that do not decode into
            // T.
            if (response?.Data == null)
            {
                // If the version probe decodes, the server counts as reachable, and the original
                // response is returned with its Data still null.
                var restRequest = GetRestRequest("GetApiVersion", Method.GET, new RestRequestModels.GetApiVersion());
                var VersionCheck = await mRestClient.ExecuteAsync<RestResponseModels.GetApiVersion>(restRequest);
                if (VersionCheck?.Data == null)
                {
                    // BeginInvokeOnMainThread only queues the navigation and returns at once, so
                    // this method goes on to return null to its caller.
                    Device.BeginInvokeOnMainThread(App.GotoLogoutPage);
                    return null;
                }
            }

            // When the body has its Login flag set, navigation to the logout page is queued, and
            // execution continues so the caller still gets the response.
            if (response.Data?.Login == true)
            {
                Device.BeginInvokeOnMainThread(App.GotoLogoutPage);
            }

            // Runs for every response that is returned; a null Data leaves SessionID unchanged.
            UpdateCookie(response.Data);

            return response;
        }
        #endregion

        #region Rest Service Calls
        /// <summary>
        /// Handles every queued request except SignOn. It takes the body from CurrentQueueRequest,
        /// sends it, turns failures into the Status of a new T and follows redirects. It then
        /// reports through RestServiceResponseHandler and returns the data, or null when an
        /// exception is caught.
        /// </summary>
        protected async Task<T> CallExecuteApi<R, T>(string apiString, Method method, bool cache) where R : RestRequestModels.StandardRequest
                                                                                            where T : RestResponseModels.StandardResponse, new()
        {
            IRestResponse<T>       response     = null;
            // The queued Data must be of type R. The cast runs before the try, so a mismatch
            // throws out of this method instead of being reported to subscribers.
            R                      requestBody  = (R)CurrentQueueRequest.Data;

            Fire_RestServiceRequest(requestBody);

            try
            {
                // This check is separate from Run's domain check. With no connection nothing is
                // sent, and subscribers get a made-up failure whose StatusCode, ErrorCode and
                // ErrorMessage describe the missing connection.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    response      = new RestResponse<T>();
                    response.Data = new T();
                    response.Data.Status = new RestResponseModels.StandardResponse.StatusRequest
                    {
                        StatusCode   = "NoInternet",
                        ErrorCode    = "NoInternet",
                        ErrorMessage = "Not Connected to Internet"
                    };
                    return Fire_RestServiceResponse<T>(response, false);
                } 

                RestRequest            restRequest  = GetRestRequest(apiString, method, requestBody);

                response                            = await ExecuteApi<T>(restRequest);

                // Any decoded body is discarded for a failed call. The new Status carries the HTTP
                // status name (for example, InternalServerError for 500), RestSharp's error
                // message and the raw content.
                if (!response.IsSuccessful)
                {
                    response.Data = new T();
                    response.Data.Status = new RestResponseModels.StandardResponse.StatusRequest
                    {
                        StatusCode   = response.StatusCode.ToString(),
                        ErrorCode    = response.ErrorMessage?.ToString(),
                        ErrorMessage = response.Content
                    };
                }

                // Repeats while the server keeps naming a new endpoint. HandleRedirect rebuilds
                // the client on the main thread and this method waits on mRedirectDone, then
                // builds and sends the same body again against the new base URL.
                while (response != null && response.Data != null && response.Data.NewEndpoint.IsNotEmpty())
                {
                    HandleRedirect(response.Data);
                    await mRedirectDone.Task;
                    restRequest = GetRestRequest(apiString, method, requestBody);
                    response    = await ExecuteApi<T>(restRequest);
                }

                // The success flag is RestSharp's IsSuccessful for the final response, after any
                // redirects.
                return Fire_RestServiceResponse<T>(response, response.IsSuccessful);
            }
            catch (Exception ex)
            {
                // The failure is recorded under the resource name, and subscribers receive
                // whatever response was held at that point, which may be null.
                IOC.Services.Crash.Push("AIMSiRestClient", apiString, ex);
                Fire_RestServiceResponse(response, false);
            }
            return null;
        }

        /// <summary>
        /// Sends the queued credentials to the Security resource. The username, password and device
        /// id are copied into mRestConfig, and AppID is set from the config before sending.
        /// Redirects are followed as in CallExecuteApi. Subscribers are told succesful=true
        /// whenever no exception occurs, so they must read the response itself to judge the
        /// outcome.
        /// </summary>
        protected async Task<RestResponseModels.SignOn> SignOn()
        {
            // The queued Data must be a SignOn model. Any other type gives null here, and the next
            // line then throws.
            RestRequestModels.SignOn requestSignOn = CurrentQueueRequest.Data as RestRequestModels.SignOn;
            // These credentials stay in mRestConfig after the call returns.
            mRestConfig.CurrentUser                = requestSignOn.Username;
            mRestConfig.Password                   = requestSignOn.Password;
            mRestConfig.DeviceID                   = requestSignOn.DeviceID;
            requestSignOn.AppID                    = mRestConfig.AppName;

            Fire_RestServiceRequest(requestSignOn);

            IRestResponse<RestResponseModels.SignOn> response = null;
            try
            {
                RestRequest restRequest = GetRestRequest("Security", Method.POST, requestSignOn);
                response                = await ExecuteApi<RestResponseModels.SignOn>(restRequest);

                while (response != null && response.Data != null && response.Data.NewEndpoint.IsNotEmpty())
                {
                    HandleRedirect(response.Data);
                    await mRedirectDone.Task;
                    restRequest = GetRestRequest("Security", Method.POST, requestSignOn);
                    response    = await ExecuteApi<RestResponseModels.SignOn>(restRequest);
                }

                return Fire_RestServiceResponse(response, true);
            }
            catch (Exception ex)
            {
                IOC.Services.Crash.Push("AIMSiRestClient", "SignOn", ex);
                Fire_RestServiceResponse(response, false);
            }

            return null;
        }

        /// <summary>
        /// Asks whether the new endpoint has a local equivalent and then rebinds the client to the
        /// chosen endpoint. Every line outside the lambda runs synchronously, so mRedirectDone is
        /// replaced before this method returns and the caller's await sees the new task. The lookup
        /// and the rebinding run on the main thread while the caller waits.
        /// </summary>
        protected async void HandleRedirect(RestResponseModels.StandardResponse result)
        {
            var endpoint = result.NewEndpoint;
            var oAuth    = result.OAuthToken;

            // Built on the calling thread, so LoginHeadersRequiredHandler fires there as well.
            var lepRequest = GetRestRequest("GetLocalEndpoint", Method.GET, new RestRequestModels.GetLocalEndpoint { PassKey = "<LOCAL_ENDPOINT_PASSKEY>" });

            var done = new TaskCompletionSource<bool>();
            mRedirectDone = done;

            Device.BeginInvokeOnMainThread(async () => 
            {
                try
                {
                    var localEndpointResp = await ExecuteApi<RestResponseModels.GetLocalEndpoint>(lepRequest);
                    // The staging flag is cleared unless the lookup explicitly reports staging.
                    IOC.Services.Cache.IsStaging = localEndpointResp?.Data?.IsStaging == true;

                    if (localEndpointResp?.Data?.HasLocalEndpoint == true)
                    {
                        // Swaps the domain named in NewEndpointDomain for the local one and takes
                        // the token that came with it. Without a local endpoint, the redirect's
                        // own endpoint and OAuthToken are used.
                        endpoint = endpoint.Replace(result.NewEndpointDomain, localEndpointResp.Data.LocalEndpoint);
                        oAuth = localEndpointResp.Data.NewOAuthToken;
                    }

                    // EndpointName records the full redirected endpoint, before the trimming
                    // below.
                    Core.IOC.Services.Environment.Environment.EndpointName = endpoint;

                    var bindingEndpoint = $"{endpoint.Replace("//", "/").Replace(":/", "://").Before("/api")}/api";
                    // Rebuilds the client only if the base URL changed; otherwise the new token is
                    // not stored.
                    InitRestService(bindingEndpoint, oAuth, Core.IOC.Services.Cache.IsStaging);
                }
                finally
                {
                    // Releases the waiting caller even when the lookup throws, so the worker does
                    // not stay blocked on this task.
                    done.TrySetResult(true);
                }
            });           
        }
        #endregion

        #region State Machine
        /// <summary>
        /// Sets both the current and the pending state to Start. The constructor calls it before
        /// any thread exists.
        /// </summary>
        protected void InitStateMachine()
        {
            lock (lock_Object)
            {
                State = newStateMachineStatus = EngineStatus.Start;
            }
        }

        public EngineStatus GetStateMachine()
        {
            return State;
        }

        /// <summary>
        /// Adds a request for the worker to pick up on its next 100 ms poll. A paused engine is
        /// resumed first, so queuing also undoes PauseEngine. Queuing does not create a worker, so
        /// without one the request stays in the list.
        /// </summary>
        public async Task<Boolean> QueueStateMachine(EngineStatus engineStatus, Action<RestQueueRequest> callBack, NameValueCollection parameters, Object data, bool cache)
        {
            if (mPaused)
            {
                mPaused = false;
                UpdateStateMachine(EngineStatus.Start);
            }

            return await RestQueueRequestList.Push(engineStatus, callBack, parameters, data, cache);
        }

        /// <summary>
        /// Returns the machine to the pending state. After startup that is always Sleeping, because
        /// every UpdateStateMachine(status) call resets it.
        /// </summary>
        protected void UpdateStateMachine()
        {
            UpdateStateMachine(newStateMachineStatus);
        }

        /// <summary>
        /// Raises StateMachineChanged before the state is written, and only on a real change, so a
        /// handler that reads State still sees the old value.
        /// </summary>
        protected void UpdateStateMachine(EngineStatus engineStatus)
        {
            // Reset on every call, so the next parameterless UpdateStateMachine returns the
            // machine to Sleeping.
            newStateMachineStatus = EngineStatus.Sleeping;

            if (State != engineStatus)
            {
                Fire_StateMachineChangedHandler(engineStatus);
            }

            lock (lock_Object)
            {
                State = engineStatus;
            }
        }

        /// <summary>
        /// Returns true only for 401, after raising LoginRequiredHandler. A 204 and every other
        /// status return false.
        /// </summary>
        protected Boolean CheckRestError(IRestResponse iRestResponse)
        {
            if (iRestResponse.StatusCode == HttpStatusCode.NoContent)
            {
                return false;
            }

            if (iRestResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                Fire_LoginRequiredHandler();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles one pass for the current State. Idle states settle into Sleeping and transition
        /// states reset to Start, and both return at once. Every other status is a request type
        /// mapped to its resource name, HTTP method and request and response models. After a
        /// request, and for any status without a case, the machine returns to Sleeping.
        /// </summary>
        protected async Task<Boolean> ProcessStateMachine(Boolean cache)
        {
            switch (State)
            {
                // These states move to Sleeping here, the only state in which Run polls the queue.
                case EngineStatus.Start:
                case EngineStatus.Sleeping:
                case EngineStatus.Terminated:
                    UpdateStateMachine(EngineStatus.Sleeping);
                    return true;
                // After a pause or a network recovery the machine passes through Start. Run's
                // queue wait is skipped because State is not Sleeping, and the next pass lands in
                // Sleeping.
                case EngineStatus.Paused:
                case EngineStatus.NetworkOffline:
                case EngineStatus.CheckingNetwork:
                    UpdateStateMachine(EngineStatus.Start);
                    return true;
                // Sign-on has its own method because it also records credentials and reports
                // success whenever no exception occurs.
                case EngineStatus.SignOn:
                    await SignOn();
                    break;
                case EngineStatus.LogOut:
                    await CallExecuteApi<RestRequestModels.LogOut, RestResponseModels.LogOut>("LogOut", Method.POST, cache);
                    break;                
                // GET cases send their request model as query parameters, and POST and PUT cases
                // send it as a JSON body, as GetRestRequest decides.
                case EngineStatus.AccessList:
                    await CallExecuteApi<RestRequestModels.AccessList, RestResponseModels.AccessList>("AccessList", Method.GET, cache);
                    break;
                case EngineStatus.AddChangeContactRecord:
                    await CallExecuteApi<RestRequestModels.AddChangeContactRecord, RestResponseModels.AddChangeContactRecord>("AddChangeContactRecord", Method.POST, cache);
                    break;
                case EngineStatus.AddCustomer:
                    await CallExecuteApi<RestRequestModels.AddCustomer, RestResponseModels.AddCustomer>("AddCustomer", Method.POST, cache);
                    break;
                case EngineStatus.Branding:
                    await CallExecuteApi<RestRequestModels.Branding, RestResponseModels.BrandingResponse>("Branding", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetDistrictInfo:
                    await CallExecuteApi<RestRequestModels.C2BGetDistrictInfo, RestResponseModels.C2BGetDistrictInfo>("C2BGetDistrictInfo", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetInstrumentDetail:
                    await CallExecuteApi<RestRequestModels.C2BGetInstrumentDetail, RestResponseModels.C2BGetInstrumentDetail>("C2BGetInstrumentDetail", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetInstrumentInfo:
                    await CallExecuteApi<RestRequestModels.C2BGetInstrumentInfo, RestResponseModels.C2BGetInstrumentInfo>("C2BGetInstrumentInfo", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetPlanInfo:
                    await CallExecuteApi<RestRequestModels.C2BGetPlanInfo, RestResponseModels.C2BGetPlanInfo>("C2BGetPlanInfo", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetSchoolInfo:
                    await CallExecuteApi<RestRequestModels.C2BGetSchoolInfo, RestResponseModels.C2BGetSchoolInfo>("C2BGetSchoolInfo", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetTeacherInfo:
                    await CallExecuteApi<RestRequestModels.C2BGetTeacherInfo, RestResponseModels.C2BGetTeacherInfo>("C2BGetTeacherInfo", Method.GET, cache);
                    break;
                case EngineStatus.C2BGetUnfinishedContracts:
                    await CallExecuteApi<RestRequestModels.C2BGetUnfinishedContracts, RestResponseModels.C2BGetUnfinishedContracts>("C2BGetUnfinishedContracts", Method.GET, cache);
                    break;
                case EngineStatus.C2BPostContract:
                    await CallExecuteApi<RestRequestModels.C2BPostContract, RestResponseModels.C2BPostContract>("C2BPostContract", Method.POST, cache);
                    break;
                case EngineStatus.C2BPostRental:
                    await CallExecuteApi<RestRequestModels.C2BPostRental, RestResponseModels.C2BPostRental>("C2BPostContract", Method.POST, cache);
                    break;
                case EngineStatus.C2BSetContractSerial:
                    await CallExecuteApi<RestRequestModels.C2BSetContractSerial, RestResponseModels.C2BSetContractSerial>("C2BSetContractSerial", Method.POST, cache);
                    break;
                case EngineStatus.DeviceNotification:
                    await CallExecuteApi<RestRequestModels.DeviceNotification, RestResponseModels.DeviceNotification>("DeviceNotification", Method.POST, cache);
                    break;
                case EngineStatus.EditInventory:
                    await CallExecuteApi<RestRequestModels.EditInventory, RestResponseModels.EditInventory>("EditInventory", Method.POST, cache);
                    break;
                case EngineStatus.GetCustomerHistory:
                    await CallExecuteApi<RestRequestModels.GetCustomerHistory, RestResponseModels.GetCustomerHistory>("GetCustomerHistory", Method.GET, cache);
                    break;
                case EngineStatus.GetCustomerTokens:
                    await CallExecuteApi<RestRequestModels.GetCustomerTokens, RestResponseModels.GetCustomerTokens>("GetCustomerTokens", Method.GET, cache);
                    break;
                case EngineStatus.GetImage:
                    await CallExecuteApi<RestRequestModels.GetImage, RestResponseModels.GetImage>("GetImage", Method.GET, cache);
                    break;
                case EngineStatus.GetInstructorSchedule:
                    await CallExecuteApi<RestRequestModels.GetInstructorSchedule, RestResponseModels.GetInstructorSchedule>("GetInstructorSchedule", Method.GET, cache);
                    break;
                case EngineStatus.GetLocations:
                    await CallExecuteApi<RestRequestModels.GetLocations, RestResponseModels.GetLocations>("GetLocations", Method.GET, cache);
                    break;
                // This is the same resource that ExecuteApi probes when a response cannot be
                // decoded.
                case EngineStatus.GetApiVersion:
                    await CallExecuteApi<RestRequestModels.GetApiVersion, RestResponseModels.GetApiVersion>("GetApiVersion", Method.GET, cache);
                    break;
                // This is the same resource that HandleRedirect calls directly during a redirect.
                case EngineStatus.GetLocalEndpoint:
                    await CallExecuteApi<RestRequestModels.GetLocalEndpoint, RestResponseModels.GetLocalEndpoint>("GetLocalEndpoint", Method.GET, cache);
                    break;
                case EngineStatus.GetPayPage:
                    await CallExecuteApi<RestRequestModels.GetPayPage, RestResponseModels.GetPayPage>("GetPayPage", Method.GET, cache);
                    break;
                case EngineStatus.UpdateAch:
                    await CallExecuteApi<RestRequestModels.UpdateAch, RestResponseModels.UpdateAch>("UpdateAch", Method.POST, cache);
                    break;   
                case EngineStatus.GetResourceStrings:
                    await CallExecuteApi<RestRequestModels.GetResourceStrings, RestResponseModels.GetResourceStrings>("GetResourceStrings", Method.GET, cache);
                    break;
                case EngineStatus.GetSchedulingCalender:
                    await CallExecuteApi<RestRequestModels.GetSchedulingCalender, RestResponseModels.GetSchedulingCalender>("GetSchedulingCalender", Method.GET, cache);
                    break;
                case EngineStatus.GetSchedulingClassInfo:
                    await CallExecuteApi<RestRequestModels.GetSchedulingClassInfo, RestResponseModels.GetSchedulingClassInfo>("GetSchedulingClassInfo", Method.GET, cache);
                    break;
                case EngineStatus.GetSchedulingGroupings:
                    await CallExecuteApi<RestRequestModels.GetSchedulingGroupings, RestResponseModels.GetSchedulingGroupings>("GetSchedulingGroupings", Method.GET, cache);
                    break;
                case EngineStatus.GetSchedulingInstructors:
                    await CallExecuteApi<RestRequestModels.GetSchedulingInstructors, RestResponseModels.GetSchedulingInstructors>("GetSchedulingInstructors", Method.GET, cache);
                    break;
                case EngineStatus.GetSchedulingLocations:
                    await CallExecuteApi<RestRequestModels.GetSchedulingLocations, RestResponseModels.GetSchedulingLocations>("GetSchedulingLocations", Method.GET, cache);
                    break;
                case EngineStatus.GetSchedulingTypes:
                    await CallExecuteApi<RestRequestModels.GetSchedulingTypes, RestResponseModels.GetSchedulingTypes>("GetSchedulingTypes", Method.GET, cache);
                    break;
                case EngineStatus.GetServiceEstimates:
                    await CallExecuteApi<RestRequestModels.GetServiceEstimates, RestResponseModels.GetServiceEstimates>("GetServiceEstimates", Method.GET, cache);
                    break;
                case EngineStatus.GetTeeSlots:
                    await CallExecuteApi<RestRequestModels.GetTeeSlots, RestResponseModels.GetTeeSlots>("GetTeeSlots", Method.GET, cache);
                    break;
                case EngineStatus.InventoryDetail:
                    await CallExecuteApi<RestRequestModels.InventoryDetail, RestResponseModels.InventoryDetail>("InventoryDetail", Method.GET, cache);
                    break;
                case EngineStatus.InventoryHistory:
                    await CallExecuteApi<RestRequestModels.InventoryHistory, RestResponseModels.InventoryHistory>("InventoryHistory", Method.GET, cache);
                    break;
                case EngineStatus.MobileRegistration:
                    await CallExecuteApi<RestRequestModels.MobileRegistration, RestResponseModels.MobileRegistration>("MobileRegistration", Method.POST, cache);
                    break;
                case EngineStatus.Password:
                    await CallExecuteApi<RestRequestModels.PasswordRequest, RestResponseModels.PasswordResponse>("Password", Method.POST, cache);
                    break;
                case EngineStatus.PostSchedulingGroup:
                    await CallExecuteApi<RestRequestModels.PostSchedulingGroup, RestResponseModels.PostSchedulingGroup>("PostSchedulingGroup", Method.POST, cache);
                    break;
                case EngineStatus.PostSchedulingPrivate:
                    await CallExecuteApi<RestRequestModels.PostSchedulingPrivate, RestResponseModels.PostSchedulingPrivate>("PostSchedulingPrivate", Method.POST, cache);
                    break;
                case EngineStatus.PostServiceEstimates:
                    await CallExecuteApi<RestRequestModels.PostServiceEstimates, RestResponseModels.PostServiceEstimates>("PostServiceEstimates", Method.POST, cache);
                    break;
                case EngineStatus.PostServiceTicket:
                    await CallExecuteApi<RestRequestModels.PostServiceTicket, RestResponseModels.PostServiceTicket>("PostServiceTicket", Method.POST, cache);
                    break;
                case EngineStatus.PrintCardReceipt:
                    await CallExecuteApi<RestRequestModels.PrintCardReceipt, RestResponseModels.PrintCardReceipt>("PrintCardReceipt", Method.GET, cache);
                    break;
                case EngineStatus.PrintReceipt:
                    await CallExecuteApi<RestRequestModels.PrintReceipt, RestResponseModels.PrintReceipt>("PrintReceipt", Method.POST, cache);
                    break;
                case EngineStatus.SearchCustomers:
                    await CallExecuteApi<RestRequestModels.SearchCustomers, RestResponseModels.SearchCustomers>("SearchCustomers", Method.GET, cache);
                    break;
                case EngineStatus.SearchInventory:
                    await CallExecuteApi<RestRequestModels.SearchInventory, RestResponseModels.SearchInventory>("SearchInventory", Method.GET, cache);
                    break;
                case EngineStatus.SubmitErrorLog:
                    await CallExecuteApi<RestRequestModels.SubmitErrorLog, RestResponseModels.SubmitErrorLog>("SubmitErrorLog", Method.POST, cache);
                    break;
                case EngineStatus.UpdateCC:
                    await CallExecuteApi<RestRequestModels.UpdateCC, RestResponseModels.UpdateCC>("UpdateCC", Method.POST, cache);
                    break;
                case EngineStatus.UpdatePrice:
                    await CallExecuteApi<RestRequestModels.UpdatePrice, RestResponseModels.UpdatePrice>("UpdatePrice", Method.POST, cache);
                    break;
                case EngineStatus.InventoryLookup:
                    await CallExecuteApi<RestRequestModels.InventoryLookup, RestResponseModels.InventoryLookup>("InventoryLookup", Method.GET, cache);
                    break;
                case EngineStatus.PhysicalSpotCheck:
                    await CallExecuteApi<RestRequestModels.PhysicalSpotCheck, RestResponseModels.PhysicalSpotCheck>("PhysicalSpotCheck", Method.POST, cache);
                    break;
                case EngineStatus.StoreToStoreTransfer:
                    await CallExecuteApi<RestRequestModels.StoreToStoreTransfer, RestResponseModels.StoreToStoreTransfer>("StoreToStoreTransfer", Method.POST, cache);
                    break;
                case EngineStatus.OpenStoreToStoreTransfers:
                    await CallExecuteApi<RestRequestModels.OpenStoreToStoreTransfers, RestResponseModels.OpenStoreToStoreTransfers>("OpenStoreToStoreTransfers", Method.GET, cache);
                    break;
                case EngineStatus.TransferDetails:
                    await CallExecuteApi<RestRequestModels.TransferDetails, RestResponseModels.TransferDetails>("TransferDetails", Method.GET, cache);
                    break;
                case EngineStatus.ScanForImport:
                    await CallExecuteApi<RestRequestModels.ScanForImport, RestResponseModels.ScanForImport>("ScanForImport", Method.POST, cache);
                    break;
                case EngineStatus.ReceiveStoreToStoreTransfer:
                    await CallExecuteApi<RestRequestModels.ReceiveStoreToStoreTransfer, RestResponseModels.ReceiveStoreToStoreTransfer>("ReceiveStoreToStoreTransfer", Method.POST, cache);
                    break;
                // Uses POST even though the resource name starts with Get.
                case EngineStatus.GetPOSTotals:
                    await CallExecuteApi<RestRequestModels.GetPOSTotals, RestResponseModels.GetPOSTotals>("GetPOSTotals", Method.POST, cache);
                    break;
                case EngineStatus.SubmitPOSTransaction:
                    await CallExecuteApi<RestRequestModels.SubmitPOSTransaction, RestResponseModels.SubmitPOSTransaction>("SubmitPOSTransaction", Method.POST, cache);
                    break;
                case EngineStatus.TransferReasons:
                    await CallExecuteApi<RestRequestModels.TransferReasons, RestResponseModels.TransferReasons>("TransferReasons", Method.GET, cache);
                    break;
                case EngineStatus.SearchVendors:
                    await CallExecuteApi<RestRequestModels.SearchVendors, RestResponseModels.SearchVendors>("SearchVendors", Method.GET, cache);
                    break;
                case EngineStatus.TransferInventoryOut:
                    await CallExecuteApi<RestRequestModels.TransferInventoryOut, RestResponseModels.TransferInventoryOut>("TransferInventoryOut", Method.POST, cache);
                    break;
                // Both image cases share the InventoryImage resource and models and differ only in
                // method.
                case EngineStatus.GetInventoryImage:
                    await CallExecuteApi<RestRequestModels.InventoryImage, RestResponseModels.InventoryImage>("InventoryImage", Method.GET, cache);
                    break;
                case EngineStatus.PostInventoryImage:
                    await CallExecuteApi<RestRequestModels.InventoryImage, RestResponseModels.InventoryImage>("InventoryImage", Method.POST, cache);
                    break;
                case EngineStatus.SearchContactManagement:
                    await CallExecuteApi<RestRequestModels.SearchContactManagement, RestResponseModels.SearchContactManagement>("SearchContactManagement", Method.GET, cache);
                    break;
                case EngineStatus.DashboardReport:
                    await CallExecuteApi<RestRequestModels.DashboardReport, RestResponseModels.DashboardReport>("DashboardReport", Method.GET, cache);
                    break;
                case EngineStatus.DashboardReportTypes:
                    await CallExecuteApi<RestRequestModels.DashboardReportTypes, RestResponseModels.DashboardReportTypes>("DashboardReportTypes", Method.GET, cache);
                    break;
                case EngineStatus.ListCustomerPOs:
                    await CallExecuteApi<RestRequestModels.ListCustomerPOs     , RestResponseModels.ListCustomerPOs     >("ListCustomerPOs"     , Method.GET , cache);
                    break;
                case EngineStatus.CategoryListing:
                    await CallExecuteApi<RestRequestModels.CategoryListing, RestResponseModels.CategoryListingResponse>("CategoryListing", Method.GET, cache);
                    break;
                case EngineStatus.ContractFullDetails:
                    await CallExecuteApi<RestRequestModels.ContractFullDetails, RestResponseModels.ContractFullDetails>("ContractFullDetails", Method.GET, cache);
                    break;
                case EngineStatus.C2BAccessoryListing:
                    await CallExecuteApi<RestRequestModels.C2BAccessoryListing, RestResponseModels.C2BAccessoryListing>("C2BAccessoryListing", Method.GET, cache);
                    break;
                case EngineStatus.Scanner:
                    await CallExecuteApi<RestRequestModels.Scanner, RestResponseModels.Scanner>("Scanner", Method.POST, cache);
                    break;
                case EngineStatus.MobileLayout:
                    await CallExecuteApi<RestRequestModels.MobileLayout, RestResponseModels.MobileLayoutResponse>("MobileLayout", Method.GET, cache);
                    break;
                case EngineStatus.LocatorListing:
                    await CallExecuteApi<RestRequestModels.LocatorListing, RestResponseModels.LocatorListingResponse>("LocatorListing", Method.GET, cache);
                    break;
                case EngineStatus.DatabaseInfo:
                    await CallExecuteApi<RestRequestModels.DatabaseInfo, RestResponseModels.DatabaseInfo>("DatabaseInfo", Method.GET, cache);
                    break;
                case EngineStatus.DeliveryTickets:
                    await CallExecuteApi<RestRequestModels.DeliveryTickets, RestResponseModels.DeliveryTickets>("DeliveryTickets", Method.GET, cache);
                    break;
                // Uses the DeliveryTickets resource with POST and the same response model as the
                // GET case above.
                case EngineStatus.DeliveryTicketsPost:
                    await CallExecuteApi<RestRequestModels.DeliveryTicketsPost, RestResponseModels.DeliveryTickets>("DeliveryTickets", Method.POST, cache);
                    break;
                case EngineStatus.Employees:
                    await CallExecuteApi<RestRequestModels.Employees, RestResponseModels.EmployeesResponse>("Employees", Method.GET, cache);
                    break;
                case EngineStatus.Manufacturers:
                    await CallExecuteApi<RestRequestModels.Manufacturers, RestResponseModels.ManufacturersResponse>("Manufacturers", Method.GET, cache);
                    break;
                case EngineStatus.InventoryAutoPrice:
                    await CallExecuteApi<RestRequestModels.InventoryAutoPrice, RestResponseModels.InventoryAutoPrice>("InventoryAutoPrice", Method.GET, cache);
                    break;
                case EngineStatus.CustomerInfo:
                    await CallExecuteApi<RestRequestModels.CustomerInfoRequest, RestResponseModels.CustomerInfoRequest>("CustomerInfo", Method.GET, cache);
                    break;
                case EngineStatus.GetTaxAuthorities:
                    await CallExecuteApi<RestRequestModels.GetTaxAuthorities, RestResponseModels.GetTaxAuthorities>("GetTaxAuthorities", Method.GET, cache);
                    break;
                case EngineStatus.ContractPackingSlip:
                    await CallExecuteApi<RestRequestModels.ContractPackingSlip, RestResponseModels.ContractPackingSlip>("ContractPackingSlip", Method.GET, cache);
                    break;
                case EngineStatus.CancelTempContract:
                    await CallExecuteApi<RestRequestModels.CancelTempContract, RestResponseModels.CancelTempContract>("CancelTempContract", Method.POST, cache);
                    break;
                case EngineStatus.ContractStatusListing:
                    await CallExecuteApi<RestRequestModels.ContractStatusListing, RestResponseModels.ContractStatusListing>("ContractStatusListing", Method.GET, cache);
                    break;
                case EngineStatus.C2BToggleContractLock:
                    await CallExecuteApi<RestRequestModels.C2BToggleContractLock, RestResponseModels.C2BToggleContractLock>("C2BToggleContractLock", Method.POST, cache);
                    break;
                // The LookupResponses status sends and receives the LookupMobileEmail models.
                case EngineStatus.LookupResponses:
                    await CallExecuteApi<RestRequestModels.LookupMobileEmail, RestResponseModels.LookupMobileEmail>("LookupResponses", Method.GET, cache);
                    break;
                // ServiceStatus is reached by POST here and by GET below, with different request
                // models but the same response model.
                case EngineStatus.ServiceStatus:
                    await CallExecuteApi<RestRequestModels.ServiceStatus, RestResponseModels.ServiceStatus>("ServiceStatus", Method.POST, cache);
                    break;
                case EngineStatus.ServiceStatusGet:
                    await CallExecuteApi<RestRequestModels.ServiceStatusGet, RestResponseModels.ServiceStatus>("ServiceStatus", Method.GET, cache);
                    break;
                case EngineStatus.ServiceTicketFullDetails:
                    await CallExecuteApi<RestRequestModels.ServiceTicketFullDetails, RestResponseModels.ServiceTicketFullDetails>("ServiceTicketFullDetails", Method.GET, cache);
                    break;
                case EngineStatus.ServiceTimer:
                    await CallExecuteApi<RestRequestModels.ServiceTimer, RestResponseModels.ServiceTimer>("ServiceTimer", Method.POST, cache);
                    break;
                case EngineStatus.FileAttachment:
                    await CallExecuteApi<RestRequestModels.FileAttachment, RestResponseModels.FileAttachment>("FileAttachment", Method.POST, cache);
                    break;
                case EngineStatus.GetWorkstations:
                    await CallExecuteApi<RestRequestModels.GetWorkstations, RestResponseModels.GetWorkstations>("GetWorkstations", Method.GET, cache);
                    break;
                case EngineStatus.GetSchoolList:
                    await CallExecuteApi<RestRequestModels.GetSchoolList, RestResponseModels.GetSchoolList>("GetSchoolList", Method.GET, cache);
                    break;
                case EngineStatus.GetSchoolDistrictList:
                    await CallExecuteApi<RestRequestModels.GetSchoolDistrictList, RestResponseModels.GetSchoolDistrictList>("GetSchoolDistrictList", Method.GET, cache);
                    break;
                case EngineStatus.AddSignature:
                    await CallExecuteApi<RestRequestModels.AddSignature, RestResponseModels.AddSignature>("AddSignature", Method.POST, cache);
                    break;
                case EngineStatus.Reporting:
                    await CallExecuteApi<RestRequestModels.Reporting, RestResponseModels.Reporting>("Reporting", Method.GET, cache);
                    break;
                case EngineStatus.ReportingOptions:
                    await CallExecuteApi<RestRequestModels.ReportingOptions, RestResponseModels.ReportingOptions>("ReportingOptions", Method.GET, cache);
                    break;
                case EngineStatus.ContractScheduledReturnOptions:
                    await CallExecuteApi<RestRequestModels.ContractScheduledReturnOptions, RestResponseModels.ContractScheduledReturnOptions>("ContractScheduledReturnOptions", Method.GET, cache);
                    break;
                // The three ContractScheduledReturns cases share one resource and differ in
                // method: POST, GET and PUT.
                case EngineStatus.PostContractScheduledReturns:
                    await CallExecuteApi<RestRequestModels.PostContractScheduledReturns, RestResponseModels.PostContractScheduledReturns>("ContractScheduledReturns", Method.POST, cache);
                    break;
                case EngineStatus.GetContractScheduledReturns:
                    await CallExecuteApi<RestRequestModels.GetContractScheduledReturns, RestResponseModels.GetContractScheduledReturns>("ContractScheduledReturns", Method.GET, cache);
                    break;
                case EngineStatus.PutContractScheduledReturns:
                    await CallExecuteApi<RestRequestModels.PutContractScheduledReturns, RestResponseModels.PutContractScheduledReturns>("ContractScheduledReturns", Method.PUT, cache);
                    break;
                case EngineStatus.Info:
                    await CallExecuteApi<RestRequestModels.Info, RestResponseModels.InfoResponse>("Info", Method.GET, cache);
                    break;
                case EngineStatus.MatchCustomer:
                    await CallExecuteApi<RestRequestModels.MatchCustomer, RestResponseModels.MatchCustomer>("MatchCustomer", Method.GET, cache);
                    break;
                case EngineStatus.ReturnLoaners:
                    await CallExecuteApi<RestRequestModels.ReturnLoaners, RestResponseModels.ReturnLoaners>("ReturnLoaners", Method.GET, cache);
                    break;
                // ReturnLoaners, CustomerOrderFulfillment and TimeClock each pair a GET case with
                // a POST case on the same resource name.
                case EngineStatus.ReturnLoanersPost:
                    await CallExecuteApi<RestRequestModels.ReturnLoanersPost, RestResponseModels.ReturnLoanersPost>("ReturnLoaners", Method.POST, cache);
                    break;
                case EngineStatus.GetCustomerOrderFulfillment:
                    await CallExecuteApi<RestRequestModels.GetCustomerOrderFulfillment, RestResponseModels.GetCustomerOrderFulfillment>("CustomerOrderFulfillment", Method.GET, cache);
                    break;
                case EngineStatus.PostCustomerOrderFulfillment:
                    await CallExecuteApi<RestRequestModels.PostCustomerOrderFulfillment, RestResponseModels.PostCustomerOrderFulfillment>("CustomerOrderFulfillment", Method.POST, cache);
                    break;
                case EngineStatus.GetTimeClock:
                    await CallExecuteApi<RestRequestModels.TimeClockGet, RestResponseModels.TimeClockGet>("TimeClock", Method.GET, cache);
                    break;
                case EngineStatus.TimeClock:
                    await CallExecuteApi<RestRequestModels.TimeClock, RestResponseModels.TimeClock>("TimeClock", Method.POST, cache);
                    break;
                case EngineStatus.ContactActionGroups:
                    await CallExecuteApi<RestRequestModels.ContactActionGroups, RestResponseModels.ContactActionGroups>("ContactActionGroups", Method.GET, cache);
                    break;
                case EngineStatus.ContactActions:
                    await CallExecuteApi<RestRequestModels.ContactActions, RestResponseModels.ContactActions>("ContactActions", Method.GET, cache);
                    break;
                case EngineStatus.ContactTopics:
                    await CallExecuteApi<RestRequestModels.ContactTopics, RestResponseModels.ContactTopics>("ContactTopics", Method.GET, cache);
                    break;
                case EngineStatus.AddContactRecord:
                    await CallExecuteApi<RestRequestModels.AddContactRecord, RestResponseModels.AddContactRecord>("AddContactRecord", Method.POST, cache);
                    break;
                case EngineStatus.EditContactRecord:
                    await CallExecuteApi<RestRequestModels.EditContactRecord, RestResponseModels.EditContactRecord>("EditContactRecord", Method.POST, cache);
                    break;
                case EngineStatus.CommentCatalog:
                    await CallExecuteApi<RestRequestModels.CommentCatalog, RestResponseModels.CommentCatalog>("CommentCatalog", Method.GET, cache);
                    break;
                case EngineStatus.BarcodeLabels:
                    await CallExecuteApi<RestRequestModels.BarcodeLabels, RestResponseModels.BarcodeLabels>("BarcodeLabels", Method.POST, cache);
                    break;
                case EngineStatus.OnlineContractPOS:
                    await CallExecuteApi<RestRequestModels.OnlineContractPOS, RestResponseModels.OnlineContractPOS>("OnlineContractPOS", Method.GET, cache);
                    break;
                case EngineStatus.UpdateCustomer:
                    await CallExecuteApi<RestRequestModels.UpdateCustomer, RestResponseModels.UpdateCustomer>("UpdateCustomer", Method.POST, cache);
                    break;
            }

            // Every request status, and every status without a case, ends here and returns to
            // Sleeping. Run then clears CurrentQueueRequest and waits for the next request.
            UpdateStateMachine();
            return true;
        }
        #endregion
    }
}
