namespace ZendaDex.Core.Services
{
    /// <summary>
    /// The eDynamo card reader, registered by the phone's head project through the Xamarin.Forms
    /// DependencyService; without a reader attached nothing is registered and the sale takes keyed
    /// or stored cards.
    /// </summary>
    public interface IeDynamoService
    {
    }
}
