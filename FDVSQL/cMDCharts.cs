/*
 * Loads one chart setup and its measure points into a DataSet, writes changes back through
 * parameterized commands, and fills the shared database table chartdata with the values a chart
 * draws. The constructors build the DataSet schema. GetData fills it for one chart, and Save
 * writes modified, then added, then deleted rows. DeleteChart runs GetData, DeleteData and Save
 * inside one transaction. InsertDataIntoChartTable empties chartdata and reads the setup row. It
 * then fetches each measure point's readings in the date range and passes them to
 * cCalculateValues, and may add dam profile rows and zero-adjust the coordinates. Each Set_ method
 * registers a command on the handler, so it must run right before the handler call that uses it.
 */
using System;
using System.Data;

namespace FDVSQL
{
    /// <summary>
    /// Denne klassen brukes til å ta vare på støttefunksjonalitet rundt
    /// opprettelsen og vedlikehold av målepunkt koblet til spesifikke tilstander.
    /// </summary>
    public class cMDCharts : cObject
    {
        // Include private and protected fields.
        private string s_chartid;

        // Declare function calculating values
        private FDVLib.cCalculateValues calc;

        /// <summary>
        /// Construktoren som initierer databasekobling og oppretter et dataset.
        /// </summary>
        /// <param name="conn">
        /// Klassen CommonLibrary.DatabaseManager.DatabaseHandler.
        /// </param>
        public cMDCharts(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
            // activeconn must be set before CreateDataSet, which builds its cRelTables helper from
            // it. If building the schema fails, ds_object ends up null and later calls that use it
            // will throw.
            activeconn = conn;
            CreateDataSet();

            // calc is created after the DataSet, but nothing in CreateDataSet uses it, so this
            // order is not required.
            calc = new FDVLib.cCalculateValues(activeconn);
        }

        /// <summary>
        /// Construktoren som initierer databasekobling, lager et dataset og henter data. 
        /// </summary>
        /// <param name="conn">
        /// Klassen CommonLibrary.DatabaseManager.DatabaseHandler.
        /// </param>
        /// <param name="s_objectid">
        /// Objektnr for kurven det skal hentes data for.
        /// </param>
        public cMDCharts(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_objectid)
        {
            // Same setup as the one-argument constructor. GetData must come last because it fills
            // the tables CreateDataSet made and uses the oRelTables helper created there.
            activeconn = conn;
            CreateDataSet();

            calc = new FDVLib.cCalculateValues(activeconn);
            // GetData reports failures to the user itself and returns nothing, so the instance is
            // built even when no chart was loaded.
            GetData(s_objectid);
        }

        /// <summary>
        /// Properties for å settte/ hente ut verdi for kurveoppsettets objektnr.
        /// </summary>
        public string ChartID
        {
            get { return s_chartid; }
            set { s_chartid = value; }
        }

        /// <summary>
        /// Metoden viser et kall til select-metoden for tabellen som inneholder
        /// data i målepunkter for kurven.
        /// </summary>
        public string Select_chartdata
        {
            // Returns the constant query text. It has no where clause, so callers that use it as
            // it stands read every chartdata row, whichever chart wrote them.
            get { return sel_chartdata; }
        }

        /// <summary>
        /// Metoden viser et kall til select-metoden for tabellen som inneholder
        /// parametere for å generere utvalgt kurve.
        /// </summary>
        public string Select_t256kurve_maler
        {
            // Returns the static query text that GetData extends with a where clause on objectid.
            get { return sel_t256kurve_maler; }
        }

        /// <summary>
        /// No filter, since chartdata is emptied and refilled by InsertDataIntoChartTable and is
        /// read as a whole.
        /// </summary>
        public const string sel_chartdata = "select y_axe, x_axe, x_timeaxe, curvename, serieno, markerkind " +
            "from chartdata";

        /// <summary>
        /// Built once, when the type is first used. Each isyNvl call takes a column name and a
        /// fallback literal, and its result is aliased back to the same column name, so the result
        /// set matches the column names of the local t256kurve_maler table. Callers append " where
        /// ..." directly, so the string must keep ending with the table name.
        /// </summary>
        public static string sel_t256kurve_maler = "select objectid, uts_objectid, type, kurvenavn, kurvetypedef, " +
            FDVLib.isyDBC.isyNvl("malestakk", "0") + " malestakk, profilkurvetype, forhxy, endret_av, endret_dato, " +
            "opprettet_av, opprettet_dato, " +
            FDVLib.isyDBC.isyNvl("AARMELLOMSERIER", "1") + " AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, " +
            "TILARPROFIL, ENSERIEPRAR, SENTERMALING, PROFILMALING, " +
            FDVLib.isyDBC.isyNvl("PROFILSORTERING", "'1'") + " PROFILSORTERING, " +
            FDVLib.isyDBC.isyNvl("NULLPUNKTZ", "0") + " NULLPUNKTZ, " +
            FDVLib.isyDBC.isyNvl("NULLPUNKTX", "0") + " NULLPUNKTX, " +
            FDVLib.isyDBC.isyNvl("NULLPUNKTY", "0") + " NULLPUNKTY, VISDEFPROFILMALING, " +
            FDVLib.isyDBC.isyNvl("VISDEFPROFIL", "'N'") + " VISDEFPROFIL, " +
            FDVLib.isyDBC.isyNvl("VINKELFRAKARTZ", "0") + " VINKELFRAKARTZ, " +
            FDVLib.isyDBC.isyNvl("VINKELFRAKARTX", "0") + " VINKELFRAKARTX, " +
            "ZMAKS, ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, YSEKTEKST, " +
            "NULLJUSTERPUNKT, fra_dato, til_dato, " +
            FDVLib.isyDBC.isyNvl("ovre_grense", "0") + " ovre_grense, " +
            FDVLib.isyDBC.isyNvl("nedre_grense", "0") + " nedre_grense, " +
            FDVLib.isyDBC.isyNvl("VisGrenser", "'N'") + " VisGrenser, " +
            FDVLib.isyDBC.isyNvl("SCROLL_XAKSE", "'N'") + " SCROLL_XAKSE, " +
            FDVLib.isyDBC.isyNvl("SCROLL_YAKSE", "'N'") + " SCROLL_YAKSE, " +
            FDVLib.isyDBC.isyNvl("ZOOM_XAKSE", "'N'") + " ZOOM_XAKSE, " +
            FDVLib.isyDBC.isyNvl("ZOOM_YAKSE", "'N'") + " ZOOM_YAKSE, " +
            "ENHET_TIDSAKSE, FORMAT_TIDSAKSE from t256kurve_maler";

        /// <summary>
        /// Metoden gjør om et objektnr til et tall som trygt kan brukes i en SQL-setning.
        /// </summary>
        /// <param name="s_value">
        /// Objektnr som tekst.
        /// </param>
        /// <returns>
        /// Tallet som tekst, eller null hvis verdien ikke er et tall.
        /// </returns>
        private static string SqlNumber(string s_value)
        {
            long l_value;
            // Parses the trimmed text as a 64-bit integer and writes it back with invariant
            // digits. For example, " 42 " becomes "42". Anything that is not a plain integer, such
            // as "12a", null or an empty string, falls through to the next line.
            if (s_value != null && System.Int64.TryParse(s_value.Trim(), out l_value))
                return l_value.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // This is the SQL keyword, not a C# null. A filter such as "objectid = null" matches
            // no row, so unreadable input selects nothing and is never copied into the statement.
            return "null";
        }

