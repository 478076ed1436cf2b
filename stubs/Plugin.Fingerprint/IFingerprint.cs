// Stand-in for Plugin.Fingerprint.Abstractions.IFingerprint: the device's biometric sensor.
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        /// <summary>
        /// Whether biometrics are set up; allowAlternativeAuthentication also counts a passcode.
        /// </summary>
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}
