/*
 * Builds a DevExpress XtraReports detail report for one or more tree nodes and outputs it, doing
 * all the work inside the constructor. The constructor stores its arguments in fields and calls
 * RunDetailReport, which calls CreateOneReport for each node. CreateOneReport calls SetDataObject
 * (and, for names starting with DET_, GetDataForSpecialReport) to load dbval_object and s_title,
 * then picks a category and report variant and lays out bands through cReportDetPanel. The first
 * node's report gets the parameter form and, for DET_FURE and DET_PSUM, week grouping and hour
 * totals; later nodes' pages are appended to it. The fields dbval_object, s_title, reppan and
 * s_objecttablename are overwritten on each call, and callers read DetReport, MSPdfFile and
 * RepStatus afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using JTDBConn;
using JTLib;
using JTUserMessage;
using JTReports;
using WELDEBEX;
using QuadaNix;

namespace SeldaNex
{
    public class cJTDetailReportForm
    {
        private bool b_landscape = false;


        /// <summary>
        /// Convenience overloads that pass null for the report name, header, where list and sort
        /// list. The second also passes no user parameters, and both end in the full constructor.
        /// </summary>
        public cJTDetailReportForm(cDBConn dbconn, ArrayList al_nodes, string s_o, bool b_ls, Hashtable h_userp)
            : this(dbconn, al_nodes, s_o, b_ls, null, null, null, null, h_userp)
        { }
        public cJTDetailReportForm(cDBConn dbconn, ArrayList al_nodes, string s_o, bool b_ls)
            : this(dbconn, al_nodes, s_o, b_ls, null, null, null, null, null)
        { }

        /// <summary>
        /// Defaults to showing the wait form.
        /// </summary>
        public cJTDetailReportForm(cDBConn dbconn, ArrayList al_nodes, string s_o, bool b_ls, string s_rn, string s_header,
                                    ArrayList a_where, ArrayList a_sort, Hashtable h_userp)
            : this(dbconn, al_nodes, s_o, b_ls, s_rn, s_header, a_where, a_sort, h_userp, true)
        {}

        /// <summary>
        /// Runs the whole report at once. When the constructor returns, the report has already been
        /// shown, printed or exported according to s_o, and a failure is reported through RepStatus
        /// rather than thrown.
        /// </summary>
        public cJTDetailReportForm(cDBConn dbconn, ArrayList al_nodes, string s_o, bool b_ls, string s_rn, string s_header, 
                                    ArrayList a_where, ArrayList a_sort, Hashtable h_userp, bool b_showmessage)
        {

            b_showwaitmessage = b_showmessage;
            b_landscape = b_ls;
            s_repheader = s_header;
            s_repname = s_rn;
            al_where = a_where;
            al_sort = a_sort;
            ht_userparams = h_userp;
            conn = dbconn;
            // A null connection falls back to the application's active connection.
            if (conn == null)
            {
                conn = cActiveConn.ActiveConn;
            }

            al_repnodes = al_nodes;
            s_output = s_o;

            // Only the first node drives the main report. A null or empty list still yields a
            // default cNodeType, so CreateOneReport always has a node to work with.
            if (al_repnodes != null && al_repnodes.Count > 0)
            {
                jtstartnode = (cNodeType)al_repnodes[0];
            }
            else
            {
                jtstartnode = new cNodeType();
            }

            // A parameter form is added later only when there is at least one where or sort entry.
            if ((al_where != null && al_where.Count > 0) || (al_sort != null && al_sort.Count > 0))
            {
                b_paramexists = true;
            }
            // Any value other than the exact string "False" turns related-document printing on, so
            // "True" and "false" both enable it. The list is created only here, so it is non-null
            // whenever b_printreldocs is true.
            if (ht_userparams != null && ht_userparams.ContainsKey("RepPrintRelatedDocuments") && ht_userparams["RepPrintRelatedDocuments"].ToString() != "False")
            {
                b_printreldocs = true;
                al_reldocsforprint = new ArrayList();
            }
            RunDetailReport();
        }

        private ArrayList al_repnodes;
        private cReportDetPanel reppan;
        private cJTDetailReport repe;
        /// <summary>
        /// Filled only when the output mode starts with MemoryStream.
        /// </summary>
        private MemoryStream mspdf;
        /// <summary>
        /// Output mode; the constructor overwrites it with its argument before any use.
        /// </summary>
        private string s_output = "Return Report";
        /// <summary>
        /// Table field names for the object. SetDataObject resets them to these values and passes
        /// them by ref to cObject.GetDBValObject, which may change them.
        /// </summary>
        private string s_objid_field = "objectid";
        private string s_parentobjid_field = "parent_objectid";
        private string s_name_field = "navn";
        private string s_code_field = "navn";
        private string s_objecttablename = "objekter";
        private bool b_showwaitmessage = true;
        /// <summary>
        /// Holds "OK", or the message of an exception caught in RunDetailReport.
        /// </summary>
        private string s_repstatus = "OK";
        private bool b_paramexists = false;
        private cDBConn conn;
        private cObject dbval_object;
        /// <summary>
        /// Cleared for special reports so that CreateOneReport still returns a report when
        /// ObjectFound is false.
        /// </summary>
        private bool b_isobjectreport = true;
        private bool b_showesthours = true;
        private string s_repheader;
        private string s_repname;
        private ArrayList al_where = null;
        private ArrayList al_sort = null;
        private Hashtable ht_userparams = null;
        private cNodeType jtstartnode;
        private string s_title;
        private bool b_printreldocs = false;
        /// <summary>
        /// Object ids of documents to print after the report. SetDataObject gathers them and
        /// RunDetailReport prints them in order.
        /// </summary>
        private ArrayList al_reldocsforprint;

        /// <summary>
        /// Loads data for a report whose name starts with DET_ and returns whether a data object
        /// was obtained. Seven names map to dedicated report classes and take their title from
        /// objekter. Any other name is looked up as a saved user query, whose SQL is run into a
        /// plain cObject. Any exception, including a failed database call, makes it return false,
        /// and the caller then treats the name as an object category.
        /// </summary>
        private bool GetDataForSpecialReport(ref cNodeType jtnode)
        {
            bool b_found = true;
            string s_dbval = "OK";
            try
            {
                // Sets the node to the user-report category before loading. SetDataObject
                // overwrites the category if this method returns false.
                jtnode.ObjectCategory = "USRREP";
                jtnode.ObjectCatType = s_repname;
                b_isobjectreport = false;

                // If it is a report function (s_repname = DET_xxxxxxx) then see if there is a default user query for this report
                if (s_repname == "DET_NEXTW")
                {
                    // Each dedicated class receives the where and sort lists itself. The title
                    // comes from column navn_ plus the language suffix, on the row whose kode is
                    // LS_ plus the report name, for example LS_DET_NEXTW.
                    dbval_object = new cReportNextWeek(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else if (s_repname == "DET_PERI")
                {
                    dbval_object = new cReportJobsPeriod(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else if (s_repname == "DET_EQHIST")
                {
                    dbval_object = new cReportHistoryOneObject(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else if (s_repname == "DET_HIST")
                {
                    dbval_object = new cReportHistoryPeriod(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else if (s_repname == "DET_FURE")
                {
                    dbval_object = new cRepFutureResources(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else if (s_repname == "DET_EQUI")
                {
                    dbval_object = new cReportEquipmentList(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else if (s_repname == "DET_PSUM")
                {
                    dbval_object = new cRepPersKatSum(conn, al_where, al_sort);

                    s_dbval = conn.GetText(
                            "select navn_" + cStartData.LangSuffix + " from objekter where kategori = 'RAPPORTER' and kode = 'LS_" + s_repname + "'", ref s_title);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }
                }
                else
                {
                    // Defaults to "0". Both "0" and "NOTVALID" mean there is no usable query,
                    // which leaves dbval_object null so the method returns false.
                    string s_quindex = "0";
                    s_dbval = conn.GetText(
                            "select indeks from brukersporringer where kategori = 'USRREP' and objvariant = '" + s_repname.Replace("'", "''") + "'", ref s_quindex);
                    if (s_dbval != "OK")
                    {
                        throw new cDBException(s_dbval);
                    }

                    if (s_quindex != "0" && s_quindex != "NOTVALID")
                    {
                        cUserQuery uq = new cUserQuery(conn, s_quindex);
                        string zSql = "";
                        if (uq.QueryFound)
                        {
                            DataRow dr_query = uq.DSObject.Tables["brukersporringer"].Rows[0];
                            zSql = uq.SQLText;
                            // Each where entry fills the placeholder p_<lower-case field name>_p
                            // with its value, with quotes doubled. For example, field Dato with
                            // value AB'C replaces p_dato_p with AB''C. A null value removes the
                            // placeholder, because String.Replace treats a null replacement as
                            // empty.
                            if (zSql.Length > 0 && al_where != null)
                            {
                                for (int i = 0; i < al_where.Count; i++)
                                {
                                    cObject.PanQuery jp = (cObject.PanQuery)al_where[i];
                                    string s_fieldvalue = jp.fieldvalue == null ? jp.fieldvalue : jp.fieldvalue.Replace("'", "''");
                                    zSql = zSql.Replace("p_" + jp.fieldname.ToLower() + "_p", s_fieldvalue);
                                }
                            }

                            dbval_object = new cObject();
                            dbval_object.CallFromReport = true;

                            // The query result is loaded into a new DataSet under the query's own
                            // table name, and that DataSet becomes the new object's DSObject.
                            DataSet ds = new DataSet();
                            s_dbval = conn.GetDataSet(ref ds, uq.ObjectTableName, zSql);

                            if (s_dbval != "OK")
                            {
                                throw new cDBException(s_dbval);
                            }
                            dbval_object.DSObject = ds;
                        }

                    }


                }

                // An ObjectID of "0" marks a report that is not tied to a single object.
                if (dbval_object == null)
                {
                    b_found = false;
                }
                else
                {
                    jtnode.ObjectCategory = "USRREP";
                    jtnode.ObjectCatType = s_repname;
                    b_isobjectreport = false;
                    dbval_object.ObjectID = "0";
                }
            }
            catch (cDBException e_db)
            {
                b_found = false;
            }
            catch (Exception e)
            {
                b_found = false;
            }
            return b_found;
        }

        /// <summary>
        /// Loads dbval_object for a node and sets s_title and s_objecttablename for
        /// CreateOneReport. DET_ names are tried as special reports first. If that fails, the part
        /// after DET_ becomes the node's category (DET_XYZ gives XYZ) and the node is loaded as an
        /// ordinary object. On the ordinary path it may also collect related documents and add
        /// condition readings for jobs.
        /// </summary>
        private void SetDataObject(ref cNodeType jtnode)
        {
            // First step is to get the object we shal have the report data from
            //  This is done in the cObject class and the parameters we have to get are 
            //  tablename, cat_fieldname, objid_fieldname and code_fieldname

            bool b_specialreport = false;
            // Reset so that a previous node's object cannot carry over; GetDataForSpecialReport
            // tests it for null.
            dbval_object = null;
            if (s_repname != null && s_repname.StartsWith("DET_"))
            {
                b_specialreport = GetDataForSpecialReport(ref jtnode);
                if (b_specialreport)
                {
                    s_objecttablename = dbval_object.ObjectTableName;
                }
                else
                {
                    jtnode.ObjectCategory = s_repname.Substring(4);
                }
            }

            if (!b_specialreport)
            {
                string s_cat = "";
                string s_objid = "0";
                int i_lev = 1;
                // Category, level and id are read from the node before loading, so they can be
                // written back onto the object afterwards.
                if (jtnode != null)
                {
                    s_cat = jtnode.ObjectCategory;
                    if (s_cat == null)
                    {
                        s_cat = jtnode.ObjectCategory;
                    }
                    if (s_cat == jtnode.ObjectCategory)
                    {
                        i_lev = jtnode.NodeLevel;
                    }
                    s_objid = jtnode.NodeCode;
                }
                s_objecttablename = "objekter";
                s_objid_field = "objectid";
                s_parentobjid_field = "parent_objectid";
                s_name_field = "navn";
                s_code_field = "navn";

                // Chooses the object and its table and field names for the category and level. The
                // field names are passed by ref and may come back changed.
                cObject.GetDBValObject(conn, true, ref dbval_object, ref s_objecttablename, jtnode.ObjectCategory, jtnode.NodeLevel, 
                                        ref s_code_field, ref s_name_field, ref s_objid_field, ref s_parentobjid_field, 
                                        jtnode, "Get");
                dbval_object.CallFromReport = true;
                // Node-specific loading is tried first. If it returns false, the object is loaded
                // by the node's code instead.
                if (!dbval_object.GetNodeData(jtnode))
                {
                    dbval_object.GetData(jtnode.NodeCode);
                }

                // If the node is of a single instance node object the NodeLevel = -99 
                //      and we set it to the object level
                if (i_lev == -99)
                {
                    i_lev = 1;
                }
                // Written back so the report panel sees the node's category, level and id rather
                // than whatever loading left on the object.
                dbval_object.ObjectCategory = s_cat;
                dbval_object.ObjectLevel = i_lev;
                dbval_object.ObjectID = s_objid;
                dbval_object.ObjectTableName = s_objecttablename;
                dbval_object.ObjectFieldName = s_objid_field;
                dbval_object.ObjectParentFieldName = s_parentobjid_field;
                dbval_object.NameFieldName = s_name_field;
                dbval_object.CodeFieldName = s_code_field;
                dbval_object.CallingNode = jtnode;
                
                // Get documents tied to jobs or to related objects

                if (b_printreldocs && dbval_object.DSObject != null)
                {
                    // Scans every loaded table. Rows of tables starting with t132dok_jobb and
                    // having skriv_ut = "J" add the id resolved by cDocument.GetDocumentObjectid,
                    // with empty results skipped. Rows of tables starting with objekt_rel whose
                    // reltype ends in _DOC add objectid2, or kode_2 when objectid2 is absent.
                    foreach (object o in dbval_object.DSObject.Tables)
                    {
                        DataTable dtable = (DataTable)o;
                        if (dtable.TableName.ToLower().StartsWith("t132dok_jobb"))
                        {
                            foreach (object obj in dtable.Rows)
                            {
                                DataRow dr = (DataRow)obj;
                                // Only get documents if the report specification is for general prints

                                if (dtable.Columns.Contains("skriv_ut") && dr["skriv_ut"].ToString() == "J")
                                {
                                    string s_docobjectid = cDocument.GetDocumentObjectid(conn, dr["dok_ref"].ToString(), dr["rev"].ToString(), dr["dyn_knytning"].ToString());
                                    if (s_docobjectid.Length > 0)
                                    {
                                        al_reldocsforprint.Add(s_docobjectid);
                                    }
                                }
                            }
                        }
                        else if (dtable.TableName.ToLower().StartsWith("objekt_rel"))
                        {
                            if (dtable.Columns.Contains("reltype"))
                            {
                                foreach (object obj in dtable.Rows)
                                {
                                    DataRow dr = (DataRow)obj;
                                    if (dr["reltype"].ToString().EndsWith("_DOC"))
                                    {
                                        if (dtable.Columns.Contains("objectid2"))
                                        {
                                            al_reldocsforprint.Add(dr["objectid2"].ToString());
                                        }
                                        else if (dtable.Columns.Contains("kode_2"))
                                        {
                                            al_reldocsforprint.Add(dr["kode_2"].ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (jtnode.ObjectCategory =="J")
                {
                    if (ht_userparams != null && ht_userparams.Count > 0)
                    {
                        // Any RepShowHours value other than exactly "True" clears b_showesthours.
                        if (ht_userparams.ContainsKey("RepShowHours") && ht_userparams["RepShowHours"].ToString() != "True")
                        {
                            b_showesthours = false;
                        }
                        // If RepPrintConditionReadings field is Yes/true then add the readings 
                        //    for all technical conditions for this job
                        if (ht_userparams.ContainsKey("RepPrintConditionReadings") && ht_userparams["RepPrintConditionReadings"].ToString() == "true")
                        {

                            // Only the exact string "true" enables this step. A new
                            // tils_avlesninger table is added to the object's DataSet, and for
                            // each row of t161tilstander_verdi_t the latest readings of that
                            // condition are loaded into it.
                            DataSet ds = dbval_object.DSObject;
                            DataTable dt_newTilsAvle = new DataTable("tils_avlesninger");
                            dt_newTilsAvle.Columns.Add(new DataColumn("job_objectid", typeof(int)));
                            dt_newTilsAvle.Columns.Add(new DataColumn("tilst_objectid", typeof(int)));
                            dt_newTilsAvle.Columns.Add(new DataColumn("avlest_dato", typeof(DateTime)));
                            dt_newTilsAvle.Columns.Add(new DataColumn("avlest_av", typeof(string)));
                            dt_newTilsAvle.Columns.Add(new DataColumn("verdi", typeof(Double)));
                            dt_newTilsAvle.Columns.Add(new DataColumn("verdi_tekst", typeof(string)));

                            ds.Tables.Add(dt_newTilsAvle);

                            foreach (object obj in ds.Tables["t161tilstander_verdi_t"].Rows)
                            {
                                DataRow dr = (DataRow)obj;
                                string s_textformat = dr["aksjon_tekst_format"].ToString().Replace("'", "''");
                                string s_valueno = dr["verdinr"].ToString().Replace("'", "''");

                                // The inner query sorts newest first, and the outer rownum limit
                                // keeps the first N, where N is the NoOfOldCondValuesReport
                                // parameter. With 3, only the three most recent readings that have
                                // a date and a value come back. The row's text format and value
                                // number are added as literal columns, with quotes doubled, so
                                // each reading carries them.
                                string s_sql = "select job_objectid, tilst_objectid, avlest_dato, avlest_av, verdi, verdi_tekst, " +
                                               "'" + s_textformat + "' as aksjon_tekst_format, " +
                                               "'" + s_valueno + "' as verdinr " +
                                               "from (select job_objectid, tilst_objectid, avlest_dato, avlest_av, verdi, verdi_tekst, " +
                                               "'" + s_textformat + "' as aksjon_tekst_format, " +
                                               "'" + s_valueno + "' as verdinr " +
                                               "from t161tilstander_verdi where tilst_objectid = " + dr["tilst_objectid"] + " and avlest_dato is not null " +
                                               " and (verdi is not null or verdi_tekst is not null) order by avlest_dato desc) where rownum <= " 
                                               + cStartData.GetJTParameter("NoOfOldCondValuesReport");

                                // A failed load is shown to the user, and the loop continues with
                                // the next condition.
                                string s_dbval = conn.GetDataSet(ref ds, "tils_avlesninger", s_sql);
                                if (s_dbval != "OK")
                                {
                                    cUserMessage.ShowMessage(s_dbval);
                                }
                            }
                        }
                    }
                }

                // and get the object title for the form
                if (jtnode.NodeType == "BESTORDER" && jtnode.NodeEvent == "Request")
                {
                    // Title choice: a quote request and the PRKSKJ job spec have fixed texts,
                    // documents use DOC plus ObjectCatType2, and everything else uses the
                    // upper-cased node type.
                    s_title = cFunctions.GetFormText("Get", "REQUESTQUOTE");
                }
                else if (jtnode.NodeType == "JOBBSPES" && jtnode.ObjectCatType == "PRKSKJ")
                {
                    s_title = cFunctions.GetFormText("Get", "PRKSKJ");
                }
                else
                {
                    if (jtnode.NodeType == "DOC")
                    {
                        s_title = cFunctions.GetFormText("Get", "DOC" + jtnode.ObjectCatType2.ToString());
                    }
                    else
                        s_title = cFunctions.GetFormText("Get", jtnode.NodeType.ToUpper());
                }
            }
        }

        /// <summary>
        /// Builds one report for a node. Returns null when the node's object was not found and this
        /// is not a special report. After SetDataObject loads the data, the category and report
        /// variant are adjusted per object category, then cReportDetPanel turns them into bands. A
        /// SHOWREPORT node sets the variant last, so it wins over every category rule.
        /// </summary>
        private cJTDetailReport CreateOneReport(cDBConn conn, ref cNodeType jtnode)
        {
            string zUnValidMessage = null;
            SetDataObject(ref jtnode);
            // A missing variant on the object means the standard layout, STD.
            string s_rep_variant = dbval_object.ObjectVariant;
            if (s_rep_variant == null)
            {
                s_rep_variant = "STD";
            }
            string s_mcategory = dbval_object.ObjectCategory;
            string s_lev = dbval_object.ObjectLevel.ToString();
            // Local copy of the table name that SetDataObject chose.
            string s_objecttablename = this.s_objecttablename;
            string s_imagid = "0";
            string s_doctype = "";
            string s_seasonrep = "";

            // This is a special situation for job object. It must be determined whether we are 
            //      to print a job itself or the history of the job


            if (dbval_object.ObjectCategory == "J")
            {
                // An estimated job is reported as a job spec rather than as a job.
                if (jtnode.NodeType == "ESTIMATEDJOB")
                {
                    s_mcategory = "JS";
                    s_rep_variant = "REPORT";
                }
                else
                {
                    // Executed jobs print their history. The performed code from the first history
                    // row decides between UTFARB and HISTORY, and the title switches to the
                    // history text.
                    if (((cJob)dbval_object).IsExecuted())
                    {
                        string s_performed = "";
                        if (dbval_object.DSObject.Tables["t24jobb_historikk"] != null && dbval_object.DSObject.Tables["t24jobb_historikk"].Rows.Count > 0)
                        {
                            s_performed = dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
                        }
                        // Check if the performing is only planned
                        if (s_rep_variant == "JSPRKSKJU" || s_performed.Contains("+++") && !s_performed.Contains("++++"))
                        {
                            // && binds tighter than ||, so UTFARB is chosen when the variant is
                            // JSPRKSKJU, or when the code contains +++ but not ++++. For example,
                            // AB+++ gives UTFARB, while AB++++ gives HISTORY.
                            s_rep_variant = "UTFARB";
                        }
                        else
                        {
                            s_rep_variant = "HISTORY";
                        }
                        s_title = cJTApplicationText.GetUserMessage("GetHISTORY");
                    }
                    else
                    {
                        s_rep_variant = "REPORT";
                    }
                    // A planned job carries no message. A job that is neither planned nor executed
                    // gets the NOTREADYJOB text, which is passed to the report.
                    if (((cJob)dbval_object).IsPlanned())
                    {
                        zUnValidMessage = null;
                    }
                    else if (!((cJob)dbval_object).IsExecuted())
                    {
                        zUnValidMessage = cJTApplicationText.GetUserMessage("NOTREADYJOB");
                    }
                }

            }
            else if (dbval_object.ObjectCategory == "BESTORDER")
            {
                if (jtnode.NodeEvent == "Request")
                {
                    s_rep_variant = "REP_REQ";
                }
                else if (jtnode.NodeEvent == "Bestorder")
                {
                    s_rep_variant = "REP_ORD";
                }
            }
            else if (dbval_object.ObjectCategory == "ANALYSE")
            {
                if (jtnode.ObjectCatType == "RCM")
                {
                    s_mcategory = "RCM";
                    s_rep_variant = "REPORT";
                }

            }
            else if (dbval_object.ObjectCategory == "JS")
            {
                if (jtnode.ObjectCatType != null && jtnode.ObjectCatType.Length > 0 && jtnode.ObjectCatType == "PRKSKJ")
                {
                    s_rep_variant = "REPORT_PRKSKJ";
                    // taskproc_code is read from the first row, and only when that column exists.
                    if (dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Columns.Contains("taskproc_code"))
                    {
                        s_doctype = dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"].ToString();
                    }

                }
            }
            else if (dbval_object.ObjectCategory == "U")
            {
                ((cEquipment)dbval_object).AddComponentData();
                try
                {
                    // Missing tables or rows are ignored by the empty catch, leaving image id "0"
                    // and an empty document type.
                    s_imagid = dbval_object.DSObject.Tables["utstyr"].Rows[0]["image_id"].ToString();
                    s_doctype = dbval_object.DSObject.Tables["t243individ"].Rows[0]["utstyr_k"].ToString();
                }
                catch { }

                s_rep_variant = "REPORT";
            }
            else if (dbval_object.ObjectCategory == "PARKOBJ")
            {
                try
                {
                    s_imagid = dbval_object.DSObject.Tables["e_proland"].Rows[0]["image_id"].ToString();
                    // Print_Anleggskort is 17 characters long, so a suffix is read from index 18,
                    // skipping one separator: Print_Anleggskort_Summer gives Summer. Without a
                    // suffix, the season follows the current month: 1–2 Winter, 3–5 Spring, 6–8
                    // Summer, 9–11 Autumn, 12 Winter.
                    if (jtnode.NodeEvent.StartsWith("Print_Anleggskort"))
                    {
                        s_rep_variant = "REPORT_ANL";

                        if (jtnode.NodeEvent.Length > 17)
                        {
                            s_seasonrep = jtnode.NodeEvent.Substring(18);
                        }
                        else
                        {
                            if (DateTime.Now.Month > 0 && DateTime.Now.Month < 3)
                            {
                                s_seasonrep = "Winter";
                            }
                            else if (DateTime.Now.Month > 2 && DateTime.Now.Month < 6)
                            {
                                s_seasonrep = "Spring";
                            }
                            else if (DateTime.Now.Month > 5 && DateTime.Now.Month < 9)
                            {
                                s_seasonrep = "Summer";
                            }
                            else if (DateTime.Now.Month > 8 && DateTime.Now.Month < 12)
                            {
                                s_seasonrep = "Autumn";
                            }
                            else if (DateTime.Now.Month > 11)
                            {
                                s_seasonrep = "Winter";
                            }
                        }
                        // The season reaches the report through the user parameters. Any exception
                        // in this block, including one from this Add, is swallowed by the empty
                        // catch, and the variant chosen so far stays.
                        ht_userparams.Add("RepSeason", s_seasonrep);

                    }
                    else if (jtnode.NodeEvent == "Bestkort")
                    {
                        s_rep_variant = "REPORT_BEST";
                    }
                }
                catch
                { }
            }
            else if (dbval_object.ObjectCategory == "I")
            {
                // This read has no try, so a missing table or row raises an exception that reaches
                // the catch in RunDetailReport.
                s_imagid = dbval_object.DSObject.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
            }

            // If the jtnode has the property set to SHOWREPORT then the report variant is given 
            //  by the object category type of the node
            if (jtnode != null && jtnode.NodeProperty1 == "SHOWREPORT")
            {
                if (jtnode.ObjectCatType != null && jtnode.ObjectCatType.Length > 0)
                {
                    s_rep_variant = jtnode.ObjectCatType;
                }
            }



            // The panel builds the bands for this category, level and variant, and its
            // DetailReportBands are handed to the cJTDetailReport.
            reppan = new cReportDetPanel(conn, "Get", s_mcategory, s_lev, s_rep_variant, s_objecttablename, dbval_object, false,
                                         dbval_object.ObjectID, s_imagid,s_doctype, b_landscape, ht_userparams);
            ArrayList band_a = reppan.DetailReportBands;


            // Special reports are returned even when ObjectFound is false. An empty s_title falls
            // back to the header given to the constructor.
            if (dbval_object.ObjectFound || !b_isobjectreport)
            {
                dbval_object.AfterPrint();
                if (s_title == null || s_title.Length == 0)
                {
                    s_title = s_repheader;
                }

                return new cJTDetailReport(reppan, band_a, s_title, dbval_object.ObjectTableName, dbval_object.DSObject, zUnValidMessage, b_landscape);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// For DET_FURE and DET_PSUM only. Adds a group header keyed on aar then ukenummer, showing
        /// the week label, year and week number, and a group footer that sums ressurser.timer. Both
        /// bind to dbval_object.DSObject, so this must run after CreateOneReport has loaded the
        /// first node.
        /// </summary>
        private void AddGrouping()
        {
            if (s_repname == "DET_FURE" || s_repname == "DET_PSUM")
            {
                // Add a group band. This band is applied when the week changes, resulting in a new week header band
                GroupHeaderBand gh_band = new GroupHeaderBand();

                // Set the height of the new group band.
                gh_band.Height = 40;

                // Set the band level. The top-level band is "0"
                gh_band.Level = 0;

                // Create the group fields. The "aar" and "ukenummer" fields are used as group fields.
                GroupField gField = new GroupField();
                gField.FieldName = "aar";

                // Add the group field to the Group.GroupFields list.
                gh_band.GroupFields.Add(gField);

                GroupField gField2 = new GroupField();
                gField2.FieldName = "ukenummer";
                gh_band.GroupFields.Add(gField2);

                // Add this band to the report.
                repe.Bands.Add(gh_band);


                // Create a new label to display the week 
                cJTXRLabel xrLabel = new cJTXRLabel();
                // Specify a label location.
                xrLabel.Location = new Point(10, 10);
                // Specify a label width.
                xrLabel.Width = 60;
                xrLabel.Text = cJTApplicationText.GetUserMessage("WEEK");

                cJTXRText xrText = new cJTXRText();

                xrText.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.ukenummer"));
                xrText.Name = "txb_uke";
                xrText.Location = new Point(140, 10);
                xrText.Width = 50;


                cJTXRText xrText2 = new cJTXRText();
                xrText2.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.aar"));
                xrText2.Name = "txb_aar";
                xrText2.Location = new Point(80, 10);
                xrText2.Width = 50;

                gh_band.Controls.AddRange(new XRControl[] { xrLabel, xrText, xrText2 });

                GroupFooterBand gfoot_band = new GroupFooterBand();

                // Set the height of the new group band.
                gfoot_band.Height = 40;

                // Set the band level. The top-level band is "0"
                gfoot_band.Level = 0;

                // Add this band to the report.
                repe.Bands.Add(gfoot_band);

                cJTXRLabel xrLabelTot2 = new cJTXRLabel();
                // Specify a label location.
                xrLabelTot2.Location = new Point(10, 10);
                // Specify a label width.
                xrLabelTot2.Width = 300;
                xrLabelTot2.Text = cJTApplicationText.GetUserMessage("TOTIMERUKE") + ":";

                cJTXRText xrText3 = new cJTXRText();

                xrText3.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.timer"));
                // SummaryRunning.Group restarts the sum at each new year and week group, so the
                // footer shows that week's hours.
                xrText3.Summary = new XRSummary();
                xrText3.Summary.Func = SummaryFunc.Sum;
                xrText3.Summary.Running = SummaryRunning.Group;
                xrText3.Location = new Point(350, 10);
                xrText3.Width = 200;

                gfoot_band.Controls.AddRange(new XRControl[] { xrLabelTot2, xrText3 });

            }

        }

        /// <summary>
        /// Adds a report footer with the same hours sum, for DET_FURE and DET_PSUM only.
        /// </summary>
        private void AddReportFooter()
        {
            if (s_repname == "DET_FURE" || s_repname == "DET_PSUM")
            {
                // Add a report footer band.
                ReportFooterBand rf_band = new ReportFooterBand();

                // Set the size of this band.
                rf_band.Height = 40;
                // Add this band to the report.
                repe.Bands.Add(rf_band);


                cJTXRLabel xrLabel = new cJTXRLabel();
                // Specify a label location.
                xrLabel.Location = new Point(10, 10);
                // Specify a label width.
                xrLabel.Width = 300;
                xrLabel.Text = cJTApplicationText.GetUserMessage("TOTIMERREP") + ":";


                cJTXRText xrText3 = new cJTXRText();

                xrText3.DataBindings.Add(new XRBinding("Text", dbval_object.DSObject, "ressurser.timer"));
                xrText3.Summary = new XRSummary();
                xrText3.Summary.Func = SummaryFunc.Sum;
                // The running range here is Page, so the sum is taken per page.
                xrText3.Summary.Running = SummaryRunning.Page;
                xrText3.Location = new Point(350, 10);
                xrText3.Width = 200;


                // Add the controls to the report footer band.
                rf_band.Controls.AddRange(new XRControl[] { xrLabel, xrText3 });

            }
        }

        /// <summary>
        /// The built report. It is null if the first node's object was not found, or if an
        /// exception occurred before the report was created.
        /// </summary>
        public cJTDetailReport DetReport
        {
            get
            {
                return repe;
            }
        }

        /// <summary>
        /// PDF of the report, rewound to position 0, when the output mode started with
        /// MemoryStream; otherwise null.
        /// </summary>
        public MemoryStream MSPdfFile
        {
            get
            {
                return mspdf;
            }
        }

        /// <summary>
        /// Drives the whole run. It builds the main report from the first node, appends the other
        /// nodes' pages, sends the result to the output mode, then prints related documents. Any
        /// exception is shown and stored in s_repstatus, and the wait form is closed in finally.
        /// </summary>
        private void RunDetailReport()
        {
            JTWaitForm jfw = null;
            if (b_showwaitmessage)
            {
                jfw = new JTWaitForm("Laster rapport / Loading report ...");
            }
            try
            {
                if (b_showwaitmessage)
                {
                    jfw.Show();
                    jfw.Refresh();
                }

                if (jtstartnode != null)
                {
                    repe = CreateOneReport(conn, ref jtstartnode);
                    if (repe != null)
                    {
                        // Grouping, the parameter form, the footer and the AfterPrint handler are
                        // added only to the first node's report, before CreateDocument, so they
                        // are part of the generated pages.
                        AddGrouping();

                        if (b_paramexists)
                        {
                            repe.AddParameterForm(null, al_where, al_sort);
                        }
                        AddReportFooter();
                        repe.AfterPrint += new EventHandler(repe_AfterPrint);
                        repe.CreateDocument();
                        // Each further node gets its own report whose generated pages are
                        // appended, and nodes whose object is not found are skipped. Because
                        // CreateOneReport reuses the fields, reppan and dbval_object then belong
                        // to the last node.
                        if (al_repnodes != null && al_repnodes.Count > 1)
                        {
                            for (int i = 1; i < al_repnodes.Count; i++)
                            {
                                cNodeType jtnode = (cNodeType)al_repnodes[i];
                                cJTDetailReport t_repe = CreateOneReport(conn, ref jtnode);
                                if (t_repe != null)
                                {
                                    t_repe.CreateDocument();
                                    repe.Pages.AddRange(t_repe.Pages);
                                }
                            }
                        }
                    }

                    if (repe != null)
                    {
                        // Only "TRUE", compared case-insensitively, turns on continuous page
                        // numbering.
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
                            // The preview dialog is modal, so the wait form is closed first rather
                            // than staying up until finally.
                            if (b_showwaitmessage)
                            {
                                jfw.Close();
                            }
                            repe.ShowPreviewDialog();
                        }
                        else if (s_output == "Print")
                        {
                            repe.Print();
                        }
                        else if (s_output.StartsWith("Email"))
                        {
                            // Email output only shows a message with the text after the
                            // 5-character prefix.
                            string s_emailadr = s_output.Substring(5);
                            cUserMessage.ShowMessage("Not implemented - email to" + s_emailadr);
                        }
                        else if (s_output.StartsWith("File"))
                        {
                            // The text after File is the path, and its extension picks the export.
                            // Filereport.PDF gives .pdf and a PDF export; any other extension
                            // shows the invalid-format message.
                            string s_file = s_output.Substring(4);
                            string ext = Path.GetExtension(s_file).ToLower();
                            if (ext == ".pdf")
                            {
                                repe.ExportToPdf(s_file);
                            }
                            else if (ext == ".html" || ext == ".htm")
                            {
                                repe.ExportToHtml(s_file);
                            }
                            else if (ext == ".rtf")
                            {
                                repe.ExportToRtf(s_file);
                            }
                            else
                            {
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                            }
                        }
                        else if (s_output.StartsWith("MemoryStream"))
                        {
                            mspdf = new MemoryStream();
                            repe.ExportToPdf(mspdf);
                            // Rewound so that readers of MSPdfFile start at the beginning.
                            mspdf.Position = 0;
                        }
                        else if (s_output == "ReturnReport")
                        {
                        }
                        else
                        {
                            repe.JTShowPreview();
                        }
                    }
                    // Printing of related documents
                    if (b_printreldocs && al_reldocsforprint != null && al_reldocsforprint.Count > 0)
                    {
                        // Related documents are printed after the report, in collection order,
                        // each with its 1-based sequence number.
                        for (int i = 0; i < al_reldocsforprint.Count; i++)
                        {
                            cShowDocument.PrintDocObject(conn, al_reldocsforprint[i].ToString(), i + 1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                s_repstatus = e.Message;
                cUserMessage.ShowMessage(e.Message);
            }

            finally
            {
                if (b_showwaitmessage)
                {
                    jfw.Close();
                }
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
        /// After printing, report fields marked NO_PAGES show the total page count. It reads
        /// reppan, which after a multi-node run is the last node's panel, and every field's Tag
        /// must be a cControl.
        /// </summary>
        private void repe_AfterPrint(object sender, EventArgs e)
        {
            if (reppan != null && reppan.ReportFields != null && reppan.ReportFields.Count > 0)
            {
                for (int i = 0; i < reppan.ReportFields.Count; i++)
                {
                    cControl jcont = (cControl)((XRControl)reppan.ReportFields[i]).Tag;
                    if (jcont.ControlValidateType == "NO_PAGES")
                    {
                        ((XRControl)reppan.ReportFields[i]).Text = repe.Pages.Count.ToString();
                    }

                }
            }
        }
    }
}
