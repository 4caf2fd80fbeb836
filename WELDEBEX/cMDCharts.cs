/*
 * Loads, edits, saves and deletes a chart definition kept as one master row in t256kurve_maler
 * with its rows in t257malepkt_i_kurve, and fills the shared chartdata table with the points to be
 * drawn. The constructors build an in-memory DataSet whose tables mirror those columns and link
 * master and detail by a relation. GetData fills that DataSet for one objectid. Save writes
 * modified, added and deleted rows back, each time first registering the matching command on the
 * connection and then calling its table method. InsertDataIntoChartTable empties chartdata, reads
 * the chart settings from the master row, fetches readings per measurement point and hands them to
 * the calculation object. Most methods report failure as a returned message or a shown user
 * message instead of throwing.
 */
using System;
using JTDBConn;
using JTLib;
using JTUserMessage;
using System.Data;

namespace WELDEBEX
{
    /// <summary>
    /// activeconn, ds_object and oRelTables are used here without being declared in this class, so
    /// they come from cObject. CreateDataSet, GetData, DeleteData and Save override its members and
    /// share ds_object as the single in-memory copy of the chart.
    /// </summary>
    public class cMDCharts : cObject
    {
        //The classes is used to create a new chart in the MD-module:
        //1. t256 is the master table
        //2. t257 contains measurepoints cooresponding to the chart

        #region Constructor / Create DataSet / Create Commands


        public const string sel_chartdata = @"select y_axe, x_axe, x_timeaxe, curvename, serieno, markerkind from chartdata";

        /// <summary>
        /// The nvl wrappers replace database nulls with 0, 1, '1' or 'N', so loaded rows hold
        /// values there. InsertDataIntoChartTable depends on this, because its Convert.ToInt32 on
        /// AARMELLOMSERIER would fail on DBNull. The aliases keep each result column named like the
        /// DataTable column it fills.
        /// </summary>
        public const string sel_t256kurve_maler = @"select objectid, uts_objectid, type, kurvenavn, kurvetypedef, nvl(malestakk,0) malestakk, profilkurvetype, forhxy, endret_av, endret_dato, opprettet_av, opprettet_dato, nvl(AARMELLOMSERIER,1) AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, TILARPROFIL, ENSERIEPRAR, SENTERMALING, PROFILMALING, nvl(PROFILSORTERING, '1') PROFILSORTERING, nvl(NULLPUNKTZ,0) NULLPUNKTZ, nvl(NULLPUNKTX,0) NULLPUNKTX, nvl(NULLPUNKTY,0) NULLPUNKTY, VISDEFPROFILMALING, nvl(VISDEFPROFIL,'N') VISDEFPROFIL, nvl(VINKELFRAKARTZ, 0) VINKELFRAKARTZ, nvl(VINKELFRAKARTX,0) VINKELFRAKARTX, ZMAKS, ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, NULLJUSTERPUNKT, fra_dato, til_dato, nvl(ovre_grense,0) ovre_grense,nvl(nedre_grense,0) nedre_grense, nvl(VisGrenser,'N') VisGrenser, nvl(SCROLL_XAKSE ,'N') SCROLL_XAKSE, nvl(SCROLL_YAKSE ,'N') SCROLL_YAKSE, nvl(ZOOM_XAKSE ,'N') ZOOM_XAKSE, nvl(ZOOM_YAKSE ,'N') ZOOM_YAKSE, ENHET_TIDSAKSE, FORMAT_TIDSAKSE from t256kurve_maler";

        /// <summary>
        /// Set by Save when it inserts a master row, holding either the new sequence id or the id
        /// the row already had, and read back through ChartID.
        /// </summary>
        private string s_chartid;

        /// <summary>
        /// Created by both constructors after the DataSet exists. SetAngle uses it for angles;
        /// InsertDataIntoChartTable uses it to compute and insert curve values and reads its
        /// InitNew values and InitDate afterwards.
        /// </summary>
        JTLib.cCalculateValues calc;

        /// <summary>
        /// Builds only the empty table layout and loads no rows, so GetData must run before
        /// DeleteData, Save, SetAngle or InsertDataIntoChartTable have anything to work on.
        /// DeleteChart uses this form.
        /// </summary>
        public cMDCharts(cDBConn conn)
        {
            // Must be assigned before CreateDataSet, because that method builds cRelTables from
            // this connection.
            activeconn = conn;
            CreateDataSet();
            calc = new JTLib.cCalculateValues(activeconn);
        }

        /// <summary>
        /// Same as the first constructor, then loads the chart at once. s_objectid must parse as an
        /// integer; otherwise GetData shows the error to the user, and the DataSet stays empty.
        /// </summary>
        public cMDCharts(cDBConn conn, string s_objectid)
        {
            activeconn = conn;
            CreateDataSet();
            calc = new JTLib.cCalculateValues(activeconn);
            GetData(s_objectid);
        }

        /// <summary>
        /// Save writes this after an insert, so a caller can read the id of a chart created in
        /// memory once Save returns OK.
        /// </summary>
        public string ChartID { set { s_chartid = value; } get { return s_chartid; } }

        public string Select_chartdata { get { return sel_chartdata; } }
        /// <summary>
        /// GetData appends its own where clause to this text, so the constant itself must end with
        /// the table name.
        /// </summary>
        public string Select_t256kurve_maler
        {
            get
            {
                return sel_t256kurve_maler;
            }
        }


        /// <summary>
        /// The order matters: both tables must exist in ds_object before the relation between them
        /// is added. Any failure sets ds_object to null, after which the other methods fall into
        /// their catch blocks on first use.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                t256kurve_maler_DataSet(ref ds_object, "t256kurve_maler");
                chartdata_DataSet(ref ds_object, "chartdata");

                // Built here so that cRelTables adds its t257malepkt_i_kurve table to this same
                // DataSet. Save later replaces this object with fresh instances for each write.
                oRelTables = new cRelTables(activeconn);
                oRelTables.t257malepkt_i_kurve_DataSet(ref ds_object);
                
                DataColumn[] pcol;
                DataColumn[] fcol;
                DataRelation relation;