        /// <summary>
        /// Metoden lager et nytt dataset med datatabeller som inneholder data fra 
        /// databasen.
        /// </summary>
        protected override void CreateDataSet()
        {
            // Builds three tables in a fixed order: the chart setup table, the local chartdata
            // table, and the measure point table that cRelTables defines. The relation can only be
            // made once both the parent and child tables exist.
            try
            {
                ds_object = new DataSet();
                t256kurve_maler_DataSet(ref ds_object, "t256kurve_maler");
                chartdata_DataSet(ref ds_object, "chartdata");

                // The same oRelTables instance is used later by GetData for its select text. Save
                // replaces it with a new instance before each of its phases.
                oRelTables = new cRelTables(activeconn);
                oRelTables.t257malepkt_i_kurve_DataSet(ref ds_object);

                // The relation links t256kurve_maler.objectid to
                // t257malepkt_i_kurve.kurve_objectid. With this DataRelation constructor, ADO.NET
                // also adds a unique constraint on the parent column and a foreign key constraint
                // on the child. So parent rows must be loaded before their child rows, which is
                // the order GetData uses.
                DataColumn[] parentColumns = new DataColumn[1] { ds_object.Tables["t256kurve_maler"].Columns["objectid"] };
                DataColumn[] childColumns = new DataColumn[1] { ds_object.Tables["t257malepkt_i_kurve"].Columns["kurve_objectid"] };
                DataRelation relSjakter = new DataRelation("KURVER_DETAILS", parentColumns, childColumns);
                ds_object.Relations.Add(relSjakter);
            }
            catch (System.Exception)
            {
                // Any failure, including a missing table from a helper that swallowed its own
                // exception, leaves the instance with no DataSet at all. No message is given.
                ds_object = null;
            }
        }

        /// <summary>
        /// Metoden lager en ny datatabell med navn t256kurve_maler.
        /// </summary>
        /// <param name="ds_object">
        /// Datasettet som metoden skal bruke.
        /// </param>
        /// <param name="s_tablename">
        /// Navn på datatabellen.
        /// </param>
        private void t256kurve_maler_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // Column names match the aliases in sel_t256kurve_maler so the fill lands in these
                // columns. The types set how values read back, for example Int32 for malestakk and
                // double for the axis limits.
                DataTable newDataTable = new DataTable(s_tablename);

                newDataTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("uts_objectid", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("type", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("kurvenavn", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("kurvetypedef", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("malestakk", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("profilkurvetype", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("forhxy", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("endret_av", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime))); 
                newDataTable.Columns.Add(new DataColumn("opprettet_av", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("opprettet_dato", typeof(System.DateTime))); 
                newDataTable.Columns.Add(new DataColumn("fra_dato", typeof(System.DateTime))); 
                newDataTable.Columns.Add(new DataColumn("til_dato", typeof(System.DateTime))); 
                newDataTable.Columns.Add(new DataColumn("AARMELLOMSERIER", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("ENMALINGPRMND", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("INTPROFIL", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("FRAARPROFIL", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("TILARPROFIL", typeof(System.Int32))); 
                newDataTable.Columns.Add(new DataColumn("ENSERIEPRAR", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("SENTERMALING", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("PROFILMALING", typeof(int)));
                newDataTable.Columns.Add(new DataColumn("PROFILSORTERING", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("NULLPUNKTZ", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("NULLPUNKTX", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("NULLPUNKTY", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("VISDEFPROFILMALING", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("VISDEFPROFIL", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("VINKELFRAKARTZ", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("VINKELFRAKARTX", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("ZMAKS", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("ZMIN", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("ZTEKST", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("YMAKS", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("YMIN", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("YTEKST", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("XMAKS", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("XMIN", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("XTEKST", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("YSEKMAKS", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("YSEKMIN", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("YSEKTEKST", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("NULLJUSTERPUNKT", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("ovre_grense", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("nedre_grense", typeof(double)));
                newDataTable.Columns.Add(new DataColumn("VisGrenser", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("SCROLL_XAKSE", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("SCROLL_YAKSE", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("ZOOM_XAKSE", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("ZOOM_YAKSE", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("ENHET_TIDSAKSE", typeof(string)));
                newDataTable.Columns.Add(new DataColumn("FORMAT_TIDSAKSE", typeof(string)));
                
                // If anything above throws, the exception is swallowed and the table is not added.
                // CreateDataSet then fails when it builds the relation, which sets ds_object to
                // null.
                ds_object.Tables.Add(newDataTable);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Metoden setter update-kommandoen som gjør det mulig å oppdatere data for 
        /// t256kurve_maler i databasen.
        /// </summary>
        private void Set_t256kurve_maler_UpdateCommand()
        {
            try
            {
                // The statement has 52 set placeholders and one where placeholder. Placeholders
                // are positional "?" markers, so the 53 parameter calls below must stay in exactly
                // this column order. Adding a column means adding it in the same place in both
                // lists.
                string s_SQL = "Update t256kurve_maler set objectid = ?, uts_objectid = ?, " +
                    "type = ?, kurvetypedef = ?, malestakk = ?, profilkurvetype = ?, " +
                    "forhxy = ?, fra_dato = ?, til_dato = ?, " +
                    "endret_dato = ?, endret_av = ?, opprettet_dato = ?, opprettet_av = ?, " +
                    "kurvenavn = ?, AARMELLOMSERIER = ?, ENMALINGPRMND = ?, INTPROFIL = ?, FRAARPROFIL = ?, " +
                    "TILARPROFIL = ?, ENSERIEPRAR = ?, SENTERMALING = ?, PROFILMALING = ?, " +
                    "PROFILSORTERING = ?, NULLPUNKTZ = ?, NULLPUNKTX = ?, " +
                    "NULLPUNKTY = ?, VISDEFPROFILMALING = ?, VISDEFPROFIL = ?, VINKELFRAKARTZ = ?, " +
                    "VINKELFRAKARTX = ?, ZMAKS = ?, ZMIN = ?, ZTEKST = ?, YMAKS = ?, YMIN = ?, YTEKST = ?, " +
                    "XMAKS = ?, XMIN = ?, XTEKST = ?, YSEKMAKS = ?, YSEKMIN = ?, " +
                    "YSEKTEKST = ?, NULLJUSTERPUNKT = ?, ovre_grense = ?, nedre_grense = ?, " +
                    "VisGrenser = ?, SCROLL_XAKSE = ?, SCROLL_YAKSE = ?, ZOOM_XAKSE = ?, " +
                    "ZOOM_YAKSE = ?, ENHET_TIDSAKSE = ?, FORMAT_TIDSAKSE = ? where objectid = ?";

                // Registers the statement on the shared handler. The parameter calls that follow
                // are attached to the Update command, and UpdateTable in Save then uses it.
                activeconn.NewUpdateCommand(s_SQL);

                // The first call uses NewParameterNew and the rest use NewParameter. Each one
                // names the DataTable column whose value fills the placeholder in the same
                // position.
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
                // Binds the last placeholder, the where clause, so the row is found by its
                // objectid through the old-value variant even when the set list writes a new
                // objectid.
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Metoden setter insert-kommandoen som gjør det mulig å legge inn nye verdier
        /// for kurveoppsettet i databasen.
        /// </summary>
        private void Set_t256kurve_maler_InsertCommand()
        {
            try
            {
                // The 52 columns match the 52 "?" markers in the values list one to one. The
                // parameter calls below follow the same order because binding is by position.
                string s_SQL = "insert into t256kurve_maler " +
                    "(objectid, uts_objectid, " +
                    "type, kurvetypedef, malestakk, profilkurvetype, forhxy, fra_dato, til_dato, " +
                    "endret_dato, endret_av, opprettet_dato, opprettet_av, " +
                    "kurvenavn, AARMELLOMSERIER, ENMALINGPRMND, INTPROFIL, FRAARPROFIL, TILARPROFIL, " +
                    "ENSERIEPRAR, SENTERMALING, PROFILMALING, PROFILSORTERING, NULLPUNKTZ, NULLPUNKTX, " +
                    "NULLPUNKTY, VISDEFPROFILMALING, VISDEFPROFIL, VINKELFRAKARTZ, VINKELFRAKARTX, ZMAKS, " +
                    "ZMIN, ZTEKST, YMAKS, YMIN, YTEKST, XMAKS, XMIN, XTEKST, YSEKMAKS, YSEKMIN, " +
                    "YSEKTEKST, NULLJUSTERPUNKT, ovre_grense, nedre_grense, VisGrenser, " +
                    "SCROLL_XAKSE, SCROLL_YAKSE, ZOOM_XAKSE, ZOOM_YAKSE, ENHET_TIDSAKSE, " +
                    "FORMAT_TIDSAKSE) values (?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, " +
                    "?)";

                // Registers the insert statement on the handler. InsertIntoTable in Save sends
                // each added row of t256kurve_maler through it.
                activeconn.NewInsertCommand(s_SQL);

                // One parameter per column in the same order as the column list above. There are
                // 52 calls, the same number as the placeholders.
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
        /// Metoden setter delete-kommandoen som gjør det mulig å slette bestemte kurveoppsett 
        /// i databasen.
        /// </summary>
        private void Set_t256kurve_maler_DeleteCommand()
        {
            try
            {
                // Rows are deleted by key only, so the objectid held in each deleted row is all
                // that is needed.
                string s_SQL = "delete from t256kurve_maler where objectid = ?";

                activeconn.NewDeleteCommand(s_SQL);

                // Deleted rows no longer expose current values, so the key is bound through the
                // old-value variant.
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Deletes one chart setup and its measure point links as a single transaction on conn. It
        /// returns "OK" or the error text.
        /// </summary>
        public static string DeleteChart(CommonLibraries.DatabaseManager.DatabaseHandler conn,
            string s_object)
        {
            // Any result other than "OK" from DeleteData or Save is turned into an exception, so
            // both catch blocks roll back before the message is returned.
            string s_msg = "OK";

            try
            {
                // The transaction is opened before the instance is built. The new instance uses
                // conn as its activeconn, so every command that GetData and Save issue goes
                // through the handler that holds the transaction.
                conn.BeginTransaction();
                cMDCharts myClass = new cMDCharts(conn);
                if (myClass != null)
                {
                    // Henter kurveinformasjonen
                    myClass.GetData(s_object);
                    // This only marks the loaded rows as deleted. The database rows are removed by
                    // the Save call below, which handles its deleted phase with child links first
                    // and then the setup row.
                    s_msg = myClass.DeleteData();
                    if (s_msg != "OK")
                        throw new System.Exception(s_msg);

                    s_msg = myClass.Save();
                    if (s_msg != "OK")
                        throw new System.Exception(s_msg);

                    // The commit comes only after Save reports "OK", so a failure at any step
                    // leaves the database as it was before BeginTransaction.
                    conn.Commit();
                    myClass.Dispose();
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                // Database errors carry their text in DatabaseMessage. Other exceptions use
                // Message.
                conn.Rollback();
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                conn.Rollback();
                s_msg = ex.Message;
            }

            return s_msg;
        }

        /// <summary>
        /// Metoden lager en ny datatabell med navn chartdata.
        /// </summary>
        /// <param name="ds_object">
        /// Datasettet som metoden skal bruke.
        /// </param>
        /// <param name="s_tablename">
        /// Navn på datatabellen.
        /// </param>
        private void chartdata_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // Five columns, with float (Single) for the x and y values, a DateTime for the
                // time axis, and the series number as Int32. Values written into these columns are
                // converted to these types.
                DataTable newDataTable = new DataTable(s_tablename);

                newDataTable.Columns.Add(new DataColumn("x_axe", typeof(System.Single))); 
                newDataTable.Columns.Add(new DataColumn("y_axe", typeof(System.Single))); 
                newDataTable.Columns.Add(new DataColumn("x_timeaxe", typeof(System.DateTime))); 
                newDataTable.Columns.Add(new DataColumn("curvename", typeof(System.String))); 
                newDataTable.Columns.Add(new DataColumn("serieno", typeof(System.Int32))); 
                
                // Errors are swallowed here. A missing table shows up later when CreateDataSet or
                // InsertNewRow_chartdata uses it.
                ds_object.Tables.Add(newDataTable);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Metoden setter delete-kommandoen som gjør det mulig å slette alle verdier
        /// i chartdata i databasen.
        /// </summary>
        private void Set_chartdata_DeleteCommand()
        {
            try
            {
                // There is no where clause and no parameter, so running this command empties
                // chartdata for every chart.
                string sMySQLSub = "delete from chartdata";
                activeconn.NewDeleteCommand(sMySQLSub);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Metoden setter update-kommandoen som gjør det mulig å legge inn nye verdier
        /// for x_axe, y_axe, x_timeaxe, curvename og serieno i databasen.
        /// </summary>
        private void Set_chartdata_UpdateCommand()
        {
            try
            {
                // chartdata has no key column. A row is found by matching the old values of x_axe,
                // y_axe, x_timeaxe, curvename and serieno, so every database row with exactly
                // those five values gets the update. markerkind is written but is not part of the
                // match.
                string s_SQL = "Update chartdata set x_axe = ?, y_axe = ?, x_timeaxe = ?, " +
                    "curvename = ?, serieno = ?, markerkind = ? " +
                    "where x_axe = ? and y_axe = ? and x_timeaxe = ? " +
                    "and curvename = ? and serieno = ?";

                // Registers the command on activeconn, which must be the same handler whose
                // UpdateTable is called afterwards. ZeroAdjustPoints relies on this when its conn
                // is activeconn.
                activeconn.NewUpdateCommand(s_SQL);

                // Merk: parameter navn ifht tabell, ikke visningen av objektet i QueryDesignern
                activeconn.NewParameterNew("Update", "x_axe", "double", 0);
                // Six new-value parameters fill the set list in order, and the five old-value
                // parameters that follow fill the where clause in order.
                activeconn.NewParameterNew("Update", "y_axe", "double", 0);
                activeconn.NewParameterNew("Update", "x_timeaxe", "date", 0);
                activeconn.NewParameterNew("Update", "curvename", "varchar2", 255);
                activeconn.NewParameterNew("Update", "serieno", "int", 0);
                activeconn.NewParameterNew("Update", "markerkind", "varchar2", 2);
                activeconn.NewParameterOld("Update", "x_axe", "double", 0);
                activeconn.NewParameterOld("Update", "y_axe", "double", 0);
                activeconn.NewParameterOld("Update", "x_timeaxe", "date", 0);
                activeconn.NewParameterOld("Update", "curvename", "varchar2", 255);
                activeconn.NewParameterOld("Update", "serieno", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Metoden legger inn en ny rad i datatabellen chartdata. 
        /// </summary>
        /// <param name="ds">
        /// Datasettet som metoden skal bruke.
        /// </param>
        /// <param name="d_x_axe">
        /// dynamisk x-verdi
        /// </param>
        /// <param name="d_y_axe">
        /// dynamisk y-verdi
        /// </param>
        /// <param name="d_x_timeaxe">
        /// dynamisk tidsverdi
        /// </param>
        /// <param name="s_curvename">
        /// Navn på kurve
        /// </param>
        /// <param name="s_serieno">
        /// Serienr
        /// </param>
        /// <param name="s_markerkind">
        /// Markørtype
        /// </param>
        /// <returns>
        /// "OK" eller feilmelding.
        /// </returns>
        public string InsertNewRow_chartdata(ref DataSet ds, double d_x_axe, double d_y_axe,
            DateTime d_x_timeaxe, string s_curvename, string s_serieno, string s_markerkind)
        {
            // Adds the row only to the caller's DataSet. Nothing is written to the database here.
            string s_message = "OK";

            try
            {
                // A DataSet's table indexer returns null for an unknown name, so the chartdata
                // table is created on demand in the caller's DataSet.
                if (ds.Tables["chartdata"] == null)
                    chartdata_DataSet(ref ds, "chartdata");

                DataRow newrow = ds.Tables["chartdata"].NewRow();

                // The double is stored in a Single column, so precision beyond float is lost. For
                // example, 0.1234567891 is kept as about 0.1234568.
                newrow["x_axe"] = d_x_axe;
                newrow["y_axe"] = d_y_axe;
                newrow["x_timeaxe"] = d_x_timeaxe;
                newrow["curvename"] = s_curvename;
                // The text goes into an Int32 column and is converted when assigned. Text that is
                // not an integer, such as "A1", throws, and the catch returns its message instead
                // of "OK".
                newrow["serieno"] = s_serieno;
                newrow["serieno"] = s_serieno;

                // The row counts as Added until the DataSet accepts its changes.
                ds.Tables["chartdata"].Rows.Add(newrow);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_message = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Metoden merker målepunktene og kurveoppsettet i datasettet som slettet.
        /// </summary>
        /// <returns>
        /// "OK" eller feilmelding.
        /// </returns>
        public override string DeleteData()
        {
            // Marks rows for deletion in memory only. Save turns the marks into database deletes.
            string s_msg = "OK";

            try
            {
                // Table names are compared in upper case, so the match does not depend on how the
                // table name was cased when it was added.
                foreach (DataTable dt in ds_object.Tables)
                {
                    if (dt.TableName.ToUpper() == "T257MALEPKT_I_KURVE")
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // A row loaded from the database stays in Rows with state Deleted, so
                            // the foreach can go on. The loop relies on the rows having been
                            // loaded by GetData rather than added and not yet saved.
                            dr.Delete();
                        }
                    }
                }

                // The child rows are marked first and the setup rows second. Save also deletes the
                // child links before the setup row.
                foreach (DataTable dt in ds_object.Tables)
                {
                    if (dt.TableName.ToUpper() == "T256KURVE_MALER")
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            dr.Delete();
                        }
                    }
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_msg = ex.Message;
            }

            return s_msg;
        }

        /// <summary>
        /// Metoden henter data fra databasen for kurven med gitt nummer.
        /// </summary>
        /// <param name="s_nodecode">
        /// Kurve nr.
        /// </param>
        public override void GetData(string s_nodecode)
        {
            // Fills three tables in order: the setup row for this objectid, all chartdata rows,
            // and this chart's measure points sorted by serienr. The setup row must come first
            // because the measure point rows are children in the KURVER_DETAILS relation.
            string s_msg = "OK";

            try
            {
                // Henter data om kurveoppsettet
                s_msg = activeconn.GetDataSet(ds_object, "t256kurve_maler", sel_t256kurve_maler +
                    " where objectid = " + SqlNumber(s_nodecode));
                // A non-OK text from the handler is rethrown so the catch blocks below can show
                // it. The method stops at the first failing fill.
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                // Henter data om kurven (x-verdier og y-verdier)
                s_msg = activeconn.GetDataSet(ds_object, "chartdata", sel_chartdata);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                // Henter data om målepunkter knyttet til kurvene
                s_msg = activeconn.GetDataSet(ds_object, "t257malepkt_i_kurve",
                    oRelTables.Select_t257malepkt_i_kurve +
                    " where kurve_objectid = " + SqlNumber(s_nodecode) + " order by serienr asc");
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                // Errors are shown to the user and not returned, so a caller cannot tell from
                // GetData whether the tables were filled.
                FDVUserMessage.cUserMessage.ShowMessage(exDb.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Metoden hentes data om målepunkter for kurvene, denne kan så brukes til kurvechart.
        /// </summary>
        /// <param name="conn">
        /// Databasekoblingen.
        /// </param>
        /// <param name="ds">
        /// Datasettet som metoden skal bruke.
        /// </param>
        /// <param name="s_tilst_objectid">
        /// Tilstandsnr til målepunktene.
        /// </param>
        /// <param name="d_fradato">
        /// Dato for søk fra
        /// </param>
        /// <param name="d_tildato">
        /// Dato for søk til
        /// </param>
        private void GetMeasurePointDataForChart(CommonLibraries.DatabaseManager.DatabaseHandler conn,
            ref DataSet ds, string s_tilst_objectid, DateTime d_fradato, DateTime d_tildato)
        {
            // Fetches the readings of one measure point between two times into
            // t161tilstander_verdi_chart in ds, sorted by avlest_dato. Both bounds are inclusive.
            string s_msg = "OK";

            try
            {
                // Tømmer evt data i datatabellen før denne fylles
                if (ds.Tables["t161tilstander_verdi_chart"] != null)
                    ds.Tables["t161tilstander_verdi_chart"].Clear();

                // The dates are written as the to_date mask reads them, whatever the culture.
                string sMySQL = oRelTables.Select_t161tilstander_verdi_male +
                    " where tilst_objectid = " + SqlNumber(s_tilst_objectid) +
                    " and avlest_dato >= to_date('" + d_fradato.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "', 'dd.mm.yyyy hh24:mi:ss') " +
                    " and avlest_dato <= to_date('" + d_tildato.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "', 'dd.mm.yyyy hh24:mi:ss') " +
                    "order by avlest_dato";

                // This uses the conn argument rather than activeconn. In InsertDataIntoChartTable
                // the two are the same handler.
                s_msg = conn.GetDataSet(ds, "t161tilstander_verdi_chart", sMySQL);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                // Failures are only shown to the user, so the caller sees whatever the table
                // holds, which is empty after the Clear above.
                FDVUserMessage.cUserMessage.ShowMessage(exDb.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Writes the DataSet's pending changes in three phases, modified, added and deleted, and
        /// returns "OK" or the first error text. Each phase runs only when HasChanges finds rows of
        /// that state in any table of the DataSet. Save does not open a transaction, so a failure
        /// in a later phase leaves earlier phases written unless the caller rolls back, as
        /// DeleteChart does.
        /// </summary>
        public override string Save()
        {
            string s_msg = "OK";

            try
            {
                DataRow dr;
                
                // --> Oppdatering t256kurve_maler
                if (ds_object.HasChanges(System.Data.DataRowState.Modified)) 
                {
                    // Only the first table's update runs through the command set below. Changes to
                    // measure point links go through cRelTables.
                    DataTable dt = ds_object.Tables["t256kurve_maler"];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dr = dt.Rows[i];

                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Each modified row is stamped with the local time and the current
                            // user before it is sent, so these two values override any edits to
                            // them.
                            dr["endret_dato"] = System.DateTime.Now;
                            dr["endret_av"] = FDVLib.cStartData.JTUser;
                        }
                    }

                    // The command must be registered right before UpdateTable, because the handler
                    // keeps only the command most recently set.
                    Set_t256kurve_maler_UpdateCommand();

                    s_msg = activeconn.UpdateTable(dt);
                    if (s_msg != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                    }

                    // A fresh cRelTables is made for each phase. The link rows are saved after the
                    // setup rows in this phase.
                    oRelTables = new cRelTables(activeconn);
                    s_msg = oRelTables.Save_t257malepkt_i_kurve_update(ref ds_object);
                    if (s_msg != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                // --> Lagring t256kurve_maler
                if (ds_object.HasChanges(System.Data.DataRowState.Added))
                {
                    DataTable dt = ds_object.Tables["t256kurve_maler"];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dr = dt.Rows[i];

                        if (dr.RowState == DataRowState.Added)
                        {
                            // A null objectid reads as an empty string through ToString, so any
                            // added row without a key gets the next value of the sequence named
                            // "MDCHART".
                            if (dr["objectid"].ToString().Length == 0)
                            {
                                int i_nextval = 0;
                                s_msg = activeconn.NextSequenceId(ref i_nextval, "MDCHART");
                                if (s_msg != "OK")
                                {
                                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                                }

                                dr["objectid"] = i_nextval;
                                // ChartID records the key of the added row. If several rows are
                                // added, it ends up holding the last one's key.
                                ChartID = i_nextval.ToString();
                            }
                            else
                            {
                                ChartID = dr["objectid"].ToString();
                            }

                            // Creation stamps are set on every added row, whether or not it
                            // already had an objectid.
                            dr["opprettet_dato"] = System.DateTime.Now;
                            dr["opprettet_av"] = FDVLib.cStartData.JTUser;
                            dr.EndEdit();
                        }
                    }

                    // The setup rows are inserted before the link rows below, so the parent row
                    // already exists in the database when its links are inserted.
                    Set_t256kurve_maler_InsertCommand();

                    s_msg = activeconn.InsertIntoTable(dt);
                    if (s_msg != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                    }

                    oRelTables = new cRelTables(activeconn);
                    s_msg = oRelTables.Save_t257malepkt_i_kurve_insert(ref ds_object);
                    if (s_msg != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                // --> Sletting av t256kurve_maler
                if (ds_object.HasChanges(System.Data.DataRowState.Deleted))
                {
                    // The deleted phase runs in reverse order: link rows first, then the setup
                    // row. This way, no link in the database is left pointing to a setup row that
                    // has been removed.
                    oRelTables = new cRelTables(activeconn);
                    s_msg = oRelTables.Save_t257malepkt_i_kurve_delete(ref ds_object);
                    if (s_msg != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);

                    DataTable dt = ds_object.Tables["t256kurve_maler"];

                    // Registered right before DeleteFromTable, which sends each deleted row's
                    // objectid through the key parameter.
                    Set_t256kurve_maler_DeleteCommand();

                    s_msg = activeconn.DeleteFromTable(dt);
                    if (s_msg != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                    }
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_msg = ex.Message;
            }

            return s_msg;
        }

        /// <summary>
        /// Metoden for å hente tilstandsnavnet.
        /// </summary>
        /// <param name="conn">
        /// DatabaseHandler som benyttes.
        /// </param>
        /// <param name="s_tilst">
        /// Tilstand det skal hentes målepunktnavn for.
        /// </param>
        public static string getMalePktNavn(CommonLibraries.DatabaseManager.DatabaseHandler conn, 
            string s_tilst)
        {
            // Returns the description of the state whose objectid is given, or an empty string.
            string s_msg = "OK";
            string s_name = "";

            try
            {
                // The id goes through SqlNumber, so unreadable input selects no row. The isyNvl
                // wrapper gives a fallback text instead of a null description.
                s_msg = conn.GetText("select " + FDVLib.isyDBC.isyNvl("beskrivelse", "''") +
                    " from t160tilstander where objectid = " + SqlNumber(s_tilst), ref s_name);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                // On a database error the message only reaches s_msg, which is not returned. The
                // caller still gets s_name, which stays empty unless GetText set it.
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(ex);
            }

            // The result is used as the series name when InsertDataIntoChartTable passes it to
            // cCalculateValues.
            return s_name;
        }

        /// <summary>
        /// Metoden legger inn damprofilen
        /// </summary>
        private string AddDamProfile(CommonLibraries.DatabaseManager.DatabaseHandler conn,
            double dbl_initX, double dbl_initY, double dbl_initZ, DateTime dt_initDate,
            string s_charttype, string s_profilkurvetype,
            string s_nullpunktX, string s_nullpunktY, string s_nullpunktZ)
        {
            // Writes one dam profile point straight into the database table chartdata and returns
            // "OK" or an error text.
            string s_msg = "OK";
            double dbl_nullpunktX = 0;
            double dbl_nullpunktY = 0;
            double dbl_nullpunktZ = 0;

            double d_new_X = 0;
            double d_new_Y = 0;

            try
            {
                if (s_nullpunktX != null && s_nullpunktX.Trim() != string.Empty)
                    dbl_nullpunktX = System.Convert.ToDouble(s_nullpunktX);

                if (s_nullpunktY != null && s_nullpunktY.Trim() != string.Empty)
                    dbl_nullpunktY = System.Convert.ToDouble(s_nullpunktY);

                if (s_nullpunktZ != null && s_nullpunktZ.Trim() != string.Empty)
                    dbl_nullpunktZ = System.Convert.ToDouble(s_nullpunktZ);

                // Each chart type picks two of the three coordinates and shifts them by their zero
                // points. For example, a SNIT chart with initX 105.5, zero point X 100, initZ 42
                // and zero point Z 40 gives the point (5.5, 2). Any other type leaves both values
                // at 0.
                if (s_charttype == "SNIT")
                {
                    d_new_X = dbl_initX - dbl_nullpunktX;
                    d_new_Y = dbl_initZ - dbl_nullpunktZ;
                }
                else if (s_charttype == "OPPR")
                {
                    d_new_X = dbl_initY - dbl_nullpunktY;
                    d_new_Y = dbl_initZ - dbl_nullpunktZ;
                }
                else if (s_charttype == "PLAN")
                {
                    d_new_X = dbl_initX - dbl_nullpunktX;
                    d_new_Y = dbl_initY - dbl_nullpunktY;
                }

                // When the profile curve type is "2", the point is computed but not stored, and
                // the method still returns "OK".
                if (s_profilkurvetype != "2")
                {
                    // --> Logikk for damprofil
                    conn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, " +
                        "curvename, serieno) values (?, ?, ?, ?, ?)");

                    conn.NewParameterValue("Insert", "x_axe", "double", 0, d_new_X);
                    conn.NewParameterValue("Insert", "x_timeaxe", "date", 0, dt_initDate);
                    conn.NewParameterValue("Insert", "y_axe", "double", 0, d_new_Y);
                    // The curve name comes from the application's message text for the key
                    // "DAMPROFILE", so it follows that text and not a fixed string.
                    conn.NewParameterValue("Insert", "curvename", "varchar2", 255, FDVLib.cJTApplicationText.GetUserMessage("DAMPROFILE"));
                    conn.NewParameterValue("Insert", "serieno", "int", 0, "999");

                    int antl_rader = -1;
                    // A non-OK result is thrown as a plain Exception and comes back as the
                    // returned message.
                    s_msg = conn.ExecuteInsertSQL(ref antl_rader);
                    if (s_msg != "OK")
                    {
                        throw new System.Exception(s_msg);
                    }
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_msg = ex.Message;
            }

            return s_msg;
        }

        /// <summary>
        /// Metoden nullstiller aksen.
        /// </summary>
        private string ZeroAdjustPoints(CommonLibraries.DatabaseManager.DatabaseHandler conn,
            string s_xmin, string s_xmax, string s_ymin, string s_ymax,
            string s_zmin, string s_zmax, string s_charttype)
        {
            // Shifts every chartdata row so that the chosen minimum of each chart axis becomes
            // zero. The new values are written back row by row.
            string s_msg = "OK";

            string s_x_ajust = string.Empty;
            string s_y_ajust = string.Empty;
            string s_min_x_axe = string.Empty;
            string s_max_x_axe = string.Empty;
            string s_min_y_axe = string.Empty;
            string s_max_y_axe = string.Empty;

            double d_x_ajust = 0;
            double d_y_ajust = 0;

            try
            {
                #region Hente min og maks for x-aksen og y-aksen
                // The minima and maxima cover the whole chartdata table. InsertDataIntoChartTable
                // has just emptied and refilled it, so they are this chart's values, including any
                // dam profile points.
                s_msg = conn.GetText("select min(x_axe) from chartdata", ref s_min_x_axe);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                s_msg = conn.GetText("select max(x_axe) from chartdata", ref s_max_x_axe);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                s_msg = conn.GetText("select min(y_axe) from chartdata", ref s_min_y_axe);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                s_msg = conn.GetText("select max(y_axe) from chartdata", ref s_max_y_axe);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }
                #endregion

                // Hvis minimumsverdi er satt, hentes denne, hvis ikke blir minimumsverdien i datasettet default
                #region Nullpunktsjustering for X-aksen
                if (s_charttype == "SNIT")
                {
                    // In every branch, when the tested minimum setting holds a positive number,
                    // the offset comes from a configured setting. Otherwise the data minimum is
                    // used. For example, an empty xmin and a data minimum of 120.4 give an x
                    // offset of 120.4.
                    if (s_xmin != null && s_xmin.Trim() != string.Empty && System.Convert.ToDouble(s_xmin) > 0)
                    {
                        s_x_ajust = s_xmin;
                    }
                    else
                    {
                        s_x_ajust = s_min_x_axe;
                    }

                    if (s_xmax != null && s_xmax.Trim() != string.Empty)
                    {
                        System.Convert.ToDouble(s_xmax);
                    }

                    if (s_ymin != null && s_ymin.Trim() != string.Empty && System.Convert.ToDouble(s_ymin) > 0)
                    {
                        // For SNIT the chart's y values are Z coordinates, as in AddDamProfile, so
                        // the configured offset is the z setting.
                        s_y_ajust = s_zmin;
                    }
                    else
                    {
                        s_y_ajust = s_min_y_axe;
                    }

                    if (s_ymax != null && s_ymax.Trim() != string.Empty && System.Convert.ToDouble(s_ymax) > 0)
                    {
                    }
                }
                #endregion

                #region Nullpunktsjustering for Y-aksen
                else if (s_charttype == "OPPR")
                {
                    if (s_xmin != null && s_xmin.Trim() != string.Empty && System.Convert.ToDouble(s_xmin) > 0)
                    {
                        // For OPPR the chart's x values are Y coordinates and its y values are Z
                        // coordinates, as in AddDamProfile, so the configured offsets come from
                        // the y and z settings.
                        s_x_ajust = s_ymin;
                    }
                    else
                    {
                        s_x_ajust = s_min_x_axe;
                    }

                    if (s_xmax != null && s_xmax.Trim() != string.Empty)
                    {
                        System.Convert.ToDouble(s_xmax);
                    }

                    if (s_ymin != null && s_ymin.Trim() != string.Empty && System.Convert.ToDouble(s_ymin) > 0)
                    {
                        s_y_ajust = s_zmin;
                    }
                    else
                    {
                        s_y_ajust = s_min_y_axe;
                    }

                    if (s_ymax != null && s_ymax.Trim() != string.Empty && System.Convert.ToDouble(s_ymax) > 0)
                    {
                    }
                }
                #endregion

                #region Nullpunktsjustering for plan - X-aksen = Y-aksen
                else if (s_charttype == "PLAN")
                {
                    // For PLAN the chart shows X against Y, so the x and y settings are used
                    // directly.
                    if (s_xmin != null && s_xmin.Trim() != string.Empty && System.Convert.ToDouble(s_xmin) > 0)
                    {
                        s_x_ajust = s_xmin;
                    }
                    else
                    {
                        s_x_ajust = s_min_x_axe;
                    }

                    if (s_xmax != null && s_xmax.Trim() != string.Empty)
                    {
                        System.Convert.ToDouble(s_xmax);
                    }

                    if (s_ymin != null && s_ymin.Trim() != string.Empty && System.Convert.ToDouble(s_ymin) > 0)
                    {
                        s_y_ajust = s_ymin;
                    }
                    else
                    {
                        s_y_ajust = s_min_y_axe;
                    }

                    if (s_ymax != null && s_ymax.Trim() != string.Empty)
                    {
                        System.Convert.ToDouble(s_ymax);
                    }
                }
                #endregion

                // Only the three branches above fill these strings, and InsertDataIntoChartTable
                // calls this method only for those three chart types.
                d_x_ajust = System.Convert.ToDouble(s_x_ajust);
                d_y_ajust = System.Convert.ToDouble(s_y_ajust);

                //Vil så oppdatere koordinatene
                DataSet ds_coordinates = new DataSet();
                // The rows are read into a separate DataSet so they keep their original values.
                // The update command needs those old values to find each database row.
                s_msg = conn.GetDataSet(ds_coordinates, "chartdata", "select " +
                    "x_axe, y_axe, x_timeaxe, serieno, curvename, markerkind from chartdata");
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                DataTable dt = ds_coordinates.Tables["chartdata"];

                string s_x_axe_value = string.Empty;
                string s_y_axe_value = string.Empty;
                string s_markerkind = string.Empty;
                string s_serieno = string.Empty;
                string s_curvename = string.Empty;
                string s_x_time = string.Empty;

                double d_x_axe_value = 0;
                double d_y_axe_value = 0;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];

                    s_x_axe_value = dr["x_axe"].ToString();
                    s_y_axe_value = dr["y_axe"].ToString();
                    s_serieno = dr["serieno"].ToString();
                    s_x_time = dr["x_timeaxe"].ToString();
                    s_curvename = dr["curvename"].ToString();
                    s_markerkind = dr["markerkind"].ToString();

                    // Every row needs both an x and a y value. One empty coordinate stops the
                    // whole adjustment with the InvalidCoordinate text, and rows already written
                    // stay shifted.
                    if (s_x_axe_value != null && s_x_axe_value.Trim() != string.Empty &&
                        s_y_axe_value != null && s_y_axe_value.Trim() != string.Empty)
                    {
                        // Each value is shifted by the offset. With an x offset of 120.4, a row at
                        // 125.4 is written back as 5.0.
                        d_x_axe_value = System.Convert.ToDouble(s_x_axe_value) - d_x_ajust;
                        d_y_axe_value = System.Convert.ToDouble(s_y_axe_value) - d_y_ajust;
                    }
                    else
                    {
                        // Betyr at tilstanden har feil format på koordinatene X-, Y- eller Z-akse
                        throw new System.Exception(FDVLib.cJTApplicationText.GetUserMessage("InvalidCoordinate"));
                    }
                    
                    dr["x_axe"] = d_x_axe_value;
                    dr["y_axe"] = d_y_axe_value;

                    // The command is registered on activeconn while UpdateTable runs on conn. This
                    // works because the caller passes activeconn as conn.
                    Set_chartdata_UpdateCommand();
                    
                    // UpdateTable is called once per row, so each row is sent right after it is
                    // changed.
                    s_msg = conn.UpdateTable(dt);
                    if (s_msg != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                    }
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_msg = ex.Message;
            }

            return s_msg;
        }

        /// <summary>
        /// Metoden regner ut vinkel mellom punktene og nullaksen
        /// </summary>
        /// <param name="dbl_vinkel">
        /// Vinkelen som returneres
        /// </param>
        /// <param name="s_center">
        /// Sentrum for utregningen.
        /// </param>
        /// <returns>
        /// "OK" eller feilmelding.
        /// </returns>
        public string SetAngle(ref double dbl_vinkel, string s_center)
        {
            // Computes a rotation angle for the loaded chart and returns "OK" or an error text.
            // GetData must have loaded the chart first.
            string s_msg = "OK";

            try
            {
                string s_tilst;
                int i_objid;
                int t_pos = 0;
                string s_center_nav = s_center;

                DataSet dsTemp = new DataSet();

                // An empty or missing center means the angle is averaged over all measure points
                // of the chart. Any other value is taken as the objectid of a single center state.
                if (s_center_nav == null || s_center_nav.Trim() == string.Empty)
                    s_center_nav = "0";

                // The first setup row must exist and hold a uts_objectid. If there is no row, or
                // the value is DBNull, an exception is thrown and its text is returned.
                i_objid = System.Convert.ToInt32(ds_object.Tables["t256kurve_maler"].Rows[0]["uts_objectid"]);

                if (s_center_nav == "0")
                {
                    DataTable dt = ds_object.Tables["t257malepkt_i_kurve"];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each measure point's state id selects its initial coordinates. Missing
                        // coordinates are read as 0 through isyNvl, and the paramnr column is read
                        // with them.
                        s_tilst = dt.Rows[i]["tilst_objectid"].ToString();

                        if (dsTemp.Tables["t160_initcoord"] != null)
                            dsTemp.Tables["t160_initcoord"].Clear();
                        s_msg = activeconn.GetDataSet(dsTemp, "t160_initcoord", "select " +
                            FDVLib.isyDBC.isyNvl("init_x", "0") + " init_x, " +
                            FDVLib.isyDBC.isyNvl("init_y", "0") + " init_y, " +
                            FDVLib.isyDBC.isyNvl("init_z", "0") + " init_z, " +
                                        "paramnr from t160tilstander where " + 
                                                            "objectid = " + SqlNumber(s_tilst));
                        if (s_msg != "OK")
                        {
                            throw new System.Exception(s_msg);
                        }

                        // dbl_vinkel is not reset here, so the caller must pass in 0 for a true
                        // average. dsTemp's coordinate table is cleared before each point's fill.
                        dbl_vinkel = dbl_vinkel + calc.vinkel(ref dsTemp, i_objid, s_tilst);

                        t_pos += 1;
                    }

                    // The average is rounded to whole units. For example, angles of 10.2, 11.0 and
                    // 12.1 add up to 33.3, and 33.3 / 3 = 11.1 rounds to 11. With no measure
                    // points the angle passed in is returned unchanged.
                    if (t_pos > 0)
                    {
                        // Math.Round with 0 digits rounds halves to the nearest even number, so
                        // 12.5 becomes 12 and 13.5 becomes 14.
                        dbl_vinkel = System.Math.Round(dbl_vinkel / t_pos, 0);
                    }
                }
                else
                {
                    s_msg = activeconn.GetDataSet(dsTemp, "t160_initcoord", "select " +
                        FDVLib.isyDBC.isyNvl("init_x", "0") + " init_x, " +
                        FDVLib.isyDBC.isyNvl("init_y", "0") + " init_y, " +
                        FDVLib.isyDBC.isyNvl("init_z", "0") + " init_z, " +
                                    "paramnr from t160tilstander where objectid = " + SqlNumber(s_center_nav));
                    if (s_msg != "OK")
                    {
                        throw new System.Exception(s_msg);
                    }

                    // With a fixed center, the single angle replaces whatever value the caller
                    // passed in rather than being added to it.
                    dbl_vinkel = calc.vinkel(ref dsTemp, i_objid, s_center_nav);
                    dbl_vinkel = System.Math.Round(dbl_vinkel, 0);
                }
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_msg = ex.Message;
            }

            return s_msg;
        }

        /// <summary>
        /// Metoden fyller chartdata-tabellen med verdier for målepunktene i kurven
        /// og returnerer oppsettet for kurven.
        /// </summary>
        /// <returns>
        /// "OK" eller feilmelding.
        /// </returns>
        public string InsertDataIntoChartTable(ref DataSet ds,
            ref string s_charttype,
            ref string s_charttitle,
            ref string s_en_serie_pr_aar,
            ref int i_aar_mellom_serier,
            ref string s_zmax, ref string s_zmin,
            ref string s_ztext,
            ref string s_ymax, ref string s_ymin,
            ref string s_ytext,
            ref string s_xmax, ref string s_xmin,
            ref string s_xtext,
            ref string s_ysekmax, ref string s_ysekmin,
            ref string s_ysektext,
            ref string s_visdamprofil,
            ref string s_orderby,
            ref string s_damprofilbetweendates,
            ref int i_interval,
            ref int i_profiletoyear,
            ref int i_profilefromyear,
            ref string s_malestakk,
            ref string s_overgrense,
            ref string s_nedregrense,
            ref string s_visgrense,
            ref string s_scroll_xakse,
            ref string s_scroll_yakse,
            ref string s_zoom_xakse,
            ref string s_zoom_yakse,
            ref string s_enhet_tidsakse,
            ref string s_format_tidsakse)
        {
            // Rebuilds chartdata in the database for the chart held in ds and passes the chart's
            // display settings back through the ref parameters. ds must already hold
            // t256kurve_maler, whose first row is used, and t257malepkt_i_kurve, as loaded by
            // GetData.
            string s_msg = "OK";

            try
            {
                DataTable dtDet;
                DataTable dtVerdier;
                DataTable dt_tilstnavn = new DataTable();
                DataTable dt_sort = new DataTable();

                DataRow dr;
                
                string sUTSOjId = string.Empty;

                // Målepunktinformasjon
                string sSerieNr = string.Empty;
                string sAnalyseNavn = string.Empty;
                string sMarkerKind = string.Empty;
                string sMalPktObjectid = string.Empty;
                string sMalingsretning = string.Empty;

                string sNullpunktX = string.Empty;
                string sNullpunktY = string.Empty;
                string sNullpunktZ = string.Empty;

                string sDatoFra = string.Empty;
                string sDatoTil = string.Empty;

                string sEnMalingPrMnd = string.Empty;

                string sVinkelFraKartX = string.Empty;
                string sNullJusterPunkt = string.Empty;

                string sProfilKurveType = string.Empty;

                DateTime dt_datefrom;
                DateTime dt_dateto;

                // Marks the first measure point with readings in a VMOL or SMOV chart. That
                // point's readings become the reference table, and later points are computed
                // against it.
                bool b_nomatter2 = true;

                // Sletter eksisterende data i chartdata tabellen
                string s_sql = "delete from chartdata";
                // Every row in chartdata is deleted, whichever chart wrote it, before this chart's
                // values are written. The table holds one chart's data at a time.
                activeconn.NewDeleteCommand(s_sql);

                int i_antl_rows = 0;
                s_msg = activeconn.ExecuteDeleteSQL(ref i_antl_rows);
                if (s_msg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_msg);
                }

                // Only the first setup row is read. The ref outputs are filled from it as text in
                // the current culture.
                dr = ds.Tables["t256kurve_maler"].Rows[0];
                s_charttype = dr["type"].ToString();
                s_charttitle = dr["kurvenavn"].ToString();
                sUTSOjId = dr["uts_objectid"].ToString();
                sDatoFra = dr["fra_dato"].ToString();
                sDatoTil = dr["til_dato"].ToString();
                sVinkelFraKartX = dr["vinkelfrakartx"].ToString();
                sNullJusterPunkt = dr["nulljusterpunkt"].ToString();
                s_malestakk = dr["malestakk"].ToString();
                sNullpunktX = dr["nullpunktx"].ToString();
                sNullpunktY = dr["nullpunkty"].ToString();
                sNullpunktZ = dr["nullpunktz"].ToString();
                s_en_serie_pr_aar = dr["enserieprar"].ToString();
                sEnMalingPrMnd = dr["enmalingprmnd"].ToString();
                sProfilKurveType = dr["profilkurvetype"].ToString();

                s_overgrense = dr["ovre_grense"].ToString();
                s_nedregrense = dr["nedre_grense"].ToString();
                s_visgrense = dr["VisGrenser"].ToString();

                s_zmax = dr["zmaks"].ToString();
                s_zmin = dr["zmin"].ToString();
                s_ztext = dr["ztekst"].ToString();
                s_ymax = dr["ymaks"].ToString();
                s_ymin = dr["ymin"].ToString();
                s_ytext = dr["ytekst"].ToString();
                s_xmax = dr["xmaks"].ToString();
                s_xmin = dr["xmin"].ToString();
                s_xtext = dr["xtekst"].ToString();
                s_ysekmax = dr["ysekmaks"].ToString();
                s_ysekmin = dr["ysekmin"].ToString();
                s_ysektext = dr["ysektekst"].ToString();
                s_visdamprofil = dr["visdefprofil"].ToString();
                s_damprofilbetweendates = dr["visdefprofilmaling"].ToString();
                s_orderby = dr["profilsortering"].ToString();
                s_scroll_xakse = dr["SCROLL_XAKSE"].ToString();
                s_scroll_yakse = dr["SCROLL_YAKSE"].ToString();
                s_zoom_xakse = dr["ZOOM_XAKSE"].ToString();
                s_zoom_yakse = dr["ZOOM_YAKSE"].ToString();
                s_enhet_tidsakse = dr["ENHET_TIDSAKSE"].ToString();
                s_format_tidsakse = dr["FORMAT_TIDSAKSE"].ToString();

                // A null or unreadable interval or year gives 0 instead of an exception.
                if (!System.Int32.TryParse(dr["intprofil"].ToString(), out i_interval))
                    i_interval = 0;

                if (!System.Int32.TryParse(dr["FRAARPROFIL"].ToString(), out i_profilefromyear))
                    i_profilefromyear = 0;

                if (!System.Int32.TryParse(dr["tilarprofil"].ToString(), out i_profiletoyear))
                    i_profiletoyear = 0;

                // This is converted directly. The select gives AARMELLOMSERIER a fallback through
                // isyNvl, so a null in the database does not reach this line.
                i_aar_mellom_serier = System.Convert.ToInt32(dr["AARMELLOMSERIER"]);

                // An empty from-date falls back to a fixed early date written as day.month.year,
                // and an empty to-date falls back to today. Convert.ToDateTime reads both with the
                // current culture.
                if (sDatoFra == null || (sDatoFra != null && sDatoFra.Trim() == string.Empty))
                    sDatoFra = "01.01.1950";

                if (sDatoTil == null || (sDatoTil != null && sDatoTil.Trim() == string.Empty))
                    sDatoTil = System.DateTime.Today.ToString();

                dt_datefrom = System.Convert.ToDateTime(sDatoFra);
                dt_dateto = System.Convert.ToDateTime(sDatoTil);

                dtDet = ds.Tables["t257malepkt_i_kurve"];

                // The measure points are handled in serienr order, the order in which GetData
                // loaded them.
                for (int c = 0; c < dtDet.Rows.Count; c++)
                {
                    dr = dtDet.Rows[c];
                    
                    sMalPktObjectid = dr["tilst_objectid"].ToString();
                    sSerieNr = dr["serienr"].ToString();
                    sMalingsretning = dr["akse"].ToString();
                    sMarkerKind = dr["markerkind"].ToString();

                    sAnalyseNavn = getMalePktNavn(activeconn, sMalPktObjectid);

                    // This replaces the readings table contents with this point's readings in the
                    // date range. Fetch errors are only shown to the user, so a failed point shows
                    // up as an empty table and is skipped.
                    GetMeasurePointDataForChart(activeconn, ref ds, sMalPktObjectid, dt_datefrom, dt_dateto);

                    dtVerdier = ds.Tables["t161tilstander_verdi_chart"];
                    // Points with no readings in the range add nothing to the chart, and for VMOL
                    // and SMOV they cannot become the reference.
                    if (dtVerdier.Rows.Count > 0)
                    {
                        if (s_charttype == "RELS" || s_charttype == "TRDF" ||
                            s_charttype == "SNIT" || s_charttype == "OPPR" ||
                            s_charttype == "PLAN")
                        {
                            // For these five types, cCalculateValues works out the chart values
                            // from the readings and the setup. dt_sort is passed along and stays
                            // an empty table for these types.
                            s_msg = calc.CalculateAndInsertValues(sAnalyseNavn, sSerieNr, s_charttype,
                                sMalPktObjectid, sUTSOjId, sMalingsretning, sVinkelFraKartX,
                                s_malestakk, sNullpunktX, sNullpunktY, sNullpunktZ,
                                sEnMalingPrMnd, sProfilKurveType, sMarkerKind,
                                ref dtVerdier,
                                ref dt_sort);

                            if (s_msg != "OK")
                            {
                                throw new System.Exception(s_msg);
                            }

                            // The dam profile point uses the initial coordinates left by the
                            // CalculateAndInsertValues call just above, so it must follow that
                            // call. It adds one point per measure point that has readings.
                            if (s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "PLAN")
                            {
                                if (s_visdamprofil == "J")
                                {
                                    //Først hentes initverdi for tilstand som kan brukes for beregning av damprofil
                                    s_msg = AddDamProfile(activeconn, calc.InitNewX, calc.InitNewY, calc.InitNewZ, calc.InitDate,
                                        s_charttype, sProfilKurveType, sNullpunktX, sNullpunktY, sNullpunktZ);
                                    if (s_msg != "OK")
                                    {
                                        throw new System.Exception(s_msg);
                                    }
                                }
                            }
                        }
                        else if (s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK" ||
                            s_charttype == "VOGP" || s_charttype == "LOGN" || s_charttype == "VOGL" ||
                            s_charttype == "VLON" || s_charttype == "VLON")
                        {
                            // These types store the readings under the point's name, series and
                            // marker without the coordinate calculation.
                            s_msg = calc.InsertValues(sAnalyseNavn, sSerieNr, sMarkerKind,
                                ref dtVerdier);
                            if (s_msg != "OK")
                            {
                                throw new System.Exception(s_msg);
                            }
                        }
                        else if (s_charttype == "VMOL" || s_charttype == "SMOV")
                        {
                            if (b_nomatter2)
                            {
                                // The reference readings are copied because the next
                                // GetMeasurePointDataForChart call clears the shared readings
                                // table. The reference point itself is not charted.
                                dt_sort = dtVerdier.Copy();
                                b_nomatter2 = false;
                            }
                            else
                            {
                                // Each later point's readings are copied too and passed to
                                // cCalculateValues together with the reference copy. Chart types
                                // outside the listed groups write nothing.
                                dt_tilstnavn = dtVerdier.Copy();
                                s_msg = calc.CalculateAndInsertValues(sAnalyseNavn, sSerieNr, s_charttype,
                                    sMalPktObjectid, sUTSOjId, sMalingsretning, sVinkelFraKartX,
                                    s_malestakk, sNullpunktX, sNullpunktY, sNullpunktZ,
                                    sEnMalingPrMnd, sProfilKurveType, sMarkerKind,
                                    ref dt_tilstnavn,
                                    ref dt_sort);

                                if (s_msg != "OK")
                                {
                                    throw new System.Exception(s_msg);
                                }
                            }
                        }
                    }
                }

                #region Skaleringsjustering

                // The zero adjustment runs once, after all points and dam profile rows are in
                // chartdata, so its offsets take every row into account.
                if (s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "PLAN")
                {
                    if (sNullJusterPunkt == "J")
                    {
                        s_msg = ZeroAdjustPoints(activeconn, s_xmin, s_xmax, s_ymin, s_ymax,
                            s_zmin, s_zmax, s_charttype);
                        if (s_msg != "OK")
                        {
                            throw new System.Exception(s_msg);
                        }
                    }
                }
                #endregion
            }//End of try
            catch (CommonLibraries.DatabaseManager.DatabaseException exDb)
            {
                s_msg = exDb.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_msg = ex.Message;
            }

            return s_msg;
        }
    }
}
