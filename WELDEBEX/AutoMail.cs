/*
 * Decides, when a saved job (cJob) or defect (cDefect) is passed in, whether its status has
 * changed since the last recorded notification, and if so prepares an e-mail from the matching
 * emailnotifications row. The constructor calls CheckAutoSendEMail, which compares the stored
 * epost_status with the current status, fills jtnode and the pending update s_upd, and hands off
 * to BuildWOMail or BuildDefectMail. Those read the object's fields, resolve recipients into a_to
 * and a_cc, and set SendEMailOK only on full success. The caller may then set Attachment when
 * NeedAttachment is true and calls SendEMail, which sends the message and only afterwards runs
 * s_upd to record the notified status.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// Creates and sends eMail in case of objects going from registered to working etc.
	/// </summary>
	public class AutoMail
	{
		#region Variables
		/// <summary>
		/// The saved object; its exact runtime type selects the job or defect path in
		/// CheckAutoSendEMail and SendEMail.
		/// </summary>
		private cObject objsaved;
		/// <summary>
		/// Set by the caller through Attachment before SendEMail; null when none is supplied, and
		/// passed as-is to the message builder.
		/// </summary>
		private System.IO.MemoryStream attachment = null;
		/// <summary>
		/// Recipient text accumulated by cJTMailMessage.AddRecipient through ref parameters and
		/// shown in the confirmation after an SMTP send.
		/// </summary>
		private string s_sent_to="";
		private string s_sent_cc="";
		/// <summary>
		/// Lookup problems reported by AddRecipient for TO and CC; when either is non-empty the
		/// confirmation gets s_error_heading followed by these texts.
		/// </summary>
		private string s_error_msg_to="";
		private string s_error_msg_cc="";
		/// <summary>
		/// Values copied from the job or defect row and handed to the mail builder by SendEMail;
		/// which of them are filled depends on the object type.
		/// </summary>
		private string s_objname="";
		private string s_altcode="";
		private string s_responsible="";
		private string s_resexecution="";
		private string s_resforexecution="";
		private string s_registeredby="";
		private string s_lfs="";
		private string s_funclocation_id="";
		private string s_funclocation_name="";
		private string s_circumstance_k="";
		private string s_circumstance_name="";
		/// <summary>
		/// Planned date for jobs, registration date for defects; stays the default DateTime
		/// (MinValue) if the column is empty or does not parse.
		/// </summary>
		private System.DateTime d_date;
		private string s_nonconfnr="";	// For non conf and defect

		/// <summary>
		/// Recipient rules from the emailnotifications row. A person value is a keyword naming a
		/// role of the object, such as ANSVARLIG; department and work group values are matched
		/// against t146person.
		/// </summary>
		private string s_to_person = "";
		private string s_to_department = "";
		private string s_to_arbeidsgruppe = "";
		private string s_cc_person = "";
		private string s_cc_department = "";
		private string s_cc_arbeidsgruppe = "";
		private string s_subject = "";
		private string s_body = "";
		/// <summary>
		/// Attachment flag from the notification row; only "J" makes NeedAttachment true.
		/// </summary>
		private string s_attachment= "N";

		private string s_error_heading = "";
		/// <summary>
		/// Update that stamps epost_id, epost_dato and epost_status with the current status;
		/// prepared in CheckAutoSendEMail and executed only by SendEMail after a message object was
		/// created, so the same status does not trigger another mail on the next check.
		/// </summary>
		private string s_upd = "";

		/// <summary>
		/// TO and CC address lists filled by AddRecipient and handed to cJTMailMessage in
		/// SendEMail; recreated at the start of each build.
		/// </summary>
		private ArrayList a_to;
		private ArrayList a_cc;
		/// <summary>
		/// Node describing the object whose status changed; null when CheckAutoSendEMail found no
		/// change, and SendEMail reads its NodeCode.
		/// </summary>
		private cNodeType jtnode;
		/// <summary>
		/// Passed by reference into every AddRecipient call; if still false after the TO lookups
		/// the build throws EMAIL_NORECIPIENTFOUND and CC recipients are never looked up.
		/// </summary>
		private bool b_toaddressfound = false;
		/// <summary>
		/// True only when a build ran to its end without an exception; stays false when no
		/// notification row matched, no recipient was found or any error occurred.
		/// </summary>
		private bool sendemailok = false;
		/// <summary>
		/// Defects and jobs linked to a job whose status changed; filled only on that path,
		/// otherwise null.
		/// </summary>
		private ArrayList al_relatedobjects;
		#endregion variables

		#region Properties

		public System.Collections.ArrayList RelatedObjects
		{
			get
			{
				return al_relatedobjects;
			}
		}

		public bool SendEMailOK
		{
			get
			{
				return sendemailok;
			}
		}

		public cNodeType MailNode
		{
			get
			{
				return jtnode;
			}
		}


		public MemoryStream Attachment
		{
			get
			{
				return attachment;
			}
			set
			{
				attachment = value;
			}
		}

		/// <summary>
		/// Tells the caller whether the matched notification row asks for an attachment, so
		/// Attachment can be supplied before SendEMail.
		/// </summary>
		public bool NeedAttachment
		{
			get
			{
				return s_attachment == "J";
			}
		}

		#endregion properties

		#region Constructor

		/// <summary>
		/// All checking and building happens here, so SendEMailOK, MailNode and RelatedObjects are
		/// final when the constructor returns. Errors inside the build methods are shown to the
		/// user and swallowed, while failed reads of related objects propagate to the caller.
		/// </summary>
		public AutoMail(cObject in_objsaved)
		{
			objsaved = in_objsaved;
			
			CheckAutoSendEMail();
		}

		#endregion constructor

		#region Build

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted SQL literal, and turns null
		/// into an empty string; for example O'Neil becomes O''Neil.
		/// </summary>
		private static string SqlText(string s_value)
		{
			return s_value == null ? "" : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Loads the first WO notification row matching the job's status (ObjectCatType2) and
		/// system status, then fills the job fields and resolves recipients. "MANUAL" selects rows
		/// whose auto flag is null or not 'J'; any other value, such as "AUTO" from
		/// CheckAutoSendEMail, selects rows with auto = 'J'. Exceptions are caught and shown
		/// through cUserMessage, so the caller learns the outcome only from SendEMailOK.
		/// </summary>
		private void BuildWOMail(cDBConn activeconn, cNodeType node, string s_sendtype)
		{				
			string s_ok = "OK";

			try
			{
				string s_type2 = node.ObjectCatType2;
				string s_systemstatus = node.SystemStatus;
				string sql = "";
				if (s_sendtype == "MANUAL")
				{
					// Subject and body columns are chosen by the current language suffix and are
					// read back below with the same suffix.
					sql = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix +
						" from emailnotifications where (auto is null or auto <> 'J') and category = 'WO' and status = '" + SqlText(s_type2) + "' and approval = '" + SqlText(s_systemstatus) + "'";
				}
				else
				{
					sql = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix +
						" from emailnotifications where (auto = 'J') and category = 'WO' and status = '" + SqlText(s_type2) + "' and approval = '" + SqlText(s_systemstatus) + "'";
				}
				DataTable dt_dbtable = new DataTable();
				s_ok = activeconn.GetDataTable(ref dt_dbtable, sql);
				// GetDataTable reports failure as a text other than "OK" instead of throwing; it
				// is rethrown so the cDBException handler shows its JTMessage.
				if (s_ok != "OK")
				{
					throw new cDBException(s_ok);
				}
				// No matching row means no notification is configured for this status; the method
				// returns with SendEMailOK still false and nothing shown.
				if (dt_dbtable.Rows.Count>0)
				{
					// The job is read through cJob and only the first row of its t24jobb_historikk
					// table is used.
					cJob mytempjob = new cJob(activeconn, node, "Get");
					s_objname = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"].ToString();
					s_altcode = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["altjobb_k"].ToString();
					s_responsible = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansvarlig"].ToString();
					s_resexecution = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utf"].ToString();
					s_resforexecution = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utforelse"].ToString();
					s_registeredby = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["opprettet_av"].ToString();
					s_lfs = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["leder_sikk"].ToString();
					d_date = new DateTime();
					try
					{
						// Convert.ToDateTime throws on an empty or unparseable text; the empty
						// catch keeps the default date in that case.
						d_date = Convert.ToDateTime(mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"].ToString());
					}
					catch
					{}
					s_funclocation_id = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
					s_funclocation_name = WELDEBEX.cCommonSQL.EquipmentName(activeconn, s_funclocation_id, false);

					s_circumstance_k = mytempjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["omstendig_k"].ToString();
					s_circumstance_name = WELDEBEX.cCommonSQL.GetCircumstance(activeconn, s_circumstance_k);

					s_to_person = dt_dbtable.Rows[0]["to_person"].ToString();
					s_to_department = dt_dbtable.Rows[0]["to_department"].ToString();
					s_to_arbeidsgruppe = dt_dbtable.Rows[0]["to_arbeidsgruppe"].ToString();
					s_cc_person = dt_dbtable.Rows[0]["cc_person"].ToString();
					s_cc_department = dt_dbtable.Rows[0]["cc_department"].ToString();
					s_cc_arbeidsgruppe = dt_dbtable.Rows[0]["cc_arbeidsgruppe"].ToString();
					s_subject = dt_dbtable.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
					s_body = dt_dbtable.Rows[0]["body_" + cStartData.LangSuffix].ToString();
					// Defaults to "N" so a failed read leaves NeedAttachment false.
					s_attachment = "N";
					try
					{
						s_attachment = dt_dbtable.Rows[0]["attachment"].ToString();
					}
					catch
					{}

					a_to = new ArrayList();
					a_cc = new ArrayList();
					b_toaddressfound = false;

					// A person rule or a department is required; a row that names only a work
					// group fails here, and this key text becomes the shown message.
					if (s_to_department.Length == 0 && s_to_person.Length == 0)
					{
						throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
					}

					// Each person keyword picks which role value of the job identifies the
					// recipient, and an unrecognised keyword adds no recipient from this rule.
					// OPPRETTET_AV is matched on the brukerid column, the other role keywords on
					// person_t.
					if (s_to_person.Length > 0)
					{
						if (s_to_person == "ANSVARLIG")
						{
							sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
						else if (s_to_person == "OPPRETTET_AV")
						{
							sql = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
						else if (s_to_person == "ANSV_UTF")
						{
							sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_resexecution) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
						else if (s_to_person == "ANSV_UTFORELSE")
						{
							sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_resforexecution) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
						else if (s_to_person == "LEDER_SIKK")
						{
							sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_lfs) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
						else if (s_to_person == "PERSONS")
						{
							// PERSONS addresses every person with hours registered on this job in
							// t219person_timer.
							sql = "select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = " +
								node.NodeCode + ")";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
					}
					// Department and work group rules are added on top of any person rule, so one
					// mail can reach all three groups.
					if (s_to_department.Length>0)
					{
						DataTable dt_dep = new DataTable();
						sql = "select person_t, epost from t146person where avd = '" + SqlText(s_to_department) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
							ref b_toaddressfound, sql, "TO");
					}

					if (s_to_arbeidsgruppe.Length>0)
					{
						DataTable dt_arbgrp = new DataTable();
						sql = "select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_to_arbeidsgruppe) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
							ref b_toaddressfound, sql, "TO");
					}

					// CC lookups start only once the TO lookups have left b_toaddressfound true.
					if (b_toaddressfound)
					{
						// Now CC recipient(s)
						if (s_cc_person.Length > 0)
						{
							if (s_cc_person == "ANSVARLIG")
							{
								sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}					
							else if (s_cc_person == "OPPRETTET_AV")
							{
								DataTable dt_reg = new DataTable();
								sql = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}
							else if (s_cc_person == "ANSV_UTF")
							{
								sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_resexecution) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}
							else if (s_cc_person == "ANSV_UTFORELSE")
							{
								sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_resforexecution) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}
							else if (s_cc_person == "LEDER_SIKK")
							{
								sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_lfs) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}
							else if (s_cc_person == "PERSONS")
							{
								sql = "select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = " +
									node.NodeCode + ")";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}
						}
						if (s_cc_department.Length>0)
						{
							DataTable dt_deptcc = new DataTable();
							sql = "select person_t, epost from t146person where avd = '" + SqlText(s_cc_department) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
								ref b_toaddressfound, sql, "CC");
						}
						if (s_cc_arbeidsgruppe.Length>0)
						{
							DataTable dt_arbgrp3 = new DataTable();
							sql = "select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_cc_arbeidsgruppe) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
								ref b_toaddressfound, sql, "CC");
						}
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
					}

					// The heading is added only when some lookup reported an error, and starts
					// with two line breaks so it sits below the recipient list in the
					// confirmation.
					s_error_heading = "";
					if (s_error_msg_cc.Length>0 || s_error_msg_to.Length>0)
					{
						s_error_heading = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
					}


					// Reached only after every lookup returned without throwing.
					sendemailok = true;
				}	// End for any recipients
			}
			catch(cDBException cdbexc)
			{
				cUserMessage.ShowMessage(cdbexc.JTMessage);
			}
			catch(Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

		/// <summary>
		/// Same flow as BuildWOMail for a defect or nonconformity, but without a system-status
		/// filter and with only the ANSVARLIG and OPPRETTET_AV person keywords. The notification
		/// category comes from the node's ObjectCategory: "F" gives DE, while "A" and any other
		/// value give NC.
		/// </summary>
		private void BuildDefectMail(cDBConn activeconn, cNodeType node, string s_sendtype)
		{				
			string s_ok = "OK";

			try
			{
				string s_type2 = node.ObjectCatType2;
				string s_cat = "NC";
				if (node.ObjectCategory == "F")
				{
					s_cat = "DE";
				}
				else if (node.ObjectCategory == "A")
				{
					s_cat = "NC";
				}
				string sql = "";
				if (s_sendtype == "MANUAL")
				{
					sql = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix +
						" from emailnotifications where (auto is null or auto <> 'J') and category = '" + s_cat + "' and status = '" + SqlText(s_type2) + "'";
				}
				else
				{
					sql = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix +
						" from emailnotifications where (auto = 'J') and category = '" + s_cat + "' and status = '" + SqlText(s_type2) + "'";
				}
				DataTable dt_dbtable = new DataTable();
				s_ok = activeconn.GetDataTable(ref dt_dbtable, sql);
				if (s_ok != "OK")
				{
					throw new cDBException(s_ok);
				}
				if (dt_dbtable.Rows.Count>0)
				{
					// The defect is loaded by NodeCode, and the first t119feil row supplies its
					// number, name, responsible, creator, date and location.
					cDefect mytempobj = new cDefect(activeconn, node.NodeCode);
					s_nonconfnr = mytempobj.DSObject.Tables["t119feil"].Rows[0]["avviknr"].ToString();
					s_objname = mytempobj.DSObject.Tables["t119feil"].Rows[0]["navn"].ToString();
					s_responsible = mytempobj.DSObject.Tables["t119feil"].Rows[0]["ansvarlig"].ToString();
					s_registeredby = mytempobj.DSObject.Tables["t119feil"].Rows[0]["opprettet_av"].ToString();
					d_date = new DateTime();
					try
					{
						d_date = Convert.ToDateTime(mytempobj.DSObject.Tables["t119feil"].Rows[0]["dato"].ToString());
					}
					catch
					{}
					s_funclocation_id = mytempobj.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString();
					s_funclocation_name = WELDEBEX.cCommonSQL.EquipmentName(activeconn, s_funclocation_id, false);

					s_to_person = dt_dbtable.Rows[0]["to_person"].ToString();
					s_to_department = dt_dbtable.Rows[0]["to_department"].ToString();
					s_to_arbeidsgruppe = dt_dbtable.Rows[0]["to_arbeidsgruppe"].ToString();
					s_cc_person = dt_dbtable.Rows[0]["cc_person"].ToString();
					s_cc_department = dt_dbtable.Rows[0]["cc_department"].ToString();
					s_cc_arbeidsgruppe = dt_dbtable.Rows[0]["cc_arbeidsgruppe"].ToString();
					s_subject = dt_dbtable.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
					s_body = dt_dbtable.Rows[0]["body_" + cStartData.LangSuffix].ToString();
					s_attachment = "N";
					try
					{
						s_attachment = dt_dbtable.Rows[0]["attachment"].ToString();
					}
					catch
					{}


					a_to = new ArrayList();
					a_cc = new ArrayList();
					b_toaddressfound = false;

					if (s_to_department.Length == 0 && s_to_person.Length == 0)
					{
						throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
					}

					// Only these two keywords are recognised for defects; other person values add
					// no recipient.
					if (s_to_person.Length > 0)
					{
						if (s_to_person == "ANSVARLIG")
						{
							sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
						else if (s_to_person == "OPPRETTET_AV")
						{
							sql = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
								ref b_toaddressfound, sql, "TO");
						}
					}

					if (s_to_department.Length>0)
					{
						DataTable dt_dep = new DataTable();
						sql = "select person_t, epost from t146person where avd = '" + SqlText(s_to_department) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
							ref b_toaddressfound, sql, "TO");
					}

					if (s_to_arbeidsgruppe.Length>0)
					{
						DataTable dt_arbgrp = new DataTable();
						sql = "select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_to_arbeidsgruppe) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_sent_to, ref s_error_msg_to, a_to, a_cc,
							ref b_toaddressfound, sql, "TO");
					}

					if (b_toaddressfound)
					{
						// Now CC recipient(s)
						if (s_cc_person.Length > 0)
						{
							if (s_cc_person == "ANSVARLIG")
							{
								sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_responsible) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}					
							else if (s_cc_person == "OPPRETTET_AV")
							{
								DataTable dt_reg = new DataTable();
								sql = "select person_t, epost from t146person where brukerid = '" + SqlText(s_registeredby) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
									ref b_toaddressfound, sql, "CC");
							}
						}
						if (s_cc_department.Length>0)
						{
							DataTable dt_deptcc = new DataTable();
							sql = "select person_t, epost from t146person where avd = '" + SqlText(s_cc_department) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
								ref b_toaddressfound, sql, "CC");
						}
						if (s_cc_arbeidsgruppe.Length>0)
						{
							DataTable dt_arbgrp3 = new DataTable();
							sql = "select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_cc_arbeidsgruppe) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_sent_cc, ref s_error_msg_cc, a_to, a_cc,
								ref b_toaddressfound, sql, "CC");
						}
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
					}

					s_error_heading = "";
					if (s_error_msg_cc.Length>0 || s_error_msg_to.Length>0)
					{
						s_error_heading = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
					}


					sendemailok = true;
				}	// End for any recipients
			}
			catch(cDBException cdbexc)
			{
				cUserMessage.ShowMessage(cdbexc.JTMessage);
			}
			catch(Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}


		#endregion build

		#region Send and check

		/// <summary>
		/// Builds the message from the fields filled during construction and delivers it by the
		/// configured method. It relies on jtnode from CheckAutoSendEMail and on a_to and a_cc from
		/// the build; errors are shown to the user rather than thrown.
		/// </summary>
		public void SendEMail()
		{
			try
			{
				JTLib.cJTMailMessage multi = null;
				// The exact runtime type is compared, so an instance of a subclass of cJob or
				// cDefect leaves multi null and nothing is sent or updated.
				if (objsaved.GetType() == typeof(cJob))
				{
					multi = new JTLib.cJTMailMessage(a_to, a_cc);

					multi.CreateWorkOrderEmailNew(attachment, s_subject, s_body,
						jtnode.NodeCode, s_objname, s_funclocation_name,
						s_altcode, d_date, s_circumstance_name);
				}
				else if (objsaved.GetType() == typeof(cDefect))
				{
					multi = new JTLib.cJTMailMessage(a_to, a_cc);

					multi.CreateDefectNonConfEmail(attachment, s_subject, s_body,
						jtnode.NodeCode, s_objname, s_funclocation_name,
						s_nonconfnr, d_date);
				}

				if (multi != null)
				{
					// AUTOSEND delivers through SMTP and confirms with the TO and CC lists plus
					// any lookup errors; MAILTO passes MailtoText to Process.Start; any other
					// method only runs the update below.
					if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
					{
						JTLib.cJTSmtpClient sendmail = new JTLib.cJTSmtpClient();
                        sendmail.SendEMail(multi.JTMail);
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + 
							s_sent_to + s_sent_cc + s_error_heading + s_error_msg_to + s_error_msg_cc);
					}
					else if (cJTMailMessage.MailSendingMethod == "MAILTO")
					{
						System.Diagnostics.Process.Start(multi.MailtoText);
					}

					// Because the update runs after sending, an exception during sending skips it
					// and the same status change is detected again next time.
					if (s_upd.Length > 0)
					{
						JTLib.HelpClasses.RunUpdateCommand(s_upd);
					}
				}
			}
			catch(cDBException cdbexc)
			{
				cUserMessage.ShowMessage(cdbexc.JTMessage);
			}
			catch(Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}


		#region CheckAutoSendEmail

		/// <summary>
		/// Compares the status last notified with the object's current status and, on a difference,
		/// prepares jtnode, the status update and the mail. When the status is unchanged nothing is
		/// built and jtnode stays null.
		/// </summary>
		public void CheckAutoSendEMail()
		{
			DataTable dt;
			DataRow dr;              
			string s_emailstatus, s_statusemail, s_syststatusemail, s_epost_id;
			DateTime? d_epostdate;

			if (objsaved.GetType() == typeof(cJob))
			{
				dt = JTLib.HelpClasses.GetDataTable("select status_k, systemstatus, epost_id, epost_dato, epost_status, endret_dato, endret_av, opprettet_dato, opprettet_av from t24jobb_historikk where objectid = " + objsaved.ObjectID);
				if (dt.Rows.Count>0)
				{
					dr = dt.Rows[0];
					s_emailstatus = dr["epost_status"].ToString();
					s_statusemail = ""; s_syststatusemail = ""; s_epost_id = "";
					d_epostdate = null;
					// An empty epost_status means no mail has been recorded yet, so both stored
					// parts stay empty and any non-empty current status counts as a change.
					if (s_emailstatus.Length > 0)
					{
						// Stored as "status;systemstatus": the text before the first ";" is the
						// status and the text after it is the system status. Example: "3;G" gives
						// "3" and "G".
						int i_sep = s_emailstatus.IndexOf(';');
						s_statusemail = i_sep >= 0 ? s_emailstatus.Substring(0, i_sep) : s_emailstatus;
						s_syststatusemail = i_sep >= 0 ? s_emailstatus.Substring(i_sep + 1) : "";
						s_epost_id = dr["epost_id"].ToString();
						d_epostdate = dr["epost_dato"].ToString().Length>0 ? Convert.ToDateTime(dr["epost_dato"]) : (DateTime?)null;
					}

					// Example: stored "3;G" with current status_k 4 and systemstatus G differs in
					// the first part, so a mail is prepared and s_upd will store "4;G".
					if (s_statusemail != dr["status_k"].ToString() ||
						s_syststatusemail != dr["systemstatus"].ToString())
					{
						jtnode = new WELDEBEX.cNodeType();
						jtnode.ObjectCategory = "J";
						jtnode.NodeCode = objsaved.ObjectID;
						jtnode.ObjectCatType2 = dr["status_k"].ToString();
						jtnode.SystemStatus = dr["systemstatus"].ToString();

						// The stored value uses the same status;systemstatus layout parsed above,
						// so after the update the two match until the status changes again.
						s_upd = "update t24jobb_historikk set epost_id = user, " +
							"epost_dato = sysdate, epost_status = '" + SqlText(dr["status_k"].ToString()) + ";" + SqlText(dr["systemstatus"].ToString()) +
							"' where objectid = " + objsaved.ObjectID;

						BuildWOMail(JTDBConn.cActiveConn.ActiveConn, jtnode, "AUTO");

						// Links are read after the build: t121feiljob lists defects attached to
						// this job and t231jobb_rel lists jobs related to it, taking b_objectid
						// where this job is a_objectid. A failed read throws out of the
						// constructor because no handler surrounds it.
						DataSet myds = new DataSet();

						string s_ok = JTDBConn.cActiveConn.ActiveConn.GetDataSet(ref myds, "t121feiljob", "select * from t121feiljob where j_objectid = " + objsaved.ObjectID);
						if (s_ok != "OK")
						{
							throw new JTDBConn.cDBException(s_ok);
						}

						s_ok = JTDBConn.cActiveConn.ActiveConn.GetDataSet(ref myds, "t231jobb_rel", "select * from t231jobb_rel where a_objectid = " + objsaved.ObjectID);
						if (s_ok != "OK")
						{
							throw new JTDBConn.cDBException(s_ok);
						}

						al_relatedobjects = new ArrayList();


						foreach (DataRow currdr in myds.Tables["t121feiljob"].Rows)
						{
							cNodeType localnode = new cNodeType();
							// The defect's category is read from its type column in t119feil.
							localnode.ObjectCategory = JTLib.HelpClasses.GetDBText("select type from t119feil where objectid = " + currdr["f_objectid"].ToString()).ToString();
							localnode.NodeCode = currdr["f_objectid"].ToString();
							al_relatedobjects.Add(localnode);
						}

						foreach (DataRow currdr in myds.Tables["t231jobb_rel"].Rows)
						{
							cNodeType localnode = new cNodeType();
							localnode.ObjectCategory = "J";
							localnode.NodeCode = currdr["b_objectid"].ToString();
							al_relatedobjects.Add(localnode);
						}
					}	// End for change in job status
				}	// End for any jobs
			}
			else if (objsaved.GetType() == typeof(cDefect))
			{
				dt = JTLib.HelpClasses.GetDataTable("select type, status, epost_id, epost_dato, epost_status, endret_dato, endret_av, opprettet_dato, opprettet_av from t119feil where objectid = " + objsaved.ObjectID);
				if (dt.Rows.Count>0)
				{
					dr = dt.Rows[0];
					s_emailstatus = dr["epost_status"].ToString();
					s_statusemail = "";
					s_epost_id = "";
					d_epostdate = null;
					if (s_emailstatus.Length > 0)
					{
						// Defects store a single status value in epost_status, with no
						// system-status part.
						s_statusemail = s_emailstatus;
						s_epost_id = dr["epost_id"].ToString();
						d_epostdate = dr["epost_dato"].ToString().Length>0 ? Convert.ToDateTime(dr["epost_dato"]) : (DateTime?)null;
					}

					if (s_statusemail != dr["status"].ToString())
					{
						jtnode = new WELDEBEX.cNodeType();
						// The defect's type becomes the node category, which BuildDefectMail maps
						// to DE or NC.
						jtnode.ObjectCategory = dr["type"].ToString();
						jtnode.NodeCode = objsaved.ObjectID;
						jtnode.ObjectCatType2 = dr["status"].ToString();

						s_upd = "update t119feil set epost_id = user, " +
							"epost_dato = sysdate, epost_status = '" + SqlText(dr["status"].ToString()) +
							"' where objectid = " + objsaved.ObjectID;
						BuildDefectMail(JTDBConn.cActiveConn.ActiveConn, jtnode, "AUTO");
					}	// End for change in status
				}	// End for any defects
			}
		}

		#endregion CheckAutoSend


		#endregion sendandcheck

	}
}
