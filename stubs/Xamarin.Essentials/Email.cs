// Stand-in for Xamarin.Essentials.Email: prints the draft the mail app would open, with the size
// of each attached file.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Email
    {
        /// <summary>
        /// Only writes the draft to the console and completes at once, where Xamarin.Essentials
        /// opens the platform's mail composer.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            var to = string.Join(", ", message.To ?? Enumerable.Empty<string>());
            Console.WriteLine($"[email] to: {to} | subject: {message.Subject} | body: {message.Body}");
            foreach (var attachment in message.Attachments ?? Enumerable.Empty<EmailAttachment>())
            {
                var size = File.Exists(attachment.FullPath) ? new FileInfo(attachment.FullPath).Length : 0;
                Console.WriteLine($"[email] attachment: {Path.GetFileName(attachment.FullPath)} ({size} bytes)");
            }
            return Task.CompletedTask;
        }
    }
}
