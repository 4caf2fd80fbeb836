using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// A work order: one row of t24jobb_historikk (objectid the key, objid the equipment,
	/// js_objectid the job specification it was made from, status_k the user status and
	/// systemstatus P while active, L when logged to history). The statuses are those that
	/// cCommonSQL shows: C, E, G, S, A, R and P are open (shown with the plan date), U, D, I, H and
	/// T executed (shown with the start date). The row holds the table's columns as the database
	/// gives them. The class stands once, here; FDVSQL's callers reach it as FDVSQL.cJob, which
	/// derives from it.
	/// </summary>
	public partial class cJob : cObject
	{
		public const string JobFields = "*";
		/// <summary>
		/// The job history list of the lists (alias r): icon, category, key and name, the start
		/// date fifth (the lists sort on it), then the equipment codes that ReplaceCodeAndName
		/// fills in.
		/// </summary>
		public static readonly string sel_t24jobb_historikk = "select 'JobSmall' foldericon, 'J' isykategori, r.objectid isykode, r.navn isynavn, r.pabegynt_dato, " +
			CodeColumns("r") + ", r.jobbspes_k, r.navn, r.jobbordre, r.status_k, r.arsak_k, r.jobbkat_k, r.utf_avd, r.ansv_utf, r.plan_dato, r.forf_dato, r.objid from t24jobb_historikk r";
		private const string s_table = "t24jobb_historikk";
		private bool b_fromdefectcorrected = false;

		public static string JobSelect
		{
			get { return "select " + JobFields + " from t24jobb_historikk"; }
		}

		/// <summary>
		/// The ten equipment code columns k1..k10 of a list over a table with objid (alias
		/// s_alias), with the placeholders replacetextnavn1..A that ReplaceCodeAndName replaces.
		/// </summary>
		internal static string CodeColumns(string s_alias)
		{
			string s_cols = "";
			string s_keys = "";
			for (int i = 1; i <= 10; i++)
			{
				s_keys += " and h.k" + i + " = uts.k" + i;
				s_cols += (i > 1 ? ", " : "") + "case when " + s_alias + ".objid is null then null else (select min(replacetextnavn" + (i == 10 ? "A" : i.ToString()) +
					") from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = " + i + s_keys + " and uts.objid = " + s_alias + ".objid) end as k" + i;
			}
			return s_cols;
		}

		public cJob(cDBConn conn) : base(conn)
		{
			CreateDataSet();
		}

		public cJob(cDBConn conn, string s_obj) : base(conn, s_obj)
		{
		}

		/// <summary>
		/// Reads the job; b_getdetails is kept as GetDetailData.
		/// </summary>
		public cJob(cDBConn conn, string s_obj, bool b_getdetails) : base(conn)
		{
			b_getdetaildata = b_getdetails;
			CreateDataSet();
			GetData(s_obj);
		}

		/// <summary>
		/// Makes and saves a new job from the values of a filled job row (the wizards' row), with
		/// the given status; a text, when given, is written as the job's text.
		/// </summary>
		public cJob(cDBConn conn, DataRow jobrow, out DataSet ds_savedjob, string s_status, string s_text) : base(conn)
		{
			CreateDataSet();
			NewObject(jobrow.Table.Columns.Contains("objid") ? jobrow["objid"].ToString() : "", "J", null);
			string s_ret = "DBEOBJECTNOTFOUND";
			if (ObjectFound)
			{
				DataRow dr = ds_object.Tables[s_table].Rows[0];
				foreach (DataColumn dc in jobrow.Table.Columns)
				{
					if (dc.ColumnName != "objectid" && dr.Table.Columns.Contains(dc.ColumnName) && jobrow[dc] != DBNull.Value)
						dr[dc.ColumnName] = jobrow[dc];
				}
				dr["status_k"] = s_status;
				s_ret = Save();
				if (s_ret == "OK" && s_text != null && s_text.Length > 0)
					s_ret = InsertJobText(s_text, "tekst");
			}
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			ds_savedjob = ds_object;
		}

		/// <summary>
		/// Reads the job of the node; the node is kept as the calling node.
		/// </summary>
		public cJob(cDBConn conn, cNodeType jtnode, string s_event) : base(conn, jtnode.NodeCode)
		{
			callingnode = jtnode;
			sobjevent = s_event;
		}

		/// <summary>
		/// Makes a new job from the job specification node on the equipment node, with the given
		/// status, saved at once when b_save is set; ds_savedjob is the job's DataSet.
		/// </summary>
		public cJob(cDBConn conn, cNodeType jsnode, cNodeType equipnode, out DataSet ds_savedjob, bool b_save, string s_status) : base(conn)
		{
			CreateDataSet();
			DataSet ds_calendar = null;
			string s_ret = CreateJob(jsnode, equipnode, ref ds_calendar, false, "New_WorkOrderFromJobSpes");
			if (s_ret == "OK" && ObjectFound)
			{
				ds_object.Tables[s_table].Rows[0]["status_k"] = s_status;
				if (b_save)
				{
					s_ret = Save();
				}
			}
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
			}
			ds_savedjob = ds_object;
		}

		public bool FromDefectCorrected
		{
			get { return b_fromdefectcorrected; }
			set { b_fromdefectcorrected = value; }
		}

		public string JobStatus
		{
			get { return ObjectFound ? ds_object.Tables[s_table].Rows[0]["status_k"].ToString() : ""; }
			set
			{
				if (ObjectFound)
					ds_object.Tables[s_table].Rows[0]["status_k"] = value;
			}
		}

		public static bool IsExecutedStatus(string s_status)
		{
			return s_status == "U" || s_status == "D" || s_status == "I" || s_status == "H" || s_status == "T";
		}

		public bool IsExecuted()
		{
			return IsExecutedStatus(JobStatus);
		}

		/// <summary>
		/// Whether the status s_status (the job's status as the caller read it) is an executed one.
		/// </summary>
		public bool IsExecuted(string s_status)
		{
			return IsExecutedStatus(s_status);
		}

		/// <summary>
		/// An open job with a plan date.
		/// </summary>
		public bool IsPlanned()
		{
			return ObjectFound && !IsExecuted() && ds_object.Tables[s_table].Rows[0]["plan_dato"] != DBNull.Value;
		}

		/// <summary>
		/// Whether the job is executed (or gone): a defect can then be closed.
		/// </summary>
		public static bool IsJobClosed(cDBConn conn, string s_objectid)
		{
			string s_status = "";
			string s_ret = conn.GetText("select status_k from t24jobb_historikk where objectid = " + cFunctions.ObjectIdToInt(s_objectid), ref s_status);
			return s_ret != "OK" || s_status == "NOTVALID" || IsExecutedStatus(s_status);
		}

		/// <summary>
		/// The date the lists show for the job: the start date once executed, else the plan date,
		/// else the due date, else today.
		/// </summary>
		public DateTime JobDate()
		{
			if (ObjectFound)
			{
				DataRow dr = ds_object.Tables[s_table].Rows[0];
				if (IsExecuted() && dr["pabegynt_dato"] != DBNull.Value)
					return Convert.ToDateTime(dr["pabegynt_dato"]);
				if (dr["plan_dato"] != DBNull.Value)
					return Convert.ToDateTime(dr["plan_dato"]);
				if (dr["forf_dato"] != DBNull.Value)
					return Convert.ToDateTime(dr["forf_dato"]);
			}
			return DateTime.Today;
		}

		protected override void CreateDataSet()
		{
			ds_object = new DataSet();
			s_objecttablename = s_table;
			s_objid_field = "objectid";
			string s_ret = activeconn.GetDataSet(ref ds_object, s_table, JobSelect + " where 1 = 0");
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
			}
			// The job's checklists (t264kvittskjema by objectid: the window's grid KVITTSKJ, which UpdateSkjemaListe refreshes).
			oRelTables = new cRelTables(activeconn);
			oRelTables.t264kvittskjema_DataSet(ref ds_object);
		}

		public override void GetData(string s_nodecode)
		{
			try
			{
				sobjectid = cFunctions.ObjectIdToInt(s_nodecode).ToString();
				ds_object.Tables[s_table].Clear();
				string s_ret = activeconn.GetDataSet(ref ds_object, s_table, JobSelect + " where objectid = " + sobjectid);
				if (s_ret != "OK")
					throw new cDBException(s_ret);
				if (ObjectFound)
				{
					DataRow dr = ds_object.Tables[s_table].Rows[0];
					sobjname = dr["navn"].ToString();
					sobjsummary = dr["jobbspes_k"].ToString() + " - " + dr["navn"].ToString();
					sobjcategory = "J";
					UpdateSkjemaListe();
				}
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
		}

		/// <summary>
		/// A new active job (systemstatus P) on the equipment sParent, registered by the user.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			int i_id = 0;
			string s_ret = activeconn.NextObjectId(ref i_id);
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
				return;
			}
			DataRow dr = ds_object.Tables[s_table].NewRow();
			dr["objectid"] = i_id;
			if (cFunctions.ObjectIdToInt(sParent) > 0)
				dr["objid"] = cFunctions.ObjectIdToInt(sParent);
			dr["systemstatus"] = "P";
			dr["systemstatusdato"] = DateTime.Now;
			dr["brukerid"] = cStartData.JTUser;
			dr["opprettet_av"] = cStartData.JTUser;
			dr["opprettet_dato"] = DateTime.Now;
			ds_object.Tables[s_table].Rows.Add(dr);
			sobjectid = i_id.ToString();
			sobjcategory = scat;
			callingnode = call_node;
		}

		/// <summary>
		/// Makes a new job (status E) from the job specification of jsnode: the job takes the
		/// specification's heading, code, equipment, category, cause, performer, responsible and downtime, and
		/// js_objectid points back to it. The equipment node, when given, places the job on that
		/// equipment instead.
		/// </summary>
		public string CreateJob(cNodeType jsnode, cNodeType equipnode, ref DataSet ds_calendar, bool b_save, string s_event)
		{
			string s_ret = "OK";
			try
			{
				DataSet ds_js = new DataSet();
				s_ret = activeconn.GetDataSet(ref ds_js, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect + " where objectid = " + cFunctions.ObjectIdToInt(jsnode.NodeCode));
				if (s_ret != "OK")
					throw new cDBException(s_ret);
				if (ds_js.Tables[0].Rows.Count == 0)
					throw new cDBException("DBEOBJECTNOTFOUND");
				DataRow js = ds_js.Tables[0].Rows[0];
				string s_equip = equipnode != null ? equipnode.NodeCode : js["objid"].ToString();
				NewObject(s_equip, "J", jsnode);
				if (!ObjectFound)
					throw new cDBException("DBEOBJECTNOTFOUND");
				DataRow dr = ds_object.Tables[s_table].Rows[0];
				dr["js_objectid"] = js["objectid"];
				dr["navn"] = js["ovskrift"];
				dr["jobbspes_k"] = js["jobbspes_k"];
				dr["kategori"] = js["kategori"];
				dr["jobbkat_k"] = js["jobbkat_k"];
				dr["arsak_k"] = js["arsak_k"];
				dr["omstendig_k"] = js["omstendig_k1"];
				dr["utf_avd"] = js["utf_avd"];
				dr["ansv_utf"] = js["ansv_utf"];
				dr["ansvarlig"] = js["ansvarlig_person"];
				dr["nedetid"] = js["nedetid"];
				dr["ned_enh"] = js["ned_enh"];
				dr["varighet"] = js["varighet"];
				dr["forf_dato"] = js["forfdato"];
				dr["plan_dato"] = js["forfdato"];
				dr["status_k"] = "E";
				sobjevent = s_event;
				if (b_save)
					s_ret = Save();
			}
			catch (cDBException e)
			{
				s_ret = e.JTMessage;
			}
			return s_ret;
		}

		/// <summary>
		/// Marks the job executed, started now unless a start date is set.
		/// </summary>
		public string ExecuteJob()
		{
			return ExecuteJob(0, false);
		}

		/// <summary>
		/// Marks the job executed (U), or not executed (I) when b_notexecuted is set (the mobile
		/// event I), started i_days days from now unless a start date is set.
		/// </summary>
		public string ExecuteJob(int i_days, bool b_notexecuted)
		{
			if (!ObjectFound)
				return "DBEOBJECTNOTFOUND";
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["status_k"] = b_notexecuted ? "I" : "U";
			dr["statusdato"] = DateTime.Now;
			if (dr["pabegynt_dato"] == DBNull.Value)
				dr["pabegynt_dato"] = DateTime.Now.AddDays(i_days);
			if (dr["ferdig_dato"] == DBNull.Value)
				dr["ferdig_dato"] = DateTime.Now.AddDays(i_days);
			return "OK";
		}

		/// <summary>
		/// Adds a reading of the condition s_cond, made by the job on the date, to the job's
		/// condition readings (t161tilstander_verdi), saved with the job.
		/// </summary>
		public void AddCondParam(string s_cond, string s_value, object o_date)
		{
			if (ds_object.Tables["t161tilstander_verdi"] == null)
				new cRelTables(activeconn).t161tilstander_verdi_DataSet(ref ds_object, "t161tilstander_verdi");
			DataRow dr = ds_object.Tables["t161tilstander_verdi"].NewRow();
			dr["tilst_objectid"] = cFunctions.ObjectIdToInt(s_cond);
			dr["verdi_tekst"] = s_value;
			double d_value;
			if (double.TryParse(s_value, out d_value))
				dr["verdi"] = d_value;
			dr["avlest_dato"] = o_date ?? DateTime.Now;
			dr["avlest_av"] = cStartData.JTUser;
			ds_object.Tables["t161tilstander_verdi"].Rows.Add(dr);
		}

		/// <summary>
		/// Writes the text into the column s_field of the saved job.
		/// </summary>
		public string InsertJobText(string s_text, string s_field)
		{
			int i_rows = 0;
			activeconn.NewUpdateCommand("update t24jobb_historikk set " + s_field + " = ? where objectid = ?");
			activeconn.NewParameterValue("Update", s_field, "varchar2", 4000, s_text);
			activeconn.NewParameterValue("Update", "objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			return activeconn.ExecuteUpdateSQL(ref i_rows);
		}

		/// <summary>
		/// An executed job is kept unless ForceDelete is set.
		/// </summary>
		public bool DeleteAllowed(bool b_ask)
		{
			if (!ObjectFound)
				return false;
			if (IsExecuted() && !b_forcedelete)
			{
				if (b_ask)
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DELETECLOSEDDEF"));
				return false;
			}
			return true;
		}

		public override string DeleteData()
		{
			if (!DeleteAllowed(true))
				return "Null";
			return DeleteRows();
		}

		/// <summary>
		/// Deletes the job of a defect together with its defect links (t121feiljob), without
		/// asking.
		/// </summary>
		public string DeleteDataFromDefect(bool b_ask)
		{
			if (!DeleteAllowed(b_ask))
				return "Null";
			int i_rows = 0;
			activeconn.NewDeleteCommand("delete from t121feiljob where j_objectid = ?");
			activeconn.NewParameterValue("Delete", "j_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			string s_ret = activeconn.ExecuteDeleteSQL(ref i_rows);
			if (s_ret != "OK")
				return s_ret;
			return DeleteRows();
		}

		private string DeleteRows()
		{
			foreach (DataRow dr in ds_object.Tables[s_table].Rows)
			{
				if (dr.RowState != DataRowState.Deleted)
					dr.Delete();
			}
			return "OK";
		}

		public override string Save()
		{
			if (!b_savedata)
				return "OK";
			bool b_new = ObjectFound && ds_object.Tables[s_table].Rows[0].RowState == DataRowState.Added;
			bool b_changed = ObjectFound && ds_object.Tables[s_table].Rows[0].RowState != DataRowState.Unchanged && ds_object.Tables[s_table].Rows[0].RowState != DataRowState.Deleted;
			string s_ret = SaveTable(activeconn, ds_object.Tables[s_table], "objectid");
			if (s_ret == "OK" && ds_object.Tables["t161tilstander_verdi"] != null && ObjectFound)
				s_ret = new cRelTables(activeconn).Save_t161tilstander_verdi_insert(ref ds_object, ObjectID, JobDate());
			if (s_ret == "OK" && ObjectFound && (ds_object.Tables["t161tilstander_verdi_t"] != null || ds_object.Tables["t161tilstander_verdi_s"] != null))
				s_ret = new cRelTables(activeconn).Save_t161tilstander_verdi_update(ref ds_object, JobDate());
			if (s_ret == "OK" && b_changed && cStartData.NORLALIXAgresso)
				s_ret = SendToAgresso(b_new ? "nyordre" : "endreordre");
			if (s_ret == "OK" && b_changed)
				cJobPlan.GenerateJobPlanJob(activeconn, ObjectID);
			return s_ret;
		}

		/// <summary>
		/// Sends the saved job as a new (nyordre) or changed (endreordre) work order to the finance
		/// system, with the work order text (WoText) when one is set.
		/// </summary>
		private string SendToAgresso(string s_method)
		{
			cAgressoData agresso = new cAgressoData(activeconn);
			if (s_wotext != null)
				agresso.WoText = s_wotext;
			string s_xml = "";
			string s_ret = agresso.GetWOXML(s_method, ds_object.Tables[s_table].Rows[0], ref s_xml);
			if (s_ret != "OK")
				return s_ret;
			string s_output = "";
			return agresso.GetExternalData(s_method, s_xml, ref s_output);
		}

		/// <summary>
		/// Writes the changed, added and deleted rows of the table with commands made from its
		/// columns, keyed on s_key.
		/// </summary>
		internal static string SaveTable(cDBConn conn, DataTable dt, string s_key)
		{
			string s_ret = "OK";
			if (dt.GetChanges(DataRowState.Modified) != null)
			{
				string s_set = "";
				foreach (DataColumn dc in dt.Columns)
					s_set += (s_set.Length > 0 ? ", " : "") + dc.ColumnName + " = ?";
				conn.NewUpdateCommand("update " + dt.TableName + " set " + s_set + " where " + s_key + " = ?");
				foreach (DataColumn dc in dt.Columns)
					conn.NewParameterNew("Update", dc.ColumnName, ParamType(dc), 4000);
				conn.NewParameterOld("Update", s_key, ParamType(dt.Columns[s_key]), 4000);
				s_ret = conn.UpdateTable(ref dt);
			}
			if (s_ret == "OK" && dt.GetChanges(DataRowState.Added) != null)
			{
				string s_cols = "", s_vals = "";
				foreach (DataColumn dc in dt.Columns)
				{
					s_cols += (s_cols.Length > 0 ? ", " : "") + dc.ColumnName;
					s_vals += (s_vals.Length > 0 ? ", " : "") + "?";
				}
				conn.NewInsertCommand("insert into " + dt.TableName + " (" + s_cols + ") values (" + s_vals + ")");
				foreach (DataColumn dc in dt.Columns)
					conn.NewParameter("Insert", dc.ColumnName, ParamType(dc), 4000);
				s_ret = conn.InsertIntoTable(ref dt);
			}
			if (s_ret == "OK" && dt.GetChanges(DataRowState.Deleted) != null)
			{
				conn.NewDeleteCommand("delete from " + dt.TableName + " where " + s_key + " = ?");
				conn.NewParameterOld("Delete", s_key, ParamType(dt.Columns[s_key]), 4000);
				s_ret = conn.DeleteFromTable(ref dt);
			}
			return s_ret;
		}

		private static string ParamType(DataColumn dc)
		{
			if (dc.DataType == typeof(DateTime))
				return "date";
			if (dc.DataType == typeof(double) || dc.DataType == typeof(decimal) || dc.DataType == typeof(float))
				return "double";
			if (dc.DataType == typeof(int) || dc.DataType == typeof(long) || dc.DataType == typeof(short))
				return "int";
			return "varchar2";
		}

		/// <summary>
		/// Deletes the job of the node in one transaction; "CANCEL" when the job is kept.
		/// </summary>
		public static string DeleteJob(cDBConn conn, ref cNodeType jtnode)
		{
			return DeleteJob(conn, ref jtnode, true);
		}

		/// <summary>
		/// Deletes the job of the node in one transaction; b_ask false deletes without asking
		/// (an executed job is still kept: "CANCEL").
		/// </summary>
		public static string DeleteJob(cDBConn conn, ref cNodeType jtnode, bool b_ask)
		{
			cJob c_job = new cJob(conn, jtnode.NodeCode);
			conn.BeginTransaction();
			string s_ret = b_ask ? c_job.DeleteData() : c_job.DeleteAllowed(false) ? c_job.DeleteRows() : "CANCEL";
			if (s_ret == "Null")
				s_ret = "CANCEL";
			if (s_ret == "OK")
				s_ret = c_job.Save();
			if (s_ret == "OK")
				conn.Commit();
			else
				conn.Rollback();
			return s_ret;
		}

		/// <summary>
		/// The objectid of the last executed job made from the job specification (s_type JS),
		/// or of the last executed job before the job s_obj of the same specification (JH); ""
		/// when there is none.
		/// </summary>
		public static string GetPreviousJobOrder(cDBConn conn, string s_obj, string s_type)
		{
			DataSet ds = new DataSet();
			if (s_type == "JS")
			{
				conn.NewSelectCommand("select objectid from t24jobb_historikk where js_objectid = ? and status_k in ('U', 'D', 'I', 'H', 'T') order by pabegynt_dato desc, objectid desc");
				conn.NewParameterValue("Select", "js_objectid", "int", 0, cFunctions.ObjectIdToInt(s_obj));
			}
			else
			{
				conn.NewSelectCommand("select p.objectid from t24jobb_historikk p, t24jobb_historikk j where j.objectid = ? and p.js_objectid = j.js_objectid and p.objectid <> j.objectid and p.status_k in ('U', 'D', 'I', 'H', 'T') order by p.pabegynt_dato desc, p.objectid desc");
				conn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_obj));
			}
			if (conn.GetDataSetForSelectCommand(ref ds, s_table) != "OK" || ds.Tables[0].Rows.Count == 0)
				return "";
			return cFunctions.ObjectIdToString(ds.Tables[0].Rows[0][0]);
		}

		/// <summary>
		/// The work group of the equipment, DBNull when it has none.
		/// </summary>
		public static object FindWorkResourceGroup(string s_equipment)
		{
			return HelpClasses.GetDBText("select arbeidsgruppe from utstyr where objid = " + cFunctions.ObjectIdToInt(s_equipment));
		}

		/// <summary>
		/// The next job order number of a job specification code on the equipment.
		/// </summary>
		public static int GetNextJobOrder(cDBConn conn, string s_objid, string s_parentcode, string s_jobbspes)
		{
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select nvl(max(jobbordre), 0) + 1 from t24jobb_historikk where objid = ? and jobbspes_k = ?");
			conn.NewParameterValue("Select", "objid", "int", 0, cFunctions.ObjectIdToInt(s_objid));
			conn.NewParameterValue("Select", "jobbspes_k", "varchar2", 30, s_jobbspes ?? "");
			if (conn.GetDataSetForSelectCommand(ref ds, "jobbordre") == "OK" && ds.Tables[0].Rows.Count > 0)
				return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
			return 1;
		}

		/// <summary>
		/// Relates the article (spare part) to the equipment of the job (s_type J) or job
		/// specification (JS), unless it is related already.
		/// </summary>
		public static string AddArticleRelationToEquip(cDBConn conn, string s_article, string s_objectid, string s_type)
		{
			string s_table = s_type == "JS" ? "t29jobb_spesifikasjon" : "t24jobb_historikk";
			int i_objid = 0;
			string s_ret = conn.GetInteger("select nvl(max(objid), 0) from " + s_table + " where objectid = " + cFunctions.ObjectIdToInt(s_objectid), ref i_objid);
			if (s_ret != "OK" || i_objid == 0)
				return s_ret;
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select count(*) from t15erstatnings_del where objid = ? and resdel_k = ?");
			conn.NewParameterValue("Select", "objid", "int", 0, i_objid);
			conn.NewParameterValue("Select", "resdel_k", "varchar2", 30, s_article);
			s_ret = conn.GetDataSetForSelectCommand(ref ds, "t15erstatnings_del");
			if (s_ret != "OK" || Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0)
				return s_ret;
			int i_rows = 0;
			conn.NewInsertCommand("insert into t15erstatnings_del (objid, resdel_k) values (?, ?)");
			conn.NewParameterValue("Insert", "objid", "int", 0, i_objid);
			conn.NewParameterValue("Insert", "resdel_k", "varchar2", 30, s_article);
			return conn.ExecuteInsertSQL(ref i_rows);
		}

		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string s_cat)
		{
			string s_where = BuildAdvancedSearchWhere(qry_list, s_cat, "J");
			return Search(conn, ref ds, s_where, s_cat);
		}

		public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			if (s_value == null || s_value.Length == 0)
				return "OK";
			string s_where = BuildSimpleSearchWhere(s_value, usr_qry, "J");
			string s_ret = Search(conn, ref ds, s_where, usr_qry.ObjectCategory);
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			return s_ret;
		}

		/// <summary>
		/// JH searches the history (systemstatus L), JA the active jobs (P), J both.
		/// </summary>
		private static string Search(cDBConn conn, ref DataSet ds, string s_where, string s_cat)
		{
			string s_sql = JobSelect.Replace("from t24jobb_historikk", ", 'J' as searchtype, plan_dato as searchdato, '" + (s_cat ?? "").Replace("'", "''") + "' as searchkategori from t24jobb_historikk") + " where 1 = 1";
			if (s_cat == "JH")
				s_sql += " and systemstatus = 'L'";
			else if (s_cat == "JA")
				s_sql += " and systemstatus = 'P'";
			if (s_where != null && s_where.Length > 0)
				s_sql += " and " + s_where;
			return conn.GetDataSet(ref ds, s_table, s_sql);
		}

		/// <summary>
		/// Whether a job already holds the mobile id (a registration from the mobile client is
		/// then taken once only).
		/// </summary>
		public static bool CheckMobileId(cDBConn conn, string s_mobile_id)
		{
			if (s_mobile_id == null || s_mobile_id.Length == 0)
				return false;
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select objectid from t24jobb_historikk where mobile_id = ?");
			conn.NewParameterValue("Select", "mobile_id", "varchar2", 255, s_mobile_id);
			return conn.GetDataSetForSelectCommand(ref ds, s_table) == "OK" && ds.Tables[0].Rows.Count > 0;
		}

		/// <summary>
		/// Relates the image (document i_docid) to the saved job.
		/// </summary>
		public string AddImageRelation(int i_docid)
		{
			int i_rows = 0;
			activeconn.NewInsertCommand("insert into objekt_rel (objectid1, objectid2, reltype) values (?, ?, ?)");
			activeconn.NewParameterValue("Insert", "objectid1", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			activeconn.NewParameterValue("Insert", "objectid2", "int", 0, i_docid);
			activeconn.NewParameterValue("Insert", "reltype", "varchar2", 30, "JOB_IMAGE");
			return activeconn.ExecuteInsertSQL(ref i_rows);
		}
	}
}
