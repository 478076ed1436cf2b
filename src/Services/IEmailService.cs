/*
 * Declares one call that emails a single PDF stream to one address from a ContentPage, with a
 * subject and a body.
 */
using System.IO;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public interface IEmailService
    {
        void SendEmail(ContentPage page, Stream pdfStream, string email, string emailSubject, string emailBody);
    }
}
