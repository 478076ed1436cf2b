/*
 * Declares push-notification registration and unregistration against an untyped context object,
 * each returning a bool.
 */
using System;

namespace ZendaDex.Core.Services
{
    public interface IPushNotificationService
    {
        bool Register(object context, System.Action callback = null);
        bool UnRegister(object context);
    }
}
