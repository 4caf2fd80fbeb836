/*
 * Builds, upgrades and compares the application's database from SQL scripts and XML reference data
 * held in DBScripts. The constructor logs in, and each public entry point resets the two log
 * tables and runs private steps in a fixed order. ExecuteTextFile cuts script text into
 * statements, TranslateSQL rewrites each one for the current provider, and ExecuteDDL runs it and
 * logs the outcome in dt_status, with unexpected failures also in dt_errors. Most steps catch
 * their own errors and carry on, so failures mainly show in these logs, which are written to XML
 * files in the temp path. The fields b_upper and dbs carry state from one step to the next.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Data.Common;
using JTLib;
using JTDBConn;
using JTUserMessage;
using DBscripts;


namespace WELDEBEX
{
    /// <summary>
    /// One object works on one connection. Create it with the login data, call the entry points,
    /// then call Dispose to close the connection.
    /// </summary>
    public class cJTDBUpdate
    {
        /// <summary>
        /// LogInToDB opens this in the constructor, even when the login fails. Every read and
        /// statement in this class goes through it. Dispose closes it and sets it to null.
        /// </summary>
        private cDBConn updateconn;
        /// <summary>
        /// Holds failures that ExecuteDDL does not treat as harmless, plus errors from the helper
        /// steps. Each entry point replaces it with a new table of the same three columns, so every
        /// run's log starts empty.
        /// </summary>
        private DataTable dt_errors;
        /// <summary>
        /// Holds one row for each statement ExecuteDDL runs, with its outcome, and one row for each
        /// setup row that is deleted or inserted. Its columns match those of dt_errors.
        /// </summary>
        private DataTable dt_status;
        /// <summary>
        /// The connection status is taken once at construction and never refreshed, which is why
        /// the entry points call updateconn.DBStatus() again.
        /// </summary>
        private string s_dbstatus;
        /// <summary>
        /// The source of the embedded script and XML texts. ExecuteTextFile and ExecuteSequenceFile
        /// create it when it is null, and the entry points replace it with a new instance.
        /// </summary>
        private DBScripts dbs;
        /// <summary>
        /// Supplies the select statement for each setup table, and SaveSetupData, which writes a
        /// changed DataSet back and adds its own rows to both logs.
        /// </summary>
        private cObjectConfig objconfig;
        /// <summary>
        /// When true, TranslateSQLDDL upper-cases the whole statement on Access and SQL Server.
        /// RunDDLScripts, GetOneTable and UpdateISYDravoRiaDBFromRes all switch it, so its value at
        /// a given call depends on which step ran last.
        /// </summary>
        private bool b_upper = true;
        /// <summary>
        /// These three flags are set at the start of UpdateISYDravoRiaDBFromRes. They choose which
        /// steps run and also build the update type written to dbupdatelog.
        /// </summary>
        private bool b_updconfig;
        private bool b_updatedatase;
        private bool b_updatesequences;
        /// <summary>
        /// ExecuteTextFile writes this owner name into script lines, and CheckValidDBOwner compares
        /// users with it. The constructor replaces the default with the upper-cased DBOwner from
        /// the start data when that is set.
        /// </summary>
        private string s_dbowner = "dravoria";
        /// <summary>
        /// Cache for CheckNewDB. An empty string means the check has not run yet.
        /// </summary>
        private string s_newdbcheck = "";


        public string DBStatus
        {
            get { return s_dbstatus; }
        }

        /// <summary>
        /// A non-empty DBOwner from the start data replaces the default owner and is upper-cased.
        /// </summary>
        public cJTDBUpdate(string s_user, string s_pass, string s_db)
        {
            objconfig = new cObjectConfig();
            // A failed login does not throw. The status text is stored and the object is still
            // built, so callers must check DBStatus before using the object.
            s_dbstatus = this.LogInToDB(s_user, s_pass, s_db);
            if (cStartData.DBOwner != null && cStartData.DBOwner.Length > 0)
            {
                s_dbowner = cStartData.DBOwner.ToUpper();
            }
            // The error and status tables get the same three columns, and every entry point
            // rebuilds them this way before it runs.
            dt_errors = new DataTable();
            dt_errors.Columns.Add("ScriptName", typeof(string));
            dt_errors.Columns.Add("ScriptCommand", typeof(string));
            dt_errors.Columns.Add("ErrorText", typeof(string));
            dt_status = new DataTable();
            dt_status.Columns.Add("ScriptName", typeof(string));
            dt_status.Columns.Add("ScriptCommand", typeof(string));
            dt_status.Columns.Add("ErrorText", typeof(string));
        }

        /// <summary>
        /// The match ignores case and covers the six language variants of each label column.
        /// </summary>
        private bool IsTextColumn(string s_col)
        {
            bool b = false;
            // Seven base names, each with the suffixes no, en, se, de, es and fr, give 42 accepted
            // names. For example NAVN_EN matches after lower-casing, while navn alone or navn_dk
            // returns false.
            switch (s_col.ToLower())
            {
                case "ledetekst_no":
                    b = true;
                    break;
                case "ledetekst_en":
                    b = true;
                    break;
                case "ledetekst_se":
                    b = true;
                    break;
                case "ledetekst_de":
                    b = true;
                    break;
                case "ledetekst_es":
                    b = true;
                    break;
                case "ledetekst_fr":
                    b = true;
                    break;
                case "overskrift_no":
                    b = true;
                    break;
                case "overskrift_en":
                    b = true;
                    break;
                case "overskrift_se":
                    b = true;
                    break;
                case "overskrift_de":
                    b = true;
                    break;
                case "overskrift_es":
                    b = true;
                    break;
                case "overskrift_fr":
                    b = true;
                    break;
                case "tooltip_no":
                    b = true;
                    break;
                case "tooltip_en":
                    b = true;
                    break;
                case "tooltip_se":
                    b = true;
                    break;
                case "tooltip_de":
                    b = true;
                    break;
                case "tooltip_es":
                    b = true;
                    break;
                case "tooltip_fr":
                    b = true;
                    break;
                case "navn_no":
                    b = true;
                    break;
                case "navn_en":
                    b = true;
                    break;
                case "navn_se":
                    b = true;
                    break;
                case "navn_de":
                    b = true;
                    break;
                case "navn_es":
                    b = true;
                    break;
                case "navn_fr":
                    b = true;
                    break;
                case "modulnavn_no":
                    b = true;
                    break;
                case "modulnavn_en":
                    b = true;
                    break;
                case "modulnavn_se":
                    b = true;
                    break;
                case "modulnavn_de":
                    b = true;
                    break;
                case "modulnavn_es":
                    b = true;
                    break;
                case "modulnavn_fr":
                    b = true;
                    break;
                case "rotnodenavn_no":
                    b = true;
                    break;
                case "rotnodenavn_en":
                    b = true;
                    break;
                case "rotnodenavn_se":
                    b = true;
                    break;
                case "rotnodenavn_de":
                    b = true;
                    break;
                case "rotnodenavn_es":
                    b = true;
                    break;
                case "rotnodenavn_fr":
                    b = true;
                    break;
                case "sokemodulnavn_no":
                    b = true;
                    break;
                case "sokemodulnavn_en":
                    b = true;
                    break;
                case "sokemodulnavn_se":
                    b = true;
                    break;
                case "sokemodulnavn_de":
                    b = true;
                    break;
                case "sokemodulnavn_es":
                    b = true;
                    break;
                case "sokemodulnavn_fr":
                    b = true;
                    break;
            }
            return b;
        }

        /// <summary>
        /// Only the jt_kunde row with pos 1 is kept; every other row is deleted and logged. A null
        /// customer number keeps the stored customer data and only refreshes the version. When the
        /// table is empty and the number is null, no row is created. An empty stdtype is set to
        /// "STD".
        /// </summary>
        private string UpdateJtKunde(string s_kundenr, string s_lisens, string s_antlis, string s_kundenavn, string s_setuptype)
        {
            string s_status = "OK";
            try
            {
                string s_actcustid = s_kundenr;
                DataSet setupdata = new DataSet();
                DataRow dr_new;
                // The select goes through TranslateSQL. On Access and SQL Server it is therefore
                // rewritten by the same rules as the scripts, including upper-casing when b_upper
                // is set.
                s_status = updateconn.GetDataSet(ref setupdata, "jt_kunde", TranslateSQL(objconfig.sel_jt_kunde));
                if (s_status != "OK") throw new cDBException(s_status);
                // A missing jt_kunde table is handled here instead of failing later when its rows
                // are read.
                if (setupdata.Tables["jt_kunde"] != null)
                {
                    if (setupdata.Tables["jt_kunde"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in setupdata.Tables["jt_kunde"].Rows)
                        {
                            // pos is compared as text. Every row whose pos reads as 1 is updated
                            // and kept, so when several rows have pos 1 they all stay.
                            if (dr["pos"].ToString() == "1")
                            {
                                if (s_kundenr != null)
                                {
                                    // Customer data is overwritten only when a customer number is
                                    // passed. With null, the stored number, name and licence stay
                                    // as they are.
                                    dr["kundenr"] = s_kundenr;
                                    dr["navn"] = s_kundenavn;
                                    dr["lisensid"] = s_lisens;
                                    dr["antlis"] = s_antlis;
                                    dr["stdtype"] = s_setuptype;
                                }
                                else
                                {
                                    s_actcustid = dr["kundenr"].ToString();
                                }
                                // The database version on the pos 1 row is set to the application
                                // version whether or not customer data was passed.
                                dr["dbversjon"] = cStartData.JTAppVersion;
                                // This runs after the assignment above, so an empty s_setuptype
                                // also ends up as STD.
                                if (dr["stdtype"].ToString().Length == 0) dr["stdtype"] = "STD";
                            }
                            else
                            {
                                dr_new = dt_status.NewRow();
                                dr_new["ScriptName"] = "jt_kunde";
                                // The key is read before Delete because the current values of a
                                // deleted row can no longer be read. Rows loaded from the database
                                // are only marked as deleted, so the foreach keeps walking an
                                // unchanged collection.
                                dr_new["ScriptCommand"] = "Delete row " + dr["nokkel"].ToString();
                                dr_new["ErrorText"] = "Delete";
                                dt_status.Rows.Add(dr_new);
                                dr.Delete();
                            }
                        }
                    }
                    else
                    {
                        if (s_kundenr != null)
                        {
                            // A first customer row is built only when a customer number is given.
                            // It always gets pos 1, so the next run finds it as the row to keep.
                            dr_new = setupdata.Tables["jt_kunde"].NewRow();
                            dr_new["pos"] = 1;
                            dr_new["kundenr"] = s_kundenr;
                            dr_new["navn"] = s_kundenavn;
                            dr_new["lisensid"] = s_lisens;
                            dr_new["antlis"] = s_antlis;
                            dr_new["stdtype"] = s_setuptype;
                            dr_new["appnavn"] = "FENRIVIO";
                            dr_new["dbversjon"] = cStartData.JTAppVersion;
                            setupdata.Tables["jt_kunde"].Rows.Add(dr_new);
                        }
                    }
                    // SaveSetupData writes the deletes, updates and inserts, and adds its own
                    // entries to both logs through the ref parameters.
                    s_status = this.objconfig.SaveSetupData(updateconn, ref setupdata, ref dt_status, ref dt_errors);
                    if (s_status != "OK") throw new cDBException(s_status);
                }
                else
                {
                    // This status is returned to the caller but is not added to dt_errors.
                    // UpdateISYDravoRiaDBFromRes then stops on it.
                    s_status = "The setup table jt_kunde does not exist";
                }
            }
            catch (Exception ex)
            {
                // The message recorded is the last status string, not the exception text. A
                // failure before any status is set therefore records "OK".
                this.AddErrorMessage("UpdateSetup", s_status);
            }
            return s_status;
        }

        /// <summary>
        /// This method replaces the setup tables with the embedded reference data and keeps the
        /// texts users have changed. The steps run in this order: copy the user-changed texts
        /// aside, delete the old setup rows, insert the reference rows, move system rows to the
        /// configured owner, and finally write the saved texts back.
        /// </summary>
        private void UpdateSetup()
        {
            // The latest status is carried into the outer catch. Each failing step throws, so the
            // rest of the method is skipped once one fails.
            string s_status = "OK";
            try
            {
                DataSet setupdata_temp;
                DataSet setupdata;
                try
                {
                    // The temporary tables may not exist yet, so a failed drop is ignored.
                    try
                    {
                        // A copy left by an earlier run would make the create statements below
                        // fail, so both copies are dropped first.
                        s_status = this.ExecuteDDL("drop table temp_brukertekster_obj", "SaveUserChangedTexts");
                        if (s_status != "OK") throw new cDBException(s_status);
                        s_status = this.ExecuteDDL("drop table temp_brukertekster_list", "SaveUserChangedTexts");
                        if (s_status != "OK") throw new cDBException(s_status);
                    }
                    catch (Exception ex)
                    {
                    }
                    //Save user changed texts
                    s_status = this.ExecuteDDL("create table temp_brukertekster_obj as (select kategori, nivaa, variant, skjermopplosning, brukerid, feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr from objektledetekster where brukerendret = 'J')", "SaveUserChangedTexts");
                    // If the copy cannot be made, the inner catch logs it and the method still
                    // replaces the setup rows. In that case the later restore has no saved texts
                    // to write back.
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = this.ExecuteDDL("create table temp_brukertekster_list as (select listtype, listnavn, indeks, brukerprofil, brukerid, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr from listledetekster where brukerendret = 'J')", "SaveUserChangedTexts");
                    if (s_status != "OK") throw new cDBException(s_status);
                    setupdata_temp = new DataSet();
                    // Both copies are read into one DataSet so that a single backup file holds
                    // them.
                    s_status = updateconn.GetDataSet(ref setupdata_temp, "temp_brukertekster_obj", "select * from temp_brukertekster_obj");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref setupdata_temp, "temp_brukertekster_list", "select * from temp_brukertekster_list");
                    if (s_status != "OK") throw new cDBException(s_status);
                    // The saved texts are also written to a file named by day of year, hour and
                    // minute. For example, day 45 at 09:05 gives "brukerendret4595.xml". Runs
                    // within the same minute overwrite each other.
                    setupdata_temp.WriteXml(cStartData.JTTempPath + "\\brukerendret" + DateTime.Now.DayOfYear.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + ".xml");
                }
                catch (Exception ex)
                {
                    this.AddErrorMessage("UpdateSetup", ex.Message);
                }

                // Each inserted reference row is stored under its lower-case table name followed
                // by its nokkel. For example "isylov" with a key of 12 gives "isylov12".
                Hashtable tablerow = new Hashtable();

                DataRow dr_new;
                // "Get" reads every row within the limits that GetSetupData applies, not only the
                // standard rows. Rows outside those limits, such as objekter ids outside its
                // range, are neither deleted nor replaced here.
                setupdata = GetSetupData("Get");

                //Slett alle als finnes
                foreach (DataTable dt in setupdata.Tables)
                {
                    // Rows loaded from the database are only marked as deleted, so enumerating
                    // dt.Rows is not disturbed. The key is logged before Delete because a deleted
                    // row's values can no longer be read.
                    foreach (DataRow drOld in dt.Rows)
                    {
                        // Rows in t11bruker, jtparameters and isylov are kept. They are merged
                        // with the reference data below instead of being deleted and inserted
                        // again.
                        if (drOld.Table.TableName.ToLower() != "t11bruker"
                         && drOld.Table.TableName.ToLower() != "jtparameters"
                         && drOld.Table.TableName.ToLower() != "isylov")
                        {
                            dr_new = dt_status.NewRow();
                            dr_new["ScriptName"] = dt.TableName.ToLower();
                            dr_new["ScriptCommand"] = "Delete row " + drOld["nokkel"].ToString();
                            dr_new["ErrorText"] = "Delete";
                            dt_status.Rows.Add(dr_new);
                            drOld.Delete();
                        }
                    }
                }
                // The deletes are saved first, so the inserts below do not collide with the old
                // keys.
                s_status = this.objconfig.SaveSetupData(updateconn, ref setupdata, ref dt_status, ref dt_errors);
                if (s_status != "OK") throw new cDBException(s_status);

                setupdata_temp = new DataSet();
                this.dbs = new DBScripts();
                string s_filename = "isydravoriasetup";
                string s_result = null;
                try
                {
                    // If the text cannot be read, s_result stays null. The encoding step below
                    // then throws, and the outer catch ends the method after the deletes have
                    // already been saved.
                    s_result = this.dbs.GetTextFile(s_filename);
                }
                catch
                {
                }
                // The embedded XML text is turned into bytes so that ReadXml can read the
                // reference data together with its schema.
                byte[] utf32String = Encoding.GetEncoding("utf-32").GetBytes(s_result);
                MemoryStream ms = new MemoryStream(utf32String);
                // ReadSchema takes the column types from the schema stored in the XML, which
                // WriteDBDefToXML writes with WriteSchema.
                setupdata_temp.ReadXml(ms, System.Data.XmlReadMode.ReadSchema);

                // Only reference tables that also exist in the loaded setup data are handled. A
                // table whose read failed in GetSetupData is skipped, so its reference rows are
                // not inserted.
                foreach (DataTable tmp in setupdata_temp.Tables)
                {
                    DataRow drRefreshRow;
                    if (setupdata.Tables[tmp.TableName] != null)
                    {
                        // Parameters are matched by name, ignoring case. For an existing parameter
                        // only the descriptions are refreshed, so its value is kept. A parameter
                        // missing from the database is inserted whole.
                        if (tmp.TableName.ToLower() == "jtparameters")
                        {
                            bool b;

                            // Each reference row is compared with every database row, and every
                            // name match is updated. Parameters that appear more than once in the
                            // database therefore all get the new descriptions.
                            foreach (DataRow dr_tmp in tmp.Rows)
                            {
                                b = false;
                                foreach (DataRow old_tmp in setupdata.Tables[tmp.TableName].Rows)
                                {
                                    if (dr_tmp["parametername"].ToString().ToLower() == old_tmp["parametername"].ToString().ToLower())
                                    {
                                        b = true;
                                        old_tmp["description_no"] = dr_tmp["description_no"];
                                        old_tmp["description_en"] = dr_tmp["description_en"];
                                        old_tmp["description_se"] = dr_tmp["description_se"];
                                        old_tmp["description_de"] = dr_tmp["description_de"];
                                        old_tmp["description_es"] = dr_tmp["description_es"];
                                        old_tmp["description_fr"] = dr_tmp["description_fr"];
                                        old_tmp.EndEdit();
                                    }
                                }
                                if (!b)
                                {
                                    // A missing parameter gets a new row built from the database
                                    // table's columns. Each of those names must exist in the
                                    // reference table, or the row indexer throws and the outer
                                    // catch ends the method.
                                    drRefreshRow = setupdata.Tables[tmp.TableName].NewRow();
                                    foreach (DataColumn dc in setupdata.Tables[tmp.TableName].Columns)
                                    {
                                        if (dc.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                        {
                                            drRefreshRow["TIMESTAMP_FIELD"] = dr_tmp["TIMESTAMP"];
                                        }
                                        else
                                        {
                                            drRefreshRow[dc.ColumnName] = dr_tmp[dc.ColumnName];
                                        }
                                    }
                                    // Each insert is logged with the reference row's nokkel before
                                    // the row is added.
                                    dr_new = dt_status.NewRow();
                                    dr_new["ScriptName"] = tmp.TableName.ToLower();
                                    dr_new["ScriptCommand"] = "Inserted row " + dr_tmp["nokkel"].ToString();
                                    dr_new["ErrorText"] = "Inserted";
                                    dt_status.Rows.Add(dr_new);
                                    setupdata.Tables[tmp.TableName].Rows.Add(drRefreshRow);
                                    // A repeated table name and key pair makes Hashtable.Add
                                    // throw. The catch ignores that, so only the first row with a
                                    // key is stored.
                                    try
                                    {
                                        tablerow.Add(tmp.TableName.ToLower() + dr_tmp["nokkel"].ToString(), dr_tmp);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if (tmp.TableName.ToLower() == "isylov")
                        {
                            // isylov rows are matched by kode, ignoring case. Only the five
                            // definition columns are refreshed, and every other column keeps its
                            // database value.
                            bool b;

                            foreach (DataRow dr_tmp in tmp.Rows)
                            {
                                b = false;
                                foreach (DataRow old_tmp in setupdata.Tables[tmp.TableName].Rows)
                                {
                                    if (dr_tmp["kode"].ToString().ToLower() == old_tmp["kode"].ToString().ToLower())
                                    {
                                        b = true;
                                        old_tmp["lovtype"] = dr_tmp["lovtype"];
                                        old_tmp["lovsql"] = dr_tmp["lovsql"];
                                        old_tmp["tabellnavn"] = dr_tmp["tabellnavn"];
                                        old_tmp["feltnavn"] = dr_tmp["feltnavn"];
                                        old_tmp["felttype"] = dr_tmp["felttype"];
                                        old_tmp.EndEdit();
                                    }
                                }
                                if (!b)
                                {
                                    drRefreshRow = setupdata.Tables[tmp.TableName].NewRow();
                                    foreach (DataColumn dc in setupdata.Tables[tmp.TableName].Columns)
                                    {
                                        if (dc.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                        {
                                            drRefreshRow["TIMESTAMP_FIELD"] = dr_tmp["TIMESTAMP"];
                                        }
                                        else
                                        {
                                            drRefreshRow[dc.ColumnName] = dr_tmp[dc.ColumnName];
                                        }
                                    }
                                    dr_new = dt_status.NewRow();
                                    dr_new["ScriptName"] = tmp.TableName.ToLower();
                                    dr_new["ScriptCommand"] = "Inserted row " + dr_tmp["nokkel"].ToString();
                                    dr_new["ErrorText"] = "Inserted";
                                    dt_status.Rows.Add(dr_new);
                                    setupdata.Tables[tmp.TableName].Rows.Add(drRefreshRow);
                                    try
                                    {
                                        tablerow.Add(tmp.TableName.ToLower() + dr_tmp["nokkel"].ToString(), dr_tmp);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            // All other tables were emptied above, so every reference row is
                            // inserted. Columns are copied by the database table's column names,
                            // so each of them must also exist in the reference table.
                            foreach (DataRow dr_tmp in tmp.Rows)
                            {
                                drRefreshRow = setupdata.Tables[tmp.TableName].NewRow();
                                foreach (DataColumn dc in setupdata.Tables[tmp.TableName].Columns)
                                {
                                    if (dc.ColumnName.ToUpper() == "TIMESTAMP_FIELD")
                                    {
                                        drRefreshRow["TIMESTAMP_FIELD"] = dr_tmp["TIMESTAMP"];
                                    }
                                    else
                                    {
                                        drRefreshRow[dc.ColumnName] = dr_tmp[dc.ColumnName];
                                    }
                                }
                                dr_new = dt_status.NewRow();
                                dr_new["ScriptName"] = tmp.TableName.ToLower();
                                dr_new["ScriptCommand"] = "Inserted row " + dr_tmp["nokkel"].ToString();
                                dr_new["ErrorText"] = "Inserted";
                                dt_status.Rows.Add(dr_new);
                                setupdata.Tables[tmp.TableName].Rows.Add(drRefreshRow);
                                try
                                {
                                    tablerow.Add(tmp.TableName.ToLower() + dr_tmp["nokkel"].ToString(), dr_tmp);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                // The second save writes the refreshed parameter and isylov rows together with all
                // the inserted reference rows.
                s_status = this.objconfig.SaveSetupData(updateconn, ref setupdata, ref dt_status, ref dt_errors);
                if (s_status != "OK") throw new cDBException(s_status);

                string sql;
                // System rows owned by DRAVORIA are handed to the configured owner. For
                // brukersporringer only rows with indeks above 0 are moved.
                if (cStartData.DBOwner.ToUpper() != "DRAVORIA")
                {
                    //Update brukersporringer med ny dbOwner
                    sql = "update brukersporringer set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA' and indeks > 0";
                    // The owner name comes from cStartData.DBOwner, not from s_dbowner. A failure
                    // here skips the later owner updates and the restore of the user texts.
                    s_status = this.ExecuteDDL(sql, "UpdateSystemOwner-brukersporringer");
                    if (s_status != "OK") throw new cDBException(s_status);

                    //Update jtmenyelementer med ny dbOwner
                    sql = "update jtmenyelementer set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA'";
                    s_status = this.ExecuteDDL(sql, "UpdateSystemOwner-jtmenyelementer");
                    if (s_status != "OK") throw new cDBException(s_status);

                    //Update listledetekster med ny dbOwner
                    sql = "update listledetekster set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA'";
                    s_status = this.ExecuteDDL(sql, "UpdateSystemOwner-listledetekster");
                    if (s_status != "OK") throw new cDBException(s_status);

                    //Update objektledetekster med ny dbOwner
                    sql = "update objektledetekster set brukerid = '" + cStartData.DBOwner.ToUpper() + "' where brukerid = 'DRAVORIA'";
                    s_status = this.ExecuteDDL(sql, "UpdateSystemOwner-objektledetekster");
                    if (s_status != "OK") throw new cDBException(s_status);
                }

                // The outer WHERE limits the update to rows that have a saved copy. Without it,
                // the subquery would set the texts of every other row to null.
                sql = "update objektledetekster obj set " +
                    "(obj.ledetekst_no, obj.ledetekst_en, obj.ledetekst_se, obj.ledetekst_de, obj.ledetekst_es, obj.ledetekst_fr, obj.tooltip_no, obj.tooltip_en, obj.tooltip_se, obj.tooltip_de, obj.tooltip_es, obj.tooltip_fr) = " +
                    " (select temp.ledetekst_no, temp.ledetekst_en, temp.ledetekst_se, temp.ledetekst_de, temp.ledetekst_es, temp.ledetekst_fr, temp.tooltip_no, temp.tooltip_en, temp.tooltip_se, temp.tooltip_de, temp.tooltip_es, temp.tooltip_fr from temp_brukertekster_obj temp " +
                    "where obj.kategori = temp.kategori and obj.nivaa = temp.nivaa and obj.variant = temp.variant and obj.skjermopplosning = temp.skjermopplosning and obj.brukerid = temp.brukerid and obj.feltnavn = temp.feltnavn) " +
                    "where (obj.kategori, obj.nivaa, obj.variant, obj.skjermopplosning, obj.brukerid, obj.feltnavn) in (select temp2.kategori, temp2.nivaa, temp2.variant, temp2.skjermopplosning, temp2.brukerid, temp2.feltnavn from temp_brukertekster_obj temp2)";
                // The temporary tables are left in place after the restore. The drop at the start
                // of the next run removes them.
                s_status = this.ExecuteDDL(sql, "UpdateUserChangedTexts");
                if (s_status != "OK") throw new cDBException(s_status);
                
                sql = "update listledetekster obj set " +
                    "(obj.overskrift_no, obj.overskrift_en, obj.overskrift_se, obj.overskrift_de, obj.overskrift_es, obj.overskrift_fr, obj.tooltip_no, obj.tooltip_en, obj.tooltip_se, obj.tooltip_de, obj.tooltip_es, obj.tooltip_fr) = " +
                    " (select temp.overskrift_no, temp.overskrift_en, temp.overskrift_se, temp.overskrift_de, temp.overskrift_es, temp.overskrift_fr, temp.tooltip_no, temp.tooltip_en, temp.tooltip_se, temp.tooltip_de, temp.tooltip_es, temp.tooltip_fr from temp_brukertekster_list temp " +
                    "where obj.listtype = temp.listtype and obj.listnavn = temp.listnavn and obj.indeks = temp.indeks and obj.brukerid = temp.brukerid and obj.brukerprofil = temp.brukerprofil) " +
                    "where (obj.listtype, obj.listnavn, obj.indeks, obj.brukerid, obj.brukerprofil) in (select temp2.listtype, temp2.listnavn, temp2.indeks, temp2.brukerid, temp2.brukerprofil from temp_brukertekster_list temp2)";
                // List texts are matched by listtype, listnavn, indeks, brukerid and brukerprofil,
                // and the same kind of outer WHERE limits the update to saved rows.
                s_status = this.ExecuteDDL(sql, "UpdateUserChangedTexts");
                if (s_status != "OK") throw new cDBException(s_status);
                

            }
            catch (Exception ex)
            {
                // UpdateSetup returns nothing, so its failures reach the caller only through
                // dt_errors.
                this.AddErrorMessage("UpdateSetup", ex.Message);
            }

        }

        /// <summary>
        /// ScriptName is always "GetSetupData". The first argument is stored as ScriptCommand.
        /// </summary>
        private void AddErrorMessage(string s_table, string s_error)
        {
            // Many steps use this as a general error log, and only the text passed as s_table
            // tells their entries apart.
            DataRow dr_new = dt_errors.NewRow();
            dr_new["ScriptName"] = "GetSetupData";
            dr_new["ScriptCommand"] = s_table;
            dr_new["ErrorText"] = s_error;
            dt_errors.Rows.Add(dr_new);
        }

        /// <summary>
        /// Only Access and SQL Server are passed to the connection's own translation. Any other
        /// provider gets the text back unchanged.
        /// </summary>
        private string TranslateSQLDML(string s_sql)
        {
            string s_res = s_sql;
            try
            {
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    s_res = this.updateconn.TranslateSQL(s_res);
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                // On error the message is shown and the untranslated text is returned.
                cUserMessage.ShowMessage(ex.Message);
            }
            return s_res;
        }
        private string TranslateSQLDDL(string s_sql)
        {
            string s_res = s_sql;
            try
            {
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    // Upper-casing comes first because all the replacements below match upper-case
                    // keywords only.
                    if (this.b_upper)
                    {
                        // Upper-casing covers the whole statement, string literals included, so a
                        // value such as 'abc' is stored as 'ABC'. RunDDLScripts turns it off for
                        // the scripts whose values must keep their case.
                        s_res = s_res.ToUpper();
                    }
                    // The whole statement becomes empty when any of these words appears anywhere
                    // in it, including inside a name or a literal. An empty statement is then
                    // skipped by ExecuteDDL.
                    if (s_res.ToUpper().IndexOf("CREATE ROLE") > -1) s_res = "";
                    if (s_res.ToUpper().IndexOf("GRANT") > -1) s_res = "";
                    if (s_res.ToUpper().IndexOf("CREATE PUBLIC SYNONYM") > -1) s_res = "";
                    if (s_res.ToUpper().IndexOf("DROP PUBLIC SYNONYM") > -1) s_res = "";
                    if (s_res.ToUpper().IndexOf("BLOB") > -1)
                    {
                        if (cStartData.DBProvider == "MSAccess")
                        {
                            // BLOB becomes LONGBINARY on Access and IMAGE on SQL Server. Replace
                            // changes every occurrence in the statement, including inside names.
                            s_res = s_res.Replace("BLOB", "LONGBINARY");
                        }
                        else if (cStartData.DBProvider == "SQLServer")
                        {
                            s_res = s_res.Replace("BLOB", "IMAGE");
                        }
                    }
                    // Every TIMESTAMP becomes TIMESTAMP_FIELD. The setup copy in UpdateSetup fills
                    // TIMESTAMP_FIELD from the reference column TIMESTAMP to match this rename.
                    if (s_res.ToUpper().IndexOf("TIMESTAMP") > -1)
                    {
                        s_res = s_res.Replace("TIMESTAMP", "TIMESTAMP_FIELD");
                    }
                    if (s_res.ToUpper().IndexOf("NVL") > -1)
                    {
                        // NVL becomes ISNULL. The replacement is plain text, so NVL also changes
                        // inside a longer name.
                        s_res = s_res.Replace("NVL", "ISNULL");
                    }
                    // Oracle's "ADD (CONSTRAINT ... )" becomes "ADD CONSTRAINT ...". The loop
                    // scans from the end and removes only the last ")" found.
                    if (s_res.ToUpper().IndexOf("ADD (CONSTRAINT") > -1)
                    {
                        s_res = s_res.Replace("ADD (CONSTRAINT", "ADD CONSTRAINT");
                        // For example "ALTER TABLE T ADD (CONSTRAINT PK PRIMARY KEY (ID))" first
                        // becomes "... ADD CONSTRAINT PK PRIMARY KEY (ID))". The loop then finds
                        // the final ")" at the end and drops it, which leaves "(ID)". Setting i to
                        // -1 ends the loop after that single removal.
                        int i = s_res.Length - 1;
                        while (i > 0)
                        {
                            if (s_res.Substring(i, 1) == ")")
                            {
                                if (i == s_res.Length - 1)
                                {
                                    s_res = s_res.Substring(0, i);
                                }
                                else
                                {
                                    s_res = s_res.Substring(0, i) + s_res.Substring(i + 1);
                                }
                                i = -1;
                            }
                            else
                            {
                                i--;
                            }
                        }
                    }
                    // Everything from USING INDEX onward is cut off, because index storage clauses
                    // do not apply to these providers.
                    int j = s_res.ToUpper().IndexOf("USING INDEX");
                    if (j > -1)
                    {
                        s_res = s_res.Substring(0, j);
                    }
                    if (s_res.ToUpper().IndexOf("ALTER TABLE") > -1)
                    {
                        // MODIFY becomes ALTER COLUMN only in statements that contain ALTER TABLE,
                        // and every MODIFY in such a statement is replaced.
                        s_res = s_res.Replace("MODIFY", "ALTER COLUMN");
                    }
                    if (s_res.ToUpper().IndexOf("IMAGE NUMBER NOT NULL") > -1)
                    {
                        // This runs after the BLOB replacement, so a column named IMAGE that is
                        // declared NUMBER NOT NULL is renamed to IMAGE_ID.
                        s_res = s_res.Replace("IMAGE NUMBER NOT NULL", "IMAGE_ID NUMBER NOT NULL");
                    }
                    if (cStartData.DBProvider == "MSAccess")
                    {
                        // For Access, VARCHAR2 becomes TEXT, and any TEXT(n) with n above 255
                        // becomes MEMO. For example, TEXT(4000) becomes MEMO while TEXT(50) stays
                        // as it is. Each Replace changes every occurrence of that exact size in
                        // the statement.
                        s_res = s_res.ToUpper().Replace("VARCHAR2", "TEXT");
                        // VARCHAR2 has already become TEXT at this point, so the search finds
                        // converted columns as well as columns that were TEXT from the start.
                        j = s_res.IndexOf("TEXT(");
                        while (j > -1)
                        {
                            if (j > -1)
                            {
                                int k = s_res.IndexOf(")", j);
                                // The size is the text between "TEXT(" and the next ")". For
                                // TEXT(4000), j points at the T, the size starts at j + 5 and runs
                                // four characters to the bracket, giving "4000". A size that is
                                // not a whole number makes Convert.ToInt32 throw, and the outer
                                // catch then shows the message and returns the text as converted
                                // so far.
                                string s_size = s_res.Substring(j + 5, k - (j + 5));
                                int i_size = Convert.ToInt32(s_size);
                                if (i_size > 255)
                                {
                                    s_res = s_res.ToUpper().Replace("TEXT(" + i_size.ToString() + ")", "MEMO");
                                }
                            }
                            // The search resumes five characters past the last match. This skips
                            // the current "TEXT(" and also works when it was replaced by the
                            // shorter MEMO.
                            if (j + 5 < s_res.Length)
                            {
                                j = s_res.IndexOf("TEXT(", j + 5);
                            }
                            else
                            {
                                j = -1;
                            }
                        }
                    }
                    else if (cStartData.DBProvider == "SQLServer")
                    {
                        // On SQL Server VARCHAR2 becomes NVARCHAR and keeps its size, so
                        // VARCHAR2(50) becomes NVARCHAR(50).
                        s_res = s_res.ToUpper().Replace("VARCHAR2", "NVARCHAR");
                    }
                    if (cStartData.DBProvider == "MSAccess")
                    {
                        // For Access, NUMBER becomes LONG. A size with a comma becomes DOUBLE, for
                        // example LONG(10,2) becomes DOUBLE, and a plain size is dropped, so
                        // LONG(10) becomes LONG.
                        s_res = s_res.ToUpper().Replace("NUMBER", "LONG");
                        // The search covers every LONG(, whether it came from NUMBER or was
                        // already in the statement.
                        j = s_res.ToUpper().IndexOf("LONG(");
                        while (j > -1)
                        {
                            if (j > -1)
                            {
                                int k = s_res.IndexOf(")", j);
                                // The size runs from j + 5 to the next bracket. For LONG(10,2) the
                                // size is "10,2", which contains a comma, so every LONG(10,2) in
                                // the statement becomes DOUBLE.
                                string s_size = s_res.Substring(j + 5, k - (j + 5));
                                if (s_size.IndexOf(",") > -1)
                                {
                                    s_res = s_res.ToUpper().Replace("LONG(" + s_size + ")", "DOUBLE");
                                }
                                else
                                {
                                    s_res = s_res.ToUpper().Replace("LONG(" + s_size + ")", "LONG");
                                }
                            }
                            if (j + 5 < s_res.Length)
                            {
                                j = s_res.ToUpper().IndexOf("LONG(", j + 5);
                            }
                            else
                            {
                                j = -1;
                            }
                        }
                        // In the UTSTYR table, OBJID becomes an Access counter starting at -1 and
                        // stepping by -1, which matches the negative OBJID_SEQ used on Oracle.
                        if (s_res.IndexOf("CREATE TABLE UTSTYR") > -1)
                        {
                            // For example "OBJID NUMBER(10) NOT NULL" becomes "OBJID LONG(10) NOT
                            // NULL", then "OBJID LONG NOT NULL" once the plain size is dropped,
                            // and finally "OBJID COUNTER(-1,-1)".
                            s_res = s_res.ToUpper().Replace("OBJID LONG NOT NULL", "OBJID COUNTER(-1,-1)");
                        }
                    }
                    else if (cStartData.DBProvider == "SQLServer")
                    {
                        // For SQL Server, NUMBER becomes INT. INT(p,s) becomes FLOAT and INT(p)
                        // becomes INT.
                        s_res = s_res.ToUpper().Replace("NUMBER", "INT");
                        j = s_res.ToUpper().IndexOf("INT(");
                        while (j > -1)
                        {
                            if (j > -1)
                            {
                                int k = s_res.IndexOf(")", j);
                                // "INT(" is four characters long, so the size starts at j + 4. For
                                // example INT(10,2) gives the size "10,2" and becomes FLOAT, while
                                // INT(5) gives "5" and becomes INT.
                                string s_size = s_res.Substring(j + 4, k - (j + 4));
                                if (s_size.IndexOf(",") > -1)
                                {
                                    s_res = s_res.ToUpper().Replace("INT(" + s_size + ")", "FLOAT");
                                }
                                else
                                {
                                    s_res = s_res.ToUpper().Replace("INT(" + s_size + ")", "INT");
                                }
                            }
                            if (j + 4 < s_res.Length)
                            {
                                j = s_res.ToUpper().IndexOf("INT(", j + 4);
                            }
                            else
                            {
                                j = -1;
                            }
                        }
                    }
                    if (cStartData.DBProvider == "SQLServer")
                    {
                        // Every " DATE" becomes " DATETIME" on SQL Server, so it also hits any
                        // word that follows a space and starts with DATE.
                        s_res = s_res.ToUpper().Replace(" DATE", " DATETIME");
                    }
                    // The tablespace clause and everything after it are removed.
                    j = s_res.IndexOf("TABLESPACE");
                    if (j > -1)
                    {
                        s_res = s_res.Substring(0, j);
                    }
                }
                else if (cStartData.DBProviderType == "ODBC" && s_res.ToUpper().IndexOf("PUBLIC SYNONYM") > -1)
                {
                    // The database stand-in (MariaDB, reached through ODBC) has no synonyms: its
                    // users reach the owner's objects in the owner's database by name.
                    s_res = "";
                }
            }
            catch (Exception ex)
            {
                // A translation error is shown to the user. The text translated so far is still
                // returned and then executed.
                cUserMessage.ShowMessage(ex.Message);
            }
            // The statement is returned even when parts were removed. An empty result tells
            // ExecuteDDL to skip it.
            return s_res;
        }
        /// <summary>
        /// Select statements go through this as well as scripts. Queries read by GetOneTable,
        /// UpdateJtKunde and CompareDatabases therefore get the same rewrites, including
        /// upper-casing when b_upper is set.
        /// </summary>
        private string TranslateSQL(string s_sql)
        {
            // The DDL rewrite runs first, then the connection's DML translation. For an Oracle
            // provider both steps return the text unchanged.
            return this.TranslateSQLDML(this.TranslateSQLDDL(s_sql));
        }

        /// <summary>
        /// Reads one setup table into setupdata under s_tablename. A failure is logged under that
        /// table name and leaves the table out of the DataSet, and later code checks for that.
        /// </summary>
        private void GetOneTable(ref DataSet setupdata, string s_tablename, string s_sql)
        {
            string s_status = "OK";
            try
            {
                // Select statements are upper-cased only for the duration of this read. b_upper is
                // left false afterwards, so later scripts are not upper-cased unless they set it
                // again.
                this.b_upper = true;
                // If GetDataSet throws, the reset below is skipped and b_upper stays true.
                s_status = updateconn.GetDataSet(ref setupdata, s_tablename, TranslateSQL(s_sql));
                this.b_upper = false;
                if (s_status != "OK")
                {
                    this.AddErrorMessage(s_tablename, s_status);
                }
            }
            catch (cDBException ex)
            {
                this.AddErrorMessage("GetSetupData", s_status);
            }
            catch (Exception ex)
            {
                this.AddErrorMessage("GetSetupData", s_status);
            }
        }

        /// <summary>
        /// Runs named C# update steps for script lines that start with runjtcode. Only the name
        /// Oppdaterindeksforbudsjett does any work, and any other name returns at once. Failures
        /// are shown in a message box and are not written to the logs.
        /// </summary>
        public void RunDravoRiaUpdateCode(string s_ddl)
        {
            string s_status = "OK";
            try
            {
                DataSet ds = new DataSet();
                string s_lastobjid = "0";
                string s_objid;
                int i_maxindex = -1;
                int i_done;
                string sql;
                // The budget rows with indeks 0 are read ordered by objid. The maximum indeks is
                // fetched once for each objid and then increased by one per row. For example, if
                // objid 7 has a maximum of 3, its two rows with indeks 0 get 4 and 5. Without the
                // ordering the maximum would be fetched again for the same objid and numbers would
                // repeat.
                if (s_ddl == "Oppdaterindeksforbudsjett")
                {
                    s_status = updateconn.GetDataSet(ref ds, "t85budsjett", "select objid, aar, periode, rev, indeks, konto, kostnadssted, firma_k, person_k, bsum, valuta, forbrukt, merknad, prosj_ref from t85budsjett where indeks = 0 order by objid");
                    if (s_status != "OK") throw new cDBException(s_status);
                    foreach (DataRow dr in ds.Tables["t85budsjett"].Rows)
                    {
                        s_objid = dr["objid"].ToString();
                        // i_maxindex starts at -1, so the first row always fetches its maximum,
                        // even when its objid equals the initial "0".
                        if (s_lastobjid != s_objid || i_maxindex == -1)
                        {
                            // nvl makes the maximum 0 when an objid has only rows at 0, so its
                            // first row gets indeks 1.
                            s_status = updateconn.GetInteger("select nvl(max(indeks),0) from t85budsjett where objid = " + s_objid, ref i_maxindex);
                            if (s_status != "OK") throw new cDBException(s_status);
                        }
                        s_lastobjid = s_objid;
                        i_maxindex++;
                        // The row is found by objid, aar, periode, rev, konto and indeks 0. If two
                        // such rows share all of these values, the first update renumbers both to
                        // the same value. The update for the second row then matches nothing,
                        // while the counter still advances.
                        sql = "update t85budsjett set indeks = " + i_maxindex.ToString() +
                            " where objid = " + s_objid +
                            " and aar = " + dr["aar"].ToString() +
                            " and periode = " + dr["periode"].ToString() +
                            " and rev = " + dr["rev"].ToString() +
                            " and konto = '" + dr["konto"].ToString().Replace("'", "''") + "' and indeks = 0";
                        i_done = 0;
                        updateconn.NewNonQueryCommand(sql);
                        s_status = updateconn.ExecuteNonQuerySQL(ref i_done);
                        if (s_status != "OK") throw new cDBException(s_status);

                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Inserts 23 module names into t131moduler in a fixed order. The statements go straight to
        /// the connection, not through ExecuteDDL, so they are neither translated nor logged. The
        /// first failing insert skips the rest and is shown in a message box.
        /// </summary>
        public void InsertStartModules()
        {
            string s_status = "OK";
            try
            {
                string sql;
                int done = 0;
                sql = "insert into t131moduler (modul) values ('UTSTYR')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('JOBBORDRE')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('JOBBSPES')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('SJEKKLISTER')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('TILSTANDSDATA')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('TIMEREG')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('JOBBRESSURS')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('FEIL')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('AVVIK')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('DOKUMENT')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('REVISJON')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('MEDIA')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('BUDSJETT')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('INDIVID')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('LAGER')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('RESERVEDEL')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('SPESIALVERKTOY')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('LEVERANDOR')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('RESSURS')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('RCM')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('SJA')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('AVTALER')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
                sql = "insert into t131moduler (modul) values ('PROSJEKT')";
                updateconn.NewNonQueryCommand(sql);
                s_status = updateconn.ExecuteNonQuerySQL(ref done);
                if (s_status != "OK") throw new cDBException(s_status);
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public void StartDBJobs()
        {
            // The job runner gets this object's connection, so it must be called before Dispose.
            cDBJobs job = new cDBJobs(updateconn);
            job.StartAutoJobs();
        }

        /// <summary>
        /// "GetSTD" limits the read to standard rows (standard = 'J') and leaves out ISYEKONV rows.
        /// Any other value reads everything. In both cases objekter and brukersporringer are
        /// limited to their id ranges, and brukersporringer to the system users listed.
        /// </summary>
        private DataSet GetSetupData(string s_getwhat)
        {
            string s_status = "OK";
            DataSet dsTemp = new DataSet();

            try
            {
                // For any value other than GetSTD these three strings stay empty. Each select then
                // runs without a filter, and the objekter and brukersporringer reads begin their
                // own where.
                string s_std = "";
                string s_isystd = "";
                string s_where = "";
                bool b_std = false;

                // A missing isytype counts as ISYJT, so rows without a type are kept by the
                // ISYEKONV filter.
                if (s_getwhat == "GetSTD")
                {
                    b_std = true;
                    s_std = " where standard = 'J'";
                    s_isystd = s_std + " and nvl(isytype,'ISYJT') <> 'ISYEKONV'";
                    s_where = " where nvl(isytype,'ISYJT') <> 'ISYEKONV'";
                }

                // Each table is read separately. A failed read is logged and leaves only that
                // table out of the returned DataSet.
                GetOneTable(ref dsTemp, "jt_codevalidation", objconfig.sel_jt_codevalidation + s_std);
                GetOneTable(ref dsTemp, "listledetekster", objconfig.sel_listledetekster + s_isystd);
                GetOneTable(ref dsTemp, "objektklassedefinisjon", objconfig.sel_objektklassedefinisjon + s_where);
                GetOneTable(ref dsTemp, "objektkonfig", objconfig.sel_objektkonfig + s_isystd);
                GetOneTable(ref dsTemp, "objektledetekster", objconfig.sel_objektledetekster + s_isystd);
                GetOneTable(ref dsTemp, "jt_objsamlemapper", objconfig.sel_jt_objsamlemapper + s_isystd);
                GetOneTable(ref dsTemp, "jtmoduler", objconfig.sel_jtmoduler + s_isystd);
                GetOneTable(ref dsTemp, "jtmodulgrupper", objconfig.sel_jtmodulgrupper + s_isystd);
                GetOneTable(ref dsTemp, "isylov", objconfig.sel_isylov + s_std);
                GetOneTable(ref dsTemp, "isy_roller", objconfig.sel_isy_roller + s_std);
                GetOneTable(ref dsTemp, "isy_roller_tabeller", objconfig.sel_isy_roller_tabeller + s_std);
                // reslabels and resstatuses are read whole in both modes.
                GetOneTable(ref dsTemp, "reslabels", objconfig.sel_reslabels);
                GetOneTable(ref dsTemp, "resstatuses", objconfig.sel_resstatuses);
                GetOneTable(ref dsTemp, "jtrotnoder", objconfig.sel_jtrotnoder + s_isystd);
                GetOneTable(ref dsTemp, "jtsokemoduler", objconfig.sel_jtsokemoduler + s_isystd);
                if (b_std)
                {
                    // In GetSTD mode s_std already holds the where, so the id range is appended
                    // with "and". For example objectid 5 is read, while 0 and 2000000000 are not.
                    GetOneTable(ref dsTemp, "objekter", objconfig.sel_objekter + s_std + " and objectid > 0 and objectid < 2000000000");
                }
                else
                {
                    GetOneTable(ref dsTemp, "objekter", objconfig.sel_objekter + " where objectid > 0 and objectid < 2000000000");
                }
                if (b_std)
                {
                    // The owner in the user list comes from cStartData.DBOwner, upper-cased. '%'
                    // is compared as a literal user id with "=", not used as a pattern.
                    GetOneTable(ref dsTemp, "brukersporringer", objconfig.sel_brukersporringer + s_std + " and indeks > 0 and indeks < 1000000000 and (brukerid = '%' or brukerid = '" + cStartData.DBOwner.ToUpper() + "' or brukerid = 'UTFORER' or brukerid = 'LEDER' or brukerid = 'PLANLEGGER' or brukerid = 'EBAFORV' or brukerid = 'KONTRANSV' or brukerid = 'CADUSER' or brukerid = 'RENANSV')");
                }
                else
                {
                    GetOneTable(ref dsTemp, "brukersporringer", objconfig.sel_brukersporringer + " where indeks > 0 and indeks < 1000000000 and (brukerid = '%' or brukerid = '" + cStartData.DBOwner.ToUpper() + "' or brukerid = 'UTFORER' or brukerid = 'LEDER' or brukerid = 'PLANLEGGER' or brukerid = 'EBAFORV' or brukerid = 'KONTRANSV' or brukerid = 'CADUSER' or brukerid = 'RENANSV')");
                }
                GetOneTable(ref dsTemp, "jtmenyelementer", objconfig.sel_jtmenyelementer + s_isystd);
                GetOneTable(ref dsTemp, "programtekster", objconfig.sel_programtekster + s_where);
                GetOneTable(ref dsTemp, "jtparameters", objconfig.sel_jtparameters + s_isystd);
            }
            catch (cDBException ex)
            {
                this.AddErrorMessage("GetSetupData", s_status);
            }
            catch (Exception ex)
            {
                this.AddErrorMessage("GetSetupData", s_status);
            }
            // The DataSet is returned even when some reads failed, and then holds only the tables
            // that were read.
            return dsTemp;
        }

        private string LogInToDB(string s_username, string s_password, string s_database)
        {
            // cDBConn takes the user, then the database, then the password, which is a different
            // order from this method's parameters.
            updateconn = new cDBConn(s_username, s_database, s_password, cStartData.DBProviderType, cStartData.DBProvider);
            return updateconn.DBStatus();
        }

        /// <summary>
        /// Within each group the table script runs before its synonym script. Indexes follow, and
        /// all the constraint scripts run last, once the tables of every group exist.
        /// </summary>
        private void RunDDLScriptsOnlyTables()
        {
            this.ExecuteTextFile("jt_setuptabs_tab");
            this.ExecuteTextFile("jt_setuptabs_syn");
            this.ExecuteTextFile("jt_kodetabs_tab");
            this.ExecuteTextFile("jt_kodetabs_syn");
            this.ExecuteTextFile("jt_lobtabs_tab");
            this.ExecuteTextFile("jt_lobtabs_syn");
            this.ExecuteTextFile("jt_datatabs_tab");
            this.ExecuteTextFile("jt_datatabs_syn");
            this.ExecuteTextFile("jt_datatabs_ind");
            this.ExecuteTextFile("isye_tabeller");
            this.ExecuteTextFile("jt_analysemodul");
            this.ExecuteTextFile("jt_setuptabs_con");
            this.ExecuteTextFile("jt_kodetabs_con");
            this.ExecuteTextFile("jt_lobtabs_con");
            this.ExecuteTextFile("jt_datatabs_con");
        }
        private void RunDDLScripts()
        {
            // The structural scripts, from jt_ddl_drop through jt_views, run with upper-casing
            // switched on.
            this.b_upper = true;

            this.ExecuteTextFile("jt_ddl_drop");
            this.ExecuteTextFile("jt_rle");
            this.ExecuteTextFile("jt_seq");
            this.RunDDLScriptsOnlyTables();
            this.ExecuteTextFile("Betadata");
            this.ExecuteTextFile("jt_ddl_upgrade");
            this.ExecuteTextFile("jt_views");
            // The package scripts and the files after them run without upper-casing, so their
            // string literals keep their case.
            this.b_upper = false;
            this.ExecuteTextFile("jt_pkhd");
            this.ExecuteTextFile("jt_pkbd");

            this.ExecuteTextFile("ISYHelpFunctions_spec");
            this.ExecuteTextFile("ISYHelpFunctions_body");
            this.ExecuteTextFile("db_jobber");
            this.ExecuteTextFile("Maltallsgenerering");
            this.ExecuteTextFile("VEASgenerering");

            this.ExecuteTextFile("isyfdvtabcolumns");
        }

        /// <summary>
        /// Runs only the table, synonym, index and constraint scripts. The logs go to separate ddl
        /// files.
        /// </summary>
        public string UpdateOnlyDDL()
        {
            // b_upper is not set here, so the table scripts are upper-cased only if no earlier
            // call on this object left it false.
            dt_errors = new DataTable();
            dt_errors.Columns.Add("ScriptName", typeof(string));
            dt_errors.Columns.Add("ScriptCommand", typeof(string));
            dt_errors.Columns.Add("ErrorText", typeof(string));
            dt_status = new DataTable();
            dt_status.Columns.Add("ScriptName", typeof(string));
            dt_status.Columns.Add("ScriptCommand", typeof(string));
            dt_status.Columns.Add("ErrorText", typeof(string));

            string s_status = "OK";
            try
            {
                if (updateconn.DBStatus() == "OK")
                {
                    this.dbs = new DBScripts();
                    this.RunDDLScriptsOnlyTables();
                }
                else
                {
                    // If the login status is not OK, nothing runs and the application text for an
                    // invalid system password is returned.
                    s_status = cJTApplicationText.GetJTText("NOTVALIDSYSPWD");
                }
            }
            catch (cDBException ex)
            {
                s_status = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            finally
            {
                // The finally block writes both logs even after a failure, replacing
                // jt_ddlerrors.xml and jt_ddlstatus.xml from any earlier run.
                DataSet ds = new DataSet();
                ds.Tables.Add(dt_errors);
                ds.WriteXml(cStartData.JTTempPath + "\\jt_ddlerrors.xml");
                ds.Dispose();
                ds = null;
                ds = new DataSet();
                ds.Tables.Add(dt_status);
                ds.WriteXml(cStartData.JTTempPath + "\\jt_ddlstatus.xml");
                ds.Dispose();
            }

            return s_status;

        }

        /// <summary>
        /// The steps run in this order: create the dual table on non-Oracle providers, run the DDL,
        /// update the customer row and the setup data, load the default data, rebuild the
        /// sequences, run the customer setup script, run the sequence file, execute the grants, and
        /// write the update log. Each step runs only when its flag is set.
        /// </summary>
        public string UpdateISYDravoRiaDBFromRes(bool b_new, string s_kundenr, string s_lisens, string s_antlis,  string s_kundenavn, string s_setuptype, bool b_updc, bool b_upddb, bool b_updseq)
        {
            // The flags are kept in fields because the update type written to dbupdatelog at the
            // end is built from them.
            this.b_updconfig = b_updc;
            this.b_updatedatase = b_upddb;
            this.b_updatesequences = b_updseq;
            dt_errors = new DataTable();
            dt_errors.Columns.Add("ScriptName", typeof(string));
            dt_errors.Columns.Add("ScriptCommand", typeof(string));
            dt_errors.Columns.Add("ErrorText", typeof(string));
            dt_status = new DataTable();
            dt_status.Columns.Add("ScriptName", typeof(string));
            dt_status.Columns.Add("ScriptCommand", typeof(string));
            dt_status.Columns.Add("ErrorText", typeof(string));

            string s_status = "OK";
            try
            {
                if (updateconn.DBStatus() == "OK")
                {
                    // A database that cStartData.IsNotDevelopmentDB rejects is left unchanged, and
                    // the method returns the CANNOTUPDATEDEVELOPMENTDB text.
                    if (cStartData.IsNotDevelopmentDB(updateconn))
                    {
                        // The licence is checked only for a new database.
                        if (b_new)
                        {
                            if (!cStartData.CheckLicense(updateconn, s_kundenr, s_lisens, s_antlis, true))
                            {
                                throw new cDBException(cJTApplicationText.GetJTText("NOTVALIDLICENSE"));
                            }
                        }
                        // The Oracle scripts select from dual, so Access and SQL Server get a
                        // one-row dual table. A table that already exists causes only a tolerated
                        // error.
                        if (cStartData.DBProvider == "SQLServer")
                        {
                            this.ExecuteDDL("create table dual (dummy nvarchar(1))", "DualDefinition");
                            this.ExecuteDDL("insert into dual (dummy) values ('1')", "DualDefinition");
                        }
                        else if (cStartData.DBProvider == "MSAccess")
                        {
                            this.ExecuteDDL("create table dual (dummy text(1))", "DualDefinition");
                            this.ExecuteDDL("insert into dual (dummy) values ('1')", "DualDefinition");
                        }
                        // A new DBScripts is created before any script runs, and all the steps
                        // below read from this instance.
                        this.dbs = new DBScripts();
                        if (this.b_updatedatase)
                        {
                            this.RunDDLScripts();
                        }
                        if (this.b_updconfig)
                        {
                            // A failed customer update throws and skips every later step. The
                            // finally block still writes the logs.
                            s_status = this.UpdateJtKunde(s_kundenr, s_lisens, s_antlis, s_kundenavn, s_setuptype);
                            if (s_status != "OK") throw new cDBException(s_status);
                            this.UpdateSetup();
                        }
                        if (this.b_updatedatase)
                        {
                            // Default data loads without upper-casing so that its values keep
                            // their case.
                            this.b_upper = false;
                            this.ExecuteTextFile("isydravoriadefaultdata");
                        }
                        if (this.b_updatesequences)
                        {
                            // UpdateSequences runs before the customer script and before the
                            // sequence file.
                            this.UpdateSequences();
                        }
                        if (this.b_updconfig)
                        {
                            // The customer-specific setup script is picked by customer id. Any
                            // other id runs no customer script.
                            if (cStartData.CustomerID == "1005")
                            {
                                this.ExecuteTextFile("NTESetup");
                            }
                            else if (cStartData.CustomerID == "2001")
                            {
                                this.ExecuteTextFile("MIBEDEXSetup");
                            }
                            else if (cStartData.CustomerID == "2050")
                            {
                                this.ExecuteTextFile("ObdazaSetup");
                            }
                            else if (cStartData.CustomerID == "1201")
                            {
                                this.ExecuteTextFile("TorreVexSetup");
                            }
                            else if (cStartData.CustomerID == "2030")
                            {
                                this.ExecuteTextFile("BranoTroSetup");
                            }
                            else if (cStartData.CustomerID == "1114")
                            {
                                this.ExecuteTextFile("MELTENEXNettSetup");
                            }
                            else if (cStartData.CustomerID == "1126")
                            {
                                this.ExecuteTextFile("TorbevikEnergiSetup");
                            }
                            else if (cStartData.CustomerID == "2010")
                            {
                                this.ExecuteTextFile("QUAVAVELSetup");
                            }
                            else if (cStartData.CustomerID == "1040")
                            {
                                this.ExecuteTextFile("PELMEVELProdSetup");
                            }
                            else if (cStartData.CustomerID == "2100")
                            {
                                this.ExecuteTextFile("TELTARELSetup");
                            }
                            else if (cStartData.CustomerID == "20726")
                            {
                                this.ExecuteTextFile("DorraLixSetup");
                            }
                            else if (cStartData.CustomerID == "1083")
                            {
                                this.ExecuteTextFile("MideroKraftSetup");
                            }
                            else if (cStartData.CustomerID == "1006")
                            {
                                this.ExecuteTextFile("ValraTiaSetup");
                            }
                            else if (cStartData.CustomerID == "20588")
                            {
                                this.ExecuteTextFile("TorveVexProdSetup");
                            }
                            else if (cStartData.CustomerID == "5764")
                            {
                                this.ExecuteTextFile("ECOEnergiSetup");
                            }
                            else if (cStartData.CustomerID == "2110")
                            {
                                this.ExecuteTextFile("BrilavikEnergiSetup");
                            }
                            else if (cStartData.CustomerID == "21550")
                            {
                                this.ExecuteTextFile("LyseProdSetup");
                            }
                            else if (cStartData.CustomerID == "20674")
                            {
                                this.ExecuteTextFile("BKKNettSetup");
                            }
                            else if (cStartData.CustomerID == "1085")
                            {
                                this.ExecuteTextFile("DallenoEnergiSetup");
                            }
                            else if (cStartData.CustomerID == "20086")
                            {
                                this.ExecuteTextFile("IxbeVanSetup");
                            }
                            else if (cStartData.CustomerID == "20758")
                            {
                                this.ExecuteTextFile("MELTENEXProdSetup");
                            }
                            else if (cStartData.CustomerID == "1063")
                            {
                                this.ExecuteTextFile("TORVOTORSetup");
                            }
                            else if (cStartData.CustomerID == "20613")
                            {
                                this.ExecuteTextFile("PeltadorSetup");
                            }
                            else if (cStartData.CustomerID == "20162")
                            {
                                this.ExecuteTextFile("IxtenexNettSetup");
                            }
                            else if (cStartData.CustomerID == "20489")
                            {
                                this.ExecuteTextFile("BraterenSetup");
                            }
                            else if (cStartData.CustomerID == "2090")
                            {
                                this.ExecuteTextFile("TESetup");
                            }
                            else if (cStartData.CustomerID == "1123")
                            {
                                this.ExecuteTextFile("QuavonorSetup");
                            }
                            else if (cStartData.CustomerID == "21758")
                            {
                                this.ExecuteTextFile("SNAPSetup");
                            }
                            else if (cStartData.CustomerID == "2016")
                            {
                                this.ExecuteTextFile("GALVILORSetup");
                            }
                        }
                        if (this.b_updatesequences)
                        {
                            // Each line of isye_seq rebuilds one ID sequence from the current
                            // table data.
                            this.ExecuteSequenceFile("isye_seq");
                        }
                        if (this.b_updatedatase)
                        {
                            // Grants run after the schema and data steps, so the tables named in
                            // isy_roller_tabeller already exist.
                            this.ExecuteGrants();
                        }
                        try
                        {
                            // The five "?" placeholders are filled, in the same order, by the five
                            // NewParameterValue calls that follow.
                            string sql = "insert into dbupdatelog (dato_oppdatert, gml_dbversjon, ny_dbversjon, appversjon, updatetype) values (?, ?, ?, ?, ?)";

                            updateconn.NewInsertCommand(sql);
                            updateconn.NewParameterValue("Insert", "dato_oppdatert", "date", 0, DateTime.Now);
                            // The old version is the one cStartData holds for the database. The
                            // new version and appversjon are both the application version.
                            updateconn.NewParameterValue("Insert", "gml_dbversjon", "varchar2", 255, cStartData.JTDBVersion);
                            updateconn.NewParameterValue("Insert", "ny_dbversjon", "varchar2", 255, cStartData.JTAppVersion);
                            updateconn.NewParameterValue("Insert", "appversjon", "varchar2", 255, cStartData.JTAppVersion);
                            // The update type joins the active flags in this order. For example,
                            // all three flags give "DBKONFSEQ".
                            updateconn.NewParameterValue("Insert", "updatetype", "varchar2", 255, (b_updatedatase ? "DB" : "") + (b_updconfig ? "KONF" : "") + (b_updatesequences ? "SEQ" : ""));
                            int i_done = -1;
                            // The status is set before the throw. When the log insert fails, this
                            // text, not OK, therefore becomes the method's return value, while the
                            // catch adds only the fixed text "Update failed" to dt_errors.
                            s_status = updateconn.ExecuteInsertSQL(ref i_done);
                            if (s_status != "OK") throw new cDBException(s_status);
                        }
                        catch
                        {
                            this.AddErrorMessage("DBUPDATELOG", "Update failed");
                        }
                    }
                    else
                    {
                        s_status = cJTApplicationText.GetJTText("CANNOTUPDATEDEVELOPMENTDB");
                    }
                }
                else
                {
                    s_status = cJTApplicationText.GetJTText("NOTVALIDSYSPWD");
                }
            }
            catch (cDBException ex)
            {
                s_status = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            finally
            {
                // Both logs are written even after a failure, replacing jt_errors.xml and
                // jt_status.xml in the temp path.
                DataSet ds = new DataSet();
                ds.Tables.Add(dt_errors);
                ds.WriteXml(cStartData.JTTempPath + "\\jt_errors.xml");
                ds.Dispose();
                ds = null;
                ds = new DataSet();
                ds.Tables.Add(dt_status);
                ds.WriteXml(cStartData.JTTempPath + "\\jt_status.xml");
                ds.Dispose();
            }

            return s_status;
        }

        /// <summary>
        /// The sequence is named TABLE__COLUMN and restarts one above the largest value in the
        /// column. For a LEAOUT table the matching LEALOG table is also checked. For example,
        /// maxima of 40 and 55 give a start of 56.
        /// </summary>
        private void CreateIDSequences(string s_table, string s_column)
        {
            string s_status = "OK";
            try
            {
                // An empty table or column name creates nothing, which is how blank lines in the
                // sequence file end up skipped.
                if (s_table.Length > 0 && s_column.Length > 0)
                {
                    string sql = "";
                    string s_sequence = s_table + "__" + s_column;
                    int i_maxpresent = 0;
                    int i_maxfound = 0;
                    try
                    {
                        updateconn.NextSequenceId(ref i_maxpresent, s_sequence);
                    }
                    catch
                    {
                        i_maxpresent = 0;
                    }
                    int i = 0;
                    try
                    {
                        // StartsWith is case-sensitive, so only table names written in upper case
                        // in the sequence file get the extra LEALOG check.
                        if (s_table.StartsWith("LEAOUT"))
                        {
                            try
                            {
                                // The LEALOG name is made by replacing LEAOUT in the table name,
                                // so LEAOUT_X gives LEALOG_X. If this read throws, its maximum
                                // counts as 0.
                                updateconn.GetInteger("select max(" + s_column + ") from " + s_table.Replace("LEAOUT", "LEALOG"), ref i);
                            }
                            catch
                            {
                                i = 0;
                            }
                        }
                        // An exception on this read sets the maximum to 0. The sequence then
                        // starts at 1 unless the LEALOG maximum is higher.
                        updateconn.GetInteger("select max(" + s_column + ") from " + s_table, ref i_maxfound);
                    }
                    catch
                    {
                        i_maxfound = 0;
                    }
                    if (i > i_maxfound)
                    {
                        i_maxfound = i;
                    }
                    i_maxfound++;
                    // Sletter evt eksisterende sequence
                    sql = "DROP SEQUENCE " + s_sequence;
                    // Each status here is overwritten by the next statement, so all five steps run
                    // in turn and their outcomes appear only in the logs that ExecuteDDL writes.
                    s_status = this.ExecuteDDL(sql, "CreateIDSequences");
                    // Lager ny Sequence
                    sql = "CREATE SEQUENCE " + s_sequence + " INCREMENT BY 1 START WITH " + i_maxfound.ToString() + " MAXVALUE 99999999 MINVALUE 1 NOCYCLE CACHE 20";
                    // The sequence steps by 1, stops at 99999999 and does not cycle.
                    s_status = this.ExecuteDDL(sql, "CreateIDSequences");
                    // Gir tilgang for JT_HJELP
                    sql = "GRANT SELECT ON " + s_sequence + " TO JT_HJELP";
                    s_status = this.ExecuteDDL(sql, "CreateIDSequences");
                    // Sletter evt eksisterende public synonym
                    sql = "DROP PUBLIC SYNONYM " + s_sequence;
                    s_status = this.ExecuteDDL(sql, "CreateIDSequences");
                    // Lager nytt public synonym
                    sql = "CREATE PUBLIC SYNONYM " + s_sequence + " FOR " + cStartData.DBOwner.ToUpper() + "." + s_sequence;
                    // The synonym points at the sequence under cStartData.DBOwner. On Access and
                    // SQL Server the grant and synonym statements translate to empty text and are
                    // skipped.
                    s_status = this.ExecuteDDL(sql, "CreateIDSequences");
                }
            }
            catch (cDBException ex)
            {
                this.AddErrorMessage("CreateIDSequences", ex.JTMessage);
            }
            catch (Exception ex)
            {
                this.AddErrorMessage("CreateIDSequences", ex.Message);
            }
        }

        /// <summary>
        /// Each line holds "TABLE" or "TABLE COLUMN". When no column is given, it defaults to
        /// TABLE_ID.
        /// </summary>
        public void ExecuteSequenceFile(string s_filename)
        {
            try
            {
                if (this.dbs == null)
                {
                    this.dbs = new DBScripts();
                }
                // A newline is appended so that the last line is read even when the file does not
                // end with one.
                string seqs = this.dbs.GetTextFile(s_filename) + '\n';
                int i = seqs.IndexOf('\n');
                while (i > -1 && seqs.Length > 0)
                {
                    i = seqs.IndexOf('\n');
                    if (i > -1)
                    {
                        string seq = seqs.Substring(0, i);
                        try
                        {
                            seqs = seqs.Substring(i + 1);
                        }
                        catch
                        {
                            seqs = "";
                        }
                        seq = seq.Trim();
                        string s_table = seq;
                        string s_column = "";
                        // The line is split at its first space. "ORDERS ORDER_NO" gives table
                        // ORDERS and column ORDER_NO, while "ORDERS" alone gives column ORDERS_ID.
                        if (seq.Contains(" "))
                        {
                            s_table = seq.Substring(0, seq.IndexOf(" "));
                            s_column = seq.Substring(seq.IndexOf(" ") + 1);
                        }
                        if (s_column.Length == 0)
                        {
                            s_column = s_table + "_ID";
                        }
                        // CreateIDSequences logs its own errors, so one bad line does not stop the
                        // rest of the file.
                        this.CreateIDSequences(s_table, s_column);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only an error outside CreateIDSequences, such as a failed file read, ends the
                // loop and is logged here.
                this.AddErrorMessage("ExecuteSequenceFile", ex.Message);
            }
        }

        public void ExecuteGrants()
        {
            string s_status = "OK";
            try
            {
                // The grant definitions are read from isy_roller_tabeller, ordered by table name.
                DataTable grants = HelpClasses.CreateDataTable("isy_roller_tabeller");
                updateconn.GetDataTable(ref grants, "select * from isy_roller_tabeller order by tabell_navn");
                string sql;
                foreach (DataRow dr in grants.Rows)
                {
                    // The literal text "NULL" in felt_navn marks a grant on the whole table. Any
                    // other value grants on that column only.
                    if (dr["felt_navn"].ToString() == "NULL")
                    {
                        // For example rettighet SELECT, tabell_navn T and rolle_navn R give "GRANT
                        // SELECT ON T TO R". A felt_navn of C instead gives "GRANT SELECT (C) ON T
                        // TO R".
                        sql = "GRANT " + dr["rettighet"].ToString() + " ON " + dr["tabell_navn"].ToString() + " TO " + dr["rolle_navn"].ToString();
                        // Each grant goes through ExecuteDDL, so it is logged, and on Access or
                        // SQL Server it translates to empty text and is skipped.
                        s_status = this.ExecuteDDL(sql, "ExecuteGrants");
                    }
                    else
                    {
                        sql = "GRANT " + dr["rettighet"].ToString() + " (" + dr["felt_navn"].ToString() + ") ON " + dr["tabell_navn"].ToString() + " TO " + dr["rolle_navn"].ToString();
                        s_status = this.ExecuteDDL(sql, "ExecuteGrants");
                    }
                }
            }
            catch (Exception ex)
            {
                this.AddErrorMessage("ExecuteSequenceFile", ex.Message);
            }
        }

        /// <summary>
        /// IMAGE_SEQ and DOCUMENT_SEQ are recreated only when the stored data has reached the
        /// current sequence value, and then they start one above the largest value.
        /// </summary>
        private void UpdateSequences()
        {
            string s_status = "OK";
            try
            {
                string sql = "";
                int i_maxpresent = 0;
                int i_maxfound = 0;
                #region IMAGE_SEQ
                // NextSequenceId fills i_maxpresent for the IMAGE sequence. For example, with 120
                // there and a maximum of 130 in image_org, the sequence is rebuilt to start at
                // 131. With a maximum of 100 it is left alone.
                s_status = updateconn.NextSequenceId(ref i_maxpresent, "IMAGE");
                if (s_status != "OK") throw new cDBException(s_status);
                // The name of the image id column comes from cStartData.ImageFieldName.
                s_status = updateconn.GetInteger("select max(" + cStartData.ImageFieldName + ") from image_org", ref i_maxfound);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_maxfound >= i_maxpresent)
                {
                    i_maxfound = i_maxfound + 1;
                    // Sletter evt eksisterende IMAGE_SEQ
                    sql = "DROP SEQUENCE IMAGE_SEQ";
                    // As in CreateIDSequences, each status is overwritten by the next statement.
                    // The drop, create, grant and synonym steps all run, and only the logs show
                    // which of them failed.
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Lager ny IMAGE_SEQ
                    sql = "CREATE SEQUENCE IMAGE_SEQ INCREMENT BY 1 START WITH " + i_maxfound.ToString() + " MAXVALUE 99999999 MINVALUE 1 NOCYCLE CACHE 20";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Gir tilgang for JT_HJELP
                    sql = "GRANT SELECT ON IMAGE_SEQ TO JT_HJELP";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Sletter evt eksisterende IMAGE_SEQ public synonym
                    sql = "DROP PUBLIC SYNONYM IMAGE_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Lager ny IMAGE_SEQ public synonym
                    sql = "CREATE PUBLIC SYNONYM IMAGE_SEQ FOR " + cStartData.DBOwner.ToUpper() + ".IMAGE_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                }
                #endregion

                #region DOCUMENT_SEQ
                s_status = updateconn.NextSequenceId(ref i_maxpresent, "DOCUMENT");
                if (s_status != "OK") throw new cDBException(s_status);
                // Documents follow the same rule: the largest document number is compared with the
                // current DOCUMENT value.
                s_status = updateconn.GetInteger("select max(document) from documents", ref i_maxfound);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_maxfound >= i_maxpresent)
                {
                    i_maxfound = i_maxfound + 1;
                    // Sletter evt eksisterende DOCUMENT_SEQ
                    sql = "DROP SEQUENCE DOCUMENT_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Lager ny DOCUMENT_SEQ
                    sql = "CREATE SEQUENCE DOCUMENT_SEQ INCREMENT BY 1 START WITH " + i_maxfound.ToString() + " MAXVALUE 99999999 MINVALUE 1 NOCYCLE CACHE 20";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Gir tilgang for JT_HJELP
                    sql = "GRANT SELECT ON DOCUMENT_SEQ TO JT_HJELP";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Sletter evt eksisterende DOCUMENT_SEQ public synonym
                    sql = "DROP PUBLIC SYNONYM DOCUMENT_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Lager ny DOCUMENT_SEQ public synonym
                    sql = "CREATE PUBLIC SYNONYM DOCUMENT_SEQ FOR " + cStartData.DBOwner.ToUpper() + ".DOCUMENT_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                }
                #endregion

                #region OBJID_SEQ
                // The OBJECT value is read first, and the tables are then scanned for the lowest
                // id.
                s_status = updateconn.NextSequenceId(ref i_maxpresent, "OBJECT");
                if (s_status != "OK") throw new cDBException(s_status);
                // Object ids count downward from 0. Starting at 0 means the minimum used is never
                // positive. The sequence is recreated when that minimum is at or below the current
                // value, and it starts one lower. For example, a minimum of -500 gives a start of
                // -501.
                i_maxfound = 0;
                int i_temp = 0;
                // Eight tables are read, and each lower value found replaces the one kept in
                // i_maxfound.
                s_status = updateconn.GetInteger("select min(objid) from utstyr", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from t24jobb_historikk", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from t29jobb_spesifikasjon", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from t243individ", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from t160tilstander", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from t119feil", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from t110dok_dokument", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                s_status = updateconn.GetInteger("select min(objectid) from objekter", ref i_temp);
                if (s_status != "OK") throw new cDBException(s_status);
                if (i_temp < i_maxfound) i_maxfound = i_temp;
                // A failing read aborts the remaining sequence work. The error is not added to
                // dt_errors.
                if (i_maxfound <= i_maxpresent)
                {
                    // Because the sequence counts down, moving one lower gives a start below every
                    // id already in use.
                    i_maxfound = i_maxfound - 1;
                    // Sletter evt eksisterende OBJID_SEQ
                    sql = "DROP SEQUENCE OBJID_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Lager ny OBJID_SEQ
                    sql = "CREATE SEQUENCE OBJID_SEQ INCREMENT BY -1 START WITH " + i_maxfound.ToString() + " NOMAXVALUE MINVALUE -9999999999999999 NOCYCLE NOCACHE";
                    // The sequence counts down by one and has no cache.
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Gir tilgang for JT_HJELP
                    sql = "GRANT SELECT ON OBJID_SEQ TO JT_HJELP";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Sletter evt eksisterende OBJID_SEQ public synonym
                    sql = "DROP PUBLIC SYNONYM OBJID_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                    // Lager ny OBJID_SEQ public synonym
                    sql = "CREATE PUBLIC SYNONYM OBJID_SEQ FOR " + cStartData.DBOwner.ToUpper() + ".OBJID_SEQ";
                    s_status = this.ExecuteDDL(sql, "UpdateSequences");
                }
                #endregion

            }
            catch (cDBException ex)
            {
                s_status = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
        }

        /// <summary>
        /// The file names written here are the same as those of the embedded references that
        /// CompareDatabases and UpdateSetup read. Errors are ignored and "OK" is always returned.
        /// </summary>
        public string WriteDBDefToXML(string s_filename)
        {
            // s_filename is used as a folder, and both files are written inside it.
            try
            {
                DataSet ds = this.GetDBDef();
                // WriteSchema stores the column types with the data, so ReadXml with ReadSchema
                // can restore them later.
                ds.WriteXml(s_filename + "\\isydravoriadb.xml", XmlWriteMode.WriteSchema);
                DataSet ds2 = this.GetSetupData("GetSTD");
                // The setup reference holds only the standard rows, read with GetSTD.
                ds2.WriteXml(s_filename + "\\isydravoriasetup.xml", XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
            }
            return "OK";
        }

        public string CheckDBDef(string s_filename)
        {
            // Here s_filename is a full file path, and the definition is written without its
            // schema.
            DataSet ds = this.GetDBDef();
            ds.WriteXml(s_filename);
            return "OK";
        }

        /// <summary>
        /// The first result is cached for the lifetime of the object, failures included. The result
        /// is "OK" only when jt_kunde has exactly one row. If the connection status is not OK, the
        /// check returns that status without reading the table.
        /// </summary>
        public string CheckNewDB()
        {
            // Failures are cached too. A database that gains its customer row later is still
            // reported as missing until a new object is made.
            if (this.s_newdbcheck == null || this.s_newdbcheck.Length == 0)
            {
                string s_status = "OK";
                DataSet ds = new DataSet();
                try
                {
                    if (updateconn.DBStatus() == "OK")
                    {
                        s_status = updateconn.GetDataSet(ref ds, "jt_kunde", "select kundenr, navn from jt_kunde");
                        if (s_status != "OK") throw new cDBException(s_status);
                        // Zero rows and more than one row both give the MISSINGCUSTINFO text.
                        if (ds.Tables["jt_kunde"] != null && ds.Tables["jt_kunde"].Rows.Count == 1)
                        {
                            s_status = "OK";
                        }
                        else
                        {
                            s_status = cJTApplicationText.GetJTText("MISSINGCUSTINFO");
                        }
                    }
                    else
                    {
                        s_status = updateconn.DBStatus();
                    }
                }
                catch (cDBException ex)
                {
                    s_status = ex.JTMessage;
                }
                catch (Exception ex)
                {
                    s_status = ex.Message;
                }
                this.s_newdbcheck = s_status;
                return this.s_newdbcheck;
            }
            else
            {
                return this.s_newdbcheck;
            }
        }

        /// <summary>
        /// Returns true when the owner name matches the user, ignoring case. Every exception is
        /// swallowed and gives false.
        /// </summary>
        public Boolean CheckValidDBOwner(string s_user)
        {
            Boolean b_return = false;
            try
            {
                // s_dbowner is never empty after construction, so the owner is read from
                // jtparameters only when it has been cleared. The comparison with the user ignores
                // case.
                if (this.s_dbowner == null || this.s_dbowner.Length == 0)
                {
                    if (this.CheckNewDB() == "OK")
                    {
                        // The owner is read from the DBOwner parameter. An empty result falls back
                        // to the default owner name.
                        s_dbowner = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = 'DBOwner'").ToString();
                        if (this.s_dbowner == null || this.s_dbowner.Length == 0)
                        {
                            s_dbowner = "dravoria";
                        }
                    }
                    else
                    {
                        // When the database has no valid customer row, the user becomes the owner,
                        // so the check then passes for that user.
                        s_dbowner = s_user;
                    }
                }
                // A null user throws here. The exception is swallowed and the method returns
                // false.
                if (s_dbowner.ToLower() == s_user.ToLower())
                {
                    b_return = true;
                }
            }
            catch (cDBException ex)
            {
            }
            catch (Exception ex)
            {
            }

            return b_return;
        }

        /// <summary>
        /// Every table carries a nokkel column built from its identifying fields. CheckTables
        /// matches objects between the current and the reference database by this column alone.
        /// </summary>
        private DataSet GetDBDef()
        {
            DataSet ds = new DataSet();
            string s_status = "OK";
            try
            {
                // These reads use Oracle's dba_ dictionary views, so they need an Oracle login
                // that is allowed to read them. The first failure is logged, and the tables read
                // up to that point are returned.
                if (updateconn.DBStatus() == "OK")
                {
                    // The owner is upper-cased because Oracle stores unquoted names in upper case.
                    s_status = updateconn.GetDataSet(ref ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                    // For example table T with column C of type NUMBER, length 22, precision 10
                    // and scale 2 gives the key "TCNUMBER22102". A change in any of these values
                    // gives a new key, so the column then shows as missing on both sides.
                    s_status = updateconn.GetDataSet(ref ds, "dba_tab_columns", "select table_name || column_name || data_type || to_char(data_length) || to_char(nvl(data_precision,0)) || to_char(nvl(data_scale,0)) as nokkel, table_name, column_name, data_type, data_length, data_precision, data_scale from dba_tab_columns where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1, 2");
                    if (s_status != "OK") throw new cDBException(s_status);
                    // Names that start with SYS are left out because Oracle generates them
                    // separately in each database, so they would never match the reference.
                    s_status = updateconn.GetDataSet(ref ds, "dba_constraints", "select table_name || constraint_name as nokkel, table_name, constraint_name, constraint_type from dba_constraints where owner = '" + cStartData.DBOwner.ToUpper() + "' and constraint_name not like 'SYS%' order by 1, 2");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_cons_columns", "select table_name || constraint_name || column_name as nokkel, table_name, constraint_name, column_name from dba_cons_columns where owner = '" + cStartData.DBOwner.ToUpper() + "' and constraint_name not like 'SYS%' order by 1, 2, 3");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_indexes", "select table_name || index_name as nokkel, table_name, index_name, index_type from dba_indexes where owner = '" + cStartData.DBOwner.ToUpper() + "' and index_name not like 'SYS%' order by 1, 2");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_ind_columns", "select table_name || index_name || column_name as nokkel, table_name, index_name, column_name from dba_ind_columns where index_owner = '" + cStartData.DBOwner.ToUpper() + "' and index_name not like 'SYS%' order by 1, 2, 3");
                    if (s_status != "OK") throw new cDBException(s_status);
                    // Roles and role grants are limited to names that start with JT_.
                    s_status = updateconn.GetDataSet(ref ds, "dba_roles", "select role as nokkel, role from dba_roles where role like 'JT_%' order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_role_privs", "select grantee || granted_role as nokkel, grantee, granted_role, admin_option, default_role from dba_role_privs where grantee like 'JT_%' and granted_role like 'JT_%' order by 1, 2");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_col_privs", "select grantee || table_name || column_name || grantor || privilege as nokkel, grantee, table_name, column_name, grantor, privilege, grantable from dba_col_privs where grantee like 'JT_%' order by 1, 2, 3, 4, 5");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_tab_privs", "select grantee || table_name || grantor || privilege as nokkel, grantee, table_name, grantor, privilege, grantable from dba_tab_privs where grantee like 'JT_%' order by 1, 2, 3, 4");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_views", "select view_name as nokkel, view_name from dba_views where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_sequences", "select sequence_name as nokkel, sequence_name from dba_sequences where sequence_owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_synonyms", "select synonym_name as nokkel, synonym_name from dba_synonyms where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                    s_status = updateconn.GetDataSet(ref ds, "dba_triggers", "select table_name || trigger_name as nokkel, table_name, trigger_name, trigger_type from dba_triggers where owner = '" + cStartData.DBOwner.ToUpper() + "' order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                    // Only functions, procedures and packages are read, selected by their
                    // object_type text.
                    s_status = updateconn.GetDataSet(ref ds, "dba_objects", "select object_name || object_type as nokkel, object_name, object_type from dba_objects where owner = '" + cStartData.DBOwner.ToUpper() + "' and (object_type = 'FUNCTION' or object_type = 'PROCEDURE' or object_type = 'PACKAGE' or object_type = 'PACKEAGE_BODY') order by 1");
                    if (s_status != "OK") throw new cDBException(s_status);
                }
                else
                {
                    // This status stays in the local variable. No error row is added, and an empty
                    // DataSet is returned.
                    s_status = cJTApplicationText.GetJTText("WRONGPWD");
                }
            }
            catch (cDBException ex)
            {
                this.AddErrorMessage("GetDBDef", s_status);
            }
            catch (Exception ex)
            {
                this.AddErrorMessage("GetDBDef", s_status);
            }
            return ds;
        }

        public void GetErrorMessage(string s_tab, DataRow dr, Boolean b_master, ref DataTable dt_result)
        {
            // dt_result must have the columns ViewName, ObjectName and ErrorText, as
            // CompareDatabases creates them. For example a dba_tables row with b_master true gives
            // "Table does not exist in database".
            DataRow dr_new = dt_result.NewRow();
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
                dr_new["ErrorText"] = dr_new["ErrorText"].ToString() + "in database";
            }
            else
            {
                dr_new["ErrorText"] = dr_new["ErrorText"].ToString() + "in default database";
            }
            dt_result.Rows.Add(dr_new);
        }

        /// <summary>
        /// A key that appears more than once in one table makes Hashtable.Add throw. Rows found
        /// only here are reported as missing in the default database, and reference rows missing
        /// here are reported as missing in the database.
        /// </summary>
        public void CheckTables(string s_tab, DataSet ds_this, DataSet ds_master, ref DataTable dt_result)
        {
            Hashtable ds_master_Hashtable = new Hashtable();
            Hashtable this_Hashtable = new Hashtable();
            if (ds_master.Tables[s_tab] != null)
            {
                foreach (DataRow dr in ds_master.Tables[s_tab].Rows)
                {
                    // A duplicate key throws out of this method, and the catch in CompareDatabases
                    // then ends the whole comparison.
                    ds_master_Hashtable.Add(dr["nokkel"].ToString(), dr);
                }
            }
            if (ds_this.Tables[s_tab] != null)
            {
                foreach (DataRow dr in ds_this.Tables[s_tab].Rows)
                {
                    this_Hashtable.Add(dr["nokkel"].ToString(), dr);
                    // Rows in this database that have no reference match are reported as soon as
                    // they are found.
                    if (!ds_master_Hashtable.ContainsKey(dr["nokkel"].ToString()))
                    {
                        // Lag melding om manglende
                        this.GetErrorMessage(s_tab, dr, false, ref dt_result);
                    }
                }
            }
            // Hashtable order does not follow the table order, so missing reference rows are
            // reported in no particular order.
            foreach (Object o in ds_master_Hashtable.Keys)
            {
                if (!this_Hashtable.ContainsKey(o))
                {
                    // Lag melding om manglende
                    this.GetErrorMessage(s_tab, (DataRow)ds_master_Hashtable[o], true, ref dt_result);
                }
            }
        }

        /// <summary>
        /// The schema and the setup data are each compared with the embedded reference. Differences
        /// are opened as an XML file. The method always returns "OK", and failures appear only in
        /// the error log.
        /// </summary>
        public string CompareDatabases()
        {
            this.dt_errors = null;
            this.dt_errors = new DataTable();
            dt_errors.Columns.Add("ScriptName", typeof(string));
            dt_errors.Columns.Add("ScriptCommand", typeof(string));
            dt_errors.Columns.Add("ErrorText", typeof(string));
            this.dt_status = new DataTable();
            dt_status.Columns.Add("ScriptName", typeof(string));
            dt_status.Columns.Add("ScriptCommand", typeof(string));
            dt_status.Columns.Add("ErrorText", typeof(string));

            string s_status = "OK";
            try
            {
                DataSet ds = new DataSet();
                // A failed read of jt_kunde ends the comparison before anything is compared.
                s_status = updateconn.GetDataSet(ref ds, "jt_kunde", TranslateSQL(objconfig.sel_jt_kunde));
                if (s_status != "OK") throw new cDBException(s_status);
                DataSet dsResult = new DataSet();
                DataTable dtResult = new DataTable();
                dtResult.Columns.Add("ViewName", typeof(string));
                dtResult.Columns.Add("ObjectName", typeof(string));
                dtResult.Columns.Add("ErrorText", typeof(string));
                dsResult.Tables.Add(dtResult);

                DataSet ds_this = GetDBDef();
                DataSet ds_master = new DataSet();
                this.dbs = new DBScripts();
                // The reference schema is the text named isydravoriadb, which is the same name
                // WriteDBDefToXML writes.
                byte[] utf32String = Encoding.GetEncoding("utf-32").GetBytes(this.dbs.GetTextFile("isydravoriadb"));
                MemoryStream ms = new MemoryStream(utf32String);
                ds_master.ReadXml(ms, System.Data.XmlReadMode.ReadSchema);

                foreach (DataTable dt in ds_master.Tables)
                {
                    // Only tables found in the reference are compared. A table that exists only in
                    // this database's definition is not reported.
                    this.CheckTables(dt.TableName, ds_this, ds_master, ref dtResult);
                }

                ds_this.Dispose();
                ds_this = null;
                ds_master.Dispose();
                ds_master = null;

                // The setup data is read with Get, while the reference holds only standard rows.
                // Non-standard rows in the database are therefore reported as missing in the
                // default database.
                ds_this = GetSetupData("Get");
                ds_master = new DataSet();
                utf32String = Encoding.GetEncoding("utf-32").GetBytes(this.dbs.GetTextFile("isydravoriasetup"));
                ms = new MemoryStream(utf32String);
                ds_master.ReadXml(ms, System.Data.XmlReadMode.ReadSchema);

                foreach (DataTable dt in ds_master.Tables)
                {
                    this.CheckTables(dt.TableName, ds_this, ds_master, ref dtResult);
                }


                if (dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                {
                    // Process.Start opens the file with the program that Windows associates with
                    // .xml files.
                    dsResult.WriteXml(cStartData.JTTempPath + "\\isydravoriadbresult.xml");
                    Process.Start(cStartData.JTTempPath + "\\isydravoriadbresult.xml");
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetJTText("DBUPDATED"));
                }
                DataSet ds2;
                ds2 = null;
                // Unlike the update methods, this method writes the logs only when they hold rows.
                if (dt_errors != null && dt_errors.Rows.Count > 0)
                {
                    ds2 = new DataSet();
                    ds2.Tables.Add(dt_errors);
                    ds2.WriteXml(cStartData.JTTempPath + "\\jt_errors.xml");
                    ds2.Dispose();
                    ds2 = null;
                }
                if (dt_status != null && dt_status.Rows.Count > 0)
                {
                    ds2 = new DataSet();
                    ds2.Tables.Add(dt_status);
                    ds2.WriteXml(cStartData.JTTempPath + "\\jt_status.xml");
                }
            }
            catch (Exception ex)
            {
                this.AddErrorMessage("UpdateSetup", s_status);
            }
            return "OK";
        }

        private string ExecuteDDL(string s_ddl_in, string s_filename)
        {
            string s_status = "OK";
            // The statement is translated before execution. A translation that returns an empty
            // string, such as GRANT or synonym commands on Access or SQL Server, is skipped: it is
            // neither executed nor logged.
            string s_ddl = this.TranslateSQL(s_ddl_in);
            try
            {
                if (s_ddl.Length > 0)
                {
                    // A script line starting with runjtcode calls C# update code instead of SQL.
                    // The text after the first nine characters is passed on as the code name.
                    if (s_ddl.ToLower().IndexOf("runjtcode") > -1)
                    {
                        // The name is taken from the untranslated text, so upper-casing does not
                        // change it. It must follow runjtcode with no space between them:
                        // "runjtcodeOppdaterindeksforbudsjett" selects the budget renumbering,
                        // while a space would leave a leading blank that matches nothing. This
                        // path is not logged, and s_status stays OK.
                        this.RunDravoRiaUpdateCode(s_ddl_in.Trim().Substring(9));
                    }
                    else
                    {
                        try
                        {
                            // Execute command
                            int i_done = 0;
                            updateconn.NewNonQueryCommand(s_ddl);
                            s_status = updateconn.ExecuteNonQuerySQL(ref i_done);
                            if (s_status != "OK") throw new cDBException(s_status);
                        }
                        catch (cDBException ex)
                        {
                            s_status = ex.JTMessage;
                        }
                        catch (Exception ex)
                        {
                            s_status = ex.Message;
                        }
                        finally
                        {
                            // Every executed statement is logged to dt_status with its outcome,
                            // whether it succeeded or failed.
                            DataRow dr_new = dt_status.NewRow();
                            dr_new["ScriptName"] = s_filename;
                            dr_new["ScriptCommand"] = s_ddl;
                            dr_new["ErrorText"] = s_status;
                            dt_status.Rows.Add(dr_new);
                            if (s_status != "OK")
                            {
                                // These provider messages are accepted as harmless so that the
                                // scripts can run again over an existing schema. Any other failure
                                // goes to dt_errors.
                                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                                {
                                    // Provider messages are matched as substrings of their English
                                    // text. Any text not in this list goes to dt_errors.
                                    string s_error = s_status;
                                    if (s_error.IndexOf("already exists") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("There is no field named ") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("No value given for one or more required parameters") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("There is no field named") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("Column names in each table must be unique") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("There is already an object named") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("ALTER TABLE DROP COLUMN failed because column") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("already has a primary key defined on it") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("Invalid column name") > -1)
                                    {

                                    }
                                    else if (s_error.IndexOf("Violation of PRIMARY KEY constraint") > -1)
                                    {

                                    }
                                    else
                                    {
                                        dr_new = dt_errors.NewRow();
                                        dr_new["ScriptName"] = s_filename;
                                        dr_new["ScriptCommand"] = s_ddl;
                                        dr_new["ErrorText"] = s_status;
                                        dt_errors.Rows.Add(dr_new);
                                    }
                                }
                                else
                                {
                                    string s_error = s_status;
                                    // Oracle messages are cut to their nine-character code, for
                                    // example "ORA-00955", before the codes below are matched.
                                    if (s_status.Length > 4 && s_status.Substring(0, 4).ToLower() == "ora-")
                                    {
                                        if (s_status.Length > 4) s_error = s_status.Substring(0, 9);
                                    }
                                    s_error = FDVSQL.cJTDBUpdate.OracleErrorCode(s_error);
                                    // Some codes are accepted only with matching statement text.
                                    // ORA-04043 is accepted only for statements that start with
                                    // drop, ORA-00904 only for drop column or for text containing
                                    // "_no = ", and ORA-02443 only for drop constraint.
                                    if (s_error.ToUpper() == "ORA-01921")
                                    {
                                        // Role already exists
                                    }
                                    else if (s_error.ToUpper() == "ORA-01430")
                                    {
                                        // Column already exists (ALTER)
                                    }
                                    else if (s_error.ToUpper() == "ORA-01418")
                                    {
                                        // Index can not be dropped because it does not exist
                                    }
                                    else if (s_error.ToUpper() == "ORA-01442")
                                    {
                                        // Column to modify is already of the new type (cannot change NUMBER to NUMBER)
                                    }
                                    else if (s_error.ToUpper() == "ORA-01432")
                                    {
                                        //Public synonym does not exist
                                    }
                                    else if (s_error.ToUpper() == "ORA-01451")
                                    {
                                        //Column is already NULL for modify
                                    }
                                    else if (s_error.ToUpper() == "ORA-00955")
                                    {
                                        // Table, synonym or sequence does already exist
                                    }
                                    else if (s_error.ToUpper() == "ORA-02260")
                                    {
                                        // Primary key already exists
                                    }
                                    else if (s_error.ToUpper() == "ORA-02275")
                                    {
                                        // Reference to this primary key already exist
                                    }
                                    else if (s_error.ToUpper() == "ORA-02261")
                                    {
                                        // Such unique or primary key already exist 
                                    }
                                    else if (s_error.ToUpper() == "ORA-04043" && s_ddl.Length > 4 && s_ddl.Substring(0, 4).ToLower() == "drop")
                                    {
                                        // Udefinert objekt kan ikke slettes
                                    }
                                    else if (s_error.ToUpper() == "ORA-00904" && s_ddl.ToLower().IndexOf("_no = ") > -1)
                                    {
                                        // One colums are no valid
                                    }
                                    else if (s_error.ToUpper() == "ORA-00904" && s_ddl.ToLower().IndexOf("drop column") > -1)
                                    {
                                        // cannot drop not existing columns
                                    }
                                    else if (s_error.ToUpper() == "ORA-02443" && s_ddl.ToLower().IndexOf("drop constraint") > -1)
                                    {
                                        // cannot drop not existing constraints
                                    }
                                    else if (s_error.ToUpper() == "ORA-00001")
                                    {
                                        // unique constraint violated
                                    }
                                    else
                                    {
                                        dr_new = dt_errors.NewRow();
                                    dr_new["ScriptName"] = s_filename;
                                    dr_new["ScriptCommand"] = s_ddl;
                                    dr_new["ErrorText"] = s_status;
                                    dt_errors.Rows.Add(dr_new);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception outside the inner block only sets the returned status and is not
                // written to either log.
                s_status = ex.Message;
            }
            return s_status;
        }


        public void ExecuteTextFile(string s_filename)
        {
            try
            {
                if (this.dbs == null)
                {
                    this.dbs = new DBScripts();
                }
                // A newline is appended so the last line of the script is read even when the file
                // does not end with one.
                string ddl = this.dbs.GetTextFile(s_filename) + '\n';
                // s_ddl collects the current statement. b_stmt marks a plain statement, and
                // b_package marks a package or anonymous block whose end is found through
                // s_packname.
                string s_ddl = "";
                Boolean b_package = false;
                Boolean b_stmt = false;
                string s_packname = "";
                int i = ddl.IndexOf('\n');
                while (i > -1 && ddl.Length > 0)
                {
                    // Each pass cuts the first line off ddl, and the loop ends when no newline is
                    // left.
                    i = ddl.IndexOf('\n');
                    if (i > -1)
                    {
                        string s_line = ddl.Substring(0, i);
                        try
                        {
                            ddl = ddl.Substring(i + 1);
                        }
                        catch
                        {
                            ddl = "";
                        }
                        // Trimming lets the keyword checks below test position 0 even for indented
                        // lines.
                        s_line = s_line.Trim();
                        // Owner names in script text are rewritten before the line is parsed, so
                        // grants, synonyms and quoted owner values point at the configured owner.
                        // Only the exact spellings listed here are replaced.
                        if (this.s_dbowner.ToUpper() != "DRAVORIA")
                        {
                            s_line = s_line.Replace("'DRAVORIA'", "'" + this.s_dbowner.ToUpper() + "'");
                            s_line = s_line.Replace("FOR DRAVORIA.", "FOR " + this.s_dbowner.ToUpper()+".");
                            s_line = s_line.Replace("FOR dravoria.", "FOR " + this.s_dbowner.ToUpper()+".");
                            s_line = s_line.Replace("for dravoria.", "FOR " + this.s_dbowner.ToUpper()+".");
                            s_line = s_line.Replace("on dravoria.", "ON " + this.s_dbowner.ToUpper()+".");
                            s_line = s_line.Replace("ON dravoria.", "ON " + this.s_dbowner.ToUpper()+".");
                            s_line = s_line.Replace("ON DRAVORIA.", "ON " + this.s_dbowner.ToUpper() + ".");
                            // The lower-case 'dravoria' literal is replaced only on the line that
                            // sets the DBOwner parameter. Elsewhere that spelling is left as it
                            // is.
                            if (s_line.Contains("upper(parametername) = upper('DBOwner')"))
                            {
                                s_line = s_line.Replace("'dravoria'", "'" + this.s_dbowner.ToUpper() + "'");
                            }
                        }
                        // A statement that opens a package spec starts collecting lines and stays
                        // open until a line holds "end <name>;". The name is the text between
                        // "create package " (15 characters) and the space before "as". For
                        // example, "create package foo as" gives IndexOf("as") = 19 and a name
                        // length of 19 - 16 = 3, so the name is "foo".
                        if (s_line.Length > 13 && s_line.Substring(0, 14).ToLower() == "create package")
                        {
                            s_ddl = s_line;
                            b_package = true;
                            s_packname = s_line.ToLower().Substring(15, s_line.ToLower().IndexOf("as") - 16);
                        }
                        else if (s_line.Length > 29 && s_line.Substring(0, 30).ToLower() == "create or replace package body")
                        {
                            // For example "create or replace package body foo as" gives
                            // IndexOf("as") = 35 and a length of 35 - 32 = 3, so the name is foo.
                            s_ddl = s_line;
                            b_package = true;
                            s_packname = s_line.ToLower().Substring(31, s_line.ToLower().IndexOf("as") - 32);
                        }
                        else if ((s_line == "declare" || (s_line.Length > 7 && s_line.Substring(0, 8).ToLower() == "declare ")) && !b_package)
                        {
                            // An anonymous block has no name, so it ends at the first line that
                            // holds "end;".
                            s_ddl = s_line;
                            b_package = true;
                            s_packname = "";
                        }
                        else if (s_line.Length > 4 && s_line.Substring(0, 5).ToLower() == "drop " && !b_package)
                        {
                            // Each keyword is checked with its trailing space, so a line that
                            // starts with "dropped" does not start a statement. Inside a package
                            // or block these keywords are ignored, so PL/SQL lines that start with
                            // update or insert stay part of the block.
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 6 && s_line.Substring(0, 7).ToLower() == "create " && !b_package)
                        {
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 5 && s_line.Substring(0, 6).ToLower() == "alter " && !b_package)
                        {
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 5 && s_line.Substring(0, 6).ToLower() == "grant " && !b_package)
                        {
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 6 && s_line.Substring(0, 7).ToLower() == "update " && !b_package)
                        {
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 6 && s_line.Substring(0, 7).ToLower() == "insert " && !b_package)
                        {
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 6 && s_line.Substring(0, 7).ToLower() == "delete " && !b_package)
                        {
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else if (s_line.Length > 8 && s_line.Substring(0, 9).ToLower() == "runjtcode" && !b_package)
                        {
                            // runjtcode is checked without a trailing space because the code name
                            // follows it directly.
                            s_ddl = s_line;
                            b_stmt = true;
                        }
                        else
                        {
                            // Lines that start no statement are joined to the open one with a
                            // single space, so a statement keeps no line breaks.
                            s_ddl = s_ddl + " " + s_line;
                        }
                        string s_status;
                        // The first line of a statement is checked as well, so a one-line
                        // statement runs at once. For example "drop table x;" sets b_stmt, holds
                        // ";", and "drop table x" is executed.
                        if (b_stmt)
                        {
                            // A plain statement ends on the first line holding ";" or "/",
                            // wherever it sits in that line. The last character of the gathered
                            // text is then cut off on the assumption that it is the terminator, so
                            // the terminator has to be the final character of that line.
                            if (s_line.IndexOf(";") > -1 || s_line.IndexOf("/") > -1)
                            {
                                s_ddl = s_ddl.Substring(0, s_ddl.Length - 1);
                                s_status = this.ExecuteDDL(s_ddl, s_filename);
                                b_stmt = false;
                                // Both flags are cleared so that the next keyword line starts a
                                // new statement. Lines outside any statement are joined to the
                                // finished text and dropped when the next statement replaces it.
                                b_package = false;
                            }
                        }
                        // A package or block is sent whole, terminators included, because PL/SQL
                        // needs its inner semicolons.
                        if (b_package)
                        {
                            // For a package named foo, the block ends on a line that holds "end
                            // foo;".
                            if (s_line.ToLower().IndexOf("end " + s_packname.ToLower() + ";") > -1 || (s_packname.Length == 0 && s_line.ToLower().IndexOf("end;") > -1))
                            {
                                s_status = this.ExecuteDDL(s_ddl, s_filename);
                                b_stmt = false;
                                b_package = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the rest of the file. Later statements are not run, and only
                // this message is logged.
                this.AddErrorMessage("ExecuteTextFile", ex.Message);
            }
        }

        /// <summary>
        /// The connection is closed and released once; further calls do nothing.
        /// </summary>
        public void Dispose()
        {
            // Afterwards updateconn is null, so the object must not be used again.
            if (this.updateconn != null)
            {
                this.updateconn.CloseDB();
                this.updateconn.Dispose();
                this.updateconn = null;
            }
        }

    }




}
