/*
 * Builds outgoing e-mail from one setup row read from the jtexternalsetup table, which is cached
 * in static fields that all instances share. A constructor picks the sender from the user's
 * profile or a shared address. Depending on the configured sending method, it then either builds a
 * MailMessage (AUTOSEND) or starts a "mailto:" string (MAILTO). Callers then set subject, body and
 * attachments through the Create... methods or the line-by-line body helpers. Body lines build up
 * in parallel HTML and plain-text buffers, which are later copied by SetBody or merged into a
 * template placeholder. The static AddRecipient fills the To/CC lists that the list constructor
 * expects.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Net.Mail;
using System.Net.Mime;
using System.IO;

using JTLib;
using JTDBConn;
using JTUserMessage;

namespace JTLib
{
    /// <summary>
    /// Each instance wraps one message; the setup data and its cached fields are static and shared
    /// by all instances.
    /// </summary>
    public class cJTMailMessage
    {
        /// <summary>
        /// Column names are combined with a purpose (exec, info, docalert) and a language suffix
        /// (no, en, se, de, es, fr); GetSetupField looks them up as e.g. "subjecttext_exec_" +
        /// suffix, so any other suffix finds no column.
        /// </summary>
        public const string sel_jtexternalsetup = "select inst_type, clickonceurl, rdpfile, mail_sendtype, mail_fromaddresstype, mail_fromaddress, mail_fromname, mail_linkurl, " + 
            "subjecttext_exec_no, subjecttext_exec_en, subjecttext_exec_se, subjecttext_exec_de, subjecttext_exec_es, subjecttext_exec_fr, " + 
            "bodytext_exec_no, bodytext_exec_en, bodytext_exec_se, bodytext_exec_de, bodytext_exec_es, bodytext_exec_fr, " +
            "subjecttext_info_no, subjecttext_info_en, subjecttext_info_se, subjecttext_info_de, subjecttext_info_es, subjecttext_info_fr, " +
            "bodytext_info_no, bodytext_info_en, bodytext_info_se, bodytext_info_de, bodytext_info_es, bodytext_info_fr, " +
            "subjecttext_docalert_no, subjecttext_docalert_en, subjecttext_docalert_se, subjecttext_docalert_de, subjecttext_docalert_es, subjecttext_docalert_fr, " +
            "bodytext_docalert_no, bodytext_docalert_en, bodytext_docalert_se, bodytext_docalert_de, bodytext_docalert_es, bodytext_docalert_fr " +
            "from jtexternalsetup";

        /// <summary>
        /// These are null until GetSetupData reads a row; if the table is empty or the read fails
        /// they stay null, and each getter access tries the load again.
        /// </summary>
        private static string s_inst_type = null;
        private static string s_clickurl = null;
        private static string s_maillinkurl = null;
        private static string s_rdp = null;
        private static string s_mail_send = null;
        /// <summary>
        /// Loads the setup on first use; returns null if no setup row could be read.
        /// </summary>
        public static string JTInstType
        {
            get
            {
                if (s_inst_type == null)
                {
                    GetSetupData();
                }
                return s_inst_type;
            }
        }
        
        /// <summary>
        /// Created only in AUTOSEND mode with a non-empty sender; in MAILTO mode it stays null, so
        /// the methods that touch it (SetSubject, AddAttachment, SetBody, AddRequestViews) are
        /// meant for AUTOSEND.
        /// </summary>
        protected MailMessage jtmail;
        /// <summary>
        /// Holds the whole first setup row for columns that have no cached field of their own, such
        /// as the sender settings and the subject/body templates.
        /// </summary>
        private static DataRow dr_setup;

        /// <summary>
        /// The constructors append the recipient address and the Create... methods append
        /// "?subject=...&amp;body=...", so the constructor must run first.
        /// </summary>
        private string s_mailtotext = "mailto:";
        public string MailtoText
        {
            get
            {
                return s_mailtotext;
            }
        }

        /// <summary>
        /// Returns "AUTOSEND" or "MAILTO" as the constructors and Create... methods compare it; any
        /// other value makes them build nothing.
        /// </summary>
        public static string MailSendingMethod
        {
            get
            {
                if (s_mail_send == null)
                {
                    GetSetupData();
                }
                return s_mail_send;
            }
        }

        /// <summary>
        /// Returns "" instead of failing when the row could not be loaded, when the column does not
        /// exist, or on any other exception, so a missing template just gives an empty subject or
        /// body.
        /// </summary>
        private string GetSetupField(string s_name)
        {
            try
            {
                if (dr_setup == null)
                {
                    GetSetupData();
                }
                return dr_setup[s_name].ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Reads only the first row of the table. Errors are shown to the user rather than thrown,
        /// so callers must be ready for fields that are still null afterwards.
        /// </summary>
        private static void GetSetupData()
        {
            string s_status = "OK";
            try
            {
                DataSet ds_setup = new DataSet();
                s_status = cActiveConn.ActiveConn.GetDataSet(ref ds_setup, "jtexternalsetup", sel_jtexternalsetup);
                if (s_status != "OK")
                {
                    // Turning a non-OK status into cDBException sends it to the first catch, which
                    // shows its JTMessage text.
                    throw new cDBException(s_status);
                }
                // With zero rows nothing is assigned, and fields from an earlier successful load
                // keep their values.
                if (ds_setup.Tables[0].Rows.Count > 0)
                {
                    dr_setup = ds_setup.Tables[0].Rows[0];
                    s_inst_type = ds_setup.Tables[0].Rows[0]["inst_type"].ToString();
                    s_clickurl = ds_setup.Tables[0].Rows[0]["clickonceurl"].ToString();
                    s_maillinkurl = ds_setup.Tables[0].Rows[0]["mail_linkurl"].ToString();
                    s_rdp = ds_setup.Tables[0].Rows[0]["rdpfile"].ToString();
                    s_mail_send = ds_setup.Tables[0].Rows[0]["mail_sendtype"].ToString();
                }
            }
            catch (cDBException exc)
            {
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Reloads only if a row was loaded before; clearing dr_setup first makes GetSetupField and
        /// the constructors see the new row.
        /// </summary>
        public static void ResetSetup()
        {
            if (dr_setup != null)
            {
                dr_setup = null;
                GetSetupData();
            }
        }

        private AlternateView CreateTextView(DateTime start, DateTime end, string summary, string location, string organizerName)
        {
            ContentType textType = new ContentType("text/plain");
            // The time-zone line uses the local standard name even while daylight saving is in
            // effect.
            string textBody = "Type:Single Meeting\r\nOrganizer: {0}\r\nStart Time:{1}\r\nEnd Time:{2}\r\nTime Zone:{3}\r\nLocation: {4}\r\n\r\n*~*~*~*~*~*~*~*~*~*\r\n\r\n{5}";
            textBody=string.Format(textBody,organizerName,start.ToLongDateString()+" "+start.ToLongTimeString(),end.ToLongDateString()+" "+end.ToLongTimeString(),TimeZone.CurrentTimeZone.StandardName,location,summary);
            AlternateView textView = AlternateView.CreateAlternateViewFromString(textBody, textType);
            return textView;
        }

        private AlternateView CreateHTMLView(DateTime start, DateTime end, string summary, string location, string organizerName)
        {
            ContentType htmlType = new ContentType("text/html");
            string htmlBody = "";

            htmlBody = string.Format(htmlBody, summary,organizerName,start.ToLongDateString()+" "+start.ToLongTimeString(),end.ToLongDateString()+" "+end.ToLongTimeString(),TimeZone.CurrentTimeZone.StandardName,location,summary);
            AlternateView HTMLView = AlternateView.CreateAlternateViewFromString(htmlBody, htmlType);
            return HTMLView;
        }

        /// <summary>
        /// Wraps the accumulated plain-text buffer, not jtmail.Body.
        /// </summary>
        private AlternateView CreateTextView()
        {
            AlternateView textView;
            textView = AlternateView.CreateAlternateViewFromString(s_body_text, new ContentType("text/plain"));
            return textView;
        }

        /// <summary>
        /// Builds an iCalendar REQUEST with one attendee, an organizer and a start/end in UTC,
        /// using the message body as DESCRIPTION. The part is marked as a meeting.ics request, so
        /// mail clients can offer it as an invitation.
        /// </summary>
        private AlternateView CreateCalendarView(DateTime start, DateTime end, string subject, string summary, string location, string organizerName, string organizerEmail, MailAddressCollection attendeeList, string s_body)
        {
            ContentType calendarType = new ContentType();
            calendarType.MediaType = "text/calendar";
            calendarType.CharSet = "us-ascii";
            calendarType.Parameters.Add("method", "REQUEST");
            calendarType.Parameters.Add("name", "meeting.ics");

            // HH is the 24-hour clock; T and Z are not format specifiers and are copied as they
            // are, so 09:30:00 local at UTC+1 becomes ...T083000Z.
            string dateFormat = "yyyyMMddTHHmmssZ";

            string style = "BEGIN:VCALENDAR\r\nPRODID:-//Microsoft Corporation//Outlook 11.0 MIMEDIR//EN\r\nVERSION:2.0\r\nMETHOD:REQUEST\r\nBEGIN:VEVENT\r\nATTENDEE;ROLE=REQ-PARTICIPANT;PARTSTAT=NEEDS-ACTION;RSVP=TRUE;CN=\"{9}\":MAILTO:{9}\r\nORGANIZER;CN=\"{3}\":mailto:{4}\r\nDTSTART:{0}\r\nDTEND:{1}\r\nLOCATION:{2}\r\nTRANSP:OPAQUE\r\nSEQUENCE:0\r\nUID:{5}\r\nDTSTAMP:{8}\r\nDESCRIPTION:{10}\r\nSUMMARY:{7}\r\nPRIORITY:5\r\nX-MICROSOFT-CDO-IMPORTANCE:1\r\nCLASS:PUBLIC\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
            // Slot 6 (summary) is passed but never referenced; SUMMARY takes the subject from slot
            // 7. The body is escaped as iCalendar text, so its line breaks, commas and semicolons
            // stay inside DESCRIPTION.
            s_body = (s_body ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");
            // Slot 5 is a new GUID in "N" form (32 hex digits, no hyphens), so every call creates
            // a new event UID rather than updating an earlier one. With the single attendee that
            // AddRequestViews builds without a display name, slot 9 is the bare address.
            style = string.Format(style, start.ToUniversalTime().ToString(dateFormat), end.ToUniversalTime().ToString(dateFormat), location, organizerName, organizerEmail, Guid.NewGuid().ToString("N"), summary, subject, DateTime.Now.ToUniversalTime().ToString(dateFormat), attendeeList.ToString(), s_body);

            // Writes a copy of the calendar text to a fixed local path; if the folder does not
            // exist or cannot be written, the copy is skipped.
            try
            {
                using (StreamWriter s_write_dummy = new StreamWriter("c:\\temp\\test.ics"))
                {
                    s_write_dummy.Write(style);
                    s_write_dummy.Close();
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            // The charset was set to us-ascii and the transfer encoding below to 7-bit, so the
            // calendar part goes out as plain ASCII lines.
            AlternateView calendarView = AlternateView.CreateAlternateViewFromString(style, calendarType);

            calendarView.TransferEncoding = TransferEncoding.SevenBit;

            return calendarView;
        }

        /// <summary>
        /// Reads jtmail.Subject, Body and From at call time, so subject and body must be set before
        /// this call. Changes made to them afterwards are not carried into the calendar part. The
        /// organizer name comes from the application's main name.
        /// </summary>
        public void AddRequestViews(DateTime start, DateTime end, string summary, string location, string s_to)
        {
            MailAddressCollection attendees = new MailAddressCollection();

            // The MailAddress constructor throws on a malformed address, before any view is added.
            attendees.Add(new MailAddress(s_to));
            string organizerName = cStartData.JTAppMainName;
            string subject = jtmail.Subject;
            jtmail.AlternateViews.Add(CreateCalendarView(start, end, subject, summary, location, organizerName, jtmail.From.Address, attendees, jtmail.Body));
        }

        public void AddButtons()
        {
        }

        /// <summary>
        /// The HTML and plain-text buffers are filled together by AddNewLineToBody and reach jtmail
        /// only through SetBody or a template merge.
        /// </summary>
        private string s_body_text = "";
        private string s_body_html = "";
        private string s_body_links = "";
        
        /// <summary>
        /// Both lists must hold MailAddress objects. A PERSONAL sender comes from the first row of
        /// the user's t11bruker table and must not be empty. A MUTUAL sender comes from the setup
        /// row. With any other sender type the sender stays empty and no message is created. In
        /// MAILTO mode only the first To entry is used and the CC list is ignored.
        /// </summary>
        public cJTMailMessage(System.Collections.ArrayList a_toaddress, System.Collections.ArrayList a_ccaddress)
        {
            string s_fromaddress = "";
            string s_fromname = "";

            if (dr_setup == null)
            {
                GetSetupData();
            }
            // Retrieve the mail from address from param (person or mutual)
            if (dr_setup["mail_fromaddresstype"].ToString() == "PERSONAL")
            {
                s_fromaddress = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["epost"].ToString();
                s_fromname = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["navn"].ToString();
                if (s_fromaddress == null || s_fromaddress.Trim().Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTSENDEMAIL_NOFROMADD"));
                }
            }
            else if (dr_setup["mail_fromaddresstype"].ToString() == "MUTUAL")
            {
                s_fromaddress = dr_setup["mail_fromaddress"].ToString();
                s_fromname = dr_setup["mail_fromname"].ToString();
            }

            if (MailSendingMethod == "AUTOSEND")
            {
                if (s_fromaddress.Length > 0)
                {
                    MailAddress fromaddress = new MailAddress(s_fromaddress,s_fromname);
                    // MailMessage needs a recipient at construction, so the first To address
                    // creates it and the rest are added afterwards.
                    bool b_first = false;
                    foreach (MailAddress to in a_toaddress)
                    {
                        if (!b_first)
                        {
                            jtmail = new MailMessage(fromaddress, to);
                            b_first = true;
                        }
                        else
                        {
                            jtmail.To.Add(to);
                        }
                    }
                    foreach (MailAddress cc in a_ccaddress)
                    {
                        jtmail.CC.Add(cc);
                    }
                    // HTML is the default; later Create... methods only set IsBodyHtml to true
                    // again, never back to false.
                    jtmail.IsBodyHtml = true;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                // Casting element 0 throws if the To list is empty.
                MailAddress to = (MailAddress)a_toaddress[0];
                string s_to = to.Address;
                s_mailtotext = "mailto:"+s_to;
            }

        }

        /// <summary>
        /// Same sender rules as the list constructor, for a single recipient with a display name.
        /// </summary>
        public cJTMailMessage(string s_address, string s_name)
        {
            string s_fromaddress = "";
            string s_fromname = "";

            if (dr_setup == null)
            {
                GetSetupData();
            }
            // Retrieve the mail from address from param (person or mutual)
            if (dr_setup["mail_fromaddresstype"].ToString() == "PERSONAL")
            {
                s_fromaddress = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["epost"].ToString();
                s_fromname = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["navn"].ToString();
                if (s_fromaddress == null || s_fromaddress.Trim().Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTSENDEMAIL_NOFROMADD"));
                }
            }
            else if (dr_setup["mail_fromaddresstype"].ToString() == "MUTUAL")
            {
                s_fromaddress = dr_setup["mail_fromaddress"].ToString();
                s_fromname = dr_setup["mail_fromname"].ToString();
            }

            if (MailSendingMethod == "AUTOSEND")
            {
                if (s_fromaddress.Length > 0)
                {
                    MailAddress fromaddress = new MailAddress(s_fromaddress, s_fromname);
                    MailAddress toaddress = new MailAddress(s_address, s_name);
                    jtmail = new MailMessage(fromaddress, toaddress);
                    jtmail.IsBodyHtml = true;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = "mailto:" + s_address;
            }
        }

        public MailMessage JTMail
        {
            get
            {
                return jtmail;
            }
        }

       /// <summary>
       /// Adds a launch link for the configured installation type. For the file types (bat, jt7,
       /// TERMSERV), "&amp;" becomes a space, turning the query string into command-line arguments,
       /// e.g. "objectid=42&amp;JTAppType=JTViewObject" becomes "objectid=42
       /// JTAppType=JTViewObject". These are attached as in-memory files and need jtmail. CLICKONCE
       /// and CLIENT append a URL line or hyperlink to the body buffers after two blank lines. Any
       /// other type adds nothing.
       /// </summary>
       public void AddDravoRiaAttachment(string s_param_in, string s_attname)
        {
            // Checks the cached field rather than dr_setup, so s_rdp, s_clickurl and s_maillinkurl
            // are loaded before they are used.
            if (s_inst_type == null)
            {
                GetSetupData();
            }
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            if (s_inst_type == "bat")
            {
                string s_param = s_param_in.Replace("&"," ");
                byte[] attachment = encoding.GetBytes(cStartData.ApplicationPath + " "+s_param);
                MemoryStream ms = new MemoryStream(attachment);
                AddAttachment(ms,s_attname + ".bat");
            }
            else if (s_inst_type == "jt7")
            {
                string s_param = s_param_in.Replace("&", " ");
                byte[] attachment = encoding.GetBytes(s_param);
                MemoryStream ms = new MemoryStream(attachment);
                AddAttachment(ms, s_attname + ".jt7");
            }
            else if (s_inst_type == "TERMSERV")
            {
                string s_param = s_param_in.Replace("&", " ");
                // The parameters are placed right after the "remoteapplicationcmdline:s:" key in
                // the RDP template; if the template lacks that key, the file goes out unchanged.
                string s_attach = s_rdp.Replace("remoteapplicationcmdline:s:", "remoteapplicationcmdline:s:" + s_param);
                byte[] attachment = encoding.GetBytes(s_attach);
                MemoryStream ms = new MemoryStream(attachment);
                AddAttachment(ms, s_attname + ".rdp");
            }
            else if (s_inst_type == "CLICKONCE")
            {
                // Unlike the file types, the URL keeps the "&" separators, since it is a query
                // string.
                string s_val = s_clickurl + "?" + s_param_in;
                 AddNewLineToBody("");
                 AddNewLineToBody("");
                 AddNewLineToBody(s_attname + ": " + s_val);
             }
            else if (s_inst_type == "CLIENT")
            {
                string s_val = s_maillinkurl + "?" + s_param_in;
                AddNewLineToBody("");
                AddNewLineToBody("");
                AddNewLineToBody(s_val, true, s_attname, false, false, false, "", "", "");
            }
        }

        public void AddObjectAttatchment(string s_objid)
        {
            // Uses the localized text for the EMAIL_SHOWOBJ key as the link or file name.
            AddObjectAttatchment(s_objid, cJTApplicationText.GetUserMessage("EMAIL_SHOWOBJ"));
        }
        
        public void AddObjectAttatchment(string s_objid, string s_text)
        {
            // The text is used both as the attachment base name and as the hyperlink text,
            // depending on the installation type.
            AddDravoRiaAttachment("objectid=" + s_objid + "&JTAppType=JTViewObject",s_text);
        }

        public void AddWOExecuteAttatchment(string s_objectid)
        {
            AddDravoRiaAttachment("objectid=" + s_objectid + "&JTAppType=JTExecuteWO", cJTApplicationText.GetUserMessage("EMAIL_SIGNWO"));
        }

       public void AddObjectPropertiesAttatchment(string s_objid)
        {
            AddDravoRiaAttachment("objectid=" + s_objid + "&JTAppType=JTShowObjectProperties", cJTApplicationText.GetUserMessage("EMAIL_SHOWOBJ"));
        }

        public void AddDocPropertiesAttatchment(string s_objid)
        {
            AddDravoRiaAttachment("objectid=" + s_objid + "&JTAppType=JTShowDocumentProperties", cJTApplicationText.GetUserMessage("EMAIL_SHOWOBJ"));
        }

       /// <summary>
       /// Throws if jtmail is null, which is the case in MAILTO mode.
       /// </summary>
       public void SetSubject(string s_text)
       {
           jtmail.Subject = s_text;
       }

        public void AddNewLineToBody(string s_text)
       {
           AddNewLineToBody(s_text, false, "", false,false,false,"","","");
       }

        /// <summary>
        /// Only the hyperlink and bold flags change the output. In HTML the first line is stored as
        /// it is and later lines are wrapped in &lt;p&gt;. In text, later lines are separated by
        /// CRLF, and a link is written as "linktext: url". Adding "A" then "B" gives
        /// "A&lt;p&gt;B&lt;/p&gt;" and "A\r\nB". Empty lines added while a buffer is still empty
        /// leave it empty, so leading blank lines disappear.
        /// </summary>
        public void AddNewLineToBody(string s_text_in, bool b_hyperlink, string s_linktext, bool b_bold, bool b_underline, bool b_italic, string s_fontcolor, string s_fontname, string s_fontsize)
       {
           string s_text = s_text_in;
           if (b_hyperlink)
           {
               s_text = "<a href=\"" + s_text_in + "\">" + s_linktext + "</a>";
           }
           if (b_bold)
           {
               s_text = "<b>" + s_text + "</b>";
           }

           if (s_body_html != null && s_body_html.Length > 0)
           {
               s_body_html = s_body_html + "<p>" + s_text + "</p>";
           }
           else
           {
               s_body_html = s_text;
           }
           s_text = s_text_in;
           if (b_hyperlink)
           {
               s_text = s_linktext + ": " + s_text_in;
           }
           if (s_body_text != null && s_body_text.Length > 0)
           {
               s_body_text = s_body_text + "\r\n" + s_text;
           }
           else
           {
               s_body_text = s_text;
           }
       }

       /// <summary>
       /// Attachment(string) opens the named file; a missing file throws here.
       /// </summary>
       public void AddAttachment(string s_filename)
       {
           Attachment attach = new Attachment(s_filename);
           jtmail.Attachments.Add(attach);
       }

        /// <summary>
        /// The attachment reads the stream when the message is sent, so the stream must stay open
        /// until then.
        /// </summary>
        public void AddAttachment(MemoryStream ms, string s_name)
       {
           Attachment attach = new Attachment(ms, s_name);
           jtmail.Attachments.Add(attach);
       }

        /// <summary>
        /// Defect and NonConf placeholders get the same values, so one template works for both
        /// kinds of record.
        /// </summary>
        private string TranslateMailTextDefectNonConf(string s_text_in, string s_objectname, string s_functionallocation, string s_nonconfno, string s_objectdate)
        {
           string s_message = s_text_in;
           s_message = s_message.Replace("#DefectName#", s_objectname);
           s_message = s_message.Replace("#NonConfName#", s_objectname);
           s_message = s_message.Replace("#FuncLocation#", s_functionallocation);
           s_message = s_message.Replace("#NonConfNo#", s_nonconfno);
           s_message = s_message.Replace("#DefectDate#", s_objectdate);
           s_message = s_message.Replace("#NonConfDate#", s_objectdate);

           return s_message;
        }

        /// <summary>
        /// Copies only the plain-text buffer; the HTML buffer and IsBodyHtml are left as they are.
        /// </summary>
        public void SetBody()
        {
            jtmail.Body = s_body_text;
        }

        /// <summary>
        /// Fills the placeholders in both subject and body. In AUTOSEND mode it sets the subject,
        /// attaches the optional PDF and sets the body, switching to HTML when the body starts with
        /// "&lt;html" (case-sensitive, with no leading whitespace). In MAILTO mode subject and body
        /// are appended to the mailto string, with only CRLF turned into %0A.
        /// </summary>
        public void CreateDefectNonConfEmail(MemoryStream ms_pdfrep, string s_subject, string s_bodytext, string s_objectid, string s_objectname, string s_functionallocation, string s_nonconfno, DateTime d_objectdate)
        {


            string s_mailsubject = TranslateMailTextDefectNonConf(s_subject, s_objectname, s_functionallocation, s_nonconfno, d_objectdate.ToShortDateString());
            string s_bodytext_tr = TranslateMailTextDefectNonConf(s_bodytext, s_objectname, s_functionallocation, s_nonconfno, d_objectdate.ToShortDateString());

            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_mailsubject);
                if (ms_pdfrep != null)
                {
                    // Norwegian letters are spelled out in ASCII for the attachment name, e.g.
                    // "Ærø" becomes "Aeroe".
                    s_objectname = s_objectname.Replace("Å", "Aa");
                    s_objectname = s_objectname.Replace("å", "aa");
                    s_objectname = s_objectname.Replace("Ø", "Oe");
                    s_objectname = s_objectname.Replace("ø", "oe");
                    s_objectname = s_objectname.Replace("Æ", "Ae");
                    s_objectname = s_objectname.Replace("æ", "ae");
                    AddAttachment(ms_pdfrep,s_objectname + ".pdf");
                }
                if (s_bodytext_tr.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    this.jtmail.Body = s_bodytext_tr;

                }
                else
                {
                    this.jtmail.Body = s_bodytext_tr;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = s_mailtotext + "?subject=" + s_mailsubject + "&body=" + s_bodytext_tr.Replace("\r\n", "%0A");
            }
        }


        /// <summary>
        /// Same substitution as the shorter work-order variant, plus function location and
        /// circumstance.
        /// </summary>
        private string TranslateMailTextWorkOrderNew(string s_text_in, string s_jobname, string s_altcode, string s_jobdate, string s_funclocation, string s_circumstance)
        {
            string s_message = s_text_in;
            s_message = s_message.Replace("#WorkOrderName#", s_jobname);
            s_message = s_message.Replace("#WorkOrderDate#", s_jobdate);
            s_message = s_message.Replace("#WorkOrderCode#", s_altcode);
            s_message = s_message.Replace("#FuncLocation#", s_funclocation);
            s_message = s_message.Replace("#WorkOrderCircumstance#", s_circumstance);

            return s_message;
        }

        /// <summary>
        /// Unlike CreateDefectNonConfEmail, it also adds view and execute links to the body
        /// buffers. The template must contain #WorkOrderLinks# for those links to appear.
        /// </summary>
        public void CreateWorkOrderEmailNew(MemoryStream ms_pdfrep, string s_subject, string s_bodytext, string s_jobobj, string s_jobname, string s_functionallocation, string s_jobcode, DateTime d_objectdate, string s_circumstance)
        {
            string s_mailsubject = TranslateMailTextWorkOrderNew(s_subject, s_jobname, s_jobcode, d_objectdate.ToShortDateString(), s_functionallocation, s_circumstance);
            string s_bodytext_tr = TranslateMailTextWorkOrderNew(s_bodytext, s_jobname, s_jobcode, d_objectdate.ToShortDateString(), s_functionallocation, s_circumstance);

            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_mailsubject);
                if (ms_pdfrep != null)
                {
                    s_jobname = s_jobname.Replace("Å", "Aa");
                    s_jobname = s_jobname.Replace("å", "aa");
                    s_jobname = s_jobname.Replace("Ø", "Oe");
                    s_jobname = s_jobname.Replace("ø", "oe");
                    s_jobname = s_jobname.Replace("Æ", "Ae");
                    s_jobname = s_jobname.Replace("æ", "ae");
                    AddAttachment(ms_pdfrep, s_jobname + ".pdf");
                }
                // The links must be added before the merge below, which copies the buffers into
                // the template.
                AddObjectAttatchment(s_jobobj, cJTApplicationText.GetUserMessage("EMAIL_SHOWWO"));
                AddWOExecuteAttatchment(s_jobobj);

                if (s_bodytext_tr.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    // The HTML buffer is used for HTML templates and the text buffer for plain
                    // ones, so each body gets the matching form of the links.
                    s_bodytext_tr = s_bodytext_tr.Replace("#WorkOrderLinks#", s_body_html);
                    this.jtmail.Body = s_bodytext_tr;
                }
                else
                {
                    s_bodytext_tr = s_bodytext_tr.Replace("#WorkOrderLinks#", s_body_text);
                    this.jtmail.Body = s_bodytext_tr;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = s_mailtotext + "?subject=" + s_mailsubject + "&body=" + s_bodytext_tr.Replace("\r\n","%0A");
            }
        }

        /// <summary>
        /// Handles only name, date and code; other placeholders are left in the text.
        /// </summary>
        private string TranslateMailTextWorkOrder(string s_text_in, string s_jobname, string s_altcode, string s_jobdate)
        {
            string s_message = s_text_in;
            s_message = s_message.Replace("#WorkOrderName#", s_jobname);
            s_message = s_message.Replace("#WorkOrderDate#", s_jobdate);
            s_message = s_message.Replace("#WorkOrderCode#", s_altcode);

            return s_message;
        }

        /// <summary>
        /// Subject and body come from the exec templates in the setup row for the current language
        /// suffix. If no such column exists, both are empty and the body consists of nothing. The
        /// PDF name is used without transliteration.
        /// </summary>
        public void CreateWorkOrderEmail(MemoryStream ms_pdfrep, string s_jobobj, string s_jobname, string s_altcode, DateTime d_jobdate)
        {
            string s_mailsubject = TranslateMailTextWorkOrder(GetSetupField("subjecttext_exec_" + cStartData.LangSuffix), s_jobname, s_altcode, d_jobdate.ToShortDateString());
            string s_bodytext = TranslateMailTextWorkOrder(GetSetupField("bodytext_exec_" + cStartData.LangSuffix), s_jobname, s_altcode, d_jobdate.ToShortDateString());

            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_mailsubject);
                 if (ms_pdfrep != null)
                {
                    AddAttachment(ms_pdfrep, s_jobname + ".pdf");
                }
                AddObjectAttatchment(s_jobobj, cJTApplicationText.GetUserMessage("EMAIL_SHOWWO"));
                AddWOExecuteAttatchment(s_jobobj);

                if (s_bodytext.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    s_bodytext = s_bodytext.Replace("#WorkOrderLinks#", s_body_html);
                    this.jtmail.Body = s_bodytext;
                }
                else
                {
                    s_bodytext = s_bodytext.Replace("#WorkOrderLinks#", s_body_text);
                    this.jtmail.Body = s_bodytext;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = s_mailtotext + "?subject=" + s_mailsubject + "&body=" + s_bodytext.Replace("\r\n", "%0A");
            }
        }

        /// <summary>
        /// Builds, but does not send, a list of the person's open work orders: the rows whose
        /// status is not U, I, D or H, ordered by name. Each row becomes an HTML table row with
        /// view, print and confirm links based on the mail link URL. Any error is swallowed, which
        /// can leave the message with its subject set but no body. Only AUTOSEND mode does
        /// anything.
        /// </summary>
        public void SendWorkOrderWarning(string s_pers)
        {
            string s_message = "OK";
            try
            {
             string s_default_body = "<html><body><h3 style=\"font-family:tahoma\">Dine arbeidsordrer</h3><p style=\"font-family:tahoma; font-size:12px;\"><p>Disse arbeidsordrene er du ansvarlig for utførelsen av</p><p></p><p><table border=\"1\">#WorkOrderLinks#</table></p><p>(Dette er en automatisk generert e-post fra GARDETO DravoRia)</p></body></html>";

                
                if (MailSendingMethod == "AUTOSEND")
                {
                    SetSubject("Dine arbeidsordrer");
                    DataSet ds_get = new DataSet();
                    // Apostrophes in the person value are doubled so the value stays inside the
                    // SQL string literal.
                    s_message = cActiveConn.ActiveConn.GetDataSet(ref ds_get, "t24jobb_historikk",
                        "select objectid, objid, status_k, navn, plan_dato, frist_ferdig_dato from t24jobb_historikk " +
                        "where status_k not in ('U','I','D','H') and ansv_utf = '" + (s_pers ?? "").Replace("'", "''") + "' order by navn");
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    if (ds_get.Tables["t24jobb_historikk"] != null && ds_get.Tables["t24jobb_historikk"].Rows.Count > 0)
                    {
                        foreach (DataRow dr_jobno in ds_get.Tables["t24jobb_historikk"].Rows)
                        {
                            string s_objname = dr_jobno["navn"].ToString();
                            string s_objectid = dr_jobno["objectid"].ToString();
                            string s_viewobject = "objectid=" + s_objectid + "&JTAppType=JTViewObject";
                            string s_printobject = "objectid=" + s_objectid + "&JTAppType=JTPrintObject";
                            string s_confirm = "objectid=" + s_objectid + "&JTAppType=JTExecuteWO";

                            string s_row = "<tr><td width=\"500\"><a href=\"" + s_maillinkurl + "?" + s_viewobject + "\">" + s_objname + "</a></td> <td width=\"70\"><a href=\"" +
                                s_maillinkurl + "?" + s_printobject + "\">Skriv ut</a></td> <td width=\"70\"><a href=\"" +
                                s_maillinkurl + "?" + s_confirm + "\">Kvitter</a></td></tr>";
                            // Each table row goes through AddNewLineToBody, so every row after the
                            // first ends up wrapped in <p> inside the table markup.
                            AddNewLineToBody(s_row);
                        }
                    }
                    
                    // The template literal starts with "<html", so the HTML branch is the one
                    // taken.
                    if (s_default_body.StartsWith("<html"))
                    {
                        this.jtmail.IsBodyHtml = true;
                        s_default_body = s_default_body.Replace("#WorkOrderLinks#", s_body_html);
                        this.jtmail.Body = s_default_body;
                    }
                    else
                    {
                        s_default_body = s_default_body.Replace("#WorkOrderLinks#", s_body_text);
                        this.jtmail.Body = s_default_body;
                    }

                }
            }
            catch (cDBException )
            {
            }
            catch (System.Exception )
            {
            }
        }

        /// <summary>
        /// Uses a fixed template and adds one object link for the order reference, with the order
        /// name as link text, before merging the buffers into #OrderLinks#. The MAILTO branch
        /// appends the template as it stands, placeholder included.
        /// </summary>
        public void CreateOrderReminder(string s_bestref, string s_bestname)
        {
            string s_mailsubject = "Melding om mottatt innkjøpsordre";
            string s_default_body = "<html><body><h3 style=\"font-family:tahoma\">Mottatt innkjøpsordre(" + s_bestref + ")</h3><p style=\"font-family:tahoma; font-size:12px;\"><p>Følgende ordre bestilt av deg er nå mottatt</p><p></p><p>#OrderLinks#</p></body></html>";
            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_mailsubject);
                AddObjectAttatchment(s_bestref, s_bestname);


                if (s_default_body.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    s_default_body = s_default_body.Replace("#OrderLinks#", s_body_html);
                    this.jtmail.Body = s_default_body;
                }
                else
                {
                    s_default_body = s_default_body.Replace("#OrderLinks#", s_body_text);
                    this.jtmail.Body = s_default_body;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = s_mailtotext + "?subject=" + s_mailsubject + "&body=" + s_default_body.Replace("\r\n", "%0A");
            }

        }

        /// <summary>
        /// Runs the query, which must return the columns epost and person_t. Rows whose address
        /// passes CheckValidAddress go to a_to when the type is "TO" and to a_cc for any other
        /// value, and are listed in s_sent. Other rows are listed in s_error_msg. The found flag is
        /// set only for To entries. A header is written only while a string is empty, so a second
        /// call with the same s_sent joins after ", " without a new header.
        /// </summary>
        public static void AddRecipient(cDBConn activeconn, ref string s_sent, ref string s_error_msg, ArrayList a_to, ArrayList a_cc, ref bool b_toaddressfound, string s_sql_to, string s_recipient_type)
        {
            DataTable dt_toperson = new DataTable();
            string s_message = activeconn.GetDataTable(ref dt_toperson, s_sql_to);
            if (s_message != "OK")
            {
                throw new cDBException(s_message);
            }
            foreach (DataRow dr in dt_toperson.Rows)
            {
                if (CheckValidAddress(dr["epost"].ToString()))
                {
                    // An address that passes the simple check but that MailAddress rejects throws
                    // out of this method.
                    MailAddress to = new MailAddress(dr["epost"].ToString(), dr["person_t"].ToString());
                    if (s_recipient_type == "TO")
                    {
                        a_to.Add(to);
                        if (s_sent.Length < 1)
                        {
                            s_sent = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_TO") + ":\n";
                        }
                        else
                        {
                            s_sent = s_sent + ", ";
                        }
                        s_sent = s_sent + dr["person_t"].ToString() + " (" + dr["epost"].ToString() + ")";
                        b_toaddressfound = true;
                    }
                    else
                    {
                        a_cc.Add(to);
                        if (s_sent.Length < 1)
                        {
                            s_sent = "\n" + cJTApplicationText.GetUserMessage("EMAIL_CC") + ":\n";
                        }
                        else
                        {
                            s_sent = s_sent + ", ";
                        }
                        s_sent = s_sent + dr["person_t"].ToString() + " (" + dr["epost"].ToString() + ")";
                    }

                }
                else
                {
                    if (s_recipient_type == "TO")
                    {
                        if (s_error_msg.Length > 0)
                        {
                            s_error_msg = s_error_msg + ", " + dr["person_t"].ToString() + " (" + dr["epost"].ToString() + ") ";
                        }
                        else
                        {
                            // The first invalid entry starts the message with its label; later
                            // ones are appended after ", " whatever their recipient type.
                            s_error_msg = "Invalid address for recipient (To): " + dr["person_t"].ToString() + " (" + dr["epost"].ToString() + ") ";
                        }
                    }
                    else
                    {
                        if (s_error_msg.Length > 0)
                        {
                            s_error_msg = s_error_msg + ", " + dr["person_t"].ToString() + " (" + dr["epost"].ToString() + ") ";
                        }
                        else
                        {
                            s_error_msg = "\nInvalid address for recipient (CC): " + dr["person_t"].ToString() + " (" + dr["epost"].ToString() + ") ";
                        }
                    }
                }
            }
        }

        private static bool CheckValidAddress(string s_email)
        {
            bool b_value = false;
            if (s_email != null && s_email.Length > 0 && s_email.IndexOf("@") > 0)
            {
                b_value = true;
            }

            return b_value;
        }
    }
}