                // Parent side of the relation: objectid of the master table.
                pcol = new DataColumn[1] { ds_object.Tables["t256kurve_maler"].Columns["objectid"] };
                // Child side: kurve_objectid of the detail table, which points to a master
                // objectid.
                fcol = new DataColumn[1] { ds_object.Tables["t257malepkt_i_kurve"].Columns["kurve_objectid"] };
                // Built with the default constructor, which creates a unique constraint on
                // objectid and a cascading foreign key on kurve_objectid when added. Detail rows
                // therefore need their master row present, which is why GetData loads
                // t256kurve_maler before t257malepkt_i_kurve.
                relation = new DataRelation("KURVER_DETAILS", pcol, fcol);
                ds_object.Relations.Add(relation);

            }
            catch (Exception)
            {
                ds_object = null;
                return;
            }
        }

        /// <summary>
        /// Defines the master table so each column has the type the select returns. On failure, for
        /// example when a table of that name already exists and Tables.Add throws, it returns
        /// silently and leaves the DataSet as it was.
        /// </summary>
        private void t256kurve_maler_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable oTable = new DataTable(s_tablename);
                // Int32 typed, so an unset id holds DBNull, whose ToString is empty; Save relies
                // on that empty string to decide whether to take a new sequence id.
                oTable.Columns.Add(new DataColumn("objectid", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("uts_objectid", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("type", typeof(string)));
                oTable.Columns.Add(new DataColumn("kurvenavn", typeof(string)));
                oTable.Columns.Add(new DataColumn("kurvetypedef", typeof(string)));
                oTable.Columns.Add(new DataColumn("malestakk", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("profilkurvetype", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("forhxy", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("endret_av", typeof(string)));
                oTable.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                oTable.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                oTable.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                // Chart date range; InsertDataIntoChartTable falls back to its own defaults when
                // either is null.
                oTable.Columns.Add(new DataColumn("fra_dato", typeof(DateTime)));
                oTable.Columns.Add(new DataColumn("til_dato", typeof(DateTime)));
                oTable.Columns.Add(new DataColumn("AARMELLOMSERIER", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("ENMALINGPRMND", typeof(string)));
                oTable.Columns.Add(new DataColumn("INTPROFIL", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("FRAARPROFIL", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("TILARPROFIL", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("ENSERIEPRAR", typeof(string)));
                oTable.Columns.Add(new DataColumn("SENTERMALING", typeof(double)));
                oTable.Columns.Add(new DataColumn("PROFILMALING", typeof(Int32)));
                oTable.Columns.Add(new DataColumn("PROFILSORTERING", typeof(string)));
                oTable.Columns.Add(new DataColumn("NULLPUNKTZ", typeof(double)));
                oTable.Columns.Add(new DataColumn("NULLPUNKTX", typeof(double)));
                oTable.Columns.Add(new DataColumn("NULLPUNKTY", typeof(double)));
                oTable.Columns.Add(new DataColumn("VISDEFPROFILMALING", typeof(string)));
                oTable.Columns.Add(new DataColumn("VISDEFPROFIL", typeof(string)));
                oTable.Columns.Add(new DataColumn("VINKELFRAKARTZ", typeof(double)));
                oTable.Columns.Add(new DataColumn("VINKELFRAKARTX", typeof(double)));
                oTable.Columns.Add(new DataColumn("ZMAKS", typeof(double)));
                oTable.Columns.Add(new DataColumn("ZMIN", typeof(double)));
                oTable.Columns.Add(new DataColumn("ZTEKST", typeof(string)));
                oTable.Columns.Add(new DataColumn("YMAKS", typeof(double)));
                oTable.Columns.Add(new DataColumn("YMIN", typeof(double)));
                oTable.Columns.Add(new DataColumn("YTEKST", typeof(string)));
                oTable.Columns.Add(new DataColumn("XMAKS", typeof(double)));
                oTable.Columns.Add(new DataColumn("XMIN", typeof(double)));
                oTable.Columns.Add(new DataColumn("XTEKST", typeof(string)));
                oTable.Columns.Add(new DataColumn("YSEKMAKS", typeof(double)));
                oTable.Columns.Add(new DataColumn("YSEKMIN", typeof(double)));
                oTable.Columns.Add(new DataColumn("YSEKTEKST", typeof(string)));
                oTable.Columns.Add(new DataColumn("NULLJUSTERPUNKT", typeof(string)));
                oTable.Columns.Add(new DataColumn("ovre_grense", typeof(double)));
                oTable.Columns.Add(new DataColumn("nedre_grense", typeof(double)));
                oTable.Columns.Add(new DataColumn("VisGrenser", typeof(string)));
                oTable.Columns.Add(new DataColumn("SCROLL_XAKSE", typeof(string)));
                oTable.Columns.Add(new DataColumn("SCROLL_YAKSE", typeof(string)));
                oTable.Columns.Add(new DataColumn("ZOOM_XAKSE", typeof(string)));
                oTable.Columns.Add(new DataColumn("ZOOM_YAKSE", typeof(string)));
                oTable.Columns.Add(new DataColumn("ENHET_TIDSAKSE", typeof(string)));
                oTable.Columns.Add(new DataColumn("FORMAT_TIDSAKSE", typeof(string)));
                // Adding a second table with the same name throws DuplicateNameException, which
                // the catch below swallows.
                ds_object.Tables.Add(oTable);
            }
            catch (Exception)
            {
                return;
            }
        }



        /// <summary>
        /// Registers the statement that UpdateTable uses for modified master rows. Each parameter
        /// is added in the same order as its placeholder in the statement, ending with the
        /// where-clause key, so a column added to one must be added at the matching position in the
        /// other.
        /// </summary>
        private void Set_t256kurve_maler_UpdateCommand()
        {
            try
            {
                // Sets every column, so any change to a row rewrites the whole row in the
                // database.
                string updatestring = "Update t256kurve_maler set objectid = ?, uts_objectid = ?, type = ?, kurvetypedef = ?, malestakk = ?, profilkurvetype = ?, forhxy = ?, fra_dato = ?, til_dato = ?, endret_dato = ?, endret_av = ?, opprettet_dato = ?, opprettet_av = ?, kurvenavn = ?, AARMELLOMSERIER = ?, ENMALINGPRMND = ?, INTPROFIL = ?, FRAARPROFIL = ?, TILARPROFIL = ?, ENSERIEPRAR = ?, SENTERMALING = ?, PROFILMALING = ?, PROFILSORTERING = ?, NULLPUNKTZ = ?, NULLPUNKTX = ?, NULLPUNKTY = ?, VISDEFPROFILMALING = ?, VISDEFPROFIL = ?, VINKELFRAKARTZ = ?, VINKELFRAKARTX = ?, ZMAKS = ?, ZMIN = ?, ZTEKST = ?, YMAKS = ?, YMIN = ?, YTEKST = ?, XMAKS = ?, XMIN = ?, XTEKST = ?, YSEKMAKS = ?, YSEKMIN = ?, YSEKTEKST = ?, NULLJUSTERPUNKT = ?, ovre_grense = ?, nedre_grense = ?, VisGrenser = ?, SCROLL_XAKSE = ?, SCROLL_YAKSE = ?, ZOOM_XAKSE = ?, ZOOM_YAKSE = ?, ENHET_TIDSAKSE = ?, FORMAT_TIDSAKSE = ? where objectid = ?";
                activeconn.NewUpdateCommand(updatestring);
                // objectid appears both in the set list and in the where clause. The first
                // occurrence goes through NewParameterNew and the where-clause occurrence through
                // NewParameterOld, the pairing this class uses whenever one column is both written
                // and matched.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "uts_objectid", "int", 0);
                activeconn.NewParameter("Update", "type", "varchar2", 60);
                activeconn.NewParameter("Update", "kurvetypedef", "varchar2", 60);
                activeconn.NewParameter("Update", "malestakk", "int", 0);
                activeconn.NewParameter("Update", "profilkurvetype", "int", 0);
                activeconn.NewParameter("Update", "forhxy", "int", 0);
                activeconn.NewParameter("Update", "fra_dato", "date", 0);
                activeconn.NewParameter("Update", "til_dato", "date", 0);
                activeconn.NewParameter("Update", "endret_dato", "date", 0);
                // The varchar2 sizes passed here are the lengths given for each text column;
                // numeric and date parameters pass 0.
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 0);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "kurvenavn", "varchar2", 255);
                activeconn.NewParameter("Update", "AARMELLOMSERIER", "int", 0);
                activeconn.NewParameter("Update", "ENMALINGPRMND", "varchar2", 1);
                activeconn.NewParameter("Update", "INTPROFIL", "int", 0);
                activeconn.NewParameter("Update", "FRAARPROFIL", "int", 0);
                activeconn.NewParameter("Update", "TILARPROFIL", "int", 0);
                activeconn.NewParameter("Update", "ENSERIEPRAR", "varchar2", 1);
                activeconn.NewParameter("Update", "SENTERMALING", "double", 0);
                activeconn.NewParameter("Update", "PROFILMALING", "int", 0);
                activeconn.NewParameter("Update", "PROFILSORTERING", "varchar2", 10);
                activeconn.NewParameter("Update", "NULLPUNKTZ", "double", 0);
                activeconn.NewParameter("Update", "NULLPUNKTX", "double", 0);
                activeconn.NewParameter("Update", "NULLPUNKTY", "double", 0);
                activeconn.NewParameter("Update", "VISDEFPROFILMALING", "varchar2", 1);
                activeconn.NewParameter("Update", "VISDEFPROFIL", "varchar2", 1);
                activeconn.NewParameter("Update", "VINKELFRAKARTZ", "double", 0);
                activeconn.NewParameter("Update", "VINKELFRAKARTX", "double", 0);
                activeconn.NewParameter("Update", "ZMAKS", "double", 0);
                activeconn.NewParameter("Update", "ZMIN", "double", 0);
                activeconn.NewParameter("Update", "ZTEKST", "varchar2", 255);
                activeconn.NewParameter("Update", "YMAKS", "double", 0);
                activeconn.NewParameter("Update", "YMIN", "double", 0);
                activeconn.NewParameter("Update", "YTEKST", "varchar2", 255);
                activeconn.NewParameter("Update", "XMAKS", "double", 0);
                activeconn.NewParameter("Update", "XMIN", "double", 0);
                activeconn.NewParameter("Update", "XTEKST", "varchar2", 255);
                activeconn.NewParameter("Update", "YSEKMAKS", "double", 0);
                activeconn.NewParameter("Update", "YSEKMIN", "double", 0);
                activeconn.NewParameter("Update", "YSEKTEKST", "varchar2", 255);
                activeconn.NewParameter("Update", "NULLJUSTERPUNKT", "varchar2", 1);
                activeconn.NewParameter("Update", "ovre_grense", "double", 0);
                activeconn.NewParameter("Update", "nedre_grense", "double", 0);
                activeconn.NewParameter("Update", "VisGrenser", "varchar2", 1);
                activeconn.NewParameter("Update", "SCROLL_XAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "SCROLL_YAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "ZOOM_XAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "ZOOM_YAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "ENHET_TIDSAKSE", "varchar2", 10);
                activeconn.NewParameter("Update", "FORMAT_TIDSAKSE", "varchar2", 10);
                // Key for the where clause, registered last to match the final placeholder.
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Registers the statement InsertIntoTable uses for added master rows. There is no key
        /// parameter; objectid is an ordinary inserted value and must be filled before the insert,
        /// which Save does.
        /// </summary>
        private void Set_t256kurve_maler_InsertCommand()
        {
            try
            {
                // Column list and placeholders run in the same order as the NewParameter calls
                // below.
                string insertstring = "insert into t256kurve_maler (objectid, uts_objectid, type, kurvetypedef, malestakk, profilkurvetype, forhxy, fra_dato, til_dato, endret_dato, endret_av, opprettet_dato, opprettet_av, kurvenavn, AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, TILARPROFIL, ENSERIEPRAR, SENTERMALING, PROFILMALING, PROFILSORTERING, NULLPUNKTZ, NULLPUNKTX, NULLPUNKTY, VISDEFPROFILMALING, VISDEFPROFIL, VINKELFRAKARTZ, VINKELFRAKARTX, ZMAKS, ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, NULLJUSTERPUNKT, ovre_grense, nedre_grense, VisGrenser, SCROLL_XAKSE, SCROLL_YAKSE, ZOOM_XAKSE, ZOOM_YAKSE, ENHET_TIDSAKSE, FORMAT_TIDSAKSE) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(insertstring);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "uts_objectid", "int", 0);
                activeconn.NewParameter("Insert", "type", "varchar2", 60);
                activeconn.NewParameter("Insert", "kurvetypedef", "varchar2", 0);
                activeconn.NewParameter("Insert", "malestakk", "int", 255);
                activeconn.NewParameter("Insert", "profilkurvetype", "int", 0);
                activeconn.NewParameter("Insert", "forhxy", "int", 0);
                activeconn.NewParameter("Insert", "fra_dato", "date", 0);
                activeconn.NewParameter("Insert", "til_dato", "date", 0);
                activeconn.NewParameter("Insert", "endret_dato", "date", 0);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 0);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "kurvenavn", "varchar2", 255);
                activeconn.NewParameter("Insert", "AARMELLOMSERIER", "int", 0);
                activeconn.NewParameter("Insert", "ENMALINGPRMND", "varchar2", 1);
                activeconn.NewParameter("Insert", "INTPROFIL", "int", 0);
                activeconn.NewParameter("Insert", "FRAARPROFIL", "int", 0);
                activeconn.NewParameter("Insert", "TILARPROFIL", "int", 0);
                activeconn.NewParameter("Insert", "ENSERIEPRAR", "varchar2", 1);
                activeconn.NewParameter("Insert", "SENTERMALING", "double", 0);
                activeconn.NewParameter("Insert", "PROFILMALING", "int", 0);
                activeconn.NewParameter("Insert", "PROFILSORTERING", "varchar2", 10);
                activeconn.NewParameter("Insert", "NULLPUNKTZ", "double", 0);
                activeconn.NewParameter("Insert", "NULLPUNKTX", "double", 0);
                activeconn.NewParameter("Insert", "NULLPUNKTY", "double", 0);
                activeconn.NewParameter("Insert", "VISDEFPROFILMALING", "varchar2", 1);
                activeconn.NewParameter("Insert", "VISDEFPROFIL", "varchar2", 1);
                activeconn.NewParameter("Insert", "VINKELFRAKARTZ", "double", 0);
                activeconn.NewParameter("Insert", "VINKELFRAKARTX", "double", 0);
                activeconn.NewParameter("Insert", "ZMAKS", "double", 0);
                activeconn.NewParameter("Insert", "ZMIN", "double", 0);
                activeconn.NewParameter("Insert", "ZTEKST", "varchar2", 255);
                activeconn.NewParameter("Insert", "YMAKS", "double", 0);
                activeconn.NewParameter("Insert", "YMIN", "double", 0);
                activeconn.NewParameter("Insert", "YTEKST", "varchar2", 255);
                activeconn.NewParameter("Insert", "XMAKS", "double", 0);
                activeconn.NewParameter("Insert", "XMIN", "double", 0);
                activeconn.NewParameter("Insert", "XTEKST", "varchar2", 255);
                activeconn.NewParameter("Insert", "YSEKMAKS", "double", 0);
                activeconn.NewParameter("Insert", "YSEKMIN", "double", 0);
                activeconn.NewParameter("Insert", "YSEKTEKST", "varchar2", 255);
                activeconn.NewParameter("Insert", "NULLJUSTERPUNKT", "varchar2", 1);
                activeconn.NewParameter("Insert", "ovre_grense", "double", 0);
                activeconn.NewParameter("Insert", "nedre_grense", "double", 0);
                activeconn.NewParameter("Insert", "VisGrenser", "varchar2", 1);
                activeconn.NewParameter("Insert", "SCROLL_XAKSE", "varchar2", 1);
                activeconn.NewParameter("Insert", "SCROLL_YAKSE", "varchar2", 1);
                activeconn.NewParameter("Insert", "ZOOM_XAKSE", "varchar2", 1);
                activeconn.NewParameter("Insert", "ZOOM_YAKSE", "varchar2", 1);
                activeconn.NewParameter("Insert", "ENHET_TIDSAKSE", "varchar2", 10);
                activeconn.NewParameter("Insert", "FORMAT_TIDSAKSE", "varchar2", 10);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// A deleted DataRow offers only its original values, so the single key parameter is
        /// registered through NewParameterOld.
        /// </summary>
        private void Set_t256kurve_maler_DeleteCommand()
        {
            try
            {
                // One row per call, matched on objectid; detail rows are removed separately by
                // cRelTables before this runs.
                string deletestring = "delete from t256kurve_maler where objectid = ?";
                activeconn.NewDeleteCommand(deletestring);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            }
            catch (Exception)
            {
                return;
            }
        }

        #endregion

        /// <summary>
        /// This static method deletes a single chart
        /// </summary>
        public static string DeleteChart(cDBConn conn, string s_object)
        {
            // Runs load, mark and write inside one transaction and returns "OK" or the first error
            // text. When the lookup loads no rows, DeleteData marks nothing, Save finds no changes
            // and the method still commits and returns "OK".
            string s_message = "OK";
            try
            {
                // Begun before loading, so reads and deletes share the transaction that Commit or
                // Rollback closes.
                conn.BeginTransaction();

                cMDCharts oCharts = new cMDCharts(conn);
                if (oCharts != null)
                {
                    oCharts.GetData(s_object);
                    s_message = oCharts.DeleteData();
                    // Turns a returned error message into an exception so that both failure paths
                    // reach the same Rollback.
                    if (s_message != "OK")
                        throw new Exception(s_message);
                    s_message = oCharts.Save();
                    if (s_message != "OK")
                        throw new Exception(s_message);
                    // Reached only when DeleteData and Save both returned "OK".
                    conn.Commit();
                    oCharts.Dispose();
                }
            }
            catch (cDBException dbex)
            {
                // cDBException carries its text in JTMessage, while other exceptions use Message;
                // both branches roll back first.
                conn.Rollback();
                s_message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                conn.Rollback();
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Builds an in-memory chartdata table for InsertNewRow_chartdata when the given DataSet
        /// lacks one. Like the master builder, it silently returns if the table cannot be added.
        /// </summary>
        private void chartdata_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable oTable = new DataTable(s_tablename);
                // Declared as Single, so values written here keep single precision even though
                // callers pass double.
                oTable.Columns.Add(new DataColumn("x_axe", typeof(Single)));
                oTable.Columns.Add(new DataColumn("y_axe", typeof(Single)));
                oTable.Columns.Add(new DataColumn("x_timeaxe", typeof(DateTime)));
                oTable.Columns.Add(new DataColumn("curvename", typeof(string)));
                oTable.Columns.Add(new DataColumn("serieno", typeof(Int32)));
                ds_object.Tables.Add(oTable);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Has neither a where clause nor parameters, so running it removes every row of chartdata.
        /// </summary>
        private void Set_chartdata_DeleteCommand()
        {
            try
            {
                string deletestring = "delete from chartdata";
                activeconn.NewDeleteCommand(deletestring);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// chartdata has no key column in this code, so the where clause matches a row on the
        /// original values of five columns. ZeroAdjustPoints changes x_axe and y_axe in memory and
        /// relies on the original values to find the stored row. Rows identical in all five columns
        /// are updated together.
        /// </summary>
        private void Set_chartdata_UpdateCommand()
        {
            try
            {
                string updatestring = "Update chartdata set x_axe = ?, y_axe = ?, x_timeaxe = ?, curvename = ?, serieno = ?, markerkind = ? where x_axe = ? and y_axe = ? and x_timeaxe = ? and curvename = ? and serieno = ?";
                activeconn.NewUpdateCommand(updatestring);
                // The new values fill the set list in column order.
                activeconn.NewParameterNew("Update", "x_axe", "double", 0);
                activeconn.NewParameterNew("Update", "y_axe", "double", 0);
                activeconn.NewParameterNew("Update", "x_timeaxe", "date", 0);
                activeconn.NewParameterNew("Update", "curvename", "varchar2", 255);
                activeconn.NewParameterNew("Update", "serieno", "int", 0);
                activeconn.NewParameterNew("Update", "markerkind", "varchar2", 2);
                // Original values fill the where clause, in the same order as its placeholders.
                activeconn.NewParameterOld("Update", "x_axe", "double", 0);
                activeconn.NewParameterOld("Update", "y_axe", "double", 0);
                activeconn.NewParameterOld("Update", "x_timeaxe", "date", 0);
                activeconn.NewParameterOld("Update", "curvename", "varchar2", 255);
                activeconn.NewParameterOld("Update", "serieno", "int", 0);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Adds one point to the given DataSet in memory only; nothing is written to the database.
        /// Returns "OK" or the exception text.
        /// </summary>
        public string InsertNewRow_chartdata(ref DataSet ds, double d_x_axe, double d_y_axe, DateTime d_x_timeaxe, string s_curvename, string s_serieno, string s_markerkind)
        {
            string message = "OK";
            try
            {
                // The Tables indexer returns null for an unknown name, so the table is created on
                // first use.
                if (ds.Tables["chartdata"] == null)
                    chartdata_DataSet(ref ds, "chartdata");
                DataRow newRow = ds.Tables["chartdata"].NewRow();
                newRow["x_axe"] = d_x_axe;
                newRow["y_axe"] = d_y_axe;
                newRow["x_timeaxe"] = d_x_timeaxe;
                newRow["curvename"] = s_curvename;
                // The string is converted to the Int32 column by ADO.NET: "3" is stored as 3,
                // while a non-numeric text throws ArgumentException and comes back as the message.
                newRow["serieno"] = s_serieno;
                newRow["serieno"] = s_serieno;
                ds.Tables["chartdata"].Rows.Add(newRow);

            }
            catch (cDBException dbex)
            {
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Only marks rows as Deleted; Save performs the database deletes. Table names are compared
        /// in upper case, so the match does not depend on how the names were cased.
        /// </summary>
        public override string DeleteData()
        {
            string message = "OK";
            try
            {
                // Detail rows are handled in a first pass, before any master row is touched.
                foreach (DataTable dt in ds_object.Tables)
                {
                    if (dt.TableName.ToUpper() == "T257MALEPKT_I_KURVE")
                    {
                        foreach (DataRow calldetailrow in dt.Rows)
                        {
                            // A row loaded from the database stays in the collection after Delete
                            // and is only marked Deleted, so the foreach can go on to the next
                            // row.
                            calldetailrow.Delete();
                        }
                    }
                }
                // Master rows are marked second; deleting a parent through the relation would
                // otherwise cascade into the detail rows.
                foreach (DataTable dt in ds_object.Tables)
                {
                    if (dt.TableName.ToUpper() == "T256KURVE_MALER")
                    {
                        foreach (DataRow hdr in dt.Rows)
                        {
                            hdr.Delete();
                        }
                    }
                }
              
            }
            catch (cDBException dbex)
            {
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Loads the master row, all chartdata rows and the chart's detail rows into ds_object.
        /// Errors are shown to the user and not returned, so callers cannot tell a failed load from
        /// an empty one.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_message = "OK";
            try
            {
                // Convert.ToInt32 limits the appended value to a number: "12" becomes "where
                // objectid = 12", while "abc" throws FormatException and is shown as a message.
                s_message = activeconn.GetDataSet(ref ds_object, "t256kurve_maler", Select_t256kurve_maler + " where objectid = " + Convert.ToInt32(s_nodecode));
                if (s_message != "OK")
                    throw new cDBException(s_message);
                // Loaded between master and detail; the detail load still comes after the master,
                // which the relation requires.
                s_message = activeconn.GetDataSet(ref ds_object, "chartdata", sel_chartdata);
                if (s_message != "OK")
                    throw new cDBException(s_message);
                // Ordered by serienr, so SetAngle and InsertDataIntoChartTable visit the series in
                // ascending order. The VMOL and SMOV pairing in InsertDataIntoChartTable depends
                // on which point comes first.
                s_message = activeconn.GetDataSet(ref ds_object, "t257malepkt_i_kurve", oRelTables.Select_t257malepkt_i_kurve + " where kurve_objectid = " + Convert.ToInt32(s_nodecode) + " order by serienr asc");
                if (s_message != "OK")
                    throw new cDBException(s_message);
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the contents of t161tilstander_verdi_chart in ds with one measurement point's
        /// readings from d_fradato through d_tildato, both ends included, ordered by reading date.
        /// Errors are shown to the user, not returned.
        /// </summary>
        private void GetMeasurePointDataForChart(cDBConn conn, ref DataSet ds,  string s_tilst_objectid, DateTime d_fradato, DateTime d_tildato)
        {
            string message = "OK";
            try
            {
                // Cleared so the readings of the previous point do not remain in the table. If the
                // load below then fails, the table stays empty and the caller's row-count check
                // skips this point.
                if (ds.Tables["t161tilstander_verdi_chart"] != null)
                    ds.Tables["t161tilstander_verdi_chart"].Clear();
                // The dates are written as the to_date mask reads them, whatever the culture.
                string sel = oRelTables.Select_t161tilstander_verdi_male + " where tilst_objectid = " + Convert.ToInt32(s_tilst_objectid) + " and avlest_dato >= to_date('" + d_fradato.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "', 'dd.mm.yyyy hh24:mi:ss')" + "  and avlest_dato <= to_date('" + d_tildato.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "', 'dd.mm.yyyy hh24:mi:ss')" + " order by avlest_dato";
                // The same table name is reused for every point, so the caller must copy the rows
                // out before the next call if it needs them later.
                message = conn.GetDataSet(ref ds, "t161tilstander_verdi_chart",sel);
                if (message != "OK")
                    throw new cDBException(message);
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Writes ds_object back in three phases: modified, then added, then deleted rows. Each
        /// phase runs only when the DataSet has changes in that state. The master table goes first
        /// on update and insert and last on delete, so detail rows never refer to a missing master.
        /// No transaction is opened here; DeleteChart wraps its own around this call.
        /// </summary>
        public override string Save()
        {
            string message = "OK";
            DataTable dt;
            try
            {
                // HasChanges checks every table in ds_object, so a change only in detail rows also
                // enters this branch and runs the master update as well.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    dt = ds_object.Tables["t256kurve_maler"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = (DataRow)dt.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Audit fields are stamped on modified rows only, just before the
                            // update command is registered and run.
                            dr["endret_dato"] = DateTime.Now;
                            dr["endret_av"] = cStartData.JTUser;
                        }
                    }
                    // The command must be registered on the connection before UpdateTable, which
                    // uses the statement registered last.
                    Set_t256kurve_maler_UpdateCommand();
                    
                    message = activeconn.UpdateTable(ref dt);
                    if (message != "OK")
                        throw new cDBException(message);
                    // A fresh cRelTables is built for each phase; it saves the detail rows of the
                    // same DataSet.
                    oRelTables = new cRelTables(activeconn);
                    message = oRelTables.Save_t257malepkt_i_kurve_update(ref ds_object);
                    if (message != "OK")
                        throw new cDBException(message);
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    dt = ds_object.Tables["t256kurve_maler"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = (DataRow)dt.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // An unset Int32 column gives an empty ToString, which triggers a new
                            // id from the sequence named MDCHART. For example, a returned 57 is
                            // written to objectid and ChartID becomes "57". With several added
                            // rows, ChartID ends with the last one.
                            if (dr["objectid"].ToString().Length == 0)
                            {
                                int id = 0;
                                message = activeconn.NextSequenceId(ref id, "MDCHART");
                                if (message != "OK")
                                    throw new cDBException(message);
                                dr["objectid"] = id;
                                ChartID = id.ToString();
                            }
                            else
                            {
                                ChartID = dr["objectid"].ToString();
                            }
                            // Creation stamp; the update phase above stamps the changed fields
                            // instead.
                            dr["opprettet_dato"] = DateTime.Now;
                            dr["opprettet_av"] = cStartData.JTUser;
                            dr.EndEdit();
                        }
                    }
                    // Registered after ids are filled, since the insert statement writes objectid
                    // as an ordinary value.
                    Set_t256kurve_maler_InsertCommand();
                    message = activeconn.InsertIntoTable(ref dt);
                    if (message != "OK")
                        throw new cDBException(message);
                    oRelTables = new cRelTables(activeconn);
                    message = oRelTables.Save_t257malepkt_i_kurve_insert(ref ds_object);
                    if (message != "OK")
                        throw new cDBException(message);
                }
                // Detail rows are deleted before the master row, the reverse of the insert order.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    oRelTables = new cRelTables(activeconn);
                    message = oRelTables.Save_t257malepkt_i_kurve_delete(ref ds_object);
                    if (message != "OK")
                        throw new cDBException(message);
                    dt = ds_object.Tables["t256kurve_maler"];
                    // The delete command matches on the original objectid, the only value a
                    // deleted row still offers.
                    Set_t256kurve_maler_DeleteCommand();
                    message = activeconn.DeleteFromTable(ref dt);
                    if (message != "OK")
                        throw new cDBException(message);
                }
            }
            catch (cDBException dbex)
            {
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
            }
            return message;
        }

        /// <summary>
        /// Returns the description text for one measurement point, not a status. On any failure the
        /// empty string it started with is returned, so callers cannot tell a failure from a point
        /// without a description.
        /// </summary>
        public static string getMalePktNavn(cDBConn conn, string s_tilst)
        {
            string s_message = "OK";
            string s_malepktnavn = "";
            try
            {
                // A non-numeric s_tilst throws FormatException before the query runs; that
                // exception goes to cUserMessage.ExceptionHandling.
                s_message = conn.GetText("select nvl(beskrivelse,'') from t160tilstander where objectid = " + Convert.ToInt32(s_tilst), ref s_malepktnavn);
                if (s_message != "OK")
                    throw new cDBException(s_message);
            }
            catch (cDBException dbex)
            {
                s_message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return s_malepktnavn;
        }

        /// <summary>
        /// Writes one extra point straight into the database chartdata table, offset by the chart's
        /// zero point. The chart type picks the axes: SNIT uses X and Z, OPPR uses Y and Z, PLAN
        /// uses X and Y. Other types leave both at 0. For example, SNIT with initX 105.5, zero X
        /// 100, initZ 12 and zero Z 10 stores (5.5, 2).
        /// </summary>
        private string AddDamProfile (cDBConn conn, double dbl_initX, double dbl_initY, double dbl_initZ, DateTime dt_initDate, string s_charttype, string s_profilkurvetype, string s_nullpunktX, string s_nullpunktY, string s_nullpunktZ)
        {
            string message = "OK";
            double dbl_centerx = 0.0, dbl_centery = 0.0, dbl_centerz = 0.0;
            double dbl_newx = 0.0, dbl_newy = 0.0;

            try
            {
                if (s_nullpunktX != null && s_nullpunktX.Trim() != String.Empty)
                {
                    dbl_centerx = Convert.ToDouble(s_nullpunktX);
                }
                if (s_nullpunktY != null && s_nullpunktY.Trim() != String.Empty)
                {
                    dbl_centery = Convert.ToDouble(s_nullpunktY);
                }
                if (s_nullpunktZ != null && s_nullpunktZ.Trim() != String.Empty)
                {
                    dbl_centerz = Convert.ToDouble(s_nullpunktZ);
                }

                if (s_charttype == "SNIT")
                {
                    dbl_newx = dbl_initX - dbl_centerx;
                    dbl_newy = dbl_initZ - dbl_centerz;
                }
                else if (s_charttype == "OPPR")
                {
                    dbl_newx = dbl_initY - dbl_centery;
                    dbl_newy = dbl_initZ - dbl_centerz;

                }
                else if (s_charttype == "PLAN")
                {
                    dbl_newx = dbl_initX - dbl_centerx;
                    dbl_newy = dbl_initY - dbl_centery;
                }
                
                // When profilkurvetype is "2", no point is written and "OK" is returned.
                if (s_profilkurvetype == "2")
                {
                } 
                else
                {
                    // Builds and runs the insert at once with values attached, so each call adds
                    // exactly one row, outside any DataSet. The curve name comes from the
                    // application text DAMPROFILE, and serieno is the fixed value "999".
                    conn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno) values (?, ?, ?, ?, ?)");
                    conn.NewParameterValue("Insert", "x_axe", "double", 0, dbl_newx);
                    conn.NewParameterValue("Insert", "x_timeaxe", "date", 0, dt_initDate);
                    conn.NewParameterValue("Insert", "y_axe", "double", 0, dbl_newy);
                    conn.NewParameterValue("Insert", "curvename", "varchar2", 255, cJTApplicationText.GetUserMessage("DAMPROFILE"));
                    conn.NewParameterValue("Insert", "serieno", "int", 0, "999");
                    int i_rows = -1;
                    message = conn.ExecuteInsertSQL(ref i_rows);
                    if (message != "OK")
                        throw new Exception(message);
                }
               
            }
            catch (cDBException dbex)
            {
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
            }
            return message;
        }

        /// <summary>
        /// Shifts every point in chartdata so that a chosen minimum on each axis becomes zero. It
        /// subtracts a column offset from x_axe and a row offset from y_axe and writes each row
        /// back. The offsets are a configured limit when the tested setting is a positive number,
        /// and otherwise the data minimum. For example, PLAN with blank xmin, data min x 3.2 and
        /// ymin "10" moves (5.2, 14) to (2.0, 4.0).
        /// </summary>
        private string ZeroAdjustPoints (cDBConn conn, string s_xmin, string s_xmax, string s_ymin, string s_ymax, string s_zmin, string s_zmax, string s_charttype)
        {
            string message = "OK";
            string s_cmin = string.Empty, s_cmax = string.Empty, s_rmin = string.Empty, s_rmax = string.Empty;
            string s_min = string.Empty, s_max = string.Empty;
            string s_xaxe = string.Empty, s_yaxe = string.Empty;
            double d_cmin = 0.0, d_rmin = 0.0;

            try
            {

                // The extremes are read from the database across every row of chartdata, so all
                // points must already be inserted when this runs.
                message = conn.GetText("select min(x_axe) from chartdata", ref s_min);
                if (message != "OK")
                    throw new cDBException(message);
                message = conn.GetText("select max(x_axe) from chartdata", ref s_max);
                if (message != "OK")
                    throw new cDBException(message);
                message = conn.GetText("select min(y_axe) from chartdata", ref s_rmin);
                if (message != "OK")
                    throw new cDBException(message);
                message = conn.GetText("select max(y_axe) from chartdata", ref s_rmax);
                if (message != "OK")
                    throw new cDBException(message);

                if (s_charttype == "SNIT")
                {
                    if (s_xmin != null && s_xmin.Trim() != String.Empty && Convert.ToDouble(s_xmin) > 0)
                        s_cmin = s_xmin;
                    else
                        s_cmin = s_min;
                    if (s_xmax != null && s_xmax.Trim() != String.Empty && Convert.ToDouble(s_xmax) > 0)
                        s_cmax = s_xmax;
                    else
                        s_cmax = s_max;
                    if (s_ymin != null && s_ymin.Trim() != String.Empty && Convert.ToDouble(s_ymin) > 0)
                        s_rmin = s_zmin;
                    else
                        s_rmin = s_rmin;
                    if (s_ymax != null && s_ymax.Trim() != String.Empty && Convert.ToDouble(s_ymax) > 0)
                        s_rmax = s_zmax;
                    else
                        s_rmax = s_rmax;

                }
                else if (s_charttype == "OPPR")
                {
                    if (s_xmin != null && s_xmin.Trim() != String.Empty && Convert.ToDouble(s_xmin) > 0)
                        s_cmin = s_ymin;
                    else
                        s_cmin = s_min;
                    if (s_xmax != null && s_xmax.Trim() != String.Empty && Convert.ToDouble(s_xmax) > 0)
                        s_cmax = s_ymax;
                    else
                        s_cmax = s_max;
                    if (s_ymin != null && s_ymin.Trim() != String.Empty && Convert.ToDouble(s_ymin) > 0)
                        s_rmin = s_zmin;
                    else
                        s_rmin = s_rmin;
                    if (s_ymax != null && s_ymax.Trim() != String.Empty && Convert.ToDouble(s_ymax) > 0)
                        s_rmax = s_zmax;
                    else
                        s_rmax = s_rmax;
                    
                }
                else if (s_charttype == "PLAN")
                {
                    if (s_xmin != null && s_xmin.Trim() != String.Empty && Convert.ToDouble(s_xmin) > 0)
                        s_cmin = s_xmin;
                    else
                        s_cmin = s_min;
                    if (s_xmax != null && s_xmax.Trim() != String.Empty && Convert.ToDouble(s_xmax) > 0)
                        s_cmax = s_xmax;
                    else
                        s_cmax = s_max;
                    if (s_ymin != null && s_ymin.Trim() != String.Empty && Convert.ToDouble(s_ymin) > 0)
                        s_rmin = s_ymin;
                    else
                        s_rmin = s_rmin;
                    if (s_ymax != null && s_ymax.Trim() != String.Empty && Convert.ToDouble(s_ymax) > 0)
                        s_rmax = s_ymax;
                    else
                        s_rmax = s_rmax;
                }

                // Of the four chosen values, only the two minimums are used from here on.
                d_cmin = Convert.ToDouble (s_cmin);
                d_rmin = Convert.ToDouble (s_rmin);

                DataSet dsCoordinate = new DataSet();
                // Reloads all points into a separate DataSet, so the rows in ds_object are not
                // involved.
                message = conn.GetDataSet(ref dsCoordinate, "chartdata", "select x_axe, y_axe, x_timeaxe, serieno, curvename, markerkind from chartdata");
                if (message != "OK")
                    throw new cDBException(message);

                DataTable dt = dsCoordinate.Tables["chartdata"];
                DataRow pRow;
                string s_serieno = string.Empty, s_tilstandsdato = string.Empty, s_curvename = string.Empty, s_markerkind = string.Empty;
                double d_xaxe = 0.0, d_yaxe = 0.0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    pRow = dt.Rows[i];
                    s_xaxe = pRow["x_axe"].ToString();
                    s_yaxe = pRow["y_axe"].ToString();
                    s_serieno = pRow["serieno"].ToString();
                    s_tilstandsdato = pRow["x_timeaxe"].ToString();
                    s_curvename = pRow["curvename"].ToString();
                    s_markerkind = pRow["markerkind"].ToString();
                    // A row with an empty x or y value stops the loop with the InvalidCoordinate
                    // text. Rows written before it keep their shifted values, since no transaction
                    // is opened here.
                    if (s_xaxe != null && s_xaxe.Trim() != String.Empty && s_yaxe != null && s_yaxe.Trim() != String.Empty)
                    {
                        d_xaxe = Convert.ToDouble(s_xaxe) - d_cmin;
                        d_yaxe = Convert.ToDouble(s_yaxe) - d_rmin;
                   }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("InvalidCoordinate"));
                    }
                    pRow["x_axe"] = d_xaxe;
                    pRow["y_axe"] = d_yaxe;
                    // The update command is registered again before each UpdateTable, which uses
                    // the statement registered last and finds each row by its original five
                    // values.
                    Set_chartdata_UpdateCommand();
                    message = conn.UpdateTable(ref dt);
                    if (message != "OK")
                        throw new cDBException(message);
                }
            }
            catch (cDBException dbex)
            {
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
            }
            return message;
        }

        /// <summary>
        /// Computes an angle through calc.vinkel and returns it in dbl_vinkel. A blank s_center
        /// averages over all points of the chart; otherwise only that point is used. Needs a loaded
        /// master row, because Rows[0] throws on an empty table and ends in the catch.
        /// </summary>
        public string SetAngle(ref double dbl_vinkel, string s_center)
        {
            string message = "OK";

            try
            {
                
                int i_uts_objectid = 0;
                int i_count = 0;
                string s_tilst = s_center;
                DataSet ds_coord = new DataSet();

                // Null or blank becomes "0". An explicit "0" from the caller therefore also takes
                // the averaging path.
                if(s_tilst != null && s_tilst.Trim() != string.Empty)
                {
                }else
                    s_tilst = "0";

                DataTable dt_master = ds_object.Tables["t256kurve_maler"];
                DataRow pRow_master;
                DataTable dt;
                pRow_master = dt_master.Rows[0];
                // Convert.ToInt32 throws on DBNull, so the master row must have uts_objectid set.
                i_uts_objectid = Convert.ToInt32(pRow_master["uts_objectid"]);

                if(s_tilst=="0")
                {
                    //henter tilst_objectid for målepunkter i kurven
                    dt = ds_object.Tables["t257malepkt_i_kurve"];
                    DataRow pRow;

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        pRow = dt.Rows[i];
                        s_tilst = pRow["tilst_objectid"].ToString();
                        // One table is reused for every point and cleared first, so calc.vinkel
                        // sees only the current point's coordinates.
                        if (ds_coord.Tables["t160_initcoord"] != null)
                            ds_coord.Tables["t160_initcoord"].Clear();
                        // nvl turns missing init coordinates into 0 before the angle is computed.
                        message = activeconn.GetDataSet(ref ds_coord, "t160_initcoord", "select nvl(init_x,0) init_x, nvl(init_y,0) init_y, nvl(init_z,0) init_z, paramnr from t160tilstander where objectid = " + Convert.ToInt32(s_tilst));
                        if (message != "OK")
                            throw new Exception(message);
                        // Adds to the incoming value, so it is part of the sum. With 0 passed in
                        // and angles 10, 20 and 33, the sum is 63 and the result is 21. With 5
                        // passed in, the result is 68/3 rounded, which is 23.
                        dbl_vinkel = dbl_vinkel + calc.vinkel(ref ds_coord, i_uts_objectid, s_tilst);
						i_count++;
                    }
                    //beregner gjennomsnittsvinkel for kurven:
                    if (i_count > 0)
                        dbl_vinkel = Math.Round(dbl_vinkel/i_count,0);
                }
                else
                {
                    // Single-point path: ds_coord is new, so no Clear is needed before the load.
                    message = activeconn.GetDataSet(ref ds_coord, "t160_initcoord", "select nvl(init_x,0) init_x, nvl(init_y,0) init_y, nvl(init_z,0) init_z, paramnr from t160tilstander where objectid = " + Convert.ToInt32(s_tilst));
                    if (message != "OK")
                        throw new Exception(message);
                    // Replaces the incoming value instead of adding to it, unlike the averaging
                    // path.
                    dbl_vinkel = calc.vinkel(ref ds_coord, i_uts_objectid, s_tilst);
                    // Math.Round with no mode rounds half to even, so 22.5 becomes 22 and 23.5
                    // becomes 24.
                    dbl_vinkel = Math.Round(dbl_vinkel, 0);
                }
            }
            catch (cDBException dbex)
            {
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
            }
            return message;
        }
                        
        /// <summary>
        /// Rebuilds chartdata for the chart in ds, which must hold the master row at Rows[0] and
        /// its detail rows. It returns the chart's settings through the ref parameters, as text or
        /// parsed integers. It then loads each point's readings and inserts computed or raw values
        /// per chart type, and may add a profile point and apply the zero shift. Returns "OK" or
        /// the first error text.
        /// </summary>
        public string InsertDataIntoChartTable(ref DataSet ds, ref string s_charttype, ref string s_charttitle, ref string s_en_serie_pr_aar, ref int i_aar_mellom_serier, ref string s_zmax, ref string s_zmin, ref string s_ztext, ref string s_ymax, ref string s_ymin, ref string s_ytext, ref string s_xmax, ref string s_xmin, ref string s_xtext, ref string s_ysekmax, ref string s_ysekmin, ref string s_ysektext, ref string s_visdamprofil, ref string s_orderby, ref string s_damprofilbetweendates, ref int i_interval, ref int i_profiletoyear, ref int i_profilefromyear, ref string s_malestakk, ref string s_overgrense, ref string s_nedregrense, ref string s_visgrense, ref string s_scroll_xakse, ref string s_scroll_yakse, ref string s_zoom_xakse, ref string s_zoom_yakse, ref string s_enhet_tidsakse, ref string s_format_tidsakse)
        {
            string message = "OK";

            try
            {
                DataTable dt_serier, dt1;
                DataTable dt_pos = new DataTable();
                DataTable dt_pos1 = new DataTable();
                DataTable dt;
                DataRow pRow;
                string uts_objectid = string.Empty;
                string s_maledatopaareal = string.Empty;
                string s_malingpaaret = string.Empty;
                string s_nullpunkt = string.Empty;
                string s_nullpunktx = string.Empty, s_nullpunkty = string.Empty, s_nullpunktz = string.Empty;
                string s_tilst = string.Empty, s_tilstsnavn = string.Empty, s_serieno = string.Empty, s_akseinv = string.Empty, s_malepunkttype = string.Empty;
                string s_vinkelfrakart = string.Empty;
                string s_postlengde = string.Empty, s_profilkurvetype = string.Empty;
                
                DateTime d_fra_dato, d_til_dato;
                bool b_postlengde = false;

                // Every run first empties the whole database chartdata table, so it only ever
                // holds the points of the chart built last.
                string deletestring = "delete from chartdata";
                activeconn.NewDeleteCommand(deletestring);
                int i_rows = 0;
                message = activeconn.ExecuteDeleteSQL(ref i_rows);
                if (message != "OK")
                    throw new cDBException(message);

                dt1 = ds.Tables["t256kurve_maler"];
                // Only the first master row is read; an empty table throws here and ends in the
                // catch.
                DataRow kurverad = dt1.Rows[0];

                // ToString turns DBNull into an empty string, so unset settings reach the caller
                // and the checks below as empty text rather than null.
                s_charttype = kurverad["type"].ToString();
                s_charttitle = kurverad["kurvenavn"].ToString();
                uts_objectid = kurverad["uts_objectid"].ToString();
                s_maledatopaareal = kurverad["fra_dato"].ToString();
                s_malingpaaret = kurverad["til_dato"].ToString();
                s_vinkelfrakart = kurverad["vinkelfrakartx"].ToString();
                s_nullpunkt = kurverad["nulljusterpunkt"].ToString();
                s_malestakk = kurverad["malestakk"].ToString();
                s_nullpunktx = kurverad["nullpunktx"].ToString();
                s_nullpunkty = kurverad["nullpunkty"].ToString();
                s_nullpunktz = kurverad["nullpunktz"].ToString();
                s_en_serie_pr_aar = kurverad["enserieprar"].ToString();
                s_postlengde = kurverad["enmalingprmnd"].ToString();
                s_profilkurvetype = kurverad["profilkurvetype"].ToString();
                s_overgrense = kurverad["ovre_grense"].ToString();
                s_nedregrense = kurverad["nedre_grense"].ToString();
                s_visgrense = kurverad["VisGrenser"].ToString();
                s_zmax = kurverad["zmaks"].ToString();
                s_zmin = kurverad["zmin"].ToString();
                s_ztext = kurverad["ztekst"].ToString();
                s_ymax = kurverad["ymaks"].ToString();
                s_ymin = kurverad["ymin"].ToString();
                s_ytext = kurverad["ytekst"].ToString();
                s_xmax = kurverad["xmaks"].ToString();
                s_xmin = kurverad["xmin"].ToString();
                s_xtext = kurverad["xtekst"].ToString();
                s_ysekmax = kurverad["ysekmaks"].ToString();
                s_ysekmin = kurverad["ysekmin"].ToString();
                s_ysektext = kurverad["ysektekst"].ToString();
                s_visdamprofil = kurverad["visdefprofil"].ToString();
                s_damprofilbetweendates = kurverad["visdefprofilmaling"].ToString();
                s_orderby = kurverad["profilsortering"].ToString();
                s_scroll_xakse = kurverad["SCROLL_XAKSE"].ToString();
                s_scroll_yakse = kurverad["SCROLL_YAKSE"].ToString();
                s_zoom_xakse = kurverad["ZOOM_XAKSE"].ToString();
                s_zoom_yakse = kurverad["ZOOM_YAKSE"].ToString();
                s_enhet_tidsakse = kurverad["ENHET_TIDSAKSE"].ToString();
                s_format_tidsakse = kurverad["FORMAT_TIDSAKSE"].ToString();

                // An empty or non-numeric value falls back to 0 instead of throwing.
                if (!Int32.TryParse(kurverad["intprofil"].ToString(), out i_interval))
                    i_interval = 0;
                if (!Int32.TryParse(kurverad["FRAARPROFIL"].ToString(), out i_profilefromyear))
                    i_profilefromyear = 0;
                if (!Int32.TryParse(kurverad["tilarprofil"].ToString(), out i_profiletoyear))
                    i_profiletoyear = 0;

                // Convert.ToInt32 fails on DBNull; the nvl default of 1 in the select keeps a
                // value here for rows loaded through GetData.
                i_aar_mellom_serier = Convert.ToInt32(kurverad["AARMELLOMSERIER"]);
                // With no start date, "01.01.1950" is used; day and month are both 01, so it reads
                // the same whichever comes first in the current culture.
                if (s_maledatopaareal == null || (s_maledatopaareal != null && s_maledatopaareal.Trim() == String.Empty))
                {
                    s_maledatopaareal = "01.01.1950";
                }
                if (s_malingpaaret == null || (s_malingpaaret != null && s_malingpaaret.Trim() == String.Empty))
                {
                    // DateTime.Today is midnight at the start of today, so with no end date,
                    // readings taken later today fall after the inclusive upper bound and are left
                    // out.
                    s_malingpaaret = DateTime.Today.ToString();
                }

                // The dates went through ToString and come back through Convert.ToDateTime with
                // the same current culture.
                d_fra_dato = Convert.ToDateTime(s_maledatopaareal);
                d_til_dato = Convert.ToDateTime(s_malingpaaret);

                //henter tilst_objectid for målepunkter i kurven
                dt_serier = ds.Tables["t257malepkt_i_kurve"];


                // Rows come in serienr order from GetData; that order decides which point VMOL and
                // SMOV use as the reference.
                for (int i = 0; i < dt_serier.Rows.Count; i++)
                {
                    pRow = dt_serier.Rows[i];
                    s_tilst = pRow["tilst_objectid"].ToString();
                    s_serieno = pRow["serienr"].ToString();
                    s_akseinv = pRow["akse"].ToString();
                    s_malepunkttype = pRow["markerkind"].ToString();

                    // henter navn paa malepunkt
                    s_tilstsnavn = cMDCharts.getMalePktNavn(activeconn, s_tilst);
  
                    // Refills t161tilstander_verdi_chart in ds with this point's readings within
                    // the chart's date range; dt below points to that table.
                    this.GetMeasurePointDataForChart(activeconn, ref ds, s_tilst, d_fra_dato, d_til_dato);
                    dt = ds.Tables["t161tilstander_verdi_chart"];

                    // Points with no readings in the range are skipped entirely and, for VMOL and
                    // SMOV, cannot become the reference point.
                    if (dt.Rows.Count > 0)
                    {
                        // These types go through CalculateAndInsertValues. dt_pos is still the
                        // empty table created above for them, since only VMOL and SMOV fill it.
                        if (s_charttype == "RELS" || s_charttype == "TRDF" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "PLAN")
                        {
                           // The calculation also leaves InitNewX, InitNewY, InitNewZ and InitDate
                           // on calc, which the profile step below reads, so that step must follow
                           // this call.
                           message = calc.CalculateAndInsertValues(s_tilstsnavn, s_serieno, s_charttype, s_tilst, uts_objectid, s_akseinv, s_vinkelfrakart, s_malestakk, s_nullpunktx, s_nullpunkty, s_nullpunktz, s_postlengde, s_profilkurvetype, s_malepunkttype, ref dt, ref dt_pos);
                            if (message != "OK")
                                throw new Exception(message);
                           // The profile point is added after each point's values, once per point
                           // with readings, when visdefprofil is "J".
                           if ((s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "PLAN") && s_visdamprofil == "J" )
                           {
                               message = AddDamProfile (activeconn, calc.InitNewX, calc.InitNewY, calc.InitNewZ, calc.InitDate, s_charttype, s_profilkurvetype, s_nullpunktx, s_nullpunkty, s_nullpunktz);
                               if (message != "OK")
                                throw new Exception(message);
                            }
                        }
                        else if (s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK" || s_charttype == "VOGP" || s_charttype == "LOGN" || s_charttype == "VOGL" || s_charttype == "VLON" || s_charttype == "VLON")
                        {
                            // These types insert the readings through InsertValues with the
                            // point's name, series number and marker, without the coordinate
                            // calculation.
                            message = calc.InsertValues(s_tilstsnavn, s_serieno, s_malepunkttype, ref dt);
                            if (message != "OK")
                                throw new Exception(message);
                        }
                        else if (s_charttype == "VMOL" || s_charttype == "SMOV")
                        {
                            // The first point with readings is only kept as the reference and is
                            // not inserted itself. Each later point is calculated against it. With
                            // points A, B and C, A becomes dt_pos, and B and C are each computed
                            // against A.
                            if (!b_postlengde)
                            {
                                // Copied because the shared readings table is cleared and refilled
                                // for the next point.
                                dt_pos = dt.Copy();
                                b_postlengde = true;
                            }
                            else
                            {
                                dt_pos1 = dt.Copy();
                                message = calc.CalculateAndInsertValues(s_tilstsnavn, s_serieno, s_charttype, s_tilst, uts_objectid, s_akseinv, s_vinkelfrakart, s_malestakk, s_nullpunktx, s_nullpunkty, s_nullpunktz, s_postlengde, s_profilkurvetype, s_malepunkttype, ref dt_pos1, ref dt_pos);
                                if (message != "OK")
                                    throw new Exception(message);
                            }
                        }
                    }
                }
                // Runs once after the loop, because ZeroAdjustPoints takes its minimums over all
                // rows now in chartdata.
                if ((s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "PLAN") && s_nullpunkt == "J")
                {
                    message = ZeroAdjustPoints(activeconn, s_xmin, s_xmax, s_ymin, s_ymax, s_zmin, s_zmax, s_charttype);
                    if (message != "OK")
                        throw new Exception(message);
                }
            }
            catch (cDBException dbex)
            {
                // Errors from any step, including those re-thrown from returned messages, end
                // here. Rows already written to chartdata remain, since no transaction is opened.
                message = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
            }
            return message;
        }
    }
}
