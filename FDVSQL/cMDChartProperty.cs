/*
 * Loads, edits and saves chart template rows of table t256kurve_maler together with their
 * measurement point rows in t257malepkt_i_kurve. Both tables live in one DataSet, linked by the
 * CHARTREL relation. The constructor builds the typed chart table and has cRelTables add the child
 * table. NewObject and InsertOneNewDetail then add chart rows and fill in ids, defaults and one
 * child row each. Save writes updates, inserts and deletes through parameterized commands that are
 * set up on the shared handler just before each write. The static searches fill a caller's DataSet
 * from a select built on ChartFields. Errors travel as status strings, where "OK" means success.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// ds_object, activeconn and oRelTables are not declared here, so they come from cObject. Every
    /// instance method below works on the single ds_object built in the constructor.
    /// </summary>
    public class cMDChartProperty : cObject
    {
        /// <summary>
        /// After construction this is the same DataTable object as ds_object.Tables[0]. NewObject
        /// relies on that, because it creates rows from this field and adds them to the table
        /// inside ds_object.
        /// </summary>
        private DataTable kurvetable;
        /// <summary>
        /// Holds only the row most recently created by NewObject. InsertOneNewDetail declares its
        /// own local of the same name and does not read this field.
        /// </summary>
        private DataRow kurverow;
        /// <summary>
        /// Set by Save while it inserts new chart rows. When several rows are added in one save, it
        /// ends up holding the id of the last one in table order.
        /// </summary>
        private string s_chartid;
        public string ChartID
        {
            get { return s_chartid; }
            set
            {
                s_chartid = value;
            }
        }

        /// <summary>
        /// Built once when the type is initialized, so the isyNvl text is fixed at first use of the
        /// class. The seven wrapped columns get 0 or 'N' as the second argument and are aliased
        /// back to their own names. Because of the alias, the result columns keep the names used in
        /// KurveDataSet.
        /// </summary>
        private static string s_chartfieldlist = "objectid, uts_objectid, type, kurvetypedef, malestakk, profilkurvetype, " +
                    "forhxy, fra_dato, til_dato, endret_dato, endret_av, opprettet_dato, " +
                    "opprettet_av, kurvenavn, AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, TILARPROFIL, " +
                    "ENSERIEPRAR, SENTERMALING, PROFILMALING, PROFILSORTERING, NULLPUNKTZ, NULLPUNKTX, NULLPUNKTY, " +
                    "VISDEFPROFILMALING, VISDEFPROFIL, VINKELFRAKARTZ, VINKELFRAKARTX, ZMAKS, " +
                    "ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, " +
                    "XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, " +
                    "NULLJUSTERPUNKT, " + FDVLib.isyDBC.isyNvl("ovre_grense", "0") + " ovre_grense, " +
                    FDVLib.isyDBC.isyNvl("nedre_grense", "0") + " nedre_grense, " + FDVLib.isyDBC.isyNvl("VisGrenser", "'N'") + " VisGrenser, " +
                    FDVLib.isyDBC.isyNvl("SCROLL_XAKSE", "'N'") + " SCROLL_XAKSE, " + FDVLib.isyDBC.isyNvl("SCROLL_YAKSE", "'N'") + " SCROLL_YAKSE, " +
                    FDVLib.isyDBC.isyNvl("ZOOM_XAKSE", "'N'") + " ZOOM_XAKSE, " + FDVLib.isyDBC.isyNvl("ZOOM_YAKSE", "'N'") + " ZOOM_YAKSE, ENHET_TIDSAKSE, FORMAT_TIDSAKSE ";
        /// <summary>
        /// Both search methods read this list and splice extra constant columns in front of its
        /// from clause.
        /// </summary>
        public static string ChartFields
        { get { return s_chartfieldlist; } }

        /// <summary>
        /// Builds the empty working DataSet, so later loads and NewObject calls have typed tables
        /// to fill.
        /// </summary>
        public cMDChartProperty(DatabaseHandler conn)
        {
            // This must come before CreateDataSet, because CreateDataSet builds cRelTables from
            // activeconn.
            activeconn = conn;
            CreateDataSet();
            sobjcategory = "DP";
        }//end constructor	

        //--------------------------------------------------------------
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                // Creates the row from the kurvetable field. This works only while that field is
                // the table inside ds_object; see KurveDataSet. objectid stays DBNull here and is
                // filled later by InsertOneNewDetail or Save.
                kurverow = kurvetable.NewRow();
                // A parent of "0" means no parent, and uts_objectid stays DBNull. Any other string
                // is converted to the Int32 column type when assigned. A non-numeric value then
                // throws an exception that the DatabaseException handler below does not catch.
                if (sParent != "0")
                    kurverow["UTS_OBJECTID"] = sParent;
                // Table and column lookups by name fall back to a case-insensitive match. That is
                // why "T256KURVE_MALER" and "UTS_OBJECTID" find the lower-case names created in
                // KurveDataSet.
                ds_object.Tables["T256KURVE_MALER"].Rows.Add(kurverow);
            }
            catch (DatabaseException dbex)
            {
                // Only DatabaseException is handled here; any other exception passes to the
                // caller.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
        }//NewObject()

        protected override void CreateDataSet()
        {
            //Database columns is specified as in the sql statements
            try
            {
                // KurveDataSet also assigns the kurvetable field, so the next line only confirms
                // that both point at the same table.
                ds_object = KurveDataSet();
                kurvetable = ds_object.Tables[0];

                // Each construction creates a fresh cRelTables. Save replaces it again before each
                // child write.
                oRelTables = new cRelTables(activeconn);

                // cRelTables adds the t257malepkt_i_kurve table into ds_object, passed by ref. The
                // relation below needs that table and its kurve_objectid column to exist already.
                oRelTables.t257malepkt_i_kurve_DataSet(ref ds_object);

                // Parent key is the chart's objectid, and the child key is kurve_objectid. A chart
                // with objectid 7 therefore owns every t257 row whose kurve_objectid is 7.
                DataColumn[] lChart = new DataColumn[]{
                    ds_object.Tables["t256kurve_maler"].Columns["objectid"]};
                DataColumn[] lTilstand = new DataColumn[]{
				    ds_object.Tables["t257malepkt_i_kurve"].Columns["kurve_objectid"]
			    };

                // This DataRelation constructor creates constraints by default: a unique
                // constraint on objectid and a foreign key on kurve_objectid. A child row may
                // therefore only point at a chart row already present in the set.
                // InsertOneNewDetail keeps this rule by setting objectid before it adds the child
                // row.
                DataRelation relChart = new DataRelation("CHARTREL", lChart, lTilstand);
                ds_object.Relations.Add(relChart);
            }
            catch (Exception)
            {
                // Any failure leaves ds_object null rather than half built. The instance members
                // that read ds_object will then throw on first use.
                ds_object = null;
            }
        }//CreateDataSet()


        /// <summary>
        /// Defines the 52 chart columns with their .NET types, matching by name the columns
        /// selected by ChartFields. As a side effect it reassigns the shared kurvetable field. A
        /// later outside call would leave that field pointing at a table that is not in ds_object.
        /// </summary>
        public DataSet KurveDataSet()
        {
            DataSet output;
            try
            {
                output = new DataSet();

                // Columns read back as DBNull until set. The code elsewhere tests for unset values
                // with ToString().Length == 0, because DBNull.ToString() returns an empty string.
                kurvetable = new DataTable("t256kurve_maler");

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
                kurvetable.Columns.Add(new DataColumn("ovre_grense", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("nedre_grense", typeof(System.Double)));
                kurvetable.Columns.Add(new DataColumn("VisGrenser", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("SCROLL_XAKSE", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("SCROLL_YAKSE", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("ZOOM_XAKSE", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("ZOOM_YAKSE", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("ENHET_TIDSAKSE", typeof(System.String)));
                kurvetable.Columns.Add(new DataColumn("FORMAT_TIDSAKSE", typeof(System.String)));

                // The chart table is the first table of the set, and CreateDataSet reads it as
                // Tables[0].
                output.Tables.Add(kurvetable);
            }
            catch (Exception)
            {
                // A failure returns null instead of throwing, and CreateDataSet then fails on
                // Tables[0].
                output = null;
            }
            return output;


        }//KurveDataSet()

        #region Update-Insert-Delete

        #region Update
        /// <summary>
        /// Prepares the update command that Save runs with UpdateTable for modified chart rows.
        /// </summary>
        private void Set_t256kurve_maler_UpdateCommand()
        {
            try
            {
                // The "?" placeholders are positional, so the parameters below must be added in
                // exactly this order: 52 set values followed by the objectid in the where clause.
                string s_sql = "Update t256kurve_maler set objectid = ?, uts_objectid = ?, type = ?, kurvetypedef = ?, malestakk = ?, profilkurvetype = ?, " +
                            "forhxy = ?, fra_dato = ?, til_dato = ?, endret_dato = ?, endret_av = ?, opprettet_dato = ?, opprettet_av = ?, kurvenavn = ?, " +
                            "AARMELLOMSERIER = ?, ENMALINGPRMND = ?, INTPROFIL = ?, FRAARPROFIL = ?, TILARPROFIL = ?, ENSERIEPRAR = ?, " +
                            "SENTERMALING = ?, PROFILMALING = ?, PROFILSORTERING = ?, NULLPUNKTZ = ?, NULLPUNKTX = ?, NULLPUNKTY = ?, " +
                            "VISDEFPROFILMALING = ?, VISDEFPROFIL = ?, VINKELFRAKARTZ = ?, VINKELFRAKARTX = ?, ZMAKS = ?, " +
                            "ZMIN = ?, ZTEKST = ?, YMAKS = ?, YMIN = ?, YTEKST = ?, " +
                            "XMAKS = ?, XMIN = ?, XTEKST = ?, YSEKMAKS = ?, YSEKMIN = ?, YSEKTEKST = ?, " +
                            "NULLJUSTERPUNKT = ?, ovre_grense = ?, nedre_grense = ?, VisGrenser = ?, " +
                            "SCROLL_XAKSE = ?, SCROLL_YAKSE = ?, ZOOM_XAKSE = ?, ZOOM_YAKSE = ?, ENHET_TIDSAKSE = ?, FORMAT_TIDSAKSE = ? " +
                            "where objectid = ?";

                // The command and its parameters are stored on the shared handler. This method
                // must therefore run right before UpdateTable, as Save does.
                activeconn.NewUpdateCommand(s_sql);
                // This first objectid fills "set objectid = ?" and is added through
                // NewParameterNew, unlike the other set values.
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
                // This 53rd parameter fills "where objectid = ?" at the end of the statement,
                // through NewParameterOld.
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (Exception) { }

        }//void Set_t256kurve_maler_UpdateCommand()
        #endregion Update
        #region Insert
        /// <summary>
        /// Prepares the insert command that Save runs with InsertIntoTable for added chart rows.
        /// </summary>
        private void Set_t256kurve_maler_InsertCommand()
        {
            try
            {
                // The statement has 52 columns and 52 placeholders. Because binding is by
                // position, the parameter list below must follow the same column order.
                string s_sql = "insert into t256kurve_maler (objectid, uts_objectid, type, kurvetypedef, malestakk, profilkurvetype, " +
                            "forhxy, fra_dato, til_dato, endret_dato, endret_av, opprettet_dato, opprettet_av, kurvenavn, " +
                            "AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, TILARPROFIL, ENSERIEPRAR, " +
 	                        "SENTERMALING, PROFILMALING, PROFILSORTERING, NULLPUNKTZ, NULLPUNKTX, NULLPUNKTY, " +
                            "VISDEFPROFILMALING, VISDEFPROFIL, VINKELFRAKARTZ, VINKELFRAKARTX, ZMAKS, " +
 	                        "ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, " +
 	                        "XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, " +
                            "NULLJUSTERPUNKT, ovre_grense, nedre_grense, VisGrenser, " + 
                            "SCROLL_XAKSE, SCROLL_YAKSE, ZOOM_XAKSE, ZOOM_YAKSE, ENHET_TIDSAKSE, " + 
                            "FORMAT_TIDSAKSE) " +
                            "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
 	                        "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
 	                        "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                // This must run before InsertIntoTable, which uses the command last stored on the
                // handler.
                activeconn.NewInsertCommand(s_sql);
                // All 52 parameters are added through NewParameter. There is no where clause and
                // therefore no NewParameterOld entry.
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
            catch (Exception) { }

        }//Set_t256kurve_maler_InsertCommand()
        #endregion Insert
        #region Delete
        /// <summary>
        /// Prepares the delete command that Save runs with DeleteFromTable for deleted chart rows.
        /// </summary>
        private void Set_t256kurve_maler_DeleteCommand()
        {
            try
            {
                string s_sql = "delete from t256kurve_maler where objectid = ?";

                activeconn.NewDeleteCommand(s_sql);
                // The single parameter fills "where objectid = ?" through NewParameterOld.
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            }
            catch (Exception) { }
        }//Set_t256kurve_maler_DeleteCommand()
        #endregion Delete
        #endregion Update-Insert-Delete


        /// <summary>
        /// This runs over every chart row in the table, not just one. New rows get an id and
        /// defaults first, and then a measurement point row is added for each new chart row with
        /// that row's id. A failure is shown to the user.
        /// </summary>
        public void InsertOneNewDetail(int i_tilst_objectid, int i_serienr, string s_akse, double dbl_vinkel,
                                                string s_type, string s_chartname)
        {
            // Starts as "OK" and is overwritten by each status call. The method is void, so this
            // value is only used to throw or to show a message.
            string returnvalue = "OK";
            try
            {
                // This local and the loop's kurverow shadow the fields of the same names. The
                // fields are not changed here.
                DataTable kurvetable = ds_object.Tables["t256kurve_maler"];
                foreach (DataRow kurverow in kurvetable.Rows)
                {
                    int i_id = 0;
                    // Rows that are unchanged or modified are skipped. Every call handles every
                    // row still in the Added state, so calling twice before Save adds a second
                    // child row for the same chart.
                    if (kurverow.RowState == DataRowState.Added)
                    {
                        // An unset objectid reads as an empty string. A new id is then drawn from
                        // the "MDCHART" sequence and written back, so the child row below and Save
                        // both use it.
                        if (kurverow["objectid"].ToString().Length == 0)
                        {
                            // NextSequenceId fills i_id by ref and returns a status. Any status
                            // other than "OK" becomes an exception and stops the whole loop.
                            returnvalue = activeconn.NextSequenceId(ref i_id, "MDCHART");
                            if (returnvalue != "OK")
                                throw new Exception(returnvalue);
                            kurverow["objectid"] = i_id;
                   
                        }
                        else
                        {
                            // The row already has an id, for example from an earlier call, so that
                            // id is reused for the child row.
                            i_id = Convert.ToInt32(kurverow["objectid"]);
                        }
                        // Each default below is written only when the column is still unset.
                        // Values the caller already put on the row are kept.
                        if (kurverow["type"].ToString().Length == 0)
                        {
                            kurverow["type"] = s_type;
                        }
                        if (kurverow["kurvenavn"].ToString().Length == 0)
                        {
                            kurverow["kurvenavn"] = s_chartname;
                        }
                        // For example, a blank new row ends up with aarmellomserier 1, enserieprar
                        // "N", enmalingprmnd "J", profilkurvetype 1, forhxy 1 and sentermaling 0.
                        if (kurverow["aarmellomserier"].ToString().Length == 0)
                        {
                            kurverow["aarmellomserier"] = 1;
                        }
                        if (kurverow["enserieprar"].ToString().Length == 0)
                        {
                            kurverow["enserieprar"] = "N";
                        }
                        if (kurverow["enmalingprmnd"].ToString().Length == 0)
                        {
                            kurverow["enmalingprmnd"] = "J";
                        }
                        if (kurverow["profilkurvetype"].ToString().Length == 0)
                        {
                            kurverow["profilkurvetype"] = 1;
                        }
                        if (kurverow["forhxy"].ToString().Length == 0)
                        {
                            kurverow["forhxy"] = 1;
                        }
                        if (kurverow["vinkelfrakartx"].ToString().Length == 0)
                        {
                            // The angle is assigned as text and converted to the Double column
                            // type on assignment.
                            kurverow["vinkelfrakartx"] = dbl_vinkel.ToString();
                        }
                        if (kurverow["sentermaling"].ToString().Length == 0)
                        {
                            kurverow["sentermaling"] = 0;
                        }
                        if (kurverow["VisGrenser"].ToString().Length == 0)
                        {
                            kurverow["VisGrenser"] = "N";
                        }

                        if (kurverow["SCROLL_XAKSE"].ToString().Length == 0)
                        {
                            kurverow["SCROLL_XAKSE"] = "N";
                        }
                        if (kurverow["SCROLL_YAKSE"].ToString().Length == 0)
                        {
                            kurverow["SCROLL_YAKSE"] = "N";
                        }

                        if (kurverow["ZOOM_XAKSE"].ToString().Length == 0)
                        {
                            kurverow["ZOOM_XAKSE"] = "N";
                        }
                        if (kurverow["ZOOM_YAKSE"].ToString().Length == 0)
                        {
                            kurverow["ZOOM_YAKSE"] = "N";
                        }

                        // When s_akse is "K", the row gets malestakk 100 and vinkelfrakartz 1, and
                        // visdefprofil and nulljusterpunkt are set to "J" if they are blank.
                        if (s_akse == "K")
                        {
                            if (kurverow["malestakk"].ToString().Length == 0)
                            {
                                kurverow["malestakk"] = 100;
                            }
                            if (kurverow["vinkelfrakartz"].ToString().Length == 0)
                            {
                                kurverow["vinkelfrakartz"] = 1;
                            }
                            if (kurverow["visdefprofil"].ToString().Length == 0)
                            {
                                kurverow["visdefprofil"] = "J";
                            }
                            if (kurverow["nulljusterpunkt"].ToString().Length == 0)
                            {
                                kurverow["nulljusterpunkt"] = "J";
                            }
                        }
                        else
                        {
                            // Any other s_akse sets blank malestakk and vinkelfrakartz to 0. It
                            // leaves visdefprofil and nulljusterpunkt as they are, so they can
                            // stay DBNull.
                            if (kurverow["malestakk"].ToString().Length == 0)
                            {
                                kurverow["malestakk"] = 0;
                            }
                            if (kurverow["vinkelfrakartz"].ToString().Length == 0)
                            {
                                kurverow["vinkelfrakartz"] = 0;
                            }
                        }

                        // The child row is added only after objectid is set, so its kurve_objectid
                        // satisfies the CHARTREL foreign key. The chart id, i_tilst_objectid,
                        // i_serienr and s_akse are passed on to cRelTables.
                        returnvalue = oRelTables.InsertNewRow_t257malepkt_i_kurve(ref ds_object, i_id, i_tilst_objectid, i_serienr, s_akse);
                        if (returnvalue != "OK")
                            throw new Exception(returnvalue);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                returnvalue = dbex.DatabaseMessage;
                cUserMessage.ShowMessage(returnvalue);
            }
            catch (Exception ex)
            {
                returnvalue = ex.Message;
                cUserMessage.ShowMessage(returnvalue);
            }
        }//InsertOneNewDetail()

        //--------------------------------------------------------------------

        #region Search
        private static string EscapeLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a SQL string literal. For
            // example, O'Brien becomes O''Brien. Null comes back as null.
            return value == null ? value : value.Replace("'", "''");
        }//EscapeLiteral()

        /// <summary>
        /// Fills table t256kurve_maler of the caller's DataSet from a query whose where text comes
        /// from BuildAdvancedSearchWhere. It returns "OK" or the database message.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string scat)
        {
            string s_sql_return = "OK";
            try
            {
                // scat and the fixed key "KURVE" are passed to the where builder, and its result
                // is appended unchanged.
                string whereOR = BuildAdvancedSearchWhere(qry_list, scat, "KURVE");

                // The Replace puts constant columns in front of the from clause. With scat "DP"
                // the select ends "..., 'DP' as searchtype, null as searchdato, 'DP' as
                // searchkategori from t256kurve_maler". Every result row then carries its search
                // category.
                string s_sql = cFunctions.AddWhereAnd(("select " + ChartFields + " from t256kurve_maler").Replace("from t256kurve_maler", ", '" + EscapeLiteral(scat) +
                    "' as searchtype, null as searchdato, '" + EscapeLiteral(scat) + "' as searchkategori from t256kurve_maler"), whereOR);

                // A status other than "OK" is rethrown as DatabaseException and turned back into
                // the returned string. Other exception types are not caught and reach the caller.
                s_sql_return = conn.GetDataSet(ds, "t256kurve_maler", s_sql);
                if (s_sql_return != "OK")
                {
                    throw new DatabaseException(s_sql_return);
                }
            }
            catch (DatabaseException dbex)
            {
                s_sql_return = dbex.DatabaseMessage;
            }
            return s_sql_return;
        }//AdvancedSearch()

        /// <summary>
        /// s_value must not be null, because its Length is read before anything else. An empty
        /// s_value, or an empty where clause from BuildSimpleSearchWhere, returns "OK" without
        /// running a query.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_sql_return = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string whereOR = "";
                    whereOR = BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);

                    // When no where text is built, the method does no unfiltered select and leaves
                    // ds untouched.
                    if (whereOR.Length > 0)
                    {
                        // Same column splice as AdvancedSearch, but using the query's
                        // ObjectCategory, escaped, for both constant columns.
                        string s_sql = cFunctions.AddWhereAnd(("select " + ChartFields + " from t256kurve_maler").Replace("from t256kurve_maler", ", '" + EscapeLiteral(usr_qry.ObjectCategory) +
                            "' as searchtype, null as searchdato, '" + EscapeLiteral(usr_qry.ObjectCategory) + "' as searchkategori from t256kurve_maler"), whereOR);

                        // A failed load sets s_sql_return to the error text before the throw. The
                        // caller therefore gets the message back, and it is also shown to the
                        // user.
                        s_sql_return = conn.GetDataSet(ds, "t256kurve_maler", s_sql);
                        if (s_sql_return != "OK")
                        {
                            throw new DatabaseException(s_sql_return);
                        }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            return s_sql_return;
        }//void SimpleSearch()
        #endregion Search

        /// <summary>
        /// Writes chart and child changes in three passes: modified rows, then added rows, then
        /// deleted rows. The first failing step ends the method, and its message is returned. Steps
        /// that already ran are not reversed by this method.
        /// </summary>
        public override string Save()
        {
            string s_sql_return = "OK";
            try
            {
                DataRow drow;
                DataTable dtbl;
                // HasChanges covers the whole DataSet. A modified child row alone therefore also
                // enters this block, and UpdateTable then runs on the chart table as well.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    dtbl = ds_object.Tables["t256kurve_maler"];
                    for (int r = 0; r < dtbl.Rows.Count; r++)
                    {
                        drow = dtbl.Rows[r];
                        if (drow.RowState == DataRowState.Modified)
                        {
                            // Only rows in the Modified state are stamped, using local time and
                            // the current user from cStartData.
                            drow["endret_dato"] = DateTime.Now;
                            drow["endret_av"] = cStartData.JTUser;
                        }
                    }
                    // The update command must be set up on the handler before UpdateTable runs.
                    // The insert and delete passes below replace it with their own commands.
                    Set_t256kurve_maler_UpdateCommand();
                    s_sql_return = activeconn.UpdateTable(dtbl);
                    if (s_sql_return != "OK")
                    {
                        throw new Exception(s_sql_return);
                    }

                    // Chart updates are written first, and then the child rows' updates through a
                    // fresh cRelTables.
                    oRelTables = new cRelTables(activeconn);
                    s_sql_return = oRelTables.Save_t257malepkt_i_kurve_update(ref ds_object);
                    if (s_sql_return != "OK")
                    {
                        throw new Exception(s_sql_return);
                    }
                }//if (ds_object.HasChanges(DataRowState.Modified))

                // Added rows are handled after the update pass. A row that is both new and edited
                // is still in the Added state and is written only here.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    dtbl = ds_object.Tables["t256kurve_maler"];
                    for (int r = 0; r < dtbl.Rows.Count; r++)
                    {
                        drow = dtbl.Rows[r];
                        if (drow.RowState == DataRowState.Added)
                        {
                            // Rows that never went through InsertOneNewDetail still lack an id, so
                            // one is drawn here from the same "MDCHART" sequence.
                            if (drow["objectid"].ToString().Length == 0)
                            {
                                int i_id = 0;
                                s_sql_return = activeconn.NextSequenceId(ref i_id, "MDCHART");
                                if (s_sql_return != "OK")
                                {
                                    throw new Exception(s_sql_return);
                                }
                                drow["objectid"] = i_id;
                                // ChartID follows each added row in turn. With added rows 12 and
                                // 13, for example, it ends as "13".
                                this.ChartID = i_id.ToString();
                            }
                            else
                            {
                                this.ChartID = drow["objectid"].ToString();
                            }
                            // The creation stamp is set on every added row, and any earlier value
                            // in these columns is overwritten.
                            drow["opprettet_dato"] = DateTime.Now;
                            drow["opprettet_av"] = cStartData.JTUser;
                            // Closes any edit still open on the row, so the insert reads the
                            // values just set.
                            drow.EndEdit();
                        }
                    }
                    // Chart rows are inserted before their child rows, so the new objectid values
                    // exist when the child rows that refer to them are written.
                    Set_t256kurve_maler_InsertCommand();
                    s_sql_return = activeconn.InsertIntoTable(dtbl);
                    if (s_sql_return != "OK")
                    {
                        throw new Exception(s_sql_return);
                    }

                    oRelTables = new cRelTables(activeconn);
                    s_sql_return = oRelTables.Save_t257malepkt_i_kurve_insert(ref ds_object);
                    if (s_sql_return != "OK")
                    {
                        throw new Exception(s_sql_return);
                    }
                }//if (ds_object.HasChanges(DataRowState.Added))


                // The delete pass runs last and removes child rows before their chart rows, in the
                // reverse of the insert order.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    oRelTables = new cRelTables(activeconn);
                    s_sql_return = oRelTables.Save_t257malepkt_i_kurve_delete(ref ds_object);
                    if (s_sql_return != "OK")
                    {
                        throw new Exception(s_sql_return);
                    }
                    // The chart table is read again here because dtbl may not have been set if the
                    // earlier blocks were skipped.
                    dtbl = ds_object.Tables["t256kurve_maler"];
                    Set_t256kurve_maler_DeleteCommand();
                    s_sql_return = activeconn.DeleteFromTable(dtbl);
                    if (s_sql_return != "OK")
                    {
                        throw new Exception(s_sql_return);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                // Database errors return the handler's message text instead of throwing.
                s_sql_return = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                // Status strings thrown above as plain exceptions end up here, and their text is
                // returned unchanged.
                s_sql_return = ex.Message;
            }

            // "OK" is returned when every pass that ran succeeded, and also when there were no
            // changes at all.
            return s_sql_return;
        }//Save()

    }//public class cMDChartProperty
}//namespace FDVSQL
