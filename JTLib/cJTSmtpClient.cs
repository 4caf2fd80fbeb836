/*
 * Configures an SMTP client from the startup data, with a required host, an optional port and
 * optional default credentials, and sends a MailMessage synchronously with it.
 */
using System;
using System.Net.Mail;

using JTLib;

namespace JTLib
{
    /// <summary>
    /// The constructor throws when no host is configured, so no client ever exists without one.
    /// </summary>
    public class cJTSmtpClient : SmtpClient
    {
        public cJTSmtpClient()
        {
            if (cStartData.SMTPHost == null)
            {
                throw new Exception(cJTApplicationText.GetUserMessage("NOSMTPHOST"));
            }

            Host = cStartData.SMTPHost;

            // Without a port setting, SmtpClient's own default port stays in effect.
            if (cStartData.SMTPPort != null)
            {
                int iport = 25;
                try
                {
                    // A value that cannot be parsed or does not fit in a 16-bit integer (above
                    // 32767) is caught and leaves 25.
                    iport = Convert.ToInt16(cStartData.SMTPPort);
                }
                catch
                {
                }
                Port = iport;
            }

            if (cStartData.SMTPUseDefaultCredentials != null)
            {
                // Only the exact lowercase string "true" turns default credentials on.
                if (cStartData.SMTPUseDefaultCredentials == "true")
                {
                    UseDefaultCredentials = true;
                }
            }
        }


        /// <summary>
        /// Send blocks until the server accepts the message; SMTP and network errors are thrown to
        /// the caller.
        /// </summary>
        public void SendEMail(MailMessage jtmail)
        {
            Send(jtmail);
        }
    }
}
