// Stand-in for Plugin.Fingerprint.CrossFingerprint: this virtual device has no biometric sensor
// and no passcode, so biometrics are not available and a prompt cannot pass.
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new DeviceFingerprint();

        sealed class DeviceFingerprint : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(false);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
            {
                Console.WriteLine($"[fingerprint] {authRequestConfig?.Title}: {authRequestConfig?.Reason} (no sensor on this device)");
                return Task.FromResult(new FingerprintAuthenticationResult { Authenticated = false });
            }
        }
    }
}
