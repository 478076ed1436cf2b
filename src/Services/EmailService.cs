using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Opens the device's mail composer with a PDF attached. The PDF is written to a temporary
    /// file first, because attachments are passed by path.
    /// </summary>
    public class EmailService : BaseService, IEmailService
    {
        public async void SendEmail(ContentPage page, Stream pdfStream, string email, string emailSubject, string emailBody)
        {
            try
            {
                var path = Path.Combine(Path.GetTempPath(), $"Document-{DateTime.Now:yyyyMMddHHmmss}.pdf");
                using (var file = File.Create(path))
                {
                    if (pdfStream.CanSeek) pdfStream.Position = 0;
                    pdfStream.CopyTo(file);
                }

                var message = new EmailMessage
                {
                    Subject = emailSubject ?? string.Empty,
                    Body = emailBody ?? string.Empty,
                    // An empty address leaves the recipient for the user to fill in.
                    To = string.IsNullOrWhiteSpace(email) ? new List<string>() : new List<string> { email },
                    Attachments = new List<EmailAttachment> { new EmailAttachment(path) },
                };

                await Email.ComposeAsync(message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                if (page != null)
                {
                    await page.DisplayAlert("Email", "Unable to send email: " + ex.Message, "Ok");
                }
            }
        }
    }
}
