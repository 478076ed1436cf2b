/*
 * Registers or unregisters this device for push notifications. It sends a DeviceNotification
 * request that carries the cached push token and auth token, with Enabled set true or false,
 * through the mobile REST client.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using Firebase.Messaging;
using System;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Services
{
    public class PushNotificationService : BaseService, IPushNotificationService
    {
        public PushNotificationService(IAppServices services) : base(services) { }

        [Obsolete]
        public bool Register(object context = null, Action callback = null)
        {
            // The token is stored in the cache before the request is built, because DeviceId reads
            // it from there.
            IOC.Services.Cache.PushToken = FirebaseMessaging.Instance.GetToken().ToString();

            Console.WriteLine(IOC.Services.Cache.PushToken);

            var request = new DeviceNotification
            {
                DeviceId = IOC.Services.Cache.PushToken,
                AppId = "",
                OSPlatform = "droid",
                Enabled = true,
                Token = IOC.Services.Cache.AuthToken
            };

            IOC.Services.MobileRestClient.DeviceNotification(request);
            // The result depends only on whether a push token was cached, not on the outcome of
            // the REST call.
            return !Services.Cache.PushToken.IsEmpty();
        }

        public bool UnRegister(object context)
        {
            var request = new DeviceNotification
            {
                DeviceId = IOC.Services.Cache.PushToken,
                AppId = "",
                OSPlatform = "droid",
                Enabled = false,
                Token = IOC.Services.Cache.AuthToken
            };

            Services.MobileRestClient.DeviceNotification(request);
            // Always returns true, whatever the request does.
            return true;
        }
    }
}
