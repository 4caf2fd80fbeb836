/*
 * Installs or upgrades the database from SQL scripts and XML stored as resources, written for
 * Oracle and translated for SQL Server and Access. ExecuteTextFile splits a script into
 * statements. ExecuteDDL passes each statement through TranslateSQL, runs it on updateconn and
 * logs it. UpdateISYDravoRiaDBFromRes calls these in a fixed order of phases chosen by its flags.
 * Setup rows are refreshed by UpdateltaRen, and sequences by CreateIDSequences and
 * UpdateSequences. Calls share state: b_upper governs upper-casing, s_dbowner rewrites owner
 * names, and dt_errors and dt_status collect the log written at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using CommonLibraries.DatabaseManager;
using FDVDBScripts;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// One instance holds one connection and one pair of logs. Use the constructor that takes a
    /// handler or the one that takes credentials. The parameterless constructor leaves updateconn
    /// and objconfig null, so most methods cannot work on an instance built only with it.
    /// </summary>
    public class cJTDBUpdate
    {
        #region private variables
        /// <summary>
        /// true makes TranslateSQLDDL upper-case the whole statement on Access and SQL Server.
        /// </summary>
        private bool b_upper = true;
        /// <summary>
        /// The connection that script statements, setup reads and sequence steps run on. It is set
        /// by the handler constructor or by LogInToDB and is cleared by Dispose. Module rows,
        /// default data and some jtparameters steps go through HelpClasses or ActiveDatabase
        /// instead of this field.
        /// </summary>
        DatabaseHandler updateconn;
        /// <summary>
        /// Failures that need attention. ExecuteDDL adds a failed statement here only when it does
        /// not count the error as expected, and AddErrorMessage adds exceptions caught in code. The
        /// table is written to jt_errors.xml at the end of an upgrade run.
        /// </summary>
        System.Data.DataTable dt_errors;
        /// <summary>
        /// Records every statement ExecuteDDL ran, with its result text, including OK, plus one row
        /// for each setup row deleted or inserted. It is written to jt_status.xml at the end of an
        /// upgrade run.
        /// </summary>
        System.Data.DataTable dt_status;
        /// <summary>
        /// This default owner is replaced by cStartData.DBOwner when one is set. CheckValidDBOwner
        /// compares against it.
        /// </summary>
        string s_dbowner = "dravoria";
        /// <summary>
        /// Status text returned by LogInToDB. Only the credential constructor sets it, so it is
        /// null for the other two constructors.
        /// </summary>
        string s_dbstatus;
        /// <summary>
        /// Cache for CheckNewDB. An empty string means the check has not run yet on this instance;
        /// any other value is returned as it is.
        /// </summary>
        string s_newdbcheck = "";
        /// <summary>
        /// Reader for the embedded scripts. GetTextFile creates it on first use and reuses it for
        /// every later script and XML resource.
        /// </summary>
        private FDVDBScripts.FDVDBScripts dbs;
        /// <summary>
        /// Supplies the setup select statements (the sel_ members) and SaveSetupData, which writes
        /// changed setup DataSets back. Both connection constructors create it.
        /// </summary>
        private cObjectConfig objconfig;
        /// <summary>
        /// Default-data tables loaded by ReadDefaultData. UpdateDefaultData does nothing while this
        /// is null or has no tables, so ReadDefaultData must be called first on the same instance.
        /// </summary>
        private DataSet ds_defaultdata;


        /// <summary>
        /// Copies of the b_updc, b_upddb and b_updseq arguments of the main upgrade method. Besides
        /// choosing which phases run, they make up the updatetype text written to dbupdatelog.
        /// </summary>
        private bool b_updconfig;
        private bool b_updatedatase;
        private bool b_updatesequences;
        
        #endregion
        /// <summary>
        /// Constructor - klasse for å oppdatere DravoRia databasen
        /// </summary>
        public cJTDBUpdate()
        {
            // Both logs get the same three string columns, so AddErrorMessage, ExecuteDDL and
            // SaveSetupData can all write rows in one layout, and the two XML files share one
            // shape. The main upgrade method rebuilds both tables with these columns on each call.
            dt_errors = new System.Data.DataTable();
            dt_errors.Columns.Add("ScriptName", System.Type.GetType("System.String"));
            dt_errors.Columns.Add("ScriptCommand", System.Type.GetType("System.String"));
            dt_errors.Columns.Add("ErrorText", System.Type.GetType("System.String"));

            dt_status = new System.Data.DataTable();
            dt_status.Columns.Add("ScriptName", System.Type.GetType("System.String"));
            dt_status.Columns.Add("ScriptCommand", System.Type.GetType("System.String"));
            dt_status.Columns.Add("ErrorText", System.Type.GetType("System.String"));
        }
        /// <summary>
        /// Constructor - klasse for å oppdatere DravoRia databasen
        /// </summary>
        /// <param name="conn">Databasekobling</param>
        public cJTDBUpdate(DatabaseHandler conn)
            : this()
        {
            // Takes a handler that is already open. s_dbstatus is not set, so DBStatus returns
            // null. s_dbowner keeps its default because cStartData.DBOwner is not read here.
            updateconn = conn;
            objconfig = new cObjectConfig();
        }
        /// <summary>
        /// Constructor - klasse for å oppdatere DravoRia databasen
        /// </summary>
        /// <param name="s_user">Username</param>
        /// <param name="s_pass">Password/Serverpassword</param>
        /// <param name="s_db">Databasenavn</param>
        public cJTDBUpdate(string s_user, string s_pass, string s_db)
            : this()
        {
            objconfig = new cObjectConfig();
            // Opens the connection first and keeps its status text for DBStatus. The status is not
            // checked here, so the object is built even when login failed; the main upgrade method
            // checks it again before doing any work.
            s_dbstatus = LogInToDB(s_user, s_pass, s_db);

            // Hvis DBOwner er satt i cStartData så benytter vi denne til å sjekke eierskap til databasen
            if (cStartData.DBOwner != null && cStartData.DBOwner.Length > 0)
            {
                // The owner is stored in upper case. ExecuteTextFile upper-cases it again when
                // rewriting scripts, and CheckValidDBOwner compares without regard to case, so the
                // lower-case default and this value behave the same in both places.
                s_dbowner = cStartData.DBOwner.ToUpper();
            }
        }
        /// <summary>
        /// Returnerer databasestatus fra constructor
        /// </summary>
        public string DBStatus
        {
            get { return s_dbstatus; }
        }
        /// <summary>
        /// Sjekker om kolonnen er en ledetekst-/navnekolonne
        /// </summary>
        /// <param name="s_col">Kolonnenavn</param>
        /// <returns>true hvis tekstkolonne</returns>
        private bool IsTextColumn(string s_col)
        {
            bool b_text = false;

            // The name is lower-cased before matching. "Ledetekst_EN" therefore counts as a text
            // column, while "ledetekst_dk" does not. Only the six listed language suffixes of the
            // seven label, heading, tooltip and name column families return true. A null name
            // throws.
            switch (s_col.ToLower())
            {
                case "ledetekst_no":
                case "ledetekst_en":
                case "ledetekst_se":
                case "ledetekst_de":
                case "ledetekst_es":
                case "ledetekst_fr":
                case "overskrift_no":
                case "overskrift_en":
                case "overskrift_se":
                case "overskrift_de":
                case "overskrift_es":
                case "overskrift_fr":
                case "tooltip_no":
                case "tooltip_en":
                case "tooltip_se":
                case "tooltip_de":
                case "tooltip_es":
                case "tooltip_fr":
                case "navn_no":
                case "navn_en":
                case "navn_se":
                case "navn_de":
                case "navn_es":
                case "navn_fr":
                case "modulnavn_no":
                case "modulnavn_en":
                case "modulnavn_se":
                case "modulnavn_de":
                case "modulnavn_es":
                case "modulnavn_fr":
                case "rotnodenavn_no":
                case "rotnodenavn_en":
                case "rotnodenavn_se":
                case "rotnodenavn_de":
                case "rotnodenavn_es":
                case "rotnodenavn_fr":
                case "sokemodulnavn_no":
                case "sokemodulnavn_en":
                case "sokemodulnavn_se":
                case "sokemodulnavn_de":
                case "sokemodulnavn_es":
                case "sokemodulnavn_fr":
                    b_text = true;
                    break;
            }

            return b_text;
        }
        /// <summary>
        /// Oppdaterer kundeinformasjon i jt_kunde
        /// </summary>
        private string UpdateJtKunde(string s_kundenr, string s_lisens, string s_antlis, string s_kundenavn, string s_setuptype)
        {
            // Keeps exactly one customer row, the one with pos = 1, and deletes all others. A null
            // s_kundenr only refreshes dbversjon. When the table is empty, a row is created only
            // if s_kundenr is given.
            string errormsg = "OK";

            try
            {
                System.Data.DataSet ds_kunde = new System.Data.DataSet();
                // The select comes from objconfig and goes through TranslateSQL, so it is adapted
                // for Access or SQL Server in the same way as script statements.
                errormsg = updateconn.GetDataSet(ds_kunde, "jt_kunde", TranslateSQL(objconfig.sel_jt_kunde));
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }

                // A missing table is reported by returning the text below, not by throwing. The
                // main upgrade method treats any result other than OK as a failure and stops.
                if (ds_kunde.Tables["jt_kunde"] != null)
                {
                    if (ds_kunde.Tables["jt_kunde"].Rows.Count > 0)
                    {
                        // Calling Delete inside this foreach is allowed. Rows loaded from the
                        // database are only marked Deleted and stay in the collection until
                        // SaveSetupData writes the change.
                        foreach (System.Data.DataRow dr_kunde in ds_kunde.Tables["jt_kunde"].Rows)
                        {
                            // Only the row with pos "1" is treated as the customer row.
                            if (dr_kunde["pos"].ToString() == "1")
                            {
                                if (s_kundenr != null)
                                {
                                    dr_kunde["kundenr"] = s_kundenr;
                                    dr_kunde["navn"] = s_kundenavn;
                                    dr_kunde["lisensid"] = s_lisens;
                                    dr_kunde["antlis"] = s_antlis;
                                    dr_kunde["stdtype"] = s_setuptype;
                                }

                                // dbversjon is refreshed on every call that reaches this row,
                                // whether or not customer details were passed.
                                dr_kunde["dbversjon"] = cStartData.JTAppVersion;
                                // An empty stdtype falls back to "STD".
                                if (dr_kunde["stdtype"].ToString().Length == 0)
                                {
                                    dr_kunde["stdtype"] = "STD";
                                }
                            }
                            else
                            {
                                // Each extra row is logged to dt_status with its nokkel before it
                                // is marked for deletion, so the status file shows which rows the
                                // save removed.
                                System.Data.DataRow dr_status = dt_status.NewRow();
                                dr_status["ScriptName"] = "jt_kunde";
                                dr_status["ScriptCommand"] = "Delete row " + dr_kunde["nokkel"].ToString();
                                dr_status["ErrorText"] = "Delete";
                                dt_status.Rows.Add(dr_status);

                                dr_kunde.Delete();
                            }
                        }
                    }
                    else if (s_kundenr != null)
                    {
                        System.Data.DataRow dr_new = ds_kunde.Tables["jt_kunde"].NewRow();
                        // The new row gets pos 1 so that the next run recognises it as the
                        // customer row. appnavn is a fixed literal, and dbversjon is the version
                        // of the running application.
                        dr_new["pos"] = 1;
                        dr_new["kundenr"] = s_kundenr;
                        dr_new["navn"] = s_kundenavn;
                        dr_new["lisensid"] = s_lisens;
                        dr_new["antlis"] = s_antlis;
                        dr_new["stdtype"] = s_setuptype;
                        dr_new["appnavn"] = "FENRIVIO";
                        dr_new["dbversjon"] = cStartData.JTAppVersion;
                        ds_kunde.Tables["jt_kunde"].Rows.Add(dr_new);
                    }

                    // One save writes the edits, the deletions and any new row together. Both logs
                    // are passed by ref so that SaveSetupData can add its own rows. The save runs
                    // even when nothing changed.
                    errormsg = objconfig.SaveSetupData(updateconn, ref ds_kunde, ref dt_status, ref dt_errors);
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                }
                else
                {
                    errormsg = "The setup table jt_kunde does not exist";
                }
            }
            catch (Exception)
            {
                AddErrorMessage("UpdateltaRen", errormsg);
            }

            return errormsg;
        }
        #region standarddata
        /// <summary>
        /// Hente standarddata fra ressursfilen
        /// </summary>
        /// <returns>DataRow[]</returns>
        public DataRow[] ReadDefaultData()
        {
            // Loads the default-data resource into ds_defaultdata and returns the
            // genererstandarddata rows sorted by sortering. It returns null if the resource is
            // missing or cannot be parsed. UpdateDefaultData depends on this call having been made
            // first.
            DataRow[] dra = null;
            try
            {
                // Each call starts a new DataSet and drops anything an earlier call loaded.
                ds_defaultdata = new DataSet();

                // Leser inn standarddata
                string messageFile = "isyfdvdefaultdata";
                string filMelding = null;
                try
                {
                    // An exception from GetTextFile is ignored here. filMelding then stays null,
                    // so GetBytes throws into the outer catch; an empty text instead makes ReadXml
                    // throw there.
                    filMelding = GetTextFile(messageFile);
                }
                catch 
                { 
                }
                // The resource text is encoded as UTF-32 before ReadXml. GetTextFile returns ""
                // for a missing resource, and ReadXml then throws into the catch below.
                System.IO.MemoryStream filMeldingStream = new System.IO.MemoryStream(System.Text.Encoding.GetEncoding("utf-32").GetBytes(filMelding));

                // ReadSchema uses the schema stored in the resource, so the columns get the types
                // declared in the XML. UpdateDefaultData relies on those types to decide which key
                // values to quote.
                ds_defaultdata.ReadXml(filMeldingStream, System.Data.XmlReadMode.ReadSchema);
                if (ds_defaultdata.Tables.Contains("genererstandarddata"))
                {
                    // An empty filter selects every row, and the sort string orders them ascending
                    // by sortering.
                    dra = ds_defaultdata.Tables["genererstandarddata"].Select("", "sortering");
                }

            }
            catch (Exception ex)
            {
                // The error is logged under UpdateDefaultData and the method returns null. It also
                // returns null when the resource has no genererstandarddata table.
                AddErrorMessage("UpdateDefaultData", ex.Message);
            }

            return dra;
        }
        /// <summary>
        /// Oppdaterer standarddata
        /// </summary>
        /// <param name="tablestoupdate"></param>
        /// <param name="bgw_updstd"></param>
        public void UpdateDefaultData(List<string> tablestoupdate, BackgroundWorker bgw_updstd)
        {
            // Inserts default rows that are missing, matched on the primary-key columns listed in
            // isyfdvtabpkfields. Rows that already exist are not changed. A table with no listed
            // key columns gets nothing inserted.
            string errormsg = "OK";

            try
            {
                // Oppdaterer standarddata
                if (ds_defaultdata != null && ds_defaultdata.Tables.Count > 0)
                {
                    // Collects one copy of each processed database table. The rows added to these
                    // copies are what HelpClasses.InsertIntoTable is asked to write.
                    System.Data.DataSet ds_data = new System.Data.DataSet();

                    string messageFile = "isyfdvdefaultdata";
                    string filMelding = null;
                    try
                    {
                        filMelding = GetTextFile(messageFile);
                    }
                    catch
                    {
                    }

                    // Names in the list that do not appear in the default data are skipped without
                    // any message.
                    foreach (string s_tabell in tablestoupdate)
                    {
                        if (ds_defaultdata.Tables.Contains(s_tabell))
                        {
                            if (ds_defaultdata.Tables.Contains("genererstandarddata"))
                            {
                                // Finds the table's progress row by name. The BackgroundWorker
                                // must have WorkerReportsProgress enabled; otherwise
                                // ReportProgress throws, and the outer catch ends the run at this
                                // table.
                                DataRow[] dra = ds_defaultdata.Tables["genererstandarddata"].Select("tabellnavn = '" + s_tabell + "'");
                                if (dra.Length > 0)
                                {
                                    // Progress is reported as the table's sortering value, not as
                                    // a percentage.
                                    bgw_updstd.ReportProgress(Convert.ToInt32(dra[0]["sortering"]));
                                }
                            }

                            System.Data.DataTable dt_stan = ds_defaultdata.Tables[s_tabell];

                            List<string> s_pkcol = new List<string>();

                            // Key columns come from isyfdvtabpkfields in key order. They are
                            // looked up with the upper-cased table name and stored in lower case.
                            // Each key column must also exist in the default-data table, because a
                            // missing one leaves Columns[s_col] null and the resulting exception
                            // ends the run through the outer catch.
                            System.Data.DataTable dt_pk = HelpClasses.GetDataTable("select column_name from isyfdvtabpkfields where table_name = '" + dt_stan.TableName.ToUpper() + "' order by position");
                            if (dt_pk.Rows.Count > 0)
                            {
                                foreach (System.Data.DataRow dr in dt_pk.Rows)
                                {
                                    s_pkcol.Add(dr[0].ToString().ToLower());
                                }
                            }

                            // All current rows are loaded so that new rows are built with the
                            // database table's own columns and types.
                            System.Data.DataTable dt_setup = HelpClasses.GetDataTable("select * from " + dt_stan.TableName);

                            dt_setup.TableName = dt_stan.TableName;
                            // The copy is renamed before being added so that InsertIntoTable can
                            // find it by name. ds_data is shared across the loop, so the same
                            // table name twice in tablestoupdate makes this Add throw and ends the
                            // run.
                            ds_data.Tables.Add(dt_setup);

                            if (dt_setup != null)
                            {
                                foreach (System.Data.DataRow dr_bas in dt_stan.Rows)
                                {
                                    string s_where = "";
                                    foreach (string s_col in s_pkcol)
                                    {
                                        if (dt_stan.Columns[s_col].DataType == typeof(string))
                                        {
                                            // String keys are quoted and other types are not. For
                                            // example, keys kode = 'A' and nr = 3 give "kode = 'A'
                                            // and nr = 3".
                                            s_where = (s_where.Length > 0 ? s_where + " and " : "") + s_col + " = '" + dr_bas[s_col].ToString() + "'";
                                        }
                                        else
                                        {
                                            s_where = (s_where.Length > 0 ? s_where + " and " : "") + s_col + " = " + dr_bas[s_col].ToString();
                                        }
                                    }
                                    if (s_where.Length > 0)
                                    {
                                        // A default row counts as new only when no database row
                                        // matches all of its key values. Rows that already exist
                                        // keep their current values.
                                        if (HelpClasses.GetDBInt("select count(*) from " + dt_stan.TableName + " where " + s_where) == 0)
                                        {
                                            System.Data.DataRow dr_new = dt_setup.NewRow();

                                            // Columns are taken from the database table. A
                                            // database column that the default data lacks is left
                                            // unset. A default-data column that the database lacks
                                            // is ignored.
                                            foreach (System.Data.DataColumn dc_col in dt_setup.Columns)
                                            {
                                                // The default-data XML uses TIMESTAMP, while Access
                                                // and SQL Server tables use TIMESTAMP_FIELD, so that
                                                // column is mapped by name.
                                                if (dc_col.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                                {
                                                    dr_new["TIMESTAMP_FIELD"] = dr_bas["TIMESTAMP"];
                                                }
                                                else
                                                {
                                                    if (dt_stan.Columns.Contains(dc_col.ColumnName))
                                                    {
                                                        dr_new[dc_col.ColumnName] = dr_bas[dc_col.ColumnName];
                                                    }
                                                }
                                            }

                                            dt_setup.Rows.Add(dr_new);
                                        }
                                    }
                                }
                            }

                            // Runs once for each table, even when no row was added. A failure is
                            // shown, and the loop moves on to the next table.
                            errormsg = HelpClasses.InsertIntoTable(ds_data, dt_stan.TableName);
                            if (errormsg != "OK")
                            {
                                cUserMessage.ShowMessage(errormsg);
                            }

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
        #endregion
        /// <summary>
        /// Refreshes the standard setup from the isydravoriasetup resource and keeps what users have
        /// changed. The steps are: copy labels with brukerendret = 'J' into temp tables and an XML
        /// backup; delete the current standard rows; insert the resource rows; change DRAVORIA
        /// owner ids to the configured owner; then copy the saved labels back. Restoring must
        /// happen after the reinsert and the owner change, or it matches no rows.
        /// </summary>
        private void UpdateltaRen()
        {
            string s_ddl_in = "";
            string errormsg = "OK";

            try
            {
                #region save user changed texts in temporary tables

                // A failure while saving the user texts is logged, and the refresh still goes on
                // to the delete step. The restore statements at the end then run against whatever
                // temp tables exist; if they fail, the outer catch ends the method.
                try
                {
                    // sletter midlertidige tabeller hvis de finnes
                    try
                    {
                        // The temp tables from an earlier run are dropped first, because the
                        // select-into and create-as statements below fail if a table already
                        // exists. Errors are hidden because the tables are often missing.
                        errormsg = ExecuteDDL("drop table temp_brukertekster_obj", "SaveUserChangedTexts", true, false, false);
                        if (errormsg != "OK")
                        {
                            throw new DatabaseException(errormsg);
                        }

                        errormsg = ExecuteDDL("drop table temp_brukertekster_list", "SaveUserChangedTexts", true, false, false);
                        if (errormsg != "OK")
                        {
                            throw new DatabaseException(errormsg);
                        }
                    }
                    catch (Exception)
                    {
                    }


                    s_ddl_in = "";

                    // Access and SQL Server use SELECT ... INTO, while Oracle uses CREATE TABLE
                    // ... AS. The column lists are the same.
                    if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    {
                        // Only objektledetekster gets KonfTableSuffix here. The restore update
                        // later writes to objektledetekster without the suffix.
                        s_ddl_in = "select kategori, nivaa, variant, skjermopplosning, brukerid, feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr into temp_brukertekster_obj from objektledetekster" + cStartData.KonfTableSuffix + " where brukerendret = 'J' ";
                        errormsg = ExecuteDDL(s_ddl_in, "SaveUserChangedTexts");
                    }
                    else
                    {
                        s_ddl_in = "create table temp_brukertekster_obj as (select kategori, nivaa, variant, skjermopplosning, brukerid, feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr from objektledetekster" + cStartData.KonfTableSuffix + " where brukerendret = 'J')";
                        errormsg = ExecuteDDL(s_ddl_in, "SaveUserChangedTexts");
                    }

                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    // List headings and tooltips are saved the same way, but from listledetekster
                    // with no table suffix.
                    if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    {
                        s_ddl_in = "select listtype, listnavn, indeks, brukerprofil, brukerid, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr into temp_brukertekster_list from listledetekster where brukerendret = 'J'";
                        errormsg = ExecuteDDL(s_ddl_in, "SaveUserChangedTexts");
                    }
                    else
                    {
                        s_ddl_in = "create table temp_brukertekster_list as (select listtype, listnavn, indeks, brukerprofil, brukerid, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr from listledetekster where brukerendret = 'J')";
                        errormsg = ExecuteDDL(s_ddl_in, "SaveUserChangedTexts");
                    }

                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    // Sikkerhetskopi
                    System.Data.DataSet ds_res = new System.Data.DataSet();

                    // Both temp tables are read back into one DataSet so they can be written to
                    // XML under JTTempPath right after.
                    errormsg = updateconn.GetDataSet(ds_res, "temp_brukertekster_obj", "select * from temp_brukertekster_obj");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    errormsg = updateconn.GetDataSet(ds_res, "temp_brukertekster_list", "select * from temp_brukertekster_list");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    // The backup file name is the day of the year, the hour and the minute joined
                    // without separators. For example, day 45 at 09:05 gives
                    // "brukerendret4595.xml".
                    ds_res.WriteXml(cStartData.JTTempPath + "\\brukerendret" + DateTime.Now.DayOfYear + DateTime.Now.Hour + DateTime.Now.Minute + ".xml");
                }
                catch (Exception ex)
                {
                    AddErrorMessage("UpdateltaRen", ex.Message);
                }

                #endregion

                #region remove old setup

                Hashtable ht_ins = new Hashtable();

                // GetSTD reads only standard rows from the tables that have a standard flag, so
                // rows users created themselves are not loaded and survive the delete below.
                // reslabels, resstatuses and cadillust are read unfiltered, so all of their rows
                // are deleted and then inserted again from the resource.
                System.Data.DataSet ds_setupexist = GetSetupData("GetSTD");
                foreach (System.Data.DataTable dt_tab in ds_setupexist.Tables)
                {

                    foreach (System.Data.DataRow dr_tab in dt_tab.Rows)
                    {
                        // Rows in t11bruker, jtparameters and isylov are never deleted. Instead,
                        // jtparameters and isylov are merged by key further down.
                        if (dr_tab.Table.TableName.ToLower() != "t11bruker" && dr_tab.Table.TableName.ToLower() != "jtparameters" && dr_tab.Table.TableName.ToLower() != "isylov")
                        {
                            System.Data.DataRow dr_status = dt_status.NewRow();
                            dr_status["ScriptName"] = dt_tab.TableName.ToLower();
                            dr_status["ScriptCommand"] = "Delete row " + dr_tab["nokkel"].ToString();
                            dr_status["ErrorText"] = "Delete";
                            dt_status.Rows.Add(dr_status);

                            // Delete only marks the row. Nothing reaches the database until
                            // SaveSetupData runs.
                            dr_tab.Delete();
                        }
                    }
                }

                // The deletions are saved before any new row is added. The resource rows inserted
                // next therefore do not collide with the old standard rows on their keys.
                errormsg = objconfig.SaveSetupData(updateconn, ref ds_setupexist, ref dt_status, ref dt_errors);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                #endregion

                #region create new setup
                System.Data.DataSet ds_setup = new System.Data.DataSet();
                string s_messageFile = "isydravoriasetup";
                string s_filMelding = null;
                try
                {
                    // An exception from GetTextFile is ignored. A null text makes GetBytes throw,
                    // and an empty text makes ReadXml throw; either ends the method through the
                    // outer catch.
                    s_filMelding = this.GetTextFile(s_messageFile);
                }
                catch
                { 
                }
                System.IO.MemoryStream s_filMeldingStream = new System.IO.MemoryStream(System.Text.Encoding.GetEncoding("utf-32").GetBytes(s_filMelding));

                // ReadSchema uses the schema in the resource. Each resource table has typed
                // columns named like the database columns, except TIMESTAMP where the database has
                // TIMESTAMP_FIELD.
                ds_setup.ReadXml(s_filMeldingStream, System.Data.XmlReadMode.ReadSchema);

                foreach (System.Data.DataTable dt_tab in ds_setup.Tables)
                {
                    foreach (System.Data.DataRow dr_tab in dt_tab.Rows)
                    {
                        // Resource tables with no matching table in the loaded setup are skipped.
                        if (ds_setupexist.Tables[dt_tab.TableName] != null)
                        {
                            // Existing jtparameters rows keep their values. Only the descriptions
                            // are refreshed, and parameters that are missing are added. Names are
                            // matched case-insensitively.
                            if (dt_tab.TableName.ToLower() == "jtparameters")
                            {
                                bool bo_exist = false;
                                // The scan does not stop at the first match. Every database row
                                // with that parameter name gets the new descriptions.
                                foreach (System.Data.DataRow dr_con in ds_setupexist.Tables[dt_tab.TableName].Rows)
                                {
                                    if (dr_tab["parametername"].ToString().ToLower() == dr_con["parametername"].ToString().ToLower())
                                    {
                                        bo_exist = true;

                                        dr_con["description_no"] = dr_tab["description_no"];
                                        dr_con["description_en"] = dr_tab["description_en"];
                                        dr_con["description_se"] = dr_tab["description_se"];
                                        dr_con["description_de"] = dr_tab["description_de"];
                                        dr_con["description_es"] = dr_tab["description_es"];
                                        dr_con["description_fr"] = dr_tab["description_fr"];

                                        // EndEdit closes the edit. The row stays Modified and is
                                        // written by the later SaveSetupData.
                                        dr_con.EndEdit();
                                    }
                                }

                                if (!bo_exist)
                                {
                                    System.Data.DataRow dr_new = ds_setupexist.Tables[dt_tab.TableName].NewRow();

                                    // The new row copies every column of the database table from
                                    // the resource row by name, so each such column must exist in
                                    // the resource table. A missing column throws and ends the
                                    // method through the outer catch. TIMESTAMP_FIELD is the one
                                    // exception: it is read from TIMESTAMP.
                                    foreach (System.Data.DataColumn dc_col in ds_setupexist.Tables[dt_tab.TableName].Columns)
                                    {
                                        if (dc_col.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                        {
                                            dr_new["TIMESTAMP_FIELD"] = dr_tab["TIMESTAMP"];
                                        }
                                        else
                                        {
                                            dr_new[dc_col.ColumnName] = dr_tab[dc_col.ColumnName];
                                        }
                                    }

                                    System.Data.DataRow dr_status = dt_status.NewRow();
                                    dr_status["ScriptName"] = dt_tab.TableName.ToLower();
                                    dr_status["ScriptCommand"] = "Inserted row " + dr_tab["nokkel"].ToString();
                                    dr_status["ErrorText"] = "Inserted";
                                    dt_status.Rows.Add(dr_status);

                                    ds_setupexist.Tables[dt_tab.TableName].Rows.Add(dr_new);
                                    try
                                    {
                                        // Keys are table name plus nokkel. A duplicate key makes
                                        // Add throw, and that throw is swallowed, so only the
                                        // first row is kept.
                                        ht_ins.Add(dt_tab.TableName.ToLower() + dr_tab["nokkel"].ToString(), dr_tab);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (dt_tab.TableName.ToLower() == "isylov")
                            {
                                bool bo_exist = false;
                                foreach (System.Data.DataRow dr_con in ds_setupexist.Tables[dt_tab.TableName].Rows)
                                {
                                    // isylov rows are matched on kode, ignoring case. A match
                                    // takes the five definition columns from the resource and
                                    // keeps its other values.
                                    if (dr_tab["kode"].ToString().ToLower() == dr_con["kode"].ToString().ToLower())
                                    {
                                        bo_exist = true;

                                        dr_con["lovtype"] = dr_tab["lovtype"];
                                        dr_con["lovsql"] = dr_tab["lovsql"];
                                        dr_con["tabellnavn"] = dr_tab["tabellnavn"];
                                        dr_con["feltnavn"] = dr_tab["feltnavn"];
                                        dr_con["felttype"] = dr_tab["felttype"];

                                        dr_con.EndEdit();
                                    }
                                }

                                if (!bo_exist)
                                {
                                    System.Data.DataRow dr_new = ds_setupexist.Tables[dt_tab.TableName].NewRow();

                                    foreach (System.Data.DataColumn dc_col in ds_setupexist.Tables[dt_tab.TableName].Columns)
                                    {
                                        if (dc_col.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                        {
                                            dr_new["TIMESTAMP_FIELD"] = dr_tab["TIMESTAMP"];
                                        }
                                        else
                                        {
                                            dr_new[dc_col.ColumnName] = dr_tab[dc_col.ColumnName];
                                        }
                                    }

                                    System.Data.DataRow dr_status = dt_status.NewRow();
                                    dr_status["ScriptName"] = dt_tab.TableName.ToLower();
                                    dr_status["ScriptCommand"] = "Inserted row " + dr_tab["nokkel"].ToString();
                                    dr_status["ErrorText"] = "Inserted";
                                    dt_status.Rows.Add(dr_status);

                                    ds_setupexist.Tables[dt_tab.TableName].Rows.Add(dr_new);
                                    try
                                    {
                                        ht_ins.Add(dt_tab.TableName.ToLower() + dr_tab["nokkel"].ToString(), dr_tab);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else
                            {
                                // Every other table gets all of its resource rows inserted. The
                                // standard rows were deleted earlier, so this does not create
                                // duplicates.
                                System.Data.DataRow dr_new = ds_setupexist.Tables[dt_tab.TableName].NewRow();

                                foreach (System.Data.DataColumn dc_col in ds_setupexist.Tables[dt_tab.TableName].Columns)
                                {
                                    if (dc_col.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                    {
                                        dr_new["TIMESTAMP_FIELD"] = dr_tab["TIMESTAMP"];
                                    }
                                    else
                                    {
                                        dr_new[dc_col.ColumnName] = dr_tab[dc_col.ColumnName];
                                    }
                                }

                                System.Data.DataRow dr_status = dt_status.NewRow();
                                dr_status["ScriptName"] = dt_tab.TableName.ToLower();
                                dr_status["ScriptCommand"] = "Inserted row " + dr_tab["nokkel"].ToString();
                                dr_status["ErrorText"] = "Inserted";
                                dt_status.Rows.Add(dr_status);

                                ds_setupexist.Tables[dt_tab.TableName].Rows.Add(dr_new);
                                try
                                {
                                    ht_ins.Add(dt_tab.TableName.ToLower() + dr_tab["nokkel"].ToString(), dr_tab);
                                }
                                catch
                                {
                                }
                            }
                        }

                    }
                }

                // The second save writes the jtparameters and isylov edits together with every
                // inserted row. Its log rows are appended to the same dt_status and dt_errors.
                errormsg = objconfig.SaveSetupData(updateconn, ref ds_setupexist, ref dt_status, ref dt_errors);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }

                #endregion

                #region update brukersporringer and listledetekster with correct owner
                // Runs only when the configured owner is not DRAVORIA. Rows delivered under DRAVORIA
                // are moved to that owner.
                if (cStartData.DBOwner.ToUpper() != "DRAVORIA")
                {
                    // Only brukersporringer rows with indeks above 0 are moved to the new owner.
                    s_ddl_in = "update brukersporringer set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA' and indeks > 0";

                    errormsg = ExecuteDDL(s_ddl_in, "UpdateSystemOwner-brukersporringer");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    // Menu elements, list labels and object labels are moved for every row owned
                    // by the default owner, without the indeks limit used for brukersporringer.
                    s_ddl_in = "update jtmenyelementer set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA'";

                    errormsg = ExecuteDDL(s_ddl_in, "UpdateSystemOwner-jtmenyelementer");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    s_ddl_in = "update listledetekster set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA'";
                    errormsg = ExecuteDDL(s_ddl_in, "UpdateSystemOwner-listledetekster");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    s_ddl_in = "update objektledetekster set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA'";
                    errormsg = ExecuteDDL(s_ddl_in, "UpdateSystemOwner-objektledetekster");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                }


                #endregion

                #region set user changed texts

                s_ddl_in = "";
 
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    // The SQL Server and Access form uses UPDATE ... FROM with a join on the same
                    // six key columns that were saved to the temp table.
                    s_ddl_in = "update objektledetekster set ledetekst_no = temp.ledetekst_no, ledetekst_en = temp.ledetekst_en, ledetekst_se = temp.ledetekst_se, ledetekst_de = temp.ledetekst_de, ledetekst_es = temp.ledetekst_es, ledetekst_fr = temp.ledetekst_fr, tooltip_no = temp.tooltip_no, tooltip_en = temp.tooltip_en, tooltip_se = temp.tooltip_se, tooltip_de = temp.tooltip_de, tooltip_es = temp.tooltip_es, tooltip_fr = temp.tooltip_fr from temp_brukertekster_obj temp inner join objektledetekster obj on obj.kategori = temp.kategori and obj.nivaa = temp.nivaa and obj.variant = temp.variant and obj.skjermopplosning = temp.skjermopplosning and obj.brukerid = temp.brukerid and obj.feltnavn = temp.feltnavn WHERE EXISTS (select temp2.kategori, temp2.nivaa, temp2.variant, temp2.skjermopplosning, temp2.brukerid, temp2.feltnavn from temp_brukertekster_obj temp2 where obj.kategori = temp2.kategori and obj.nivaa = temp2.nivaa and obj.variant = temp2.variant and obj.skjermopplosning = temp2.skjermopplosning and obj.brukerid = temp2.brukerid and obj.feltnavn = temp2.feltnavn)";
                    errormsg = ExecuteDDL(s_ddl_in, "UpdateUserChangedTexts");
                }
                else
                {
                    // Oracle has no UPDATE ... FROM, so it uses a correlated multi-column
                    // subquery. The IN filter limits the update to rows that exist in the temp
                    // table, so other rows are not set to null.
                    s_ddl_in = "update objektledetekster obj set (obj.ledetekst_no, obj.ledetekst_en, obj.ledetekst_se, obj.ledetekst_de, obj.ledetekst_es, obj.ledetekst_fr, obj.tooltip_no, obj.tooltip_en, obj.tooltip_se, obj.tooltip_de, obj.tooltip_es, obj.tooltip_fr) =  (select temp.ledetekst_no, temp.ledetekst_en, temp.ledetekst_se, temp.ledetekst_de, temp.ledetekst_es, temp.ledetekst_fr, temp.tooltip_no, temp.tooltip_en, temp.tooltip_se, temp.tooltip_de, temp.tooltip_es, temp.tooltip_fr from temp_brukertekster_obj temp where obj.kategori = temp.kategori and obj.nivaa = temp.nivaa and obj.variant = temp.variant and obj.skjermopplosning = temp.skjermopplosning and obj.brukerid = temp.brukerid and obj.feltnavn = temp.feltnavn) where (obj.kategori, obj.nivaa, obj.variant, obj.skjermopplosning, obj.brukerid, obj.feltnavn) in (select temp2.kategori, temp2.nivaa, temp2.variant, temp2.skjermopplosning, temp2.brukerid, temp2.feltnavn from temp_brukertekster_obj temp2)";
                    errormsg = ExecuteDDL(s_ddl_in, "UpdateUserChangedTexts");
                }

                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }

                // List labels are restored the same way, keyed on five columns: listtype,
                // listnavn, indeks, brukerid and brukerprofil.
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    s_ddl_in = "update listledetekster set overskrift_no = temp.overskrift_no, overskrift_en = temp.overskrift_en, overskrift_se = temp.overskrift_se, overskrift_de = temp.overskrift_de, overskrift_es = temp.overskrift_es, overskrift_fr = temp.overskrift_fr, tooltip_no = temp.tooltip_no, tooltip_en = temp.tooltip_en, tooltip_se = temp.tooltip_se, tooltip_de = temp.tooltip_de, tooltip_es = temp.tooltip_es, tooltip_fr = temp.tooltip_fr from temp_brukertekster_list temp inner join listledetekster obj on obj.listtype = temp.listtype and obj.listnavn = temp.listnavn and obj.indeks = temp.indeks and obj.brukerid = temp.brukerid and obj.brukerprofil = temp.brukerprofil WHERE EXISTS (select temp2.listtype, temp2.listnavn, temp2.indeks, temp2.brukerid, temp2.brukerprofil from temp_brukertekster_list temp2 where obj.listtype = temp2.listtype and obj.listnavn = temp2.listnavn and obj.indeks = temp2.indeks and obj.brukerid = temp2.brukerid and obj.brukerprofil = temp2.brukerprofil)";
                    errormsg = ExecuteDDL(s_ddl_in, "UpdateUserChangedTexts");
                }
                else
                {
                    s_ddl_in = "update listledetekster obj set (obj.overskrift_no, obj.overskrift_en, obj.overskrift_se, obj.overskrift_de, obj.overskrift_es, obj.overskrift_fr, obj.tooltip_no, obj.tooltip_en, obj.tooltip_se, obj.tooltip_de, obj.tooltip_es, obj.tooltip_fr) =  (select temp.overskrift_no, temp.overskrift_en, temp.overskrift_se, temp.overskrift_de, temp.overskrift_es, temp.overskrift_fr, temp.tooltip_no, temp.tooltip_en, temp.tooltip_se, temp.tooltip_de, temp.tooltip_es, temp.tooltip_fr from temp_brukertekster_list temp where obj.listtype = temp.listtype and obj.listnavn = temp.listnavn and obj.indeks = temp.indeks and obj.brukerid = temp.brukerid and obj.brukerprofil = temp.brukerprofil) where (obj.listtype, obj.listnavn, obj.indeks, obj.brukerid, obj.brukerprofil) in (select temp2.listtype, temp2.listnavn, temp2.indeks, temp2.brukerid, temp2.brukerprofil from temp_brukertekster_list temp2)";
                    errormsg = ExecuteDDL(s_ddl_in, "UpdateUserChangedTexts");
                }

                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }

                // The texts are back (and kept in the XML backup), so the temporary tables go.
                ExecuteDDL("drop table temp_brukertekster_obj", "SaveUserChangedTexts", true, false, false);
                ExecuteDDL("drop table temp_brukertekster_list", "SaveUserChangedTexts", true, false, false);

                #endregion


            }
            catch (DatabaseException ex)
            {
                // Database failures and other failures are both logged under UpdateltaRen and are
                // not rethrown. The main upgrade method therefore goes on to its next phase.
                AddErrorMessage("UpdateltaRen", ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                AddErrorMessage("UpdateltaRen", ex.Message);
            }
        }
        /// <summary>
        /// Legger til feilmelding i liste med status
        /// </summary>
        /// <param name="s_table">Tabell/scriptnavn</param>
        /// <param name="s_error">Feiltekst</param>
        private void AddErrorMessage(string s_table, string s_error)
        {
            System.Data.DataRow dr_err = dt_errors.NewRow();
            // Rows added from code always get ScriptName "Programexception", and the given table
            // or method name goes into ScriptCommand. This separates them from failed script
            // statements in jt_errors.xml.
            dr_err["ScriptName"] = "Programexception";
            dr_err["ScriptCommand"] = s_table;
            dr_err["ErrorText"] = s_error;
            dt_errors.Rows.Add(dr_err);
        }
        /// <summary>
        /// Oversetter SQL-satser
        /// </summary>
        /// <param name="s_sql">SQL</param>
        /// <returns>Oversatt SQL</returns>
        private string TranslateSQLDML(string s_sql)
        {
            string returnstring = s_sql;

            try
            {
                // Only Access and SQL Server statements are passed to the handler's own
                // translation. Every other provider gets the statement back unchanged.
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    returnstring = updateconn.TranslateSQL(returnstring);
                }
            }
            catch (Exception ex)
            {
                // On an exception the message is shown and the input is returned as it was.
                cUserMessage.ShowMessage(ex.Message);
            }
            return returnstring;
        }
        /// <summary>
        /// Tilpasser DDL-sql
        /// </summary>
        /// <param name="s_sql">SQL</param>
        /// <returns>Oversatt SQL</returns>
        private string TranslateSQLDDL(string s_sql) // split the translation in DML and the rest, because of blob issue
        {
            // Converts Oracle DDL for Access and SQL Server by text replacement. Oracle statements
            // are returned unchanged. The steps depend on each other: most replacements match
            // upper-case keywords only, so the upper-casing has to come first.
            string returnstring = s_sql;

            try
            {
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    if (b_upper)
                    {
                        // b_upper is set to true while schema scripts and setup selects run. With
                        // it off, most upper-case-only replacements below will not match
                        // lower-case script text.
                        returnstring = returnstring.ToUpper();
                    }
                    // The NOT IDENTIFIED clause is removed from CREATE ROLE statements. Other role
                    // statements are left as they are.
                    if (returnstring.ToUpper().IndexOf("CREATE ROLE") > -1 && returnstring.ToUpper().IndexOf("NOT IDENTIFIED") > -1)
                    {
                        returnstring = returnstring.Replace("NOT IDENTIFIED", "");
                    }
                    // Public synonym statements become empty, and ExecuteDDL skips an empty
                    // statement, so they never reach Access or SQL Server.
                    if (returnstring.ToUpper().IndexOf("CREATE PUBLIC SYNONYM") > -1)
                    {
                        returnstring = "";
                    }
                    if (returnstring.ToUpper().IndexOf("DROP PUBLIC SYNONYM") > -1)
                    {
                        returnstring = "";
                    }
                    // Only " BLOB" with a leading space is replaced, so column names that merely
                    // contain BLOB are kept.
                    if (returnstring.ToUpper().IndexOf(" BLOB") > -1)
                    {
                        if (cStartData.DBProvider == "MSAccess")
                        {
                            returnstring = returnstring.Replace(" BLOB", " LONGBINARY");
                        }
                        else if (cStartData.DBProvider == "SQLServer")
                        {
                            returnstring = returnstring.Replace(" BLOB", " VARBINARY(MAX)");
                        }
                    }
                    // The TIMESTAMP column is renamed to TIMESTAMP_FIELD on these databases. This
                    // is why the default-data and setup copies map the "TIMESTAMP" source column
                    // to "TIMESTAMP_FIELD".
                    if (returnstring.ToUpper().IndexOf(" TIMESTAMP ") > -1)
                    {
                        returnstring = returnstring.Replace(" TIMESTAMP ", " TIMESTAMP_FIELD ");
                    }
                    if (returnstring.ToUpper().IndexOf(" TIMESTAMP,") > -1)
                    {
                        returnstring = returnstring.Replace(" TIMESTAMP,", " TIMESTAMP_FIELD,");
                    }
                    // SYSDATE becomes GETDATE() wherever it appears, in default clauses and in
                    // expressions alike.
                    if (returnstring.ToUpper().IndexOf("SYSDATE") > -1)
                    {
                        returnstring = returnstring.Replace("SYSDATE", "GETDATE()");
                    }
                    if (returnstring.ToUpper().IndexOf("MDSYS.SDO_GEOMETRY") > -1)
                    {
                        returnstring = returnstring.Replace("MDSYS.SDO_GEOMETRY", "GEOMETRY");
                    }
                    if (returnstring.ToUpper().IndexOf("NCLOB") > -1)
                    {
                        returnstring = returnstring.Replace("NCLOB", "NVARCHAR(MAX)");
                    }
                    // Every NVL becomes ISNULL. The setup selects written with lower-case nvl
                    // match here only because GetOneTable turns b_upper on before it translates
                    // them.
                    if (returnstring.ToUpper().IndexOf("NVL") > -1)
                    {
                        returnstring = returnstring.Replace("NVL", "ISNULL");
                    }
                    // "ADD (CONSTRAINT ... )" becomes "ADD CONSTRAINT ...". After the opening
                    // parenthesis is removed, the loop deletes the last ")" in the statement,
                    // searching backwards from the end.
                    if (returnstring.ToUpper().IndexOf("ADD (CONSTRAINT") > -1)
                    {
                        returnstring = returnstring.Replace("ADD (CONSTRAINT", "ADD CONSTRAINT");
                        // Example: ALTER TABLE T ADD (CONSTRAINT PK_T PRIMARY KEY (ID)) first
                        // loses the "(" after ADD, which leaves "... PRIMARY KEY (ID))". The loop
                        // then finds the final ")" at the last position and cuts it, leaving "...
                        // PRIMARY KEY (ID)".
                        int i = returnstring.Length - 1;
                        while (i > 0)
                        {
                            if (returnstring.Substring(i, 1) == ")")
                            {
                                if (i == returnstring.Length - 1)
                                {
                                    returnstring = returnstring.Substring(0, i);
                                }
                                else
                                {
                                    returnstring = returnstring.Substring(0, i) + returnstring.Substring(i + 1);
                                }
                                // Setting i to -1 ends the backward search after the first ")" is
                                // removed.
                                i = -1;
                            }
                            else
                            {
                                i--;
                            }
                        }
                    }
                    // Everything from USING INDEX onwards is dropped, including any later clause.
                    // This step runs after the constraint parenthesis fix because it can cut off
                    // the tail of the statement.
                    int i_pos = returnstring.ToUpper().IndexOf("USING INDEX");
                    if (i_pos > -1)
                    {
                        returnstring = returnstring.Substring(0, i_pos);
                    }
                    // Example: ALTER TABLE T MODIFY NAVN VARCHAR2(50) becomes ALTER TABLE T ALTER
                    // COLUMN NAVN VARCHAR2(50). The type itself is renamed further down.
                    if (returnstring.ToUpper().IndexOf("ALTER TABLE") > -1)
                    {
                        // Oracle's MODIFY is replaced with ALTER COLUMN only in ALTER TABLE
                        // statements.
                        returnstring = returnstring.Replace("MODIFY", "ALTER COLUMN");
                    }

                    if (cStartData.DBProvider == "MSAccess")
                    {
                        // In Access, VARCHAR2(n) becomes TEXT(n), and any n above 255 becomes
                        // MEMO. For example, TEXT(4000) becomes MEMO and TEXT(50) stays as it is.
                        returnstring = returnstring.ToUpper().Replace("VARCHAR2", "TEXT");

                        // Each TEXT(n) is checked in turn. When n is over 255, every occurrence of
                        // that exact TEXT(n) is replaced in one pass. The search then resumes five
                        // characters past the current match.
                        i_pos = returnstring.IndexOf("TEXT(");
                        while (i_pos > -1)
                        {
                            if (i_pos > -1)
                            {
                                int i_end = returnstring.IndexOf(")", i_pos);
                                // Takes the length between "TEXT(" (5 characters) and the next
                                // ")". A non-numeric length makes Convert throw, and the catch
                                // below then shows the message and returns the partly translated
                                // text.
                                int i_num = Convert.ToInt32(returnstring.Substring(i_pos + 5, i_end - (i_pos + 5)));
                                if (i_num > 255)
                                {
                                    returnstring = returnstring.ToUpper().Replace("TEXT(" + i_num.ToString() + ")", "MEMO");
                                }
                            }
                            if (i_pos + 5 < returnstring.Length)
                            {
                                i_pos = returnstring.IndexOf("TEXT(", i_pos + 5);
                            }
                            else
                            {
                                i_pos = -1;
                            }
                        }
                    }
                    else if (cStartData.DBProvider == "SQLServer")
                    {
                        returnstring = returnstring.Replace("varchar2", "VARCHAR");
                        returnstring = returnstring.Replace("VARCHAR2", "VARCHAR");
                    }

                    if (cStartData.DBProvider == "MSAccess")
                    {
                        // In Access, NUMBER(p,s) with a scale becomes DOUBLE and NUMBER(p) becomes
                        // LONG. For example, NUMBER(10,2) becomes DOUBLE and NUMBER(10) becomes
                        // LONG.
                        returnstring = returnstring.ToUpper().Replace("NUMBER", "LONG");

                        // LONG(p,s) and LONG(p) here are the renamed NUMBER types. Every
                        // occurrence of the same parameter text is replaced in one pass, so later
                        // copies of it are already gone when the search reaches them.
                        i_pos = returnstring.ToUpper().IndexOf("LONG(");
                        while (i_pos > -1)
                        {
                            if (i_pos > -1)
                            {
                                int i_end = returnstring.IndexOf(")", i_pos);
                                string s_parm = returnstring.Substring(i_pos + 5, i_end - (i_pos + 5));

                                if (s_parm.IndexOf(",") > -1)
                                {
                                    returnstring = returnstring.ToUpper().Replace("LONG(" + s_parm + ")", "DOUBLE");
                                }
                                else
                                {
                                    returnstring = returnstring.ToUpper().Replace("LONG(" + s_parm + ")", "LONG");
                                }
                            }
                            if (i_pos + 5 < returnstring.Length)
                            {
                                i_pos = returnstring.ToUpper().IndexOf("LONG(", i_pos + 5);
                            }
                            else
                            {
                                i_pos = -1;
                            }
                        }
                    }
                    else if (cStartData.DBProvider == "SQLServer")
                    {
                        // In SQL Server, NUMBER(p,s) becomes FLOAT and NUMBER(p) becomes INT. The
                        // leading space keeps names ending in "number" from being changed.
                        returnstring = returnstring.Replace(" NUMBER", " INT");
                        returnstring = returnstring.Replace(" number", " INT");

                        // The search runs on an upper-cased copy. Upper-casing these ASCII
                        // keywords keeps the length, so the position found is also valid in
                        // returnstring.
                        i_pos = returnstring.ToUpper().IndexOf("INT(");
                        while (i_pos > -1)
                        {
                            if (i_pos > -1)
                            {
                                int i_end = returnstring.IndexOf(")", i_pos);
                                string s_parm = returnstring.Substring(i_pos + 4, i_end - (i_pos + 4));

                                if (s_parm.IndexOf(",") > -1)
                                {
                                    returnstring = returnstring.Replace("INT(" + s_parm + ")", "FLOAT");
                                    returnstring = returnstring.Replace("int(" + s_parm + ")", "FLOAT");
                                }
                                else
                                {
                                    returnstring = returnstring.Replace("INT(" + s_parm + ")", "INT");
                                    returnstring = returnstring.Replace("int(" + s_parm + ")", "INT");
                                }
                            }
                            if (i_pos + 4 < returnstring.Length)
                            {
                                i_pos = returnstring.ToUpper().IndexOf("INT(", i_pos + 4);
                            }
                            else
                            {
                                i_pos = -1;
                            }
                        }
                    }

                    if (cStartData.DBProvider == "SQLServer")
                    {
                        if (returnstring.ToLower().Contains("create table") || returnstring.ToLower().Contains("alter table"))
                        {
                            // Whitespace is collapsed to single spaces so that the " DATE "
                            // patterns below also match where the script used tabs or line breaks.
                            string pattern = @"\s+";
                            string replacement = " ";
                            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern);
                            returnstring = rgx.Replace(returnstring, replacement);
                        }


                        // After the collapse, DATE as a whole word becomes DATETIME when it is
                        // followed by a space, a comma or a closing parenthesis. DATE inside a
                        // longer name, such as BILAGSDATO, has no leading space and is left alone.
                        returnstring = returnstring.Replace(" DATE ", " DATETIME ");
                        returnstring = returnstring.Replace(" date ", " DATETIME ");
                        returnstring = returnstring.Replace(" DATE,", " DATETIME,");
                        returnstring = returnstring.Replace(" date,", " DATETIME,");
                        returnstring = returnstring.Replace(" DATE)", " DATETIME)");
                        returnstring = returnstring.Replace(" date)", " DATETIME)");
                        // A statement ending in " DATE" gets "TIME" appended. This catches an
                        // ALTER that ends with the type and so has no trailing delimiter.
                        if (returnstring.EndsWith(" date"))
                        {
                            returnstring = returnstring + "time";
                        }
                        if (returnstring.EndsWith(" DATE"))
                        {
                            returnstring = returnstring + "TIME";
                        }
                    }

                    if (cStartData.DBProvider == "MSAccess")
                    {
                        if (returnstring.IndexOf("CREATE TABLE UTSTYR") > -1)
                        {
                            // In Access, UTSTYR.OBJID becomes an autonumber that starts at -1 and
                            // steps by -1. This matches the negative object ids that the OBJID_SEQ
                            // logic expects.
                            returnstring = returnstring.ToUpper().Replace("OBJID LONG NOT NULL", "OBJID COUNTER(-1,-1)");
                        }
                    }

                    // TABLESPACE and everything after it is removed. This search is
                    // case-sensitive, so upper-casing must already have been done.
                    i_pos = returnstring.IndexOf("TABLESPACE");
                    if (i_pos > -1)
                    {
                        returnstring = returnstring.Substring(0, i_pos);

                    }

                }
                else if (cStartData.DBProviderType == "ODBC" && returnstring.ToUpper().IndexOf("PUBLIC SYNONYM") > -1)
                {
                    // The database stand-in (MariaDB, reached through ODBC) has no synonyms: its
                    // users reach the owner's objects in the owner's database by name.
                    returnstring = "";
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown, and the text translated so far is returned, so
                // ExecuteDDL still runs it.
                cUserMessage.ShowMessage(ex.Message);
            }

            return returnstring;
        }
        /// <summary>
        /// Tilpasser SQL
        /// </summary>
        /// <param name="s_sql">SQL</param>
        /// <returns>Oversatt SQL</returns>
        private string TranslateSQL(string s_sql)
        {
            // DDL translation runs first, then the provider's own DML translation.
            return TranslateSQLDML(TranslateSQLDDL(s_sql));
        }
        /// <summary>
        /// Loads one setup table into setupdata under the given name. A failed read is logged under
        /// the table name, and the caller carries on, so the DataSet can lack that table.
        /// </summary>
        private void GetOneTable(ref DataSet setupdata, string s_tablename, string s_sql)
        {
            string errormsg = "OK";

            try
            {
                // Setup selects are translated in upper case so that the TIMESTAMP rename and
                // other keyword replacements match. The flag is reset afterwards.
                b_upper = true;
                errormsg = updateconn.GetDataSet(setupdata, s_tablename, TranslateSQL(s_sql));
                // b_upper is left false afterwards, whatever it was before. Later translation on
                // this instance is not upper-cased until a caller sets it to true again.
                b_upper = false;
                if (errormsg != "OK")
                {
                    AddErrorMessage(s_tablename, errormsg);
                }

            }
            catch (DatabaseException)
            {
                AddErrorMessage("GetSetupData", errormsg);
            }
            catch (Exception)
            {
                AddErrorMessage("GetSetupData", errormsg);
            }
        }
        /// <summary>
        /// Runs a named code step that a script line starting with "runjtcode" asks for. Unknown
        /// names do nothing.
        /// </summary>
        public void RunDravoRiaUpdateCode(string s_ddl)
        {
            string errormsg = "OK";

            try
            {
                // Names are compared in lower case because TranslateSQL may already have
                // upper-cased the whole line on Access and SQL Server.
                if (s_ddl.ToLower() == "oppdaterindeksforbudsjett")
                {
                    System.Data.DataSet dsIn = new System.Data.DataSet();

                    // Gives every budget row with indeks 0 the next free indeks for its objid. The
                    // rows are ordered by objid so that the current maximum is read only when the
                    // objid changes. For example, if an objid's maximum is 3 and it has two rows
                    // with 0, those rows get 4 and 5.
                    errormsg = updateconn.GetDataSet(dsIn, "t85budsjett", "select objid, aar, periode, rev, indeks, konto, kostnadssted, firma_k, person_k, bsum, valuta, forbrukt, merknad, prosj_ref from t85budsjett where indeks = 0 order by objid");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    string s_hold = "0";
                    int i_maxindeks = -1;

                    foreach (DataRow dr in dsIn.Tables["t85budsjett"].Rows)
                    {
                        string s_objid = dr["objid"].ToString();
                        if (s_hold != s_objid || i_maxindeks == -1)
                        {
                            // This first read is also triggered by i_maxindeks == -1. That covers
                            // the first row when its objid is "0", the same as the initial s_hold.
                            errormsg = updateconn.GetInteger("select nvl(max(indeks),0) from t85budsjett where objid = " + s_objid, ref i_maxindeks);
                            if (errormsg != "OK")
                            {
                                throw new DatabaseException(errormsg);
                            }
                        }

                        s_hold = s_objid;
                        i_maxindeks++;

                        // Each row is updated by objid, aar, periode, rev and konto, and only
                        // while its indeks is still 0. A row that has already been numbered is not
                        // touched again.
                        string strUpd = "update t85budsjett set indeks = " + i_maxindeks.ToString() + " where objid = " + s_objid + " and aar = " + dr["aar"].ToString() + " and periode = " + dr["periode"].ToString() + " and rev = " + dr["rev"].ToString() + " and konto = '" + dr["konto"].ToString() + "' and indeks = 0";
                        int i_upd = 0;

                        updateconn.NewNonQueryCommand(strUpd);
                        errormsg = updateconn.ExecuteNonQuerySQL(ref i_upd);
                        if (errormsg != "OK")
                        {
                            throw new DatabaseException(errormsg);
                        }
                    }
                }
                else if (s_ddl.ToLower() == "updatecreditinfo")
                {
                    // Passed to Invoicing.Fakturering.UpdateCreditInfo as it is, on the same run
                    // as the script that asked for it.
                    Invoicing.Fakturering.UpdateCreditInfo();
                }
                else if (s_ddl.ToLower() == "oppdaterobjectidt146person")
                {
                    try
                    {
                        System.Data.DataSet dsIn = new System.Data.DataSet();
                        // All person rows without an objectid are read first, then updated one at
                        // a time by firma_k and person_k.
                        errormsg = updateconn.GetDataSet(dsIn, "t146person", "select firma_k, person_k from t146person where objectid is null or objectid = 0");
                        if (errormsg != "OK")
                        {
                            throw new DatabaseException(errormsg);
                        }

                        foreach (DataRow dr in dsIn.Tables["t146person"].Rows)
                        {
                            int i_objid = 0;
                            // Gives each person row with no objectid, or objectid 0, a new id from
                            // the object id source. Errors in this block are swallowed.
                            updateconn.NextObjectId(ref i_objid);
                            string strUpd = "update t146person set objectid = " + i_objid.ToString() + " where firma_k = '" + dr["firma_k"].ToString() + "' and person_k = '" + dr["person_k"].ToString() + "'";
                            int i_upd = 0;
                            updateconn.NewNonQueryCommand(strUpd);
                            errormsg = updateconn.ExecuteNonQuerySQL(ref i_upd);
                            if (errormsg != "OK")
                            {
                                throw new DatabaseException(errormsg);
                            }
                        }
                    }
                    catch
                    {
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

        private void UpdateStandardModules()
        {
            // Only removes the BUDSJETT module row. The main upgrade method calls this on every
            // run, whatever its flags.
            RemoveOneModule("BUDSJETT");
        }

        private void RemoveOneModule(string module)
        {
            // Checks through ActiveDatabase.DatabaseHandler, not updateconn, and deletes only when
            // a row for the module exists.
            if (ActiveDatabase.DatabaseHandler.GetDataTable("Select * from t131moduler where modul = '" + module + "'").Rows.Count > 0)
            {
                HelpClasses.RunDeleteCommand("delete from t131moduler where modul = '" + module + "'");
            }
        }

        private string InsertOneModule(string module)
        {
            // Returns the result text of the insert. InsertStartModules does not look at it.
            return HelpClasses.RunInsertCommand("insert into t131moduler (modul) values ('" + module + "')");
        }

        public void InsertStartModules()
        {
            try
            {
                // Each module row is inserted separately and its result is ignored, so one failed
                // insert does not stop the rest of the list.
                InsertOneModule("UTSTYR");
                InsertOneModule("ARKIV");
                InsertOneModule("AVTALE");
                InsertOneModule("AVVIK");
                InsertOneModule("BIM");
                InsertOneModule("BOKER");
                InsertOneModule("BRUKSRETTER");
                InsertOneModule("CAD");
                InsertOneModule("DIVRESSURS");
                InsertOneModule("DOKUMENT");
                InsertOneModule("DOKUMENT_AVANSERT");
                InsertOneModule("EBA");
                InsertOneModule("ENKELTFAKTURA");
                InsertOneModule("FEIL");
                InsertOneModule("FUNKSJONER");
                InsertOneModule("GRUNNEIENDOMMER");
                InsertOneModule("INDIVID");
                InsertOneModule("ISYEINTEGRASJON");
                InsertOneModule("JOBBESTILLING");
                InsertOneModule("JOBBORDRE");
                InsertOneModule("JOBBRESSURS");
                InsertOneModule("JOBBSPES");
                InsertOneModule("KJOPSALG");
                InsertOneModule("KUNDEREP");
                InsertOneModule("LAGER");
                InsertOneModule("LEVERANDOR");
                InsertOneModule("MAPINT");
                InsertOneModule("MASTERBYGG");
                InsertOneModule("MEDIA");
                InsertOneModule("MOTTAK");
                InsertOneModule("OKONOMI");
                InsertOneModule("OUTLOOK");
                InsertOneModule("PROSJEKT");
                InsertOneModule("QRCODES");
                InsertOneModule("RECURR");
                InsertOneModule("RELATERTEJOBBER");
                InsertOneModule("RENHOLD");
                InsertOneModule("RESERVEDEL");
                InsertOneModule("RESSURS");
                InsertOneModule("REVISJON");
                InsertOneModule("SJA");
                InsertOneModule("SJEKKLISTER");
                InsertOneModule("SKJEMAER");
                InsertOneModule("SPESIALVERKTOY");
                InsertOneModule("SUPPORT");
                InsertOneModule("TELLER");
                InsertOneModule("TILSTANDSDATA");
                InsertOneModule("TILSTANDSREG");
                InsertOneModule("TIMEREG");
                InsertOneModule("UTFORTARBEID");
                InsertOneModule("UTLEIE");
                InsertOneModule("UTSTYR");
                InsertOneModule("UTVIKLSAK");
                InsertOneModule("VEDLIKEHOLD");
                InsertOneModule("WORKFLOW");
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

        public void StartDBJobs()
        {
            // Starts the database's automatic jobs through cDBJobs on the same connection.
            cDBJobs dbj = new cDBJobs(updateconn);
            dbj.StartAutoJobs();
        }

        /// <summary>
        /// Loads every setup table into one DataSet. "GetSTD" limits the tables that have a
        /// standard flag to standard = 'J'. The where1/where2 forms also leave out rows whose
        /// isytype is ISYEKONV, and a null isytype counts as ISYJT.
        /// </summary>
        private DataSet GetSetupData(string s_getwhat)
        {
            string errormsg = "OK";
            System.Data.DataSet setupdata = new System.Data.DataSet();
            
            try
            {
                string s_where = "";
                string s_where1 = "";
                string s_where2 = "";
                bool bo_where = false;
                // Any argument other than "GetSTD" leaves all three filters empty, so every row of
                // every table is loaded.
                if (s_getwhat == "GetSTD")
                {
                    bo_where = true;
                    s_where = " where standard = 'J'";
                    // Example for GetSTD: listledetekster is read with "where standard = 'J' and
                    // nvl(isytype,'ISYJT') <> 'ISYEKONV'". A row with a null isytype is kept, and
                    // a row typed ISYEKONV is not.
                    s_where1 = s_where + " and nvl(isytype,'ISYJT') <> 'ISYEKONV'";
                    s_where2 = " where nvl(isytype,'ISYJT') <> 'ISYEKONV'";


                }

                // Tables are read one at a time. A failed read is logged by GetOneTable, and the
                // remaining tables are still read.
                GetOneTable(ref setupdata, "jt_codevalidation", objconfig.sel_jt_codevalidation + s_where);
                GetOneTable(ref setupdata, "listledetekster", objconfig.sel_listledetekster + s_where1);
                GetOneTable(ref setupdata, "objektklassedefinisjon", objconfig.sel_objektklassedefinisjon + s_where2);
                GetOneTable(ref setupdata, "objektkonfig", objconfig.sel_objektkonfig + s_where1);
                GetOneTable(ref setupdata, "objektledetekster", objconfig.sel_objektledetekster + s_where1);
                GetOneTable(ref setupdata, "jt_objsamlemapper", objconfig.sel_jt_objsamlemapper + s_where1);
                GetOneTable(ref setupdata, "jtmoduler", objconfig.sel_jtmoduler + s_where1);
                GetOneTable(ref setupdata, "jtmodulgrupper", objconfig.sel_jtmodulgrupper + s_where1);
                GetOneTable(ref setupdata, "isylov", objconfig.sel_isylov + s_where);
                GetOneTable(ref setupdata, "isy_roller", objconfig.sel_isy_roller + s_where);
                GetOneTable(ref setupdata, "isy_roller_tabeller", objconfig.sel_isy_roller_tabeller + s_where);
                // reslabels, resstatuses, cadillust and jtparameters get no filter in either mode.
                GetOneTable(ref setupdata, "reslabels", objconfig.sel_reslabels);
                GetOneTable(ref setupdata, "resstatuses", objconfig.sel_resstatuses);
                GetOneTable(ref setupdata, "jtrotnoder", objconfig.sel_jtrotnoder + s_where1);
                GetOneTable(ref setupdata, "jtsokemoduler", objconfig.sel_jtsokemoduler + s_where1);
                GetOneTable(ref setupdata, "cadillust", objconfig.SelectCadIllust);

                if (bo_where)
                {
                    // Only objectid values strictly between 0 and 2000000000 are setup rows.
                    // Brukersporringer is limited in the same way, to indeks between 0 and
                    // 1000000000.
                    GetOneTable(ref setupdata, "objekter", objconfig.sel_objekter + s_where + " and objectid > 0 and objectid < 2000000000");
                }
                else
                {
                    GetOneTable(ref setupdata, "objekter", objconfig.sel_objekter + " where objectid > 0 and objectid < 2000000000");
                }

                if (bo_where)
                {
                    GetOneTable(ref setupdata, "brukersporringer", objconfig.sel_brukersporringer + s_where + " and indeks > 0 and indeks < 1000000000");
                }
                else
                {
                    GetOneTable(ref setupdata, "brukersporringer", objconfig.sel_brukersporringer + " where indeks > 0 and indeks < 1000000000");
                }

                GetOneTable(ref setupdata, "jtmenyelementer", objconfig.sel_jtmenyelementer + s_where1);
                GetOneTable(ref setupdata, "programtekster", objconfig.sel_programtekster + s_where2);
                GetOneTable(ref setupdata, "jtparameters", objconfig.sel_jtparameters);

            }
            catch (DatabaseException)
            {
                this.AddErrorMessage("GetSetupData", errormsg);
            }
            catch (Exception)
            {
                this.AddErrorMessage("GetSetupData", errormsg);
            }
            

            return setupdata;

        }

        private string LogInToDB(string s_username, string s_password, string s_database)
        {
            // åpner databasen
            if (cStartData.UseOsAuthentication)
            {
                // With OS authentication the user name and password are not used.
                updateconn = new DatabaseHandler(s_database, cStartData.DBProviderType, cStartData.DBProvider);

            }
            else
            {
                updateconn = new DatabaseHandler(s_username, s_database, s_password, cStartData.DBProviderType, cStartData.DBProvider);

            }

            // Returns the handler's status text, which the constructor keeps for DBStatus.
            return updateconn.DatabaseStatus();

        }

        private void RetrySettingFailedConstraints()
        {
            // Runs the script named RetrySettingFailedConstraints through the normal statement
            // splitter, with its usual logging.
            ExecuteTextFile("RetrySettingFailedConstraints");
        }

        /// <summary>
        /// Main upgrade in a fixed order. The schema scripts run first: drop, roles and sequences,
        /// tables, synonyms, indexes, constraints, code, views, triggers. Then come customer and
        /// setup rows, default data, sequences, customer scripts, grants and modules. Each phase
        /// depends on objects created by the earlier ones. The error and status logs are always
        /// written in finally.
        /// </summary>
        public string UpdateISYDravoRiaDBFromRes(bool b_new, string s_kundenr, string s_lisens, string s_antlis, string s_kundenavn, string s_setuptype, bool b_updc, bool b_upddb, bool b_updseq, bool b_synkisye, bool b_insertmodules, string s_filename = "")
        {
            b_updconfig = b_updc;
            b_updatedatase = b_upddb;
            b_updatesequences = b_updseq;

            // The logs are recreated on each call, so the XML files cover only this run.
            dt_errors = new DataTable();
            dt_errors.Columns.Add("ScriptName", System.Type.GetType("System.String"));
            dt_errors.Columns.Add("ScriptCommand", System.Type.GetType("System.String"));
            dt_errors.Columns.Add("ErrorText", System.Type.GetType("System.String"));

            dt_status = new DataTable();
            dt_status.Columns.Add("ScriptName", System.Type.GetType("System.String"));
            dt_status.Columns.Add("ScriptCommand", System.Type.GetType("System.String"));
            dt_status.Columns.Add("ErrorText", System.Type.GetType("System.String"));

            string errormsg = "OK";

            try
            {
                // When the connection is not usable nothing runs and the result is the
                // NOTVALIDSYSPWD text. The finally block still writes the two logs, which are
                // empty.
                if (updateconn.DatabaseStatus() == "OK")
                {
                    // Development databases are refused, and the result is the
                    // CANNOTUPDATEDEVELOPMENTDB text.
                    if (cStartData.IsNotDevelopmentDB(updateconn))
                    {
                        if (b_new)
                        {
                            // Licence checking happens only for a new database.
                            if (!cStartData.CheckLicense(updateconn, s_kundenr, s_lisens, s_antlis, true))
                            {
                                // The thrown message becomes the result through the
                                // DatabaseException catch, and no part of the upgrade runs.
                                throw new DatabaseException(cJTApplicationText.GetApplicationText("NOTVALIDLICENSE"));
                            }
                        }

                        // Oracle's DUAL is emulated so that scripts using "from dual" also run on
                        // SQL Server and Access. On SQL Server, NOT EXISTS keeps reruns to a
                        // single row.
                        if (cStartData.DBProvider == "SQLServer")
                        {
                            // On a rerun the create fails with an already-exists message.
                            // ExecuteDDL keeps that message out of dt_errors.
                            ExecuteDDL("create table dual (dummy nvarchar(1))", "DualDefinition");
                            ExecuteDDL("INSERT INTO DUAL (DUMMY) SELECT ('1') WHERE NOT EXISTS (SELECT DUMMY FROM DUAL WHERE DUMMY = '1')", "DualDefinition");
                            ExecuteDDL("grant select on dual to public", "DualDefinition");
                        }
                        else if (cStartData.DBProvider == "MSAccess")
                        {
                            ExecuteDDL("create table dual (dummy text(1))", "DualDefinition");
                            ExecuteDDL("insert into dual (dummy) values ('1')", "DualDefinition");
                        }
                        
                        //Modifing db
                        if (b_updatedatase)
                        {
                            //Set the use of uppercase to true when setting up DDL
                            b_upper = true;

                            //Dropping DDL
                            ExecuteTextFile("jt_ddl_drop");

                            //Create DDL
                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                // Role and sequence scripts come in one version for Access and SQL
                                // Server and another for every other provider.
                                ExecuteTextFile("jt_rle_sql");
                                ExecuteTextFile("jt_seq_sql");
                            }
                            else
                            {
                                ExecuteTextFile("jt_rle");
                                ExecuteTextFile("jt_seq");
                            }

                            // Each table group runs its table script before its synonym script.
                            // The data tables also get their index script at this point.
                            ExecuteTextFile("jt_setuptabs_tab");
                            ExecuteTextFile("jt_setuptabs_syn");
                            
                            ExecuteTextFile("jt_kodetabs_tab");
                            ExecuteTextFile("jt_kodetabs_syn");

                            ExecuteTextFile("jt_lobtabs_tab");
                            ExecuteTextFile("jt_lobtabs_syn");

                            ExecuteTextFile("jt_datatabs_tab");
                            ExecuteTextFile("jt_datatabs_syn");
                            ExecuteTextFile("jt_datatabs_ind");

                            ExecuteTextFile("isye_tabeller");
                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                // On Access and SQL Server this script runs in addition to
                                // isye_tabeller, not instead of it.
                                ExecuteTextFile("isye_tabeller_sql");
                            }

                            ExecuteTextFile("jt_analysemodul");
                            ExecuteTextFile("jt_ddl_upgrade");

                            // Constraint scripts run after every table script has run, so foreign
                            // keys can refer to tables from any group.
                            ExecuteTextFile("jt_setuptabs_con");
                            ExecuteTextFile("jt_kodetabs_con");
                            ExecuteTextFile("jt_lobtabs_con");
                            ExecuteTextFile("jt_datatabs_con");
                            ExecuteTextFile("InitiativeModule");
                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                ExecuteTextFile("OppdaterNumericSQLServer");
                            }
                            ExecuteTextFile("isye_constraints");
                            // The synchronisation script runs only when the caller sets
                            // b_synkisye.
                            if (b_synkisye)
                            {
                                ExecuteTextFile("synkronisermedisyeiendom");
                            }

                            // Resetting use of uppercase
                            b_upper = false;

                            // From here on statements keep their case, so package, function, view
                            // and trigger bodies, including their string literals, reach the
                            // database as written.
                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                ExecuteTextFile("jt_pk_sql");
                            }
                            else
                            {
                                ExecuteTextFile("jt_pkhd");
                                ExecuteTextFile("jt_pkbd");
                                ExecuteTextFile("audit_util_spec");
                                ExecuteTextFile("audit_util_body");
                                ExecuteTextFile("ChangelogMatrikkel");            //Logg for endringer i matrikkelen
                                ExecuteTextFile("oppdater_areal_p_spec");
                                ExecuteTextFile("oppdater_areal_p_body");
                                ExecuteTextFile("PlanleggArbeidsordre");          //Planlegg Arbeidsordre fra nettsiden
                            }

                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                // Access and SQL Server get one file each for help functions and
                                // invoicing. Other providers get a separate spec file and body
                                // file.
                                ExecuteTextFile("ISYHelpFunctions_sql");
                                ExecuteTextFile("ISYFakt_sql");
                                ExecuteTextFile("dbms_lobs");
                            }
                            else
                            {
                                ExecuteTextFile("ISYHelpFunctions_spec");
                                ExecuteTextFile("ISYHelpFunctions_body");
                                ExecuteTextFile("ISYFakt_spec");
                                ExecuteTextFile("ISYFakt_body");
                                ExecuteTextFile("cad_util_isy_spec");
                                ExecuteTextFile("cad_util_isy_body");
                                ExecuteTextFile("SDOgeometryIndexer");
                                ExecuteTextFile("db_jobber");
                                ExecuteTextFile("Maltallsgenerering");
                                ExecuteTextFile("VEASgenerering");
                            }

                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                ExecuteTextFile("jt_views_sql");
                                ExecuteTextFile("CAD_ILLTXT_VIEW_SQL");
                                ExecuteTextFile("isyfdvtabcolumns_sql");
                            }
                            else
                            {
                                ExecuteTextFile("jt_views");
                                ExecuteTextFile("CAD_ILLTXT_VIEW");
                                ExecuteTextFile("Jobbplanview");
                                ExecuteTextFile("isyfdvtabcolumns");
                            }

                            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                            {
                                ExecuteTextFile("db_triggers_sql");
                            }
                            else
                            {
                                ExecuteTextFile("db_functions");
                                ExecuteTextFile("db_triggers");
                                ExecuteTextFile("leacodes_util_spec");
                                ExecuteTextFile("leacodes_util_body");
                            }
                        }

                        if (b_updconfig)
                        {
                            //Set up dravoria and standard settings (table rows)
                            errormsg = UpdateJtKunde(s_kundenr, s_lisens, s_antlis, s_kundenavn, s_setuptype);
                            if (errormsg != "OK")
                            {
                                throw new DatabaseException(errormsg);
                            }

                            // Runs after jt_kunde is saved. It needs the schema to be in place,
                            // and it runs before the default data so that standard rows exist
                            // first.
                            this.UpdateltaRen();
                            // After the setup refresh, isyConfigSQL updates the configuration
                            // tables for the current provider.
                            Installasjon.isyConfigSQL dbupd = new Installasjon.isyConfigSQL(true, cStartData.DBProvider);
                            dbupd.UpdateConfigTables();
                        }

                        if (b_updatedatase)
                        {
                            //Set up standard data in XML
                            //Set the use of uppercase to the correct value when using the database
                            b_upper = false;

                            // The default-data script runs with b_upper off, so its values are not
                            // upper-cased on Access and SQL Server.
                            ExecuteTextFile("isydravoriadefaultdata");
                            // Runs after the default data is loaded, so that constraints which
                            // failed on empty or incomplete tables are tried again.
                            this.RetrySettingFailedConstraints();
                        }

                        if (b_updatesequences)
                        {
                            // The image, document and object id sequences are checked here, before
                            // the customer scripts and before the sequences listed in isye_seq.
                            UpdateSequences();
                        }

                        // At most one customer branch runs, chosen by cStartData.CustomerID. Each
                        // branch runs one script, except one that runs two. An id that is not
                        // listed runs none of them.
                        if (b_updconfig)
                        {
                            // Install custom specific config for specific customers
                            if (cStartData.CustomerID == "1005")
                            {
                                ExecuteTextFile("EvviNor");
                            }
                            else if (cStartData.CustomerID == "2001")
                            {
                                ExecuteTextFile("MIBEDEXSetup");
                            }
                            else if (cStartData.CustomerID == "2050")
                            {
                                ExecuteTextFile("ObdazaSetup");
                            }
                            else if (cStartData.CustomerID == "1201")
                            {
                                ExecuteTextFile("TorreVexSetup");
                            }
                            else if (cStartData.CustomerID == "2030")
                            {
                                ExecuteTextFile("BranoTroSetup");
                            }
                            else if (cStartData.CustomerID == "1114")
                            {
                                ExecuteTextFile("ElvaBexSetup");
                            }
                            else if (cStartData.CustomerID == "1126")
                            {
                                ExecuteTextFile("BriteVikSetup");
                            }
                            else if (cStartData.CustomerID == "2010")
                            {
                                ExecuteTextFile("QUAVAVELSetup");
                            }
                            else if (cStartData.CustomerID == "1040")
                            {
                                ExecuteTextFile("WelviVanSetup");
                            }
                            else if (cStartData.CustomerID == "2100")
                            {
                                ExecuteTextFile("PelraNo");
                            }
                            else if (cStartData.CustomerID == "20726")
                            {
                                ExecuteTextFile("DorraLixSetup");
                            }
                            else if (cStartData.CustomerID == "1083")
                            {
                                ExecuteTextFile("FensaTecSetup");
                            }
                            else if (cStartData.CustomerID == "21861")
                            {
                                ExecuteTextFile("Garmezo");
                            }
                            else if (cStartData.CustomerID == "5337")
                            {
                                ExecuteTextFile("RenvoVan");
                            }
                            else if (cStartData.CustomerID == "20554")
                            {
                                ExecuteTextFile("ObteRel");
                            }
                            else if (cStartData.CustomerID == "6563")
                            {
                                ExecuteTextFile("JaltevanSetup");
                            }
                            else if (cStartData.CustomerID == "3410")
                            {
                                ExecuteTextFile("SolbenorSetup");
                            }
                            else if (cStartData.CustomerID == "21882")
                            {
                                ExecuteTextFile("SyvoRo");
                            }
                            else if (cStartData.CustomerID == "3503")
                            {
                                ExecuteTextFile("NorritroSetup");
                                ExecuteTextFile("NorritroViewSetup");
                            }
                            else if (cStartData.CustomerID == "1006")
                            {
                                ExecuteTextFile("ValraTiaSetup");
                            }
                            else if (cStartData.CustomerID == "20588")
                            {
                                ExecuteTextFile("TorveVexProdSetup");
                            }
                            else if (cStartData.CustomerID == "5764")
                            {
                                ExecuteTextFile("BelteRelSetup");
                            }
                            else if (cStartData.CustomerID == "2110")
                            {
                                ExecuteTextFile("FenbeVikSetup");
                            }
                            else if (cStartData.CustomerID == "21550")
                            {
                                ExecuteTextFile("ObreTixSetup");
                            }
                            else if (cStartData.CustomerID == "20674")
                            {
                                ExecuteTextFile("DorbeNixSetup");
                            }
                            else if (cStartData.CustomerID == "1085")
                            {
                                ExecuteTextFile("DallenoEnergiSetup");
                            }
                            else if (cStartData.CustomerID == "20086")
                            {
                                ExecuteTextFile("IxbeVanSetup");
                            }
                            else if (cStartData.CustomerID == "20758")
                            {
                                ExecuteTextFile("GalroFenSetup");
                            }
                            else if (cStartData.CustomerID == "3416")
                            {
                                ExecuteTextFile("ElviTro");
                            }
                            else if (cStartData.CustomerID == "20613")
                            {
                                ExecuteTextFile("PeltadorSetup");
                            }
                            else if (cStartData.CustomerID == "20162")
                            {
                                ExecuteTextFile("ZaltaRoSetup");
                            }
                            else if (cStartData.CustomerID == "20489")
                            {
                                ExecuteTextFile("BraterenSetup");
                            }
                            else if (cStartData.CustomerID == "2090")
                            {
                                ExecuteTextFile("TeltaRen");
                            }
                            else if (cStartData.CustomerID == "21758")
                            {
                                ExecuteTextFile("IxdaDex");
                            }
                            else if (cStartData.CustomerID == "5197")
                            {
                                ExecuteTextFile("Sylara");
                            }

                            // branchscript runs for every customer, after any customer-specific
                            // script.
                            ExecuteTextFile("branchscript");
                        }

                        // isye_seq lists the tables whose sequences CreateIDSequences rebuilds
                        // from their current maximums.
                        if (b_updatesequences)
                        {
                            //Set up sequenses
                            this.ExecuteSequenceFile("isye_seq");
                        }
                        
                        // Grants are read from isy_roller_tabeller, so they run after the
                        // configuration phase has had a chance to refresh that table.
                        if (b_updatedatase)
                        {
                            //Set up grants
                            this.ExecuteGrants();
                        }
                        
                        // Adds the full module list to t131moduler when the caller asks for it.
                        if (b_insertmodules)
                        {
                            this.InsertStartModules();
                        }

                        // Hvis standardverdier i modulfiltertabellen skal endres
                        this.UpdateStandardModules();

                        // Oppdatere jtparameter for hvilken modul som generers jobbplan fra
                        if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                        {
                            // On Access and SQL Server only, GENJOBPLANFROM is inserted with the
                            // value Code when missing, and is otherwise set to Code.
                            if (HelpClasses.GetDBInt("select count(*) from jtparameters where parametername = 'GENJOBPLANFROM'") == 0)
                            {
                                HelpClasses.RunInsertCommand("insert into jtparameters (parametername, parametervalue) values ('GENJOBPLANFROM', 'Code')");
                            }
                            else
                            {
                                HelpClasses.RunUpdateCommand("update jtparameters set parametervalue = 'Code' where parametername = 'GENJOBPLANFROM'");
                            }

                            HelpClasses.RunDeleteCommand("delete from objekter where objectid = 609 and kode = 'JT_USERS'");
                        }

                        // DBOwner is set to the connected user. CheckValidDBOwner reads this
                        // parameter later.
                        HelpClasses.RunUpdateCommand("update jtparameters set parametervalue = user where parametername = 'DBOwner'");

                        // Oppdatere dbupdatelog
                        try
                        {
                            // The five values are bound in the order of the ? marks: the update
                            // time, the database version before and after, the full application
                            // version text, and the phase codes.
                            string s_sql = "insert into dbupdatelog (dato_oppdatert, gml_dbversjon, ny_dbversjon, appversjon, updatetype) values (?, ?, ?, ?, ?)";

                            updateconn.NewInsertCommand(s_sql);
                            updateconn.NewParameterValue("Insert", "dato_oppdatert", "date", 0, DateTime.Now);
                            updateconn.NewParameterValue("Insert", "gml_dbversjon", "varchar2", 255, cStartData.JTDBVersion);
                            updateconn.NewParameterValue("Insert", "ny_dbversjon", "varchar2", 255, cStartData.JTAppVersion);
                            updateconn.NewParameterValue("Insert", "appversjon", "varchar2", 255, cStartData.JTAppVersion + ", " + cStartData.JTAppBuildNumber + ", " + cStartData.JTAppBuildTime);
                            // updatetype spells out the phases that ran. All three give
                            // "DBKONFSEQ", configuration alone gives "KONF", and none gives an
                            // empty text.
                            updateconn.NewParameterValue("Insert", "updatetype", "varchar2", 255, (b_updatedatase ? "DB" : "") + (b_updconfig ? "KONF" : "") + (b_updatesequences ? "SEQ" : ""));

                            int updRows = -1;
                            errormsg = updateconn.ExecuteInsertSQL(ref updRows);

                            if (errormsg != "OK")
                            {
                                throw new DatabaseException(errormsg);
                            }
                        }
                        catch
                        {
                            // The dt_errors row only says "Update failed". When the insert itself
                            // returned an error, that text is still in errormsg and becomes the
                            // method's result.
                            AddErrorMessage("DBUPDATELOG", "Update failed");
                        }

                    }
                    else
                    {
                        errormsg = cJTApplicationText.GetApplicationText("CANNOTUPDATEDEVELOPMENTDB");
                    }
                }
                else
                {
                    errormsg = cJTApplicationText.GetApplicationText("NOTVALIDSYSPWD");
                }
            }
            catch (DatabaseException ex)
            {
                errormsg = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                errormsg = ex.Message;
            }
            finally
            {
                // Runs even when the upgrade stops early, so the caller always gets jt_errors.xml
                // and jt_status.xml. The files go into s_filename when it is given, otherwise into
                // the temp path.
                System.Data.DataSet ds_write = new System.Data.DataSet();
                ds_write.Tables.Add(dt_errors);
                // s_filename is a folder. Both files are written inside it, or inside JTTempPath
                // when it is empty, and they replace files left by an earlier run.
                if (s_filename == "")
                {
                    ds_write.WriteXml(cStartData.JTTempPath + "\\jt_errors.xml");
                }
                else
                {
                    ds_write.WriteXml(s_filename + "\\jt_errors.xml");
                }

                ds_write.Dispose();
                ds_write = null;

                ds_write = new System.Data.DataSet();
                ds_write.Tables.Add(dt_status);
                if (s_filename == "")
                {
                    ds_write.WriteXml(cStartData.JTTempPath + "\\jt_status.xml");
                }
                else
                {
                    ds_write.WriteXml(s_filename + "\\jt_status.xml");
                }
                ds_write.Dispose();
            }

            return errormsg;
        }
        public void UpdateJobplanPackage()
        {
            // Updates the package
            if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
            {
                // Rebuilds only the job plan package, using whatever b_upper value the instance
                // has at that moment.
                ExecuteTextFile("jt_pk_sql");
            }
            else
            {
                ExecuteTextFile("jt_pkhd");
                ExecuteTextFile("jt_pkbd");
            }
        }
        /// <summary>
        /// Legger til feilmelding i liste med status
        /// </summary>
        /// <param name="s_table">Tabell/scriptnavn</param>
        /// <param name="s_error">Feiltekst</param>
        private void AddSequenceErrorMessage(string s_table, string s_error)
        {
            // A missing Oracle sequence (ORA-02289) or a missing SQL Server sequence procedure is
            // expected on the first run and is not logged.
            if (!s_error.StartsWith("ORA-02289") && !s_error.Contains("Could not find stored procedure"))
            {
                AddErrorMessage(s_table, s_error);
            }
        }
        /// <summary>
        /// Creates sequences
        /// </summary>
        private void CreateIDSequences(string s_table, string s_column, string in_columnname)
        {
            // Rebuilds the sequence s_table__s_column so that it starts above every value already
            // in use. A sequence that is missing or cannot be read does not stop the rebuild.
            string errormsg = "OK";
            // An empty column-name argument means the maximum is read from the sequence column
            // itself.
            string s_colname = in_columnname;
            if (s_colname.Length == 0)
            {
                s_colname = s_column;
            }
            try
            {
                // An empty table or column name builds nothing. ExecuteSequenceFile relies on this
                // for blank lines.
                if (s_table.Length > 0 && s_column.Length > 0)
                {
                    string ddlstr = "";

                    string s_seqname = s_table + "__" + s_column;

                    int maxreserved = 0;
                    int startval = 0;

                    // Reads the sequence's current value through NextSequenceId. A failure is
                    // passed to AddSequenceErrorMessage, which leaves out the not-found messages
                    // listed there.
                    errormsg = updateconn.NextSequenceId(ref maxreserved, s_seqname);
                    if (errormsg != "OK")
                    {
                        AddSequenceErrorMessage("CreateIDSequences - " + s_seqname, errormsg + " " + s_seqname);
                    }

                    int hlpval = 0;

                    bool b_runmax = true;

                    // LEAOUT tables other than the PROG tables take their start value from the
                    // matching LEALOG table as well. The larger of the two maximums is used.
                    if (s_table.StartsWith("LEAOUT") && !s_table.EndsWith("PROG"))
                    {
                        // Example: table LEAOUTPOST reads the maximum of the same column from
                        // LEALOGPOST. Every LEAOUT in the name is replaced.
                        string s_whr = "select max(" + s_colname + ") from " + s_table.Replace("LEAOUT", "LEALOG");
                        errormsg = updateconn.GetInteger(s_whr, ref hlpval);
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences - " + s_whr, errormsg + " " + s_colname + " " + s_table.Replace("LEAOUT", "LEALOG"));
                        }
                    }
                    else if (s_table.StartsWith("PRORETTIGHETREL"))
                    {
                        // PRORETTIGHETREL, PROGROUND and PROBLDFLAT use only their own query, so
                        // b_runmax turns off the plain max(column) read.
                        string s_whr = "select max(r.relnr) from (select relnr from t276bruksrett union select relnr from t282bruksrett_rel) r";
                        errormsg = updateconn.GetInteger(s_whr, ref hlpval);
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences - " + s_whr, errormsg + " " + s_colname + " " + s_table);
                        }
                        b_runmax = false;
                    }
                    else if (s_table.StartsWith("PROGROUND"))
                    {
                        // Only codes that jobt_dbpk.is_number accepts are counted, so text codes
                        // do not reach to_number. A null code is tested as the text NULL.
                        string s_whr = "select max(to_number(proground_code)) from proground where jobt_dbpk.is_number(trim(nvl(proground.proground_code, 'NULL'))) = 1";
                        errormsg = updateconn.GetInteger(s_whr, ref hlpval);
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences - " + s_whr, errormsg + " " + s_colname + " " + s_table);
                        }
                        b_runmax = false;
                    }
                    else if (s_table.StartsWith("PROBLDFLAT"))
                    {
                        string s_whr = "select max(to_number(probldflat_code)) from probldflat where jobt_dbpk.is_number(trim(nvl(probldflat.probldflat_code, 'NULL'))) = 1";
                        errormsg = updateconn.GetInteger(s_whr, ref hlpval);
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences - " + s_whr, errormsg + " " + s_colname + " " + s_table);
                        }
                        b_runmax = false;
                    }

                    if (b_runmax)
                    {
                        string s_whr = "select max(" + s_colname + ") from " + s_table;
                        // The plain maximum goes into startval. The special queries above write to
                        // hlpval, which stays 0 when none of them ran.
                        errormsg = updateconn.GetInteger(s_whr, ref startval);
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences - " + s_whr, errormsg + " " + s_colname + " " + s_table);
                        }
                    }

                    if (hlpval > startval)
                    {
                        startval = hlpval;
                    }


                    // The start is one above the highest value found. For example, a maximum of 41
                    // starts the sequence at 42, and an empty table starts it at 1.
                    startval = startval + 1;

                    if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    {
                        // SQL Server has no Oracle sequence here. An identity table plus a
                        // procedure that inserts a row and returns scope_identity stand in for it,
                        // and the old pair is dropped first.
                        ddlstr = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'SEQSP_" + s_seqname + "') AND type in (N'P', N'PC')) DROP PROCEDURE SEQSP_" + s_seqname;
                        // The results of these statements are not checked; ExecuteDDL has already
                        // logged any failure.
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        
                        ddlstr = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'SEQTB_" + s_seqname + "') AND type in (N'U')) DROP TABLE SEQTB_" + s_seqname;
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        
                        // Example: a startval of 42 gives IDENTITY(42,1), so the first call of the
                        // procedure returns 42.
                        ddlstr = "CREATE TABLE SEQTB_" + s_seqname + "(id numeric(38, 0) IDENTITY(" + startval + ",1) NOT NULL)";
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");

                        // Each call of the procedure inserts one row into the matching table and
                        // returns the new identity, so every call uses up one value.
                        ddlstr = "CREATE PROCEDURE SEQSP_" + s_seqname + " @curval numeric(38,0) out as insert SEQTB_" + s_seqname + " default values set @curval = scope_identity()";
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");

                        ddlstr = "GRANT EXECUTE ON SEQSP_" + s_seqname + " TO JT_HJELP";
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                    }
                    else
                    {
                        ddlstr = "DROP SEQUENCE " + s_seqname;
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences", errormsg + " " + ddlstr);
                        }

                        // The new sequence starts at startval and caches 20 values.
                        ddlstr = "CREATE SEQUENCE " + s_seqname + " INCREMENT BY 1 START WITH " + startval + " MAXVALUE 999999999999 MINVALUE 1 NOCYCLE CACHE 20";
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences", errormsg + " " + ddlstr);
                        }

                        ddlstr = "GRANT SELECT ON " + s_seqname + " TO JT_HJELP";
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences", errormsg + " " + ddlstr);
                        }

                        ddlstr = "DROP PUBLIC SYNONYM " + s_seqname;
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences", errormsg + " " + ddlstr);
                        }

                        // The synonym points at the sequence in the schema named by
                        // cStartData.DBOwner, not at s_dbowner.
                        ddlstr = "CREATE PUBLIC SYNONYM " + s_seqname + " FOR " + cStartData.DBOwner.ToUpper() + "." + s_seqname;
                        errormsg = ExecuteDDL(ddlstr, "CreateIDSequences");
                        if (errormsg != "OK")
                        {
                            AddSequenceErrorMessage("CreateIDSequences", errormsg + " " + ddlstr);
                        }

                    }
                }
            }
            catch (DatabaseException ex)
            {
                AddSequenceErrorMessage("CreateIDSequences", ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                AddSequenceErrorMessage("CreateIDSequences", ex.Message);
            }


        }
        /// <summary>
        /// Returns "" instead of null for a missing script and shows a message, so callers run
        /// nothing.
        /// </summary>
        private string GetTextFile(string s_filename)
        {
            if (dbs == null)
            {
                dbs = new FDVDBScripts.FDVDBScripts();
            }

            string returnstring = dbs.GetTextFile(s_filename);

            if (returnstring == null)
            {
                // The message names the missing script, and the caller gets an empty text.
                cUserMessage.ShowMessage("Skriptfilen " + s_filename + " finnes ikke i ressursfil");
                returnstring = "";
            }

            return returnstring;
        }
        public void ExecuteSequenceFile(string s_filename)
        {
            try
            {
                // Each line has the form "TABLE[;SEQCOLUMN[,COLUMNNAME]]". SEQCOLUMN defaults to
                // TABLE_ID. COLUMNNAME, used for the max lookup, defaults to SEQCOLUMN. For
                // example, "ORDRE" gives the sequence ORDRE__ORDRE_ID.
                string s_ddlstr = GetTextFile(s_filename) + "\n";

                int i_index = s_ddlstr.IndexOf('\n');

                // The loop runs once per line. The last pass gets the empty piece after the
                // appended newline; that becomes an empty table name, which CreateIDSequences
                // ignores.
                while (i_index > -1 && s_ddlstr.Length > 0)
                {
                    i_index = s_ddlstr.IndexOf('\n');
                    if (i_index > -1)
                    {
                        string s_part = s_ddlstr.Substring(0, i_index);

                        try
                        {
                            // When the newline is the last character, Substring returns an empty
                            // text, and the loop ends after this line.
                            s_ddlstr = s_ddlstr.Substring(i_index + 1);
                        }
                        catch
                        {
                            s_ddlstr = "";
                        }

                        s_part = s_part.Trim();

                        string s_tablename = s_part;
                        string cursorstring = "";
                        string s_columnname = "";
                        if (s_part.Contains(";"))
                        {
                            // Example: "LEAOUTX;NR,LOPENR" gives table LEAOUTX, sequence
                            // LEAOUTX__NR, and the maximum read from column LOPENR.
                            s_tablename = s_part.Substring(0, s_part.IndexOf(";"));
                            cursorstring = s_part.Substring(s_part.IndexOf(";") + 1);
                        }
                        if (cursorstring.Length > 0 && cursorstring.Contains(","))
                        {
                            string s_hold = cursorstring;
                            cursorstring = s_hold.Substring(0, s_hold.IndexOf(","));
                            s_columnname = s_hold.Substring(s_hold.IndexOf(",") + 1);
                        }
                        if (cursorstring.Length == 0)
                        {
                            cursorstring = s_tablename + "_ID";
                        }

                        CreateIDSequences(s_tablename, cursorstring, s_columnname);

                    }

                }
            }
            catch (Exception ex)
            {
                AddErrorMessage("ExecuteSequenceFile", ex.Message);
            }
        }
        public void ExecuteGrants()
        {
            try
            {
                // The grant list is the whole isy_roller_tabeller table, ordered by table name.
                DataTable dt = HelpClasses.CreateDataTable("isy_roller_tabeller");
                updateconn.GetDataTable(dt, "select * from isy_roller_tabeller order by tabell_navn");
                ExecuteGrants(dt);
            }
            catch (Exception ex)
            {
                AddErrorMessage("ExecuteSequenceFile", ex.Message);
            }
        }
        public void ExecuteGrants(DataTable dt)
        {
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The literal text "NULL" in felt_navn means a grant on the whole table. Any
                    // other value becomes a column-level grant.
                    if (dr["felt_navn"].ToString() == "NULL")
                    {
                        // Example: rettighet SELECT, tabell_navn UTSTYR and rolle_navn JT_LES with
                        // felt_navn "NULL" give "GRANT SELECT ON UTSTYR TO JT_LES". With felt_navn
                        // NAVN the statement is "GRANT SELECT (NAVN) ON UTSTYR TO JT_LES".
                        string s_ddl = "GRANT " + dr["rettighet"].ToString() + " ON " + dr["tabell_navn"].ToString() + " TO " + dr["rolle_navn"].ToString();
                        // Grant failures are kept out of dt_errors but still appear in dt_status.
                        this.ExecuteDDL(s_ddl, "ExecuteGrants", true, false, false);
                    }
                    else
                    {
                        string s_ddl = "GRANT " + dr["rettighet"].ToString() + " (" + dr["felt_navn"].ToString() + ") ON " + dr["tabell_navn"].ToString() + " TO " + dr["rolle_navn"].ToString();
                        this.ExecuteDDL(s_ddl, "ExecuteGrants", true, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                AddErrorMessage("ExecuteSequenceFile", ex.Message);
            }
        }

        /// <summary>
        /// The image and document sequences are rebuilt only when the real maximum has reached the
        /// reserved value. The new start is the maximum plus 1. For example, if 120 is reserved and
        /// the maximum is 130, the sequence restarts at 131.
        /// </summary>
        private void UpdateSequences()
        {
            string errormsg = "OK";

            try
            {
                string ddlstr = "";

                int maxreserved = 0;
                int actualmax = 0;

                // NextSequenceId gives the value the IMAGE sequence would hand out. image_org is
                // then read for its highest id in the column named by cStartData.ImageFieldName.
                errormsg = updateconn.NextSequenceId(ref maxreserved, "IMAGE");
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                errormsg = updateconn.GetInteger("select max(" + FDVLib.cStartData.ImageFieldName + ") from image_org", ref actualmax);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }

                // Example: a reserved value of 120 with a maximum of 120 also triggers a rebuild,
                // starting at 121. A reserved value of 150 with a maximum of 130 leaves the
                // sequence alone.
                if (actualmax >= maxreserved)
                {
                    actualmax++;
                    // On Access and SQL Server the sequence is the SEQTB_/SEQSP_ pair used by
                    // CreateIDSequences. Other providers get a sequence with MAXVALUE 99999999.
                    if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    {
                        ddlstr = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'SEQSP_IMAGE_SEQ') AND type in (N'P', N'PC')) DROP PROCEDURE SEQSP_IMAGE_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'SEQTB_IMAGE_SEQ') AND type in (N'U')) DROP TABLE SEQTB_IMAGE_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE TABLE SEQTB_IMAGE_SEQ(id numeric(38, 0) IDENTITY(" + actualmax + ",1) NOT NULL)";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE PROCEDURE SEQSP_IMAGE_SEQ @curval numeric(38,0) out as insert SEQTB_IMAGE_SEQ default values set @curval = scope_identity()";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "GRANT EXECUTE ON SEQSP_IMAGE_SEQ TO JT_HJELP";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");
                    }
                    else
                    {
                        ddlstr = "DROP SEQUENCE IMAGE_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE SEQUENCE IMAGE_SEQ INCREMENT BY 1 START WITH " + actualmax + " MAXVALUE 99999999 MINVALUE 1 NOCYCLE CACHE 20";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "GRANT SELECT ON IMAGE_SEQ TO JT_HJELP";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "DROP PUBLIC SYNONYM IMAGE_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE PUBLIC SYNONYM IMAGE_SEQ FOR " + cStartData.DBOwner.ToUpper() + ".IMAGE_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");
                    }
                }


                // Oppdatere sekvens for dokumentnummerering
                errormsg = updateconn.NextSequenceId(ref maxreserved, "DOCUMENT");
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                // The same two variables are reused for documents, and both are overwritten before
                // use.
                errormsg = updateconn.GetInteger("select max(document) from documents", ref actualmax);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }

                if (actualmax >= maxreserved)
                {
                    actualmax++;
                    if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    {
                        ddlstr = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'SEQSP_DOCUMENT_SEQ') AND type in (N'P', N'PC')) DROP PROCEDURE SEQSP_DOCUMENT_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'SEQTB_DOCUMENT_SEQ') AND type in (N'U')) DROP TABLE SEQTB_DOCUMENT_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE TABLE SEQTB_DOCUMENT_SEQ(id numeric(38, 0) IDENTITY(" + actualmax + ",1) NOT NULL)";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE PROCEDURE SEQSP_DOCUMENT_SEQ @curval numeric(38,0) out as insert SEQTB_DOCUMENT_SEQ default values set @curval = scope_identity()";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "GRANT EXECUTE ON SEQSP_DOCUMENT_SEQ TO JT_HJELP";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");
                    }
                    else
                    {
                        ddlstr = "DROP SEQUENCE DOCUMENT_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE SEQUENCE DOCUMENT_SEQ INCREMENT BY 1 START WITH " + actualmax + " MAXVALUE 99999999 MINVALUE 1 NOCYCLE CACHE 20";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "GRANT SELECT ON DOCUMENT_SEQ TO JT_HJELP";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "DROP PUBLIC SYNONYM DOCUMENT_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                        ddlstr = "CREATE PUBLIC SYNONYM DOCUMENT_SEQ FOR " + cStartData.DBOwner.ToUpper() + ".DOCUMENT_SEQ";
                        errormsg = ExecuteDDL(ddlstr, "UpdateSequences");
                    }
                }


                // Oppdatere sekvens med minste objektid gjort i databasen
                errormsg = updateconn.NextSequenceId(ref maxreserved, "OBJECT");
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                // OBJID_SEQ counts downwards. actualmax starts at 0, so only negative minimums
                // from the listed tables can move it. The sequence then restarts one below the
                // lowest value. For example, a minimum of -500 gives START WITH -501.
                actualmax = 0;
                int lowobjid = 0;

                // Each listed table's lowest id is compared in turn, and actualmax keeps the
                // smallest. It never rises above 0.
                errormsg = updateconn.GetInteger("select min(objid) from utstyr", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from t24jobb_historikk", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from t29jobb_spesifikasjon", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from t243individ", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from t160tilstander", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from t119feil", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from t110dok_dokument", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }

                errormsg = updateconn.GetInteger("select min(objectid) from objekter", ref lowobjid);
                if (errormsg != "OK")
                {
                    throw new DatabaseException(errormsg);
                }
                if (lowobjid < actualmax)
                {
                    actualmax = lowobjid;
                }


                // The sequence is rebuilt when the lowest id in use is at or below the value it
                // would hand out next. Example: a next value of -400 and a lowest id of -500
                // restart it at -501. A lowest id of 0 with a negative next value leaves it alone.
                if (actualmax <= maxreserved)
                {
                    // This OBJID_SEQ rebuild uses Oracle syntax on every provider.
                    actualmax = actualmax - 1;

                    ddlstr = "DROP SEQUENCE OBJID_SEQ";
                    errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                    // The rebuilt sequence counts down by one and keeps no cache.
                    ddlstr = "CREATE SEQUENCE OBJID_SEQ INCREMENT BY -1 START WITH " + actualmax + " NOMAXVALUE MINVALUE -9999999999999999 NOCYCLE NOCACHE";
                    errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                    ddlstr = "GRANT SELECT ON OBJID_SEQ TO JT_HJELP";
                    errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                    ddlstr = "DROP PUBLIC SYNONYM OBJID_SEQ";
                    errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                    ddlstr = "CREATE PUBLIC SYNONYM OBJID_SEQ FOR " + cStartData.DBOwner.ToUpper() + ".OBJID_SEQ";
                    errormsg = ExecuteDDL(ddlstr, "UpdateSequences");

                }
            }
            catch (DatabaseException ex)
            {
                // A failed read ends the method here, so a failure in the image part also skips
                // the document and object parts. The message is not passed on.
                errormsg = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                errormsg = ex.Message;
            }
        }
        public string WriteDBDefToXML(string s_filename)
        {
            try
            {
                // Writes the standard setup rows, with their schema, as isydravoriasetup.xml in
                // the given folder. That is the name and layout UpdateltaRen reads from the
                // resource with ReadSchema.
                System.Data.DataSet ds_setupexist = this.GetSetupData("GetSTD");
                ds_setupexist.WriteXml(s_filename + "\\isydravoriasetup.xml", XmlWriteMode.WriteSchema);
            }
            catch (Exception)
            {
            }

            // Always returns OK, even when reading or writing failed.
            return "OK";

        }
        public string CheckDBDef(string s_filename)
        {
            // Unlike WriteDBDefToXML, s_filename here is the full file path.
            System.Data.DataSet ds_db = this.GetDBDef();
            ds_db.WriteXml(s_filename);
            return "OK";
        }
        public string CheckNewDB()
        {
            // The result of the first check is cached, and later calls return it without querying
            // again.
            if (s_newdbcheck == null || s_newdbcheck.Length == 0)
            {
                string errormsg = "OK";
                System.Data.DataSet ds_res = new System.Data.DataSet();

                try
                {
                    if (updateconn.DatabaseStatus() == "OK")
                    {
                        errormsg = updateconn.GetDataSet(ds_res, "jt_kunde", "select kundenr, navn from jt_kunde");

                        if (errormsg != "OK")
                        {
                            throw new DatabaseException(errormsg);
                        }

                        // A database counts as set up only if jt_kunde has exactly one row.
                        if (ds_res.Tables["jt_kunde"] != null && ds_res.Tables["jt_kunde"].Rows.Count == 1)
                        {
                            errormsg = "OK";
                        }
                        else
                        {
                            errormsg = cJTApplicationText.GetApplicationText("MISSINGCUSTINFO");
                        }
                    }
                    else
                    {
                        // A connection problem returns the handler's status text instead.
                        errormsg = updateconn.DatabaseStatus();
                    }
                }
                catch (DatabaseException ex)
                {
                    errormsg = ex.DatabaseMessage;
                }
                catch (Exception ex)
                {
                    errormsg = ex.Message;
                }

                // Whatever this first check produced is cached, errors included. A failure is
                // returned again on later calls without a new query.
                s_newdbcheck = errormsg;
                return s_newdbcheck;
            }
            else
            {
                return s_newdbcheck;
            }
        }
        /// <summary>
        /// The owner comes from the constructor, from cStartData, or from the default "dravoria".
        /// The jtparameters lookup is used only when s_dbowner is empty. The comparison ignores
        /// case, and any exception returns false.
        /// </summary>
        public bool CheckValidDBOwner(string s_user)
        {
            bool b_return = false;
            try
            {
                if (s_dbowner == null || s_dbowner.Length == 0)
                {
                    if (this.CheckNewDB() == "OK")
                    {
                        // Reads the stored owner parameter and falls back to the default owner
                        // when it is empty.
                        s_dbowner = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = 'DBOwner'").ToString();

                        if (s_dbowner == null || s_dbowner.Length == 0)
                        {
                            s_dbowner = "dravoria";
                        }
                    }
                    else
                    {
                        // When the database is not set up yet, the user being checked becomes the
                        // owner, so the check passes.
                        s_dbowner = s_user;
                    }
                }

                // Example: owner EIER and user eier match. Once set, s_dbowner is kept for later
                // calls and for the owner rewriting in ExecuteTextFile.
                if (s_dbowner.ToLower() == s_user.ToLower())
                {
                    b_return = true;
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }


            return b_return;
        }

        private DataSet GetDBDef()
        {
            // Each view is loaded into a table named after it. A failed read stops the remaining
            // reads, and the partly filled DataSet is returned.
            DataSet ds_db = new DataSet();

            string errormsg = "OK";

            try
            {
                if (updateconn.DatabaseStatus() == "OK")
                {
                    // GetDBDef reads the Oracle dictionary views for the configured owner. Each
                    // row gets a nokkel made by concatenating its identifying columns, which is
                    // what CheckTables matches on.
                    errormsg = updateconn.GetDataSet(ds_db, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    // The column key joins table, column, type, length, precision and scale, with
                    // a null precision or scale read as 0. A column whose size differs between the
                    // two databases therefore shows up in CheckTables as missing on each side.
                    errormsg = updateconn.GetDataSet(ds_db, "dba_tab_columns", "select table_name || column_name || data_type || to_char(data_length) || to_char(nvl(data_precision,0)) || to_char(nvl(data_scale,0)) as nokkel, table_name, column_name, data_type, data_length, data_precision, data_scale from dba_tab_columns where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1, 2");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_constraints", "select table_name || constraint_name as nokkel, table_name, constraint_name, constraint_type from dba_constraints where owner = '" + cStartData.DBOwner.ToUpper() + "' and constraint_name not like 'SYS%' order by 1, 2");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_cons_columns", "select table_name || constraint_name || column_name as nokkel, table_name, constraint_name, column_name from dba_cons_columns where owner = '" + cStartData.DBOwner.ToUpper() + "' and constraint_name not like 'SYS%' order by 1, 2, 3");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_indexes", "select table_name || index_name as nokkel, table_name, index_name, index_type from dba_indexes where owner = '" + cStartData.DBOwner.ToUpper() + "' and index_name not like 'SYS%' order by 1, 2");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_ind_columns", "select table_name || index_name || column_name as nokkel, table_name, index_name, column_name from dba_ind_columns where index_owner = '" + cStartData.DBOwner.ToUpper() + "' and index_name not like 'SYS%' order by 1, 2, 3");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    // Roles and grants are chosen by name prefix, not by owner.
                    errormsg = updateconn.GetDataSet(ds_db, "dba_roles", "select role as nokkel, role from dba_roles where role like 'JT_%' or role like 'ISYE_%' order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_role_privs", "select grantee || granted_role as nokkel, grantee, granted_role, admin_option, default_role from dba_role_privs where grantee like 'JT_%' and granted_role like 'JT_%' order by 1, 2");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_col_privs", "select grantee || table_name || column_name || grantor || privilege as nokkel, grantee, table_name, column_name, grantor, privilege, grantable from dba_col_privs where grantee like 'JT_%' order by 1, 2, 3, 4, 5");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }

                    errormsg = updateconn.GetDataSet(ds_db, "dba_tab_privs", "select grantee || table_name || grantor || privilege as nokkel, grantee, table_name, grantor, privilege, grantable from dba_tab_privs where grantee like 'JT_%' order by 1, 2, 3, 4");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_views", "select view_name as nokkel, view_name from dba_views where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_sequences", "select sequence_name as nokkel, sequence_name from dba_sequences where sequence_owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_synonyms", "select synonym_name as nokkel, synonym_name from dba_synonyms where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_triggers", "select table_name || trigger_name as nokkel, table_name, trigger_name, trigger_type from dba_triggers where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                    
                    errormsg = updateconn.GetDataSet(ds_db, "dba_objects", "select object_name || object_type as nokkel, object_name, object_type from dba_objects where owner = '" + cStartData.DBOwner.ToUpper() + "' and (object_type = 'FUNCTION' or object_type = 'PROCEDURE' or object_type = 'PACKAGE' or object_type = 'PACKEAGE_BODY') order by 1");
                    if (errormsg != "OK")
                    {
                        throw new DatabaseException(errormsg);
                    }
                }
                else
                {
                    errormsg = cJTApplicationText.GetApplicationText("WRONGPWD");
                }

            }
            catch (DatabaseException)
            {
                AddErrorMessage("GetDBDef", errormsg);
            }
            catch (Exception)
            {
                AddErrorMessage("GetDBDef", errormsg);
            }

            return ds_db;

        }
        public void GetErrorMessage(string s_tab, System.Data.DataRow dr, bool b_master, ref System.Data.DataTable dt_result)
        {
            // dt_result must have ViewName, ObjectName and ErrorText columns. Example: a
            // dba_tables row found only in the master set gets its ObjectName from table_name and
            // the text "Table does not exist in database".
            System.Data.DataRow dr_new = dt_result.NewRow();
            dr_new["ViewName"] = s_tab;
            if (s_tab.ToLower() == "dba_tables")
            {
                dr_new["ObjectName"] = dr["table_name"].ToString();
                dr_new["ErrorText"] = "Table does not exist ";
            }
            else
            {
                dr_new["ObjectName"] = dr["nokkel"].ToString();
                dr_new["ErrorText"] = "Object does not exist ";
            }
            if (b_master)
            {
                dr_new["ErrorText"] += "in database";
            }
            else
            {
                dr_new["ErrorText"] += "in default database";
            }
            dt_result.Rows.Add(dr_new);

        }
        /// <summary>
        /// Compares one view's rows in two definition sets by nokkel. Each side's missing rows go
        /// into dt_result. Duplicate nokkel values in either set make Hashtable.Add throw.
        /// </summary>
        public void CheckTables(string s_tab, System.Data.DataSet ds_this, System.Data.DataSet ds_master, ref System.Data.DataTable dt_result)
        {
            System.Collections.Hashtable ht_master = new System.Collections.Hashtable();
            System.Collections.Hashtable ht_this = new System.Collections.Hashtable();

            // When one set lacks the view entirely, every row of the other set is reported.
            if (ds_master.Tables[s_tab] != null)
            {
                foreach (System.Data.DataRow dr in ds_master.Tables[s_tab].Rows)
                {
                    ht_master.Add(dr["nokkel"].ToString(), dr);
                }
            }

            if (ds_this.Tables[s_tab] != null)
            {
                foreach (System.Data.DataRow dr in ds_this.Tables[s_tab].Rows)
                {
                    ht_this.Add(dr["nokkel"].ToString(), dr);
                    if (!ht_master.ContainsKey(dr["nokkel"].ToString()))
                    {
                        // A row present here but missing from the master set is reported as
                        // missing from the default database.
                        this.GetErrorMessage(s_tab, dr, false, ref dt_result);
                    }
                }
            }

            // Hashtable key order is not defined, so rows missing from this database are reported
            // in no particular order.
            foreach (object o in ht_master.Keys)
            {
                if (!ht_this.ContainsKey(o))
                {
                    this.GetErrorMessage(s_tab, (System.Data.DataRow)ht_master[o], true, ref dt_result);
                }
            }
        }
        /// <summary>
        /// Sender DDL-satser til database. Transformerer hvis andre databasetyper enn Oracle.
        /// </summary>
        /// <returns>OK hvis ok, annet er feil</returns>
        private string ExecuteDDL(string s_ddl_in, string s_filename)
        {
            // Errors are logged as usual, and the statement runs on every provider.
            return this.ExecuteDDL(s_ddl_in, s_filename, false, false, false);
        }
        /// <summary>
        /// The database stand-in (MariaDB) tells in words the cases that Oracle tells by the codes
        /// that ExecuteDDL lets pass: such a message gives Oracle's code for it, e.g. "Table 'x'
        /// already exists" gives "ORA-00955". Any other message is given back as it is.
        /// </summary>
        internal static string OracleErrorCode(string s_error)
        {
            // The checks run in order, and the first match wins.
            if (s_error.Contains("already exists") || s_error.Contains("Duplicate key name")) return "ORA-00955";
            if (s_error.Contains("Operation CREATE ROLE failed")) return "ORA-01921";
            if (s_error.Contains("Duplicate column name")) return "ORA-01430";
            if (s_error.Contains("Multiple primary key defined")) return "ORA-02260";
            if (s_error.Contains("Duplicate entry")) return "ORA-00001";
            if (s_error.Contains("Unknown table") || s_error.Contains("Unknown VIEW") || s_error.Contains("Unknown SEQUENCE")) return "ORA-04043";
            return s_error;
        }
        /// <summary>
        /// Runs one statement and logs it to dt_status whether or not it fails. For Access and SQL
        /// Server it skips statements marked Oracle-only, and for Oracle it skips statements marked
        /// SQL Server-only. It returns "OK" or the error text. Errors that mean "already done" or
        /// "nothing to drop" are left out of dt_errors, so scripts can be rerun on a database that
        /// is already partly upgraded.
        /// </summary>
        private string ExecuteDDL(string s_ddl_in, string s_filename, bool b_hideerror, bool b_oraclesyntaks, bool b_sqlserversyntaks)
        {
            string errormsg = "OK";
            bool b_kjor = true;

            try
            {
                // An Oracle-only statement is skipped on Access and SQL Server, and a SQL
                // Server-only statement on every other provider. A skipped statement returns OK
                // and is not logged.
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    b_kjor = !b_oraclesyntaks;
                }
                else
                {
                    b_kjor = !b_sqlserversyntaks;
                }

                // Translation runs before the empty check because TranslateSQLDDL can turn a
                // statement into "". Public synonym statements become "" on Access and SQL Server,
                // so they are skipped there.
                string cursorstring = this.TranslateSQL(s_ddl_in);

                if (b_kjor && cursorstring.Length > 0)
                {
                    if (cursorstring.ToLower().IndexOf("runjtcode") > -1)
                    {
                        // "runjtcode" is 9 characters, so Substring(9) leaves only the code name.
                        // For example, "runjtcode oppdaterindeksforbudsjett" becomes
                        // "oppdaterindeksforbudsjett".
                        this.RunDravoRiaUpdateCode(cursorstring.Substring(9).Trim());
                    }
                    else
                    {
                        try
                        {
                            int i_ret = 0;
                            // The number of affected rows is ignored.
                            updateconn.NewNonQueryCommand(cursorstring);
                            errormsg = updateconn.ExecuteNonQuerySQL(ref i_ret);
                            if (errormsg != "OK")
                            {
                                throw new DatabaseException(errormsg);
                            }
                        }
                        catch (DatabaseException ex)
                        {
                            errormsg = ex.DatabaseMessage;
                        }
                        catch (Exception ex)
                        {
                            errormsg = ex.Message;
                        }
                        finally
                        {
                            // Write to log
                            System.Data.DataRow dr_status = dt_status.NewRow();
                            // Every statement that was run is logged to dt_status, including those
                            // that returned OK.
                            dr_status["ScriptName"] = s_filename;
                            dr_status["ScriptCommand"] = cursorstring;
                            dr_status["ErrorText"] = errormsg;
                            dt_status.Rows.Add(dr_status);

                            // b_hideerror comes from a PROMPT SKJULFEIL line in the script or from
                            // callers such as ExecuteGrants. It keeps the failure in the status
                            // log but out of the error log.
                            if (errormsg != "OK" && !b_hideerror)
                            {
                                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                                {
                                    // Example: creating a table that already exists gives "There
                                    // is already an object named", so it stays out of dt_errors.
                                    // Some messages count as expected only with a matching
                                    // statement, such as "because it does not exist" with a drop.
                                    if (errormsg.IndexOf("already exists") == -1 && errormsg.IndexOf("There is no field named ") == -1
                                        && errormsg.IndexOf("No value given for one or more required parameters") == -1 && errormsg.IndexOf("There is no field named") == -1
                                        && errormsg.IndexOf("Column names in each table must be unique") == -1 && errormsg.IndexOf("There is already an object named") == -1
                                        && errormsg.IndexOf("ALTER TABLE DROP COLUMN failed because column") == -1 && errormsg.IndexOf("already has a primary key defined on it") == -1
                                        && errormsg.IndexOf("Invalid column name") == -1 && errormsg.IndexOf("Violation of PRIMARY KEY constraint") == -1
                                        && !(cursorstring.ToLower().Contains("drop constraint") && errormsg.IndexOf("is not a constraint") > -1)
                                        && !(cursorstring.ToLower().Contains("drop function") && errormsg.IndexOf("because it does not exist") > -1)
                                        && !(cursorstring.ToLower().Contains("drop view") && errormsg.IndexOf("because it does not exist") > -1)
                                        && !(cursorstring.ToLower().Contains("drop procedure") && errormsg.IndexOf("because it does not exist") > -1)
                                        && !(cursorstring.ToLower().Contains("drop table") && errormsg.IndexOf("because it does not exist") > -1)
                                        && !(cursorstring.ToLower().Contains("grant execute") && errormsg.IndexOf("because it does not exist") > -1)
                                        && !(cursorstring.ToLower().Contains("add default") && errormsg.IndexOf("Column already has a DEFAULT bound to it") > -1)
                                        && !(cursorstring.ToLower().Contains("alter column") && errormsg.IndexOf("This exceeds the maximum allowable table row size of 8060 bytes") > -1))
                                    {
                                        System.Data.DataRow dr_err = dt_errors.NewRow();
                                        dr_err["ScriptName"] = s_filename;
                                        dr_err["ScriptCommand"] = cursorstring;
                                        dr_err["ErrorText"] = errormsg;
                                        dt_errors.Rows.Add(dr_err);
                                    }
                                }
                                else
                                {
                                    string s_ora = errormsg;
                                    // Only the Oracle error code is compared. For example,
                                    // "ORA-00955: name is already used" is reduced to "ORA-00955".
                                    if (errormsg.Length > 4 && errormsg.Substring(0, 4).ToLower() == "ora-")
                                    {
                                        if (errormsg.Length > 4)
                                        {
                                            s_ora = errormsg.Substring(0, 9);
                                        }
                                    }
                                    // Worded messages known to OracleErrorCode are turned into an
                                    // Oracle code. An unknown message is left as it is, matches
                                    // none of the codes below, and is logged.
                                    s_ora = OracleErrorCode(s_ora);
                                    if (s_ora.ToUpper() != "ORA-01921"      // role exists
                                        && s_ora.ToUpper() != "ORA-01430"   // column exists
                                        && s_ora.ToUpper() != "ORA-01418"   // index exists
                                        && s_ora.ToUpper() != "ORA-01442"   // column already not null
                                        && s_ora.ToUpper() != "ORA-01432"   // public synonym exist
                                        && s_ora.ToUpper() != "ORA-01451"   // column no chnge
                                        && s_ora.ToUpper() != "ORA-01951"   // roll already grantet
                                        && s_ora.ToUpper() != "ORA-00955"   // object already exist, can index
                                        && s_ora.ToUpper() != "ORA-02260"   // primary exist
                                        && s_ora.ToUpper() != "ORA-02275"   // constraint already referenced
                                        && s_ora.ToUpper() != "ORA-02261"   // unique exist
                                        && s_ora.ToUpper() != "ORA-02289"   // Sequence doesn't exist
                                        )
                                    {
                                        // ORA-04043 counts as expected only when the statement
                                        // itself starts with "drop", because then the object was
                                        // already gone.
                                        if (!(s_ora.ToUpper() == "ORA-04043" && cursorstring.Length > 4 && cursorstring.Substring(0, 4).ToLower() == "drop"))
                                        {
                                            // ORA-00904 is ignored for statements containing "_no
                                            // = " and for "drop column". Both cases depend on a
                                            // column that an earlier upgrade may already have
                                            // removed or renamed.
                                            if (!(s_ora.ToUpper() == "ORA-00904" && cursorstring.ToLower().IndexOf("_no = ") > -1))
                                            {
                                                if (!(s_ora.ToUpper() == "ORA-00904" && cursorstring.ToLower().IndexOf("drop column") > -1))
                                                {
                                                    if (!(s_ora.ToUpper() == "ORA-00957" && cursorstring.ToLower().IndexOf("rename column") > -1))
                                                    {
                                                        if (!(s_ora.ToUpper() == "ORA-02443" && cursorstring.ToLower().IndexOf("drop constraint") > -1)) // constraint does not exist
                                                        {
                                                            // A unique-key violation is never logged, whatever
                                                            // the statement.
                                                            if (!(s_ora.ToUpper() == "ORA-00001")) // unique constraint violated         
                                                            {
                                                                System.Data.DataRow dr_err = dt_errors.NewRow();
                                                                dr_err["ScriptName"] = s_filename;
                                                                dr_err["ScriptCommand"] = cursorstring;
                                                                dr_err["ErrorText"] = errormsg;
                                                                dt_errors.Rows.Add(dr_err);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception outside the inner run, for instance while logging, becomes the
                // result text without a dt_errors row.
                errormsg = ex.Message;
            }

            return errormsg;

        }
        /// <summary>
        /// Splits an embedded script into statements line by line. Plain DDL and DML lines start a
        /// statement that ends at the first line containing ";" or "/". Oracle packages, functions,
        /// triggers and declare blocks run until their "end ...;" line. SQL Server functions,
        /// triggers and "if object_id" blocks run until a line ending in "go". Any other line is
        /// appended to the statement currently being built.
        /// </summary>
        public void ExecuteTextFile(string s_filename)
        {
            try
            {
                // The trailing "\n" makes sure the last line is also read as a complete line.
                string s_ddlstr = GetTextFile(s_filename) + "\n";

                // The statement being built. Each line that starts a new statement replaces it.
                string stringhold = "";

                // b_dllhold marks a PL/SQL unit or declare block, b_trghold a SQL Server block
                // that ends at "go", and b_ddlhold an ordinary statement. Every run of a statement
                // clears all three.
                bool b_dllhold = false;
                bool b_trghold = false;
                bool b_ddlhold = false;
                bool b_oraclesyntakshold = false;
                bool b_sqlserversyntakshold = false;
                bool b_skjulfeilhold = false;
                // The name of the package being read, used to recognise its closing end line. It
                // is empty for units closed by a plain "end;".
                string s_createfunction = "";
                // PL/SQL units are read whole on every provider that the job gives the PL/SQL scripts
                // (all but Access and SQL Server), the stand-in among them.
                bool b_plsql = cStartData.DBProvider != "MSAccess" && cStartData.DBProvider != "SQLServer";

                int i_index = s_ddlstr.IndexOf('\n');

                while (i_index > -1 && s_ddlstr.Length > 0)
                {
                    i_index = s_ddlstr.IndexOf('\n');
                    if (i_index > -1)
                    {
                        string s_part = s_ddlstr.Substring(0, i_index);

                        try
                        {
                            // At the last newline Substring returns an empty text, which ends the
                            // loop after this line.
                            s_ddlstr = s_ddlstr.Substring(i_index + 1);
                        }
                        catch
                        {
                            s_ddlstr = "";
                        }

                        // Trimming removes indentation and a trailing carriage return, so the
                        // keyword tests at the start and end of a line also work on CRLF scripts.
                        s_part = s_part.Trim();

                        // Rydder data for bruker
                        if (s_dbowner.ToUpper() != "DRAVORIA")
                        {
                            // Owner references are rewritten only when the owner differs from the
                            // default. This covers quoted upper-case names and names before a dot
                            // after FOR or ON, in the listed spellings. Example: with owner EIER,
                            // a grant ON the default owner's UTSTYR becomes "ON EIER.UTSTYR".
                            s_part = s_part.Replace("'DRAVORIA'", "'" + s_dbowner.ToUpper() + "'");
                            s_part = s_part.Replace("FOR DRAVORIA.", "FOR " + s_dbowner.ToUpper() + ".");
                            s_part = s_part.Replace("FOR dravoria.", "FOR " + s_dbowner.ToUpper() + ".");
                            s_part = s_part.Replace("for dravoria.", "FOR " + s_dbowner.ToUpper() + ".");
                            s_part = s_part.Replace("on dravoria.", "ON " + s_dbowner.ToUpper() + ".");
                            s_part = s_part.Replace("ON dravoria.", "ON " + s_dbowner.ToUpper() + ".");
                            s_part = s_part.Replace("ON DRAVORIA.", "ON " + s_dbowner.ToUpper() + ".");
                            // A lower-case 'dravoria' literal is replaced only on the line that
                            // sets the DBOwner parameter, so other lower-case text that happens to
                            // match is left alone.
                            if (s_part.Contains("upper(parametername) = upper('DBOwner')"))
                            {
                                s_part = s_part.Replace("'dravoria'", "'" + s_dbowner.ToUpper() + "'");
                            }
                        }

                        if (s_part.ToLower().StartsWith("create package") && b_plsql)
                        {
                            // PL/SQL units are recognised only when b_plsql is true. On Access and
                            // SQL Server such lines fall through to the statement keywords below.
                            stringhold = s_part;
                            b_dllhold = true;
                            // "create package " is 15 characters long, and the name ends one
                            // character before "as". For example, "create package jobt_dbpk as"
                            // gives Substring(15, 25 - 16), which is "jobt_dbpk". That name is
                            // later matched against "end jobt_dbpk;".
                            s_createfunction = s_part.ToLower().Substring(15, s_part.ToLower().IndexOf("as") - 16);
                        }
                        else if (s_part.ToLower().StartsWith("create or replace package body") && b_plsql)
                        {
                            stringhold = s_part;
                            b_dllhold = true;
                            // The same extraction as above, for the 31-character prefix "create or
                            // replace package body ".
                            s_createfunction = s_part.ToLower().Substring(31, s_part.ToLower().IndexOf("as") - 32);
                        }
                        else if (s_part.ToLower().StartsWith("create or replace package") && b_plsql)
                        {
                            stringhold = s_part;
                            b_dllhold = true;
                            // The same extraction, for the 26-character prefix "create or replace
                            // package ". This branch must come after the "package body" branch,
                            // because that prefix also starts with this one.
                            s_createfunction = s_part.ToLower().Substring(26, s_part.ToLower().IndexOf("as") - 27);
                        }
                        else if (s_part.ToLower().StartsWith("create or replace function") && b_plsql)
                        {
                            stringhold = s_part;
                            b_dllhold = true;
                            // Functions, triggers and declare blocks have no name to match, so the
                            // statement ends at the first line containing "end;".
                            s_createfunction = "";
                        }
                        else if (s_part.ToLower().StartsWith("create or replace trigger") && b_plsql)
                        {
                            stringhold = s_part;
                            b_dllhold = true;
                            s_createfunction = "";
                        }
                        else if (s_part.ToLower().StartsWith("declare") && !b_dllhold && !b_trghold)
                        {
                            // A declare line starts a block only when no block is open. A declare
                            // inside a held body is appended as text.
                            stringhold = s_part;
                            b_dllhold = true;
                            s_createfunction = "";
                        }
                        else if (s_part.ToLower().StartsWith("create function") && cStartData.DBProvider == "SQLServer")
                        {
                            // SQL Server functions, triggers and "if object_id" blocks are held
                            // until a line ending in "go". On other providers these lines are
                            // handled as plain statements.
                            stringhold = s_part;
                            b_trghold = true;
                        }
                        else if (s_part.ToLower().StartsWith("create trigger") && cStartData.DBProvider == "SQLServer")
                        {
                            stringhold = s_part;
                            b_trghold = true;
                        }
                        else if (s_part.ToLower().StartsWith("if object_id") && cStartData.DBProvider == "SQLServer")
                        {
                            stringhold = s_part;
                            b_trghold = true;
                        }
                        else if (s_part.Length > 4 && s_part.Substring(0, 5).ToLower() == "drop " && !b_dllhold && !b_trghold)
                        {
                            // Plain statements start only outside a held block, so an update or
                            // insert line inside a function or package body is appended to that
                            // body.
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 6 && s_part.Substring(0, 7).ToLower() == "create " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 5 && s_part.Substring(0, 6).ToLower() == "alter " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 5 && s_part.Substring(0, 6).ToLower() == "grant " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 6 && s_part.Substring(0, 7).ToLower() == "revoke " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 6 && s_part.Substring(0, 7).ToLower() == "update " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 6 && s_part.Substring(0, 7).ToLower() == "insert " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 6 && s_part.Substring(0, 7).ToLower() == "delete " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 8 && s_part.Substring(0, 9).ToLower() == "runjtcode" && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 4 && s_part.Substring(0, 5).ToLower() == "exec " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else if (s_part.Length > 9 && s_part.Substring(0, 10).ToLower() == "if exists " && !b_dllhold && !b_trghold)
                        {
                            stringhold = s_part;
                            b_ddlhold = true;
                        }
                        else
                        {
                            // A line that starts nothing new is joined to the held statement with
                            // CRLF, which keeps the line structure of PL/SQL and T-SQL bodies.
                            stringhold = stringhold + "\r\n" + s_part;
                        }

                        if (b_ddlhold)
                        {
                            // Example: the lines "create table t (" and "id number);" give "create
                            // table t (" and "id number)" joined by CRLF, which is run at once. A
                            // "/" anywhere on a line also ends the statement.
                            if (s_part.IndexOf(";") > -1 || s_part.IndexOf("/") > -1)
                            {
                                // Removes the last character, on the assumption that ";" or "/" is
                                // the final character of the closing line.
                                stringhold = stringhold.Substring(0, stringhold.Length - 1);
                                this.ExecuteDDL(stringhold, s_filename, b_skjulfeilhold, b_oraclesyntakshold, b_sqlserversyntakshold);
                                b_skjulfeilhold = false;
                                b_oraclesyntakshold = false;
                                b_sqlserversyntakshold = false;

                                b_ddlhold = false;
                                b_dllhold = false;
                                b_trghold = false;
                            }
                        }

                        // Checked after the terminator test, so a SQL Server block ignores the ";"
                        // lines inside its body until the line ending in "go". The Substring then
                        // removes the two letters of "go".
                        if (b_trghold && s_part.ToLower().EndsWith("go"))
                        {
                            stringhold = stringhold.Substring(0, stringhold.Length - 2);
                            this.ExecuteDDL(stringhold, s_filename, b_skjulfeilhold, b_oraclesyntakshold, b_sqlserversyntakshold);
                            b_skjulfeilhold = false;
                            b_oraclesyntakshold = false;
                            b_sqlserversyntakshold = false;

                            b_ddlhold = false;
                            b_dllhold = false;
                            b_trghold = false;
                        }

                        if (b_dllhold)
                        {
                            // The package body must end with "end <name>;". The "end;" lines of
                            // the procedures inside it do not close the package.
                            if (s_part.ToLower().IndexOf("end " + s_createfunction.ToLower() + ";") > -1 || (s_createfunction.Length == 0 && s_part.ToLower().IndexOf("end;") > -1))
                            {
                                // The closing end line stays in the text with its semicolon, which
                                // PL/SQL requires.
                                this.ExecuteDDL(stringhold, s_filename, b_skjulfeilhold, b_oraclesyntakshold, b_sqlserversyntakshold);
                                b_skjulfeilhold = false;
                                b_oraclesyntakshold = false;
                                b_sqlserversyntakshold = false;

                                b_ddlhold = false;
                                b_dllhold = false;
                                b_trghold = false;
                            }
                        }
                        // PROMPT flags are read only between statements. They apply to the next
                        // statement alone, because every execution path above resets them to
                        // false.
                        if (!(b_dllhold || b_ddlhold || b_trghold))
                        {
                            b_skjulfeilhold = s_part == "PROMPT SKJULFEIL" || s_part == "PROMPT SKJULFEIL ORACLESYNTAKS" || s_part == "PROMPT SKJULFEIL SQLSERVERSYNTAKS";
                            b_oraclesyntakshold = s_part == "PROMPT ORACLESYNTAKS" || s_part == "PROMPT SKJULFEIL ORACLESYNTAKS";
                            b_sqlserversyntakshold = s_part == "PROMPT SQLSERVERSYNTAKS" || s_part == "PROMPT SKJULFEIL SQLSERVERSYNTAKS";
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // An exception stops the rest of the script and is logged under ExecuteTextFile.
                AddErrorMessage("ExecuteTextFile", ex.Message);
            }
        }

        /// <summary>
        /// The handler is closed and cleared, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (updateconn != null)
            {
                updateconn.CloseDatabaseConnection();
                updateconn.Dispose();
                updateconn = null;
            }
        }
    }
}
