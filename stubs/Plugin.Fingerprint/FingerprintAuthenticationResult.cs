// Stand-in for Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult: whether the user
// passed the biometric prompt.
namespace Plugin.Fingerprint.Abstractions
{
    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }
}
