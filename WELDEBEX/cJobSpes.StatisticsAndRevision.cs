using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// The rest of the job specification that its form uses: the statistics of the jobs made
	/// from it (systemstatus L logged, status_k I not done), its next due date in the job plan
	/// (t100jobbplan), the last execution kept on it (s_forfdato), and the job package.
	/// </summary>
	public partial class cJobSpes
	{
		private bool b_deletercmrel = true;
		private string s_vedltext = "";
		private int i_noofexec = 0;
		private int i_noofnotexec = 0;
		private int i_noofplan = 0;
		private DateTime d_lastexecjob = DateTime.MinValue;
		private DateTime d_nextduejob = DateTime.MinValue;
		private bool b_nextdateexists = false;

		/// <summary>
		/// On: deleting the job specification also deletes the relations of the RCM analyses to
		/// it (t168rcm_jobb, objectid the specification). Off when the analysis removes them itself.
		/// </summary>
		public bool DeleteRCMRel
		{
			get { return b_deletercmrel; }
			set { b_deletercmrel = value; }
		}

		public string ControlType
		{
			get { return ObjectFound ? ds_object.Tables[s_table].Rows[0]["styringstype"].ToString() : ""; }
		}

		/// <summary>
		/// The text made by CreateFromJobPackage, for the specification's text.
		/// </summary>
		public string VedlText
		{
			get { return s_vedltext; }
		}

		public bool AllResourcesInOneList
		{
			get { return cStartData.GetJTParameterBool("AllResourcesInOneList"); }
		}

		public int NoofExec
		{
			get { return i_noofexec; }
		}

		public int NoofNotExec
		{
			get { return i_noofnotexec; }
		}

		public int NoofPlan
		{
			get { return i_noofplan; }
		}

		/// <summary>
		/// The latest start date of the executed jobs; DateTime.MinValue when none.
		/// </summary>
		public DateTime LastExecJob
		{
			get { return d_lastexecjob; }
		}

		/// <summary>
		/// The first due date of the specification in the job plan; see NextDateExists.
		/// </summary>
		public DateTime NextDueJob
		{
			get { return d_nextduejob; }
		}

		public bool NextDateExists
		{
			get { return b_nextdateexists; }
		}

		/// <summary>
		/// Reads the statistics of the jobs made from the job specification s_nodecode.
		/// </summary>
		public void GetStatistics(string s_nodecode)
		{
			i_noofexec = CountJobs("systemstatus = 'L' and (status_k is null or status_k <> 'I')", s_nodecode);
			i_noofnotexec = CountJobs("systemstatus = 'L' and status_k = 'I'", s_nodecode);
			i_noofplan = CountJobs("(systemstatus is null or systemstatus <> 'L')", s_nodecode);
			d_lastexecjob = DateTime.MinValue;
			GetLastExecutedDateForJS(activeconn, s_nodecode, ref d_lastexecjob);
			d_nextduejob = DateTime.MinValue;
			b_nextdateexists = GetDate(activeconn, "select min(forfdato) from t100jobbplan where js_objectid = ?", s_nodecode, ref d_nextduejob);
		}

		private int CountJobs(string s_where, string s_jobspes)
		{
			DataSet ds = new DataSet();
			activeconn.NewSelectCommand("select count(*) from t24jobb_historikk where " + s_where + " and js_objectid = ?");
			activeconn.NewParameterValue("Select", "js_objectid", "int", 0, cFunctions.ObjectIdToInt(s_jobspes));
			if (activeconn.GetDataSetForSelectCommand(ref ds, "antall") != "OK" || ds.Tables[0].Rows.Count == 0)
				return 0;
			return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
		}

		/// <summary>
		/// Sets the last execution kept on the specification (s_forfdato).
		/// </summary>
		public void UpdateLastExec(DateTime d_date)
		{
			if (ObjectFound)
				ds_object.Tables[s_table].Rows[0]["s_forfdato"] = d_date;
		}

		/// <summary>
		/// Adds the comment, with date and user, to the specification's history.
		/// </summary>
		public void AddComment(string s_comment)
		{
			if (!ObjectFound)
				return;
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["historikk"] = dr["historikk"].ToString() + DateTime.Now.ToString("dd.MM.yyyy HH:mm") + " " + cStartData.JTUser + ": " + s_comment + "\r\n";
		}

		public void AddSja()
		{
			new cRelTables(activeconn).AddSJA(ref ds_object);
		}

		/// <summary>
		/// Makes this (when not already new) a new job specification for the job package's nodes
		/// (the maintenance tasks of RCM analyses) on the equipment of the first (its parent, else
		/// its analysis's): it gets the code s_code and the first node's name as heading, a
		/// relation to each task (t168rcm_jobb, written by Save), and VedlText lists every node,
		/// one a line.
		/// </summary>
		public void CreateFromJobPackage(ArrayList al_nodes, string s_code)
		{
			if (al_nodes == null || al_nodes.Count == 0)
				return;
			cNodeType first = (cNodeType)al_nodes[0];
			if (!ObjectFound)
				NewObject(first.ParentNodeCode, "JS", first);
			if (!ObjectFound)
				return;
			DataRow dr = ds_object.Tables[s_table].Rows[0];
			dr["jobbspes_k"] = s_code;
			dr["ovskrift"] = first.NodeName;
			// A task of the analysis (an rcm_vedltilt row) gives its interval, and its text or
			// else its analysis's name the heading.
			DataRow task = first.NodeRow;
			if (task != null && task.Table.Columns.Contains("interv_enh"))
			{
				dr["tidant_forf"] = task["interv"];
				dr["hvatid_forf"] = task["interv_enh"];
				if (first.NodeName.Length == 0)
					dr["ovskrift"] = task["kommentar"].ToString().Length > 0 ? task["kommentar"].ToString() : cCommonSQL.AnalyseNavn(activeconn, task["analyse_id"].ToString());
			}
			s_vedltext = "";
			cRelTables rel = new cRelTables(activeconn);
			foreach (cNodeType node in al_nodes)
			{
				s_vedltext += node.NodeName + "\r\n";
				rel.InsertNewRow_t168rcm_jobb(ref ds_object, node, "", "");
			}
			if (dr["objid"] == DBNull.Value && ds_object.Tables["t168rcm_jobb"] != null)
			{
				DataSet ds = new DataSet();
				activeconn.NewSelectCommand("select objid from t163rcm_analyse where analyse_id = ?");
				activeconn.NewParameterValue("Select", "analyse_id", "int", 0, cFunctions.ObjectIdToInt(ds_object.Tables["t168rcm_jobb"].Rows[0]["analyse_id"].ToString()));
				if (activeconn.GetDataSetForSelectCommand(ref ds, "t163rcm_analyse") == "OK" && ds.Tables[0].Rows.Count > 0)
					dr["objid"] = ds.Tables[0].Rows[0]["objid"];
			}
		}

		/// <summary>
		/// A new revision of the job specification: a copy on the same equipment, with its
		/// relations and dates.
		/// </summary>
		public static string CreateJobSpesRevision(cDBConn conn, string s_jobspes)
		{
			cJobSpes js = new cJobSpes(conn, s_jobspes);
			if (!js.ObjectFound)
				return "DBEOBJECTNOTFOUND";
			string s_ret = CopyJobSpesToEquipment(conn, s_jobspes, js.DSObject.Tables[s_table].Rows[0]["objid"].ToString(), true, false);
			if (s_ret != "OK")
				cUserMessage.ShowMessage(s_ret);
			return s_ret;
		}
	}
}
