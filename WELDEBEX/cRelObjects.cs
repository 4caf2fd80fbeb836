/*
 * Decides whether a table is a relation table, and finds the object at the other end of a relation
 * row. RelTable checks the upper-cased table name against fixed prefixes, exact names and
 * substrings. GetRelObjects reads a type code and an id from the relation row according to
 * s_parenttype, or according to s_table when s_parenttype is null. It loads some documents
 * straight into a local data set and otherwise hands the type and id to cObject.GetObjectData.
 * GetRelObjects_Old runs its own query for each case instead. All members are static and share no
 * state, and both lookups return the row and pass its table name back through the out parameter.
 */
using System;
using System.Data;
using JTDBConn;
using NordeNia;
using JTLib;

namespace WELDEBEX
{
	/// <summary>
	/// Maps a row from a relation table to the object at the other end of the relation.
	/// </summary>
	public class cRelObjects
	{
		/// <summary>
		/// Tells whether a table name belongs to a relation table. Each Length check guards the
		/// Substring after it, which would throw on a shorter name; for example "T132DOK" (7 chars)
		/// fails the length test and is never cut to 12.
		/// </summary>
		public static bool RelTable(string s_tablename)
		{
			// A name passes when its upper-cased start equals the prefix, so "objekt_rel_tekst" is
			// accepted as well as "OBJEKT_REL". A null name throws here, because Length is read
			// before any test.
			if (s_tablename.Length > 9)
				if (s_tablename.ToUpper().Substring(0,10) == "OBJEKT_REL") return true;

			// Length > 11 means at least 12 characters, exactly the length of the compared prefix.
			// So "T132DOK_JOBB" itself passes, and "T132DOK_JOB" is rejected before Substring
			// runs.
			if (s_tablename.Length > 11)
				if (s_tablename.ToUpper().Substring(0,12) == "T132DOK_JOBB") return true;

			// The same 12-character prefix rule, here for T168RCM_JOBB and any longer name that
			// starts with it.
			if (s_tablename.Length > 11)
				if (s_tablename.ToUpper().Substring(0,12) == "T168RCM_JOBB") return true;

			// Needs at least 14 characters, the length of the T114DOK_UTSTYR prefix.
			if (s_tablename.Length > 13)
				if (s_tablename.ToUpper().Substring(0,14) == "T114DOK_UTSTYR") return true;

			// Needs at least 11 characters, so "t121feiljob" in any letter case passes.
			if (s_tablename.Length > 10)
				if (s_tablename.ToUpper().Substring(0,11) == "T121FEILJOB") return true;

            // Any name starting with T186 counts, whatever follows.
            if (s_tablename.ToUpper().StartsWith("T186")) return true;

            // Needs at least 17 characters, the length of REL_RCM_OBJEKT_EQ.
            if (s_tablename.Length > 16)
				if (s_tablename.ToUpper().Substring(0,17) == "REL_RCM_OBJEKT_EQ") return true;

            // These two names must match in full, ignoring case. Unlike the prefix checks above, a
            // longer name that starts with either of them is not accepted.
            if ((s_tablename.ToUpper() == "T135RESSURSER_PLANNED") || (s_tablename.ToUpper() == "T135RESSURSER_USED")) return true;

            // Also an exact, case-insensitive match only.
            if ((s_tablename.ToUpper() == "T45RESERVE_DEL_PA_LAGER")) return true;

            // IndexOf matches the name anywhere in the string, not only at the start.
            if ((s_tablename.ToUpper().IndexOf("T73REL_JOBBSPES") > -1)) return true;

            // Like the T73 test, this finds T231JOBB_REL anywhere in the upper-cased name, so a
            // name such as "X_T231JOBB_REL" also counts.
            if ((s_tablename.ToUpper().IndexOf("T231JOBB_REL") > -1)) return true;

            // Reached only when none of the checks above matched.
            return false;
        }

