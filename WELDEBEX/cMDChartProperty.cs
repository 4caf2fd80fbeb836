/*
 * Keeps rows of t256kurve_maler in a DataSet together with their linked t257malepkt_i_kurve rows,
 * and writes changes to both back through a cDBConn. The constructor builds the DataSet once:
 * KurveDataSet defines the parent table, cRelTables adds the child table, and a relation joins
 * objectid to kurve_objectid. NewObject appends blank rows, InsertOneNewDetail fills defaults into
 * every Added row and adds a link row for each, and Save writes modified, then added, then deleted
 * rows, building each SQL command just before it runs. The two static searches read the shared
 * column list into a caller's DataSet without needing an instance.
 */
using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;


namespace WELDEBEX
{
    /// <summary>
    /// Derives from cObject, which supplies activeconn, ds_object, oRelTables and sobjcategory used
    /// throughout; ds_object holds both tables and the relation between them.
    /// </summary>
    public class cMDChartProperty : cObject
    {
        /// <summary>
        /// Column list shared by both searches. nvl turns a null limit into 0 and a null flag into
        /// 'N', and each nvl result is aliased back to its own column name, so result columns keep
        /// the same names as the table and as the DataTable built by KurveDataSet.
        /// </summary>
        const string s_chartfieldlist = "objectid, uts_objectid, type, kurvetypedef, malestakk, profilkurvetype," +
                                        "forhxy, fra_dato, til_dato, endret_dato, endret_av, opprettet_dato, " +
                                        "opprettet_av, kurvenavn, AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, " +
                                        "FRAARPROFIL, TILARPROFIL, ENSERIEPRAR, SENTERMALING, PROFILMALING, " +
                                        "PROFILSORTERING, NULLPUNKTZ, NULLPUNKTX, NULLPUNKTY, VISDEFPROFILMALING, " +
                                        "VISDEFPROFIL, VINKELFRAKARTZ, VINKELFRAKARTX, ZMAKS, ZMIN, ZTEKST, " +
                                        "YMAKS, YMIN, YTEKST, XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, " +
                                        "NULLJUSTERPUNKT, nvl(ovre_grense,0) ovre_grense, nvl(nedre_grense,0) nedre_grense, nvl(VisGrenser,'N') " +
                                        "VisGrenser, nvl(SCROLL_XAKSE ,'N') SCROLL_XAKSE, " +
                                        "nvl(SCROLL_YAKSE ,'N') SCROLL_YAKSE, " +
                                        "nvl(ZOOM_XAKSE ,'N') ZOOM_XAKSE, " +
                                        "nvl(ZOOM_YAKSE ,'N') ZOOM_YAKSE, ENHET_TIDSAKSE, FORMAT_TIDSAKSE ";

        /// <summary>
        /// Same DataTable as ds_object's t256kurve_maler table; assigned inside KurveDataSet and
        /// again in CreateDataSet from Tables[0].
        /// </summary>
        private DataTable kurvetable;
        /// <summary>
        /// Most recent row appended by NewObject.
        /// </summary>
        private DataRow kurverow;
        private string s_chartid;
        #region properties

        /// <summary>
        /// After Save writes added rows, holds the objectid of the last Added row it handled, as
        /// text; with several added rows only the final one is kept. It stays null until Save or a
        /// caller sets it.
        /// </summary>
        public string ChartID
        {
            get { return s_chartid; }
            set { s_chartid = value; }
        }

        /// <summary>
        /// Static so that AdvancedSearch and SimpleSearch can build their SQL without an instance.
        /// </summary>
        public static String ChartFields
        { 
            get { return s_chartfieldlist;} 
        }

        #endregion

        #region clsmethods

        /// <summary>
        /// The connection is stored first because CreateDataSet builds cRelTables from activeconn.
        /// If building the DataSet throws, ds_object is left null.
        /// </summary>
        public cMDChartProperty(cDBConn conn)
        {
            activeconn = conn;
            CreateDataSet();
            sobjcategory="DP";
        }
 
