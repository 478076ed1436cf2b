// Stands in for Android.App.Application of Mono.Android: the one application context that
// shared code reaches through Application.Context.
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// The running application; Context is the same object for the life of the process.
    /// </summary>
    public class Application : Context
    {
        static readonly Application current = new Application();

        /// <summary>
        /// The application's context.
        /// </summary>
        public static Context Context => current;
    }
}
