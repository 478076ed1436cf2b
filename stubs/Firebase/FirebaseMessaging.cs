// Stands in for Firebase.Messaging.FirebaseMessaging of Xamarin.Firebase.Messaging: the push
// service's registration token for this install. The token is made once, on first request, and
// kept in a file under the user's local application data, so it stays the same until the app's
// data is removed.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Firebase.Messaging
{
    /// <summary>
    /// Push messaging for this install.
    /// </summary>
    public class FirebaseMessaging
    {
        #region [ Properties ]

        static readonly FirebaseMessaging instance = new FirebaseMessaging();

        readonly object gate = new object();

        public static FirebaseMessaging Instance => instance;

        /// <summary>
        /// Where the token is kept.
        /// </summary>
        public static string TokenFile
        {
            get
            {
                var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(root))
                    root = Path.GetTempPath();
                return Path.Combine(root, "firebase-messaging", "token");
            }
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// This install's registration token: "&lt;instance id&gt;:&lt;key&gt;", both random.
        /// </summary>
        public string GetToken()
        {
            lock (gate)
            {
                var file = TokenFile;
                if (File.Exists(file))
                {
                    var kept = File.ReadAllText(file).Trim();
                    if (kept.Length > 0)
                        return kept;
                }

                var token = Random(16) + ":" + Random(105);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, token);
                return token;
            }
        }

        /// <summary>
        /// URL-safe base64 of random bytes.
        /// </summary>
        static string Random(int bytes)
        {
            var data = new byte[bytes];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(data);
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        #endregion
    }
}
