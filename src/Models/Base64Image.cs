namespace ZendaDex.Core.Models
{
    /// <summary>
    /// An image carried as base 64 text.
    /// </summary>
    public class Base64Image
    {
        public string Data { get; set; }
    }
}
