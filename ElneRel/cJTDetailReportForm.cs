/*
 * Builds a DevExpress detail report for one or more tree nodes, for a named special report or for
 * a stored user query, and sends it to preview, printer, file or an in-memory PDF. The constructor
 * stores its arguments and then calls RunDetailReport at once, so DetReport, MSPdfFile and
 * RepStatus are meant to be read after construction. RunDetailReport calls CreateOneReport for
 * each node. That method fills the shared dbval_object through SetDataObject, which first tries
 * GetDataForSpecialReport for names beginning "DET_". It then picks a layout category and variant
 * and wraps a cReportDetPanel in a cJTDetailReport. Pages of later nodes are appended to the first
 * report, which alone gets the extra group and footer bands, and related documents gathered while
 * loading can be printed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using FDVLib;
using FDVSQL;

using CommonLibraries.DatabaseManager;

using MIMEZAUserMessage;
using JTReports;

namespace ElneRel
{
    public class cJTDetailReportForm
    {
        /// <summary>
        /// Column and table names for the loaded object. SetDataObject resets them to these
        /// defaults for each node and then lets cObject.GetDBValObject overwrite them by reference.
        /// </summary>
        private string s_objid_field = "objectid";
        private string s_parentobjid_field = "parent_objectid";
        private string s_name_field = "navn";
        private string s_code_field = "navn";
        private string s_objecttablename = "objekter";
        /// <summary>
        /// Nodes to report on. The first becomes jtstartnode, and each later one is built
        /// separately and appended as extra pages.
        /// </summary>
        private ArrayList al_repnodes;
        /// <summary>
        /// Panel of the report built most recently. CreateOneReport reassigns it for every node, so
        /// after a multi-node run repe_AfterPrint sees the last node's panel.
        /// </summary>
        private cReportDetPanel reppan;
        /// <summary>
        /// The report that is shown or exported. DetReport returns it, which is how the
        /// "ReturnReport" output mode hands it back.
        /// </summary>
        private cJTDetailReport repe;
        /// <summary>
        /// Set only for output modes beginning with "MemoryStream".
        /// </summary>
        private MemoryStream mspdf;
        private bool b_landscape;
        /// <summary>
        /// Output mode string, such as "Preview", "Print", or "File" followed by a file name.
        /// </summary>
        private string s_output;
        private DatabaseHandler conn;
        /// <summary>
        /// Data object for the node being built. SetDataObject, CreateOneReport and the band
        /// builders all share it, and the bands bind to its DSObject.
        /// </summary>
        private cObject dbval_object;
        private bool b_showwaitmessage = true;
        /// <summary>
        /// Stays "OK" unless RunDetailReport catches an exception; it then holds that exception's
        /// message.
        /// </summary>
        private string s_repstatus = "OK";

        /// <summary>
        /// Fallback title, used only when no title was found for the data.
        /// </summary>
        private string s_repheader;
        private string s_repname;
        private ArrayList al_where;
        private ArrayList al_sort;
        private Hashtable ht_userparams;

        private cNodeType jtstartnode;
        private string s_title;

        /// <summary>
        /// Set in the constructor when there is any where or sort entry. RunDetailReport then
        /// attaches a parameter form.
        /// </summary>
        bool b_paramexists = false;
        /// <summary>
        /// Set when RepPrintRelatedDocuments is given. al_reldocsforprint is created only in that
        /// case, and SetDataObject fills it with object ids that are printed after the report.
        /// </summary>
        bool b_printreldocs = false;
        ArrayList al_reldocsforprint;

        /// <summary>
        /// Cleared on the special-report path, so CreateOneReport builds a report even when
        /// ObjectFound is false.
        /// </summary>
        bool b_isobjectreport = true;

        /// <summary>
        /// Cleared for job objects when RepShowHours is present and not exactly "True".
        /// </summary>
        bool b_showesthours = true;

        /// <summary>
        /// Loads the data for the report named by s_repname into dbval_object and returns false
        /// when nothing could be loaded. Seven fixed codes each map to their own report class,
        /// built from al_where and al_sort. For those, the title is the localized name of the
        /// objekter row with code "LS_" plus the report name. Any other name is looked up as a
        /// stored user query. Database errors and other exceptions are swallowed and become false,
        /// so the caller falls back to an ordinary object.
        /// </summary>
        private bool GetDataForSpecialReport(ref cNodeType jtnode)
        {
            bool b_ok = true;
            string s_res = "OK";

            try
            {
                // The node is marked as a USRREP report before any loading, so it stays changed
                // even when this method returns false.
                jtnode.ObjectCategory = "USRREP";
                jtnode.ObjectCatType = s_repname;
                b_isobjectreport = false;
                if (s_repname == "DET_NEXTW")
                {
                    dbval_object = new cReportNextWeek(conn, al_where, al_sort);
                    // The title column is chosen by language suffix: with suffix X the query reads
                    // navn_X.
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else if (s_repname == "DET_PERI")
                {
                    dbval_object = new cReportJobsPeriod(conn, al_where, al_sort);
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else if (s_repname == "DET_EQHIST")
                {
                    dbval_object = new cReportHistoryOneObject(conn, al_where, al_sort);
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else if (s_repname == "DET_HIST")
                {
                    dbval_object = new cReportHistoryPeriod(conn, al_where, al_sort);
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else if (s_repname == "DET_FURE")
                {
                    dbval_object = new cRepFutureResources(conn, al_where, al_sort);
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else if (s_repname == "DET_EQUI")
                {
                    dbval_object = new cReportEquipmentList(conn, al_where, al_sort);
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else if (s_repname == "DET_PSUM")
                {
                    dbval_object = new cRepPersKatSum(conn, al_where, al_sort);
                    s_res = conn.GetText("select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                else
                {
                    // Looks up a stored user query. s_sporid stays "0" when no row matches, and
                    // the name is quote-doubled because it comes from the caller.
                    string s_sporid = "0";
                    s_res = conn.GetText("select indeks from brukersporringer where kategori = 'USRREP' and objvariant = '" + s_repname.Replace("'", "''") + "'",
                                         ref s_sporid);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);

                    // Both "0" and "NOTVALID" mean there is no usable query. dbval_object then
                    // stays null and the method returns false.
                    if (s_sporid != "0" && s_sporid != "NOTVALID")
                    {
                        cUserQuery uq = new cUserQuery(conn, s_sporid);

                        string s_SQL = "";
                        if (uq.QueryFound)
                        {
                            DataRow dwqrow = uq.DSObject.Tables["brukersporringer"].Rows[0];
                            s_SQL = uq.SQLText;
                            if (s_SQL.Length > 0)
                            {
                                // Each panel criterion fills its placeholder, with the field name
                                // lowercased. Field "Dato" with value "O'Hara" replaces p_dato_p
                                // by O''Hara. A null value deletes the placeholder, because
                                // String.Replace treats a null replacement as empty.
                                for (int it = 0; it < al_where.Count; it++)
                                {
                                    cObject.PanQuery panq = (cObject.PanQuery) al_where[it];
                                    string s_value = panq.fieldvalue == null ? null : panq.fieldvalue.Replace("'", "''");
                                    s_SQL = s_SQL.Replace("p_" + panq.fieldname.ToLower() + "_p", s_value);
                                }
                            }

                            // A plain cObject only carries the query result; it is flagged
                            // CallFromReport like the other report data objects.
                            dbval_object = new cObject();
                            dbval_object.CallFromReport = true;

                            DataSet ds_sporing;
                            ds_sporing = new DataSet();
                            s_res = conn.GetDataSet(ds_sporing, uq.ObjectTableName, s_SQL);
                            if (s_res != "OK")
                                throw new DatabaseException(s_res);

                            dbval_object.DSObject = ds_sporing;
                        }
                    }
                }
                // SetDataObject reset dbval_object to null before calling this method, so null
                // here means no branch produced data.
                if (dbval_object == null)
                {
                    b_ok = false;
                }
                else
                {
                    jtnode.ObjectCategory = "USRREP";
                    jtnode.ObjectCatType = s_repname;
                    b_isobjectreport = false;
                    // Special reports are not tied to one object, so the id is fixed at "0".
                    dbval_object.ObjectID = "0";
                }
            }
            catch (DatabaseException)
            {
                b_ok = false;
            }
            catch (Exception)
            {
                b_ok = false;
            }
            return b_ok;
        }
        /// <summary>
        /// Chooses and fills dbval_object for a node and sets s_title. A name beginning "DET_"
        /// tries the special-report path first. If that fails, the node's category becomes the text
        /// after the prefix, so "DET_U" falls back to category "U". The fallback, and any node
        /// without a DET_ name, loads a normal object through cObject.GetDBValObject. It then
        /// gathers related documents, adds condition readings for jobs and picks a title.
        /// </summary>
        private void SetDataObject(ref cNodeType jtnode)
        {
            // Clearing first lets GetDataForSpecialReport tell that no data was loaded.
            dbval_object = null;
            bool b_ok = false;
            if (s_repname != null && s_repname.StartsWith("DET_"))
            {
                b_ok = GetDataForSpecialReport(ref jtnode);
                if (b_ok)
                {
                    // Special-report classes supply their own table name, which CreateOneReport
                    // passes on as the report table.
                    s_objecttablename = dbval_object.ObjectTableName;
                }
                else 
                {
                    jtnode.ObjectCategory = s_repname.Substring(4);
                }
            }
            if (!b_ok)
            {
                string s_objtype = "";
                string s_objectid = "0";
                int i_objectlevel = 1;
                if (jtnode != null)
                {
                    s_objtype = jtnode.ObjectCategory;
                    if (s_objtype == null)  // normalt bruk det som ligger i jtpubl
                        s_objtype = jtnode.ObjectCategory;
                    if (s_objtype == jtnode.ObjectCategory)
                        i_objectlevel = jtnode.NodeLevel;
                    // The node code becomes the object id set on the data object below.
                    s_objectid = jtnode.NodeCode;
                }

                // Defaults are restored for each node because GetDBValObject may have changed them
                // by reference for an earlier node.
                s_objecttablename = "objekter";
                s_objid_field = "objectid";
                s_parentobjid_field = "parent_objectid";
                s_name_field = "navn";
                s_code_field = "navn";
                // henter inn och inn data for objektet i ett datasett 
                cObject.GetDBValObject(conn, true, ref dbval_object, ref s_objecttablename, jtnode.ObjectCategory, jtnode.NodeLevel,
                                        ref s_code_field, ref s_name_field, ref s_objid_field, ref s_parentobjid_field, jtnode, "Get");
                dbval_object.CallFromReport = true;
                // vil helst hente data från cNodeType 
                if (!dbval_object.GetNodeData(jtnode))
                {
                    // hvis det ikke funkar hentes data som normalt 
                    dbval_object.GetData(jtnode.NodeCode);
                }
                // A level of -99 is mapped to level 1.
                if (i_objectlevel == -99)
                    i_objectlevel = 1;

                // These assignments overwrite what the load put on the object. The report then
                // sees the node's category, level and id, and the table and field names resolved
                // by GetDBValObject.
                dbval_object.ObjectCategory = s_objtype;
                dbval_object.ObjectLevel = i_objectlevel;
                dbval_object.ObjectID = s_objectid;

                dbval_object.ObjectTableName = s_objecttablename;
                dbval_object.ObjectFieldName = s_objid_field;
                dbval_object.ObjectParentFieldName = s_parentobjid_field;
                dbval_object.NameFieldName = s_name_field;
                dbval_object.CodeFieldName = s_code_field;
                dbval_object.CallingNode = jtnode;
                // Related documents are gathered from the loaded tables, matched by table-name
                // prefix in lower case.
                if (b_printreldocs && dbval_object.DSObject != null)
                {
                    foreach (DataTable dt in dbval_object.DSObject.Tables)
                    {
                        // Tables starting with t114dok_utstyr are skipped outright.
                        if (dt.TableName.ToLower().StartsWith("t114dok_utstyr"))
                        {
                            continue;
                        }
                        // Job document rows count only when column skriv_ut is "J". Their dok_ref,
                        // rev and dyn_knytning are resolved to a document object id, and an empty
                        // id is dropped.
                        if (dt.TableName.ToLower().StartsWith("t132dok_jobb"))
                        {
                            foreach (DataRow dwrel in dt.Rows)
                            {
                                if (dt.Columns.Contains("skriv_ut") && dwrel["skriv_ut"].ToString() == "J")
                                {
                                    string s_docobjid = cDocument.GetDocumentObjectid(conn, dwrel["dok_ref"].ToString(), dwrel["rev"].ToString(), dwrel["dyn_knytning"].ToString());
                                    if (s_docobjid.Length > 0)
                                        al_reldocsforprint.Add(s_docobjid);
                                }
                            }
                            continue;
                        }
                        // Relation rows whose reltype ends in "_DOC" add their target, taken from
                        // objectid2 or, when that column is absent, from kode_2. Duplicates are
                        // not filtered.
                        if (dt.TableName.ToLower().StartsWith("objekt_rel"))
                        {
                            if (dt.Columns.Contains("reltype"))
                            {
                                foreach (DataRow dwrel in dt.Rows)
                                {
                                    if (dwrel["reltype"].ToString().EndsWith("_DOC"))
                                    {
                                        if (dt.Columns.Contains("objectid2"))
                                            al_reldocsforprint.Add(dwrel["objectid2"].ToString());
                                        else if (dt.Columns.Contains("kode_2"))
                                           al_reldocsforprint.Add(dwrel["kode_2"].ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                // Job objects (category "J") read two user parameters. Both comparisons are
                // case-sensitive: "True" for the hours flag and "true" for condition readings.
                if (jtnode.ObjectCategory == "J")
                {
                    if (ht_userparams != null && ht_userparams.Count > 0)
                    {
                        if (ht_userparams.ContainsKey("RepShowHours") && ht_userparams["RepShowHours"].ToString() != "True")
                            b_showesthours = false;
                        if (ht_userparams.ContainsKey("RepPrintConditionReadings") && ht_userparams["RepPrintConditionReadings"].ToString() == "true")
                        {
                            // tilstandsavlesninger
                            DataSet dsTilstAvles = dbval_object.DSObject;
                            // A new table tils_avlesninger is added to the job's own DataSet, so
                            // report bands can bind readings next to the job tables. The loop
                            // below reads the rows of t161tilstander_verdi_t from that same
                            // DataSet.
                            DataTable dtTilsAvles = new DataTable("tils_avlesninger");
                            dtTilsAvles.Columns.Add(new DataColumn("job_objectid", System.Type.GetType("System.Int32")));
                            dtTilsAvles.Columns.Add(new DataColumn("tilst_objectid", System.Type.GetType("System.Int32")));
                            dtTilsAvles.Columns.Add(new DataColumn("avlest_dato", System.Type.GetType("System.DateTime")));
                            dtTilsAvles.Columns.Add(new DataColumn("avlest_av", System.Type.GetType("System.String")));
                            dtTilsAvles.Columns.Add(new DataColumn("verdi", System.Type.GetType("System.Double")));
                            dtTilsAvles.Columns.Add(new DataColumn("verdi_tekst", System.Type.GetType("System.String")));
                            dsTilstAvles.Tables.Add(dtTilsAvles);
                            foreach (DataRow dwTilsAvles in dsTilstAvles.Tables["t161tilstander_verdi_t"].Rows)
                            {
                                // For each condition row, this selects its readings that have a
                                // date and a value, newest first. It also copies the row's
                                // aksjon_tekst_format and verdinr in as quoted constants, so every
                                // result row carries them.
                                string selectcmd = "select job_objectid, tilst_objectid, avlest_dato, avlest_av, verdi, verdi_tekst, " +
                                    "'" + dwTilsAvles["aksjon_tekst_format"].ToString().Replace("'", "''") + "' as aksjon_tekst_format, " +
                                    "'" + dwTilsAvles["verdinr"].ToString().Replace("'", "''") + "' as verdinr " +
                                    "from (select job_objectid, tilst_objectid, avlest_dato, avlest_av, verdi, verdi_tekst, " +
                                    "'" + dwTilsAvles["aksjon_tekst_format"].ToString().Replace("'", "''") + "' as aksjon_tekst_format, " +
                                    "'" + dwTilsAvles["verdinr"].ToString().Replace("'", "''") + "' as verdinr " +
                                    "from t161tilstander_verdi where tilst_objectid = " + dwTilsAvles["tilst_objectid"].ToString() +
                                    " and avlest_dato is not null and (verdi is not null or verdi_tekst is not null) order by avlest_dato desc) ";

                                // Wrapping the ordered select lets AddRowLimitation cap the rows
                                // returned; the cap comes from parameter NoOfOldCondValuesReport.
                                selectcmd = isyDBC.AddRowLimitation(selectcmd, cStartData.GetParameterAsInt("NoOfOldCondValuesReport"), "where");

                                // Each result is appended to tils_avlesninger. A failure is shown
                                // to the user and the loop goes on with the next condition.
                                string s_tilsres = conn.GetDataSet(dsTilstAvles, "tils_avlesninger", selectcmd);
                                if (s_tilsres != "OK")
                                {
                                    cUserMessage.ShowMessage(s_tilsres);
                                }
                            }
                        }
                    }
                }
                // The title text is looked up by node type, with separate keys for request orders,
                // PRKSKJ job specifications and documents. For example, a DOC node with
                // ObjectCatType2 of 3 looks up "DOC3".
                if (jtnode.NodeType == "BESTORDER" && jtnode.NodeEvent == "Request")
                {
                    s_title = cFunctions.GetFormText("Get", "REQUESTQUOTE");
                }
                else if (jtnode.NodeType == "JOBBSPES" && jtnode.ObjectCatType == "PRKSKJ")
                {
                    s_title = cFunctions.GetFormText("Get", "PRKSKJ");
                }
                else if (jtnode.NodeType == "DOC")
                {
                    s_title = cFunctions.GetFormText("Get", "DOC" + jtnode.ObjectCatType2.ToString());
                }
                else
                {
                    s_title = cFunctions.GetFormText("Get", jtnode.NodeType.ToUpper());
                }
             }
        }

        /// <summary>
        /// Loads the data for one node through SetDataObject and turns it into a cJTDetailReport.
        /// It returns null when an object report's object was not found. The layout key starts as
        /// the object's own category, level and variant and is adjusted per category below; a
        /// SHOWREPORT node can then override it. Image id and code come from category-specific
        /// tables and go to the panel. The conn parameter hides the field of the same name.
        /// </summary>
        private cJTDetailReport CreateOneReport(DatabaseHandler conn, ref cNodeType jtnode)
        {
            string s_msg = null;
            SetDataObject(ref jtnode);

            // An object without a variant uses the "STD" layout.
            string s_rep_variant = dbval_object.ObjectVariant;
            if (s_rep_variant == null)
                s_rep_variant = "STD";

            string s_rep_cat = dbval_object.ObjectCategory;
            string s_rep_level = dbval_object.ObjectLevel.ToString();
            string s_rep_tablename = s_objecttablename;
            string s_imageid = "0";
            string s_code = "";
            string s_season = "";

            if (dbval_object.ObjectCategory == "J")
            {
                // An estimated job is laid out as a job specification report.
                if (jtnode.NodeType == "ESTIMATEDJOB")
                {
                    s_rep_cat = "JS";
                    s_rep_variant = "REPORT";
                }
                else
                {
                    // Executed jobs use history data. The jobbspes_k value of the first
                    // t24jobb_historikk row decides the variant, and the title becomes the history
                    // text.
                    if (((WELDEBEX.cJob)dbval_object).IsExecuted())
                    {
                        string s_jobkat = "";
                        if (dbval_object.DSObject.Tables["t24jobb_historikk"] != null && dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
                            s_jobkat = dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
                        // Variant JSPRKSKJU, or a category containing "+++" but not "++++", gives
                        // UTFARB. For example, "A+++" gives UTFARB while "A++++" gives HISTORY.
                        if (s_rep_variant == "JSPRKSKJU" || (s_jobkat.Contains("+++") && !s_jobkat.Contains("++++")))
                            s_rep_variant = "UTFARB";
                        else
                            s_rep_variant = "HISTORY";
                        s_title = cJTApplicationText.GetUserMessage("GetHISTORY");
                    }
                    else
                    {
                        s_rep_variant = "REPORT";
                    }
                    // A planned job gets no message. A job that is neither planned nor executed
                    // carries the NOTREADYJOB message into the report.
                    if (((WELDEBEX.cJob)dbval_object).IsPlanned())
                        s_msg = null;
                    else if (!((WELDEBEX.cJob)dbval_object).IsExecuted())
                        s_msg = cJTApplicationText.GetUserMessage("NOTREADYJOB");
                }
            }
            else if (dbval_object.ObjectCategory == "BESTORDER")
            {
                if (jtnode.NodeEvent == "Request")
                    s_rep_variant = "REP_REQ";
                else if (jtnode.NodeEvent == "Bestorder")
                    s_rep_variant = "REP_ORD";
            }
            else if (dbval_object.ObjectCategory == "ANALYSE")
            {
                if (jtnode.ObjectCatType == "RCM")
                {
                    s_rep_cat = "RCM";
                    s_rep_variant = "REPORT";
                }
            }
            else if (dbval_object.ObjectCategory == "JS")
            {
                if (jtnode.ObjectCatType != null && jtnode.ObjectCatType.Length > 0)
                {
                    if (jtnode.ObjectCatType == "PRKSKJ")
                    {
                        s_rep_variant = "REPORT_PRKSKJ";
                        // The code is read from the first row, and only when the taskproc_code
                        // column exists.
                        if (dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Columns.Contains("taskproc_code"))
                        {
                            s_code = dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"].ToString();
                        }
                    }
                }
            }
            else if (dbval_object.ObjectCategory == "U")
            {
                ((WELDEBEX.cEquipment)dbval_object).AddComponentData();
                // Image id and equipment code are optional. A missing table, row or column is
                // swallowed, leaving "0" and "" in place.
                try
                {
                    s_imageid = dbval_object.DSObject.Tables["utstyr"].Rows[0]["image_id"].ToString();
                    s_code = dbval_object.DSObject.Tables["t243individ"].Rows[0]["utstyr_k"].ToString();
                }
                catch
                { }
                s_rep_variant = "REPORT";
            }
            else if (dbval_object.ObjectCategory == "PARKOBJ")
            {
                // Any exception in this block, such as a missing e_proland row or a failure adding
                // RepSeason, is swallowed. Whatever was set before it is kept.
                try
                {
                    s_imageid = dbval_object.DSObject.Tables["e_proland"].Rows[0]["image_id"].ToString();
                    // NodeEvent may carry the season after "Print_Anleggskort" (17 characters) and
                    // one separator character, so "Print_Anleggskort_Summer" gives "Summer".
                    if (jtnode.NodeEvent.StartsWith("Print_Anleggskort")) 
                    {
                        s_rep_variant = "REPORT_ANL";
                        if (jtnode.NodeEvent.Length > 17)
                        {
                            s_season = jtnode.NodeEvent.Substring(18);
                        }
                        else
                        {
                            // Without a given season, the current month decides: January, February
                            // and December are Winter, March to May Spring, June to August Summer,
                            // and September to November Autumn.
                            if (DateTime.Now.Month > 0 && DateTime.Now.Month < 3)
                                s_season = "Winter";
                            if (DateTime.Now.Month > 2 && DateTime.Now.Month < 6)
                                s_season = "Spring";
                            if (DateTime.Now.Month > 5 && DateTime.Now.Month < 9)
                                s_season = "Summer";
                            if (DateTime.Now.Month > 8 && DateTime.Now.Month < 12)
                                s_season = "Autumn";
                            if (DateTime.Now.Month > 11)
                                s_season = "Winter";
                        }
                        // The season reaches the panel through the user parameter table under the
                        // key RepSeason.
                        ht_userparams.Add("RepSeason", s_season);
                    }
                    else if (jtnode.NodeEvent == "Bestkort")
                        s_rep_variant = "REPORT_BEST";
                }
                catch
                { }
            }
            else if (dbval_object.ObjectCategory == "I")
            {
                // Document objects take the image from the first t110dok_dokument row. This line
                // is outside any try, so a missing row throws out to RunDetailReport's handler.
                s_imageid = dbval_object.DSObject.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString(); 
            }

            // A SHOWREPORT node forces its ObjectCatType as the variant when that is set. Any
            // variant other than REPORT replaces the message with an empty string.
            if (jtnode != null && jtnode.NodeProperty1 == "SHOWREPORT")
            {
                if (jtnode.ObjectCatType != null && jtnode.ObjectCatType.Length > 0)
                    s_rep_variant = jtnode.ObjectCatType;
                if (s_rep_variant != "REPORT")
                    s_msg = "";
            }

            // The panel is built from the chosen category, level, variant and table. It also
            // receives dbval_object, the landscape flag and the user parameters, and its detail
            // bands feed the report below.
            reppan = new cReportDetPanel(conn,
                                       "Get", // formstatus_unused
                                       s_rep_cat,
                                       s_rep_level,
                                       s_rep_variant,
                                       s_rep_tablename,
                dbval_object,    // Used if called from other report, otherwise null
                                       false,     // Return empty panel
                                       dbval_object.ObjectID,
                                       s_imageid,   // bildeID,
                                       s_code,      // jobbtype_koordinatorbokstav
                                       b_landscape,
                                       ht_userparams);
            ArrayList al_detbands = reppan.DetailReportBands;

            // A report is built when the object was found or when the data came from a special
            // report. Otherwise null is returned and RunDetailReport skips this node.
            if (dbval_object.ObjectFound || !b_isobjectreport)
            {
                dbval_object.AfterPrint();
                // A title found during loading wins; the caller's header is used only when none
                // was found.
                if (s_title == null || s_title.Length == 0)
                    s_title = s_repheader;
                cJTDetailReport Report = new cJTDetailReport(reppan, al_detbands, s_title, dbval_object.ObjectTableName,
                        dbval_object.DSObject, s_msg, b_landscape);
                return Report;
            }
            return null;
        }
        /*
                constructor if record only
        */
        public cJTDetailReportForm(DatabaseHandler dbconn, ArrayList al_nodes, string s_o, bool b_ls, Hashtable h_userp)
            : this(dbconn, al_nodes, s_o, b_ls, null, null, null, null, h_userp)
        {
        }

        /// <summary>
        /// Shortest overload: no special report, no criteria and no user parameters. Like every
        /// overload, it ends in the full constructor, which runs the report at once.
        /// </summary>
        public cJTDetailReportForm(DatabaseHandler dbconn, ArrayList al_nodes, string s_o, bool b_ls)
            : this(dbconn, al_nodes, s_o, b_ls, null, null, null, null, null)
        {
        }
        /*
                constructor if user query (ad hoc report)
        */
        public cJTDetailReportForm(DatabaseHandler dbconn, ArrayList al_nodes, string s_o, bool b_ls, string s_rn, string s_header,
                                  ArrayList a_where, ArrayList a_sort, Hashtable h_userp)
            : this(dbconn, al_nodes, s_o, b_ls, s_rn, s_header, a_where, a_sort, h_userp, true)
        {
        }
        /*
         
                constructor if user query (ad hoc report)
        */
        public cJTDetailReportForm(DatabaseHandler dbconn, ArrayList al_nodes, string s_o, bool b_ls, string s_rn, string s_header, ArrayList a_where, ArrayList a_sort, Hashtable h_userp, bool b_showmessage)
        {
            // All state is set before RunDetailReport is called at the end, so construction itself
            // produces the output. Callers then read DetReport, MSPdfFile or RepStatus.
            b_showwaitmessage = b_showmessage;
            b_landscape = b_ls;
            s_repheader = s_header;
            s_repname = s_rn;
            al_where = a_where;
            al_sort = a_sort;
            ht_userparams = h_userp;
            conn = dbconn;
            // A null connection falls back to the active database handler.
            if (conn == null)
                conn = ActiveDatabase.DatabaseHandler;
            al_repnodes = al_nodes;
            s_output = s_o;
            // Without nodes, an empty cNodeType is used, so there is always a start node to pass
            // to CreateOneReport.
            if (al_repnodes != null && al_repnodes.Count > 0)
                jtstartnode = (cNodeType)al_repnodes[0];
            else
                jtstartnode = new cNodeType(); 
            if ((al_where != null && al_where.Count > 0) || (al_sort != null && al_sort.Count > 0))
                b_paramexists = true;
            if (ht_userparams != null)
            {
                // Any value other than exactly "False" turns related-document printing on, "false"
                // included.
                if (ht_userparams.ContainsKey("RepPrintRelatedDocuments") && ht_userparams["RepPrintRelatedDocuments"].ToString() != "False")
                {
                    b_printreldocs = true;
                    al_reldocsforprint = new ArrayList();
                }
            }
            this.RunDetailReport();
        }
        /// <summary>
        /// Null when no report was built, or when an exception was thrown before it was assigned.
        /// </summary>
        public cJTDetailReport DetReport
        {
            get
            {
                return repe;
            }
        }

        /// <summary>
        /// Non-null only after a "MemoryStream" output, and positioned at the start.
        /// </summary>
        public MemoryStream MSPdfFile
        {
            get
            {
                return mspdf;
            }
        }
        /// <summary>
        /// For DET_FURE and DET_PSUM, groups the rows by year and then week number, and adds a
        /// footer that sums ressurser.timer per group. Other reports are left unchanged. It must
        /// run before CreateDocument so the bands appear in the generated pages. It also has to run
        /// while dbval_object still holds the first node's data, since the bindings point at its
        /// DSObject.
        /// </summary>
        private void AddGrouping()
        {
            if (s_repname == "DET_FURE" || s_repname == "DET_PSUM")
            {
                GroupHeaderBand ghf = new GroupHeaderBand();
                ghf.GroupFields.Add(new GroupField("aar"));
                ghf.GroupFields.Add(new GroupField("ukenummer"));
                ghf.Height = 40;
                ghf.Level = 0;

                repe.Bands.Add(ghf);

                cJTXRLabel xr_uke = new cJTXRLabel();
                xr_uke.Location = new Point(10, 10);
                xr_uke.Width = 60;
                xr_uke.Text = cJTApplicationText.GetUserMessage("WEEK");
                cJTXRText txb_uke = new cJTXRText();
                // Year is shown at x 80 and week at x 140, to the right of the WEEK label, both
                // bound to the ressurser table.
                txb_uke.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.ukenummer"));
                txb_uke.Name = "txb_uke";
                txb_uke.Location = new Point(140, 10);
                txb_uke.Width = 50;
                cJTXRText txb_aar = new cJTXRText();
                txb_aar.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.aar"));
                txb_aar.Name = "txb_aar";
                txb_aar.Location = new Point(80, 10);
                txb_aar.Width = 50;

                ghf.Controls.Add(xr_uke);
                ghf.Controls.Add(txb_uke);
                ghf.Controls.Add(txb_aar);

                GroupFooterBand gff = new GroupFooterBand();
                gff.Height = 40;
                gff.Level = 0;
                repe.Bands.Add(gff);
                cJTXRLabel xr_ut = new cJTXRLabel();
                xr_ut.Location = new Point(10, 10);
                xr_ut.Width = 300;
                xr_ut.Text = cJTApplicationText.GetUserMessage("TOTIMERUKE") + ":";
                cJTXRText txb_ut = new cJTXRText();
                txb_ut.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.timer"));
                txb_ut.Summary = new XRSummary();
                txb_ut.Summary.Func = SummaryFunc.Sum;
                // Running per group makes the sum start again at each change of year or week.
                txb_ut.Summary.Running = SummaryRunning.Group;
                txb_ut.Location = new Point(350, 10);
                txb_ut.Width = 200;

                gff.Controls.Add(xr_ut);
                gff.Controls.Add(txb_ut);
            }
        }
        /// <summary>
        /// For the same two reports, adds a final total of ressurser.timer that runs over the whole
        /// report rather than per group.
        /// </summary>
        private void AddReportFooter()
        {
            if (s_repname == "DET_FURE" || s_repname == "DET_PSUM")
            {
                ReportFooterBand rf = new ReportFooterBand();
                rf.Height = 40;
                repe.Bands.Add(rf);
                cJTXRLabel xr_ut = new cJTXRLabel();
                xr_ut.Location = new Point(10, 10);
                xr_ut.Width = 300;
                xr_ut.Text = cJTApplicationText.GetUserMessage("TOTIMERREP") + ":";
                cJTXRText txb_ut = new cJTXRText();
                txb_ut.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.timer"));
                txb_ut.Summary = new XRSummary();
                txb_ut.Summary.Func = SummaryFunc.Sum;
                txb_ut.Summary.Running = SummaryRunning.Report;
                txb_ut.Location = new Point(350, 10);
                txb_ut.Width = 200;

                rf.Controls.Add(xr_ut);
                rf.Controls.Add(txb_ut);
            }
        }

        /// <summary>
        /// Builds the first report and adds grouping, the parameter form, the footer and the
        /// page-count handler before generating it. It then appends the pages of each further node;
        /// those reports get none of these additions. The finished report is routed by s_output.
        /// Any exception is stored in s_repstatus and shown to the user, and the wait form is
        /// closed in finally.
        /// </summary>
        private void RunDetailReport()
        {
            JTWaitForm wf = null;
            // The wait form exists only when b_showwaitmessage is set, and every later use checks
            // the same flag.
            if (b_showwaitmessage)
                wf = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGREPORT"));
            try
            {
                if (b_showwaitmessage)
                {
                    wf.Show();
                    wf.Refresh();
                }
                if (jtstartnode != null)
                {
                    repe = CreateOneReport(conn, ref jtstartnode);
                    if (repe != null)
                    {
                        AddGrouping();
                        // Order matters: the group and footer bands and the parameter form must be
                        // in place before CreateDocument builds the pages.
                        if (b_paramexists)
                            repe.AddParameterForm(null, al_where, al_sort);
                        AddReportFooter();
                        // The handler fills the page-count fields after printing.
                        repe.AfterPrint += new EventHandler(repe_AfterPrint);
                        repe.CreateDocument();
                        // Each extra node reuses dbval_object, reppan and s_title, so after this
                        // loop they hold the last node's values.
                        if (al_repnodes != null && al_repnodes.Count > 1)
                        {
                            cJTDetailReport repnext;
                            for (int it = 1; it < al_repnodes.Count; it++)
                            {
                                cNodeType repnode = (cNodeType)al_repnodes[it];
                                repnext = CreateOneReport(conn, ref repnode);
                                if (repnext != null)
                                {
                                    repnext.CreateDocument();
                                    // Pages are appended to the first report's document; a node
                                    // that yields no report is skipped.
                                    repe.Pages.AddRange(repnext.Pages);
                                }
                            }
                        }
                    }
                    if (repe != null)
                    {
                        // Numbering across the merged pages follows the ContinuousPageNumbering
                        // start setting, compared without regard to case.
                        if (cStartData.ContinuousPageNumbering.ToUpper() == "TRUE")
                            repe.PrintingSystem.ContinuousPageNumbering = true;
                        else
                            repe.PrintingSystem.ContinuousPageNumbering = false;

                        if (s_output == "Preview")
                        {
                            repe.JTShowPreview();
                        }
                        else if (s_output == "PreviewDialog")
                        {
                            // The wait form is closed first because the preview dialog is modal;
                            // otherwise it would stay open until the dialog returns.
                            if (b_showwaitmessage)
                                wf.Close();
                            repe.ShowPreviewDialog();
                        }
                        else if (s_output == "Print")
                        {
                            repe.Print();
                        }
                        else if (s_output.StartsWith("Email"))
                        {
                            string s_mailadresses = s_output.Substring(5);
                            cUserMessage.ShowMessage("Not implemented - email to" + s_mailadresses);
                        }
                        else if (s_output.StartsWith("File"))
                        {
                            // The file name follows the "File" prefix, and its lowercased
                            // extension picks the format. For example, "Filerapport.PDF" exports a
                            // PDF to rapport.PDF.
                            string s_filename = s_output.Substring(4);
                            string s_extension = Path.GetExtension(s_filename).ToLower();
                            if (s_extension == ".pdf")
                            {
                                repe.ExportToPdf(s_filename);
                            }
                            else if (s_extension == ".html" || s_extension == ".htm")
                            {
                                repe.ExportToHtml(s_filename);
                            }
                            else if (s_extension == ".rtf")
                            {
                                repe.ExportToRtf(s_filename);
                            }
                            else
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                            }
                        }
                        else if (s_output.StartsWith("MemoryStream"))
                        {
                            // The PDF is written compressed, with low image quality, into a new
                            // stream.
                            mspdf = new MemoryStream();
                            PdfExportOptions pdfOptions = new PdfExportOptions();
                            pdfOptions.Compressed = true;
                            pdfOptions.ImageQuality = PdfJpegImageQuality.Low; // 25 %
                            repe.ExportToPdf(mspdf, pdfOptions);
                            // Rewinding lets a caller reading MSPdfFile start at the first byte.
                            mspdf.Position = 0;
                        }
                        else if (s_output == "ReturnReport")
                        {
                            // ReturnReport does no output here; the caller takes the built report
                            // from DetReport.
                            ;
                        }
                        else
                        {
                            // Any other mode falls back to a preview.
                            repe.JTShowPreview(); 
                        }
                    }
                    // Collected related documents are printed after the report, each passed its
                    // 1-based position in the list.
                    if (b_printreldocs)
                    {
                        if (al_reldocsforprint != null && al_reldocsforprint.Count > 0)
                        {
                            for (int il = 0; il < al_reldocsforprint.Count; il++)
                            {
                                FDVLib.cShowDocument.PrintDocObject(conn, al_reldocsforprint[il].ToString(), il + 1);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from building or output end here, and RepStatus then returns the message
                // instead of "OK".
                s_repstatus = e.Message;
                cUserMessage.ShowMessage(e.Message);
            }
            finally
            {
                if (b_showwaitmessage)
                    wf.Close();
            }
        }
        public string RepStatus
        {
            get
            {
                return s_repstatus;
            }
        }
        /// <summary>
        /// After printing, every report field whose control tag has validate type NO_PAGES gets
        /// repe's total page count, which includes pages appended from further nodes. The fields
        /// are taken from reppan, the panel of the last node built.
        /// </summary>
        private void repe_AfterPrint(object sender, EventArgs e)
        {
            if (reppan != null && reppan.ReportFields != null && reppan.ReportFields.Count > 0)
            {
                for (int il = 0; il < reppan.ReportFields.Count; il++)
                {
                    if (((cControl)((XRControl)(reppan.ReportFields[il])).Tag).ControlValidateType == "NO_PAGES")
                        ((XRControl)(reppan.ReportFields[il])).Text = repe.Pages.Count.ToString();
                }
            }
        }
    }
}
