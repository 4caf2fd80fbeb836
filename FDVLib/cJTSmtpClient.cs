/*
 * Configures an SmtpClient from start-up settings and sends mail through it. The constructor
 * requires a host and applies the port only when one is set.
 */
using System;
using System.Net.Mail;


namespace FDVLib
{
    public class cJTSmtpClient : SmtpClient
    {
        public cJTSmtpClient()
        {
            if (cStartData.SMTPHost == null)
            {
                throw new Exception(cJTApplicationText.GetUserMessage("NOSMTPHOST"));
            }

            this.Host = cStartData.SMTPHost;
            if (cStartData.SMTPPort != null)
            {
                int i_port = 25;
                try
                {
                    // A port text that is not a number or lies outside the Int16 range is caught
                    // and replaced by 25; with no port setting, SmtpClient's own default port
                    // stays.
                    i_port = System.Convert.ToInt16(cStartData.SMTPPort);
                }
                catch { }
                this.Port = i_port;
            }
            // Default credentials are enabled only for the exact lowercase text true.
            if (cStartData.SMTPUseDefaultCredentials != null && cStartData.SMTPUseDefaultCredentials == "true")
            {
                this.UseDefaultCredentials = true;
            }
        }

        /// <summary>
        /// Send email
        /// </summary>
        public void SendEMail(MailMessage jtmail)
        {

            base.Send(jtmail);

        }
    }
}
