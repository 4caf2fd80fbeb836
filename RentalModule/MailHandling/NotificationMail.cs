/*
 * Collects database rows that need a notice and e-mails them. The query methods run fixed SQL
 * through HelpClasses.GetDataTable and turn each row into text lines, and SendEMail feeds the area
 * text to CreateAndSendEmail. The recipients field is filled by a SetEMailRecipients overload and
 * read by Recipients and SendSMTPEMail, so one of those overloads must run first. Without it,
 * SendSMTPEMail falls back to the single address passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using FDVLib;
using RentalModule.Model.Persons;

namespace RentalModule.MailHandling
{
    public class NotificationMail
    {
        /// <summary>
        /// Null until a SetEMailRecipients overload runs; each call replaces the whole list.
        /// </summary>
        private List<Person> recipients; 

        public NotificationMail()
        {
            
        }

        public void SendEMail(string toName, string toAddress)
        {

            string notifyStatus = FindAreasNeededToNotify();
            // An empty result means there are no new areas, so no mail is sent and the caller gets
            // no signal either way.
            if (notifyStatus.Length > 0)
            {
                CreateAndSendEmail("Nye eiendomer siste 30 dager", notifyStatus, false, toName, toAddress);
            }

  
        }

        public string Recipients
        {
            get
            {
                if (recipients != null && recipients.Count > 0)
                {
                    // Each address is prefixed with ";" and the first character is cut off at the
                    // end. Addresses A and B give ";A;B", returned as "A;B". One person with an
                    // empty address gives ";", which has length 1 and so returns "".
                    string recip = "";
                    foreach (Person person in recipients)
                    {
                        recip = recip + ";" + person.EMailAddress;
                    }
                    if (recip.Length > 1)
                    {
                        return recip.Substring(1);
                    }
                    return "";
                }
                return "";
            }
        }


        public void SetEMailRecipients(bool contracts)
        {
            // && binds tighter than ||, so a person qualifies by NotifyAreas == "J" when contracts
            // is false and by NotifyContracts == "J" when it is true. People with no address are
            // dropped.
            recipients = Person.PersonList.Where(p =>  
                !string.IsNullOrEmpty(p.EMailAddress) && 
                (p.NotifyAreas == "J" && !contracts || p.NotifyContracts == "J" && contracts)).ToList();
        }

        public void SetEMailRecipients(string personCode)
        {
            // Nothing filters on the address here, so a matching person with an empty address is
            // kept. MailAddress then throws inside SendSMTPEMail, which returns the exception
            // text.
            recipients = Person.PersonList.Where(p => p.PersonCode == personCode).ToList();
        }

        public string TodaysNotifications()
        {
            string notification = "";
            // The inner query takes each warning's date from dato_varsel, or else builds it from
            // dag and mnd in the current year. The outer filter compares Oracle Julian day numbers
            // ('J' format), so only rows dated today match, whatever their time of day.
            var data = HelpClasses.GetDataTable("select * from (select lealease.lease_ident, lealease.description, (select person_t from t146person where person_k = lealease.contr_fsuser_code) saksbehandler, leavarsel.navn, case when leavarsel.dato_varsel is not null then leavarsel.dato_varsel when dag is not null and mnd is not null then to_date(lpad(to_char(dag), 2, '0') || '.' || lpad(to_char(mnd), 2, '0') || '.' || to_char(sysdate, 'yyyy'), 'dd.mm.yyyy') else null end dato, leavarsel.kvittert, leavarsel.kvittert_dato, leavarsel.dato_varsel from lealease inner join leavarsel on lealease.lealease_id = leavarsel.lealease_id ) l where to_char(l.dato,'J') = to_char(sysdate,'J')");
            if (data.Rows.Count > 0)
            {
                foreach (DataRow row in data.Rows)
                {
                    // Each row gives two lines: lease_ident and description, then a tab-indented
                    // line with the saksbehandler and navn columns.
                    notification = notification + row["lease_ident"] + " - " + row["description"] + "\r\n";
                    notification = notification + "\t" + row["saksbehandler"] + " - " + row["navn"] + "\r\n";
                }

            }
            return notification;
        }

        public string FindAreasNeededToNotify()
        {
            var notificationText = "";
            // Selects rows created within the last 30 days, since subtracting Oracle dates gives
            // days, and skips those whose pro_code already appears in emailssent.
            var data = HelpClasses.GetDataTable("select * from pro where sysdate - opprettet_dato < 30 and not exists (select 1 from emailssent where emailssent.pro_code is not null and emailssent.pro_code = pro.pro_code)");
            if (data.Rows.Count > 0)
            {
                foreach (DataRow row in data.Rows)
                {
                   notificationText += row["pro_code"] + " - " + row["name"] + "\r\n";
                }

            }
            return notificationText;

        }

        public string FindContractsNeededToNotify()
        {
            var notificationText = "";
            // Same pattern as the area query, but for leases matched on lealease_id.
            var data = HelpClasses.GetDataTable("select * from lealease where sysdate - date_created < 30 and not exists (select 1 from emailssent where emailssent.lealease_id is not null and emailssent.lealease_id = lealease.lealease_id)");
            if (data.Rows.Count > 0)
            {
                foreach (DataRow row in data.Rows)
                {
                   notificationText += row["lease_ident"] + " - " + row["description"] + "\r\n";
                }

            }
            return notificationText;            
        }

        public string CreateAndSendEmail(string subjectText, string bodyText, bool isHtmlBody, string toName, string toAddress)
        {

            // An empty string means the mail was sent. "Exception" is returned for any failure,
            // from the database layer or elsewhere, and the exception itself is discarded.
            string mailResult = "";
            try
            {
                var jtMail = new cJTMailMessage(toAddress, toName);
                jtMail.SetSubject(subjectText);
                jtMail.AddNewLineToBody(bodyText);
                jtMail.AddNewLineToBody("");
                jtMail.AddNewLineToBody("(Dette er en e-post automatisk generert fra " + cStartData.JTAppMainName + ")");
                jtMail.AddNewLineToBody("");
                jtMail.SetBody();
                jtMail.JTMail.IsBodyHtml = isHtmlBody;
                cJTSmtpClient smtpClient = new cJTSmtpClient();
                smtpClient.SendEMail(jtMail.JTMail);
            }
            catch (DatabaseException)
            {
                mailResult = "Exception";
            }
            catch (Exception)
            {
                mailResult =  "Exception";
            }
            return mailResult;

        }

        public string SendSMTPEMail(string fromAddress, string fromName, string toAddress, string toName, string host, string port, string userName, string passWord, string subject, string body)
        {
            var message = "OK";
            try
            {
 
                    System.Net.Mail.MailAddress from = new System.Net.Mail.MailAddress(fromAddress, fromName);

                    System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient();
                    smtpClient.Host = host;
                    // A non-numeric port makes Convert.ToInt32 throw, and the catch turns that
                    // into the returned message.
                    smtpClient.Port = Convert.ToInt32(port);
                    smtpClient.UseDefaultCredentials = false;
                    smtpClient.EnableSsl = true;
                    smtpClient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                    // UseDefaultCredentials is off, so credentials are sent only when both the
                    // user name and the password are given.
                    if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(passWord))
                    {
                        smtpClient.Credentials =
                            new System.Net.NetworkCredential(userName,
                                passWord);
                    }
                    System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
                    msg.From = from;
                    // A non-empty recipients list takes precedence, and toAddress and toName are
                    // then ignored.
                    if (recipients != null && recipients.Count > 0)
                    {
                        foreach (Person person in recipients)
                        {
                            System.Net.Mail.MailAddress to = new System.Net.Mail.MailAddress(person.EMailAddress, person.Name);
                            msg.To.Add(to);

                        }
                    }
                    else if (toAddress != null && toName != null)
                    {
                        System.Net.Mail.MailAddress to = new System.Net.Mail.MailAddress(toAddress, toName);
                        msg.To.Add(to);
                    }
                    else
                    {
                        return "Ingen e-postadresse funnet";
                    }
                    msg.Subject = subject;
                    msg.Body = body;


                    smtpClient.Send(msg);
                    message = "E-post sendt!";
                
            
            }
            catch (Exception ex)
            {
                // Messages are joined without a separator, down to two inner levels: outer "X"
                // with inner "Y" gives "XY".
                message = ex.Message + (ex.InnerException != null ? ex.InnerException.Message + 
                    (ex.InnerException.InnerException != null ? ex.InnerException.InnerException.Message : "") : "");
            }
            return message;
        }

    }
}