        /// <summary>
        /// Appends one blank row in the Added state; its objectid stays empty until
        /// InsertOneNewDetail or Save draws one from the MDCHART sequence. A parent of "0" leaves
        /// UTS_OBJECTID null instead of pointing at a parent.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                kurverow = kurvetable.NewRow();
                if (sParent != "0")
                {
                    kurverow["UTS_OBJECTID"] = sParent;
                }
                // DataTableCollection lookup ignores case when only one table matches, so
                // "T256KURVE_MALER" finds t256kurve_maler, the same table kurvetable refers to.
                ds_object.Tables["T256KURVE_MALER"].Rows.Add(kurverow);
            }
            catch (cDBException dbe)
            {
                JTUserMessage.cUserMessage.ShowMessage(dbe.JTMessage);
            }
            finally
            {
            }
        }

        // This method is the overwrite of the cObject baseclass abstract method for
        // creating a new Dataset relating to the cObject class
        protected override void CreateDataSet()
        {
            try
            {
                // KurveDataSet creates the DataSet holding the empty t256kurve_maler table as its
                // first table.
                ds_object = KurveDataSet();
                kurvetable = ds_object.Tables[0];
                //fill relations t257malepkt_i_kurve table
                oRelTables = new cRelTables(this.activeconn);
                // Adds the t257malepkt_i_kurve table to this same DataSet; it must be present
                // before the relation below can name its column.
                oRelTables.t257malepkt_i_kurve_DataSet(ref ds_object);
                //add relations between tables
                DataColumn[] col1 = new DataColumn[1];
                col1[0] = ds_object.Tables["t256kurve_maler"].Columns["objectid"];//parent column
                DataColumn[] col2 = new DataColumn[1];
                col2[0] = ds_object.Tables["t257malepkt_i_kurve"].Columns["kurve_objectid"];//child column                    
                // DataRelation creates constraints by default: objectid becomes unique in
                // t256kurve_maler, and a non-null kurve_objectid in a child row must match an
                // existing parent objectid. Deleting a parent row or changing its objectid
                // cascades to its child rows in memory.
                DataRelation dr = new DataRelation("CHARTREL", col1, col2);
                ds_object.Relations.Add(dr);
            }
            catch (Exception ex)
            {
                // Any failure leaves the caller with a null ds_object rather than an exception.
                ds_object = null;
            }
        }
        /// <summary>
        /// Builds a new DataSet with an empty t256kurve_maler table whose column names match
        /// ChartFields and the SQL commands, typed Int32, String, DateTime or Double. Reassigns
        /// kurvetable as a side effect, and returns null if any step throws.
        /// </summary>
        public DataSet KurveDataSet()
        {
            DataSet ds;
            try
            {
                ds = new DataSet();
                this.kurvetable = new DataTable("t256kurve_maler");
                kurvetable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("uts_objectid", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("type", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("kurvenavn", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("kurvetypedef", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("malestakk", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("profilkurvetype", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("forhxy", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("endret_av", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime)));
                kurvetable.Columns.Add(new DataColumn("opprettet_av", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("opprettet_dato", typeof(System.DateTime)));
                kurvetable.Columns.Add(new DataColumn("fra_dato", typeof(System.DateTime)));
                kurvetable.Columns.Add(new DataColumn("til_dato", typeof(System.DateTime)));
                kurvetable.Columns.Add(new DataColumn("AARMELLOMSERIER", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("ENMALINGPRMND", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("INTPROFIL", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("FRAARPROFIL", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("TILARPROFIL", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("ENSERIEPRAR", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("SENTERMALING", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("PROFILMALING", typeof(System.Int32)));
                kurvetable.Columns.Add(new DataColumn("PROFILSORTERING", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("NULLPUNKTZ", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("NULLPUNKTX", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("NULLPUNKTY", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("VISDEFPROFILMALING", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("VISDEFPROFIL", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("VINKELFRAKARTZ", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("VINKELFRAKARTX", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("ZMAKS", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("ZMIN", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("ZTEKST", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("YMAKS", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("YMIN", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("YTEKST", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("XMAKS", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("XMIN", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("XTEKST", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("YSEKMAKS", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("YSEKMIN", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("YSEKTEKST", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("NULLJUSTERPUNKT", typeof(System.String)));

                // When rows are filled through ChartFields, this column and the flag columns below
                // arrive as 0 or 'N' instead of null, because of the nvl calls there.
                kurvetable.Columns.Add(new DataColumn("ovre_grense", typeof(System.Double)));

                kurvetable.Columns.Add(new DataColumn("nedre_grense", typeof(System.Double)));

                kurvetable.Columns.Add(new DataColumn("VisGrenser", typeof(System.String)));

                kurvetable.Columns.Add(new DataColumn("SCROLL_XAKSE", typeof(System.String)));

                kurvetable.Columns.Add(new DataColumn("SCROLL_YAKSE", typeof(System.String)));

                kurvetable.Columns.Add(new DataColumn("ZOOM_XAKSE", typeof(System.String)));

                kurvetable.Columns.Add(new DataColumn("ZOOM_YAKSE", typeof(System.String)));

                kurvetable.Columns.Add(new DataColumn("ENHET_TIDSAKSE", typeof(System.String)));

                kurvetable.Columns.Add(new DataColumn("FORMAT_TIDSAKSE", typeof(System.String)));

                ds.Tables.Add(kurvetable);
            }
            catch (Exception ex)
            {
                ds = null;
            }
            return ds;
        }
        /// <summary>
        /// Prepares the update command on activeconn. The SQL uses positional ? markers, so
        /// parameters must be added in exactly the order the columns appear in the statement, and
        /// the final parameter binds the where clause. Adding a column means editing the statement
        /// and adding a parameter at the matching position. Errors while building are ignored.
        /// </summary>
        private void Set_t256kurve_maler_UpdateCommand()
        {
            try
            {
                string s_statement = "Update t256kurve_maler set objectid = ?, uts_objectid = ?, type = ?, kurvetypedef = ?, malestakk = ?, profilkurvetype = ?, forhxy = ?, fra_dato = ?, til_dato = ?, endret_dato = ?, endret_av = ?, opprettet_dato = ?, opprettet_av = ?, kurvenavn = ?, AARMELLOMSERIER = ?, ENMALINGPRMND = ?, INTPROFIL = ?, FRAARPROFIL = ?, TILARPROFIL = ?, ENSERIEPRAR = ?, SENTERMALING = ?, PROFILMALING = ?, PROFILSORTERING = ?, NULLPUNKTZ = ?, NULLPUNKTX = ?, NULLPUNKTY = ?, VISDEFPROFILMALING = ?, VISDEFPROFIL = ?, VINKELFRAKARTZ = ?, VINKELFRAKARTX = ?, ZMAKS = ?, ZMIN = ?, ZTEKST = ?, YMAKS = ?, YMIN = ?, YTEKST = ?, XMAKS = ?, XMIN = ?, XTEKST = ?, YSEKMAKS = ?, YSEKMIN = ?, YSEKTEKST = ?, NULLJUSTERPUNKT = ?, ovre_grense = ?, nedre_grense = ?, VisGrenser = ?, SCROLL_XAKSE = ?, SCROLL_YAKSE = ?, ZOOM_XAKSE = ?, ZOOM_YAKSE = ?, ENHET_TIDSAKSE = ?, FORMAT_TIDSAKSE = ? where objectid = ?"; 
                activeconn.NewUpdateCommand(s_statement);
                // objectid is bound twice: here among the set values through NewParameterNew, and
                // at the end for the where clause through NewParameterOld, so both positions must
                // stay in step with the statement.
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
                activeconn.NewParameter("Update", "NULLJUSTERPUNKT", "varchar2", 255);

                activeconn.NewParameter("Update", "ovre_grense", "double", 0);
                activeconn.NewParameter("Update", "nedre_grense", "double", 0);
                activeconn.NewParameter("Update", "VisGrenser", "varchar2", 1);

                activeconn.NewParameter("Update", "SCROLL_XAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "SCROLL_YAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "ZOOM_XAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "ZOOM_YAKSE", "varchar2", 1);
                activeconn.NewParameter("Update", "ENHET_TIDSAKSE", "varchar2", 10);
                activeconn.NewParameter("Update", "FORMAT_TIDSAKSE", "varchar2", 10);
                // Binds the ? in "where objectid = ?", the 53rd parameter after the 52 set values.
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Prepares the insert command; the 52 parameters follow the insert column list one to one,
        /// in order, with no where clause. Errors while building are ignored.
        /// </summary>
        private void Set_t256kurve_maler_InsertCommand()
        {
            try
            {
                string s_statement = "insert into t256kurve_maler (objectid, uts_objectid, type, kurvetypedef, malestakk, profilkurvetype, forhxy, fra_dato, til_dato, endret_dato, endret_av, opprettet_dato, opprettet_av, kurvenavn, AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, TILARPROFIL, ENSERIEPRAR, SENTERMALING, PROFILMALING, PROFILSORTERING, NULLPUNKTZ, NULLPUNKTX, NULLPUNKTY, VISDEFPROFILMALING, VISDEFPROFIL, VINKELFRAKARTZ, VINKELFRAKARTX, ZMAKS, ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, NULLJUSTERPUNKT, ovre_grense, nedre_grense, VisGrenser, SCROLL_XAKSE, SCROLL_YAKSE, ZOOM_XAKSE, ZOOM_YAKSE, ENHET_TIDSAKSE, FORMAT_TIDSAKSE) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)"; 
                activeconn.NewInsertCommand(s_statement);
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
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Prepares the delete command, matching rows by objectid alone. A DataRow in the Deleted
        /// state exposes only its original values, and the single parameter is added with
        /// NewParameterOld. Errors while building are ignored.
        /// </summary>
        private void Set_t256kurve_maler_DeleteCommand()
        {
            try
            {
                string s_statement = "delete from t256kurve_maler where objectid = ?"; 
                activeconn.NewDeleteCommand(s_statement);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Fills display defaults into every template row still in the Added state, then adds one
        /// measuring-point link per such row. Each default is written only where the column is
        /// empty, so values the user already set are kept.
        /// </summary>
        public void InsertOneNewDetail(int i_tilst_objectid, int i_serienr,
                                        string s_akse, double dbl_vinkel, string s_type, string s_chartname)
        {
            // Holds the status of each sequence and link call; any value other than "OK" is thrown
            // and ends up shown to the user.
            string retur = "OK";
            try
            {
                // Rows already in the Unchanged or Modified state are skipped, so defaults touch
                // only rows not yet written.
                DataTable dt_maler = ds_object.Tables["t256kurve_maler"];
                // The link call sits inside the Added check, so it runs only for rows in the
                // Added state, each with its own i_kurve_objectid.
                for (int i = 0; i < dt_maler.Rows.Count; i++)
                {
                    int i_kurve_objectid = 0;
                    DataRow dr = dt_maler.Rows[i];
                    if (dr.RowState == DataRowState.Added)
                    {
                        // DBNull.ToString() gives an empty string, so a null objectid draws the
                        // next MDCHART sequence value, while a row that already has one, for
                        // example from an earlier call, keeps it.
                        if (dr["objectid"].ToString().Length == 0)
                        {
                            retur = activeconn.NextSequenceId(ref i_kurve_objectid, "MDCHART");
                            if (retur != "OK")
                                throw new Exception(retur);
                            // Set before the link row is added, since the relation requires the
                            // child's kurve_objectid to match an existing parent objectid.
                            dr["objectid"] = i_kurve_objectid;
                        }
                        else
                        {
                            i_kurve_objectid = Convert.ToInt32(dr["objectid"]);
                        }

                        if (dr["type"].ToString().Length == 0)
                        {
                            dr["type"] = s_type;
                        }
                        if (dr["kurvenavn"].ToString().Length == 0)
                        {
                            dr["kurvenavn"] = s_chartname;
                        }
                        // DataRow column lookup ignores case, so lowercase names here reach the
                        // uppercase columns such as AARMELLOMSERIER.
                        if (dr["aarmellomserier"].ToString().Length == 0)
                        {
                            dr["aarmellomserier"] = 1;
                        }
                        if (dr["enserieprar"].ToString().Length == 0)
                        {
                            dr["enserieprar"] = "N";
                        }
                        if (dr["enmalingprmnd"].ToString().Length == 0)
                        {
                            dr["enmalingprmnd"] = "J";
                        }
                        if (dr["profilkurvetype"].ToString().Length == 0)
                        {
                            dr["profilkurvetype"] = 1;
                        }
                        if (dr["forhxy"].ToString().Length == 0)
                        {
                            dr["forhxy"] = 1;
                        }
                        if (dr["vinkelfrakartx"].ToString().Length == 0)
                        {
                            // The angle is written as text; the column is Double, so the DataRow
                            // converts the text back to a number when it is stored.
                            dr["vinkelfrakartx"] = dbl_vinkel.ToString();
                        }
                        if (dr["sentermaling"].ToString().Length == 0)
                        {
                            dr["sentermaling"] = 0;
                        }
                        if (dr["VisGrenser"].ToString().Length == 0)
                        {
                            dr["VisGrenser"] = "N";
                        }
                        if (dr["SCROLL_XAKSE"].ToString().Length == 0)
                        {
                            dr["SCROLL_XAKSE"] = "N";
                        }
                        if (dr["SCROLL_YAKSE"].ToString().Length == 0)
                        {
                            dr["SCROLL_YAKSE"] = "N";
                        }
                        if (dr["ZOOM_XAKSE"].ToString().Length == 0)
                        {
                            dr["ZOOM_XAKSE"] = "N";
                        }
                        if (dr["ZOOM_YAKSE"].ToString().Length == 0)
                        {
                            dr["ZOOM_YAKSE"] = "N";
                        }
                        // With s_akse "K" and empty columns, a row gets malestakk 100,
                        // vinkelfrakartz 1, visdefprofil "J" and nulljusterpunkt "J"; any other
                        // s_akse gives malestakk 0 and vinkelfrakartz 0 and leaves visdefprofil
                        // and nulljusterpunkt as they were.
                        if (s_akse == "K")
                        {
                            if (dr["malestakk"].ToString().Length == 0)
                            {
                                dr["malestakk"] = 100;
                            }
                            if (dr["vinkelfrakartz"].ToString().Length == 0)
                            {
                                dr["vinkelfrakartz"] = 1;
                            }
                            if (dr["visdefprofil"].ToString().Length == 0)
                            {
                                dr["visdefprofil"] = "J";
                            }
                            if (dr["nulljusterpunkt"].ToString().Length == 0)
                            {
                                dr["nulljusterpunkt"] = "J";
                            }
                        }
                        else
                        {
                            if (dr["malestakk"].ToString().Length == 0)
                            {
                                dr["malestakk"] = 0;
                            }
                            if (dr["vinkelfrakartz"].ToString().Length == 0)
                            {
                                dr["vinkelfrakartz"] = 0;
                            }
                        }

                        // Each call adds a new link for every Added row, so calling twice before
                        // Save gives each such row two links. A non-OK result ends the loop, and
                        // rows already handled keep the values written to them.
                        retur = oRelTables.InsertNewRow_t257malepkt_i_kurve(ref ds_object, i_kurve_objectid, 
                                                    i_tilst_objectid, i_serienr, s_akse);
                        if (retur != "OK")
                            throw new Exception(retur);
                    }
                }

            }
            catch (cDBException dbex)
            {
                // Errors are shown to the user and not returned; the method has no result, so a
                // caller can't tell from it whether all rows were handled.
                retur = dbex.JTMessage;
                JTUserMessage.cUserMessage.ShowMessage(retur);
            }
            catch (Exception ex)
            {
                retur = ex.Message;
                JTUserMessage.cUserMessage.ShowMessage(retur);
            }
        }
        /// <summary>
        /// Fills ds with t256kurve_maler rows matching the condition that BuildAdvancedSearchWhere
        /// builds from qry_list. Returns "OK" or the database error text; exceptions other than
        /// cDBException are not caught and leave the method.
        /// </summary>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds,
                    ArrayList qry_list, string scat)
        {
            string retur = "OK";
            cDBException cEx;
            try
            {
                // "KURVE" is passed through unchanged to BuildAdvancedSearchWhere together with
                // the query list and category.
                string search_str = BuildAdvancedSearchWhere(qry_list, scat, "KURVE");
                string select_str = "select " + ChartFields +
                    " from t256kurve_maler";
                string qry_str;
                // Single quotes are doubled so the category can sit inside a SQL string literal; a
                // null category becomes an empty literal.
                string s_cat = (scat ?? "").Replace("'", "''");

                // With scat "DP", the select list gains ", 'DP' as searchtype, null as searchdato,
                // 'DP' as searchkategori" right before "from t256kurve_maler", and
                // cFunctions.AddWhereAnd then joins the search condition to that query.
                qry_str = cFunctions.AddWhereAnd(select_str.Replace("from t256kurve_maler",
                    ", '" + s_cat + "' as searchtype, " +
                    "null as searchdato, '" + s_cat + "' as searchkategori " +
                    "from t256kurve_maler"), search_str);
                retur = conn.GetDataSet(ref ds, "t256kurve_maler", qry_str);
                if (retur != "OK")
                {
                    // Thrown only to reach the catch below, which turns it back into the returned
                    // message.
                    cEx = new cDBException(retur);
                    throw cEx;
                }
            }
            catch (cDBException dbex)
            {
                retur = dbex.JTMessage;
            }
            return retur;
        }

        /// <summary>
        /// An empty s_value, or one for which BuildSimpleSearchWhere yields no condition, returns
        /// "OK" without querying and leaves ds as it was. Otherwise the query is built the same way
        /// as in AdvancedSearch, using the query's ObjectCategory.
        /// </summary>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds,
                                string s_value, cUserQuery usr_qry)
        {
            string retur = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string search_str = "";
                    search_str = BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);
                    if (search_str.Length > 0)
                    {
                        //not valid if user hasn't enter e.x. % or something
                        string select_str = "select " + ChartFields +
                            " from t256kurve_maler";
                        string qry_str;
                        // Same quoting as in AdvancedSearch: quotes doubled and null treated as
                        // empty.
                        string s_cat = (usr_qry.ObjectCategory ?? "").Replace("'", "''");

                        qry_str = cFunctions.AddWhereAnd(select_str.Replace("from t256kurve_maler",
                            ", '" + s_cat + "' as searchtype, " +
                            "null as searchdato, '" + s_cat + "' as searchkategori " +
                            "from t256kurve_maler"), search_str);
                        retur = conn.GetDataSet(ref ds, "t256kurve_maler", qry_str);
                        if (retur != "OK")
                        {
                            // retur already holds the error text at this point, so the catch below
                            // both shows it and lets it be returned.
                            throw new cDBException(retur);
                        }
                    }
                }
            }
            catch (cDBException dbex)
            {
                JTUserMessage.cUserMessage.ShowMessage(dbex.JTMessage);
            }
            return retur;
        }
        /// <summary>
        /// Writes pending changes in three passes: modified rows, then added rows, then deleted
        /// rows. Each pass writes t256kurve_maler and t257malepkt_i_kurve through cRelTables and
        /// stops at the first non-OK result, returning its text. Every failure becomes a return
        /// string rather than an exception, so callers must compare the result with "OK".
        /// </summary>
        public override string Save()
        {
            string retur = "OK";
            try
            {
                // Stamps endret_dato and endret_av only on rows in the Modified state, before the
                // update command is built and run.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    DataRow dr;
                    DataTable dt_maler = ds_object.Tables["t256kurve_maler"];
                    for (int i = 0; i < dt_maler.Rows.Count; i++)
                    {
                        dr = dt_maler.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["endret_dato"] = DateTime.Now;
                            dr["endret_av"] = cStartData.JTUser;
                        }
                    }
                    // Each pass sets its own command on activeconn just before the matching table
                    // call, so the update, insert and delete commands are built in step with the
                    // pass that uses them.
                    Set_t256kurve_maler_UpdateCommand();
                    retur = activeconn.UpdateTable(ref dt_maler);
                    if (retur != "OK")
                        throw new Exception(retur);
                    //save t257malepkt_i_kurve
                    oRelTables = new cRelTables(this.activeconn);
                    // A fresh cRelTables is made for each pass, writing the link table's changes
                    // after the t256kurve_maler rows of the same pass.
                    retur = oRelTables.Save_t257malepkt_i_kurve_update(ref ds_object);
                    if (retur != "OK")
                        throw new Exception(retur);
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    DataRow dr;
                    DataTable dt_maler = ds_object.Tables["t256kurve_maler"];
                    for (int i = 0; i < dt_maler.Rows.Count; i++)
                    {
                        dr = dt_maler.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // Rows still without an objectid, for example ones InsertOneNewDetail
                            // never reached, draw one from MDCHART here. ChartID ends up holding
                            // the last Added row's objectid: for two added rows with objectids 41
                            // and 42 it holds "42".
                            if (dr["objectid"].ToString().Length == 0)
                            {
                                int i_objectid = 0;
                                retur = activeconn.NextSequenceId(ref i_objectid, "MDCHART");
                                if (retur != "OK")
                                    throw new Exception(retur);
                                dr["objectid"] = i_objectid;
                                this.ChartID = i_objectid.ToString();
                            }
                            else
                            {
                                this.ChartID = dr["objectid"].ToString();
                            }
                            // Creation stamps are written on every Added row, overwriting any
                            // value already set in them.
                            dr["opprettet_dato"] = DateTime.Now;
                            dr["opprettet_av"] = cStartData.JTUser;
                            // EndEdit commits any edit still open on the row, so its proposed
                            // values become current before InsertIntoTable reads the table.
                            dr.EndEdit();
                        }
                    }
                    Set_t256kurve_maler_InsertCommand();
                    retur = activeconn.InsertIntoTable(ref dt_maler);
                    if (retur != "OK")
                        throw new Exception(retur);

                    //save t257malepkt_i_kurve
                    oRelTables = new cRelTables(this.activeconn);
                    // Link rows are inserted after their parent rows, whose objectids they carry
                    // in kurve_objectid.
                    retur = oRelTables.Save_t257malepkt_i_kurve_insert(ref ds_object);
                    if (retur != "OK")
                        throw new Exception(retur);
                }
                // Deletion runs in the reverse order to insertion: link rows go first, then
                // t256kurve_maler rows. Deleting a parent row in memory has already marked its
                // link rows Deleted through the relation's cascade.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    //save t257malepkt_i_kurve
                    oRelTables = new cRelTables(this.activeconn);
                    retur = oRelTables.Save_t257malepkt_i_kurve_delete(ref ds_object);
                    if (retur != "OK")
                        throw new Exception(retur);

                    DataTable dt_maler = ds_object.Tables["t256kurve_maler"];
                    Set_t256kurve_maler_DeleteCommand();
                    // Runs even when only link rows were deleted, since HasChanges checks every
                    // table in the DataSet.
                    retur = activeconn.DeleteFromTable(ref dt_maler);
                    if (retur != "OK")
                        throw new Exception(retur);

                }
            }
            catch (cDBException dbex)
            {
                retur = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                retur = ex.Message;
            }
            finally
            {
            }
            // "OK" when every pass succeeded or nothing had changed; otherwise the text of the
            // first failure.
            return retur;
        }
        #endregion
    }
}