		/* 
		 * This function is obsolete, should not be used 
		*/
		public static DataRow GetRelObjects_Old(JTDBConn.cDBConn conn, string s_table, string s_parenttype, DataRow drow, out string s_tablename)
		{
			// s_msg takes the result of each GetDataSet or DocObjectSearch call: "OK" on success,
			// otherwise the message.
			string s_msg = "OK";
			DataRow drowData = null;
			// The out value must be assigned on every path, so it starts as null and is filled
			// only once a row is found.
			s_tablename = null;
			// Each branch loads at most one table into this local data set, and the row returned
			// is taken from its first table.
			DataSet ds = new DataSet();

			// Only cDBException is caught below. Any other exception, such as an indexer throwing
			// because the relation row lacks a column, reaches the caller.
			try
			{
                // When s_parenttype is null, s_table alone picks the target, and only t121feiljob
                // and t73rel_jobbspes are handled here.
                if (s_parenttype != null && s_table != null)
                {
                    // These three job relation types read the job plan for the job in j_objectid
                    // through cJobPlan, rather than querying into ds.
                    if (s_parenttype == "DEF_JOBB" || s_parenttype == "DEF_KORR" || s_parenttype == "NC_JOBB")
                    {
                        cJobPlan jp = new cJobPlan(conn);
                        jp.GetObjectJobPlanData(cFunctions.ObjectIdToString(drow["j_objectid"]));
                        // Only the first job plan row is used; if there is none, drowData stays
                        // null.
                        if (jp.DSObject.Tables["t100jobbplan"].Rows.Count > 0)
                        {
                            drowData = jp.DSObject.Tables["t100jobbplan"].Rows[0];
                            // On this path ds stays empty, so the check after the branches leaves
                            // this row and table name in place.
                            s_tablename = "t100jobbplan";
                        }
                        // Dispose is reached only when the calls above do not throw.
                        jp.Dispose();
                    }
                    else if (s_parenttype.Length > 9 && s_parenttype.Substring(5, 5) == "SERIE")
                    {
                        // The SERIE test reads characters 5 to 9 and so needs at least 10
                        // characters; "DOCR_SERIE", for example, has "SERIE" at index 5. Only
                        // OBJEKT_REL tables are handled, with objectid2 as the document key.
                        if (s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
                        {
                            // DocObjectSearch fills ds. A non-OK result becomes a cDBException,
                            // and the catch then ends the method with null.
                            if ((s_msg = cDocument.DocObjectSearch(conn, ref ds, drow["objectid2"].ToString())) != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                    }
                    else if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "IMGREL")
                    {
                        // OBJEKT_REL_TEKST must be tested before OBJEKT_REL, because it also
                        // starts with OBJEKT_REL and would otherwise take that branch. The text
                        // table keeps the document key in kode_2.
                        if (s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
                        {
                            if ((s_msg = cDocument.DocObjectSearch(conn, ref ds, drow["kode_2"].ToString())) != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                        else if (s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
                        {
                            // Plain OBJEKT_REL tables give the document by objectid2.
                            if ((s_msg = cDocument.DocObjectSearch(conn, ref ds, drow["objectid2"].ToString())) != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                        else
                        {
                            // Any other table must have dok_ref and rev columns. The document is
                            // matched on both, with each single quote doubled inside the quoted
                            // values.
                            if ((s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "'"
                                + " and rev = '" + drow["rev"].ToString().Replace("'", "''") + "')")) != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                    }
                    else if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "DOCREL")
                    {
                        // DOCREL tests the tables in the same order as IMGREL above.
                        if (s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
                        {
                            if ((s_msg = cDocument.DocObjectSearch(conn, ref ds, drow["kode_2"].ToString())) != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                        else if (s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
                        {
                            if ((s_msg = cDocument.DocObjectSearch(conn, ref ds, drow["objectid2"].ToString())) != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                        else
                        {
                            // Without the REVISJON module the exact revision is fetched; with it,
                            // only dok_ref is matched.
                            if (!JTLib.cStartData.CheckModule("REVISJON"))
                            {
                                s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                    + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "'"
                                    + " and rev = '" + drow["rev"].ToString().Replace("'", "''") + "')");
                            }
                            else
                            {
                                s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                    + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "')");
                            }

                            // Both query forms share this check.
                            if (s_msg != "OK")
                            {
                                cDBException err = new cDBException(s_msg);
                                throw (err);
                            }
                        }
                    }
                    else if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "JOBREL")
                    {
                        // JOBREL rows read the job from t24jobb_historikk by objectid. The
                        // ObjectIdToString result goes into the SQL without quotes, while text
                        // keys elsewhere are quoted.
                        if ((s_msg = conn.GetDataSet(ref ds, "t24jobb_historikk", cJob.JobSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["objectid"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "JSREL_A")
                    {
                        // JSREL_A and JSREL_B read opposite sides of the same pair: JSREL_A takes
                        // objectid_b, and JSREL_B takes objectid_a.
                        if ((s_msg = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["objectid_b"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "JSREL_B")
                    {
                        if ((s_msg = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["objectid_a"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "JS_RCM")
                    {
                        // JS_RCM reads the job spec by the row's own objectid.
                        if ((s_msg = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["objectid"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "RCM_JS")
                    {
                        // RCM_JS goes the other way, to the analysis by analyse_id.
                        if ((s_msg = conn.GetDataSet(ref ds, "t163rcm_analyse", cAnalysis.Select_t163rcm_analyse
                            + " where analyse_id = " + cFunctions.ObjectIdToString(drow["analyse_id"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "EQUREL")
                    {
                        // EQUREL needs at least 7 characters and reads from the utstyr table by
                        // objid.
                        if ((s_msg = conn.GetDataSet(ref ds, "utstyr", cEquipment.EquipmentSelect
                            + " where objid = " + cFunctions.ObjectIdToString(drow["objid"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "RCM_EQ")
                    {
                        // The RCM_EQ test needs only 6 characters, so "RCM_EQ" itself matches,
                        // unlike the JOBREL and EQUREL tests, which need at least 7.
                        if ((s_msg = conn.GetDataSet(ref ds, "t163rcm_analyse", cAnalysis.Select_t163rcm_analyse
                            + " where analyse_id = " + cFunctions.ObjectIdToString(drow["analyse_id"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "ART_PLANNED_S" || s_parenttype == "ART_USED_S")
                    {
                        // These two article types load a job from the same table as JOBREL.
                        if ((s_msg = conn.GetDataSet(ref ds, "t24jobb_historikk", cJob.JobSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["objectid"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "ANMODNREL")
                    {
                        // ANMODNREL and BESTORDERREL both read t09bestilling by bestref_k but take
                        // opposite sides of the row: kode_2 here, kode_1 below.
                        if ((s_msg = conn.GetDataSet(ref ds, "t09bestilling", cRelTables.Select_t09bestilling
                            + " where bestref_k = '" + drow["kode_2"].ToString().Replace("'", "''") + "'")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "BESTORDERREL")
                    {
                        if ((s_msg = conn.GetDataSet(ref ds, "t09bestilling", cRelTables.Select_t09bestilling
                            + " where bestref_k = '" + drow["kode_1"].ToString().Replace("'", "''") + "'")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_parenttype == "RESONSTORE")
                    {
                        // RESONSTORE reads t45reserve_del, with resdel_k as a quoted text key.
                        if ((s_msg = conn.GetDataSet(ref ds, "t45reserve_del", cRelTables.Select_t45reserve_del
                            + " where resdel_k = '" + drow["resdel_k"].ToString().Replace("'", "''") + "'")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                }
                else if (s_parenttype == null && s_table != null)
                {
                    // Table names are compared in lower case, so any casing of t121feiljob
                    // matches.
                    if (s_table.ToLower() == "t121feiljob")
                    {
                        if ((s_msg = conn.GetDataSet(ref ds, "t24jobb_historikk", cJob.JobSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["j_objectid"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                    else if (s_table.ToLower() == "t73rel_jobbspes")
                    {
                        // t73rel_jobbspes takes objectid_b, the same side JSREL_A uses.
                        if ((s_msg = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect
                            + " where objectid = " + cFunctions.ObjectIdToString(drow["objectid_b"]) + "")) != "OK")
                        {
                            cDBException err = new cDBException(s_msg);
                            throw (err);
                        }
                    }
                }

                // The first row of the first table loaded is used; when nothing is found, null is
                // returned and s_tablename stays null.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					// The table name is the one given to GetDataSet or DocObjectSearch in the
					// branch that ran.
					s_tablename = ds.Tables[0].TableName;
					drowData = ds.Tables[0].Rows[0];
				}
			}

			catch (cDBException)
			{}

			// Returns null when a cDBException was caught or no branch loaded a row. The exception
			// is the job plan path, which sets drowData directly.
			return drowData;
		}

		/// <summary>
		/// Works out an object type code and id from the relation row, then looks the object up
		/// through cObject.GetObjectData. A document loaded directly into ds takes precedence over
		/// that lookup.
		/// </summary>
		public static DataRow GetRelObjects(JTDBConn.cDBConn conn, string s_table, string s_parenttype, DataRow drow, out string s_tablename)
		{
			// s_msg takes the result of each query call made on the document paths.
			string s_msg = "OK";
			DataRow drowData = null;
			s_tablename = null;
			DataSet ds = new DataSet();
            string docref;
            // objtype and objid start as empty strings and are what the final GetObjectData call
            // receives unless a branch changes them. objtype may also end up null.
            string objtype="", objid="";
            // s_tab is used only on the JOBREL path.
            string s_tab;

			// Only cDBException is caught. Other exceptions, such as an indexer throwing on a
			// missing column, go to the caller.
			try
			{
                // A non-null type with a null s_table matches neither this test nor the one below.
                // In that case GetObjectData is called with an empty type and id.
                if (s_parenttype != null && s_table != null)
                {
                    // These three job relation types give type "J" and take the id from
                    // j_objectid.
                    if (s_parenttype == "DEF_JOBB" || s_parenttype == "DEF_KORR" || s_parenttype == "NC_JOBB")
                    {
                        objtype = "J";
                        objid = drow["j_objectid"].ToString();
                    }
                    else if (s_parenttype.Length > 9 && s_parenttype.Substring(5, 5) == "SERIE")
                    {
                        // The SERIE case gives type "D" with the id from objectid2 and loads
                        // nothing here.
                        objtype = "D";
                        objid = drow["objectid2"].ToString();
                    }
                    else if ((s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "IMGREL") || (s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "DOCREL"))
                    {
                        // For the DOCREL_D types the document is on side one, so the object to
                        // find is on the side given by kode_1 or objectid1, and its type comes
                        // from the prefix of reltype.
                        if (s_parenttype == "DOCREL_D" || s_parenttype == "DOCREL_D_T")
                        {
                            // On the text table the object code is in kode_1, and the reltype
                            // prefix gives the type; a reltype starting with "ANM", for example,
                            // gives "ANMODN". If the table is neither kind, objtype and objid stay
                            // empty.
                            if (s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
                            {
                                objid = drow["kode_1"].ToString();
                                string strrelcode = drow["reltype"].ToString();

                                // Prefixes are tested in order and the first match wins.
                                // StartsWith is case-sensitive, so a lower-case reltype falls
                                // through to null.
                                if (strrelcode.StartsWith("RESDEL"))
                                {
                                    objtype = "RESDEL";
                                }
                                else if (strrelcode.StartsWith("ANM"))
                                {
                                    objtype = "ANMODN";
                                }
                                else if (strrelcode.StartsWith("BO"))
                                {
                                    objtype = "BESTORDER";
                                }
                                else if (strrelcode.StartsWith("PARKOBJ"))
                                {
                                    objtype = "PARKOBJ";
                                }
                                else if (strrelcode.StartsWith("TOOL_DOC"))
                                {
                                    objtype = "TOOL";
                                }
                                else
                                {
                                    // A null type is passed when reltype has no known prefix.
                                    objtype = null;
                                }
                            }
                            else if (s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
                            {
                                // On plain OBJEKT_REL the id is in objectid1, and a reltype
                                // starting with "DEF" gives type "F".
                                objid = drow["objectid1"].ToString();
                                string strrelcode = drow["reltype"].ToString();

                                if (strrelcode.StartsWith("ANA"))
                                {
                                    objtype = "ANALYSE";
                                }
                                else if (strrelcode.StartsWith("DEF"))
                                {
                                    objtype = "F";
                                }
                                else if (strrelcode.StartsWith("TEK"))
                                {
                                    objtype = "EXTOBJ";
                                }
                                else
                                {
                                    objtype = null;
                                }
                            }
                        }
                        else
                        {
                            // For the remaining IMGREL and DOCREL types the target is a document.
                            // Most branches below change objtype again.
                            objtype = "D";
                            // On the text table objtype ends up null in both REVISJON cases, with
                            // the id from kode_2. GetObjectData therefore gets a null type unless
                            // the dynamic-link query below fills ds.
                            if (s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
                            {
                                if (!JTLib.cStartData.CheckModule("REVISJON"))
                                {
                                    objid = drow["kode_2"].ToString();
                                    objtype = null;
                                }
                                else
                                {
                                    objid = drow["kode_2"].ToString();
                                    objtype = null;
                                }

                                // This second module test decides only whether the dynamic link is
                                // followed.
                                if (!JTLib.cStartData.CheckModule("REVISJON"))
                                {
                                    // With a dynamic link (dyn_knytning = "J"), the newest
                                    // revision with the same dok_ref is loaded, ordered by rev
                                    // descending, instead of the linked revision itself.
                                    if (drow.Table.Columns.Contains("dyn_knytning") && drow["dyn_knytning"].ToString() == "J")
                                    {
                                        // docref starts empty and is filled through ref by GetText
                                        // with the dok_ref of the linked document.
                                        docref = "";
                                        // The s_msg result of GetText is overwritten by the next
                                        // call, so a failed lookup only shows as an empty docref.
                                        s_msg = conn.GetText("select dok_ref from t110dok_dokument where objectid='" + (objid ?? "").Replace("'", "''") + "'", ref docref);

                                        // Because of order by rev desc, the newest revision comes
                                        // first, and only that first row is returned below.
                                        s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                            + " and (dok_ref = '" + (docref ?? "").Replace("'", "''") + "') order by rev desc");
                                    }
                                }
                            }
                            else if (s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
                            {
                                // The id is read from objectid2 when the row has it, otherwise
                                // from kode_2. If neither column exists, objid stays "".
                                if (drow.Table.Columns.Contains("objectid2"))
                                {
                                    objid = drow["objectid2"].ToString();
                                }
                                else if (drow.Table.Columns.Contains("kode_2"))
                                {
                                    objid = drow["kode_2"].ToString();
                                }
                                // The same dynamic-link rule as for the text table, using the id
                                // just read.
                                if (!JTLib.cStartData.CheckModule("REVISJON"))
                                {
                                    if (drow.Table.Columns.Contains("dyn_knytning") && drow["dyn_knytning"].ToString() == "J")
                                    {
                                        docref = "";
                                        // The same two-step lookup as above: first the dok_ref for
                                        // the id, then every revision of that dok_ref.
                                        s_msg = conn.GetText("select dok_ref from t110dok_dokument where objectid='" + (objid ?? "").Replace("'", "''") + "'", ref docref);

                                        s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                            + " and (dok_ref = '" + (docref ?? "").Replace("'", "''") + "') order by rev desc");
                                    }
                                }

                                // objtype is null whether or not the dynamic link loaded a
                                // document; when ds holds a row, the type is not used.
                                objtype = null;
                            }
                            else
                            {
                                // For any other table the document is found from the row's own
                                // dok_ref and rev columns. If the query returns no row,
                                // GetObjectData gets an empty type.
                                objtype = "";
                                // With the REVISJON module active, a DOCREL match is on dok_ref
                                // alone, so any revision may come first; without it, rev is
                                // matched too, unless the link is dynamic.
                                if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "DOCREL")
                                {
                                    if (!JTLib.cStartData.CheckModule("REVISJON"))
                                    {
                                        if (drow.Table.Columns.Contains("dyn_knytning") && drow["dyn_knytning"].ToString() == "J")
                                        {
                                            // A dynamic link loads every revision of dok_ref,
                                            // newest first.
                                            s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                                + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "') order by rev desc");
                                        }
                                        else
                                        {
                                            // A fixed link loads only the exact dok_ref and rev
                                            // pair.
                                            s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                                + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "'"
                                                + " and rev = '" + drow["rev"].ToString().Replace("'", "''") + "')");
                                        }
                                    }
                                    else
                                    {
                                        s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                            + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "')");
                                    }

                                    // A failed query throws, and the method ends with null.
                                    if (s_msg != "OK")
                                    {
                                        cDBException err = new cDBException(s_msg);
                                        throw (err);
                                    }
                                }
                                else
                                {
                                    // IMGREL on other tables always matches both dok_ref and rev,
                                    // whatever the REVISJON module state.
                                    if ((s_msg = conn.GetDataSet(ref ds, "t110dok_dokument", cDocument.DocSelectText
                                        + " and (dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "'"
                                        + " and rev = '" + drow["rev"].ToString().Replace("'", "''") + "')")) != "OK")
                                    {
                                        cDBException err = new cDBException(s_msg);
                                        throw (err);
                                    }
                                }
                            }
                        }
                    }
                    else if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "JOBREL")
                    {
                        // A JOBREL id may point to a job or to a job spec, so the table that holds
                        // the id decides the type.
                        s_tab = cObject.GetObjectTable(conn, drow["objectid"].ToString());
                        // The table name is compared in lower case; any other table gives "J".
                        if (s_tab.ToLower() == "t29jobb_spesifikasjon")
                            objtype = "JS";
                        else
                            objtype = "J";

                        objid = drow["objectid"].ToString();
                    }
                    else if (s_parenttype == "JSREL_A")
                    {
                        // JSREL_A and JSREL_B both give "JS" but read opposite columns: objectid_b
                        // here, objectid_a below.
                        objtype = "JS";
                        objid = drow["objectid_b"].ToString();
                    }
                    else if (s_parenttype == "JSREL_B")
                    {
                        objtype = "JS";
                        objid = drow["objectid_a"].ToString();
                    }
                    else if (s_parenttype == "JS_RCM" || s_parenttype == "ART_ARTJS")
                    {
                        // JS_RCM and ART_ARTJS both treat the row's objectid as a job spec.
                        objtype = "JS";
                        objid = drow["objectid"].ToString();
                    }
                    else if (s_parenttype == "RCM_JS")
                    {
                        // RCM_JS and RCM_EQ both lead to an analysis by analyse_id.
                        objtype = "ANALYSE";
                        objid = drow["analyse_id"].ToString();
                    }
                    else if (s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "EQUREL")
                    {
                        // EQUREL needs at least 7 characters and gives "U" with the id from objid.
                        objtype = "U";
                        objid = drow["objid"].ToString();
                    }
                    else if (s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "RCM_EQ")
                    {
                        // RCM_EQ matches from 6 characters up, so "RCM_EQ" itself is included.
                        objtype = "ANALYSE";
                        objid = drow["analyse_id"].ToString();
                    }
                    else if (s_parenttype == "ART_PLANNED_S" || s_parenttype == "ART_USED_S")
                    {
                        // Both article types point at a job through objectid.
                        objtype = "J";
                        objid = drow["objectid"].ToString();
                    }
                    else if (s_parenttype == "ANMODNREL")
                    {
                        // ANMODNREL takes kode_2 and BESTORDERREL below takes kode_1, opposite
                        // sides of the row.
                        objtype = "ANMODN";
                        objid = drow["kode_2"].ToString();
                    }
                    else if (s_parenttype == "BESTORDERREL")
                    {
                        objtype = "BESTORDER";
                        objid = drow["kode_1"].ToString();
                    }
                    else if (s_parenttype == "RESONSTORE")
                    {
                        // RESONSTORE uses resdel_k as the id.
                        objtype = "RESDEL";
                        objid = drow["resdel_k"].ToString();
                    }
                }
                else if (s_parenttype == null && s_table != null)
                {
                    // With no parent type, the table name alone decides, compared in lower case.
                    if (s_table.ToLower() == "t121feiljob")
                    {
                        objtype = "J";
                        objid = drow["j_objectid"].ToString();
                    }
                    else if (s_table.ToLower() == "t73rel_jobbspes")
                    {
                        objtype = "JS";
                        objid = drow["objectid_b"].ToString();
                    }
                    else if (s_table.ToLower() == "t231jobb_rel")
                    {
                        // t231jobb_rel takes the job from b_objectid.
                        objtype = "J";
                        objid = drow["b_objectid"].ToString();
                    }
                }

                // Rows loaded directly here, a document for instance, take priority over the
                // general lookup by objtype and objid.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					// Only the first row is used; for the order by rev desc queries, that is the
					// newest revision.
					s_tablename = ds.Tables[0].TableName;
					drowData = ds.Tables[0].Rows[0];
				}
                else
                {
                    // drowData is cleared before it is passed by ref, so GetObjectData starts from
                    // null.
                    drowData = null;
                    // Reached with objid "" when no branch matched; what is returned then depends
                    // on GetObjectData.
                    s_tablename = cObject.GetObjectData(conn, objid, ref drowData, true, s_table, objtype);
                }
			}
			catch (cDBException)
			{}

			// Still null if a cDBException was caught before a row was set, and s_tablename is
			// then null too.
			return drowData;
		}
	}
}
