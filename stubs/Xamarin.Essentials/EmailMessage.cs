// Stand-in for Xamarin.Essentials.EmailMessage: the draft handed to the mail app.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();

        public List<EmailAttachment> Attachments { get; set; } = new List<EmailAttachment>();
    }
}
