using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
	/// <summary>
	/// A work order: one row of t24jobb_historikk (objectid the key, objid the equipment,
	/// js_objectid the job specification it was made from, status_k the user status and
	/// systemstatus P while active, L when logged to history). The statuses are those that
	/// cCommonSQL shows: C, E, G, S, A, R and P are open (shown with the plan date), U, D, I, H and
	/// T executed (shown with the start date). The row holds the table's columns as the database
	/// gives them.
	/// </summary>
	public class cJob : cObject
	{
		public const string JobFields = "*";
		private const string s_table = "t24jobb_historikk";
		private bool b_fromdefectcorrected = false;
		private string s_wotext = null;

		/// <summary>
		/// The job history list of the lists (alias r): icon, category, key and name, the start
		/// date fifth (the lists sort on it), then the equipment codes that ReplaceCodeAndName
		/// fills in.
		/// </summary>
		public static readonly string sel_t24jobb_historikk = "select 'JobSmall' foldericon, 'J' isykategori, r.objectid isykode, r.navn isynavn, r.pabegynt_dato, " +
			CodeColumns("r") + ", r.jobbspes_k, r.navn, r.jobbordre, r.status_k, r.arsak_k, r.jobbkat_k, r.utf_avd, r.ansv_utf, r.plan_dato, r.forf_dato, r.objid from t24jobb_historikk r";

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

		public cJob(DatabaseHandler conn) : base(conn)
		{
			CreateDataSet();
		}

		public cJob(DatabaseHandler conn, string s_obj) : base(conn, s_obj)
		{
		}

		/// <summary>
		/// Reads the job; b_getdetails is kept as GetDetailData.
		/// </summary>
		public cJob(DatabaseHandler conn, string s_obj, bool b_getdetails) : base(conn)
		{
			b_getdetaildata = b_getdetails;
			CreateDataSet();
			GetData(s_obj);
		}

		/// <summary>
		/// Makes and saves a new job from the values of a filled job row (the wizards' row), with
		/// the given status; a text, when given, is written as the job's text.
		/// </summary>
		public cJob(DatabaseHandler conn, DataRow jobrow, out DataSet ds_savedjob, string s_status, string s_text) : base(conn)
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
		public cJob(DatabaseHandler conn, cNodeType jtnode, string s_event) : base(conn, jtnode.NodeCode)
		{
			callingnode = jtnode;
			sobjevent = s_event;
		}

		/// <summary>
		/// Makes a new job from the job specification node on the equipment node, with the given
		/// status, saved at once when b_save is set; ds_savedjob is the job's DataSet.
		/// </summary>
		public cJob(DatabaseHandler conn, cNodeType jsnode, cNodeType equipnode, out DataSet ds_savedjob, bool b_save, string s_status) : base(conn)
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

		/// <summary>
		/// The work order text (at most 600 characters) that goes to the finance system with the
		/// order when the NORLALIXAgresso setting is on; left unset, an order change sends the
		/// stored text.
		/// </summary>
		public string WoText
		{
			set { s_wotext = value; }
		}

		/// <summary>
		/// The event under which the job is made or changed (New_History for a job registered as
		/// done).
		/// </summary>
		public void JobEvent(string s_event)
		{
			sobjevent = s_event;
		}

		public bool FromDefectCorrected
		{
			get { return b_fromdefectcorrected; }
			set { b_fromdefectcorrected = value; }
		}

		public string JobStatus
		{
			get { return ObjectFound ? ds_object.Tables[s_table].Rows[0]["status_k"].ToString() : ""; }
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

		/// <summary>
		/// The job date moved i_days days (the scheduler asks with 0 for the first day shown).
		/// </summary>
		public DateTime JobDate(int i_days)
		{
			return JobDate().AddDays(i_days);
		}

		/// <summary>
		/// The job's duration in days (varighet), 0 when none is given.
		/// </summary>
		public int JobDuration
		{
			get
			{
				if (!ObjectFound || ds_object.Tables[s_table].Rows[0]["varighet"] == DBNull.Value)
					return 0;
				return Convert.ToInt32(ds_object.Tables[s_table].Rows[0]["varighet"]);
			}
		}

		/// <summary>
		/// The last day of the job: its end date (ferdig_dato) when set, else the job date plus the
		/// duration's days after the first.
		/// </summary>
		public DateTime JobEndDate()
		{
			if (ObjectFound && ds_object.Tables[s_table].Rows[0]["ferdig_dato"] != DBNull.Value)
				return Convert.ToDateTime(ds_object.Tables[s_table].Rows[0]["ferdig_dato"]);
			return JobDate().AddDays(Math.Max(JobDuration - 1, 0));
		}

		/// <summary>
		/// Moves the job to start on dt_start: the start date of an executed job, else the plan date.
		/// </summary>
		public void SetStartDate(DateTime dt_start)
		{
			if (!ObjectFound)
				return;
			ds_object.Tables[s_table].Rows[0][IsExecuted() ? "pabegynt_dato" : "plan_dato"] = dt_start;
		}

		/// <summary>
		/// Sets the job's last day; the duration becomes the days from the job date to it.
		/// </summary>
		public void SetEndDate(DateTime dt_end)
		{
			if (!ObjectFound)
				return;
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["ferdig_dato"] = dt_end;
			dr["varighet"] = Math.Max((dt_end.Date - JobDate().Date).Days + 1, 1);
		}

		/// <summary>
		/// Only an open job that is not logged to history may be moved in the scheduler.
		/// </summary>
		public bool MoveAllowed
		{
			get { return ObjectFound && !IsExecuted() && ds_object.Tables[s_table].Rows[0]["systemstatus"].ToString() != "L"; }
		}

		/// <summary>
		/// Whether the job is executed (or gone): a defect can then be closed.
		/// </summary>
		public static bool IsJobClosed(DatabaseHandler conn, string s_objectid)
		{
			string s_status = "";
			string s_ret = conn.GetText("select status_k from t24jobb_historikk where objectid = " + cFunctions.ObjectIdToInt(s_objectid), ref s_status);
			return s_ret != "OK" || s_status == "NOTVALID" || IsExecutedStatus(s_status);
		}

		protected override void CreateDataSet()
		{
			ds_object = new DataSet();
			s_objecttablename = s_table;
			s_objid_field = "objectid";
			string s_ret = activeconn.GetDataSet(ds_object, s_table, JobSelect + " where 1 = 0");
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
			}
		}

		public override void GetData(string s_nodecode)
		{
			try
			{
				sobjectid = cFunctions.ObjectIdToInt(s_nodecode).ToString();
				ds_object.Tables[s_table].Clear();
				string s_ret = activeconn.GetDataSet(ds_object, s_table, JobSelect + " where objectid = " + sobjectid);
				if (s_ret != "OK")
					throw new DatabaseException(s_ret);
				if (ObjectFound)
				{
					DataRow dr = ds_object.Tables[s_table].Rows[0];
					sobjname = dr["navn"].ToString();
					sobjsummary = dr["jobbspes_k"].ToString() + " - " + dr["navn"].ToString();
					sobjcategory = "J";
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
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
			ds_object.Tables[s_table].Rows.Add(dr);
			sobjectid = i_id.ToString();
			sobjcategory = scat;
			callingnode = call_node;
		}

		/// <summary>
		/// Makes a new job from the job specification of jsnode: the job takes the specification's
		/// heading, code, equipment, category, cause and downtime, and js_objectid points back to
		/// it. The equipment node, when given, places the job on that equipment instead.
		/// </summary>
		public string CreateJob(cNodeType jsnode, cNodeType equipnode, ref DataSet ds_calendar, bool b_save, string s_event)
		{
			string s_ret = "OK";
			try
			{
				DataSet ds_js = new DataSet();
				s_ret = activeconn.GetDataSet(ds_js, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect + " where objectid = " + cFunctions.ObjectIdToInt(jsnode.NodeCode));
				if (s_ret != "OK")
					throw new DatabaseException(s_ret);
				if (ds_js.Tables[0].Rows.Count == 0)
					throw new DatabaseException("DBEOBJECTNOTFOUND");
				DataRow js = ds_js.Tables[0].Rows[0];
				string s_equip = equipnode != null ? equipnode.NodeCode : js["objid"].ToString();
				NewObject(s_equip, "J", jsnode);
				if (!ObjectFound)
					throw new DatabaseException("DBEOBJECTNOTFOUND");
				DataRow dr = ds_object.Tables[s_table].Rows[0];
				dr["js_objectid"] = js["objectid"];
				dr["navn"] = js["ovskrift"];
				dr["jobbspes_k"] = js["jobbspes_k"];
				dr["kategori"] = js["kategori"];
				dr["jobbkat_k"] = js["jobbkat_k"];
				dr["utf_avd"] = js["utf_avd"];
				dr["ansv_utf"] = js["ansv_utf"];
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
			catch (DatabaseException e)
			{
				s_ret = e.DatabaseMessage;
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
			if (dr["pabegynt_dato"] == DBNull.Value)
				dr["pabegynt_dato"] = DateTime.Now.AddDays(i_days);
			if (dr["ferdig_dato"] == DBNull.Value)
				dr["ferdig_dato"] = DateTime.Now.AddDays(i_days);
			return "OK";
		}

		/// <summary>
		/// Notes a condition reading on the job: condition, value and date.
		/// </summary>
		public void AddCondParam(string s_cond, string s_value, object o_date)
		{
			if (!ObjectFound)
				return;
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["tilst_param"] = s_cond;
			dr["tilst_verdi"] = s_value;
			dr["tilst_dato"] = o_date ?? DBNull.Value;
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
		/// Deletes the job of a defect together with its defect links (t121feiljob).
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
			bool b_new = ObjectFound && ds_object.Tables[s_table].Rows[0].RowState == DataRowState.Added;
			bool b_changed = ObjectFound && ds_object.Tables[s_table].Rows[0].RowState != DataRowState.Unchanged && ds_object.Tables[s_table].Rows[0].RowState != DataRowState.Deleted;
			string s_ret = SaveTable(activeconn, ds_object.Tables[s_table], "objectid");
			if (s_ret == "OK" && ObjectFound && (ds_object.Tables["t161tilstander_verdi_t"] != null || ds_object.Tables["t161tilstander_verdi_s"] != null))
			{
				using (cRelTables reltables = new cRelTables(activeconn))
				{
					s_ret = reltables.Save_t161tilstander_verdi_update(ref ds_object, JobDate());
				}
			}
			if (s_ret == "OK" && b_changed && cStartData.NORLALIXAgresso)
			{
				s_ret = SendToAgresso(b_new ? "nyordre" : "endreordre");
			}
			return s_ret;
		}

		/// <summary>
		/// Sends the saved job as a new (nyordre) or changed (endreordre) work order to the finance
		/// system, with the work order text when one is set.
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
		internal static string SaveTable(DatabaseHandler conn, DataTable dt, string s_key)
		{
			string s_ret = "OK";
			try
			{
				if (dt.GetChanges(DataRowState.Modified) != null)
				{
					string s_set = "";
					foreach (DataColumn dc in dt.Columns)
						s_set += (s_set.Length > 0 ? ", " : "") + dc.ColumnName + " = ?";
					conn.NewUpdateCommand("update " + dt.TableName + " set " + s_set + " where " + s_key + " = ?");
					foreach (DataColumn dc in dt.Columns)
						conn.NewParameterNew("Update", dc.ColumnName, ParamType(dc), 4000);
					conn.NewParameterOld("Update", s_key, ParamType(dt.Columns[s_key]), 4000);
					s_ret = conn.UpdateTable(dt);
					if (s_ret != "OK")
						throw new DatabaseException(s_ret);
				}
				if (dt.GetChanges(DataRowState.Added) != null)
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
					s_ret = conn.InsertIntoTable(dt);
					if (s_ret != "OK")
						throw new DatabaseException(s_ret);
				}
				if (dt.GetChanges(DataRowState.Deleted) != null)
				{
					conn.NewDeleteCommand("delete from " + dt.TableName + " where " + s_key + " = ?");
					conn.NewParameterOld("Delete", s_key, ParamType(dt.Columns[s_key]), 4000);
					s_ret = conn.DeleteFromTable(dt);
					if (s_ret != "OK")
						throw new DatabaseException(s_ret);
				}
			}
			catch (DatabaseException e)
			{
				s_ret = e.DatabaseMessage;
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
		/// Deletes the job of the node in one transaction.
		/// </summary>
		public static string DeleteJob(DatabaseHandler conn, ref cNodeType jtnode)
		{
			string s_ret = "OK";
			try
			{
				cJob c_job = new cJob(conn, jtnode.NodeCode);
				conn.BeginTransaction();
				s_ret = c_job.DeleteData();
				if (s_ret != "OK")
					throw new DatabaseException(s_ret == "Null" ? "CANCEL" : s_ret);
				s_ret = c_job.Save();
				if (s_ret != "OK")
					throw new DatabaseException(s_ret);
				conn.Commit();
			}
			catch (DatabaseException e)
			{
				conn.Rollback();
				s_ret = e.DatabaseMessage;
			}
			return s_ret;
		}

		/// <summary>
		/// The next job order number of a job specification code on the equipment.
		/// </summary>
		public static int GetNextJobOrder(DatabaseHandler conn, string s_objid, string s_parentcode, string s_jobbspes)
		{
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select nvl(max(jobbordre), 0) + 1 from t24jobb_historikk where objid = ? and jobbspes_k = ?");
			conn.NewParameterValue("Select", "objid", "int", 0, cFunctions.ObjectIdToInt(s_objid));
			conn.NewParameterValue("Select", "jobbspes_k", "varchar2", 30, s_jobbspes ?? "");
			if (conn.GetDataSetForSelectCommand(ds, "jobbordre") == "OK" && ds.Tables[0].Rows.Count > 0)
				return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
			return 1;
		}

		/// <summary>
		/// Relates the article (spare part) to the equipment of the job (s_type J) or job
		/// specification (JS), unless it is related already.
		/// </summary>
		public static string AddArticleRelationToEquip(DatabaseHandler conn, string s_article, string s_objectid, string s_type)
		{
			string s_tab = s_type == "JS" ? "t29jobb_spesifikasjon" : "t24jobb_historikk";
			int i_objid = 0;
			string s_ret = conn.GetInteger("select nvl(max(objid), 0) from " + s_tab + " where objectid = " + cFunctions.ObjectIdToInt(s_objectid), ref i_objid);
			if (s_ret != "OK" || i_objid == 0)
				return s_ret;
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select count(*) from t15erstatnings_del where objid = ? and resdel_k = ?");
			conn.NewParameterValue("Select", "objid", "int", 0, i_objid);
			conn.NewParameterValue("Select", "resdel_k", "varchar2", 30, s_article);
			s_ret = conn.GetDataSetForSelectCommand(ds, "t15erstatnings_del");
			if (s_ret != "OK" || Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0)
				return s_ret;
			int i_rows = 0;
			conn.NewInsertCommand("insert into t15erstatnings_del (objid, resdel_k) values (?, ?)");
			conn.NewParameterValue("Insert", "objid", "int", 0, i_objid);
			conn.NewParameterValue("Insert", "resdel_k", "varchar2", 30, s_article);
			return conn.ExecuteInsertSQL(ref i_rows);
		}

		/// <summary>
		/// The objectid of the last executed job made from the job specification (s_type JS),
		/// or of the last executed other job of the specification of the job s_obj (JH); "" when
		/// there is none.
		/// </summary>
		public static string GetPreviousJobOrder(DatabaseHandler conn, string s_obj, string s_type)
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
			if (conn.GetDataSetForSelectCommand(ds, s_table) != "OK" || ds.Tables[0].Rows.Count == 0)
				return "";
			return cFunctions.ObjectIdToString(ds.Tables[0].Rows[0][0]);
		}

		/// <summary>
		/// A column of the previous execution of this job's specification: "" when there is none.
		/// </summary>
		private string GetPreviousValue(string s_column)
		{
			string s_prev = GetPreviousJobOrder(activeconn, ObjectID, "JH");
			if (s_prev.Length == 0)
				return "";
			DataSet ds = new DataSet();
			activeconn.NewSelectCommand("select " + s_column + " from t24jobb_historikk where objectid = ?");
			activeconn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_prev));
			if (activeconn.GetDataSetForSelectCommand(ds, s_table) != "OK" || ds.Tables[0].Rows.Count == 0)
				return "";
			return ds.Tables[0].Rows[0][0].ToString();
		}

		/// <summary>
		/// The acknowledgement text written when the previous job of the specification was executed.
		/// </summary>
		public string GetPreviousExecutionText()
		{
			return GetPreviousValue("kvittert_tekst");
		}

		/// <summary>
		/// Who executed the previous job of the specification.
		/// </summary>
		public string GetPreviousLastExecutedBy()
		{
			return GetPreviousValue("utfor_id");
		}

		/// <summary>
		/// When the previous job of the specification was executed ("" when never).
		/// </summary>
		public string GetPreviousLastExecutedDate()
		{
			return GetPreviousValue("pabegynt_dato");
		}

		/// <summary>
		/// An empty job DataSet (the table t24jobb_historikk with its columns) for the reports to fill.
		/// </summary>
		public static DataSet JobDataSet()
		{
			DataSet ds = new DataSet();
			string s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds, s_table, JobSelect + " where 1 = 0");
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			return ds;
		}

		/// <summary>
		/// Whether a job already holds the mobile id (a registration from the mobile client is
		/// then taken once only).
		/// </summary>
		public static bool CheckMobileId(DatabaseHandler conn, string s_mobile_id)
		{
			if (s_mobile_id == null || s_mobile_id.Length == 0)
				return false;
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select objectid from t24jobb_historikk where mobile_id = ?");
			conn.NewParameterValue("Select", "mobile_id", "varchar2", 255, s_mobile_id);
			return conn.GetDataSetForSelectCommand(ds, s_table) == "OK" && ds.Tables[0].Rows.Count > 0;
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

		/// <summary>
		/// Whether a manual e-mail is set up for work orders (WO) with the status s_status and
		/// approval s_systemstatus; a node without a job has none.
		/// </summary>
		public static bool ManualEmailIsDefined(string s_objectid, string s_status, string s_systemstatus)
		{
			if (cFunctions.ObjectIdToInt(s_objectid) <= 0)
				return false;
			DataSet ds = new DataSet();
			DatabaseHandler conn = ActiveDatabase.DatabaseHandler;
			conn.NewSelectCommand("select count(*) from emailnotifications where (auto is null or auto <> 'J') and category = 'WO' and status = ? and approval = ?");
			conn.NewParameterValue("Select", "status", "varchar2", 10, s_status ?? "");
			conn.NewParameterValue("Select", "approval", "varchar2", 10, s_systemstatus ?? "");
			return conn.GetDataSetForSelectCommand(ds, "emailnotifications") == "OK" && ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0;
		}

		/// <summary>
		/// Whether jobs are related to this job (t231jobb_rel).
		/// </summary>
		public bool RelJobsExists()
		{
			return RelJobs().Count > 0;
		}

		/// <summary>
		/// The nodes of the jobs related to this job (t231jobb_rel), in the order of their plan date.
		/// </summary>
		public ArrayList RelJobs()
		{
			ArrayList al_jobs = new ArrayList();
			DataSet ds = new DataSet();
			activeconn.NewSelectCommand("select j.objectid, j.status_k, j.systemstatus from t231jobb_rel r, t24jobb_historikk j where r.a_objectid = ? and j.objectid = r.b_objectid order by j.plan_dato, j.objectid");
			activeconn.NewParameterValue("Select", "a_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			if (activeconn.GetDataSetForSelectCommand(ds, "t231jobb_rel") != "OK")
				return al_jobs;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				cNodeType node = new cNodeType(activeconn);
				node.NodeCode = cFunctions.ObjectIdToString(dr["objectid"]);
				node.ObjectCategory = "J";
				node.ObjectCatType2 = dr["status_k"].ToString();
				node.SystemStatus = dr["systemstatus"].ToString();
				al_jobs.Add(node);
			}
			return al_jobs;
		}

		/// <summary>
		/// The job in short for the scheduler: code and heading, then its days.
		/// </summary>
		public string JobSummary
		{
			get
			{
				if (!ObjectFound)
					return "";
				return ObjectSummary + "\r\n" + JobDate().ToShortDateString() + " - " + JobEndDate().ToShortDateString();
			}
		}

		/// <summary>
		/// The personnel the job needs (resources of type P): one line per category with the
		/// number of persons and the estimated hours.
		/// </summary>
		public string PersResourcesSummary
		{
			get
			{
				string s_res = "";
				DataSet ds = new DataSet();
				activeconn.NewSelectCommand("select kode, antall_est, timer_est from t135ressurser where objectid = ? and restype = 'P' order by kode");
				activeconn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
				if (activeconn.GetDataSetForSelectCommand(ds, "t135ressurser") != "OK")
					return s_res;
				foreach (DataRow dr in ds.Tables[0].Rows)
					s_res += (s_res.Length > 0 ? "\r\n" : "") + dr["kode"] + ": " + dr["antall_est"] + " / " + dr["timer_est"];
				return s_res;
			}
		}

		/// <summary>
		/// (Re)reads the resources of the job s_objectid into its table t135ressurser (all types in
		/// one list). s_objcat and s_status are the category and status its resources are saved
		/// with (Save_t135ressurser_update); the reading takes all of them.
		/// </summary>
		public string GetResources(string s_objectid, string s_objcat, string s_status)
		{
			if (ds_object.Tables["t135ressurser"] != null)
				ds_object.Tables["t135ressurser"].Clear();
			using (cRelTables reltables = new cRelTables(activeconn))
			{
				return reltables.GetResources(ref ds_object, true, cFunctions.ObjectIdToInt(s_objectid).ToString(), "All");
			}
		}

		/// <summary>
		/// The name of the job's table of condition readings that the execution wizards show:
		/// t161tilstander_verdi_t (conditions) or t161tilstander_verdi_s (checks), "" when the job
		/// has none. The readings are read into the job on first ask.
		/// </summary>
		public string ConditionExists
		{
			get
			{
				if (!ObjectFound)
					return "";
				if (ds_object.Tables["t161tilstander_verdi_t"] == null)
				{
					ReadConditions("t161tilstander_verdi_t", "t.paramnr > -3");
					ReadConditions("t161tilstander_verdi_s", "t.paramnr < -2");
				}
				if (ds_object.Tables["t161tilstander_verdi_t"] != null && ds_object.Tables["t161tilstander_verdi_t"].Rows.Count > 0)
					return "t161tilstander_verdi_t";
				if (ds_object.Tables["t161tilstander_verdi_s"] != null && ds_object.Tables["t161tilstander_verdi_s"].Rows.Count > 0)
					return "t161tilstander_verdi_s";
				return "";
			}
		}

		private void ReadConditions(string s_tablename, string s_paramwhere)
		{
			activeconn.NewSelectCommand(cRelTables.sel_t161tilstander_verdi_equip + " where tv.job_objectid = ? and " + s_paramwhere + " order by tv.sortering");
			activeconn.NewParameterValue("Select", "job_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
			string s_ret = activeconn.GetDataSetForSelectCommand(ds_object, s_tablename);
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
		}

		/// <summary>
		/// Signs the job's checks (DefaultForCheck) and conditions (DefaultForCond): every
		/// reading without a value gets its condition's default value.
		/// </summary>
		public void SignCondParams(string s_type)
		{
			if (ConditionExists.Length == 0)
				return;
			if (s_type == "DefaultForCheck")
				SignCondTable("t161tilstander_verdi_s");
			else if (s_type == "DefaultForCond")
				SignCondTable("t161tilstander_verdi_t");
		}

		/// <summary>
		/// Signs both the checks and the conditions of the job.
		/// </summary>
		public void SignCondParams()
		{
			SignCondParams("DefaultForCheck");
			SignCondParams("DefaultForCond");
		}

		private void SignCondTable(string s_tablename)
		{
			DataTable dt = ds_object.Tables[s_tablename];
			if (dt == null)
				return;
			foreach (DataRow dr in dt.Rows)
			{
				if (dr.RowState == DataRowState.Deleted || dr["verdi"] != DBNull.Value || dr["verdi_tekst"].ToString().Length > 0)
					continue;
				double d_value = cCondition.GetDefaultValue(activeconn, cFunctions.ObjectIdToInt(dr["tilst_objectid"]).ToString());
				dr["verdi"] = d_value;
				dr["verdi_string"] = d_value.ToString();
			}
		}

		/// <summary>
		/// Deletes the job of the node in one transaction; b_ask false deletes without asking
		/// (an executed job is still kept).
		/// </summary>
		public static string DeleteJob(DatabaseHandler conn, ref cNodeType jtnode, bool b_ask)
		{
			if (b_ask)
				return DeleteJob(conn, ref jtnode);
			string s_ret = "OK";
			try
			{
				cJob c_job = new cJob(conn, jtnode.NodeCode);
				conn.BeginTransaction();
				if (!c_job.DeleteAllowed(false))
					throw new DatabaseException("CANCEL");
				s_ret = c_job.DeleteRows();
				if (s_ret == "OK")
					s_ret = c_job.Save();
				if (s_ret != "OK")
					throw new DatabaseException(s_ret);
				conn.Commit();
			}
			catch (DatabaseException e)
			{
				conn.Rollback();
				s_ret = e.DatabaseMessage;
			}
			return s_ret;
		}

		public static string DecodeJobEvent(DatabaseHandler conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage)
		{
			return DecodeJobEvent(conn, ref jtnode, s_event, b_nomessage, b_frompackage, null);
		}

		public static string DecodeJobEvent(DatabaseHandler conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage, string s_provider)
		{
			return DecodeJobEvent(conn, ref jtnode, s_event, b_nomessage, b_frompackage, s_provider, true, true);
		}

		/// <summary>
		/// Runs a job event (Plan, Execute, ExecutePartly, NotExecuted, SetInProgress, Finish,
		/// ReadyForExec; "...AndEdit" the same and then the job's window) on the job node, inside
		/// the caller's transaction. A node of a job specification or estimate (type B or F) is
		/// first made a job. Returns "Cancel" when the event could not be done, "Get" when the job
		/// is to be opened (AndEdit, or readings still missing when b_checkconditions is set),
		/// "NodeUpdated_JobRelExists" / "NodeUpdated_JobRelNotAdded" when the job has related jobs
		/// or its specification related specifications not yet made (not asked from the job
		/// package itself, b_frompackage), else "NodeUpdated". s_provider, when given, is who
		/// executed the job; b_setdates sets the start date from the node's date.
		/// </summary>
		public static string DecodeJobEvent(DatabaseHandler conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage, string s_provider, bool b_checkconditions, bool b_setdates)
		{
			string s_ret = "OK";
			bool b_edit = s_event != null && s_event.EndsWith("AndEdit");
			string s_action = b_edit ? s_event.Substring(0, s_event.Length - 7) : s_event;
			try
			{
				cJob job;
				if (jtnode.ObjectCatType2 == "B" || jtnode.ObjectCatType2 == "F")
				{
					DataSet ds_job;
					cNodeType jsnode = new cNodeType(conn);
					jsnode.NodeCode = cFunctions.ObjectIdToInt(jtnode.JSCode) > 0 ? jtnode.JSCode : jtnode.NodeCode;
					job = new cJob(conn);
					DataSet ds_calendar = null;
					s_ret = job.CreateJob(jsnode, null, ref ds_calendar, false, "JobEvent_" + s_action);
					if (s_ret != "OK")
						throw new DatabaseException(s_ret);
					if (jtnode.NodeDate > DateTime.MinValue)
						job.ds_object.Tables[s_table].Rows[0]["plan_dato"] = jtnode.NodeDate;
				}
				else
				{
					job = new cJob(conn, jtnode.NodeCode);
					if (!job.ObjectFound)
						throw new DatabaseException("DBEOBJECTNOTFOUND");
				}
				DataRow dr = job.ds_object.Tables[s_table].Rows[0];
				switch (s_action)
				{
					case "Plan":
						SetChanged(dr, "status_k", "A");
						SetChanged(dr, "systemstatus", "P");
						break;
					case "Execute":
					case "ExecutePartly":
					case "NotExecuted":
						if (job.IsExecuted() || dr["systemstatus"].ToString() == "L")
							throw new DatabaseException("CANCEL");
						if (b_setdates && jtnode.NodeDate > DateTime.MinValue)
							dr["pabegynt_dato"] = jtnode.NodeDate;
						job.ExecuteJob(0, s_action == "NotExecuted");
						if (s_action == "ExecutePartly")
							dr["status_k"] = "D";
						if (s_provider != null && s_provider.Length > 0)
							dr["utfor_id"] = s_provider;
						if (!cStartData.CheckModule("PARAM_JOBAPPROV"))
							SetChanged(dr, "systemstatus", "L");
						break;
					case "SetInProgress":
						SetChanged(dr, "status_k", "J");
						break;
					case "Finish":
						if (!job.IsExecuted())
							throw new DatabaseException("CANCEL");
						SetChanged(dr, "systemstatus", "L");
						break;
					case "ReadyForExec":
						SetChanged(dr, "systemstatus", "P");
						break;
					default:
						throw new DatabaseException("INVALIDMETHOD");
				}
				if (dr.RowState == DataRowState.Added || (dr.RowState == DataRowState.Modified && dr["systemstatus", DataRowVersion.Original].ToString() != dr["systemstatus"].ToString()))
					dr["systemstatusdato"] = DateTime.Now;
				s_ret = job.Save();
				if (s_ret != "OK")
					throw new DatabaseException(s_ret);
				jtnode.NodeCode = job.ObjectID;
				jtnode.ObjectCatType2 = dr["status_k"].ToString();
				jtnode.SystemStatus = dr["systemstatus"].ToString();
				jtnode.JSCode = cFunctions.ObjectIdToString(dr["js_objectid"]);
				if (b_edit)
					return "Get";
				if (b_checkconditions && s_action.StartsWith("Execute") && job.UnsignedConditions())
					return "Get";
				if (!b_frompackage && (s_action == "Plan" || s_action.StartsWith("Execute")))
				{
					if (job.RelJobsExists())
						return "NodeUpdated_JobRelExists";
					if (RelJobSpesExists(conn, cFunctions.ObjectIdToInt(dr["js_objectid"])))
						return "NodeUpdated_JobRelNotAdded";
				}
				return "NodeUpdated";
			}
			catch (DatabaseException e)
			{
				if (!b_nomessage && e.DatabaseMessage != "CANCEL")
					cUserMessage.ShowMessage(e.DatabaseMessage);
				return "Cancel";
			}
		}

		private static void SetChanged(DataRow dr, string s_column, string s_value)
		{
			if (dr[s_column].ToString() != s_value)
				dr[s_column] = s_value;
		}

		/// <summary>
		/// Whether a reading of the job's conditions or checks still lacks a value.
		/// </summary>
		private bool UnsignedConditions()
		{
			if (ConditionExists.Length == 0)
				return false;
			foreach (string s_tab in new string[] { "t161tilstander_verdi_t", "t161tilstander_verdi_s" })
			{
				if (ds_object.Tables[s_tab] == null)
					continue;
				foreach (DataRow dr in ds_object.Tables[s_tab].Rows)
				{
					if (dr.RowState != DataRowState.Deleted && dr["verdi"] == DBNull.Value && dr["verdi_tekst"].ToString().Length == 0)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the job specification has related specifications (t73rel_jobbspes).
		/// </summary>
		private static bool RelJobSpesExists(DatabaseHandler conn, int i_jsobjectid)
		{
			if (i_jsobjectid <= 0)
				return false;
			DataSet ds = new DataSet();
			conn.NewSelectCommand("select objectid_b from t73rel_jobbspes where objectid_a = ?");
			conn.NewParameterValue("Select", "objectid_a", "int", 0, i_jsobjectid);
			return conn.GetDataSetForSelectCommand(ds, "t73rel_jobbspes") == "OK" && ds.Tables[0].Rows.Count > 0;
		}

		public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat)
		{
			string s_ret = Search(conn, ref ds, BuildAdvancedSearchWhere(qry_list, s_cat, "J"), s_cat);
			return s_ret;
		}

		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			if (s_value == null || s_value.Length == 0)
				return "OK";
			string s_ret = Search(conn, ref ds, BuildSimpleSearchWhere(s_value, usr_qry, "J"), usr_qry.ObjectCategory);
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			return s_ret;
		}

		/// <summary>
		/// JH searches the history (systemstatus L), JA the active jobs (P), J both.
		/// </summary>
		private static string Search(DatabaseHandler conn, ref DataSet ds, string s_where, string s_cat)
		{
			string s_sql = JobSelect.Replace("from t24jobb_historikk", ", 'J' as searchtype, plan_dato as searchdato, '" + (s_cat ?? "").Replace("'", "''") + "' as searchkategori from t24jobb_historikk") + " where 1 = 1";
			if (s_cat == "JH")
				s_sql += " and systemstatus = 'L'";
			else if (s_cat == "JA")
				s_sql += " and systemstatus = 'P'";
			if (s_where != null && s_where.Length > 0)
				s_sql += " and " + s_where;
			return conn.GetDataSet(ds, s_table, s_sql);
		}
	}
}
