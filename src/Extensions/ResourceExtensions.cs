namespace ZendaDex.Core.Extensions
{
    public static class ResourceExtensions
    {
        /// <summary>
        /// The translation of the text from the resource service, or the text itself when it has
        /// none.
        /// </summary>
        public static string Resource(this string text)
        {
            if (text == null)
            {
                return null;
            }

            return IOC.Services.Resource.Get(text);
        }
    }
}
