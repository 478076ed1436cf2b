/*
 * Wraps a Client and subscribes to its events, so that each outgoing request gets authentication
 * headers, a login-required signal pauses the engine, and each response is judged a success or a
 * failure before the request's own callback runs. The constructor stores the config and network
 * service, builds the Client and attaches the handlers. GetClient and the Client property return
 * that same client. Sign-on responses are read as SignOn data and set or clear the client's token.
 * All other responses are read through their Data property as a StandardResponse.
 */
using System;
using RestSharp;

namespace ZendaDex.Core.AIMSiRestClient
{
    public class MobileRestClient
    {
        #region "Private Variables"

        /// <summary>
        /// These fields are static, so every instance shares the config, client and network service
        /// from the most recent construction.
        /// </summary>
        private static RestConfig mRestConfig;

        private static Client mRestClient;

        private static Core.Services.INetworkService mNetworkStatus;

        public Client GetClient()
        {
            return mRestClient;
        }

        #endregion

        #region Constructor

        public MobileRestClient(RestConfig config, Core.Services.INetworkService network)
        {
            mRestConfig = config;
            mNetworkStatus = network;

            mRestClient = new Client(mRestConfig, mNetworkStatus);
            mRestClient.LoginHeadersRequiredHandler += HandleLoginHeadersRequired;
            mRestClient.LoginRequiredHandler += HandleLoginRequired;
            mRestClient.RestServiceRequestHandler += HandleRestServiceRequestHandler;
            mRestClient.RestServiceResponseHandler += HandleRestServiceResponseHandler;
        }

        #endregion

        #region Public Properties

        public Client Client
        {
            get => mRestClient;
        }

        public RestConfig Config
        {
            get => mRestConfig;
        }

        #endregion

        /// <summary>
        /// Adds Token only when authenticated and OAuthToken only when an OAuth token exists, but
        /// always adds APIKey and SecretKey.
        /// </summary>
        private void HandleLoginHeadersRequired(RestRequest restRequest)
        {
            if (Core.IOC.Services.Status.IsAuthenticated)
            {
                restRequest.AddHeader("Token", Core.IOC.Services.Cache.AuthToken);
            }

            if (Core.IOC.Services.Status.HasOAuthToken)
                restRequest.AddHeader("OAuthToken", Core.IOC.Services.Cache.OAuthToken);

            restRequest.AddHeader("APIKey", Core.IOC.Services.Cache.ApiKey);
            // The SecretKey value encrypts "E|" followed by the current UTC time, so it differs
            // from call to call.
            string EncryptedPost = Core.Classes.RijndaelManagedEncryption.Encrypt("E|" + DateTime.UtcNow.ToString(),
                "<SECRET_KEY>");

            restRequest.AddHeader("SecretKey", EncryptedPost);
        }

        private void HandleLoginRequired()
        {
            mRestClient.PauseEngine();
        }

        /// <summary>
        /// Sets the network service and result status on the request before its callback runs.
        /// Exceptions thrown by the callback are written to the console and swallowed, so a failing
        /// caller does not escape the response handler.
        /// </summary>
        private void Fire_RestCallback(RestQueueRequest restQueueRequest, RestCallStatus restCallStatus)
        {
            try
            {
                restQueueRequest.NetworkStatus = mNetworkStatus;
                restQueueRequest.RestCallStatus = restCallStatus;
                restQueueRequest.CallBack?.Invoke(restQueueRequest);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                //Not our problem...
            }
        }

        /// <summary>
        /// Returns true only when both response and data exist, the status is not 401, data.Login
        /// is false and the status is exactly 200. For example, a 200 with Login set fails, and so
        /// does a 204.
        /// </summary>
        private bool ValidateDataResponse(IRestResponse response, RestResponseModels.StandardResponse data)
        {
            if (response == null || data == null)
                return false;
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                return false;
            if (data.Login)
                return false;
            return response.StatusCode != System.Net.HttpStatusCode.OK ? false : true;
        }

        private void HandleRestServiceResponseHandler(RestQueueRequest restQueueRequest, EngineStatus engineStatus,
            IRestResponse response, bool succesful)
        {
            // A missing request or response is reported as Failed without looking at any data.
            if (restQueueRequest == null || response == null)
            {
                Fire_RestCallback(restQueueRequest, RestCallStatus.Failed);
                return;
            }

            try
            {
                restQueueRequest.RestResponse = response;

                // During sign-on the response is cast to its typed SignOn form. Success needs
                // validation to pass, a non-empty token and a status code of "Ok"; otherwise the
                // token is cleared.
                if (engineStatus == EngineStatus.SignOn)
                {
                    //Verify we are logged in...
                    RestResponseModels.SignOn signOn = ((IRestResponse<RestResponseModels.SignOn>)response).Data;
                    if (ValidateDataResponse(response, signOn))
                    {
                        if (!string.IsNullOrEmpty(mRestClient.Token = signOn.Token) && signOn.Status.StatusCode == "Ok")
                        {
                            mRestClient.Token = signOn.Token;
                            Fire_RestCallback(restQueueRequest, RestCallStatus.Successful);
                        }
                        else
                        {
                            mRestClient.Token = null;
                            Fire_RestCallback(restQueueRequest, RestCallStatus.Failed);
                        }
                    }
                    else
                        Fire_RestCallback(restQueueRequest, RestCallStatus.Failed);
                }
                else
                {
                    // The Data property is read by name through ReflectionHelper, because the
                    // response's generic data type is not known here.
                    RestResponseModels.StandardResponse standardResponse = Core.Classes.ReflectionHelper.GetPropertyValue<RestResponseModels.StandardResponse>(response, "Data", null);
                    if (ValidateDataResponse(response, standardResponse))
                        Fire_RestCallback(restQueueRequest, RestCallStatus.Successful);
                    else
                        Fire_RestCallback(restQueueRequest, RestCallStatus.Failed);
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed cast above, is logged and reported as Failed.
                Console.WriteLine(e.ToString());
                Fire_RestCallback(restQueueRequest, RestCallStatus.Failed);
                // not our problem
            }
        }

        private void HandleRestServiceRequestHandler(EngineStatus engineStatus, object request)
        {
        }
    }
}
