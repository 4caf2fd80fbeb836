/*
 * Builds outgoing e-mail in one of two forms, chosen by the send type in a one-row setup table: a
 * System.Net.Mail MailMessage, or a mailto: string. The setup row is read once and cached in
 * static fields shared by every instance. A constructor resolves the sender and creates the
 * message; the caller then sets the subject and adds body lines, attachments, launch files or
 * links and, if wanted, a calendar request view, before reading the result from JTMail or
 * MailtoText. Body lines are kept twice, as plain text and as HTML, so the Create methods can
 * insert whichever form suits a template placeholder such as #WorkOrderLinks#. Static helpers turn
 * query rows or a semicolon-separated list into To and CC address lists, with a readable summary
 * of accepted recipients and a message for rejected ones.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using System.Net.Mail;
using System.Net.Mime;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVLib
{
    public class cJTMailMessage
    {
        /// <summary>
        /// Reads the setup row: install type, launch URLs, an RDP file template, the send type and
        /// sender settings. It also reads a subject and body template for each of three message
        /// kinds (exec, info, docalert) and each language suffix (no, en, se, de, es, fr).
        /// GetSetupData uses only the first returned row.
        /// </summary>
        public const string sel_jtexternalsetup = "select " +
            "inst_type, clickonceurl, rdpfile, mail_sendtype, mail_fromaddresstype, mail_fromaddress," +
            " mail_fromname, mail_linkurl, " +
            "subjecttext_exec_no, subjecttext_exec_en, subjecttext_exec_se, subjecttext_exec_de, subjecttext_exec_es, subjecttext_exec_fr, " +
            "bodytext_exec_no, bodytext_exec_en, bodytext_exec_se, bodytext_exec_de, bodytext_exec_es, bodytext_exec_fr, " +
            "subjecttext_info_no, subjecttext_info_en, subjecttext_info_se, subjecttext_info_de, subjecttext_info_es, subjecttext_info_fr, " +
            "bodytext_info_no, bodytext_info_en, bodytext_info_se, bodytext_info_de, bodytext_info_es, bodytext_info_fr, " +
            "subjecttext_docalert_no, subjecttext_docalert_en, subjecttext_docalert_se, subjecttext_docalert_de, subjecttext_docalert_es, subjecttext_docalert_fr, " +
            "bodytext_docalert_no, bodytext_docalert_en, bodytext_docalert_se, bodytext_docalert_de, bodytext_docalert_es, bodytext_docalert_fr " +
            "from jtexternalsetup";

        /// <summary>
        /// Created only by a constructor running in AUTOSEND mode with a resolved sender address;
        /// otherwise it stays null. SetSubject, SetBody, AddAttachment and AddRequestViews
        /// therefore need a message created in that mode.
        /// </summary>
        protected MailMessage jtmail;
        /// <summary>
        /// In MAILTO mode the constructor adds the recipient address and the Create methods append
        /// "?subject=...&amp;body=...", giving the full mailto string returned by MailtoText.
        /// </summary>
        private string s_mailtotext = "mailto:";
        /// <summary>
        /// s_body_text and s_body_html are filled together by AddNewLineToBody and only ever grow.
        /// Nothing in this class clears them, so an instance keeps every line added during its
        /// lifetime.
        /// </summary>
        private string s_body_text = "";
        private string s_body_html = "";
        private string s_body_links = "";

        /// <summary>
        /// Setup cache shared by all instances. GetSetupData fills these fields together from the
        /// same row; until a row has been read they stay null, and each lazy getter retries the
        /// query.
        /// </summary>
        private static DataRow dr_setup=null;
        private static string s_inst_type=null;
        private static string s_clickurl=null;
        private static string s_maillinkurl = null;
        private static string s_rdp = null;
        private static string s_mail_send = null;

        /// <summary>
        /// Builds a plain-text meeting description. Start and end use the local long date and time
        /// formats, and the time zone is the machine's current standard time zone name.
        /// </summary>
        private AlternateView CreateTextView(DateTime start, DateTime end, string summary, string location, string organizerName)
        {
            // create the view
            System.Net.Mime.ContentType plainType = new System.Net.Mime.ContentType("text/plain");

            string bodyText =
                String.Format("Type:Single Meeting\r\nOrganizer: {0}\r\nStart Time:{1}\r\nEnd Time:{2}\r\nTime Zone:{3}\r\nLocation: {4}\r\n\r\n*~*~*~*~*~*~*~*~*~*\r\n\r\n{5}",
                organizerName,
                start.ToLongDateString()+" "+start.ToLongTimeString(),
                end.ToLongDateString() + " " + end.ToLongTimeString(),
                TimeZone.CurrentTimeZone.StandardName,
                location,
                summary);

            AlternateView textView =
                AlternateView.CreateAlternateViewFromString(bodyText, plainType);

            return textView;
        }

        private AlternateView CreateHTMLView(DateTime start, DateTime end, string summary, string location, string organizerName)
        {
            // create the view
            System.Net.Mime.ContentType htmlType = new System.Net.Mime.ContentType("text/html");

            string bodyHTML =
                String.Format(
@"
",
summary,
organizerName,
start.ToLongDateString() + " " + start.ToLongTimeString(),
end.ToLongDateString() + " " + end.ToLongTimeString(),
TimeZone.CurrentTimeZone.StandardName,
location,
summary);

            AlternateView htmlView = AlternateView.CreateAlternateViewFromString(bodyHTML, htmlType);

            return htmlView;
        }

        /// <summary>
        /// Wraps the lines gathered by AddNewLineToBody in a text/plain alternate view.
        /// </summary>
        private AlternateView CreateTextView()
        {
            return AlternateView.CreateAlternateViewFromString(s_body_text, new ContentType("text/plain"));
        }

        /// <summary>
        /// Applies iCalendar text escaping so a value fits on one DESCRIPTION line; null becomes an
        /// empty string.
        /// </summary>
        private static string EscapeCalendarText(string s_text)
        {
            if (s_text == null)
            {
                return "";
            }
            // Backslashes are doubled first, otherwise the backslashes added for ';' and ',' would
            // be doubled again. CRLF is replaced before lone CR and LF, so one line break becomes
            // a single literal \n. Example: "a;b\r\nc" becomes a\;b\nc.
            return s_text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");
        }


        /// <summary>
        /// Builds a text/calendar REQUEST view holding one VEVENT. Placeholders map to arguments by
        /// index: {0} and {1} start and end, {2} location, {3} and {4} organizer name and address,
        /// {5} a new GUID as UID, {7} subject as SUMMARY, {8} stamp time, {9} the attendee list,
        /// {10} the escaped body as DESCRIPTION. The UID is new on every call, so each generated
        /// invite is a separate event, not an update of an earlier one.
        /// </summary>
        private AlternateView CreateCalendarView(DateTime start, DateTime end, string subject, string summary, string location, string organizerName, string organizerEmail, MailAddressCollection attendeeList, string s_body)
        {

            // create the view
            System.Net.Mime.ContentType calendarType = new System.Net.Mime.ContentType();
            calendarType.MediaType = "text/calendar";
            // The view is declared us-ascii and sent 7-bit, so the location, names and body placed
            // into it are expected to be ASCII.
            calendarType.CharSet = "us-ascii"; 
            calendarType.Parameters.Add("method", "REQUEST");
            calendarType.Parameters.Add("name", "meeting.ics");

            // add the calendar data
            s_body = EscapeCalendarText(s_body);
            // T and Z are literal characters in this custom format. The times are converted to UTC
            // first, so a start at 14:05:09 UTC gives a value ending in T140509Z.
            string date_format = "yyyyMMddTHHmmssZ";
            string content =
@"BEGIN:VCALENDAR
PRODID:-//Microsoft Corporation//Outlook 11.0 MIMEDIR//EN
VERSION:2.0
METHOD:REQUEST
BEGIN:VEVENT
ATTENDEE;ROLE=REQ-PARTICIPANT;PARTSTAT=NEEDS-ACTION;RSVP=TRUE;CN=""{9}"":MAILTO:{9}
ORGANIZER;CN=""{3}"":mailto:{4}
DTSTART:{0}
DTEND:{1}
LOCATION:{2}
TRANSP:OPAQUE
SEQUENCE:0
UID:{5}
DTSTAMP:{8}
DESCRIPTION:{10}
SUMMARY:{7}
PRIORITY:5
X-MICROSOFT-CDO-IMPORTANCE:1
CLASS:PUBLIC
END:VEVENT
END:VCALENDAR
";

            // The template has no braces other than these placeholders, so string.Format only
            // fills them in. The doubled quotes in the verbatim string become quoted CN values.
            content =
                string.Format(
            content, 
            start.ToUniversalTime().ToString(date_format), 
            end.ToUniversalTime().ToString(date_format), 
            location,
            organizerName,
            organizerEmail,
            Guid.NewGuid().ToString("N"),
            summary,
            subject,
            DateTime.Now.ToUniversalTime().ToString(date_format),
            attendeeList.ToString(),
            s_body 
            );


            // Every call overwrites the same file under c:\temp; if that folder is missing or not
            // writable, the file is skipped and the view is still added.
            StreamWriter testMessage;
            // write the file to check if it passes an RL file integrity check
            try
            {
                testMessage = new StreamWriter(@"c:\temp\test.ics");
                testMessage.Write(content);
                testMessage.Close();
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            // The view is built from content whether or not the file write above succeeded.
            AlternateView av = AlternateView.CreateAlternateViewFromString(content, calendarType);
            av.TransferEncoding = System.Net.Mime.TransferEncoding.SevenBit;
            return av;
        }

        /// <summary>
        /// Reads jtmail.Subject, Body and From at call time, so the subject and body must be set
        /// before this call and the message must exist (AUTOSEND mode). The calendar view is added
        /// alongside the existing body. The organizer name is the application's main name, while
        /// the organizer address is the message sender.
        /// </summary>
        public void AddRequestViews(
            DateTime start,
            DateTime end,
            string summary,
            string location,
            string s_to)
        {
            MailAddressCollection attendeeList = new MailAddressCollection();
            // Exactly one attendee, s_to, fills both the CN and MAILTO fields of the ATTENDEE
            // line. MailAddress throws FormatException if s_to cannot be parsed as an address.
            attendeeList.Add(new MailAddress(s_to));

            string organizerName = cStartData.JTAppMainName;
            string subject = jtmail.Subject;

            jtmail.AlternateViews.Add(CreateCalendarView(start, end, subject, summary, location, organizerName, jtmail.From.Address, attendeeList, jtmail.Body));
        }

        public void AddButtons()
        {
        }
























        //------------------------------------------------------------------------------------------------------------------------
        // CONSTRUCTORS

        /// <summary>
        /// Creates an instance of the object for a list of recipients and copy recipients
        /// </summary>
        public cJTMailMessage( ArrayList a_toaddress, ArrayList a_ccaddress )
        {
            // Resolves the sender from the setup row's mail_fromaddresstype, then builds the
            // message or mailto text according to MailSendingMethod. PERSONAL takes address and
            // name from the first t11bruker row in cStartData.UserSetup, and a blank address stops
            // construction with a user message. MUTUAL takes them from the setup row. Any other
            // value leaves the sender empty, so no message is created even in AUTOSEND mode.
            string s_mail_fromaddress = "";
            string s_mail_fromname = "";

            // Loads the shared setup on first use; later instances reuse the cached row.
            if (dr_setup == null)
            {
                GetSetupData();
            }

            // Sender
            if (dr_setup["mail_fromaddresstype"].ToString() == "PERSONAL")
            {
                s_mail_fromaddress = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["epost"].ToString();
                s_mail_fromname = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["navn"].ToString();

                if (s_mail_fromaddress == null || s_mail_fromaddress.Trim().Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTSENDEMAIL_NOFROMADD"));
                }
            }
            else if (dr_setup["mail_fromaddresstype"].ToString() == "MUTUAL")
            {
                s_mail_fromaddress = dr_setup["mail_fromaddress"].ToString();
                s_mail_fromname = dr_setup["mail_fromname"].ToString();
            }

            if (MailSendingMethod == "AUTOSEND")
            {
                // Only a non-empty sender creates the message; with an empty one jtmail stays
                // null.
                if (s_mail_fromaddress.Length > 0)
                {
                    MailAddress fromAddress = new MailAddress(s_mail_fromaddress, s_mail_fromname);

                    bool b_founderfirst = false;

                    // Recipient
                    foreach (MailAddress m_toaddress in a_toaddress)
                    {
                        // The first To address creates the MailMessage together with the sender;
                        // later ones are added to it. The CC loop below therefore needs at least
                        // one To entry so that jtmail exists.
                        if (!b_founderfirst)
                        {
                            jtmail = new MailMessage(fromAddress, m_toaddress);
                            b_founderfirst = true;
                        }
                        else
                        {
                            jtmail.To.Add(m_toaddress);
                        }
                    }
                    // Cc address
                    foreach (MailAddress m_toaddress in a_ccaddress)
                    {
                        jtmail.CC.Add(m_toaddress);
                    }
                    // Set for every AUTOSEND message, so the later StartsWith("<html") checks only
                    // decide which body form fills a placeholder.
                    jtmail.IsBodyHtml = true;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                // MAILTO mode uses only the first To address; the CC list and the sender are not
                // part of the mailto text.
                string s_toaddress = ((MailAddress)a_toaddress[0]).Address;
                s_mailtotext = "mailto:" + s_toaddress;
            }
        }

        /// <summary>
        /// Creates an instance of the object
        /// </summary>
        public cJTMailMessage(string s_address, string s_name)
        {
            // Same sender resolution as the list constructor, for a single recipient given as
            // address and display name.
            string s_mail_fromaddress = "";
            string s_mail_fromname = "";

            if (dr_setup == null)
            {
                GetSetupData();
            }

            // Sender
            if (dr_setup["mail_fromaddresstype"].ToString() == "PERSONAL")
            {
                s_mail_fromaddress = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["epost"].ToString();
                s_mail_fromname = cStartData.UserSetup.Tables["t11bruker"].Rows[0]["navn"].ToString();

                if (s_mail_fromaddress == null || s_mail_fromaddress.Trim().Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTSENDEMAIL_NOFROMADD"));
                }
            }
            else if (dr_setup["mail_fromaddresstype"].ToString() == "MUTUAL")
            {
                s_mail_fromaddress = dr_setup["mail_fromaddress"].ToString();
                s_mail_fromname = dr_setup["mail_fromname"].ToString();
            }

            if (MailSendingMethod == "AUTOSEND")
            {
                if (s_mail_fromaddress.Length > 0)
                {
                    MailAddress fromAddress = new MailAddress(s_mail_fromaddress, s_mail_fromname);

                    // Recipient
                    MailAddress toAddress = new MailAddress(s_address, s_name);

                    jtmail = new MailMessage(fromAddress, toAddress);
                    jtmail.IsBodyHtml = true;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                // Only the address goes into the mailto text; s_name is not used in this mode.
                s_mailtotext = "mailto:" + s_address;
            }
        }

        /// <summary>
        /// Null unless the message was created in AUTOSEND mode.
        /// </summary>
        public MailMessage JTMail
        {
            get { return jtmail; }
        }

        /// <summary>
        /// Adds a launch file or a link for the application to the e-mail, depending on the installation type
        /// </summary>
        /// <param name="s_param_in">Contains parameters sent to the application</param>
        /// <param name="s_attname">Name of the attachment or link text</param>
        public void AddDravoRiaAttachment(string s_param_in, string s_attname)
        {
            // Loads setup while the install type is still unknown.
            if (s_inst_type == null)
            {
                GetSetupData();
            }

            // The setup's inst_type picks the branch. bat, jt7 and TERMSERV attach a small
            // generated file; CLICKONCE and CLIENT append a link to the gathered body lines. Any
            // other value adds nothing.
            if (s_inst_type == "bat")
            {
                // Each '&' becomes a space, turning the query-style parameters into separate
                // command-line arguments. For example, "objectid=5&JTAppType=JTViewObject" becomes
                // "objectid=5 JTAppType=JTViewObject", and the .bat file holds the application
                // path followed by these arguments.
                string s_param=s_param_in.Replace("&", " ");     
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(cStartData.ApplicationPath + " " + s_param));
                AddAttachment(ms, s_attname+".bat");
            }
            else if (s_inst_type == "jt7")
            {
                string s_param = s_param_in.Replace("&", " ");  
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(s_param));
                AddAttachment(ms, s_attname + ".jt7");

            }
            else if (s_inst_type == "TERMSERV")
            {
                string s_param = s_param_in.Replace("&", " ");  
                // The parameters are inserted right after every occurrence of the
                // remoteapplicationcmdline:s: key in the stored RDP text. If the template lacks
                // that key, the file is attached unchanged.
                string s_rdp_mod = s_rdp.Replace("remoteapplicationcmdline:s:", "remoteapplicationcmdline:s:" + s_param);
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(s_rdp_mod));
                AddAttachment(ms, s_attname + ".rdp");

            }
            else if (s_inst_type == "CLICKONCE")
            {
                // Links keep the original '&' separators. They go into the gathered body lines,
                // not into jtmail, so they reach the mail only when SetBody() or a template
                // placeholder copies those lines in. On an empty body the two blank lines change
                // nothing; on a non-empty one they add two empty paragraphs and two line breaks.
                string s_link = s_clickurl + "?" + s_param_in;
                AddNewLineToBody("");
                AddNewLineToBody("");
                AddNewLineToBody(s_attname + ": " + s_link);
            }
            else if (s_inst_type == "CLIENT")
            {
                string s_link = s_maillinkurl + "?" + s_param_in;
                AddNewLineToBody("");
                AddNewLineToBody("");
                // For CLIENT the HTML form is an anchor showing s_attname, and the plain form is
                // "s_attname: link".
                AddNewLineToBody(s_link, true, s_attname, false, false, false, "", "", "");
            }
        }

        public void AddObjectAttatchment(string s_objid)
        {
            // Uses the EMAIL_SHOWOBJ user message as the link text or file name.
            AddObjectAttatchment(s_objid, cJTApplicationText.GetUserMessage("EMAIL_SHOWOBJ"));
        }

        public void AddObjectAttatchment(string s_objid, string s_text)
        {
            // Passes the object id and the application mode as query-style parameters;
            // AddDravoRiaAttachment rewrites or appends them according to the install type.
            string s_param = "objectid=" + s_objid + "&JTAppType=JTViewObject";
            AddDravoRiaAttachment(s_param, s_text);
        }

        public void AddWOExecuteAttatchment(string s_objectid)
        {
            string s_param = "objectid=" + s_objectid + "&JTAppType=JTExecuteWO";
            AddDravoRiaAttachment(s_param, cJTApplicationText.GetUserMessage("EMAIL_SIGNWO"));
        }

        public void AddObjectPropertiesAttatchment(string s_objid)
        {
            string s_param = "objectid=" + s_objid + "&JTAppType=JTShowObjectProperties";
            AddDravoRiaAttachment(s_param, cJTApplicationText.GetUserMessage("EMAIL_SHOWOBJ"));
        }

        public void AddDocPropertiesAttatchment(string s_objid)
        {
            string s_param = "objectid=" + s_objid + "&JTAppType=JTShowDocumentProperties";
            AddDravoRiaAttachment(s_param, cJTApplicationText.GetUserMessage("EMAIL_SHOWOBJ"));
        }

        public void SetSubject(string s_text)
        {
            jtmail.Subject = s_text;
        }

        public void AddNewLineToBody(string s_text)
        {
            AddNewLineToBody(s_text, false, "", false, false, false, "", "", "");
        }

        /// <summary>
        /// Adds lines to the BODY of the e-mail, as hyperlink and/or bold if requested.
        /// </summary>
        /// <param name="s_text_in">The text</param>
        /// <param name="b_hyperlink">Is it a hyperlink?</param>
        /// <param name="s_linktext">What is being displayed in the hyperlink?</param>
        /// <param name="b_bold">Bold</param>
        /// <param name="b_underline">Not supported</param>
        /// <param name="b_italic">Not supported</param>
        /// <param name="s_fontcolor">Not supported</param>
        /// <param name="s_fontname">Not supported</param>
        /// <param name="s_fontsize">Not supported</param>
        public void AddNewLineToBody(string s_text_in, bool b_hyperlink, string s_linktext, bool b_bold, bool b_underline, bool b_italic, string s_fontcolor, string s_fontname, string s_fontsize)
        {
            // HTML form: an optional anchor around the text, then optional bold. Only the
            // hyperlink and bold flags change the output.
            string s_text_html = s_text_in;
            if (b_hyperlink)
            {
                s_text_html = "<a href=\"" + s_text_in + "\">" + s_linktext + "</a>";
            }

            if (b_bold)
            {
                s_text_html = "<b>" + s_text_html + "</b>";
            }

            // The first line is stored bare and each later one is wrapped in <p>...</p>. Example:
            // adding "A" then "B" gives "A<p>B</p>" here and "A\r\nB" in the plain body. An empty
            // line added to an empty body leaves it empty, because its length stays zero.
            if (s_body_html != null && s_body_html.Length > 0)
            {
                s_body_html += "<p>" + s_text_html + "</p>";
            }
            else
            {
                s_body_html = s_text_html;
            }

            // The plain form shows a link as "linktext: url", so the URL itself stays visible.
            string s_text_txt = s_text_in;
            if (b_hyperlink)
            {
                s_text_txt = s_linktext + ": " + s_text_in;
            }

            if (s_body_text != null && s_body_text.Length > 0)
            {
                s_body_text += "\r\n" + s_text_txt;
            }
            else
            {
                s_body_text = s_text_txt;
            }

        }

        /// <summary>
        /// Adds file as attachment
        /// </summary>
        public void AddAttachment(string s_filename)
        {
            // Reads the file from disk by path; needs jtmail.
            Attachment a = new Attachment(s_filename);
            jtmail.Attachments.Add(a);
        }
        public void AddAttachment(MemoryStream ms, string s_name)
        {
            // s_name becomes the attachment's file name; callers use its extension (.bat, .jt7,
            // .rdp, .pdf) to mark the file type.
            Attachment a = new Attachment(ms,s_name);
            jtmail.Attachments.Add(a);
        }

        private string TranslateMailTextDefectNonConf(string s_text_in, string s_objectname, string s_functionallocation, string s_nonconfno, string s_objectdate)
        {
            string s_txt;

            // Fills the template placeholders. The defect and non-conformance variants of name and
            // date get the same value, so a template can use either set. Example: "#NonConfNo# at
            // #FuncLocation#" with "12" and "Pump 1" gives "12 at Pump 1".
            s_txt = s_text_in.Replace("#DefectName#", s_objectname).Replace("#NonConfName#", s_objectname);
            s_txt = s_txt.Replace("#FuncLocation#", s_functionallocation);
            s_txt = s_txt.Replace("#NonConfNo#", s_nonconfno);
            s_txt = s_txt.Replace("#DefectDate#", s_objectdate).Replace("#NonConfDate#", s_objectdate);

            return s_txt;
        }


        /// <summary>
        /// Sets the body of the email
        /// </summary>
        public void SetBody()
        {
            // Copies in the plain-text lines from AddNewLineToBody; IsBodyHtml stays as the
            // constructor set it.
            jtmail.Body = s_body_text;
        }

        /// <summary>
        /// Sets the body of the email
        /// </summary>
        public void SetBody(string bodyText)
        {
            jtmail.Body = bodyText;
            // Only a body beginning with lowercase "<html" switches the message to HTML; any other
            // text keeps the current setting.
            if (bodyText.StartsWith("<html"))
            {
                this.jtmail.IsBodyHtml = true;
            }
        }

        /// <summary>
        /// Creates all e-mail variables needed when a defect has been created
        /// </summary>
        public void CreateDefectNonConfEmail(MemoryStream ms_pdfrep, string s_subject, string s_bodytext, string s_objectid, string s_objectname, string s_functionallocation, string s_nonconfno, DateTime d_objectdate)
        {
            // Subject and body templates are filled with the same values. The date uses the
            // current culture's short date pattern.
            string s_subj = "";
            string s_body = "";

            s_subj = TranslateMailTextDefectNonConf(
                s_subject,
                s_objectname,
                s_functionallocation,
                s_nonconfno,
                d_objectdate.ToShortDateString());

            s_body = TranslateMailTextDefectNonConf(
                s_bodytext,
                s_objectname,
                s_functionallocation,
                s_nonconfno,
                d_objectdate.ToShortDateString());

            // In AUTOSEND mode the subject, optional PDF and body go into jtmail. In MAILTO mode
            // they are appended to the mailto text instead, and the PDF is not used.
            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_subj);

                if (ms_pdfrep != null)
                {
                    // The attachment name spells Å, Ø and Æ as ASCII letter pairs, so "Øst"
                    // becomes "Oest.pdf"; other non-ASCII characters pass through.
                    s_objectname = s_objectname.Replace("Å", "Aa");
                    s_objectname = s_objectname.Replace("å", "aa");
                    s_objectname = s_objectname.Replace("Ø", "Oe");
                    s_objectname = s_objectname.Replace("ø", "oe");
                    s_objectname = s_objectname.Replace("Æ", "Ae");
                    s_objectname = s_objectname.Replace("æ", "ae");

                    AddAttachment(ms_pdfrep, s_objectname + ".pdf");
                }
                
                // Both branches set the same body; the message is already HTML from the
                // constructor.
                if (s_body.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    jtmail.Body = s_body;
                }
                else
                {
                    jtmail.Body = s_body;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                // Only CRLF pairs become %0A. No other characters are URL-encoded, so '&', '?' or
                // '#' in the subject or body stay literal in the mailto text.
                s_mailtotext = s_mailtotext + "?subject=" + s_subj + "&body=" + s_body.Replace("\r\n", "%0A");
            }
        }


        private string TranslateMailTextWorkOrderNew(string s_text_in, string s_jobname, string s_altcode, string s_jobdate, string s_funclocation, string s_circumstance)
        {
            string s_txt;
            // Same substitution as TranslateMailTextWorkOrder, plus the functional location and
            // circumstance placeholders.
            s_txt = s_text_in.Replace("#WorkOrderName#", s_jobname)
                    .Replace("#WorkOrderDate#", s_jobdate)
                    .Replace("#WorkOrderCode#", s_altcode)
                    .Replace("#FuncLocation#", s_funclocation)
                    .Replace("#WorkOrderCircumstance#", s_circumstance);
            return s_txt;
        }

        public void CreateWorkOrderEmailNew(MemoryStream ms_pdfrep, string s_subject, string s_bodytext, string s_jobobj, string s_jobname, string s_functionallocation, string s_jobcode, DateTime d_objectdate, string s_circumstance)
        {
            string s_subj = "";
            string s_body = "";

            s_subj = TranslateMailTextWorkOrderNew(s_subject, s_jobname, s_jobcode, d_objectdate.ToShortDateString(), s_functionallocation, s_circumstance);
            s_body = TranslateMailTextWorkOrderNew(s_bodytext, s_jobname, s_jobcode, d_objectdate.ToShortDateString(), s_functionallocation, s_circumstance);

            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_subj);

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
                // The show and execute links must be added before the placeholder is replaced
                // below. #WorkOrderLinks# takes every body line gathered so far, including earlier
                // AddNewLineToBody calls on this instance. With bat, jt7 or TERMSERV installs
                // these calls add files instead, and the placeholder gets only lines gathered
                // earlier.
                AddObjectAttatchment(s_jobobj, cJTApplicationText.GetUserMessage("EMAIL_SHOWWO"));
                AddWOExecuteAttatchment(s_jobobj);
                
                // An HTML template gets the HTML form of the gathered lines; any other template
                // gets the plain form.
                if (s_body.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    s_body = s_body.Replace("#WorkOrderLinks#", s_body_html);
                    jtmail.Body = s_body;
                }
                else
                {
                    s_body = s_body.Replace("#WorkOrderLinks#", s_body_text);
                    jtmail.Body = s_body;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = s_mailtotext + "?subject=" + s_subj + "&body=" + s_body.Replace("\r\n", "%0A");
            }
        }



        private string TranslateMailTextWorkOrder(string s_text_in, string s_jobname, string s_altcode, string s_jobdate)
        {
            string s_txt;
            s_txt = s_text_in.Replace("#WorkOrderName#", s_jobname)
                    .Replace("#WorkOrderDate#", s_jobdate)
                    .Replace("#WorkOrderCode#", s_altcode);
            return s_txt;
        }

        /// <summary>
        /// Creates all e-mail variables needed for a work order to be executed
        /// </summary>
        public void CreateWorkOrderEmail(MemoryStream ms_pdfrep, string s_jobobj, string s_jobname, string s_altcode, DateTime d_jobdate)
        {
            string s_subj = "";
            string s_body = "";

            // The templates come from setup columns named after the language suffix; for example,
            // suffix "en" reads subjecttext_exec_en. An unknown column gives an empty template
            // through GetSetupField.
            s_subj = TranslateMailTextWorkOrder(
                GetSetupField("subjecttext_exec_" + cStartData.LangSuffix),
                s_jobname,
                s_altcode,
                d_jobdate.ToShortDateString()
                );

            s_body = TranslateMailTextWorkOrder(
                GetSetupField("bodytext_exec_" + cStartData.LangSuffix),
                s_jobname,
                s_altcode,
                d_jobdate.ToShortDateString()
                );

            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_subj);

                if (ms_pdfrep != null)
                {
                    // Unlike the other Create methods, this one uses the job name for the PDF name
                    // without replacing Å, Ø and Æ.
                    AddAttachment(ms_pdfrep, s_jobname + ".pdf");
                }
                AddObjectAttatchment(s_jobobj, cJTApplicationText.GetUserMessage("EMAIL_SHOWWO"));
                AddWOExecuteAttatchment(s_jobobj);

                if (s_body.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    s_body = s_body.Replace("#WorkOrderLinks#", s_body_html);
                    jtmail.Body = s_body;
                }
                else
                {
                    s_body = s_body.Replace("#WorkOrderLinks#", s_body_text);
                    jtmail.Body = s_body;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                s_mailtotext = s_mailtotext + "?subject=" + s_subj + "&body=" + s_body.Replace("\r\n", "%0A");
            }
        }

        public void SendWorkOrderWarning(string s_pers)
        {
            // Does not send anything itself. In AUTOSEND mode it fills the subject and an HTML
            // body listing the person's open work orders. Every exception, including a failed
            // query, is caught and ignored, so on failure the message keeps whatever was set
            // before.
            string s_sql = "OK";
            try
            {
                // The template starts with "<html", so the HTML branch below is the one taken.
                string s_body = "<html><body><h3 style=\"font-family:tahoma\">Dine arbeidsordrer</h3>" +
                           "<p style=\"font-family:tahoma; font-size:12px;\">" +
                           "<p>Disse arbeidsordrene er du ansvarlig for utførelsen av</p>" +
                           "<p></p>" +
                           "<p><table border=\"1\">" +
                           "#WorkOrderLinks#" +
                           "</table></p>" +
                           "<p>(Dette er en automatisk generert e-post fra GARDETO DravoRia)</p>" +
                           "</body></html>";

                if (MailSendingMethod == "AUTOSEND")
                {
                    SetSubject("Dine arbeidsordrer");

                    DataSet ds_wo = new DataSet();

                    // The person value is embedded in the SQL text with single quotes doubled and
                    // null treated as empty. Rows with the listed status codes are excluded, and
                    // the result is ordered by name.
                    s_sql = ActiveDatabase.DatabaseHandler.GetDataSet(ds_wo, "t24jobb_historikk",
                        "select objectid, objid, status_k, navn, plan_dato, frist_ferdig_dato from t24jobb_historikk where status_k not in ('U','I','D','H') and ansv_utf = '" + (s_pers ?? "").Replace("'", "''") + "' order by navn");

                    if (s_sql != "OK")
                    {
                        throw new DatabaseException(s_sql);
                    }

                    if (ds_wo.Tables["t24jobb_historikk"] != null && ds_wo.Tables["t24jobb_historikk"].Rows.Count > 0)
                    {
                        foreach (DataRow nyrad in ds_wo.Tables["t24jobb_historikk"].Rows)
                        {
                            string s_objname = nyrad["navn"].ToString();
                            string s_objid = nyrad["objectid"].ToString();
                            
                            string s_parameter_show = "objectid=" + s_objid + "&JTAppType=JTViewObject";
                            string s_parameter_print = "objectid=" + s_objid + "&JTAppType=JTPrintObject";
                            string s_parameter_exec = "objectid=" + s_objid + "&JTAppType=JTExecuteWO";

                            // All three links use the mail_linkurl setting, whatever the install
                            // type.
                            string s_link_wo_show = s_maillinkurl + "?" + s_parameter_show;
                            string s_link_wo_print = s_maillinkurl + "?" + s_parameter_print ;
                            string s_link_wo_execute = s_maillinkurl + "?" + s_parameter_exec ;

                            string s_row = "<tr>" +
                                "<td width=\"500\"><a href=\"" + s_link_wo_show + "\">" + s_objname + "</a></td>" +
                                " <td width=\"70\"><a href=\"" + s_link_wo_print + "\">Skriv ut</a></td>" +
                                " <td width=\"70\"><a href=\"" + s_link_wo_execute + "\">Kvitter</a></td>" +
                                "</tr>";
                            // Each table row goes through AddNewLineToBody, so the first row is
                            // stored bare and later rows are wrapped in <p>...</p>. The plain-text
                            // body collects the same markup.
                            AddNewLineToBody(s_row);
                        }
                    }


                    // With no rows, the placeholder gets whatever lines were already gathered,
                    // possibly none, which leaves the table empty.
                    if (s_body.StartsWith("<html"))
                    {
                        this.jtmail.IsBodyHtml = true;
                        s_body = s_body.Replace("#WorkOrderLinks#", s_body_html);
                        jtmail.Body = s_body;
                    }
                    else
                    {
                        s_body = s_body.Replace("#WorkOrderLinks#", s_body_text);
                        jtmail.Body = s_body;
                    }
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
        }



        public void CreateOrderReminder(string s_bestref, string s_bestname)
        {
            // Subject and body are fixed text, not setup templates; the order reference goes
            // directly into the heading.
            string s_subj = "Melding om mottatt innkjøpsordre";
            string s_body = "<html><body><h3 style=\"font-family:tahoma\">Mottatt innkjøpsordre(" + s_bestref + ")</h3>" +
                       "<p style=\"font-family:tahoma; font-size:12px;\">" +
                       "<p>Følgende ordre bestilt av deg er nå mottatt</p>" +
                       "<p></p>" +
                       "<p>#OrderLinks#</p>" +
                       "</body></html>";

            if (MailSendingMethod == "AUTOSEND")
            {
                SetSubject(s_subj);

                // The order reference is used as the object id of the link or file, and the order
                // name as its text.
                AddObjectAttatchment(s_bestref, s_bestname);

                if (s_body.StartsWith("<html"))
                {
                    this.jtmail.IsBodyHtml = true;
                    s_body = s_body.Replace("#OrderLinks#", s_body_html);
                    jtmail.Body = s_body;
                }
                else
                {
                    s_body = s_body.Replace("#OrderLinks#", s_body_text);
                    jtmail.Body = s_body;
                }
            }
            else if (MailSendingMethod == "MAILTO")
            {
                // Same mailto building as the other Create methods. This body contains no CRLF, so
                // its HTML markup is appended unchanged.
                s_mailtotext = s_mailtotext + "?subject=" + s_subj + "&body=" + s_body.Replace("\r\n", "%0A");
            }
        }


        // ======================================================================================================
        // Static methods
        // ------------------------------------------------------------------------------------------------------

        public static string JTInstType
        {
            get
            {
                // Reloads only while the value is still null, that is, until a setup row has been
                // read.
                if (s_inst_type == null)
                {
                    GetSetupData();
                }
                
                return s_inst_type;
            }
        }
        /// <summary>
        /// Holds just "mailto:" until a MAILTO-mode constructor and a Create method have added to
        /// it.
        /// </summary>
        public string MailtoText
        {
            get
            {
                return s_mailtotext;
            }
        }
        public static string MailSendingMethod
        {
            get
            {
                // Like JTInstType, this retries the setup query on each access until a row has
                // been read. If no row exists the result is null, and neither the AUTOSEND nor the
                // MAILTO branches run.
                if (s_mail_send == null)
                {
                    GetSetupData();
                }

                return s_mail_send;
            }
        }


        private string GetSetupField(string s_name)
        {
            try
            {
                if (dr_setup == null)
                {
                    GetSetupData();
                }

                // Any failure, such as a column missing from the setup query or a setup row that
                // could not be loaded, returns an empty string instead of throwing.
                return dr_setup[s_name].ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static void GetSetupData()
        {
            // The database handler returns "OK" or an error text. Errors are shown to the user and
            // swallowed, leaving the cached fields as they were.
            string s_sql = "OK";
            try
            {
                DataSet ds_setup = new DataSet();
                s_sql = ActiveDatabase.DatabaseHandler.GetDataSet(ds_setup, "jtexternalsetup", cJTMailMessage.sel_jtexternalsetup);
                if (s_sql != "OK")
                {
                    throw new DatabaseException(s_sql);
                }
                
                // With no rows the cache is untouched, so the lazy getters query again next time.
                if (ds_setup.Tables[0].Rows.Count>0)
                {
                    // All cached fields are assigned together from the first row, so they always
                    // come from the same setup record.
                    dr_setup = ds_setup.Tables[0].Rows[0];
                    s_inst_type = ds_setup.Tables[0].Rows[0]["inst_type"].ToString();
                    s_clickurl = ds_setup.Tables[0].Rows[0]["clickonceurl"].ToString();
                    s_maillinkurl = ds_setup.Tables[0].Rows[0]["mail_linkurl"].ToString();
                    s_rdp = ds_setup.Tables[0].Rows[0]["rdpfile"].ToString();
                    s_mail_send = ds_setup.Tables[0].Rows[0]["mail_sendtype"].ToString();
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        public static void ResetSetup()
        {
            // Reloads only if setup was loaded before. dr_setup is cleared first, so a failed
            // reload leaves it null while the other cached strings keep their previous values; the
            // next constructor or GetSetupField call then retries.
            if (dr_setup != null)
            {
                dr_setup = null;
                GetSetupData();
            }
        }

        public static void AddRecipient(DatabaseHandler activeconn, ref string s_sent, ref string s_error_msg, System.Collections.ArrayList a_to, System.Collections.ArrayList a_cc, ref bool b_toaddressfound, string s_sql_to, string s_recipient_type)
        {
            DataTable dt_mail_recipient = new DataTable();
            // The query in s_sql_to must return the columns epost and person_t. A database error
            // reaches the caller as DatabaseException. Each row goes to GetAddress with the same
            // recipient type.
            string s_sql = activeconn.GetDataTable(dt_mail_recipient, s_sql_to);
            if (s_sql != "OK")
            {
                throw new DatabaseException(s_sql);
            }

            foreach (DataRow m_recipientrow in dt_mail_recipient.Rows)
            {
                GetAddress(ref s_sent, ref s_error_msg, a_to, a_cc, ref b_toaddressfound, s_recipient_type, m_recipientrow["epost"].ToString(), m_recipientrow["person_t"].ToString());
            }
        }


        public static void AddRecipientFromText(DatabaseHandler activeconn, ref string s_sent, ref string s_error_msg, System.Collections.ArrayList a_to, System.Collections.ArrayList a_cc, ref bool b_toaddressfound, string in_adresses, string s_recipient_type)
        {
            System.Collections.ArrayList a_addresses = new System.Collections.ArrayList();
            string s_location=in_adresses;

            // Splits the text on ';' and skips empty pieces. Example: "a@x;b@y;" yields "a@x",
            // then "b@y"; the remaining empty text ends the loop without adding anything.
            if (s_location.Length > 0)
            {
                bool b_moretowalk = true;
                while (b_moretowalk)
                {
                    int i_semi=s_location.IndexOf(";");
                    string s_address = "";
                    // Only a semicolon after the first character splits the text. A semicolon at
                    // position 0 is not treated as a separator, so the whole remaining text
                    // becomes one entry.
                    if (i_semi > 0)
                    {
                        s_address = s_location.Substring(0, i_semi);
                        s_location = s_location.Substring(i_semi + 1);
                    }
                    else
                    {
                        if (s_location.Length > 0)
                        {
                            s_address = s_location;
                        }
                        b_moretowalk = false;
                    }

                    if (s_address.Length > 0)
                    {
                        a_addresses.Add(s_address);
                    }
                }
            }

            for (int i_walklist = 0; i_walklist < a_addresses.Count; i_walklist++)
            {
                // A typed address has no separate name, so the address also serves as the display
                // name.
                GetAddress(ref s_sent, ref s_error_msg, a_to, a_cc, ref b_toaddressfound, s_recipient_type, a_addresses[i_walklist].ToString(), a_addresses[i_walklist].ToString());
            }
        }

        private static void GetAddress(ref string s_sent, ref string s_error_msg, System.Collections.ArrayList a_to, System.Collections.ArrayList a_cc, ref bool b_toaddressfound, string s_recipient_type, string epost, string navn)
        {
            // Valid addresses go into a_to when the type is "TO" and into a_cc for any other type;
            // invalid ones are only reported in s_error_msg.
            if (CheckValidAddress(epost))
            {
                MailAddress toAddress = new MailAddress(epost, navn);
                if (s_recipient_type == "TO")
                {
                    a_to.Add(toAddress);
                    // s_sent is shared by To and CC entries. A heading is written only while it is
                    // empty, so it names whichever type was added first, and later entries of
                    // either type follow after ", ". Example: To entries Ann (ann@x) and then Bo
                    // (bo@y) give two line breaks, the EMAIL_TO label, a colon, a line break, then
                    // "Ann (ann@x), Bo (bo@y)".
                    if (s_sent.Length < 1)
                    {
                        s_sent = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_TO") + ":\n";
                    }
                    else
                    {
                        s_sent = s_sent + ", ";
                    }
                    s_sent = s_sent + navn + " (" + epost + ")";
                    // Set only by a valid To address, so callers can tell whether any To recipient
                    // was accepted.
                    b_toaddressfound = true;
                }
                else
                {
                    a_cc.Add(toAddress);
                    if (s_sent.Length < 1)
                    {
                        s_sent = "\n" + cJTApplicationText.GetUserMessage("EMAIL_CC") + ":\n";
                    }
                    else
                    {
                        s_sent = s_sent + ", ";
                    }
                    s_sent = s_sent + navn + " (" + epost + ")";
                }
            }
            else
            {
                // The first rejected address chooses the prefix text; later ones, To or CC, are
                // appended after ", " with no new prefix.
                if (s_recipient_type == "TO")
                {
                    if (s_error_msg.Length > 0)
                    {
                        s_error_msg = s_error_msg + ", " + navn + " (" + epost + ") ";
                    }
                    else
                    {
                        s_error_msg = "Invalid address for recipient (To): " + navn + " (" + epost + ") ";
                    }
                }
                else
                {
                    if (s_error_msg.Length > 0)
                    {
                        s_error_msg = s_error_msg + ", " + navn + " (" + epost + ") ";
                    }
                    else
                    {
                        s_error_msg = "\nInvalid address for recipient (CC): " + navn + " (" + epost + ") ";
                    }
                }
            }
        }

        private static bool CheckValidAddress(string s_email)
        {
            bool b_valid = false;

            // Only checks for an '@' after at least one character: "a@b" passes, while "@b" and
            // "ab" fail. Further syntax checks are left to the MailAddress constructor in
            // GetAddress.
            if (s_email != null && s_email.Length > 0 && s_email.IndexOf("@") > 0)
            {
                b_valid = true;
            }
            
            return b_valid;
        }
    }
}
