/*
 * Exposes read-only device facts, a Platform value and IsAndroid and IsIOS flags, plus methods for
 * the version number, build number and Wi-Fi name.
 */
using System;

namespace ZendaDex.Core.Services
{
    public interface IDeviceInfoService
    {
        string Id { get; }
        string Model { get; }
        string Name { get; }
        string UserName { get; }
        string Version { get; }
        PlatformEnums Platform { get; }

        string Description { get; }

        bool IsAndroid { get; }
        bool IsIOS { get; }

        string GetVersionNumber();
        string GetBuildNumber();
        string GetWifiName();
    }
}
