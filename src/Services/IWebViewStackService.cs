using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Web views are held by name so that a page can be reused. Content defaults to an empty
    /// string, and Delete returns a bool reporting the outcome of removing a named view.
    /// </summary>
    public interface IWebViewStackService
    {
        /// <summary>
        /// Gets the web view.
        /// </summary>
        /// <returns>The web view.</returns>
        /// <param name="name">Name.</param>
        /// <param name="url">URL.</param>
        View GetWebView(string name, string url, string content = "");

        /// <summary>
        /// Delete the specified name.
        /// </summary>
        /// <param name="name">Name.</param>
        bool Delete(string name);
    }
}
