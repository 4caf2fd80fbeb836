/*
 * Decides, when a work order or defect has been saved, whether its status change calls for a
 * notification mail, then prepares that mail and sends it on request. The constructor runs
 * CheckAutoSendEMail, which compares the stored mail status with the current row. On a change it
 * prepares the mail-sent update statements, builds a cNodeType and calls BuildWOMail or
 * BuildDefectMail. Those methods read the first returned emailnotifications rule, copy the
 * object's fields and resolve TO and CC recipients through cJTMailMessage into shared fields,
 * setting sendemailok last. A caller then reads SendEMailOK, NeedAttachment and RelatedObjects,
 * may set Attachment, and calls SendEMail, which builds the message from the same fields, sends it
 * and runs the prepared updates. NameValuePair is a separate holder for a name and a value.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;

using FDVLib;

using CommonLibraries.DatabaseManager;

using FDVUserMessage;
using FDVSQL;
using System.Security.AccessControl;
using System.Windows.Forms;


namespace FDVSQL
{
    /// <summary>
    /// One instance serves one saved object. Its fields carry the rule, object and recipient data
    /// from the build step to SendEMail, so the same instance must be used for both.
    /// </summary>
    public class AutoMail
    {
        /// <summary>
        /// The runtime type of this object selects the work order or defect path in both
        /// CheckAutoSendEMail and SendEMail, and its ObjectID is placed directly into the queries
        /// and update statements.
        /// </summary>
        private cObject objsaved;

        /// <summary>
        /// Stays null unless the caller sets Attachment. It is passed unchanged to the message
        /// builder in SendEMail.
        /// </summary>
        private MemoryStream attachment;
        public MemoryStream Attachment { get { return attachment; } set { attachment = value; } }

        /// <summary>
        /// Holds the work order's plan_dato or the defect's dato, and is handed to the message
        /// builder in SendEMail.
        /// </summary>
        private DateTime d_date;

		/// <summary>
		/// Read only by BuildWOMail, where it decides whether the free-text recipient list stored
		/// on the work order row is used.
		/// </summary>
		private bool epostmottakere;

		/// <summary>
		/// Both lists are created anew in each build method after a rule matches, so they stay null
		/// when no rule matched. Every AddRecipient call receives both lists, whether it adds TO or
		/// CC recipients.
		/// </summary>
		private ArrayList a_to;
        private ArrayList a_cc;
        /// <summary>
        /// Passed by ref to the recipient helpers, which may set it. The build methods read it
        /// after all TO sources are tried, to decide between adding CC recipients and abandoning
        /// the mail.
        /// </summary>
        private bool b_toaddressfound;

        /// <summary>
        /// Created in CheckAutoSendEMail only when the status differs from the one last mailed, and
        /// otherwise null. SendEMail reads its NodeCode.
        /// </summary>
        private cNodeType jtnode;

        /// <summary>
        /// False until a build method reaches its last step without an exception.
        /// </summary>
        private bool sendemailok;
        public bool SendEMailOK { get { return sendemailok; } }

        /// <summary>
        /// Filled only on the work order path when the status has changed. It stays null for
        /// defects and for unchanged work orders.
        /// </summary>
        private ArrayList al_relatedobjects;
        public ArrayList RelatedObjects { get { return al_relatedobjects; } }

        public cNodeType MailNode { get { return jtnode; } }

        /// <summary>
        /// The recipient helpers append to these texts through ref parameters. SendEMail places
        /// them in the confirmation shown after an SMTP send.
        /// </summary>
        private string s_sent_to = "";
        private string s_sent_cc = "";

        /// <summary>
        /// Lookup problems reported by the recipient helpers are collected here instead of being
        /// thrown. A non-empty value adds an error heading to the confirmation.
        /// </summary>
        private string s_error_msg_to = "";
        private string s_error_msg_cc = "";

        /// <summary>
        /// Object name copied from the work order or defect row and passed into the message text.
        /// </summary>
        private string s_objname = "";

        /// <summary>
        /// These hold the names or user id of the people in each role on the object, and they are
        /// used as keys by the person-keyword lookups in t146person.
        /// </summary>
        private string s_altcode = "";
        private string s_responsible = "";
        private string s_resexecution = "";
        private string s_resforexecution = "";
        private string s_registeredby = "";
        private string s_lfs = "";

        /// <summary>
        /// The id comes from the object's objid column, and the name is resolved from it through
        /// cCommonSQL.EquipmentName for the message.
        /// </summary>
        private string s_funclocation_id = "";
        private string s_funclocation_name = "";

        /// <summary>
        /// Filled only for work orders. The name is resolved from the code through
        /// cCommonSQL.GetCircumstance.
        /// </summary>
        private string s_circumstance_k = "";
        private string s_circumstance_name = "";

        /// <summary>
        /// Filled only for defects, from the avviknr column, and passed to the defect message
        /// builder.
        /// </summary>
        private string s_nonconfnr = "";

        /// <summary>
        /// These are the rule's TO sources: a person keyword, a department matched against avd, and
        /// a work group matched against arbeidsgruppe.
        /// </summary>
        private string s_to_person = "";
        private string s_to_department = "";
        private string s_to_arbeidsgruppe = "";

        /// <summary>
        /// These CC sources are read the same way as the TO sources, but they are used only after a
        /// TO address has been found.
        /// </summary>
        private string s_cc_person = "";
        private string s_cc_department = "";
        private string s_cc_arbeidsgruppe = "";

        /// <summary>
        /// Read from the rule's subject and body columns for the current language suffix. They are
        /// passed to the message builder, which receives them as the mail's subject and body.
        /// </summary>
        private string s_subject = "";
        private string s_body = "";

        /// <summary>
        /// "J" means the configured rule asks for an attachment. Any other value, including a
        /// missing column, means no attachment.
        /// </summary>
        private string s_attachment = "N";
        /// <summary>
        /// The comparison is case-sensitive, so a stored "j" gives false, although the
        /// epostmottakere flag is compared in upper case.
        /// </summary>
        public bool NeedAttachment { get { return s_attachment == "J"; } }

        /// <summary>
        /// Empty unless recipient lookups reported errors. It sits between the recipient names and
        /// the error texts in the confirmation.
        /// </summary>
        private string s_error_heading = "";

		/// <summary>
		/// These update statements are prepared in CheckAutoSendEMail and run by SendEMail. An
		/// empty string means that no update is run.
		/// </summary>
		private string s_upd = "";
		private string s_updjp = "";


        /// <summary>
        /// Building happens in the constructor, so SendEMailOK, MailNode and RelatedObjects can be
        /// read as soon as construction returns.
        /// </summary>
        public AutoMail(cObject in_objsaved)
        {
            // This must be assigned before the check below, which reads its type and ObjectID.
            objsaved = in_objsaved;

            CheckAutoSendEMail();
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. For example,
        /// O'Hara becomes O''Hara. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// This method fills the recipients, subject and body for a work order from the first
        /// emailnotifications rule that matches the status and approval. It sets sendemailok only
        /// when at least one TO address is found. Every error is shown to the user, not thrown.
        /// </summary>
        private void BuildWOMail(DatabaseHandler activeconn, cNodeType node, string s_sendtype)
        {
            // Holds the status text returned by the database handler, where "OK" means success and
            // anything else is the error text.
            string s_msg = "OK";
            bool b_debug = cStartData.JTDebug == "J";

            try
            {
                // Both values are taken from the node built by CheckAutoSendEMail. They are the
                // work order's status_k and systemstatus, and they become the rule's status and
                // approval filters.
                string s_objectcattype2 = node.ObjectCatType2;
                string s_systemstatus = node.SystemStatus;

                string s_qry = "";
                // MANUAL selects rules not flagged auto = 'J', and any other send type selects
                // only the auto rules.
                if (s_sendtype == "MANUAL")
                {
                    // The language suffix is put into the column names, so with a suffix of "en"
                    // the query reads subject_en and body_en. The same suffix reads the columns
                    // back later, so both uses must agree.
                    s_qry = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, epostmottakere, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix
                        + " from emailnotifications where (auto is null or auto <> 'J') and category = 'WO' and status = '" + SqlText(s_objectcattype2) + "' and approval = '" + SqlText(s_systemstatus) + "'";
                }
                else
                {
                    s_qry = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, epostmottakere, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix
                        + " from emailnotifications where (auto = 'J') and category = 'WO' and status = '" + SqlText(s_objectcattype2) + "' and approval = '" + SqlText(s_systemstatus) + "'";
                }

                // The handler fills this table and reports failure through its return text, which
                // is turned into a DatabaseException so the catch below shows the database
                // message.
                DataTable dt_copyfromcheck = new DataTable();
                s_msg = activeconn.GetDataTable(dt_copyfromcheck, s_qry);
                if (s_msg != "OK")
                {
                    throw new DatabaseException(s_msg);
                }

                // When no rule matches, nothing is built and sendemailok stays false.
                if (dt_copyfromcheck.Rows.Count > 0)
                {
                    bool b_test1 = cStartData.JTDebug == "J";
                    
                    // The job is loaded with "Get", and the reads below assume that its
                    // t24jobb_historikk table has at least one row. If it has none, Rows[0]
                    // throws, and the general catch shows the message.
                    cJob jb = new cJob(activeconn, node, "Get");

                    s_objname = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"].ToString();

                    s_altcode = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["altjobb_k"].ToString();
                    s_responsible = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansvarlig"].ToString();
                    s_resexecution = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utf"].ToString();
                    s_resforexecution = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utforelse"].ToString();
                    s_registeredby = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["opprettet_av"].ToString();
                    s_lfs = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["leder_sikk"].ToString();
                    // The date stays DateTime.MinValue when plan_dato is empty or cannot be
                    // parsed.
                    d_date = new DateTime();
                    try
                    {
                        d_date = Convert.ToDateTime(jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"].ToString());
                    }
                    catch
                    { }

                    s_funclocation_id = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
                    // The false argument is passed through to the equipment name lookup unchanged.
                    s_funclocation_name = cCommonSQL.EquipmentName(activeconn, s_funclocation_id, false);

                    s_circumstance_k = jb.DSObject.Tables["t24jobb_historikk"].Rows[0]["omstendig_k"].ToString();
                    s_circumstance_name = cCommonSQL.GetCircumstance(activeconn, s_circumstance_k);

                    // Only the first rule row is read. The query has no ordering, so when several
                    // rules match, the database decides which one is used.
                    s_to_person = dt_copyfromcheck.Rows[0]["to_person"].ToString();
                    s_to_department = dt_copyfromcheck.Rows[0]["to_department"].ToString();
                    s_to_arbeidsgruppe = dt_copyfromcheck.Rows[0]["to_arbeidsgruppe"].ToString();
                    s_cc_person = dt_copyfromcheck.Rows[0]["cc_person"].ToString();
                    s_cc_department = dt_copyfromcheck.Rows[0]["cc_department"].ToString();
                    s_cc_arbeidsgruppe = dt_copyfromcheck.Rows[0]["cc_arbeidsgruppe"].ToString();
                    s_subject = dt_copyfromcheck.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
                    s_body = dt_copyfromcheck.Rows[0]["body_" + cStartData.LangSuffix].ToString();

					// A missing or non-"J" column leaves the free-text recipient list unused.
					epostmottakere = false;
					try
					{
						// ToUpper lets both "J" and "j" switch the free-text list on.
						epostmottakere = dt_copyfromcheck.Rows[0]["epostmottakere"].ToString().ToUpper() == "J";
					}
					catch
					{ }


                    // This is reset before the read, so a failed read cannot keep the value from
                    // an earlier build.
                    s_attachment = "N";
                    try
                    {
                        s_attachment = dt_copyfromcheck.Rows[0]["attachment"].ToString();
                    }
                    catch
                    { }

                    // The recipient state is cleared here, so every build starts with empty lists
                    // and no TO address found.
                    a_to = new ArrayList();
                    a_cc = new ArrayList();
                    b_toaddressfound = false;


					// The free-text list comes from the work order row itself, read through
					// HelpClasses, not from the rule or through activeconn.
					string s_recipientlist = HelpClasses.GetDBText("select epostmottakere from t24jobb_historikk where objectid = " + node.NodeCode).ToString();
					// At least one TO source must be configured. The free-text list counts here
					// even when epostmottakere is off, but in that case it is not used later.
					if (s_to_department.Length == 0 && s_to_person.Length == 0 && s_to_arbeidsgruppe.Length == 0 && s_recipientlist.Length == 0)
					{
						// This text becomes the exception message, and the general catch below
						// shows it to the user exactly as written.
						throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
                    }


                    // The person keyword chooses which role on the work order is looked up in
                    // t146person. OPPRETTET_AV matches on user id, and the other keywords match on
                    // person name. An unknown keyword adds no one.
                    if (s_to_person.Length > 0)
                    {
                        // Each keyword builds a query for one role and passes it to AddRecipient
                        // with the TO accumulators by ref, so names, errors and the found flag are
                        // updated there.
                        if (s_to_person == "ANSVARLIG")
                        {
                            string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                        else if (s_to_person == "OPPRETTET_AV")
                        {
                            // The creator is stored as a user id, so this lookup matches brukerid
                            // instead of person_t.
                            string s_qry2 = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                        else if (s_to_person == "ANSV_UTF")
                        {
                            string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_resexecution) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                        else if (s_to_person == "ANSV_UTFORELSE")
                        {
                            string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_resforexecution) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                        else if (s_to_person == "LEDER_SIKK")
                        {
                            string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_lfs) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                        else if (s_to_person == "PERSONS")
                        {
                            // This keyword adds every person linked to this work order through
                            // t219person_timer. The node code is placed into the subquery
                            // unquoted.
                            string s_qry2 = "select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = " + node.NodeCode + ")";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                    }
                    
                    // The department and work group sources are tried after the person keyword and
                    // add to the same TO list, so one mail can combine all three.
                    if (s_to_department.Length > 0)
                    {
                        DataTable dt_department = new DataTable();
                        string s_qry2 = "select person_t, epost from t146person where avd = '" + SqlText(s_to_department) + "'";
                        cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                    }

                    if (s_to_arbeidsgruppe.Length > 0)
                    {
                        DataTable dt_department = new DataTable();
                        // This lookup selects every person whose arbeidsgruppe equals the rule's
                        // work group.
                        string s_qry2 = "select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_to_arbeidsgruppe) + "'";
                        cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                    }

					if (epostmottakere)
					{
						if (s_recipientlist.Length > 0)
						{
							// Text without an "@" cannot hold an address, so it is ignored.
							if (s_recipientlist.Contains("@"))
							{
								// Unlike the other sources, this one parses recipients from the
								// text instead of running a query. It still updates the same TO
								// accumulators and found flag.
								cJTMailMessage.AddRecipientFromText(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_recipientlist, "TO");
							}
						}
					}

                    // CC recipients are added only once a TO address exists. Without one the mail
                    // is abandoned with a user message.
                    if (b_toaddressfound)
                    {
                        // The CC lookups use the same keywords and queries as the TO lookups, but
                        // they pass "CC" together with the CC name and error accumulators.
                        if (s_cc_person.Length > 0)
                        {
                            if (s_cc_person == "ANSVARLIG")
                            {
                                string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                            else if (s_cc_person == "OPPRETTET_AV")
                            {
                                DataTable dt_registeredby = new DataTable();
                                string s_qry2 = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                            else if (s_cc_person == "ANSV_UTF")
                            {
                                string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_resexecution) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                            else if (s_cc_person == "ANSV_UTFORELSE")
                            {
                                string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_resforexecution) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                            else if (s_cc_person == "LEDER_SIKK")
                            {
                                string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_lfs) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                            else if (s_cc_person == "PERSONS")
                            {
                                string s_qry2 = "select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = " + node.NodeCode + ")";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                        }

                        if (s_cc_department.Length > 0)
                        {
                            DataTable dt_department = new DataTable();
                            string s_qry2 = "select person_t, epost from t146person where avd = '" + SqlText(s_cc_department) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                        }

                        if (s_cc_arbeidsgruppe.Length > 0)
                        {
                            DataTable dt_department = new DataTable();
                            string s_qry2 = "select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_cc_arbeidsgruppe) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                        }
                    }
                    else
                    {
                        
                        // The translated user message is thrown and shown by the general catch,
                        // and sendemailok stays false.
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
                    }

                        // This is cleared so a heading from an earlier build cannot carry over
                        // into this confirmation.
                        s_error_heading = "";
                    // Lookup errors do not stop sending. They are appended to the confirmation
                    // text under this heading.
                    if (s_error_msg_cc.Length > 0 || s_error_msg_to.Length > 0)
                    {
                        // The heading is two line breaks, then the EMAIL_ERRORONSEND text, a colon
                        // and a space. The TO and CC error texts follow it in the confirmation.
                        s_error_heading = "\n\n" + FDVLib.cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
                    }

                    // This is reached only when no exception was raised above, so a true value
                    // means at least one TO address was found.
                    sendemailok = true;
                }
            }
            catch (DatabaseException exc)
            {
                // Both catches only show a message. The exception does not propagate, so
                // CheckAutoSendEMail goes on to collect related objects.
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
			catch (Exception exc)
			{
                cUserMessage.ShowMessage(exc.Message);
            }            
        }

        /// <summary>
        /// This is the defect counterpart of BuildWOMail. Rules are matched on category and status
        /// only. Only the ANSVARLIG and OPPRETTET_AV person keywords and departments are supported.
        /// </summary>
        private void BuildDefectMail(DatabaseHandler activeconn, cNodeType node, string s_sendtype)
        {
            string s_msg = "OK";
            bool b_debug = cStartData.JTDebug == "J";

            try
            {
                // The defect's status becomes the only rule filter besides the category, because
                // defect rules have no approval match.
                string s_objectcattype2 = node.ObjectCatType2;
                // Category "F" maps to rule category DE, and anything else maps to NC.
                string s_obj_type = "NC";
                // For example, "F" gives DE, while both "A" and any other type such as "X" give
                // NC, because "NC" is also the starting value.
                if (node.ObjectCategory == "F")
                {
                    s_obj_type = "DE";
                }
                else if (node.ObjectCategory == "A")
                {
                    s_obj_type = "NC";
                }

                string s_qry = "";
                if (s_sendtype == "MANUAL")
                {
                    // This query does not select the work group or epostmottakere columns, so the
                    // defect path cannot use those sources.
                    s_qry = "select to_person, to_department, cc_person, cc_department, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix
                        + " from emailnotifications where (auto is null or auto <> 'J') and category = '" + s_obj_type + "' and status = '" + SqlText(s_objectcattype2) + "'";
                }
                else
                {
                    s_qry = "select to_person, to_department, cc_person, cc_department, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix
                        + " from emailnotifications where (auto = 'J') and category = '" + s_obj_type + "' and status = '" + SqlText(s_objectcattype2) + "'";
                }

                DataTable dt_copyfromcheck = new DataTable();
                s_msg = activeconn.GetDataTable(dt_copyfromcheck, s_qry);
                if (s_msg != "OK")
                {
                    throw new DatabaseException(s_msg);
                }

                if (dt_copyfromcheck.Rows.Count > 0)
                {
                    bool b_test1 = cStartData.JTDebug == "J";

                    // The defect is loaded by node code, and the reads below assume its t119feil
                    // table has at least one row.
                    cDefect dc = new cDefect(activeconn, node.NodeCode);

                    // The nonconformance number is read only on this path, and it is passed to the
                    // defect message builder in SendEMail.
                    s_nonconfnr = dc.DSObject.Tables["t119feil"].Rows[0]["avviknr"].ToString();
                    s_objname = dc.DSObject.Tables["t119feil"].Rows[0]["navn"].ToString();
                    s_responsible = dc.DSObject.Tables["t119feil"].Rows[0]["ansvarlig"].ToString();
                    s_registeredby = dc.DSObject.Tables["t119feil"].Rows[0]["opprettet_av"].ToString();
                    d_date = new DateTime();
                    try
                    {
                        d_date = Convert.ToDateTime(dc.DSObject.Tables["t119feil"].Rows[0]["dato"].ToString());
                    }
                    catch
                    { }

                    s_funclocation_id = dc.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString();
                    s_funclocation_name = cCommonSQL.EquipmentName(activeconn, s_funclocation_id, false);

                    // As on the work order path, only the first returned rule row is used.
                    s_to_person = dt_copyfromcheck.Rows[0]["to_person"].ToString();
                    s_to_department = dt_copyfromcheck.Rows[0]["to_department"].ToString();
                    s_cc_person = dt_copyfromcheck.Rows[0]["cc_person"].ToString();
                    s_cc_department = dt_copyfromcheck.Rows[0]["cc_department"].ToString();
                    s_subject = dt_copyfromcheck.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
                    s_body = dt_copyfromcheck.Rows[0]["body_" + cStartData.LangSuffix].ToString();

                    // This is reset before the read so an earlier build's value cannot remain.
                    s_attachment = "N";
                    try
                    {
                        s_attachment = dt_copyfromcheck.Rows[0]["attachment"].ToString();
                    }
                    catch
                    { }

                    a_to = new ArrayList();
                    a_cc = new ArrayList();
                    b_toaddressfound = false;

                    // Only the person and department count as TO sources here. There is no work
                    // group or free-text list.
                    if (s_to_department.Length == 0 && s_to_person.Length == 0)
                    {
                        throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
                    }

                    // Only two keywords are recognised here, so a keyword such as ANSV_UTF or
                    // PERSONS adds no one on a defect.
                    if (s_to_person.Length > 0)
                    {
                        if (s_to_person == "ANSVARLIG")
                        {
                            string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                        else if (s_to_person == "OPPRETTET_AV")
                        {
                            string s_qry2 = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                        }
                    }


                    if (s_to_department.Length > 0)
                    {
                        DataTable dt_department = new DataTable();
                        string s_qry2 = "select person_t, epost from t146person where avd = '" + SqlText(s_to_department) + "'";
                        cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc, ref b_toaddressfound, s_qry2, "TO");
                    }


                    // CC recipients are added only after a TO address exists. Otherwise the user
                    // message below is thrown and shown.
                    if (b_toaddressfound)
                    {
                        if (s_cc_person.Length > 0)
                        {
                            if (s_cc_person == "ANSVARLIG")
                            {
                                string s_qry2 = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                            else if (s_cc_person == "OPPRETTET_AV")
                            {
                                DataTable dt_registeredby = new DataTable();
                                string s_qry2 = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                            }
                        }

                        if (s_cc_department.Length > 0)
                        {
                            DataTable dt_department = new DataTable();
                            string s_qry2 = "select person_t, epost from t146person where avd = '" + SqlText(s_cc_department) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc, ref b_toaddressfound, s_qry2, "CC");
                        }
                    }
                    else
                    {

                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
                    }

                    // This is cleared so an earlier heading cannot carry over.
                    s_error_heading = "";
                    if (s_error_msg_cc.Length > 0 || s_error_msg_to.Length > 0)
                    {
                        s_error_heading = "\n\n" + FDVLib.cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
                    }

                    // This is reached only when no exception was raised, as in BuildWOMail.
                    sendemailok = true;
                }
            }
            catch (DatabaseException exc)
            {
                // Errors are shown and not rethrown, so the constructor still returns normally.
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// This sends the prepared mail using the configured method and then stores the mail-sent
        /// markers. Callers should check SendEMailOK first, because the recipient lists are null
        /// when no rule matched.
        /// </summary>
        public void SendEMail()
        {
            bool b_testwe = cStartData.JTDebug == "J";

            try
            {
                // This stays null when the saved object is neither a job nor a defect. Then
                // nothing is sent and no marker update is run.
                cJTMailMessage ttc = null;

                // The job test uses is, so derived job types also match. The defect test below
                // compares the exact type, so only cDefect itself matches.
                if ((WELDEBEX.cObject)objsaved is WELDEBEX.cJob)
                {
                    ttc = new cJTMailMessage(a_to, a_cc);
                    // jtnode is set whenever a build has run, so this read depends on the
                    // status-change path in CheckAutoSendEMail having been taken.
                    ttc.CreateWorkOrderEmailNew(attachment, s_subject, s_body, jtnode.NodeCode, s_objname, s_funclocation_name, s_altcode, d_date, s_circumstance_name);
                }
                else if (objsaved.GetType() == typeof(cDefect))
                {
                    ttc = new cJTMailMessage(a_to, a_cc);
                    ttc.CreateDefectNonConfEmail(attachment, s_subject, s_body, jtnode.NodeCode, s_objname, s_funclocation_name, s_nonconfnr, d_date);
                }

                if (ttc != null)
                {
                    // AUTOSEND sends through SMTP and reports the recipients. MAILTO only opens
                    // the mail client, so whether the mail is actually sent is up to the user.
                    if (FDVLib.cJTMailMessage.MailSendingMethod == "AUTOSEND")
                    {
                        // A new SMTP client is created for each send.
                        cJTSmtpClient smtp = new cJTSmtpClient();

                        smtp.SendEMail(ttc.JTMail);

                        // The confirmation is the EMAILSENT text, a space, the TO and CC names,
                        // and then the error heading and error texts, which are empty when every
                        // lookup succeeded.
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_sent_to + s_sent_cc + s_error_heading + s_error_msg_to + s_error_msg_cc);
                    }
                    else if (FDVLib.cJTMailMessage.MailSendingMethod == "MAILTO")
                    {
                        string s_msgtext = ttc.MailtoText;

                        // Starting a mailto link hands it to the shell, which opens the default
                        // mail program with the message filled in.
                        Process.Start(s_msgtext);
                    }

					// The markers are written after either method. With MAILTO they are written
					// even if the user never sends the mail.
					if (s_upd.Length > 0)
					{
						// The job history marker runs first, then the job plan marker. If the
						// first update throws, the second one is skipped, and the catch below
						// shows the error.
						HelpClasses.RunUpdateCommand(s_upd);
					}
					if (s_updjp.Length > 0)
					{
						HelpClasses.RunUpdateCommand(s_updjp);
					}
                }
            }
            catch (DatabaseException exc)
            {
                // Send and update errors are shown to the user and not rethrown.
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Compares the status last mailed with the current status. A mail is built only when they
        /// differ, so saving an unchanged object sends nothing twice.
        /// </summary>
        public void CheckAutoSendEMail()
        {
            // The job check uses is, while the defect branch below compares exact types, matching
            // the tests in SendEMail.
            if ((WELDEBEX.cObject)objsaved is WELDEBEX.cJob)
            {
                // This reads the current status together with the stored mail markers in one row.
                // ObjectID is placed into the query unquoted.
                DataTable dt_job = HelpClasses.GetDataTable("select status_k, systemstatus, epost_id, epost_dato, epost_status, endret_dato, endret_av, opprettet_dato, opprettet_av " 
                    + "from t24jobb_historikk where objectid = " + objsaved.ObjectID);

                // With no row, nothing is built, and jtnode, the recipient lists and the related
                // objects stay null.
                if (dt_job.Rows.Count > 0)
                {
                    DataRow dr_job = dt_job.Rows[0];

                    // An empty epost_status means the object has never been mailed. Then s_stat
                    // and s_appr stay empty, so any non-empty current status counts as a change.
                    string s_status = dr_job["epost_status"].ToString();
                    string s_stat = "";
                    string s_appr = "";

                    if (s_status.Length > 0)
                    {
                        // The stored work order value is written as "status;systemstatus". The
                        // text before the first ";" is the status and the text after it is the
                        // approval. For example, "3;G" gives status "3" and approval "G".
                        int i_sep = s_status.IndexOf(';');
                        s_stat = i_sep >= 0 ? s_status.Substring(0, i_sep) : s_status;
                        s_appr = i_sep >= 0 ? s_status.Substring(i_sep + 1) : "";

                        string s_id = dr_job["epost_id"].ToString();
                        if (dr_job["epost_dato"].ToString().Length > 0)
                        {
                            DateTime d_date = Convert.ToDateTime(dr_job["epost_dato"]);
                        }
                    }

                    // For example, a stored "3;G" with status_k "3" and systemstatus "G" builds
                    // nothing. If systemstatus becomes "A", the mail is built.
                    if (s_stat != dr_job["status_k"].ToString() || s_appr != dr_job["systemstatus"].ToString())
                    {
                        // Category "J" marks the node as a work order, as the related-object code
                        // below does for linked jobs.
                        jtnode = new cNodeType();
                        jtnode.ObjectCategory = "J";
                        jtnode.NodeCode = objsaved.ObjectID;
                        jtnode.ObjectCatType2 = dr_job["status_k"].ToString();
                        jtnode.SystemStatus = dr_job["systemstatus"].ToString();

                        // These updates are only prepared here. SendEMail runs them after sending,
                        // so the mail-sent marker is set only when the mail step is reached
                        // without an exception.
                        s_upd = "update t24jobb_historikk set epost_id = user, epost_dato = sysdate, epost_status = '" + SqlText(dr_job["status_k"].ToString()) + ";" + SqlText(dr_job["systemstatus"].ToString()) + "' where objectid = " + objsaved.ObjectID;
						s_updjp = "update t100jobbplan set epost_id = user, epost_dato = sysdate where objectid = " + objsaved.ObjectID;

                        // The build runs before the related objects are collected. A failed build
                        // shows its message and returns without throwing, so the related objects
                        // are still gathered.
                        BuildWOMail(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, jtnode, "AUTO");

                        // One DataSet holds both link tables, each filled under its own table name
                        // and read back by that name below.
                        DataSet ds_copyfrom = new DataSet();

                        string s_msg = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_copyfrom, "t121feiljob", "select * from t121feiljob where j_objectid = " + objsaved.ObjectID);
                        if (s_msg != "OK")
                        {
                            // This method has no catch, so a failure here propagates out of the
                            // constructor to the code that created the instance.
                            throw new DatabaseException(s_msg);
                        }

                        s_msg = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_copyfrom, "t231jobb_rel", "select * from t231jobb_rel where a_objectid = " + objsaved.ObjectID);
                        if (s_msg != "OK")
                        {
                            throw new DatabaseException(s_msg);
                        }

                        // This list holds defects linked through t121feiljob and work orders
                        // linked through t231jobb_rel. Each defect's category is read from its own
                        // type column.
                        al_relatedobjects = new ArrayList();

                        // For each linked defect, one extra query reads its type, which becomes
                        // ObjectCategory.
                        foreach (DataRow dr_tg in ds_copyfrom.Tables["t121feiljob"].Rows)
                        {
                            cNodeType node = new cNodeType();
                            node.ObjectCategory = HelpClasses.GetDBText("select type from t119feil where objectid = " + dr_tg["f_objectid"].ToString()).ToString();
                            node.NodeCode = dr_tg["f_objectid"].ToString();
                            al_relatedobjects.Add(node);
                        }

                        foreach (DataRow dr_tg in ds_copyfrom.Tables["t231jobb_rel"].Rows)
                        {
                            cNodeType node = new cNodeType();
                            node.ObjectCategory = "J";
                            // Linked work orders are taken from b_objectid, with this work order
                            // on the a_objectid side.
                            node.NodeCode = dr_tg["b_objectid"].ToString();
                            al_relatedobjects.Add(node);
                        }
                    }
                }
            }
            else if (objsaved.GetType() == typeof(cDefect))
            {
                // Defects keep the same mail markers on t119feil, with type and status instead of
                // the work order's status pair.
                DataTable dt_g = HelpClasses.GetDataTable("select type, status, epost_id, epost_dato, epost_status, endret_dato, endret_av, opprettet_dato, opprettet_av "
                    + "from t119feil where objectid = " + objsaved.ObjectID);

                if (dt_g.Rows.Count > 0)
                {
                    DataRow dr_g = dt_g.Rows[0];

                    string s_status = dr_g["epost_status"].ToString();
                    string s_stat = "";

                    if (s_status.Length > 0)
                    {
                        s_stat = s_status;

                        string s_id = dr_g["epost_id"].ToString();
                        if (dr_g["epost_dato"].ToString().Length > 0)
                        {
                            DateTime d_date = Convert.ToDateTime(dr_g["epost_dato"]);
                        }
                    }

                    // A defect stores only its status and has no approval part, so the whole
                    // stored string is compared.
                    if (s_stat != dr_g["status"].ToString())
                    {
                        jtnode = new cNodeType();
                        // The defect's type becomes ObjectCategory, which BuildDefectMail maps to
                        // the DE or NC rule category.
                        jtnode.ObjectCategory = dr_g["type"].ToString();
                        jtnode.NodeCode = objsaved.ObjectID;
                        jtnode.ObjectCatType2 = dr_g["status"].ToString();

                        // Only the status is stored for a defect, matching the whole-string
                        // comparison above.
                        s_upd = "update t119feil set epost_id = user, epost_dato = sysdate, epost_status = '" + SqlText(dr_g["status"].ToString()) + "' where objectid = " + objsaved.ObjectID;
						// Defects have no job plan row, so this is cleared to keep a value from an
						// earlier run from being executed.
						s_updjp = "";

                        // No related objects are gathered for defects, so RelatedObjects stays
                        // null on this path.
                        BuildDefectMail(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, jtnode, "AUTO");
                    }
                }
            }
        }
    }

    /// <summary>
    /// A plain holder with public fields and no checks, so either value may be null or empty.
    /// </summary>
    public class NameValuePair
    {
        public string Name;
        public string Value;

        public NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// This leaves Name and Value null until they are assigned.
        /// </summary>
        public NameValuePair()
        { }
	} 

}
