// Stand-in for Plugin.Fingerprint.Abstractions.AuthenticationRequestConfiguration: the text of
// the biometric prompt.
namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }
    }
}
