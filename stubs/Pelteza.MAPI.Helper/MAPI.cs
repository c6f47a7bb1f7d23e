// Stand-in for Pelteza.MAPI.Helper, which hands a message to the Windows mail client through Simple
// MAPI, a host that can't be had here. It writes the message it is given as an .eml file into an
// outbox folder: the one named by the environment variable PELTEZA_MAIL_OUTBOX, or the temp folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

namespace Pelteza.MAPI.Helper
{
    public class MAPI
    {
        private readonly List<string> _recipients = new List<string>();
        private readonly List<string> _attachments = new List<string>();

        public void AddRecipientTo(string email)
        {
            _recipients.Add(email);
        }

        public void AddAttachment(string fileName)
        {
            _attachments.Add(fileName);
        }

        /// <summary>
        /// Writes the message into the outbox, where the user's mail program picks it up.
        /// </summary>
        public void SendMailPopup(string subject, string body)
        {
            string outbox = Environment.GetEnvironmentVariable("PELTEZA_MAIL_OUTBOX");
            if (String.IsNullOrEmpty(outbox))
            {
                outbox = Path.GetTempPath();
            }
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(Environment.UserName + "@localhost");
                foreach (string recipient in _recipients)
                {
                    message.To.Add(recipient);
                }
                message.Subject = subject;
                message.Body = body;
                foreach (string file in _attachments)
                {
                    message.Attachments.Add(new Attachment(file));
                }
                SmtpClient client = new SmtpClient();
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = outbox;
                client.Send(message);
            }
        }
    }
}
