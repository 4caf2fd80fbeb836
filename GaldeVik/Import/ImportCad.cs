/*
 * Carries one CAD drawing, keyed by its fsdraw id, through three background-worker stages that
 * share the rule rows loaded in the constructor. PerformScan reads the drawing's entities and
 * writes them to cadscan, once per parent row. PerformAnalyze copies recognised entities into
 * cadimport, ties texts and blocks to the polygons they lie in, and records status codes, messages
 * and action_flag. PerformImport writes the cadimport rows whose action_flag is not 0 into the
 * room, floor, building and land-area tables. Each stage reads what the previous one stored, so
 * they must run in that order, and failures are shown to the user at each public entry point.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Windows;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;

using FDVUserMessage;
using FDVLib;
using FDVSQL;

namespace GaldeVik.Import
{
    public class ImportCad
    {
        /// <summary>
        /// Building code of the current parent row. PerformAnalyze and PerformImport set it per
        /// row, and the room queries read it. A parent row without a probld_code column leaves the
        /// previous row's value in place.
        /// </summary>
        private string v_probld_code = "";
        /// <summary>
        /// Floor code of the current parent row, set and kept the same way as the building code
        /// above. Queries use it to tell this floor's rooms apart from rooms on other floors of the
        /// same building.
        /// </summary>
        private string v_probldfloor_code = "";
        /// <summary>
        /// First row of the drawing's CAD rule, with map_flag, floordrawing_flag and the drawing's
        /// cad_drawing_unit joined in from fsdraw. It supplies every layer, block and attribute
        /// name the analysis uses. It stays null when the drawing has no rule row, and any later
        /// lookup on it then throws.
        /// </summary>
        private DataRow rec_cadrule;
        /// <summary>
        /// First import-rule row for the drawing. Its prop_*_flag columns decide whether missing
        /// code-table entries are created and whether vanished rooms are deleted or only flagged.
        /// It stays null when no row matches.
        /// </summary>
        private DataRow rec_cadimprule;
        private string v_fsdraw_id;
        /// <summary>
        /// Room-code prefix set by PerformImport. Rooms whose code does not start with it are sent
        /// to the removal branch instead of being imported.
        /// </summary>
        private object romfilter;
        private string drawingname;
        /// <summary>
        /// Drawing unit passed in by the caller and stored on every cadscan row. The later rescale
        /// reads the stored column, not this field.
        /// </summary>
        private double drawingunit;
        /// <summary>
        /// Property code taken from a parent row that has pro_code but no building and floor pair.
        /// The site analysis and the land-area import compare existing buildings and areas against
        /// it.
        /// </summary>
        private string proCode = "";
        /// <summary>
        /// Controls which room identifiers count. Text identifiers are tested against ('T','TB')
        /// and blocks against ('B','TB'), and the value is pasted into queries as a constant, so it
        /// switches whole union branches on or off. It defaults to TB when the rule leaves it
        /// empty.
        /// </summary>
        private string room_ident_type = "";
        /// <summary>
        /// Same switch as the room value, applied to the building code and description texts in the
        /// site drawing queries.
        /// </summary>
        private string bld_ident_type = "";
        /// <summary>
        /// Rows of key columns from the caller. Each row is one target, a floor or a property, and
        /// the scan writes one copy of every entity per row.
        /// </summary>
        private DataTable parenttable;
        private BackgroundWorker worker;
        /// <summary>
        /// Event args of the running DoWork handler. Every stage sets Cancel on it when the worker
        /// reports a pending cancellation.
        /// </summary>
        private DoWorkEventArgs worker_events;
        /// <summary>
        /// Created only when cStartData.JTDebug is J. It collects every scanned entity for the XML
        /// dump at the end of the scan.
        /// </summary>
        private DataTable debugtable = null;

        /// <summary>
        /// Stores the caller's values and loads both rule rows at once, so the object is ready for
        /// any stage. A database error in either query throws DatabaseException out of the
        /// constructor, and nothing here catches it.
        /// </summary>
        public ImportCad(string in_fsdraw_id, string in_drawingname, double in_drawingunit, DataTable in_parenttable, BackgroundWorker in_worker, DoWorkEventArgs e)
        {
            v_fsdraw_id = in_fsdraw_id;
            drawingname = in_drawingname;
            drawingunit = in_drawingunit;
            parenttable = in_parenttable;
            worker = in_worker;
            worker_events = e;

            // hent global CAD-regel for tegningen
            DataTable dtRule = HelpClasses.GetDataTable("select cadrule.*, " + isyDBC.isyNvl("fsdraw.map_flag", "0") + " map_flag, " + isyDBC.isyNvl("fsdraw.floordrawing_flag", "0") + " floordrawing_flag, fsdraw.cad_drawing_unit from cadrule, fsdraw where cadrule.cadrule_id = fsdraw.cadrule_id and fsdraw.fsdraw_id = " + v_fsdraw_id);
            // GetDataTable reports its outcome through HelpClasses.ResultMessage rather than by
            // throwing. The status therefore has to be read right after the call, before another
            // helper call replaces it.
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            // Only the first rule row is taken. With no row, rec_cadrule stays null and both
            // identifier types keep their initial empty strings.
            if (dtRule.Rows.Count > 0)
            {
                rec_cadrule = dtRule.Rows[0];
                room_ident_type = rec_cadrule["room_ident_type"].ToString();
                // An empty room_ident_type becomes TB, which lets both text and block identifiers
                // through every query that tests the type.
                if (room_ident_type.Length == 0)
                {
                    room_ident_type = "TB";
                }
                bld_ident_type = rec_cadrule["bld_ident_type"].ToString();
                // Building identifiers get the same TB default, which the site drawing queries
                // use.
                if (bld_ident_type.Length == 0)
                {
                    bld_ident_type = "TB";
                }
            }

            // hent importregel for tegningen
            DataTable dtImpRule = HelpClasses.GetDataTable("select * from cadimprule where cadimprule_id in (select cadimprule_id from fsdraw where fsdraw_id = " + v_fsdraw_id + ")");
            // The import rule is found through the drawing's cadimprule_id. The IN subquery yields
            // no row, not an error, when the drawing has none.
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            if (dtImpRule.Rows.Count > 0)
            {
                rec_cadimprule = dtImpRule.Rows[0];
            }
        }

        // ********************************************************************************
        // A N A L Y S E    T E G N I N G E N  
        // m.h.p.  G E O M E T R I E N E
        // ********************************************************************************
        #region ANALYSE TEGNINGEN
        // Finn de objektene som er spesifisert i global CAD-regel
        private IList<CadEntityInfo> Analyze(string drawingname)
        {
            // Opens the drawing through DrawingModel with the drawing id and file name, runs an
            // Analyzer over it and returns the Analyzer's Results list as is. PerformScan then
            // turns each entry into a cadscan row.
            IList<CadEntityInfo> result = null;
            // lag en ny modell og åpne tegningen
            DrawingModel foundDocument = new DrawingModel();
            foundDocument.Open(v_fsdraw_id, drawingname);
            // hvis vi klarte å åpne opp tegningen
            if (foundDocument != null)
            {
                // lag en analysator for tegningen
                Analyzer analyzer = new Analyzer(foundDocument);
                // og analyser den
                analyzer.Analyze();

                // kopier ut resultatene
                result = analyzer.Results;
            }
            return result;
        }
        #endregion ANALYSE TEGNINGEN

        // ********************************************************************************
        // H E N T   I N N   T E G N I N G E N
        // ********************************************************************************
        #region HENT INN TEGNING
        public object PerformScan()
        {
            // Holds the last status string. The method returns it even after a caught exception,
            // so a failed sequence lookup or batch insert comes back as that error text. A general
            // exception leaves whatever value was last stored.
            string sMessage = "OK";

            try
            {
                // hent inn data fra CAD-tegningen til databasen
                worker.ReportProgress(110);

                // slett eksisterende data
                HelpClasses.RunDeleteCommand("delete from cadscan where fsdraw_id = " + v_fsdraw_id);

                // Cancellation is only checked between stages and per entity. By this point the
                // old cadscan rows for the drawing are already gone.
                if (worker.CancellationPending == true)
                {
                    worker_events.Cancel = true;
                }
                else
                {
                    // Progress values 110, 120 and 130 mark stage changes. During the row loop the
                    // same channel carries percentages in steps of 5, followed by 100 at the end.
                    worker.ReportProgress(120);
                    // A null list from Analyze would fail at info.Count below and end in the
                    // general catch.
                    IList<CadEntityInfo> info = Analyze(drawingname);
                    if (worker.CancellationPending == true)
                    {
                        worker_events.Cancel = true;
                    }
                    else
                    {
                        // for alle objektene som ble funnet, fremstill resultatet
                        // hent rekord til parentdatatable med hovednøkler for å knytte til fsdraw i databasen
                        worker.ReportProgress(130);
                        int n = info.Count;
                        // With no entities nothing is written and progress never reaches 100,
                        // although the old cadscan rows were still deleted.
                        if (n > 0)
                        {
                            // Rows are buffered in a table inside a DataSet because
                            // InsertIntoTable takes the set plus a table name. The buffer is
                            // flushed in batches rather than row by row.
                            DataSet dsSQL = new DataSet();
                            DataTable SQLDataTable = HelpClasses.CreateDataTable("cadscan");
                            dsSQL.Tables.Add(SQLDataTable);
                            // Total number of rows to write: parent rows times entities. For
                            // example, 2 floors and 500 entities give 1000. It is used only to
                            // turn the running count into a percentage.
                            int totrec = parenttable.Rows.Count * n;
                            int i = 0;
                            int j = 0;
                            // Next percentage at which a batch is flushed and progress is
                            // reported. It climbs 5, 10, 15 and so on.
                            int k = 5;

                            // Lag debug tabell
                            if (cStartData.JTDebug == "J")
                            {
                                debugtable = new DataTable("CadScan");
                                debugtable.Columns.Add(new DataColumn("CadObjectType", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("CadHandle", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("LegacyKey", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("Text", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("Area", typeof(double)));
                                debugtable.Columns.Add(new DataColumn("Length", typeof(double)));
                                debugtable.Columns.Add(new DataColumn("Layer", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("SequenceNo", typeof(int)));
                                debugtable.Columns.Add(new DataColumn("Attribute", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("X", typeof(double)));
                                debugtable.Columns.Add(new DataColumn("Y", typeof(double)));
                                debugtable.Columns.Add(new DataColumn("DrawingName", typeof(string)));
                                debugtable.Columns.Add(new DataColumn("DrawingUnit", typeof(double)));
                            }         
                            
                            // The outer loop runs over targets and the inner loop over entities.
                            // Each entity gets one cadscan row per parent row, carrying that row's
                            // keys, so the same drawing handle appears once for each target.
                            foreach (DataRow dr in parenttable.Rows)
                            {
                                foreach (CadEntityInfo cadup in info)
                                {
                                    // After cancellation is requested, no more rows are built.
                                    // Both loops still run to their end, and the final flush below
                                    // still writes whatever is buffered.
                                    if (worker.CancellationPending == true)
                                    {
                                        worker_events.Cancel = true;
                                    }
                                    else
                                    {
                                        DataRow newrow = SQLDataTable.NewRow();
                                        int new_cadscan_id = 0;
                                        // Each row draws its own cadscan_id from CADSCAN_SEQ. A
                                        // non-OK status aborts the scan through DatabaseException,
                                        // and batches already flushed stay in the table.
                                        sMessage = ActiveDatabase.DatabaseHandler.NextSequenceId(ref new_cadscan_id, "CADSCAN_SEQ");
                                        if (sMessage != "OK")
                                        {
                                            throw new DatabaseException(sMessage);
                                        }
                                        // ta med sekvensnummer som primærnøkkel og relasjonsnøkler til fsdraw-data
                                        newrow["cadscan_id"] = new_cadscan_id;
                                        newrow["fsdraw_id"] = v_fsdraw_id;
                                        // ta med nøkkelfelter fra parenttable
                                        if (dr.Table.Columns.Contains("pro_code"))
                                        {
                                            newrow["pro_code"] = dr["pro_code"];
                                        }
                                        if (dr.Table.Columns.Contains("probld_code"))
                                        {
                                            newrow["probld_code"] = dr["probld_code"];
                                        }
                                        if (dr.Table.Columns.Contains("probldfloor_code"))
                                        {
                                            newrow["probldfloor_code"] = dr["probldfloor_code"];
                                        }
                                        if (dr.Table.Columns.Contains("proland_code"))
                                        {
                                            newrow["proland_code"] = dr["proland_code"];
                                        }
                                        if (dr.Table.Columns.Contains("objid"))
                                        {
                                            newrow["objid"] = dr["objid"];
                                        }
                                        // sysdata i nedtrekket
                                        newrow["fsnav_node"] = "FENRIVIO";
                                        // User code and run time stamp every row. cad_drawing_name
                                        // and cad_drawing_unit repeat the constructor values so
                                        // later steps can read them per row.
                                        newrow["fsuser_code"] = cStartData.JTUser;
                                        newrow["date_run"] = DateTime.Now;
                                        newrow["cad_drawing_name"] = drawingname;
                                        newrow["cad_drawing_unit"] = drawingunit;
                                        // data fra tegningen
                                        newrow["cad_object_handle"] = !string.IsNullOrEmpty(cadup.CadHandle) ? (object)cadup.CadHandle : DBNull.Value;
                                        newrow["cad_entity_layer"] = !string.IsNullOrEmpty(cadup.Layer) ? (object)cadup.Layer : DBNull.Value;
                                        newrow["cad_entity_type"] = !string.IsNullOrEmpty(cadup.CadObjectType) ? (object)cadup.CadObjectType : DBNull.Value;
                                        newrow["cad_entity_attrib"] = !string.IsNullOrEmpty(cadup.Attribute) ? (object)cadup.Attribute : DBNull.Value;
                                        newrow["cad_entity_text"] = !string.IsNullOrEmpty(cadup.Text) ? (object)cadup.Text : DBNull.Value;
                                        // Nullable numbers are written only when they have a
                                        // value, otherwise DBNull. The analysis later treats
                                        // DBNull as 0 through length checks or nvl.
                                        newrow["cad_entity_sequence"] = cadup.SequenceNo.HasValue ? (object)cadup.SequenceNo : DBNull.Value;
                                        newrow["cad_entity_xpos"] = cadup.X.HasValue ? (object)cadup.X : DBNull.Value;
                                        newrow["cad_entity_ypos"] = cadup.Y.HasValue ? (object)cadup.Y : DBNull.Value;
                                        newrow["cad_entity_area"] = cadup.Area.HasValue ? (object)cadup.Area : DBNull.Value;
                                        newrow["cad_entity_length"] = cadup.Length.HasValue ? (object)cadup.Length : DBNull.Value;
                                        // ta med resultatet
                                        SQLDataTable.Rows.Add(newrow);
                                        // The flush test uses the count before this row is added.
                                        // With totrec 1000, the test first passes at i = 51 (5.1 >
                                        // 5), so rows 0 to 51 are written, progress 5 is reported
                                        // and k moves to 10. At most one flush happens per row,
                                        // even if one row crosses several steps.
                                        if ((((float)i / (float)totrec) * 100) > k)
                                        {
                                            worker.ReportProgress(k);
                                            k = k + 5;
                                            // j adds up the rows sent to the database, batch by
                                            // batch.
                                            j = j + SQLDataTable.Rows.Count;
                                            sMessage = HelpClasses.InsertIntoTable(dsSQL, "cadscan");
                                            if (sMessage != "OK")
                                            {
                                                throw new DatabaseException(sMessage);
                                            }
                                            // Clear empties the rows of every table in the set but
                                            // keeps the tables, so the next batch reuses the same
                                            // buffer.
                                            dsSQL.Clear();
                                        }
                                        i = i + 1;
                                    }
                                    // Skriv til debug tabell 
                                    if (cStartData.JTDebug == "J")
                                    {
                                        DataRow dtRow = debugtable.NewRow();
                                        if(cadup.CadObjectType != null)
                                            dtRow["CadObjectType"] = cadup.CadObjectType;
                                        if (cadup.CadHandle != null)
                                            dtRow["CadHandle"] = cadup.CadHandle;
                                        // LegacyKey is stored in its string form because the debug
                                        // column is typed string.
                                        if (cadup.LegacyKey != null)
                                            dtRow["LegacyKey"] = cadup.LegacyKey.ToString();
                                        if (cadup.Text != null)
                                            dtRow["Text"] = cadup.Text;
                                        if (cadup.Area != null)
                                            dtRow["Area"] = cadup.Area;
                                        if (cadup.Length != null)
                                            dtRow["Length"] = cadup.Length;
                                        if (cadup.Layer != null)
                                            dtRow["Layer"] = cadup.Layer;
                                        if (cadup.SequenceNo != null)
                                            dtRow["SequenceNo"] = cadup.SequenceNo;
                                        if (cadup.Attribute != null)
                                            dtRow["Attribute"] = cadup.Attribute;
                                        if (cadup.X != null)
                                            dtRow["X"] = cadup.X;
                                        if (cadup.Y != null)
                                            dtRow["Y"] = cadup.Y;
                                        if (cadup.DrawingName != null)
                                            dtRow["DrawingName"] = cadup.DrawingName;
                                        if (cadup.DrawingUnit != null)
                                            dtRow["DrawingUnit"] = cadup.DrawingUnit;
                                        
                                        debugtable.Rows.Add(dtRow);
                                    }

                                }
                            }

                            // Final flush for rows added after the last percentage step. It also
                            // runs when every row was already written, in which case it sends an
                            // empty batch.
                            j = j + SQLDataTable.Rows.Count;
                            sMessage = HelpClasses.InsertIntoTable(dsSQL, "cadscan");
                            if (sMessage != "OK")
                            {
                                throw new DatabaseException(sMessage);
                            }
                            dsSQL.Clear();
                            
                            if (worker.CancellationPending == true)
                            {
                                worker_events.Cancel = true;
                            }
                            else
                            {
                                // 100 is reported only when the run was not cancelled.
                                worker.ReportProgress(100);
                            }

                            // Skriv til fil 
                            if (cStartData.JTDebug == "J")
                            {
                                // The debug dump is written to a fixed path on the local disk.
                                debugtable.WriteXml(@"c:\temp\cadscan.xml");
                            }
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // Database failures show only their database message and are not rethrown, so the
                // worker finishes normally.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Any other exception goes to the shared exception handler instead of the plain
                // message box.
                cUserMessage.ExceptionHandling(e);
            }
            return sMessage;
        }
        #endregion HENT INN TEGNING

        // ********************************************************************************
        // F Y L  UT  T A B E L L E N   F -- C A D I M P O R T
        // ********************************************************************************
        #region FYLL UT TABELLEN CADIMPORT
        private string ToNumberString(object obj)
        {
            // Converts the value to text in the current culture, then swaps the decimal mark to
            // the one the database expects. With db_desimaltegn '.', the string 12,5 becomes 12.5;
            // with ',', the reverse happens. Used for the coordinates pasted into geometry text.
            string sVal = obj.ToString();
            if (cStartData.db_desimaltegn == "." && sVal.Contains(","))
            {
                sVal = sVal.Replace(",", ".");
            }
            if (cStartData.db_desimaltegn == "," && sVal.Contains("."))
            {
                sVal = sVal.Replace(".", ",");
            }
            return sVal;
        }
        // BELIGGENHETSKART
        public bool InsertIntoCadImportFloor()
        {
            // Builds cadimport for a floor drawing. It clears earlier cadblock and cadimport rows
            // for the drawing, lists every handle in cadscan that the rule recognises, then copies
            // each handle into cadimport with the provider-specific method. Errors are shown to
            // the user and not rethrown.
            bool b_found = false;
            List<string> errorlist = new List<string>();
            string sMessage = "OK";
            try
            {
                // slett først eksisterende data
                sMessage = HelpClasses.RunDeleteCommand("delete from cadblock where fsdraw_id = " + v_fsdraw_id);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                sMessage = HelpClasses.RunDeleteCommand("delete from cadimport where fsdraw_id = " + v_fsdraw_id);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // hent deretter entiteter fra cadscan som er kjent i global CAD-regel
                string sSQL =
                    // bta
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["floor_bta_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_CLOSED' " +
                    "and cad_entity_area <> 0 " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    //polylines kan ha areal null
                    "union all " +
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["floor_bta_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_OPEN' " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // nta
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_nta_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_CLOSED' " +
                    "and cad_entity_area <> 0 " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    // polylines kan ha areal null
                    "union all " +
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_nta_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_OPEN' " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // leieareal
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_lease_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_CLOSED' " +
                    "and cad_entity_area <> 0 " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    // polylines kan ha areal null
                    "union all " +
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_lease_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_OPEN' " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // romnumre i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + room_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // rombeskrivelse i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_desc_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + room_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // romfunksjon i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_astcls_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + room_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // romfunksjonstype i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_astclstype_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + room_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // romnavn og romspesifikasjon i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["room_astrspec_cap_unit_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + room_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // romblock
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_text = '" + rec_cadrule["room_block_name"].ToString() + "' " +
                    "and cad_entity_type = 'BLOCK' " +
                    "and '" + room_ident_type + "' in ('B', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
            "union all " +
            // romspesifikasjon blokk
            "select distinct(cad_object_handle) from cadscan " +
                "where cad_entity_text = '" + rec_cadrule["room_spec_block_name"].ToString() + "' " +
                    "and cad_entity_type = 'BLOCK' " +
                    "and '" + room_ident_type + "' in ('B', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " ";

                // The union returns one column of handles, one branch per rule entry. Closed
                // polylines need a nonzero area and open ones are taken at any area. Texts count
                // only when room_ident_type is T or TB, blocks only when it is B or TB. DISTINCT
                // applies per branch, so a handle matching two branches is listed, and copied,
                // twice.
                DataTable dtCad = new DataTable();
                // Unlike HelpClasses.GetDataTable, this handler returns its status string
                // directly, so no ResultMessage read is needed.
                sMessage = ActiveDatabase.DatabaseHandler.GetDataTable(dtCad, sSQL);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // nå har vi en liste med alle cad_object_handle som er identifisert i global CAD-regel
                // restriksjoner p.g.a. benyttede sql-er: kan bare ha 1 felt, må være geometridata foran identifikasjonsdata
                // område, objekt, romnr, romident, romblock, romblockspec
                // hent deretter hele datasettet for de gitte cad_object_handle og lagre disse i endelig tabell i databasen
                // cadimport
                int i = 0;
                int k = 5;
                // totrec is the handle count. With zero handles the loop does not run and no
                // progress is reported.
                int totrec = dtCad.Rows.Count;
                foreach (DataRow dr in dtCad.Rows)
                {
                    // For SQL Server, rows are built here in C#. On any other provider, one stored
                    // procedure call per handle does the copy inside the database.
                    if (cStartData.DBProvider == "SQLServer")
                    {
                        sMessage = InsertIntoCadImportForSQLServer(errorlist, sMessage, dr);
                    }
                    else
                    {
                        this.InsertIntoCadImportForOracle(out b_found, out sMessage, dr);
                    }

                    // Same 5 percent stepping as the scan, counted over handles instead of rows.
                    if ((((float)i / (float)totrec) * 100) > k)
                    {
                        worker.ReportProgress(k);
                        k = k + 5;
                    }
                    i = i + 1;
                }
            }
            catch (DatabaseException ex)
            {
                // Any failure ends the whole copy. Handles already copied stay in cadimport.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return b_found;
        }


        /// <summary>
        /// Passes the drawing id, the handle, the current time and the user to
        /// cad_util_gardeto.into_cadimport, which does the per-handle copy inside the database. It
        /// sets b_found to true, and the caller returns that value.
        /// </summary>
        private void InsertIntoCadImportForOracle(out bool b_found, out string sMessage, DataRow dr)
        {
            b_found = true;
            int inscom = 0;
            // bruk database til jobben
            ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("cad_util_gardeto.into_cadimport");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_fsdraw_id", "number", 0, v_fsdraw_id, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_cad_object_handle", "varchar2", 64, dr["cad_object_handle"].ToString(), "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "date_run", "date", 70, DateTime.Now, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_fsuser_code", "varchar2", 30, cStartData.JTUser, "In");
            sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref inscom);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
        }

        /// <summary>
        /// Copies one handle from cadscan into cadimport. Its vertex rows become a polygon or point
        /// geometry, area and length are rescaled by the drawing unit, and for blocks the attribute
        /// rows go to cadblock. It returns the incoming status unless an insert was run. A handle
        /// with no non-attribute rows writes nothing.
        /// </summary>
        private string InsertIntoCadImportForSQLServer(List<string> errorlist, string sMessage, DataRow dr)
        {
            // hent inn alle entiteter for et cad_object_handle. skulle være et område eller en romidentitet
            string sSQL2 =
                "select * from cadscan " +
                "where fsdraw_id = " + v_fsdraw_id + " " +
                "and cad_entity_type <> 'BLOCK_ATTRIB' " +
                "and cad_object_handle = '" + dr["cad_object_handle"].ToString() + "' " +
                "order by cad_entity_sequence";
            // BLOCK_ATTRIB rows are left out here because they share the block's handle; they are
            // read separately further down.
            DataTable dtCad2 = HelpClasses.GetDataTable(sSQL2);
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            if (dtCad2.Rows.Count > 0)
            {
                // finn data fra cadscan
                string cad_entity_type = dtCad2.Rows[0]["cad_entity_type"].ToString();
                DataRow dr2 = null;
                List<cad_entity> poly = new List<cad_entity>();
                foreach (DataRow loopVar in dtCad2.Rows)
                {
                    dr2 = loopVar;
                    // finn koordinater
                    cad_entity line = new cad_entity();
                    line.cad_entity_type = cad_entity_type;
                    // An empty coordinate becomes 0, so a missing position lands at the origin
                    // instead of stopping the import.
                    line.xpos = (dr2["cad_entity_xpos"].ToString().Length > 0) ? Convert.ToDouble(dr2["cad_entity_xpos"]) : 0;
                    line.ypos = (dr2["cad_entity_ypos"].ToString().Length > 0) ? Convert.ToDouble(dr2["cad_entity_ypos"]) : 0;
                    poly.Add(line);
                }
                // After the loop, dr2 holds the last row of the handle. All non-geometry columns
                // (layer, text, unit, link fields) are taken from it.
                if (dr2 != null)
                {
                    // bestem romblock eller tagg (text). er det romblock vil taggen være ''
                    string blockname = "";
                    string cad_entity_text = dr2["cad_entity_text"].ToString();
                    // hvis objektet er et romblock, sjekk i cadscan.cad_entity_text om det står romblocknavn
                    if (cad_entity_type == "BLOCK")
                    {
                        blockname = cad_entity_text;
                        cad_entity_text = "";
                    }
                    // bestem ut cad_drawing_unit
                    double rescale = 0;
                    if (dr2["cad_drawing_unit"].ToString().Length > 0 && dr2["cad_drawing_unit"].ToString() != "0")
                    {
                        rescale = Convert.ToDouble(dr2["cad_drawing_unit"]);
                    }
                    else if (rec_cadrule["cad_drawing_unit"].ToString().Length > 0 && rec_cadrule["cad_drawing_unit"].ToString() != "0")
                    {
                        rescale = Convert.ToDouble(rec_cadrule["cad_drawing_unit"]);
                    }
                    else if (rec_cadrule["map_flag"].ToString().Length > 0 && rec_cadrule["map_flag"].ToString() != "0")
                    {
                        rescale = 1;
                    }
                    else
                    {
                        rescale = 0.001;
                    }

                    // sett sammen cad_entity_shape
                    string cad_entity_shape = "";
                    string sInsert = "";
                    // Vertices are joined as 'x y, ' pairs and the first vertex is repeated to
                    // close the ring, for open polylines as well. Points (0,0), (10,0), (10,5)
                    // give POLYGON ((0 0, 10 0, 10 5, 0 0)). Coordinates are not rescaled, and
                    // SRID 0 is used.
                    if (cad_entity_type.StartsWith("POLY"))
                    {
                        string sPoints = "";
                        foreach (cad_entity pp in poly)
                        {
                            sPoints = sPoints + ToNumberString(pp.xpos) + " " + ToNumberString(pp.ypos) + ", ";
                        }
                        // legg til startpunktet for å lukke polygonet
                        sPoints = sPoints + ToNumberString(poly[0].xpos) + " " + ToNumberString(poly[0].ypos);
                        cad_entity_shape = "Geometry::STPolyFromText('POLYGON ((" + sPoints + "))', 0)";
                    }
                    else if (cad_entity_type.StartsWith("TEXT") || cad_entity_type == "BLOCK")
                    {
                        // for text så gis punktet av textens senterpunkt
                        string sPoints = ToNumberString(poly[0].xpos) + " " + ToNumberString(poly[0].ypos);
                        // Texts and blocks are stored as a point at the first row's position. Any
                        // other entity type gets no shape, and the insert then leaves out the
                        // geometry column.
                        cad_entity_shape = "Geometry::STPointFromText('POINT (" + sPoints + ")', 0)";
                    }
                    // Text values go in as literals with single quotes doubled. Area and length
                    // are the two ? placeholders, bound further down in the same order. The
                    // geometry is added as a SQL expression, not a parameter, and action_flag
                    // starts at 0.
                    sInsert = "insert into cadimport (fsdraw_id, cad_object_handle, cad_entity_type, cad_entity_layer, blockname, cad_entity_text, cad_entity_area, cad_entity_length, link_dwg_app, link_key, action_flag, date_run, fsuser_code" +
                        ((cad_entity_shape.Length > 0) ? ", geometry" : "") + ") values (" +
                        dr2["fsdraw_id"].ToString() + ", '" +
                        dr2["cad_object_handle"].ToString().Replace("'", "''") + "', '" +
                        dr2["cad_entity_type"].ToString().Replace("'", "''") + "', '" +
                        dr2["cad_entity_layer"].ToString().Replace("'", "''") + "', '" +
                        blockname.Replace("'", "''") + "', '" +
                        cad_entity_text.Replace("'", "''") + "', ?, ?, '" +
                        dr2["link_dwg_app"].ToString().Replace("'", "''") + "', '" +
                        dr2["link_key"].ToString().Replace("'", "''") + "', 0, getdate(), '" + cStartData.JTUser + "'" +
                        ((cad_entity_shape.Length > 0) ? ", " + cad_entity_shape : "") + ")";

                    // areal og lengde må skaleres med factor (i databasen må benyttet default areal være målestokk 1:1)
                    double cad_entity_area = 0;
                    if (dr2["cad_entity_area"].ToString().Length > 0)
                    {
                        // Area scales with the square of the factor and length scales linearly. An
                        // area of 2,000,000 with factor 0.001 becomes 2,000,000 × 0.001 × 0.001 =
                        // 2, and a length of 6,000 becomes 6. Both are rounded to 4 decimals, and
                        // empty values stay 0.
                        cad_entity_area = Convert.ToDouble(dr2["cad_entity_area"]) * rescale * rescale;
                    }
                    cad_entity_area = Math.Round(cad_entity_area, 4);
                    double cad_entity_length = 0;
                    if (dr2["cad_entity_length"].ToString().Length > 0)
                    {
                        cad_entity_length = Convert.ToDouble(dr2["cad_entity_length"]) * rescale;
                    }
                    cad_entity_length = Math.Round(cad_entity_length, 4);

                    ActiveDatabase.DatabaseHandler.NewInsertCommand(sInsert);
                    // Parameters are added in placeholder order, area first and then length.
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cad_entity_area", "double", 0, cad_entity_area);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cad_entity_length", "double", 0, cad_entity_length);
                    int inscom = -1;
                    sMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref inscom);
                    if (sMessage != "OK")
                    {
                        // The message is collected in errorlist before throwing. The throw ends
                        // the whole handle loop in the caller.
                        errorlist.Add(sMessage);
                        throw new DatabaseException(sMessage);
                    }

                    // hvis blokk, hent relevant blockdata og lagre i blocktabellen
                    if (cad_entity_type == "BLOCK")
                    {
                        // Each of the block's attribute rows, in sequence order, becomes a
                        // cadblock row keyed by drawing and handle.
                        DataTable dbl = HelpClasses.GetDataTable("select cad_entity_attrib, cad_entity_text from cadscan where fsdraw_id = " + dr2["fsdraw_id"].ToString() + " and cad_entity_type = 'BLOCK_ATTRIB' and cad_object_handle = '" + dr2["cad_object_handle"].ToString() + "' order by cad_entity_sequence");
                        if (HelpClasses.ResultMessage != "OK")
                        {
                            throw new DatabaseException(HelpClasses.ResultMessage);
                        }
                        foreach (DataRow blt in dbl.Rows)
                        {
                            HelpClasses.RunInsertCommand("insert into cadblock (fsdraw_id, cad_object_handle, cad_entity_attrib, cad_entity_text)" +
                                "values (" + dr2["fsdraw_id"].ToString() + ", '" +
                                dr2["cad_object_handle"].ToString().Replace("'", "''") + "', '" +
                                blt["cad_entity_attrib"].ToString().Replace("'", "''") + "', '" +
                                blt["cad_entity_text"].ToString().Replace("'", "''") + "')");
                            // romblock med romnummer kan kobles direkte mot romnumre
                            if (dr2["cad_entity_text"].ToString() == rec_cadrule["room_block_name"].ToString() &&
                                blt["cad_entity_attrib"].ToString() == rec_cadrule["room_code_blatt"].ToString())
                            {
                                // When the block is the rule's room block and the attribute is the
                                // room-code attribute, its value becomes the block's
                                // cad_entity_text. Room blocks then carry a room number just as
                                // room number texts do, and later number checks and links can
                                // treat them alike.
                                HelpClasses.RunUpdateCommand("update cadimport set cad_entity_text = '" + blt["cad_entity_text"].ToString().Replace("'", "''") +
                                    "' where cad_object_handle = '" + dr2["cad_object_handle"].ToString().Replace("'", "''") +
                                    "' and fsdraw_id = " + dr2["fsdraw_id"].ToString());
                            }
                        }
                    }
                }
            }

            return sMessage;
        }

        // TEGNING
        public bool InsertIntoCadImportPro()
        {
            // Builds cadimport for a site drawing in two passes over cadscan. Buildings come first
            // (footprint polylines, code texts and description texts), then the land-area themes
            // from cadruleland. As for floors, earlier cadblock and cadimport rows are cleared
            // first, and errors are shown, not rethrown.
            bool b_found = false;
            List<string> errorlist = new List<string>();
            string sMessage = "OK";
            try
            {
                // slett først eksisterende data
                sMessage = HelpClasses.RunDeleteCommand("delete from cadblock where fsdraw_id = " + v_fsdraw_id);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                sMessage = HelpClasses.RunDeleteCommand("delete from cadimport where fsdraw_id = " + v_fsdraw_id);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // hent deretter entiteter fra cadscan som er kjent i global CAD-regel
                string sSQL =
                    // bygning bya
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["bld_bya_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_CLOSED' " +
                    "and cad_entity_area <> 0 " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    //polylines kan ha areal null
                    "union all " +
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["bld_bya_layer"].ToString() + "' " +
                    "and cad_entity_type = 'POLYLINE_OPEN' " +
                    "and cad_entity_area <> 0 " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // bygningsnummer i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["bld_code_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + bld_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id + " " +
                    "union all " +
                    // bygningsbeskrivelse i tekst
                    "select distinct(cad_object_handle) from cadscan " +
                    "where cad_entity_layer = '" + rec_cadrule["bld_desc_layer"].ToString() + "' " +
                    "and cad_entity_type = 'TEXT_SLINE' " +
                    "and '" + bld_ident_type + "' in ('T', 'TB') " +
                    "and fsdraw_id = " + v_fsdraw_id;

                // hent deretter entiteter fra cadscan som er kjent i global CAD-regel
                string sSQL2 =
                    // arealobjekttype areal
                    "select distinct cadscan.cad_entity_layer, cadscan.cad_object_handle from cadscan inner join cadruleland on cadscan.cad_entity_layer = cadruleland.land_area_layer inner join fsdraw on cadruleland.cadrule_id = fsdraw.cadrule_id " +
                    "where cadscan.cad_entity_type = 'POLYLINE_CLOSED' " +
                    "and cadscan.cad_entity_area <> 0 " +
                    "and cadscan.fsdraw_id = " + v_fsdraw_id + " " +
                    (rec_cadrule["bld_bya_layer"].ToString().Length > 0 ? " and cadruleland.land_area_layer <> '" + rec_cadrule["bld_bya_layer"].ToString() + "' " : "") +
                    //polylines kan ha areal null
                    "union all " +
                    "select distinct cadscan.cad_entity_layer, cadscan.cad_object_handle from cadscan inner join cadruleland on cadscan.cad_entity_layer = cadruleland.land_area_layer inner join fsdraw on cadruleland.cadrule_id = fsdraw.cadrule_id " +
                    "where cadscan.cad_entity_type = 'POLYLINE_OPEN' " +
                    "and cadscan.cad_entity_area <> 0 " +
                    "and cadscan.fsdraw_id = " + v_fsdraw_id + " " +
                    (rec_cadrule["bld_bya_layer"].ToString().Length > 0 ? " and cadruleland.land_area_layer <> '" + rec_cadrule["bld_bya_layer"].ToString() + "' " : "") +
                    "union all " +
                    // arealobjekttype objektidentifier
                    "select distinct cadscan.cad_entity_layer, cadscan.cad_object_handle from cadscan inner join cadruleland on cadscan.cad_entity_layer = cadruleland.land_code_layer inner join fsdraw on cadruleland.cadrule_id = fsdraw.cadrule_id " +
                    "where cadscan.cad_entity_type = 'TEXT_SLINE' " +
                    "and nvl(cadruleland.land_ident_type, 'TB') in ('T', 'TB') " +
                    "and cadscan.fsdraw_id = " + v_fsdraw_id + " " +
                    (rec_cadrule["bld_code_layer"].ToString().Length > 0 ? " and cadruleland.land_code_layer <> '" + rec_cadrule["bld_code_layer"].ToString() + "' " : "") +
                    "union all " +
                    "select distinct cadscan.cad_entity_layer, cadscan.cad_object_handle from cadscan inner join cadruleland on cadscan.cad_entity_layer = cadruleland.land_desc_layer inner join fsdraw on cadruleland.cadrule_id = fsdraw.cadrule_id " +
                    "where cadscan.cad_entity_type = 'TEXT_SLINE' " +
                    "and nvl(cadruleland.land_ident_type, 'TB') in ('T', 'TB') " +
                    "and cadscan.fsdraw_id = " + v_fsdraw_id + " " +
                    (rec_cadrule["bld_desc_layer"].ToString().Length > 0 ? " and cadruleland.land_desc_layer <> '" + rec_cadrule["bld_desc_layer"].ToString() + "' " : "");

                // nå har vi en liste med alle cad_object_handle som er identifisert i global CAD-regel
                // restriksjoner p.g.a. benyttede sql-er: kan bare ha 1 felt, må være geometridata foran identifikasjonsdata
                // område, objekt, romnr, romident, romblock, romblockspec
                // hent deretter hele datasettet for de gitte cad_object_handle og lagre disse i endelig tabell i databasen
                DataTable dtCad = new DataTable();
                // Unlike the floor query, open building polylines here also need a nonzero area to
                // be listed.
                sMessage = ActiveDatabase.DatabaseHandler.GetDataTable(dtCad, sSQL);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // cadimport
                int i = 0;
                int k = 5;
                int totrec = dtCad.Rows.Count;
                foreach (DataRow dr in dtCad.Rows)
                {
                    if (cStartData.DBProvider == "SQLServer")
                    {
                        // Same per-handle copy as for floor drawings, chosen by provider.
                        sMessage = InsertIntoCadImportForSQLServer(errorlist, sMessage, dr);
                    }
                    else
                    {
                        this.InsertIntoCadImportForOracle(out b_found, out sMessage, dr);
                    }
                    if ((((float)i / (float)totrec) * 100) > k)
                    {
                        worker.ReportProgress(k);
                        k = k + 5;
                    }
                    i = i + 1;
                }

                // hent bare aktuelle data for BYA og aktuelle BETASer
                dtCad = new DataTable();
                // The land query joins cadscan layers to each theme's area, code and description
                // layers. Where the rule names a building layer, that layer is excluded from the
                // theme branches, so a handle copied in the building pass is not copied again.
                sMessage = ActiveDatabase.DatabaseHandler.GetDataTable(dtCad, sSQL2);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // cadimport
                i = 0;
                k = 5;
                totrec = dtCad.Rows.Count;
                foreach (DataRow dr in dtCad.Rows)
                {
                    if (cStartData.DBProvider == "SQLServer")
                    {
                        sMessage = InsertIntoCadImportForSQLServer(errorlist, sMessage, dr);
                    }
                    else
                    {
                        this.InsertIntoCadImportForOracle(out b_found, out sMessage, dr);
                    }
                    if ((((float)i / (float)totrec) * 100) > k)
                    {
                        worker.ReportProgress(k);
                        k = k + 5;
                    }
                    i = i + 1;
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return b_found;
        }
        #endregion FYLL UT TABELLEN ISYCADIMPORT

        // ********************************************************************************
        // S E T T E   T I L   S T A T U S   A N A L T Y S E   m.h.p.  G E O M E T R I E N E
        // ********************************************************************************
        #region SETT TIL STATUS ANALYSE
        // OPPLYSNINGENE I CADIMPORT FINNES, IDENTIFISER OVERLAP FOR ROM OG SETT NØDVENDIG STATUS ELLER TILBAKEMELDING

        // ANALYSERER EVENTUELLE OVERLAPP AV TO AREALER OG LEGGER INN STATUSKODE OG TILBAKEMELDING I TILHØRENDE RECORD I CADIMPORT
        private void AnalyzeOverlap(string v_a_handle, string v_b_handle)
        {
            // Records the overlap between two room polygons on the first one. An overlap above
            // 0.001 under room_geom_overlap -1 blocks the polygon (action_flag 0, status F1.11A).
            // An overlap above 0.001 under any other rule value, or any overlap up to 0.001, keeps
            // it importable (action_flag -1, status I). A pair with no overlap is left untouched.
            double tolerance = 0.001;
            double f_unit;
            string unitmsg = "";

            double v_geom_overlap;
            string msgtxt = "";
            int actionflag = 0;
            // True for any rule value other than -1. Only then does an overlap above tolerance
            // keep action_flag -1.
            bool b_geom_overlap = (rec_cadrule["room_geom_overlap"].ToString() != "-1");

            // sjekk overlapp av nta mot nta
            v_geom_overlap = HelpClasses.GetDBDouble("select SDO_GEOM.SDO_AREA( (SDO_GEOM.SDO_INTERSECTION((select geometry from cadimport where cad_object_handle = '" + v_a_handle + "' and fsdraw_id = " + v_fsdraw_id + "), (select geometry from cadimport where cad_object_handle = '" + v_b_handle + "' and fsdraw_id = " + v_fsdraw_id + "), 0.001)), 0.001) from dual");
            // The unit label comes from fsdraw's cad_drawing_unit: 1 gives m2, 0.001 gives mm2,
            // and anything else gives a blank. The intersection area above uses Oracle SDO_GEOM
            // functions with 0.001 tolerance.
            f_unit = HelpClasses.GetDBDouble("select cad_drawing_unit from fsdraw where fsdraw_id = " + v_fsdraw_id);
            if (f_unit == 1)
            {
                unitmsg = " m2";
            }
            else if (f_unit == 0.001)
            {
                unitmsg = " mm2";
            }
            else
            {
                unitmsg = " ";
            }
            // Example: an overlap of 0.25 exceeds the 0.001 tolerance and takes this branch. An
            // overlap of 0.0004 falls into the second case and gets the within-tolerance message.
            if (v_geom_overlap > tolerance)
            {
                msgtxt = "Arealobjekt " + v_a_handle + ", overlapper arealobjekt " + v_b_handle + " med " + v_geom_overlap.ToString("0.000") + unitmsg + ", som er mer enn akseptert toleranse på " + tolerance.ToString("0.000") + " mm2. ";
                actionflag = (b_geom_overlap) ? -1 : 0;
            }
            else
            {
                if (v_geom_overlap > 0)
                {
                    msgtxt = "Arealobjekt " + v_a_handle + ", overlapper arealobjekt " + v_b_handle + " med " + v_geom_overlap.ToString("0.000") + unitmsg + ", som er mindre enn akseptert toleranse på " + tolerance.ToString("0.000") + " mm2. ";
                    actionflag = -1;
                }
            }
            // A nonzero actionflag means the polygon stays importable. The message is appended
            // (cut to 255 characters) and the overlap is added to overlap_area. Pairs arrive in
            // both orders, so each polygon collects the overlap with every neighbour: neighbours
            // of 0.2 and 0.3 give overlap_area 0.5.
            if (actionflag != 0)
            {
                string sUpdate;
                int inscom = 0;
                // sjekk av nta underlaget med lease areal
                sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || '" + msgtxt + "', 1, 255), action_flag = " + actionflag.ToString() + ", overlap_area = " + isyDBC.isyNvl("overlap_area", "0") + " + ? where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + v_a_handle + "'";
                ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "overlap_area", "double", 0, v_geom_overlap);
                ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
                string sUpdate2;
                // kan være prosessert på nytt, og derfor kan 'F' være oppdatert. sjekk derfor at statuskoden ikke allerede inneholder statuskode 'I' eller 'F'
                sUpdate2 = "update cadimport set status_code = status_code||'I '  where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + v_a_handle + "' and status_code not like '%I%' and status_code not like '%F%'";
                ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate2);
                ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
            }
            else
            {
                // actionflag 0 together with a message is the above-tolerance case under
                // room_geom_overlap -1. The polygon is blocked from import and gets F1.11A with
                // the snap hint.
                if (msgtxt.Length > 0)
                {
                    string sUpdate;
                    int inscom = 0;
                    // sjekk av nta underlaget med lease areal
                    sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + "|| '" + msgtxt + "' || 'Sjekk knekkpunkter i nettoarealpolygonet for unøyaktig innsett (snap). ', 1, 255), action_flag = 0, status_code = status_code||'F1.11A ', overlap_area = " + isyDBC.isyNvl("overlap_area", "0") + " + ? where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + v_a_handle + "'";
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "overlap_area", "double", 0, v_geom_overlap);
                    ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
                }
            }
        }

        // Legg eventuelle relasjoner til arealobjektet i databasen til romtype og nå også til romnummer/rombeskrivelse.
        // Relasjone på egenskapsidentetetene legges på arealobjektene i databasen i metoder nedenfor.
        private DataTable RoomHandles(string v_layer, string v_blockname, string cad_object_handle)
        {
            // Finds the identifiers inside one polygon: texts on the given layer, or blocks with
            // the given block name. It uses STWithin on SQL Server and SDO_RELATE mask=inside
            // elsewhere. Both sides are cadimport rows of this drawing, so the geometry written
            // during the copy step must already exist.
            string sSQL = "select b.cad_object_handle, b.cad_entity_text from cadimport a, cadimport b where a.fsdraw_id = b.fsdraw_id and a.fsdraw_id = " + v_fsdraw_id + " and a.cad_object_handle = '" + cad_object_handle + "' and ((b.cad_entity_type = 'TEXT_SLINE' and b.cad_entity_layer = '" + v_layer + "') or (b.cad_entity_type = 'BLOCK' and b.blockname = '" + v_blockname + "')) and " + ((cStartData.DBProvider == "SQLServer") ? "b.geometry.STWithin(a.geometry) = 1" : "SDO_RELATE(b.geometry, a.geometry, 'mask=inside')='TRUE'");
            DataTable dt = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt, sSQL);
            return dt;
        }
        // Sjekk identiteter i nedtrekket er ok og legg relasjonene tilbake på arealobjektene i neste metoder
        private DataTable RoomDuplicates(string v_layer)
        {
            // Returns one row per polygon that has more than one linked identifier of the kind.
            // This counts texts on the given layer plus room blocks, and room blocks are counted
            // for every layer. Example: two description texts pointing at polygon P give one row
            // for P.
            string sSQL = "select ref_object_handle, 'Det er flere romblocker eller rombeskrivelser innenfor samme rompolygon. ' as err_msg from cadimport where fsdraw_id = " + v_fsdraw_id + " and ((cad_entity_type = 'TEXT_SLINE' and cad_entity_layer = '" + v_layer + "') or (cad_entity_type = 'BLOCK' and blockname = '" + rec_cadrule["room_block_name"].ToString() + "')) and ref_object_handle is not null group by ref_object_handle having count(*) > 1";
            DataTable dt = new DataTable();
            string sMessage = ActiveDatabase.DatabaseHandler.GetDataTable(dt, sSQL);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            return dt;
        }

        // hent alle polylinjer med areal i et lag
        private DataTable GetPolyLines(string v_layer)
        {
            // Reads cadscan, not cadimport, for the distinct polygon handles on a layer with a
            // non-null, nonzero area. Open and closed polylines are treated alike.
            string sSQL = "select distinct(cad_object_handle) from cadscan " +
            "where cad_entity_layer = '" + v_layer + "' " +
            "and cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') " +
            "and " + isyDBC.isyNvl("cad_entity_area", "0") + " <> 0 " +
            "and fsdraw_id = " + v_fsdraw_id;
            DataTable dt = new DataTable();
            string sMessage = ActiveDatabase.DatabaseHandler.GetDataTable(dt, sSQL);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            return dt;
        }

        // finn alle rom som har romnummer eller romblock som allerede er registrert i en annen etasje i bygningen.
        private DataTable GetNotUniqueRoomsNumbersInBuilding()
        {
            // Finds room numbers from this drawing that probldrom already has in the same building
            // on another floor. Numbers come from texts in cadimport or from room-code attributes
            // of room blocks in cadscan. Depends on the building and floor fields set from the
            // parent row.
            DataTable dt = HelpClasses.GetDataTable("select probldrom_code as cad_entity_text, 'Romnummeret allerede registrert i en annen etasje i samme bygning. ' as err_msg from probldrom where probld_code = '" + v_probld_code + "' and probldfloor_code <> '" + v_probldfloor_code +
                "' and probldrom_code in ( select cad_entity_text from cadimport where cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "' and cad_entity_type = 'TEXT_SLINE' and '" + room_ident_type + "' in ('T', 'TB') and fsdraw_id = " + v_fsdraw_id + " " +
                "union all " +
                "select a.cad_entity_text from cadscan a, cadscan b where a.cad_object_handle = b.cad_object_handle and a.fsdraw_id = b.fsdraw_id and a.cad_entity_type = 'BLOCK_ATTRIB' and a.cad_entity_attrib = '" + rec_cadrule["room_code_blatt"].ToString() + "' and b.cad_entity_type = 'BLOCK' and b.cad_entity_text = '" + rec_cadrule["room_block_name"].ToString() + "' and '" + room_ident_type + "' in ('B', 'TB') and a.fsdraw_id = " + v_fsdraw_id + ")");
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            return dt;
        }
        // finn alle rom som har romnummer eller romblock som ikke har unike verdier i tegningen
        private DataTable GetNotUniqueRoomNumbersInDrawing()
        {
            // Finds room numbers that occur more than once in the drawing, counted separately for
            // texts and for block attributes. Three texts reading 101 give one row 101. One text
            // and one block both reading 101 give none.
            DataTable dt = HelpClasses.GetDataTable("select cad_entity_text, 'Romnummeret er ikke unikt i etasjen (tegningen). ' as err_msg from cadscan where cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "' and cad_entity_type = 'TEXT_SLINE' and '" + room_ident_type + "' in ('T', 'TB') and fsdraw_id = " + v_fsdraw_id + " group by cad_entity_text having count(*) > 1 " +
                "union all " +
                "select a.cad_entity_text, 'Romnummeret er ikke unikt i etasjen (tegningen). ' as err_msg from cadscan a, cadscan b where a.cad_object_handle = b.cad_object_handle and a.fsdraw_id = b.fsdraw_id and a.cad_entity_type = 'BLOCK_ATTRIB' and a.cad_entity_attrib = '" + rec_cadrule["room_code_blatt"].ToString() + "' and b.cad_entity_type = 'BLOCK' and b.cad_entity_text = '" + rec_cadrule["room_block_name"].ToString() + "' and '" + room_ident_type + "' in ('B', 'TB') and a.fsdraw_id = " + v_fsdraw_id + " group by a.cad_entity_text having count(*) > 1");
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            return dt;
        }
        // sjekk i detalj hvilke arealobjekter som overlapper eller inneholder hverandre
        private DataTable FindOverlappingGeometry(string v_layer)
        {
            // Returns pairs of polygons on one layer that share interior area: pairs that interact
            // in any way, minus pairs that only touch. Both orders of each pair are returned. This
            // runs only on non-SQL Server providers; SQL Server gets an empty table, so no overlap
            // checks run there.
            if (cStartData.DBProvider != "SQLServer")
            {
                string sSQL = "select a.cad_object_handle as a_handle, b.cad_object_handle as b_handle " +
               "from cadimport a, cadimport b " +
               "where  a.fsdraw_id = " + v_fsdraw_id + " and b.fsdraw_id = " + v_fsdraw_id + " " +
               "and a.cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and a.cad_entity_layer = '" + v_layer + "' " +
               "and b.cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and b.cad_entity_layer = '" + v_layer + "' " +
               "and a.cad_object_handle <> b.cad_object_handle " +
               "and " + isyDBC.isyNvl("a.cad_entity_area", "0") + " <> 0 and " + isyDBC.isyNvl("b.cad_entity_area", "0") + " <> 0 " +
               "and SDO_RELATE(b.geometry, a.geometry, 'mask=ANYINTERACT')='TRUE' ";
                string sSQL2 = "select a.cad_object_handle as a_handle, b.cad_object_handle as b_handle " +
               "from cadimport a, cadimport b " +
               "where  a.fsdraw_id = " + v_fsdraw_id + " and b.fsdraw_id = " + v_fsdraw_id + " " +
               "and a.cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and a.cad_entity_layer = '" + v_layer + "' " +
               "and b.cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and b.cad_entity_layer = '" + v_layer + "' " +
               "and a.cad_object_handle <> b.cad_object_handle " +
               "and " + isyDBC.isyNvl("a.cad_entity_area", "0") + " <> 0 and " + isyDBC.isyNvl("b.cad_entity_area", "0") + " <> 0 " +
               "and SDO_RELATE(b.geometry, a.geometry, 'mask=TOUCH')='TRUE'";

                // hent data og bygg resultattabellen vår
                DataTable dt = HelpClasses.GetDataTable(sSQL);
                DataTable dt2 = HelpClasses.GetDataTable(sSQL2);
                DataTable dtSQL = dt.Clone();
                foreach (DataRow dr in dt.Rows)
                {
                    // A pair is kept only when the touch query did not return the same ordered
                    // pair, so rooms that share just an edge are not reported.
                    if (dt2.Select("a_handle = '" + dr["a_handle"].ToString() + "' and b_handle = '" + dr["b_handle"].ToString() + "'").Length == 0)
                    {
                        DataRow nr = dtSQL.NewRow();
                        nr["a_handle"] = dr["a_handle"];
                        nr["b_handle"] = dr["b_handle"];
                        dtSQL.Rows.Add(nr);
                    }
                }
                if (HelpClasses.ResultMessage != "OK")
                {
                    throw new DatabaseException(HelpClasses.ResultMessage);
                }
                return dtSQL;
            }
            else
            {
                return new DataTable();
            }
        }
        // benytt cadimport til å finne romnummer som allerede finnes i etasjen
        private DataTable GetRoomNumberForDuplicateRoomnumbersInBld()
        {
            // Finds linked room number texts and room blocks whose number already exists as a room
            // on this floor in probldrom.
            DataTable dt = HelpClasses.GetDataTable("select cad_object_handle, ref_object_handle, cad_entity_text, 'Det er flere romnummer innenfor samme rompolygon. ' as err_msg from cadimport where fsdraw_id = " + v_fsdraw_id + " and ((cad_entity_type = 'TEXT_SLINE' and cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "') or (cad_entity_type = 'BLOCK' and blockname = '" + rec_cadrule["room_block_name"].ToString() + "')) and ref_object_handle is not null " +
            " and cad_entity_text in (select probldrom_code from probldrom where probld_code = '" + v_probld_code + "' and probldfloor_code = '" + v_probldfloor_code + "')");
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            return dt;
        }

        // oppdater handles med relevante arealer
        private void UpdateRefHandles(string v_layer, string block_name, string cad_object_handle)
        {
            // Short form: links each identifier found inside the polygon back to it, without
            // copying anything onto the polygon.
            UpdateRefHandles(v_layer, block_name, cad_object_handle, false, true);
        }

        /// <summary>
        /// For each identifier inside the polygon, b_entity copies its text and handle onto the
        /// polygon, and b_ref points the identifier at the polygon; both set action_flag -1. With
        /// several identifiers inside, the polygon keeps the last one's text. Example: text 101
        /// inside P gives P the text 101 and a reference to the text, and the text a reference to
        /// P.
        /// </summary>
        private void UpdateRefHandles(string v_layer, string block_name, string cad_object_handle, bool b_entity, bool b_ref)
        {
            DataTable dt = RoomHandles(v_layer, block_name, cad_object_handle);
            foreach (DataRow dr in dt.Rows)
            {
                if (b_entity) // sett romnummer eller romblocknavn på polygonet
                {
                    HelpClasses.RunUpdateCommand("update cadimport set cad_entity_text = '" + dr["cad_entity_text"].ToString() + "', ref_object_handle = '" + dr["cad_object_handle"].ToString() + "', action_flag = -1 where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + cad_object_handle + "'");
                }
                if (b_ref) // knytt teksten eller blokken til polygonet
                {
                    HelpClasses.RunUpdateCommand("update cadimport set ref_object_handle = '" + cad_object_handle + "', action_flag = -1 where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + dr["cad_object_handle"].ToString() + "'");
                }
            }
        }

        // hent relevant info og bygg et arealobjekt ========================================================================================================
        // og knytt på informasjon om hvilket romobjekt som overlapper
        private void UpdateRefHandlesForRooms()
        {
            // Walks every NTA polygon and links the identifiers inside it. Only the room-number
            // link writes onto the polygon, so the polygon's text becomes its room number; the
            // other layers just point their texts and blocks at the polygon. Each call is made
            // when its layer or block name is set. Errors are shown, and the analysis carries on.
            DataTable dt;
            // ta først med rom (nta)
            try
            {
                if (rec_cadrule["room_nta_layer"].ToString().Length > 0)
                {
                    dt = GetPolyLines(rec_cadrule["room_nta_layer"].ToString());
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (rec_cadrule["room_code_layer"].ToString().Length > 0 || rec_cadrule["room_block_name"].ToString().Length > 0)
                        {
                            UpdateRefHandles(rec_cadrule["room_code_layer"].ToString(), rec_cadrule["room_block_name"].ToString(), dr["cad_object_handle"].ToString(), true, true);
                        }
                        if (rec_cadrule["room_astrspec_cap_unit_layer"].ToString().Length > 0 || rec_cadrule["room_spec_block_name"].ToString().Length > 0)
                        {
                            // The specification layer is linked twice: once here with the spec
                            // block name, and once below with the room block name.
                            UpdateRefHandles(rec_cadrule["room_astrspec_cap_unit_layer"].ToString(), rec_cadrule["room_spec_block_name"].ToString(), dr["cad_object_handle"].ToString());
                        }
                        if (rec_cadrule["room_desc_layer"].ToString().Length > 0 || rec_cadrule["room_block_name"].ToString().Length > 0)
                        {
                            UpdateRefHandles(rec_cadrule["room_desc_layer"].ToString(), rec_cadrule["room_block_name"].ToString(), dr["cad_object_handle"].ToString());
                        }
                        if (rec_cadrule["room_astcls_layer"].ToString().Length > 0 || rec_cadrule["room_block_name"].ToString().Length > 0)
                        {
                            UpdateRefHandles(rec_cadrule["room_astcls_layer"].ToString(), rec_cadrule["room_block_name"].ToString(), dr["cad_object_handle"].ToString());
                        }
                        if (rec_cadrule["room_astclstype_layer"].ToString().Length > 0 || rec_cadrule["room_block_name"].ToString().Length > 0)
                        {
                            UpdateRefHandles(rec_cadrule["room_astclstype_layer"].ToString(), rec_cadrule["room_block_name"].ToString(), dr["cad_object_handle"].ToString());
                        }
                        if (rec_cadrule["room_astrspec_cap_unit_layer"].ToString().Length > 0 || rec_cadrule["room_block_name"].ToString().Length > 0)
                        {
                            UpdateRefHandles(rec_cadrule["room_astrspec_cap_unit_layer"].ToString(), rec_cadrule["room_block_name"].ToString(), dr["cad_object_handle"].ToString());
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        private void UpdateRefHandlesForRentalAreas()
        {
            // Lease polygons take the room number from the room-code layer but do not re-point the
            // number text, which keeps its link to the NTA polygon. ImportRooms later finds a
            // room's lease area by matching these copied numbers.
            UpdateRefHandlesForArea("room_lease_layer", "room_code_layer", "room_block_name");
        }

        private void UpdateRefHandlesForArea(string objectLayerField, string codeLayerField, string blockNameField)
        {
            DataTable dt;
            // Area
            try
            {
                // The arguments are rec_cadrule column names, so the layers are looked up per
                // call. Nothing happens unless both the object layer and the code layer are set.
                if (rec_cadrule[objectLayerField].ToString().Length > 0)
                {
                    dt = GetPolyLines(rec_cadrule[objectLayerField].ToString());
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (rec_cadrule[codeLayerField].ToString().Length > 0)
                        {
                            UpdateRefHandles(
                                rec_cadrule[codeLayerField].ToString(),
                                rec_cadrule[blockNameField].ToString(),
                                dr["cad_object_handle"].ToString(),
                                true, false);

                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);

            }
        }

        // opprett feilmeldinger i cadimport =========================================================================================================
        private void UpdateMessagesForNotClosedPolyLines()
        {
            // Open polylines get F1.01 on the NTA layer and F1.01B on the lease layer, both with
            // action_flag 0. That keeps them out of the import, which only takes rows whose
            // action_flag is not 0. Messages are appended and cut to 255 characters.
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || 'Rommets nettoareal polygon er ikke lukket (POLYLINE_OPEN). ', 1, 255), action_flag = 0, status_code = status_code || 'F1.01 ' where cad_entity_layer = '" + rec_cadrule["room_nta_layer"].ToString() + "' and cad_entity_type = 'POLYLINE_OPEN' and fsdraw_id = " + v_fsdraw_id;
            string sUpdate2 = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || 'Rommets leiearel (bruttoareal) polygon er ikke lukket (POLYLINE_OPEN). ', 1, 255), action_flag = 0, status_code = status_code || 'F1.01B ' where cad_entity_layer = '" + rec_cadrule["room_lease_layer"].ToString() + "' and cad_entity_type = 'POLYLINE_OPEN' and fsdraw_id = " + v_fsdraw_id;
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
            int inscom2 = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate2);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom2);
        }
        /// <summary>
        /// Copies an error from identifiers to the polygons they point at. Every polygon that is
        /// the ref of a row carrying the code gets the message, the code and action_flag 0. The
        /// match is a LIKE on the code, so F1.08 also catches F1.08B, and F1.10 catches F1.10A to
        /// F1.10D.
        /// </summary>
        private void UpdateMessagesForOrgPolyLines(string s_errmsg, string s_errcode)
        {
            // så sørger vi for at alle polygoner blir oppdatert med feilmelding.
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || '" + s_errmsg + " ', 1, 255), action_flag = 0, status_code = status_code || '" + s_errcode + " ' where cad_entity_type in ('POLYLINE_OPEN', 'POLYLINE_CLOSED') and cad_object_handle in (select ref_object_handle from cadimport where fsdraw_id = " + v_fsdraw_id + " and status_code like '%" + s_errcode + "%') and fsdraw_id = " + v_fsdraw_id;
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
        }

        // opprett kun en feilmelding hvis det er flere identifiserte egenskapsverdier til rommet
        private void UpdateMessagesForRoomsDup()
        {
            // så sørger vi for at alle polygoner blir oppdatert med feilmelding.
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || 'Duplikate egenskapsverdier til rommet. Fjern overflødige beskrivelsestekster, eller blocker. ', 1, 255), action_flag = 0, status_code = status_code || 'F1.10 ' where cad_entity_type in ('POLYLINE_OPEN', 'POLYLINE_CLOSED') and cad_object_handle in (select ref_object_handle from cadimport where fsdraw_id = " + v_fsdraw_id + " and status_code like '%F1.10%') and fsdraw_id = " + v_fsdraw_id;
            // Fixed-text form of the polygon propagation, for the F1.10 family of codes.
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
        }
        /// <summary>
        /// Marks every row that points at the given polygon, meaning all identifiers inside it from
        /// any layer, with the message and code. The polygon itself points elsewhere and is reached
        /// by the propagation step.
        /// </summary>
        private void UpdateMessagesForRoomDuplicates(string s_errmsg, string s_errcode, string s_ref_object_handle)
        {
            // så sørger vi for at alle polygoner blir oppdatert med feilmelding.
            string sUpdate2 = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || '" + s_errmsg + " ', 1, 255), action_flag = 0, status_code = status_code || '" + s_errcode + " ' where ref_object_handle = '" + s_ref_object_handle + "' and fsdraw_id = " + v_fsdraw_id;
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate2);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
        }
        // gi feilmelding til romnummertekster og romblocker med ikke-unikt romnummer
        private void UpdateMessagesForNotUniqueRooms(string s_errmsg1, string s_errmsg2, string s_errmsg3, string s_errcode, string s_entity_text)
        {
            // Flags every text and room block that carries the given number: texts get the code,
            // blocks get the code plus B. When neither update touches a row, the matching entities
            // are re-read from cadscan and inserted with the third message. A non-OK status
            // throws.
            string sMessage = "OK";
            int inscom = 0;

            // romnummer
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + " || '" + s_errmsg1 + " ', 1, 255), action_flag = 0, status_code = status_code || '" + s_errcode + " ' where cad_entity_type = 'TEXT_SLINE' and cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "' and cad_entity_text = '" + s_entity_text + "' and '" + room_ident_type + "' in ('T', 'TB') and fsdraw_id = " + v_fsdraw_id;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            sMessage = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }

            // romblock attributter
            int inscom2 = 0;
            string sUpdate2 = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + "|| '" + s_errmsg2 + " ', 1, 255), action_flag = 0, status_code = status_code || '" + s_errcode + "B ' where cad_entity_type = 'BLOCK' and blockname = '" + rec_cadrule["room_block_name"].ToString() + "' and cad_object_handle in (select cad_object_handle from cadblock where " +
                " fsdraw_id = " + v_fsdraw_id +
                " and " +
                " cad_entity_attrib = '" + rec_cadrule["room_code_blatt"].ToString() + "' and cad_entity_text = '" + s_entity_text + "') and '" +
                room_ident_type + "' in ('B', 'TB') and fsdraw_id = " + v_fsdraw_id;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate2);
            sMessage = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom2);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }

            // finnes verken romnummertekst eller romblock i cadimport, hentes de fra cadscan med feilmelding
            if (inscom + inscom2 == 0)
            {
                // inscom and inscom2 hold the affected row counts, so this runs only when
                // cadimport holds no entity with that number, such as a number present in cadscan
                // that was never copied.
                InsertMissingEntitiesForExistingRooms(room_ident_type, s_entity_text, s_errmsg3, s_errcode);
            }
        }
        // leiearealet er for lite til at polygonet snapper
        private void UpdateMessagesForLeiearealOverlap(string s_cad_entity_handle, string r_msgtxt)
        {

            // så sørger vi for at alle polygoner blir oppdatert med feilmelding.
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + "|| '" + r_msgtxt + "' || 'Sjekk knekkpunkter i leiearealpolygonet for unøyaktig innsett (snap). ', 1, 255), action_flag = 0, status_code = status_code||'F1.11B ' where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + s_cad_entity_handle + "'";
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);

        }
        // opprett feilmeldinger for identifikasjonselementer som ikke ligger innenfor et polygon
        private void UpdateEntitiesWithoutPolygon(string v_layer, string v_blockname, string r_msgtxt, string s_statuscode)
        {
            // Identifiers that still have no ref after linking, meaning they lie inside no polygon
            // of the checked layers, get the message, the status and action_flag 0.
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + "|| '" + r_msgtxt + "', 1, 255), action_flag = 0, status_code = status_code|| '" + s_statuscode + " ' where fsdraw_id = " + v_fsdraw_id + " and " +
                " ((cad_entity_type = 'TEXT_SLINE' and cad_entity_layer = '" + v_layer + "') or (cad_entity_type = 'BLOCK' and blockname = '" + v_blockname + "'))" +
                " and ref_object_handle is null";
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
        }
        // opprett feilmeldinger for arealobjekter som har polygon (i det hele tatt) men som ikke har romnummertegn
        private void UpdatePolygonsWithoutNumbers(string v_layer, string v_blockname, string r_msgtxt, string s_statuscode)
        {
            // NTA polygons that no room number text or room block points at get the message, the
            // status and action_flag 0.
            string sUpdate = "update cadimport set message_txt = substr(" + isyDBC.isyNvl("message_txt", "''") + "|| '" + r_msgtxt + "', 1, 255), action_flag = 0, status_code = status_code|| '" + s_statuscode + " ' where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle in (" +
                "select cad_object_handle from cadimport where fsdraw_id = " + v_fsdraw_id + " and cad_entity_layer = '" + rec_cadrule["room_nta_layer"].ToString() + "') " +
                "and cad_object_handle not in ( " +
                "select ref_object_handle from cadimport where fsdraw_id = " + v_fsdraw_id + " and ((cad_entity_type = 'TEXT_SLINE' and cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "') or (cad_entity_type = 'BLOCK' and blockname = '" + rec_cadrule["room_block_name"].ToString() + "')))";
            int inscom = 0;
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
        }
        // hvis vi først finner duplikate romtekster/romblocker, og så deretter slette eller endrer disse i tegningen vil ikke clean-rutinene finne igjen tegningsobjektet 
        // som romteksten/romblokken refererte (disse vil derfor mangle i cadimport). sjekk i cadscan og setning inn i cadimport igjen. merk oss at disse vil bli statusmeldt
        private void InsertMissingEntitiesForExistingRooms(string room_ident_type, string cad_entity_text, string err_msg, string err_code)
        {
            // Re-reads the texts and room blocks carrying the number from cadscan and inserts them
            // into cadimport with the error code and message. Block rows get a fixed message, and
            // the blockname column receives the entity text, which for a block is its name. Area
            // and length are copied unscaled, empty values become 0, and no geometry is written.
            string sSQL = "select cadscan.*, '" + err_msg + "' as err_msg from cadscan where cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "' and cad_entity_type = 'TEXT_SLINE' and cad_entity_text = '" + cad_entity_text + "' and '" + room_ident_type + "' in ('T', 'TB') and fsdraw_id = " + v_fsdraw_id + " union all " +
        "select b.*, 'Romnummeret er ikke unikt i etasjen (tegningen). ' as err_msg from cadscan a, cadscan b where a.cad_object_handle = b.cad_object_handle and a.fsdraw_id = b.fsdraw_id and a.cad_entity_type = 'BLOCK_ATTRIB' and a.cad_entity_attrib = '" + rec_cadrule["room_code_blatt"].ToString() + "' and b.cad_entity_type = 'BLOCK' and b.cad_entity_text = '" + rec_cadrule["room_block_name"].ToString() + "' and a.cad_entity_text = '" +
                cad_entity_text + "' and '" + room_ident_type + "' in ('B', 'TB') and a.fsdraw_id = " + v_fsdraw_id;
            DataTable dt = HelpClasses.GetDataTable(sSQL);
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            foreach (DataRow dr in dt.Rows)
            {
                HelpClasses.RunInsertCommand("insert into cadimport (fsdraw_id, cad_object_handle, cad_entity_type, cad_entity_layer, blockname, cad_entity_text, cad_entity_area, cad_entity_length, date_run, fsuser_code, status_code, message_txt) values (" +
                    v_fsdraw_id + ", '" + dr["cad_object_handle"].ToString() + "', '" +
                    dr["cad_entity_type"].ToString() + "',  '" +
                    dr["cad_entity_layer"].ToString() + "', '" +
                    dr["cad_entity_text"].ToString() + "', '" +
                    dr["cad_entity_text"].ToString() + "',  " +
                    ((dr["cad_entity_area"].ToString().Length > 0) ? dr["cad_entity_area"].ToString() : "0") + ", " +
                    ((dr["cad_entity_length"].ToString().Length > 0) ? dr["cad_entity_length"].ToString() : "0") + ", sysdate, user, '" + err_code + "', substr('" + dr["err_msg"].ToString() + "', 1, 255))");
            }
        }

        // hent romnummer fra eksisterende rom. metoden benyttes foreløpig ikke
        private void GetRoomNumberFromExistingRooms()
        {
        }
        // sett statuskoder
        private void SetInternalIDS()
        {
            // Turns internal_id into messages and status. The tests are plain comparisons, not bit
            // tests, so a value passes every lower threshold as well. Example: 300 passes both 256
            // and 128, so both updates run on the row named by ref_object_handle; the second
            // leaves status F 1.16, and internal_id ends 384 higher.
            worker.ReportProgress(280);
            DataTable dt = HelpClasses.GetDataTable("select cad_object_handle, ref_object_handle, cad_entity_layer, internal_id from cadimport where fsdraw_id = " + v_fsdraw_id + " and " + isyDBC.isyNvl("internal_id", "0") + " > 0");
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            foreach (DataRow dr in dt.Rows)
            {
                // Each test prepends its phrase, so the earliest test's phrase ends up last. A
                // value of 8192 on the NTA layer yields phrases in the order 256, 512, 1024, 4096,
                // 8192.
                string msgtxt = "";
                // An empty internal_id counts as 0.
                int internal_id = (dr["internal_id"].ToString().Length > 0) ? Convert.ToInt32(dr["internal_id"]) : 0;
                if (internal_id >= 8192)
                {
                    msgtxt = ", rompolygonet mangler romnummer";
                }
                if (internal_id >= 4096)
                {
                    msgtxt = ", romnummeret ligger ikke innenfor et rompolygon" + msgtxt;
                }
                if (internal_id >= 1024)
                {
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_nta_layer"].ToString())
                    {
                        msgtxt = ", rommets nettoareal polygon overlapper et annet" + msgtxt;
                    }
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_lease_layer"].ToString())
                    {
                        msgtxt = ", rommets leieareal polygon overlapper et annet" + msgtxt;
                    }
                }
                if (internal_id >= 512)
                {
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_nta_layer"].ToString())
                    {
                        msgtxt = ", rommets nettoareal polygon er identifisert med flere romnummer" + msgtxt;
                    }
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_lease_layer"].ToString())
                    {
                        msgtxt = ", rommets leieareal polygon er identifisert med flere romnummer" + msgtxt;
                    }
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_code_layer"].ToString())
                    {
                        msgtxt = ", romnummeret er ett av flere innenfor samme rompolygon" + msgtxt;
                    }
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_desc_layer"].ToString())
                    {
                        msgtxt = ", rombeskrivelsen er en av flere innenfor samme rompolygon" + msgtxt;
                    }
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_astcls_layer"].ToString())
                    {
                        msgtxt = ", romfunksjonen er en av flere innenfor samme rompolygon" + msgtxt;
                    }
                    if (dr["cad_entity_layer"].ToString() == rec_cadrule["room_astclstype_layer"].ToString())
                    {
                        msgtxt = ", romfunksjonstypen er en av flere innenfor samme rompolygon" + msgtxt;
                    }
                }
                // tilbakemeldinger for romnummer som er identiske i samme etasje til forskjell fra identiske romnummer i bygningen
                if (internal_id >= 256) // identiske i tegningen, dvs etasjen
                {
                    msgtxt = ", romnummeret er benyttet flere ganger i denne etasjen. Romnummer må være unike i bygningen" + msgtxt;
                    string sUpdate = "update cadimport set action_flag = 0, internal_id = internal_id + 256, status_code = 'F 1.15' where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + dr["ref_object_handle"].ToString() + "'";
                    int inscom = 0;
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                    ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
                }
                if (internal_id >= 128) // identiske i bygningen
                {
                    string sUpdate = "update cadimport set action_flag = 0, message_txt = substr('Feil, romnummeret er allerede benyttet i en annen etasje i denne bygningen. Romnummer må være unike i bygningen', 1, 255)," +
                        "internal_id = internal_id + 128, status_code = 'F 1.16' where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + dr["ref_object_handle"].ToString() + "'";
                    int inscom = 0;
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                    ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref inscom);
                }
            }
        }
        private void SetMessagesForRooms()
        {
        }
        // finn rom som ikke finnes i tegningen, men som det eksisterer en tilknytning til med probldrom
        private void FindRoomForDelete()
        {
            // Finds rooms on this floor in probldrom whose number is on no linked room number text
            // or room block. Each gets a new cadimport row with a sequence handle, status D and
            // action_flag -1, on the NTA layer. ImportRooms then picks these rows up and removes
            // or flags the room.
            DataTable dt = HelpClasses.GetDataTable("select probldrom_code from probldrom where probld_code = '" + v_probld_code +
                "' and probldfloor_code = '" + v_probldfloor_code +
                "' and probldrom_code not in ( select cad_entity_text from cadimport where fsdraw_id = " + v_fsdraw_id + " and ((cad_entity_type = 'TEXT_SLINE' and cad_entity_layer = '" + rec_cadrule["room_code_layer"].ToString() + "') or (cad_entity_type = 'BLOCK' and blockname = '" + rec_cadrule["room_block_name"].ToString() + "')) and ref_object_handle is not null)");
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            foreach (DataRow dr in dt.Rows)
            {
                // The handle is a fresh sequence number because no drawing entity backs these
                // rows.
                string uniqueid = HelpClasses.NextSequenceId("cadscan__cadscan_id").ToString();
                HelpClasses.RunInsertCommand("insert into cadimport (fsdraw_id, cad_object_handle, cad_entity_text, cad_entity_layer, date_run, fsuser_code, status_code, message_txt, action_flag) values (" +
                    v_fsdraw_id + ", '" + uniqueid +
                    "', '" + dr["probldrom_code"].ToString() +
                    "', '" + rec_cadrule["room_nta_layer"].ToString() +
                    "', sysdate, user, 'D', 'Rom slettes fra databasen. Finnes ikke i tegning.', -1)");
            }
        }

        // TEGNING
        // merk etasjens bta-arealobjekt for oppdatering
        private void UpdateBTALayer()
        {
            // Tags every polygon on the floor BTA layer with the floor code, status U and
            // action_flag -1, replacing any earlier message. ImportFloorData then takes them
            // whatever the earlier checks found.
            if (rec_cadrule["floor_bta_layer"].ToString().Length > 0)
            {
                HelpClasses.RunUpdateCommand("update cadimport set internal_id = 0, cad_entity_text = '" + v_probldfloor_code + "', message_txt = substr('Etasjens omriss oppdateres.', 1, 255), status_code = 'U', action_flag = -1 where cad_entity_layer = '" + rec_cadrule["floor_bta_layer"].ToString() + "' and fsdraw_id = " + v_fsdraw_id);
            }

        }
        // del opp romnummeret i bygning, etasje og rom etter formatet i CAD-regelen
        private void UpdateRoomAndBuilding()
        {
            // romnummeret benyttes som bygning og rom
            if (rec_cadrule["room_bld_ident_type"].ToString().Length > 0)
            {
                // Reads room numbers from importable NTA polygons, splits each into building,
                // floor and room by room_bld_ident_format, and writes the parts to cadimport.
                // ImportRooms prefers these parts over the plain number through nvl.
                DataTable dt = HelpClasses.GetDataTable("select ci.fsdraw_id, ci.cad_object_handle, ci.cad_entity_text from cadimport ci, cadrule cr, fsdraw fd where ci.cad_entity_layer = cr.room_nta_layer and ci.action_flag <> 0 and cr.cadrule_id = fd.cadrule_id and fd.fsdraw_id = ci.fsdraw_id and ci.fsdraw_id = " + v_fsdraw_id);
                if (HelpClasses.ResultMessage != "OK")
                {
                    throw new DatabaseException(HelpClasses.ResultMessage);
                }
                // The format is read once. B counts building characters, F counts floor
                // characters, and R marks the room part. The first other character becomes the
                // building separator and a second one the floor separator. An empty separator
                // means fixed widths. % counts as B until the building part ends, then as F until
                // the floor part ends.
                string spl = rec_cadrule["room_bld_ident_format"].ToString();
                int x = 0;
                int z = 0;
                string element1 = null;
                string element2 = null;
                if (spl.Length > 0)
                {
                    // Example BB-R: x is 2, '-' becomes the building separator and no floor
                    // separator is set, so A1-101 gives building A1 and room 101. Example BBFR:
                    // both separators are empty, x is 2 and z is 1, so AB3101 gives building AB,
                    // floor 3 and room 101.
                    for (int i = 0; i < spl.Length; i++)
                    {
                        if (spl[i] == 'B' || (spl[i] == '%' && element1 == null))
                        {
                            x++;
                        }
                        else if (spl[i] == 'F' || (spl[i] == '%' && element2 == null))
                        {
                            if (element1 == null)
                            {
                                element1 = "";
                            }
                            z++;
                        }
                        else if (spl[i] == 'R' || (spl[i] == '%' && element1 != null))
                        {
                            if (element1 == null)
                            {
                                element1 = "";
                            }
                            if (element2 == null && z > 0)
                            {
                                element2 = "";
                            }
                        }
                        else if (element1 == null)
                        {
                            element1 = spl[i].ToString();
                        }
                        else if (element2 == null)
                        {
                            element2 = spl[i].ToString();
                        }
                    }
                }
                foreach (DataRow dr in dt.Rows)
                {
                    string txt = dr["cad_entity_text"].ToString();
                    string bld = "";
                    string floor = "";
                    string room = "";
                    string update_fields;
                    if (element1 != null)
                    {
                        if (element1.Length > 0)
                        {
                            // A separator missing from the text leaves the building part empty and
                            // the text whole.
                            int idx = txt.IndexOf(element1);
                            if (idx > -1)
                            {
                                bld = txt.Substring(0, idx);
                                txt = txt.Substring(idx + element1.Length);
                            }
                        }
                        else // jokertegn
                        {
                            // Fixed width, clamped to the text length so a short number cannot
                            // throw.
                            bld = txt.Substring(0, Math.Min(x, txt.Length));
                            txt = txt.Substring(Math.Min(x, txt.Length));
                        }
                    }
                    if (element2 != null)
                    {
                        if (element2.Length > 0)
                        {
                            int idx = txt.IndexOf(element2);
                            if (idx > -1)
                            {
                                floor = txt.Substring(0, idx);
                                txt = txt.Substring(idx + element2.Length);
                            }
                        }
                        else // jokertegn
                        {
                            floor = txt.Substring(0, Math.Min(z, txt.Length));
                            txt = txt.Substring(Math.Min(z, txt.Length));
                        }
                    }
                    room = txt;
                    update_fields = "";
                    // Only the parts that came out non-empty are written. With none, the row is
                    // left alone.
                    if (bld.Length > 0)
                    {
                        update_fields = " probld_code = '" + bld + "'";
                    }
                    if (floor.Length > 0)
                    {
                        if (update_fields.Length > 0)
                        {
                            update_fields = update_fields + ",";
                        }
                        update_fields = update_fields + " probldfloor_code = '" + floor + "'";
                    }
                    if (room.Length > 0)
                    {
                        if (update_fields.Length > 0)
                        {
                            update_fields = update_fields + ",";
                        }
                        update_fields = update_fields + " probldrom_code = '" + room + "'";
                    }
                    if (update_fields.Length > 0)
                    {
                        HelpClasses.RunUpdateCommand("update cadimport set " + update_fields + " where fsdraw_id = " + dr["fsdraw_id"].ToString() + " and cad_object_handle = '" + dr["cad_object_handle"].ToString() + "'");
                    }
                }
            }
        }
        // detalj-sql for hver rom (TEGNING)
        private String SQLForRefHandles(string cad_object_handle, string layer, string blockname)
        {
            // Returns the identifiers of one kind inside one polygon, using Oracle's SDO_RELATE
            // with mask=inside on cadimport geometry.
            return "select ident.cad_object_handle, ident.cad_entity_text, polygon.cad_entity_layer from cadimport polygon inner join cadimport ident on polygon.fsdraw_id = ident.fsdraw_id where polygon.fsdraw_id = " + v_fsdraw_id + " and polygon.cad_object_handle =  '" + cad_object_handle + "' and ((ident.cad_entity_type = 'TEXT_SLINE' and ident.cad_entity_layer = '" + layer + "') or (ident.cad_entity_type = 'BLOCK' and ident.blockname = '" + blockname + "'))" +
                 " and SDO_RELATE(ident.geometry, polygon.geometry, 'mask=inside')='TRUE'";
        }
        // for alle polygoner som overlapper beliggenhetsflatene skal egenskapsverdier for beliggenhetsflatene settes (TEGNING)
        private void UpdateCadImportForAreas()
        {
            // For each land theme, checks every polygon on its area layer and the code and
            // description texts inside it. The first code text decides: it is cut to 20 characters
            // and counted in proland. One match owned by this property gives U, one owned
            // elsewhere or several give an error with action_flag 0, and none gives I.
            DataTable dt = HelpClasses.GetDataTable("select * from cadruleland where cadrule_id = " + rec_cadrule["cadrule_id"].ToString());
            foreach (DataRow dr in dt.Rows)
            {
                DataTable dt2 = HelpClasses.GetDataTable("select distinct cad_object_handle, cad_entity_layer, blockname from cadimport where cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and cad_entity_layer = '" + dr["land_area_layer"].ToString() + "' and fsdraw_id = " + v_fsdraw_id + " order by 2");
                foreach (DataRow dr2 in dt2.Rows)
                {
                    DataTable dt3 = HelpClasses.GetDataTable(SQLForRefHandles(dr2["cad_object_handle"].ToString(), dr["land_code_layer"].ToString(), dr2["blockname"].ToString()));
                    DataTable dt4 = HelpClasses.GetDataTable(SQLForRefHandles(dr2["cad_object_handle"].ToString(), dr["land_desc_layer"].ToString(), dr2["blockname"].ToString()));
                    if (dt3.Rows.Count > 0)
                    {
                        int action_flag = -1;
                        string status_code = "";
                        string message_txt = "";
                        string sKode = dt3.Rows[0]["cad_entity_text"].ToString();
                        if (sKode.Length > 20)
                        {
                            sKode = sKode.Substring(0, 20);
                        }
                        // Polygons with no code text inside are left unchanged and keep
                        // action_flag 0 from the copy step, so they are not imported.
                        int iKode = HelpClasses.GetDBInt("select count(*) from proland where proland_code = '" + sKode + "'");
                        if (iKode == 1)
                        {
                            if (HelpClasses.GetDBInt("select count(*) from proland where pro_code = '" + proCode + "' and proland_code = '" + sKode + "'") == 1)
                            {
                                action_flag = -1;
                                status_code = "U";
                                message_txt = "Oppdaterer eksisterende uteareal";
                            }
                            else
                            {
                                action_flag = 0;
                                status_code = "";
                                message_txt = "Feil, utearealskoden finnes under en annen eiendom";
                            }
                        }
                        else if (iKode == 0)
                        {
                            action_flag = -1;
                            status_code = "I";
                            message_txt = "Legger til nytt uteareal";
                        }
                        else
                        {
                            action_flag = 0;
                            status_code = "";
                            message_txt = "Feil, flere uteareal tilhørende samme tema med lik identitet";
                        }
                        HelpClasses.RunUpdateCommand("update cadimport set cad_entity_text = '" + dt3.Rows[0]["cad_entity_text"].ToString().Replace("'", "''") + "', ref_object_handle = '" + dt3.Rows[0]["cad_object_handle"].ToString().Replace("'", "''") + "', action_flag = " + action_flag + ", message_txt = '" + message_txt + "', status_code = '" + status_code + "' where cad_object_handle = '" + dr2["cad_object_handle"].ToString().Replace("'", "''") + "' and fsdraw_id = " + v_fsdraw_id);
                        // The code text, and the first description text below, point back at the
                        // polygon. ImportLandAreas uses that link to find the description.
                        HelpClasses.RunUpdateCommand("update cadimport set ref_object_handle = '" + dr2["cad_object_handle"].ToString() + "' where cad_object_handle = '" + dt3.Rows[0]["cad_object_handle"].ToString() + "' and fsdraw_id = " + v_fsdraw_id);
                        if (dt4.Rows.Count > 0)
                        {
                            HelpClasses.RunUpdateCommand("update cadimport set ref_object_handle = '" + dr2["cad_object_handle"].ToString() + "' where cad_object_handle = '" + dt4.Rows[0]["cad_object_handle"].ToString() + "' and fsdraw_id = " + v_fsdraw_id);
                        }
                    }
                }
            }
        }
        // for alle polygoner som utgjør bygninger skal egenskapsverdier for bygningene settes (TEGNING)
        private void UpdateCadImportForBuildings()
        {
            // Same procedure for buildings: footprint polygons on bld_bya_layer, the code text
            // checked against probld by up to 20 characters, and the description text linked back.
            // The outer loop runs over the single rule row.
            DataTable dt = HelpClasses.GetDataTable("select * from cadrule where cadrule_id = " + rec_cadrule["cadrule_id"].ToString());
            // start for hver polylinje som utgjør en bygning, finn alle tagg og blokker som ligger innenfor polylinjen
            foreach (DataRow dr in dt.Rows)
            {
                DataTable dt2 = HelpClasses.GetDataTable("select distinct cad_object_handle, cad_entity_layer, blockname from cadimport where cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and cad_entity_layer = '" + dr["bld_bya_layer"].ToString() + "' and fsdraw_id = " + v_fsdraw_id + " order by 2");
                foreach (DataRow dr2 in dt2.Rows)
                {
                    DataTable dt3 = HelpClasses.GetDataTable(SQLForRefHandles(dr2["cad_object_handle"].ToString(), dr["bld_code_layer"].ToString(), dr2["blockname"].ToString()));
                    DataTable dt4 = HelpClasses.GetDataTable(SQLForRefHandles(dr2["cad_object_handle"].ToString(), dr["bld_desc_layer"].ToString(), dr2["blockname"].ToString()));
                    if (dt3.Rows.Count > 0)
                    {
                        int action_flag = -1;
                        string status_code = "";
                        string message_txt = "";
                        string sKode = dt3.Rows[0]["cad_entity_text"].ToString();
                        if (sKode.Length > 20)
                        {
                            sKode = sKode.Substring(0, 20);
                        }
                        int iKode = HelpClasses.GetDBInt("select count(*) from probld where probld_code = '" + sKode + "'");
                        if (iKode == 1)
                        {
                            if (HelpClasses.GetDBInt("select count(*) from probld where pro_code = '" + proCode + "' and probld_code = '" + sKode + "'") == 1)
                            {
                                action_flag = -1;
                                status_code = "U";
                                message_txt = "Oppdaterer eksisterende bygning";
                            }
                            else
                            {
                                action_flag = 0;
                                status_code = "";
                                message_txt = "Feil, bygningskoden finnes under en annen eiendom";
                            }
                        }
                        else if (iKode == 0)
                        {
                            action_flag = -1;
                            status_code = "I";
                            message_txt = "Legger til ny bygning";
                        }
                        else
                        {
                            action_flag = 0;
                            status_code = "";
                            message_txt = "Feil, flere bygninger med samme identitet";
                        }
                        HelpClasses.RunUpdateCommand("update cadimport set cad_entity_text = '" + dt3.Rows[0]["cad_entity_text"].ToString().Replace("'", "''") + "', ref_object_handle = '" + dt3.Rows[0]["cad_object_handle"].ToString().Replace("'", "''") + "', action_flag = " + action_flag + ", message_txt = '" + message_txt + "', status_code = '" + status_code + "' where cad_object_handle = '" + dr2["cad_object_handle"].ToString().Replace("'", "''") + "' and fsdraw_id = " + v_fsdraw_id);
                        // As for land areas, the code text and description text point back at the
                        // building polygon for ImportLandAreas to read.
                        HelpClasses.RunUpdateCommand("update cadimport set ref_object_handle = '" + dr2["cad_object_handle"].ToString() + "' where cad_object_handle = '" + dt3.Rows[0]["cad_object_handle"].ToString() + "' and fsdraw_id = " + v_fsdraw_id);
                        if (dt4.Rows.Count > 0)
                        {
                            HelpClasses.RunUpdateCommand("update cadimport set ref_object_handle = '" + dr2["cad_object_handle"].ToString() + "' where cad_object_handle = '" + dt4.Rows[0]["cad_object_handle"].ToString() + "' and fsdraw_id = " + v_fsdraw_id);
                        }
                    }
                }
            }
        }

        // analyse av situasjonsplan
        private void AnalyzeDrawingPro()
        {
            // hent inn data i cadimport fra cadscan
            worker.ReportProgress(120);
            // cadimport has to be filled before the linking steps, which read its geometry.
            InsertIntoCadImportPro();

            // oppdater ref_object_handle for arealer
            worker.ReportProgress(130);
            UpdateCadImportForAreas();

            // oppdater ref_object_handle for bygninger
            worker.ReportProgress(140);
            UpdateCadImportForBuildings();

            // oppdater status for cadimport som fremdeles ligger med null etter alt som er utført over
            worker.ReportProgress(310);
            // Rows that are importable but still have no status get I. Rows with action_flag 0 are
            // left as they are.
            HelpClasses.RunUpdateCommand("update cadimport set status_code = 'I' where status_code is null and " + isyDBC.isyNvl("action_flag", "0") + " <> 0 and fsdraw_id = " + v_fsdraw_id);
        }

        /// <summary>
        /// Floor analysis, and the order of steps matters. First the copy, then the links that set
        /// ref_object_handle, then the checks that read those links, then propagation of identifier
        /// errors onto polygons. After that come the BTA outline, number splitting and deletion
        /// rows, and finally a default status that fills only what nothing else set.
        /// </summary>
        private void AnalyzeDrawing()
        {
            // hent inn data i cadimport fra cadscan
            worker.ReportProgress(120);
            InsertIntoCadImportFloor();

            // oppdater ref_object_handle for arealer
            worker.ReportProgress(130);
            UpdateRefHandlesForRooms();

            // leieareal knyttes til romareal
            worker.ReportProgress(140);
            UpdateRefHandlesForRentalAreas();

            // sjekk rom med ikke-lukket polylinje
            if (rec_cadrule["room_geom_closed"].ToString() == "-1") // rompolylinjer må være lukket
            {
                // for  nta og utleieareal
                worker.ReportProgress(150);
                UpdateMessagesForNotClosedPolyLines();
            }

            // sjekk rom med ikke-unikt romnummer i bygningen (i andre etasjer)
            worker.ReportProgress(160);
            // Numbers used on another floor are flagged F1.08 on texts and F1.08B on blocks. The
            // propagation step below carries the code onto the polygons.
            DataTable dt = GetNotUniqueRoomsNumbersInBuilding();
            foreach (DataRow dr in dt.Rows)
            {
                UpdateMessagesForNotUniqueRooms(
                    dr["err_msg"].ToString() + " Finn et nytt ledig romnummer og erstatt teksten i tegningen.",
                    dr["err_msg"].ToString() + " Finn et nytt ledig romnummer og erstatt blockattributtverdien i tegningen.",
                    "Romnummeret er ikke unikt i bygningen.",
                    "F1.08",
                    dr["cad_entity_text"].ToString());
            }

            // sjekk rom med ikke-unikt romnummer i etasjen
            worker.ReportProgress(160);
            // Numbers repeated within the drawing get F1.09 and F1.09B the same way.
            dt = GetNotUniqueRoomNumbersInDrawing();
            foreach (DataRow dr in dt.Rows)
            {
                UpdateMessagesForNotUniqueRooms(
                    dr["err_msg"].ToString() + " Endre romnummertekstene slik at hvert rom blir unikt i tegningen.",
                    dr["err_msg"].ToString() + " Endre blockattributtverdien slik at hvert rom blir unikt i tegningen.",
                    "Romnummeret er ikke unikt i etasjen (tegningen).",
                    "F1.09",
                    dr["cad_entity_text"].ToString());
            }

            // overfør feilmeldingene til rompolygonene
            worker.ReportProgress(170);
            // Runs after both number checks because it looks for the codes they wrote on the
            // identifiers.
            UpdateMessagesForOrgPolyLines("Romnummeret i polygonet er ikke unikt i bygningen.", "F1.08");
            UpdateMessagesForOrgPolyLines("Romnummeret i polygonet er ikke unikt i tegningen.", "F1.09");

            // rapporter flere identifikasjoner av egenskapsverdier til samme rom (rompolygon)
            if (rec_cadrule["room_code_layer"].ToString().Length > 0)
            {
                worker.ReportProgress(180);
                // Per identifier layer, polygons with more than one linked identifier get a
                // letter-suffixed F1.10 code on all of their identifiers.
                dt = RoomDuplicates(rec_cadrule["room_code_layer"].ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    UpdateMessagesForRoomDuplicates(dr["err_msg"].ToString() + "Fjern de blocker eller tekster som ikke tilhører rompolygonet.", "F1.10A", dr["ref_object_handle"].ToString());
                }
            }
            if (rec_cadrule["room_desc_layer"].ToString().Length > 0)
            {
                worker.ReportProgress(190);
                dt = RoomDuplicates(rec_cadrule["room_desc_layer"].ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    UpdateMessagesForRoomDuplicates(dr["err_msg"].ToString() + "Fjern overflødige rombeskrivelsestekster.", "F1.10B", dr["ref_object_handle"].ToString());
                }
            }
            if (rec_cadrule["room_astcls_layer"].ToString().Length > 0)
            {
                worker.ReportProgress(200);
                dt = RoomDuplicates(rec_cadrule["room_astcls_layer"].ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    UpdateMessagesForRoomDuplicates(dr["err_msg"].ToString() + "Fjern overflødige romfunksjonstekster.", "F1.10C", dr["ref_object_handle"].ToString());
                }
            }
            if (rec_cadrule["room_astclstype_layer"].ToString().Length > 0)
            {
                worker.ReportProgress(210);
                dt = RoomDuplicates(rec_cadrule["room_astclstype_layer"].ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    UpdateMessagesForRoomDuplicates(dr["err_msg"].ToString() + "Fjern overflødige romfunksjonstypetekster.", "F1.10D", dr["ref_object_handle"].ToString());
                }
            }
            worker.ReportProgress(220);
            // The LIKE match on F1.10 carries all four suffixed codes onto the polygons in one
            // statement.
            UpdateMessagesForOrgPolyLines("Duplikate egenskapsverdier til rommet. Fjern overflødige beskrivelsestekster, eller blocker.", "F1.10");

            // rapporter at nta- og leiearealobjekter overlapper eller inneholder hverandre
            if (rec_cadrule["room_nta_layer"].ToString().Length > 0)
            {
                worker.ReportProgress(230);
                // Each pair comes back in both orders, so both polygons of an overlapping pair get
                // their own record.
                dt = FindOverlappingGeometry(rec_cadrule["room_nta_layer"].ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    AnalyzeOverlap(dr["a_handle"].ToString(), dr["b_handle"].ToString());
                }
            }
            if (rec_cadrule["room_lease_layer"].ToString().Length > 0)
            {
                worker.ReportProgress(240);
                // Lease overlaps only add a message on the first handle. Because pairs come in
                // both orders, both polygons end up flagged.
                dt = FindOverlappingGeometry(rec_cadrule["room_lease_layer"].ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    UpdateMessagesForLeiearealOverlap(dr["a_handle"].ToString(), "Rommets nettoareal/leieareal polygon overlapper et annet.");
                }
            }
            // rapporter identifikasjonselement som ikke ligger innenfor et rompolygon
            worker.ReportProgress(250);
            // Identifiers that linking did not attach to any polygon are flagged: room numbers get
            // F1.13, names and specifications F1.13A.
            UpdateEntitiesWithoutPolygon(
                rec_cadrule["room_code_layer"].ToString(),
                rec_cadrule["room_block_name"].ToString(),
                "Romnummeret ligger ikke innenfor et rompolygon. Tegn et polygon rundt romnummeret. ",
                "F1.13");
            UpdateEntitiesWithoutPolygon(
                rec_cadrule["room_astrspec_cap_unit_layer"].ToString(),
                rec_cadrule["room_spec_block_name"].ToString(),
                "Romnavn/spesifikasjon ligger ikke innenfor et rompolygon. Tegn et polygon. ",
                "F1.13A");
            // rapporter rompolygoner som mangler romnummer
            worker.ReportProgress(260);
            UpdatePolygonsWithoutNumbers(
                rec_cadrule["room_astrspec_cap_unit_layer"].ToString(),
                rec_cadrule["room_spec_block_name"].ToString(),
                "Rompolygonet mangler romnummer. Finn et ledig romnummer (i bygningen) og skriv det innenfor polygonet. ",
                "F1.14");

            // oppdaterer etasjens bta-arealobjekt
            worker.ReportProgress(290);
            // Runs after the checks, so the BTA outline ends with status U regardless of messages
            // set above.
            UpdateBTALayer();

            // oppdaterer romnummerets verdier til verdier hentet fra tegningen
            worker.ReportProgress(295);
            // Runs on polygons that are still importable, after all checks have set action_flag 0
            // where needed.
            UpdateRoomAndBuilding();

            // finn rom som ikke lenger finnes i tegningen
            worker.ReportProgress(300);
            // Deletion rows are added late, so the earlier checks never see them.
            FindRoomForDelete();

            // oppdater status for cadimport som fremdeles ligger med null etter alt som er utført over
            worker.ReportProgress(310);
            HelpClasses.RunUpdateCommand("update cadimport set status_code = 'I' where status_code is null and " + isyDBC.isyNvl("action_flag", "0") + " <> 0 and fsdraw_id = " + v_fsdraw_id);
        }

        // -----------------------------------------------------------------
        // RUTINE SOM KJØRES FRA GUI
        // -----------------------------------------------------------------

        // ANALYSE

        public object PerformAnalyze()
        {
            // Runs the analysis once per parent row. Rows with both building and floor codes get
            // the floor analysis; otherwise, rows with pro_code get the site analysis. Returns the
            // last status. Errors are shown and stop the remaining rows.
            string sMessage = "OK";

            try
            {
                // analyser data og gi data i cadimport status og feilmeldinger
                worker.ReportProgress(110);

                // for alle rekorder i parenttable
                foreach (DataRow dr in parenttable.Rows)
                {
                    if (worker.CancellationPending == true)
                    {
                        worker_events.Cancel = true;
                        break;
                    }
                    if (dr.Table.Columns.Contains("probld_code"))
                    {
                        v_probld_code = dr["probld_code"].ToString();
                    }
                    if (dr.Table.Columns.Contains("probldfloor_code"))
                    {
                        v_probldfloor_code = dr["probldfloor_code"].ToString();
                    }
                    // The codes live in fields, so a row without these columns reuses the previous
                    // row's values.
                    if (v_probld_code.Length > 0 && v_probldfloor_code.Length > 0)
                    {
                        // nettoareal og leieareal kan ikke ligge på samme lag
                        if (rec_cadrule["room_nta_layer"].ToString() == rec_cadrule["room_lease_layer"].ToString())
                        {
                            // Two empty layer names also count as equal, so a rule with neither an
                            // NTA nor a lease layer stops the analysis here.
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("ANALYZEERROR"));
                        }

                        // ved behov kan analysen flyttes til databasen
                        if (cStartData.GetJTParameterBool("UseDBForCADAnalyze") != true)
                        {
                            // The in-process analysis is the default. The UseDBForCADAnalyze
                            // parameter hands the whole floor analysis to cad_util.analyze_cad
                            // with the same drawing, building, floor, time and user.
                            AnalyzeDrawing();
                        }
                        else
                        {
                            int inscom = 0;
                            // bruk database til jobben
                            ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("cad_util.analyze_cad");
                            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_fsdraw_id", "number", 0, v_fsdraw_id, "In");
                            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_probld_code", "varchar2", 16, v_probld_code, "In");
                            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_probldfloor_code", "varchar2", 8, v_probldfloor_code, "In");
                            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "date_run", "date", 70, DateTime.Now, "In");
                            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_fsuser_code", "varchar2", 30, cStartData.JTUser, "In");
                            sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref inscom);
                            if (sMessage != "OK")
                            {
                                throw new DatabaseException(sMessage);
                            }
                        }

                    }
                    else if (dr.Table.Columns.Contains("pro_code"))
                    {

                        proCode = dr["pro_code"].ToString();
                        if (proCode.Length > 0)
                        {
                            // The site analysis runs only when the property code is non-empty.
                            AnalyzeDrawingPro();
                        }
                    }
                }

                if (worker.CancellationPending == true)
                {
                    worker_events.Cancel = true;
                }
                else
                {
                    // 1000 marks the end of the whole stage, distinct from the 100 that the scan
                    // sends.
                    worker.ReportProgress(1000);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return sMessage;

        }
        #endregion SETT TIL STATUS ANALYSE

        // ********************************************************************************
        // I M P O R T E R   R E S U L T A T E T   T I L   D A T A B A S E N
        // ********************************************************************************
        #region IMPORTER RESULTATET TIL DATABASEN

        // TEGNING
        // importerer uteareal og bygninger fra situasjonsplanen
        private void ImportLandAreas()
        {
            // for alle registrerte tema
            foreach (DataRow dr in FDVLib.HelpClasses.GetDataTable("select * from cadruleland where land_area_layer is not null and cadrule_id = " + rec_cadrule["cadrule_id"].ToString()).Rows)
            {
                // for alle cad-entiteter som er rapportert for temaet
                foreach (DataRow dr2 in FDVLib.HelpClasses.GetDataTable("select pro.fm_fsdraw_id, pro.pro_code, cadimport.cad_entity_text as item_code, cadruleland.proland_type, 'AREA' as geom_type, cadimport.cad_object_handle, cadimport.cad_entity_type, cadimport.cad_entity_layer, cadimport.cad_entity_area, cadimport.cad_entity_length, cadimport.date_run as last_updated, cadimport.fsuser_code, cadimport.action_flag, cadimport.message_txt, cadimport.status_code from cadimport inner join pro on cadimport.fsdraw_id = pro.fm_fsdraw_id inner join cadruleland on cadimport.cad_entity_layer = cadruleland.land_area_layer inner join fsdraw on cadruleland.cadrule_id = fsdraw.cadrule_id where cadimport.action_flag <> 0 and cadimport.cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and cadimport.cad_entity_text is not null and cadimport.cad_entity_layer = '" + dr["land_area_layer"].ToString() + "' and cadimport.fsdraw_id = " + v_fsdraw_id).Rows)
                {
                    // hent beskrivelse av utearealet
                    string desc = FDVLib.HelpClasses.GetDBText("select cadimport.cad_entity_text from cadimport where cadimport.fsdraw_id = " + v_fsdraw_id + " and cadimport.cad_entity_layer = '" + dr["land_desc_layer"].ToString() + "' and cadimport.ref_object_handle = '" + dr2["cad_object_handle"].ToString() + "'").ToString();
                    // Imports the site drawing. For each land theme with an area layer, every
                    // importable polygon with a code is written to proland; afterwards, every
                    // importable building polygon is written to probld. The description is the
                    // text on the theme's description layer that points at the polygon, or Ukjent
                    // when there is none.
                    if (desc.Length == 0)
                    {
                        desc = "Ukjent";
                    }
                    // sjekk om arealobjektet skal opprettes som nytt eller erstatte eksisterende
                    string status_code = dr2["status_code"].ToString(); // '' - importeres ikke; I - nytt; U - oppdateres;
                    // The decision depends only on whether the code exists in proland: any match
                    // updates, none inserts. Blocked rows never reach this point because the query
                    // takes only rows whose action_flag is not 0.
                    int iCount = HelpClasses.GetDBInt("select count(*) from proland where proland_code = '" + dr2["item_code"].ToString() + "'");
                    if (iCount > 0)
                    {
                        status_code = "U";
                    }
                    else
                    {
                        status_code = "I";
                    }
                    // sjekk om arealobjektet skal opprettes som nytt eller erstatte eksisterende
                    if (dr2["action_flag"].ToString() != "0" && status_code == "I")
                    {
                        // A new area gets a fresh objectid from OBJID_SEQ. Its area goes in as the
                        // single ? parameter.
                        int uniqueid32 = FDVLib.HelpClasses.NextSequenceId("OBJID_SEQ");
                        string uniqueid = uniqueid32.ToString();
                        string sInsert = "insert into proland (proland_code, pro_code, objectid," +
                            "created_by, created_date, description, area, cad_object_handle, proland_type ) values(" +
                            "'" + dr2["item_code"].ToString() + "', '" + dr2["pro_code"].ToString() + "', " + uniqueid + ", user, sysdate, '" + desc +
                            "', ?, '" + dr2["cad_object_handle"].ToString() +
                            "', '" + dr["proland_type"].ToString() + "' )";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sInsert);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "area", "double", 0, Convert.ToDouble(dr2["cad_entity_area"]));
                        int inscom = 0;
                        string sMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref inscom);
                        // A failed insert is shown, and the loop moves on to the next polygon.
                        if (sMessage != "OK")
                        {
                            FDVUserMessage.cUserMessage.ShowMessage(sMessage);
                        }
                    }
                    else if (dr2["action_flag"].ToString() != "0" && status_code == "U")
                    {
                        // oppdater nødvendige rekorder 
                        string sUpdate = "update proland set " +
                            ((desc.Length == 0) ? "" : "description = '" + desc + "', ") +
                            "area = ?, modified_by = user, modified_date = sysdate, cad_object_handle = '" + dr2["cad_object_handle"].ToString() +
                            "', proland_type = '" + dr["proland_type"].ToString() +
                            "' where proland_code = '" + dr2["item_code"].ToString() + "'";
                        // desc is never empty here because of the Ukjent fallback, so the
                        // description is always rewritten along with area, handle and type.
                        ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "area", "double", 0, Convert.ToDouble(dr2["cad_entity_area"]));
                        int nact = 0;
                        ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref nact);
                    }
                }
            }

            // for alle registrerte tema
            foreach (DataRow dr3 in FDVLib.HelpClasses.GetDataTable("select * from cadrule where cadrule_id = " + rec_cadrule["cadrule_id"].ToString()).Rows)
            {
                // for alle cad-entiteter som er rapportert for temaet
                foreach (DataRow dr4 in FDVLib.HelpClasses.GetDataTable("select pro.fm_fsdraw_id, pro.pro_code, cadimport.cad_entity_text as item_code, 'BLD' as geom_type, cadimport.cad_object_handle, cadimport.cad_entity_type, cadimport.cad_entity_layer, cadimport.cad_entity_area, cadimport.cad_entity_length, cadimport.date_run as last_updated, cadimport.fsuser_code, cadimport.action_flag, cadimport.message_txt, cadimport.status_code from cadimport inner join pro on cadimport.fsdraw_id = pro.fm_fsdraw_id where cadimport.action_flag <> 0 and cadimport.cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and cadimport.cad_entity_text is not null and cadimport.cad_entity_layer = '" + dr3["bld_bya_layer"].ToString() + "' and cadimport.fsdraw_id = " + v_fsdraw_id).Rows)
                {
                    // hent beskrivelse av bygningen
                    string desc = FDVLib.HelpClasses.GetDBText("select cadimport.cad_entity_text from cadimport where cadimport.fsdraw_id = " + v_fsdraw_id + " and cadimport.cad_entity_layer = '" + dr3["bld_desc_layer"].ToString() + "' and cadimport.ref_object_handle = '" + dr4["cad_object_handle"].ToString() + "'").ToString();
                    if (desc.Length == 0)
                    {
                        desc = "Ukjent";
                    }
                    // Makes sure prool holds code U before any building is inserted with
                    // prool_code U. The WHERE clause keeps it to a single row.
                    FDVLib.HelpClasses.RunInsertCommand("insert into prool (prool_code, description) select 'U', 'Ukjent' from dual where 'U' not in (select prool_code from prool)");
                    // sjekk om arealobjektet skal opprettes som nytt eller erstatte eksisterende
                    string status_code = dr4["status_code"].ToString(); // '' - importeres ikke; I - nytt; U - oppdateres;
                    // Same existence test for buildings, this time against probld.
                    int iCount = HelpClasses.GetDBInt("select count(*) from probld where probld_code = '" + dr4["item_code"].ToString() + "'");
                    if (iCount > 0)
                    {
                        status_code = "U";
                    }
                    else
                    {
                        status_code = "I";
                    }
                    // sjekk om arealobjektet skal opprettes som nytt eller erstatte eksisterende
                    if (dr4["action_flag"].ToString() != "0" && status_code == "I")
                    {
                        // New buildings get an objid from OBJID_SEQ, the description as name and
                        // the footprint area as bya.
                        int uniqueid32 = FDVLib.HelpClasses.NextSequenceId("OBJID_SEQ");
                        string uniqueid = uniqueid32.ToString();
                        string sInsert = "insert into probld (probld_code, pro_code, objid," +
                            "name, opprettet_av, opprettet_dato, bya, cad_object_handle, prool_code ) values(" +
                            "'" + dr4["item_code"].ToString() + "', '" + dr4["pro_code"].ToString() + "', " + uniqueid + ", '" + desc + "', user, sysdate, ?, '" + dr4["cad_object_handle"].ToString() + "', 'U' )";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sInsert);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "bya", "double", 0, Convert.ToDouble(dr4["cad_entity_area"]));
                        int inscom = 0;
                        string sMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref inscom);
                        if (sMessage != "OK")
                        {
                            FDVUserMessage.cUserMessage.ShowMessage(sMessage);
                        }
                    }
                    else if (dr4["action_flag"].ToString() != "0" && status_code == "U")
                    {
                        // oppdater nødvendige rekorder 
                        string sUpdate = "update probld set " +
                            ((desc.Length == 0) ? "" : "name = '" + desc + "', ") +
                            "bya = ?, endret_av = user, endret_dato = sysdate, cad_object_handle = '" + dr4["cad_object_handle"].ToString() +
                            "' where probld_code = '" + dr4["item_code"].ToString() + "'";
                        // Existing buildings get their name, bya and handle refreshed.
                        ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "bya", "double", 0, Convert.ToDouble(dr4["cad_entity_area"]));
                        int nact = 0;
                        ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref nact);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a floor's outline. It takes the first importable polyline on the BTA layer and
        /// stores its length as the floor perimeter, together with delete_flag 0 and the handle. It
        /// then replaces the floor's BTA geometry row with a copy of the cadimport row. It returns
        /// without change when no such polyline exists, and any non-OK status throws.
        /// </summary>
        private void ImportFloorData(string fsdrawId, string floorBtaLayer, string probldCode, string probldfloorCode)
        {
            string sSql = "select cad_entity_length, cad_object_handle from cadimport " +
                string.Format("where fsdraw_id = {0} and cad_entity_layer = '{1}' and cad_entity_type in ('POLYLINE_CLOSED', 'POLYLINE_OPEN') and action_flag <> 0",
                fsdrawId, floorBtaLayer);
            DataTable floorDataTable = HelpClasses.GetDataTable(sSql);
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }

            // Only the first polyline found is used when the layer holds several.
            if (floorDataTable.Rows.Count == 0) return;
            DataRow floorDataRow = floorDataTable.Rows[0];
            string cadObjectHandle = floorDataRow["cad_object_handle"].ToString();

            string sUpdate =
                "update probldfloor set perimeter = ?, delete_flag = 0, " +
                string.Format("cad_object_handle = '{0}', ", cadObjectHandle) +
                "modified_by = user, modified_date = sysdate " +
                string.Format("where probld_code = '{0}' and probldfloor_code = '{1}'", probldCode, probldfloorCode);
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            // An empty length is passed as 0.
            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "perimeter", "double", 0, floorDataRow["cad_entity_length"].ToString().Length == 0 ? 0 : Convert.ToDouble(floorDataRow["cad_entity_length"]));
            int nact = 0;
            string sMessage = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref nact);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }

            // detaljer
            sMessage = HelpClasses.RunDeleteCommand(string.Format(
                "delete from probldfloorgeom " +
                "where probld_code = '{0}' and probldfloor_code = '{1}' and geom_type = 'BTA'",
                probldCode, probldfloorCode));
            // The old BTA row is deleted before the copy, which keeps one BTA geometry per floor.
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            // The geometry is copied straight from cadimport with an INSERT ... SELECT.
            sMessage = HelpClasses.RunInsertCommand(string.Format(
                "insert into probldfloorgeom " +
                "(probld_code, probldfloor_code, geom_type, cad_object_handle, cad_entity_type, cad_entity_layer, cad_entity_area, cad_entity_length, last_updated, fsuser_code, geometry) " +
                "(select '{0}', '{1}', 'BTA', cad_object_handle, cad_entity_type, cad_entity_layer, cad_entity_area, cad_entity_length, date_run, fsuser_code, geometry ",
                probldCode, probldfloorCode) +
                    " from cadimport " +
                string.Format(" where fsdraw_id = {0} and cad_object_handle = '{1}')",
                fsdrawId, cadObjectHandle));
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
        }

        /// <summary>
        /// Creates missing room class and type codes from drawing values when the import rule
        /// allows it (flag -1). Type creation sits inside the class branch, so it also needs the
        /// class flag and a class code.
        /// </summary>
        private void ImportRomfunksjoner(string v_probldrom_name, string v_astcls_code, string v_astclstype_code)
        {
            // hvis rom-funksjon ikke eksisterer og skal legges til i databasen, gjør dette.
            if (rec_cadimprule["prop_astcls_new_flag"].ToString() == "-1" && v_astcls_code.Length > 0)
            {
                if (HelpClasses.GetDBInt("select count(*) from astcls where astcls_code = '" + v_astcls_code + "'") == 0)
                {
                    HelpClasses.RunInsertCommand("insert into astcls (astcls_code, description) values ('" +
                        v_astcls_code + "', '" + v_probldrom_name + "(Rombeskrivelse fra CAD tegning)')");
                }
                if (rec_cadimprule["prop_astcls_type_new_flag"].ToString() == "-1" && v_astclstype_code.Length > 0)
                {
                    if (HelpClasses.GetDBInt("select count(*) from astclstype where astcls_code = '" + v_astcls_code + "' and astclstype_code = '" + v_astclstype_code + "'") == 0)
                    {
                        HelpClasses.RunInsertCommand("insert into astclstype (astcls_code, astclstype_code, description) values ('" +
                            v_astcls_code + "', '" + v_astclstype_code + "', '" + v_probldrom_name + "(Rombeskrivelse fra CAD tegning)')");
                    }
                }
            }
        }

        /// <summary>
        /// Writes class and type onto a room of the current building. The room is matched by
        /// building and room code only.
        /// </summary>
        private void UpdateRoomDescriptions(string v_probldrom_code, string v_astcls_code, string v_astclstype_code)
        {
            HelpClasses.RunUpdateCommand("update probldrom set astcls_code = '" + v_astcls_code +
                "', astclstype_code = '" + v_astclstype_code +
                "' where probld_code = '" + v_probld_code +
                "' and probldrom_code = '" + v_probldrom_code + "'");
        }

        private void ImportRomBeskrivelser(string v_probldrom_code, string v_probldrom_name, string v_astrspec_code, string v_astrname_code, string v_fsunit_type, string v_room_capasity_txt)
        {
            // hvis rombeskrivelse eller særbetegnelse ikke eksisterer og skal legges til i databasen. bruk samme tekst på romnavn og spesifikasjon
            if (rec_cadimprule["prop_astrname_new_flag"].ToString() == "-1" && v_astrname_code.Length > 0)
            {
                if (HelpClasses.GetDBInt("select count(*) from astrname where astrname_code = '" + v_astrname_code + "'") == 0)
                {
                    HelpClasses.RunInsertCommand("insert into astrname (astrname_code, roomname) values ('" +
                        v_astrname_code + "', '" + v_probldrom_name + "')");
                }
            }
            if (rec_cadimprule["prop_specfsunit_new_flag"].ToString() == "-1" && v_fsunit_type.Length > 0)
            {
                if (HelpClasses.GetDBInt("select count(*) from fsunittype where fsunit_type = '" + v_fsunit_type + "'") == 0)
                {
                    HelpClasses.RunInsertCommand("insert into fsunittype (fsunit_type, unit_description) values ('" +
                        v_fsunit_type + "', 'Import fra CAD tegning')");
                }
            }
            double room_capasity = 0;
            if (v_room_capasity_txt.Length > 0)
            {
                try
                {
                    room_capasity = Convert.ToDouble(v_room_capasity_txt);
                }
                catch
                {
                    room_capasity = 0;
                }
            }
            // A specification is created only when there is a name code. It is keyed by name and
            // spec code and gets placeholder text plus the parsed capacity.
            if (rec_cadimprule["prop_astrspec_new_flag"].ToString() == "-1" && v_astrname_code.Length > 0)
            {
                if (HelpClasses.GetDBInt("select count(*) from astrspec where astrname_code = '" + v_astrname_code + "' and astrspec_code = '" + v_astrspec_code + "'") == 0)
                {
                    string sInsert = "insert into astrspec (astrname_code, astrspec_code," +
                        "roomspec,  std_capasity, fsunit_type) values (" +
                        "'" + v_astrname_code + "', '" + v_astrspec_code + "', " +
                        "'Ny romspesifikasjon', ?, '" + v_fsunit_type + "')";
                    ActiveDatabase.DatabaseHandler.NewInsertCommand(sInsert);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "std_capasity", "double", 0, room_capasity);
                    int inscom = 0;
                    ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref inscom);
                }
            }
            // With both codes, the astromspec link is inserted, or its capacity and unit are
            // refreshed. With only a name, the room just gets the name.
            if (v_astrname_code.Length > 0)
            {
                if (v_astrspec_code.Length > 0)
                {
                    // hvis romnavn/spesifikasjon eksisterer skal koblingen til de opprettes hvis ikke rekorden finnes
                    if (v_probld_code.Length > 0 && v_probldrom_code.Length > 0)
                    {
                        if (HelpClasses.GetDBInt("select count(*) from astromspec where probld_code = '" + v_probld_code + "' and probldrom_code = '" + v_probldrom_code + "' and astrname_code = '" + v_astrname_code + "' and astrspec_code = '" + v_astrspec_code + "'") == 0)
                        {
                            string sInsert = "insert into astromspec (probld_code, probldrom_code, " +
                                "astrname_code, astrspec_code, room_capasity, fsunit_type) values (" +
                                "'" + v_probld_code + "', '" + v_probldrom_code + "', " +
                                "'" + v_astrname_code + "', '" + v_astrspec_code + "', ?, '" + v_fsunit_type + "')";
                            ActiveDatabase.DatabaseHandler.NewInsertCommand(sInsert);
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "std_capasity", "double", 0, room_capasity);
                            int inscom = 0;
                            ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref inscom);
                        }
                        else
                        {
                            string sUpdate = "update astromspec set room_capasity = ?, " +
                                "fsunit_type = '" + v_fsunit_type + "' where probld_code = '" + v_probld_code + "' and probldrom_code = '" + v_probldrom_code +
                                "' and astrname_code = '" + v_astrname_code + "' and astrspec_code = '" + v_astrspec_code + "'";
                            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "room_capasity", "double", 0, room_capasity);
                            int nact = 0;
                            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref nact);
                        }

                        // oppdater rommet med romnavn hvis det bare er brukt én romspesifikasjon i databasen
                        if (HelpClasses.GetDBInt("select count(*) from astromspec where probld_code = '" + v_probld_code + "' and probldrom_code = '" + v_probldrom_code + "'") == 1)
                        {
                            // When the room has exactly one specification, max() returns that
                            // specification's name code, which becomes the room's name.
                            string new_astrname_code = HelpClasses.GetDBText("select max(astrname_code) from astromspec where probld_code = '" + v_probld_code + "' and probldrom_code = '" + v_probldrom_code + "'").ToString();
                            HelpClasses.RunUpdateCommand("update probldrom set astrname_code = '" + new_astrname_code +
                                "' where probld_code = '" + v_probld_code +
                                "' and probldrom_code = '" + v_probldrom_code + "'");
                        }
                    }
                }
                else
                {
                    // hvis rombeskrivelse eksisterer skal rommet bare oppdateres med denne rombeskrivelsen
                    HelpClasses.RunUpdateCommand("update probldrom set astrname_code = '" + v_astrname_code +
                                "' where probld_code = '" + v_probld_code +
                                "' and probldrom_code = '" + v_probldrom_code + "'");
                }
            }
        }
        // import romdetaljer (romnr og romblock)
        // rom som ikke finnes i tegning lukkes
        private void ImportRooms()
        {
            // hent kontroll for leieareal 
            string sSQL =
                "select ci.status_code, " +
                "ci.cad_entity_area, ci.action_flag " +
                "from fsdraw fd inner join cadrule cr on fd.cadrule_id = cr.cadrule_id inner join cadimport ci on fd.fsdraw_id = ci.fsdraw_id " +
                "where ci.cad_entity_layer = cr.room_lease_layer and fd.fsdraw_id           = " + v_fsdraw_id + " ";

            // hent independente verdier
            string sDescription =
                "select min(cad_entity_text) from cadimport where cad_entity_type = 'TEXT_SLINE' and '" + room_ident_type + "' in ('T', 'TB') and fsdraw_id = fd.fsdraw_id and ref_object_handle = ci.cad_object_handle " +
                "and cad_entity_layer = cr.room_desc_layer ";
            // sDescription and sDescriptionBlock are correlated subquery templates for the polygon
            // ci. They read the first (min) text on the description layer that points at it, or
            // the first description attribute of a room block that points at it. The large query
            // below builds its other columns by swapping the layer or attribute column name with
            // Replace.
            string sDescriptionBlock =
                "select min(b.cad_entity_text) from cadblock b, cadimport cb where cb.cad_entity_type = 'BLOCK' and '" + room_ident_type + "' in ('B', 'TB') and b.fsdraw_id = ci.fsdraw_id and b.cad_object_handle = cb.cad_object_handle and " +
                "b.fsdraw_id = cb.fsdraw_id and cb.ref_object_handle = ci.cad_object_handle and b.cad_entity_attrib = cr.room_desc_blatt";

            // Returns one row per importable NTA polygon. Building and floor default to the
            // current fields, and the room code defaults to the polygon's number, whenever the
            // split step left them empty.
            DataTable dt = HelpClasses.GetDataTable(
                "select ci.fsdraw_id, " + isyDBC.isyNvl("ci.probld_code", "'" + v_probld_code + "'") + " as probld_code, " + isyDBC.isyNvl("ci.probldfloor_code", "'" + v_probldfloor_code + "'") + " as probldfloor_code, ci.status_code, " +
                isyDBC.isyNvl("ci.probldrom_code", "ci.cad_entity_text") + " as probldrom_code, (" + sDescription + ") as description, (" + sDescriptionBlock + ") as description_b,  " +
                "(" + sDescription.Replace("room_desc_layer", "room_astcls_layer") + ") as astcls_code, (" + sDescriptionBlock.Replace("room_desc_blatt", "room_astcls_blatt") + ") as astcls_code_b, " +
                "(" + sDescription.Replace("room_desc_layer", "room_astclstype_layer") + ") as astclstype_code, (" + sDescriptionBlock.Replace("room_desc_blatt", "room_astclstype_blatt") + ") as astclstype_code_b, " +
                "(" + sDescription.Replace("room_desc_layer", "room_astrspec_cap_unit_layer") + ") as room_astrspec_cap_unit_layer, (" + sDescriptionBlock.Replace("room_desc_blatt", "room_astrname_blatt") + ") as astrname_code,  " +
                "(" + sDescriptionBlock.Replace("room_desc_blatt", "room_spec_astcls_blatt") + ") as spec_astcls_code, (" + sDescriptionBlock.Replace("room_desc_blatt", "room_spec_astclstype_blatt") + ") as spec_astclstype_code,  " +
                "(" + sDescriptionBlock.Replace("room_desc_blatt", "room_astrspec_blatt") + ") as astrspec_code, " +
                "(" + sDescriptionBlock.Replace("room_desc_blatt", "room_capasity_blatt") + ") as room_capasity_txt, (" + sDescriptionBlock.Replace("room_desc_blatt", "room_cap_unit_blatt") + ") as fsunit_type, " +
                "'NTA' as geom_type, ci.cad_object_handle, ci.cad_entity_text, ci.cad_entity_type, ci.cad_entity_layer, ci.cad_entity_area, ci.cad_entity_length, ci.date_run as last_updated, ci.fsuser_code " +
                "from cadimport ci, cadrule cr, fsdraw fd " +
                "where ci.cad_entity_layer = cr.room_nta_layer and ci.action_flag <> 0 and cr.cadrule_id = fd.cadrule_id and fd.fsdraw_id = ci.fsdraw_id and ci.fsdraw_id = " + v_fsdraw_id);
            if (HelpClasses.ResultMessage != "OK")
            {
                throw new DatabaseException(HelpClasses.ResultMessage);
            }
            foreach (DataRow dr in dt.Rows)
            {
                // Block values win over text values whenever they are non-empty.
                string room_desc = (dr["description_b"].ToString().Length > 0) ? dr["description_b"].ToString() : dr["description"].ToString();
                string room_astcls_code = (dr["astcls_code_b"].ToString().Length > 0) ? dr["astcls_code_b"].ToString() : dr["astcls_code"].ToString();
                string room_astclstype_code = (dr["astclstype_code_b"].ToString().Length > 0) ? dr["astclstype_code_b"].ToString() : dr["astclstype_code"].ToString();
                // hent ut leiearealet som gjelder for rommet
                DataTable dt_lease = HelpClasses.GetDataTable(sSQL + "and ci.cad_entity_text  = '" + dr["cad_entity_text"].ToString() + "'");
                if (HelpClasses.ResultMessage != "OK")
                {
                    throw new DatabaseException(HelpClasses.ResultMessage);
                }
                double leaseArea = 0;
                if (dt_lease.Rows.Count > 0)
                {
                    if (dt_lease.Rows[0]["status_code"].ToString() == "I" || dt_lease.Rows[0]["status_code"].ToString() == "U")
                    {
                        if (dt_lease.Rows[0]["action_flag"].ToString() != "0")
                        {
                            leaseArea = (dt_lease.Rows[0]["cad_entity_area"].ToString().Length == 0) ? 0 : Convert.ToDouble(dt_lease.Rows[0]["cad_entity_area"]);
                        }
                        else
                        {
                            leaseArea = 0;
                        }
                    }
                    else
                    {
                        leaseArea = 0;
                    }
                }
                // Polygons without a building code or a room code are skipped entirely.
                if (dr["probld_code"].ToString().Length > 0 && dr["probldrom_code"].ToString().Length > 0)
                {

                    string probldrom_code = dr["probldrom_code"].ToString();
                    bool b_import = true;
                    // With a filter set, rooms outside it go to the removal branch below. Filter 1
                    // imports room 101 but removes or flags room 201.
                    if (romfilter != null && romfilter.ToString().Length > 0)
                    {
                        if (!probldrom_code.StartsWith(romfilter.ToString()))
                        {
                            b_import = false;
                        }
                    }
                    if (b_import && (dr["status_code"].ToString() == "I" || dr["status_code"].ToString() == "U"))
                    {
                        string status_code = ""; // '' - importeres ikke; I - nytt; U - oppdateres;
                        string sMessage;
                        // sjekk om rommet allerede finnes
                        int iCnt = HelpClasses.GetDBInt("select count(*) from probldrom where probld_code = '" + dr["probld_code"].ToString() +
                            "' and probldrom_code = '" + probldrom_code + "'");
                        // sjekk om data skal opprettes som nytt eller erstatte eksisterende rommet
                        string objectID = "0";
                        // An existing room is updated even when the analysis said I, because iCnt
                        // shows it is already there.
                        if (dr["status_code"].ToString() == "U" || (dr["status_code"].ToString() == "I" && iCnt == 1))
                        {
                            // hent objektid for rommet. mangler den, får rommet en ny objektid
                            status_code = "U";
                            int iObjectID = HelpClasses.GetDBInt("select objid from probldrom where probld_code = '" + dr["probld_code"].ToString() + "' and probldrom_code = '" + probldrom_code + "'");
                            objectID = iObjectID.ToString();
                            string sObjidInsert = "";
                            // A missing objid (0) gets a new one, and the history entry is then
                            // recorded as I.
                            if (objectID.Length == 0 || objectID == "0")
                            {
                                // generer ny unique id og registrer rommet på nytt
                                iObjectID = HelpClasses.NextSequenceId("OBJID_SEQ");
                                string strObjid32 = iObjectID.ToString();
                                sObjidInsert = "objid = " + strObjid32 + ", ";
                                status_code = "I";
                            }
                            // oppdater nødvendige rekorder 
                            string sUpdate = "update probldrom set " +
                                ((room_desc.Length == 0) ? "" : "description = ?, ") +
                                ((dr["cad_entity_area"].ToString().Length == 0) ? "" : "nta = ?, ") +
                                ((dr["cad_entity_length"].ToString().Length == 0) ? "" : "perimeter = ?, ") +
                                ((leaseArea == 0) ? "" : "bta = ?, ") +
                                "cad_object_handle = '" + dr["cad_object_handle"].ToString() + "', " +
                                "fm_fsdraw_id = " + v_fsdraw_id + ", " +
                                "user_modified = user, date_modified = sysdate, " + sObjidInsert +
                                // sålenge et romobjekt er benyttet skal det settes riktig.
                                "delete_flag = 0 where " +
                                "probld_code = '" + dr["probld_code"].ToString() + "' and " +
                                "probldrom_code = '" + probldrom_code + "'";
                            // Optional columns appear in the statement only when there is a value,
                            // and the parameters below are added in the same order: description,
                            // nta, perimeter, bta. The two lists must change together.
                            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
                            if (room_desc.Length > 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "description", "varchar2", 255, room_desc);
                            }
                            if (dr["cad_entity_area"].ToString().Length > 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "cad_entity_area", "double", 0, Convert.ToDouble(dr["cad_entity_area"]));
                            }
                            if (dr["cad_entity_length"].ToString().Length > 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "cad_entity_length", "double", 0, Convert.ToDouble(dr["cad_entity_length"]));
                            }
                            if (leaseArea != 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "bta", "double", 0, leaseArea);
                            }
                            int nact = 0;
                            sMessage = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref nact);
                            if (sMessage != "OK")
                            {
                                throw new DatabaseException(sMessage);
                            }

                        }
                        else if (dr["status_code"].ToString() == "I")
                        {
                            // New rooms get every column, with null literals where a value is
                            // missing and the same ordered optional parameters.
                            status_code = "I";
                            int iObjectID = FDVLib.HelpClasses.NextSequenceId("OBJID_SEQ");
                            string strObjid32 = iObjectID.ToString();
                            // settes kun inn første gang. nye data skal ikke oppdatere manuelt førte data
                            string sInsert = "insert into probldrom (" +
                                "probld_code, probldrom_code, probldfloor_code, description, nta," +
                                "perimeter, bta, date_created, user_created, cad_object_handle, fm_fsdraw_id, delete_flag, objid" +
                                ") values (" +
                                "'" + dr["probld_code"].ToString() + "', '" + probldrom_code + "', '" + dr["probldfloor_code"].ToString() + "', " +
                                ((room_desc.Length == 0) ? "null, " : "?, ") +
                                ((dr["cad_entity_area"].ToString().Length == 0) ? "null, " : "?, ") +
                                ((dr["cad_entity_length"].ToString().Length == 0) ? "null, " : "?, ") +
                                ((leaseArea == 0) ? "null, " : "?, ") +
                                "sysdate, user, '" + dr["cad_object_handle"] + "', " + v_fsdraw_id + ", " + "0, " + strObjid32 + ")";
                            ActiveDatabase.DatabaseHandler.NewInsertCommand(sInsert);
                            if (room_desc.Length > 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "description", "varchar2", 255, room_desc.ToString());
                            }
                            if (dr["cad_entity_area"].ToString().Length > 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cad_entity_area", "double", 0, Convert.ToDouble(dr["cad_entity_area"]));
                            }
                            if (dr["cad_entity_length"].ToString().Length > 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cad_entity_length", "double", 0, Convert.ToDouble(dr["cad_entity_length"]));
                            }
                            if (leaseArea != 0)
                            {
                                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "bta", "double", 0, leaseArea);
                            }
                            int inscom = 0;
                            sMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref inscom);
                            if (sMessage != "OK")
                            {
                                throw new DatabaseException(sMessage);
                            }
                            objectID = strObjid32;
                        }
                        // History is recorded only when one of the branches above set a status.
                        if (status_code.Length > 0)
                        {
                            // oppdater historikk på objekt
                            FDVSQL.ObjektHierarki objHier = new FDVSQL.ObjektHierarki();
                            objHier.UpdateOneObject(objectID, "PROBLDROM", status_code);
                        }
                        // evt. romfunksjoner opprettes
                        ImportRomfunksjoner(room_desc, room_astcls_code, room_astclstype_code);

                        // evt. romfunksjoner til særbetegnelsene opprettes
                        ImportRomfunksjoner(room_desc, dr["spec_astcls_code"].ToString(), dr["spec_astclstype_code"].ToString());

                        // evt. romfunksjon og type oppdateres på rommet
                        if (rec_cadrule["room_astcls_blatt"].ToString().Length > 0 && (room_ident_type == "B" || room_ident_type == "TB"))
                        {
                            // Class and type come from block attributes first, then from
                            // specification block attributes, then from texts. Each source is used
                            // only when the identifier type allows it.
                            UpdateRoomDescriptions(probldrom_code, room_astcls_code, room_astclstype_code);
                        }
                        else if (rec_cadrule["room_spec_astcls_blatt"].ToString().Length > 0 && (room_ident_type == "B" || room_ident_type == "TB"))
                        {
                            UpdateRoomDescriptions(probldrom_code, dr["spec_astcls_code"].ToString(), dr["spec_astclstype_code"].ToString());
                        }
                        else if (rec_cadrule["room_astcls_layer"].ToString().Length > 0 && (room_ident_type == "T" || room_ident_type == "TB"))
                        {
                            UpdateRoomDescriptions(probldrom_code, room_astcls_code, room_astclstype_code);
                        }
                        // evt. rombeskrivelse opprettes og knyttes til rommet
                        ImportRomBeskrivelser(probldrom_code, room_desc, dr["astrspec_code"].ToString(), dr["astrname_code"].ToString(), dr["fsunit_type"].ToString(), dr["room_capasity_txt"].ToString());

                        // slett gammel informasjon i probldromgeom og sett inn på nytt, er ok så lenge romtabellens rekord finnes
                        HelpClasses.RunDeleteCommand("delete from probldromgeom where geom_type = 'NTA' and probld_code = '" + dr["probld_code"].ToString() +
                            "' and probldrom_code = '" + probldrom_code + "'");
                        // The geometry row is replaced by a delete followed by an insert-select
                        // from cadimport.
                        HelpClasses.RunInsertCommand("insert into probldromgeom (probld_code, probldrom_code, geom_type, " +
                            "cad_object_handle, cad_entity_type, cad_entity_layer, cad_entity_area, cad_entity_length, last_updated, fsuser_code, geometry) " +
                            "(select '" + dr["probld_code"].ToString() + "', '" + probldrom_code + "', " + "'NTA', " +
                            "cad_object_handle, cad_entity_type, cad_entity_layer, cad_entity_area, cad_entity_length, date_run, fsuser_code, geometry from cadimport " +
                            "where fsdraw_id = " + v_fsdraw_id + " and cad_object_handle = '" + dr["cad_object_handle"] + "')");
                    }
                    else if (dr["status_code"].ToString() == "D" || !b_import) // D er lenger ikke i bruk, men er videreført
                    {
                        // fjern forekomstgeometrien til rommet
                        HelpClasses.RunDeleteCommand("delete from probldromgeom where geom_type = 'NTA' and probld_code = '" + dr["probld_code"].ToString() +
                            "' and probldrom_code = '" + probldrom_code + "'");
                        // hent objid for å se om rommet finnes i utstyrsbanken
                        string sSQLobjid = "select objid from probldrom where probld_code = '" + dr["probld_code"].ToString() + "' and probldrom_code = '" + probldrom_code + "'";
                        // Removal branch for D rows from FindRoomForDelete and for filtered-out
                        // rooms. The geometry goes first, then the room is deleted or flagged.
                        string objectID = "0";
                        int iObjectID = HelpClasses.GetDBInt(sSQLobjid);
                        objectID = iObjectID.ToString();
                        // bObji tells whether the room has an objid, which is what ties it to
                        // equipment rows.
                        bool bObji = (objectID.Length > 0 && objectID != "0");

                        // prop_delete_rom_flag -1 deletes the room and its equipment rows.
                        // Otherwise the room gets delete_flag -1 and its equipment gets parkert J.
                        if (rec_cadimprule["prop_delete_rom_flag"].ToString() == "-1")
                        {
                            // slett rommet ifra tabellen hvis mulig
                            string sMessage = HelpClasses.RunDeleteCommand("delete from probldrom where probld_code = '" + dr["probld_code"].ToString() +
                                    "' and probldrom_code = '" + probldrom_code + "'");
                            // hvis ikke settes handle til null
                            if (sMessage != "OK")
                            {
                                // If the delete reports anything other than OK, the room stays and
                                // only its handle is cleared.
                                HelpClasses.RunUpdateCommand("update probldrom set cad_object_handle = null where probld_code = '" + dr["probld_code"].ToString() +
                                    "' and probldrom_code = '" + probldrom_code + "'");
                            }
                            if (bObji)
                            {
                                // slett utstyret i tilhørende tabell
                                HelpClasses.RunDeleteCommand("delete from utstyr where objid = " + objectID);
                            }
                        }
                        else
                        {
                            // merk rommet i tabellen, og fjern handle
                            HelpClasses.RunUpdateCommand("update probldrom set delete_flag = -1, " +
                                "cad_object_handle = null where probld_code = '" + dr["probld_code"].ToString() +
                                "' and probldrom_code = '" + probldrom_code + "'");
                            if (bObji)
                            {
                                // merk utstyret i utstyrsbanken som ikke finnes i rombanken
                                HelpClasses.RunUpdateCommand("update utstyr set parkert = 'J' where objid = " + objectID);
                            }
                        }
                    }
                }
            }
        }

        // gi bta verdi til alle rom
        private void UpdateBtaForRooms(string probldCode, string probldfloorCode)
        {
            // Spreads the floor's BTA over its drawn rooms in proportion to NTA, using factor =
            // floor BTA / sum of NTA. Example: BTA 500 with rooms of 100, 150 and 150 gives a sum
            // of 400, factor 1.25, and BTA values 125, 187.5 and 187.5. This replaces the
            // lease-based value written by ImportRooms.
            double floorBta = HelpClasses.GetDBDouble(
                string.Format("select {0} from probldfloorgeom where probld_code = '{1}' and probldfloor_code = '{2}' and geom_type = 'BTA'",
                    isyDBC.isyNvl("cad_entity_area", "0"), probldCode, probldfloorCode));
            // A zero floor BTA, or a zero NTA sum below, leaves the rooms unchanged and avoids
            // dividing by zero.
            if (floorBta == 0) return;

            // Only rooms tied to a drawing and still holding a handle count. Rooms removed or
            // flagged during the import had their handle cleared.
            double roomNtaSum = HelpClasses.GetDBDouble(
                string.Format("select sum({0}) from probldrom where probld_code = '{1}' and probldfloor_code = '{2}' and fm_fsdraw_id is not null and cad_object_handle is not null",
                    isyDBC.isyNvl("nta", "0"), probldCode, probldfloorCode));
            if (roomNtaSum == 0) return;

            string sUpdate =
                string.Format("update probldrom set bta = nta * ?, user_modified = user, date_modified = sysdate where probld_code = '{0}' and probldfloor_code = '{1}' and fm_fsdraw_id is not null and cad_object_handle is not null",
                    probldCode, probldfloorCode);
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sUpdate);
            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "bta", "double", 0, floorBta / roomNtaSum);
            int nact = 0;
            string sMessage = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref nact);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
        }

        /// <summary>
        /// Writes the analysed rows into the permanent tables for each parent row. Floor rows
        /// import the outline, then the rooms, then spread the BTA, because the last step reads
        /// what the first two wrote. Property rows import land areas and buildings. Returns the
        /// last status; errors are shown.
        /// </summary>
        public object PerformImport(object in_romfilter)
        {
            string sMessage = "OK";

            try
            {
                // The filter is kept in a field so ImportRooms can read it.
                romfilter = in_romfilter;

                // for alle rekorder i parenttable
                foreach (DataRow dr in parenttable.Rows)
                {
                    if (worker.CancellationPending == true)
                    {
                        worker_events.Cancel = true;
                        break;
                    }

                    if (dr.Table.Columns.Contains("probld_code"))
                    {
                        v_probld_code = dr["probld_code"].ToString();
                    }
                    if (dr.Table.Columns.Contains("probldfloor_code"))
                    {
                        v_probldfloor_code = dr["probldfloor_code"].ToString();
                    }

                    // With UseDBForCADAnalyze set, cad_util.cadimport_cad is called for every
                    // parent row, property rows included, with whatever building and floor codes
                    // are current.
                    if (cStartData.GetJTParameterBool("UseDBForCADAnalyze") != true)
                    {
                        if (v_probld_code.Length > 0 && v_probldfloor_code.Length > 0)
                        {
                            worker.ReportProgress(110);
                            string sLayer = rec_cadrule["floor_bta_layer"].ToString();
                            // The floor layer name comes from the rule. An empty name finds no
                            // polyline and leaves the floor row as it was.
                            ImportFloorData(v_fsdraw_id, sLayer, v_probld_code, v_probldfloor_code);

                            ImportRooms();

                            UpdateBtaForRooms(v_probld_code, v_probldfloor_code);
                        }
                        else if (dr.Table.Columns.Contains("pro_code"))
                        {
                            worker.ReportProgress(120);
                            proCode = dr["pro_code"].ToString();
                            if (proCode.Length > 0)
                            {
                                ImportLandAreas();
                            }
                        }
                    }
                    else
                    {
                        int inscom = 0;
                        // bruk database til jobben
                        ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("cad_util.cadimport_cad");
                        ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_fsdraw_id", "number", 0, v_fsdraw_id, "In");
                        ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_probld_code", "varchar2", 16, v_probld_code, "In");
                        ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_probldfloor_code", "varchar2", 8, v_probldfloor_code, "In");
                        sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref inscom);
                        if (sMessage != "OK")
                        {
                            throw new DatabaseException(sMessage);
                        }
                    }
                }
                if (worker.CancellationPending == true)
                {
                    worker_events.Cancel = true;
                }
                else
                {
                    // 1000 marks the end of the import stage.
                    worker.ReportProgress(1000);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return sMessage;
        }
        #endregion IMPORTER RESULTATET TIL DATABASEN

        /// <summary>
        /// Vertex holder for the geometry text built in InsertIntoCadImportForSQLServer. The type
        /// is copied from the handle's first row into every vertex.
        /// </summary>
        private struct cad_entity
        {
            public string cad_entity_type;
            public double xpos;
            public double ypos;
        }
    }
}
