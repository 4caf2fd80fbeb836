/*
 * Finds which drawing (an fsdraw row) belongs to a tree node, reads the CAD handle of an equipment
 * row, rebuilds CAD rule detail rows from a drawing's scan results, and registers drawing files in
 * fsdraw. GetFileID and GetCadHandle return an empty string instead of throwing. GenerateFromScan
 * runs all its work in one transaction on the passed connection and rolls back on any error.
 * Values from nodes and callers reach SQL text only through SqlText, which doubles quotes, or
 * SqlNumber, which rejects non-numeric input. Where a lookup result is compared with "NOTVALID",
 * that text is treated as no result.
 */
using System;
using System.Linq;
using System.Data;
using System.Globalization;
//
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cCadObject
    {
        /// <summary>
        /// Returns the fsdraw_id for a node, or "" when none is found, the lookup fails, or the
        /// drawing file named in fsdraw does not exist on disk. Which query runs depends first on
        /// ObjectCategory, then on NodeType, in the order of the branches below.
        /// </summary>
        public static string GetFileID(DatabaseHandler conn, cNodeType jtnode)
        {
            string s_file = "";
            string s_db = "OK";
            try
            {
                // For CAD plan nodes, ParentCategory chooses the owning table (probldfloor, pro or
                // proland) and the key columns that go into the where clause.
                if (jtnode.ObjectCategory.StartsWith("CADPLAN") || jtnode.ObjectCategory.StartsWith("CPROCADPLAN"))
                {
                    string s_wclause = "";
                    if (jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ParentCategory == "CPROBLDFLOOR" || jtnode.ParentCategory == "CPROPROBLD")
                    {
                        // The p_pkfieldN_p placeholders are filled below, in order, from the parts
                        // of NodeCode split at "->".
                        s_wclause = " e.probld_code = 'p_pkfield1_p' and e.probldfloor_code = 'p_pkfield2_p' ";
                    }
                    else if (jtnode.ParentCategory == "PRO")
                    {
                        s_wclause = " e.pro_code = '" + SqlText(jtnode.NodeCode) + "' ";
                    }
                    else if (jtnode.ParentCategory == "UTEANL")
                    {
                        s_wclause = " e.proland_code = '" + SqlText(jtnode.NodeCode) + "' ";
                    }
                    // NodeCode is split only when "->" appears after at least one character. The
                    // pro and proland clauses have no placeholders, so the replacements below
                    // leave them unchanged.
                    int antall = jtnode.NodeCode.IndexOf("->");
                    if (antall > 0)
                    {
                        Boolean ferdig = false;
                        string s_wrk = jtnode.NodeCode;
                        // Example: NodeCode "B1->F2" gives antall 2, so field 1 becomes "B1" and
                        // s_wrk becomes "F2". "F2" has no "->", so the loop ends with i = 2, and
                        // the step after the loop puts "F2" into field 2.
                        int i = 1;
                        while (ferdig == false)
                        {
                            string s_substr = jtnode.NodeCode.Substring(0, antall);
                            if (s_wrk.Length > antall + 2)
                            {
                                s_wrk = s_wrk.Substring(antall + 2);
                            }
                            else
                            {
                                ferdig = true;
                            }
                            // i counts the placeholders, so the Nth part of the code fills
                            // p_pkfieldN_p.
                            s_wclause = s_wclause.Replace("p_pkfield" + i.ToString() + "_p", SqlText(s_substr));
                            antall = s_wrk.IndexOf("->");
                            if (antall < 1)
                            {
                                ferdig = true;
                            }
                            i = i + 1;
                        }
                        // The text left after the last "->" fills the next placeholder.
                        if (s_wrk.Length > 0)
                        {
                            s_wclause = s_wclause.Replace("p_pkfield" + i.ToString() + "_p", SqlText(s_wrk));
                        }
                    }
                    // Any ParentCategory other than the handled ones leaves the clause empty, so
                    // no query runs and s_file stays "".
                    if (s_wclause.Length > 0)
                    {
                        string sqlstring2 = "";
                        if (jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ParentCategory == "CPROBLDFLOOR" || jtnode.ParentCategory == "CPROPROBLD")
                        {
                            sqlstring2 = "select f.fsdraw_id from fsdraw f, probldfloor e where e.fm_fsdraw_id = f.fsdraw_id and " + s_wclause;
                        }
                        else if (jtnode.ParentCategory == "PRO")
                        {
                            sqlstring2 = "select f.fsdraw_id from fsdraw f, pro e where e.fm_fsdraw_id = f.fsdraw_id and " + s_wclause;
                        }
                        else if (jtnode.ParentCategory == "UTEANL")
                        {
                            sqlstring2 = "select f.fsdraw_id from fsdraw f, proland e where e.prk_fsdraw_id = f.fsdraw_id and " + s_wclause;
                        }
                        if (sqlstring2.Length > 0)
                        {
                            // GetText writes the first value it reads into s_file. Any status
                            // other than "OK" is raised, so the catch below shows the message.
                            s_db = conn.GetText(sqlstring2, ref s_file);
                            if (s_db != "OK")
                            {
                                throw new DatabaseException(s_db);
                            }
                        }
                    }
                }
                else if (jtnode.NodeType == "UTSTYR")
                {
                    // For equipment, the search falls back in three steps: the equipment's own
                    // drawing, then the drawing of its outdoor area (proland.prk_fsdraw_id), then
                    // the floor plan of its building floor. A step runs only while the result is
                    // still "NOTVALID".
                    string s_sql = "select f.fsdraw_id from fsdraw f, utstyr e where e.fm_fsdraw_id = f.fsdraw_id and e.objid = " + SqlNumber(jtnode.NodeCode);
                    s_db = conn.GetText(s_sql, ref s_file);
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    if (s_file == "NOTVALID")
                    {
                        s_sql = "select f.fsdraw_id from fsdraw f, utstyr e, proland p where e.proland_code = p.proland_code and p.prk_fsdraw_id = f.fsdraw_id and e.objid = " + SqlNumber(jtnode.NodeCode);
                        s_db = conn.GetText(s_sql, ref s_file);
                        if (s_db != "OK")
                        {
                            throw new DatabaseException(s_db);
                        }
                        if (s_file == "NOTVALID")
                        {
                            s_sql = "select f.fsdraw_id from fsdraw f, utstyr e, probldfloor p where e.probld_code = p.probld_code and e.probldfloor_code = p.probldfloor_code and p.fm_fsdraw_id = f.fsdraw_id and e.objid = " + SqlNumber(jtnode.NodeCode);
                            s_db = conn.GetText(s_sql, ref s_file);
                            if (s_db != "OK")
                            {
                                throw new DatabaseException(s_db);
                            }
                        }
                    }
                }
                else if (jtnode.ObjectCategory == "FSDRAW")
                {
                    // For FSDRAW nodes the node code is the fsdraw_id itself, so no query is
                    // needed. The finally block still checks that the file exists.
                    s_file = jtnode.NodeCode;
                }
                else if (jtnode.NodeType == "FIREDRAWING" && jtnode.NodeCode.Contains("->"))
                {
                    // Fire drawing codes hold the building code and the floor code around the
                    // first "->". The result comes from fire_fsdraw_id rather than the floor plan
                    // id.
                    string s_probld = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                    string s_probldfloor = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    s_file = HelpClasses.GetDBText("select fire_fsdraw_id from probldfloor where probld_code = '" + SqlText(s_probld) + "' and probldfloor_code = '" + SqlText(s_probldfloor) + "'").ToString();
                }
            }
            catch (DatabaseException de)
            {
                // The error is shown to the user and not rethrown. s_file keeps whatever it held
                // when the error happened, and the finally block below still checks it.
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
                // Runs after success and after a handled error alike, so every path returns either
                // "" or an id whose drawing file exists.
                if (s_file == "NOTVALID")
                {
                    s_file = "";
                }
                else
                {
                    string s = "";
                    // An empty or non-numeric s_file makes SqlNumber throw. The empty catch
                    // swallows this, s stays "", and the existence check then clears s_file.
                    try
                    {
                        conn.GetText("select drawing_name from fsdraw where fsdraw_id = " + SqlNumber(s_file), ref s);
                    }
                    catch { }
                    // The id is kept only if the drawing_name stored for it names an existing
                    // file.
                    if (!System.IO.File.Exists(s))
                    {
                        s_file = ""; 
                    }
                }
            }
            return s_file;
        }
        /// <summary>
        /// Returns the CAD object handle stored for an equipment row, the marker "isyareacad" for
        /// area-level objects that have a drawing, or "" when the category does not apply, no row
        /// is found, or any error occurs.
        /// </summary>
        public static string GetCadHandle(DatabaseHandler activeconn, cNodeType cadnode)
        {
            string s_db = "OK";
            string s_start = "";
            try
            {
                // Only these object categories are looked up in utstyr. Any other category returns
                // "".
                if (cadnode.ObjectCategory == "U" || cadnode.ObjectCategory == "R" || cadnode.ObjectCategory == "K" || cadnode.ObjectCategory == "BOK" || cadnode.ObjectCategory == "ADM" || cadnode.ObjectCategory == "EIENDOM")
                {
                    DataTable dt = new DataTable();
                    s_db = activeconn.GetDataTable(dt, "select cad_object_handle, fm_fsdraw_id, nivaa from utstyr where objid = " + SqlNumber(cadnode.NodeCode));
                    if (s_db != "OK")
                    {
                        s_start = "";
                        throw new DatabaseException(s_db);
                    }
                    if (dt.Rows.Count > 0)
                    {
                        // Columns 0, 1 and 2 are cad_object_handle, fm_fsdraw_id and nivaa.
                        // Example: a row with fm_fsdraw_id 57 whose nivaa equals
                        // cStartData.AreaLevel yields "isyareacad". The same row at another level
                        // yields its stored handle.
                        if (dt.Rows[0][1].ToString().Length > 0 && dt.Rows[0][2].ToString() == cStartData.AreaLevel.ToString())
                        {
                            s_start = "isyareacad";
                        }
                        else
                        {
                            s_start = dt.Rows[0][0].ToString();
                        }
                    }
                }
                if (s_start == "NOTVALID")
                {
                    s_start = "";
                }
            }
            catch (DatabaseException)
            {
                // Errors are swallowed and give "", so callers cannot tell a failure apart from a
                // missing handle.
                s_start = "";
            }
            catch (Exception)
            {
                s_start = "";
            }
            return s_start;
        }
        /// <summary>
        /// Replaces the rows of one child table of dbval_object with distinct values from cadscan
        /// for drawing s_fsdraw_id. s_event chooses the table: blocks, layers, block attributes or
        /// rule objects. An event that matches no branch, or whose table is missing from the
        /// dataset, commits an empty transaction.
        /// </summary>
        public static void GenerateFromScan(DatabaseHandler activeconn, ref cObject dbval_object, string s_fsdraw_id, string cadrule_id, string s_event)
        {
            string s_db = "OK";
            try
            {
                // Errors are shown to the user; s_db is not returned to the caller.
                activeconn.BeginTransaction();
                // A non-numeric drawing id throws here, before any change. The general catch then
                // rolls back and reports it.
                s_fsdraw_id = SqlNumber(s_fsdraw_id);
                if (s_event == "GenerateFromScan_Blocks" && dbval_object.DSObject.Tables.Contains("cadruleblock"))
                {
                    DataTable dt_ruleblock = dbval_object.DSObject.Tables["cadruleblock"];
                    // Each existing row is marked for deletion. Saving at once, before new rows
                    // are added, removes the old set first, all inside the same transaction.
                    foreach (DataRow drow in dt_ruleblock.Rows)
                    {
                        drow.Delete();
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    DataSet ds_cadscan = new DataSet();
                    // DISTINCT gives one new row per block name found in the scan. cadrule_id is
                    // set only when it is given.
                    s_db = activeconn.GetDataSet(ds_cadscan, "cadscan", "select distinct cad_entity_text from cadscan where cad_entity_type = 'BLOCK' and cad_entity_text is not null and fsdraw_id = " + s_fsdraw_id);
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    foreach (DataRow drow in ds_cadscan.Tables["cadscan"].Rows)
                    {
                        DataRow drownew = dt_ruleblock.NewRow();
                        if (cadrule_id.Length > 0)
                        {
                            drownew["cadrule_id"] = cadrule_id;
                        }
                        drownew["cadblock_code"] = drow["cad_entity_text"];
                        dt_ruleblock.Rows.Add(drownew);
                    }
                    // The second Save writes the new rows. If it fails, the rollback also undoes
                    // the deletions saved above.
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                }
                else if (s_event == "GenerateFromScan_Layers" && dbval_object.DSObject.Tables.Contains("cadrulelayer"))
                {
                    DataTable dt_rulelayer = dbval_object.DSObject.Tables["cadrulelayer"];
                    foreach (DataRow drow in dt_rulelayer.Rows)
                    {
                        drow.Delete();
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    DataSet ds_cadscan = new DataSet();
                    // The layer list is built from every scanned entity that has a layer, whatever
                    // its entity type.
                    s_db = activeconn.GetDataSet(ds_cadscan, "cadscan", "select distinct cad_entity_layer from cadscan where cad_entity_layer is not null and fsdraw_id = " + s_fsdraw_id);
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    foreach (DataRow drow in ds_cadscan.Tables["cadscan"].Rows)
                    {
                        DataRow drownew = dt_rulelayer.NewRow();
                        if (cadrule_id.Length > 0)
                        {
                            drownew["cadrule_id"] = cadrule_id;
                        }
                        drownew["cadlayer"] = drow["cad_entity_layer"];
                        dt_rulelayer.Rows.Add(drownew);
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                }
                else if (s_event == "GenerateFromScan_BlockAttrib" && dbval_object.DSObject.Tables.Contains("cadblockattrib"))
                {
                    DataTable dt_blockattrib = dbval_object.DSObject.Tables["cadblockattrib"];
                    foreach (DataRow drow in dt_blockattrib.Rows)
                    {
                        drow.Delete();
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    DataSet ds_cadscan = new DataSet();

                    // Each attribute row is paired with its block row through the shared drawing
                    // and object handle, which gives (rule, block name, attribute code). SqlNumber
                    // requires cadrule_id to be numeric here, so an empty id throws and rolls back
                    // the whole operation.
                    string s_swrk = "select distinct " + SqlNumber(cadrule_id) + ", b.cad_entity_text, a.cad_entity_attrib from cadscan a, cadscan b where a.fsdraw_id = b.fsdraw_id and a.cad_object_handle = b.cad_object_handle and a.cad_entity_type = 'BLOCK_ATTRIB' and b.cad_entity_type = 'BLOCK' and a.cad_entity_attrib is not null and a.fsdraw_id = " + s_fsdraw_id;
                    s_db = activeconn.GetDataSet(ds_cadscan, "cadscan", s_swrk);
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    foreach (DataRow drow in ds_cadscan.Tables["cadscan"].Rows)
                    {
                        // A combination is added only if no cadblockattrib row with the same rule,
                        // block and attribute is found, which keeps duplicates out of the table.
                        if (HelpClasses.GetDBInt("select count(*) from cadblockattrib where cadrule_id = " + drow[0].ToString() + " and cadblock_code = '" + SqlText(drow[1].ToString()) + "' and cadblockattrib_code = '" + SqlText(drow[2].ToString()) + "'") == 0)
                        {
                            DataRow drownew = dt_blockattrib.NewRow();
                            if (cadrule_id.Length > 0)
                            {
                                drownew["cadrule_id"] = cadrule_id;
                            }
                            drownew["cadblock_code"] = drow["cad_entity_text"];
                            drownew["cadblockattrib_code"] = drow["cad_entity_attrib"];
                            dt_blockattrib.Rows.Add(drownew);
                        }
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                }
                else if (s_event == "GenerateFromScan_RuleObject" && dbval_object.DSObject.Tables.Contains("cadruleobj"))
                {
                    DataTable dt_ruleobj = dbval_object.DSObject.Tables["cadruleobj"];
                    foreach (DataRow drow in dt_ruleobj.Rows)
                    {
                        drow.Delete();
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    DataSet ds_cadscan = new DataSet();
                    // Uses the same distinct layer query as the layer branch, but stores each
                    // layer in objgrptype_layer of cadruleobj.
                    s_db = activeconn.GetDataSet(ds_cadscan, "cadscan", "select distinct cad_entity_layer from cadscan where cad_entity_layer is not null and fsdraw_id = " + s_fsdraw_id);
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    foreach (DataRow drow in ds_cadscan.Tables["cadscan"].Rows)
                    {
                        DataRow drownew = dt_ruleobj.NewRow();
                        if (cadrule_id.Length > 0)
                        {
                            drownew["cadrule_id"] = cadrule_id;
                        }
                        drownew["objgrptype_layer"] = drow["cad_entity_layer"];
                        dt_ruleobj.Rows.Add(drownew);
                    }
                    s_db = dbval_object.Save();
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                }
                // Commits only after every Save in the chosen branch has returned "OK".
                activeconn.Commit();
            }
            catch (DatabaseException de)
            {
                // Both catch branches roll back before they show the error, so partial deletions
                // are never kept.
                activeconn.Rollback();
                s_db = de.DatabaseMessage;
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception exc)
            {
                activeconn.Rollback();
                s_db = exc.Message;
                cUserMessage.ExceptionHandling(exc);
            }
        }
        /// <summary>
        /// Returns the fsdraw_id registered for a drawing file, creating an fsdraw row when the
        /// name is unknown. An empty file name returns "0". s_table sets the flags: pro and proland
        /// mark a map, probldfloor marks a floor plan.
        /// </summary>
        public static string InsertNewFile(string s_filename, string s_table)
        {
            string s_fsdraw_id = "0";
            if (s_filename.Length > 0)
            {
                string map_flag = "0";
                string floorplan_flag = "0";
                // Flags are stored as -1 for set and 0 for unset. Null flags count as 0 in the
                // lookup through isyNvl.
                if (s_table == "pro" || s_table == "proland")
                {
                    map_flag = "-1";
                }
                else if (s_table == "probldfloor")
                {
                    floorplan_flag = "-1";
                }
                // First looks for the same file registered with the same kind of flags. A result
                // of 0 is treated as not found.
                s_fsdraw_id = HelpClasses.GetDBInt("select fsdraw_id from fsdraw where drawing_name = '" + SqlText(s_filename) + "' and " + isyDBC.isyNvl("map_flag", "0") + " = " + map_flag + " and " + isyDBC.isyNvl("floordrawing_flag", "0") + " = " + floorplan_flag).ToString();
                if (s_fsdraw_id == "0")
                {
                    // If the name exists only with other flags, the user is told that the drawing
                    // already exists, and that existing id is returned without changing its flags.
                    s_fsdraw_id = HelpClasses.GetDBInt("select fsdraw_id from fsdraw where drawing_name = '" + SqlText(s_filename) + "'").ToString();
                    if (s_fsdraw_id != "0")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FSDRAWEXIST"));
                    }
                    else
                    {
                        // A new id is taken from the sequence before the insert. Example:
                        // "site.dwg" with table "pro" is inserted with description "site",
                        // map_flag -1 and floordrawing_flag 0.
                        s_fsdraw_id = HelpClasses.NextSequenceId("fsdraw__fsdraw_id").ToString();
                        HelpClasses.RunInsertCommand("insert into fsdraw (fsdraw_id, drawing_name, description, map_flag, floordrawing_flag) values (" + s_fsdraw_id + ", '" + SqlText(s_filename) + "', '" + SqlText(System.IO.Path.GetFileNameWithoutExtension(s_filename)) + "', " + map_flag + ", " + floorplan_flag + ")");
                    }
                }
            }
            return s_fsdraw_id;
        }
        /// <summary>
        /// Doubles single quotes so a value can be used inside an SQL string literal.
        /// </summary>
        private static string SqlText(string s_value)
        {
            // Null passes through as null. Example: O'Brien becomes O''Brien.
            return s_value == null ? null : s_value.Replace("'", "''");
        }
        /// <summary>
        /// Returns a value as a numeric SQL literal, or throws if it is not a number.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            decimal d_value;
            // Only an optional sign and a decimal point are accepted, parsed with the invariant
            // culture. " -3 " returns "-3", "12.50" returns "12.50", and "1,000", "1e3" or ""
            // throw ArgumentException.
            if (s_value == null || !decimal.TryParse(s_value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
            {
                throw new ArgumentException("Not a numeric value: " + s_value);
            }
            return d_value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
