/*
 * Builds form, list, tab, menu-tree and toolbar definitions for ISYE navigation nodes. It reads an
 * Access configuration file (s_db + configuration name + ".mdb") and adds synthesized rows to
 * DataSets. Several loaders first query one of the application's own layout tables through conn
 * with an 'ISYEDUMMY' filter, which creates the target table in ds with the selected columns. They
 * then read the fsnav_* tables of the configuration file and append one row per configured node,
 * field or tool, taking texts from GetCaption. s_db is assigned only in GetRootNodes, and
 * GetRootNodes also calls FetchConfig, which caches per-node settings in the two static
 * hashtables; until it has run, every method that checks s_db skips the configuration file. The
 * string-returning loaders return "OK" or a caught exception's message, while GetCaption,
 * GetParentToRoot and FetchConfig keep their errors to themselves.
 */
using System;
using System.Collections;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public class cISYEReadConfig
    {
        /// <summary>
        /// Path prefix of the Access configuration files. Each connection appends a configuration
        /// name and ".mdb" with no separator, so "ABC" opens s_db + "ABC.mdb". While it is empty,
        /// the methods that test its length open no configuration file and add no configured rows.
        /// </summary>
        public static string s_db = "";
        /// <summary>
        /// Cache filled by FetchConfig. The key is "isye" + fsnav_node_id and the value is the
        /// boxed isyeconfig for that node. It is created lazily inside FetchConfig's row loop, so
        /// it stays null until some fetched category has at least one child node.
        /// </summary>
        public static Hashtable ht_isyeconfig;
        /// <summary>
        /// Maps each parent category FetchConfig has handled to an ArrayList of its child node ids.
        /// A category present here is never read again, even when its list is empty.
        /// </summary>
        public static Hashtable ht_isyeconfigfetched;

        /// <summary>
        /// Settings of one navigation node as cached by FetchConfig, copied as strings from a
        /// joined fsnav_node / fsnav_node_parent row.
        /// </summary>
        public struct isyeconfig
        {
            public string fsnav_node_id;
            public string select_stmt;
            public string fmttxt_nmbr;
            public string caption;
            public string source_table;
            /// <summary>
            /// Key column found in the ISYE database for PK_ plus the upper-cased source table, or
            /// source_table + "_code" when that lookup yields nothing or throws.
            /// </summary>
            public string pkfield;
            /// <summary>
            /// Held with "isye" prepended to the configured icon name, the same form GetRootNodes
            /// and AddMenuItems give their icon columns.
            /// </summary>
            public string icon;
            public string detail;
            public string supress_class_level;
            /// <summary>
            /// Configuration name after FetchConfig has stripped any "ISYE" prefix, i.e. the name
            /// of the Access file the node was read from.
            /// </summary>
            public string s_isyedb;
        }

        public cISYEReadConfig()
        {
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' literal: "a'b" becomes
        /// "a''b", and null becomes an empty string. Every value spliced into a statement or
        /// DataTable.Select filter below goes through it.
        /// </summary>
        private static string SqlQuote(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }

        public static string GetCaption(DatabaseHandler conn, string s_id, string s_conf)
        {
            // Looks up the text for number s_id in fmtlocalization. s_ledetekst starts as s_id and
            // is passed by ref to GetText, and whatever it holds afterwards is returned. With a
            // null conn the method opens the configuration file for s_conf, but only if s_db is
            // set; with neither, s_id comes back unchanged. Errors are caught and their status
            // stays in the local s, so callers receive only text.
            string s_ledetekst = s_id;
            string s = "OK";
            try 
            {
                DatabaseHandler dbconn = conn;
                if (conn == null && s_db.Length > 0)
                {
                    dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                    }
                }

                if (dbconn != null)
                {
                    // Only the norwegian column is read; every caller copies the result into both
                    // the Norwegian and the English caption columns.
                    s = dbconn.GetText("select norwegian from fmtlocalization where fmttxt_nmbr = '" + SqlQuote(s_id) + "'", ref s_ledetekst);
                    if (s != "OK")
                    {
                        throw new DatabaseException(s);
                    }
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }
            // Runs after the catch blocks too, so the "NOTVALID" result becomes an empty caption
            // whether or not an error was recorded.
            if (s_ledetekst == "NOTVALID")
            {
                s_ledetekst = "";
            }

            return s_ledetekst;
        }
        #region "Field types"
        /// <summary>
        /// Field types
        /// </summary>
        private static string GetFieldType(string s_id)
        {
            // Maps fsnav_fieldtype_id to a layout field type: "1" NUMBER, "5" DATO, "6" CHECKBOX,
            // "7" Tekst2, "9" TIME. "2" to "4", "8", "10", "11" and any other text, including ""
            // from a null column, give "Tekst". Matching is exact string comparison, so "01" also
            // gives "Tekst".
            if (s_id == "1")
            {
                return "NUMBER";
            }
            if (s_id == "2")
            {
                return "Tekst";
            }
            if (s_id == "3")
            {
                return "Tekst";
            }
            if (s_id == "4")
            {
                return "Tekst";
            }
            if (s_id == "5")
            {
                return "DATO";
            }
            if (s_id == "6")
            {
                return "CHECKBOX";
            }
            if (s_id == "7")
            {
                return "Tekst2";
            }
            if (s_id == "8")
            {
                return "Tekst";
            }
            if (s_id == "9")
            {
                return "TIME";
            }
            if (s_id == "10")
            {
                return "Tekst";
            }
            if (s_id == "11")
            {
                return "Tekst";
            }
            return "Tekst";
        }
        #endregion

        #region "Lists"
        /// <summary>
        /// Lists
        /// </summary>
        public static string GetListsISYE(DatabaseHandler conn, ref DataSet ds, string s_listnavn, string s_conf)
        {
            // Fills the listledetekster table of ds with one column definition per fsnav_field row
            // of node s_listnavn, read from the configuration file for s_conf. Returns "OK" or the
            // first error's message, and rows added before an error remain in the table.
            string s = "OK";
            try
            {
                string sql = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tabellnavn, feltnavn,"
                    + " felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, dspsql, listsql, defaultvalue, obligatorisk, validatetype, validatesql,"
                    + " lovtype, lovsql, maxlength, ikonnavn, calculate, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, radindeks, sorteringsindeks,"
                    + " sorteringsretning, vis, modul"
                    + " from listledetekster";

                // Creates listledetekster in ds with exactly the selected columns. Every column
                // assigned below must be among them, or the assignment throws and its message is
                // returned. A null conn ends the method the same way.
                s = conn.GetDataSet(ds, "listledetekster", sql + " where listtype = 'ISYEDUMMY'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
                DataTable dt = ds.Tables["listledetekster"];

                // Without s_db no list columns are added and the method still returns "OK".
                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        DataSet tempds = new DataSet();
                        // Fields come in sorting order. indeks below restarts at 0 on each call
                        // and follows that order, so three fields get 0, 1 and 2.
                        string stmt = "select * from fsnav_field where fsnav_node_id = '" + SqlQuote(s_listnavn) + "' order by sorting";
                        s = dbconn.GetDataSet(tempds, "fsnav_field", stmt);
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }
                        if (tempds.Tables[0].Rows.Count > 0)
                        {
                            int j = 0;
                            foreach (DataRow dr in tempds.Tables[0].Rows)
                            {
                                DataRow ndr = dt.NewRow();

                                ndr["listnavn"] = s_listnavn;
                                ndr["indeks"] = j;
                                // Each heading costs one GetCaption query on the already open
                                // dbconn, so no further connection is opened per field.
                                ndr["overskrift_no"] = GetCaption(dbconn, dr["fmttxt_nmbr"].ToString(), s_conf);
                                // The English heading repeats the Norwegian text, and the other
                                // four languages stay null.
                                ndr["overskrift_en"] = ndr["overskrift_no"];
                                ndr["overskrift_se"] = DBNull.Value;
                                ndr["overskrift_de"] = DBNull.Value;
                                ndr["overskrift_es"] = DBNull.Value;
                                ndr["overskrift_fr"] = DBNull.Value;

                                ndr["tabellnavn"] = dr["source_table"].ToString();
                                // Upper-cased field name, the same form GetFieldsISYE writes to
                                // feltnavn.
                                ndr["feltnavn"] = dr["name"].ToString().ToUpper();
                                // Every list column is typed "TEKST" with width 100 and shown
                                // ("J"), whatever fsnav_fieldtype_id the field has.
                                ndr["felttype"] = "TEKST";
                                ndr["xpos"] = DBNull.Value;
                                ndr["ypos"] = DBNull.Value;
                                ndr["bredde"] = 100;
                                ndr["hoyde"] = DBNull.Value;
                                ndr["xpos_l"] = DBNull.Value;
                                ndr["ypos_l"] = DBNull.Value;
                                ndr["bredde_l"] = DBNull.Value;
                                ndr["hoyde_l"] = DBNull.Value;
                                ndr["dspsql"] = DBNull.Value;
                                ndr["listsql"] = DBNull.Value;
                                ndr["defaultvalue"] = DBNull.Value;
                                ndr["obligatorisk"] = DBNull.Value;
                                ndr["validatetype"] = DBNull.Value;
                                ndr["validatesql"] = DBNull.Value;
                                ndr["lovtype"] = DBNull.Value;
                                ndr["lovsql"] = DBNull.Value;
                                ndr["maxlength"] = DBNull.Value;
                                ndr["ikonnavn"] = DBNull.Value;
                                ndr["calculate"] = DBNull.Value;
                                ndr["tooltip_no"] = DBNull.Value;
                                ndr["tooltip_en"] = DBNull.Value;
                                ndr["tooltip_se"] = DBNull.Value;
                                ndr["tooltip_de"] = DBNull.Value;
                                ndr["tooltip_es"] = DBNull.Value;
                                ndr["tooltip_fr"] = DBNull.Value;
                                ndr["radindeks"] = DBNull.Value;
                                ndr["sorteringsindeks"] = DBNull.Value;
                                ndr["sorteringsretning"] = DBNull.Value;
                                ndr["vis"] = "J";
                                ndr["modul"] = DBNull.Value;

                                dt.Rows.Add(ndr);
                                j++;
                            }
                        }

                    }
                    // Reached whether or not the connection status was OK.
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }


            return s;
        }
        #endregion

        #region "Fields"
        /// <summary>
        /// Fields
        /// </summary>
        public static string GetFieldsISYE(DatabaseHandler conn, ref DataSet ds, string s_field, string scat, string s_variant, DataSet ds_object, bool b_groups, string s_conf)
        {
            // Builds form layout rows in the objektledetekster table of ds for node s_variant, in
            // one of three modes. With b_groups it adds one GROUP box per field group. With
            // s_field starting "TAB_" it adds a single DETAIL row. Otherwise it adds one row per
            // field of group s_field, placed on a four-column grid. scat fills kategori of every
            // row, and the first table of ds_object decides which fields count as having a data
            // column. Returns "OK" or the first error's message.
            string s = "OK";
            try
            {
                string sql = "select kategori, nivaa, variant, skjermopplosning, brukerid,"
                    + " ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr,"
                    + " feltnavn, tabellnavn, felttype, listtype, lovtype, lovsql, validatetype, validatesql,"
                    + " xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, webcol, webrow, vis,"
                    + " obligatorisk, font, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr,"
                    + " feltlengde, oppdaterbart, defaultverdi, modul, sortering"
                    + " from objektledetekster";

                // Same 'ISYEDUMMY' load as in GetListsISYE, here creating objektledetekster with
                // every column assigned below.
                s = conn.GetDataSet(ds, "objektledetekster", sql + " where kategori = 'ISYEDUMMY'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
                DataTable dt = ds.Tables["objektledetekster"];

                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");

                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        DataSet tempds = new DataSet();
                        // Default query: fields of s_variant whose group_title_txtnmbr equals
                        // s_field, in sorting order.
                        string stmt = "select * from fsnav_field where fsnav_node_id = '" + SqlQuote(s_variant) + "' and group_title_txtnmbr = '" + SqlQuote(s_field) + "' order by sorting";
                        // GRP_MAIN selects fields without a group title, null or empty. Group rows
                        // built below use the same name for such groups, so a GROUP row's feltnavn
                        // passed back as s_field selects that group's fields.
                        if (s_field == "GRP_MAIN")
                        {
                            stmt = "select * from fsnav_field where fsnav_node_id = '" + SqlQuote(s_variant) + "' and (group_title_txtnmbr is null or group_title_txtnmbr = '') order by sorting";
                        }

                        bool b_tab = false;
                        if (b_groups)
                        {
                            // Group mode replaces the query with one row per group title. Each row
                            // carries the group's lowest sorting (ORDER BY 2 sorts on it) and its
                            // total colspan as col_count. This check comes first, so b_groups wins
                            // over a "TAB_" s_field.
                            stmt = "select group_title_txtnmbr, min(sorting) as sortering, sum(colspan) as col_count from fsnav_field where fsnav_node_id = '" + SqlQuote(s_variant) + "' group by group_title_txtnmbr order by 2";
                        }
                        else if (s_field.StartsWith("TAB_"))
                        {
                            // Tab mode adds the single fixed DETAIL row below in place of
                            // per-field rows.
                            b_tab = true;
                        }
                        s = dbconn.GetDataSet(tempds, "fsnav_field", stmt);
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }

                        if (b_tab)
                        {
                            // For s_field "TAB_X" the row gets feltnavn "X" and listtype "ISYEX",
                            // a fixed 1000 by 500 area at 10,10, and sortering 1.
                            DataRow newdr = dt.NewRow();
                            newdr["kategori"] = scat;
                            newdr["nivaa"] = 1;
                            newdr["variant"] = s_variant;
                            newdr["skjermopplosning"] = "DEFAULT";
                            // brukerid is the upper-cased database owner from cStartData on every
                            // generated row.
                            newdr["brukerid"] = cStartData.DBOwner.ToUpper();
                            newdr["ledetekst_no"] = "";
                            newdr["ledetekst_en"] = "";
                            newdr["feltnavn"] = s_field.Substring(4);
                            newdr["tabellnavn"] = "";
                            newdr["felttype"] = "DETAIL";
                            newdr["listtype"] = "ISYE" + s_field.Substring(4);
                            newdr["lovtype"] = "";
                            newdr["lovsql"] = "";
                            newdr["validatetype"] = "";
                            newdr["validatesql"] = "";
                            newdr["xpos"] = 10;
                            newdr["ypos"] = 10;
                            newdr["bredde"] = 1000;
                            newdr["hoyde"] = 500;
                            newdr["xpos_l"] = DBNull.Value;
                            newdr["ypos_l"] = DBNull.Value;
                            newdr["bredde_l"] = DBNull.Value;
                            newdr["hoyde_l"] = DBNull.Value;
                            newdr["webcol"] = DBNull.Value;
                            newdr["webrow"] = DBNull.Value;
                            newdr["vis"] = "J";
                            newdr["obligatorisk"] = DBNull.Value;
                            newdr["font"] = DBNull.Value;
                            newdr["tooltip_no"] = DBNull.Value;
                            newdr["tooltip_en"] = DBNull.Value;
                            newdr["feltlengde"] = DBNull.Value;
                            newdr["oppdaterbart"] = DBNull.Value;
                            newdr["defaultverdi"] = DBNull.Value;
                            newdr["modul"] = DBNull.Value;
                            newdr["sortering"] = 1;
                            dt.Rows.Add(newdr);
                        }
                        else
                        {
                            if (tempds.Tables[0].Rows.Count > 0)
                            {
                                // Layout state carried from row to row. ypos is the current line
                                // (first at 25, 30 units per field line), colcount is the grid
                                // columns already used on that line, and hoyde is the row height,
                                // which stays 30 outside group mode.
                                int sort = 1;
                                int colcount = 0;
                                int ypos = 25;
                                int xpos = 140;
                                int xposl = 10;
                                int width = 1000;
                                int hoyde = 30;
                                foreach (DataRow dr in tempds.Tables[0].Rows)
                                {
                                    string groupname;
                                    if (b_groups)
                                    {
                                        // Group box height is one 30-unit line per four columns of
                                        // fields plus two lines. col_count 9 gives (2 + 2) * 30 =
                                        // 120, and col_count 3 gives 60. A null col_count throws,
                                        // and the method returns that message.
                                        hoyde = ((Convert.ToInt32(Math.Truncate((double)Convert.ToDouble(dr["col_count"])/4))) + 2) *30;
                                    }
                                    else
                                    {
                                        // colspan must hold a number. A null throws, and the
                                        // method returns that error.
                                        int ncol = Convert.ToInt32(dr["colspan"]);
                                        if (colcount + ncol > 4)
                                        {
                                            ypos = ypos + 30;
                                            colcount = 0;
                                        }
                                        // Control width by colspan: 1 gives 100, 2 gives 350, 3
                                        // gives 650, and anything else (0, negative, 4 or more)
                                        // gives 850.
                                        if (ncol == 1)
                                        {
                                            width = 100;
                                        }
                                        else if (ncol == 2)
                                        {
                                            width = 350;
                                        }
                                        else if (ncol == 3)
                                        {
                                            width = 650;
                                        }
                                        else
                                        {
                                            width = 850;
                                        }

                                        // Label x (xposl) and control x (xpos) follow the starting
                                        // column, 250 units apart per column, with each control
                                        // 130 right of its label. A start column of 3 or more uses
                                        // the last pair.
                                        if (colcount == 0)
                                        {
                                            xposl = 10;
                                            xpos = 140;
                                        }
                                        else if (colcount == 1)
                                        {
                                            xposl = 260;
                                            xpos = 390;
                                        }
                                        else if (colcount == 2)
                                        {
                                            xposl = 510;
                                            xpos = 640;
                                        }
                                        else
                                        {
                                            xposl = 760;
                                            xpos = 890;
                                        }
                                        // With colspans 2, 2, 1, the first field starts at column
                                        // 0 (10/140, width 350) and the second at column 2
                                        // (510/640). For the third, 4 + 1 > 4 wraps it to ypos 55
                                        // at column 0 (10/140, width 100).
                                        colcount = colcount + ncol;
                                    }

                                    // A null title reads as "", so null and empty group titles
                                    // both become GRP_MAIN.
                                    groupname = dr["group_title_txtnmbr"].ToString();
                                    if (groupname.Length == 0)
                                    {
                                        groupname = "GRP_MAIN";
                                    }

                                    if (b_groups)
                                    {

                                        DataRow newdr = dt.NewRow();
                                        newdr["kategori"] = scat;
                                        newdr["nivaa"] = 1;
                                        newdr["variant"] = s_variant;
                                        newdr["skjermopplosning"] = "DEFAULT";
                                        newdr["brukerid"] = cStartData.DBOwner.ToUpper();
                                        // The group title number is the caption key; GRP_MAIN is
                                        // passed to GetCaption like any other id.
                                        newdr["ledetekst_no"] = GetCaption(dbconn, groupname, s_conf);
                                        newdr["ledetekst_en"] = newdr["ledetekst_no"];
                                        newdr["feltnavn"] = groupname;
                                        newdr["tabellnavn"] = "";
                                        newdr["felttype"] = "GROUP";
                                        newdr["listtype"] = "";
                                        newdr["lovtype"] = "";
                                        newdr["lovsql"] = "";
                                        newdr["validatetype"] = "";
                                        newdr["validatesql"] = "";
                                        newdr["xpos"] = 10;
                                        newdr["ypos"] = ypos;
                                        newdr["bredde"] = 1000;
                                        newdr["hoyde"] = hoyde;
                                        newdr["xpos_l"] = DBNull.Value;
                                        newdr["ypos_l"] = DBNull.Value;
                                        newdr["bredde_l"] = DBNull.Value;
                                        newdr["hoyde_l"] = DBNull.Value;
                                        newdr["webcol"] = DBNull.Value;
                                        newdr["webrow"] = DBNull.Value;
                                        newdr["vis"] = "J";
                                        newdr["obligatorisk"] = DBNull.Value;
                                        newdr["font"] = DBNull.Value;
                                        newdr["tooltip_no"] = DBNull.Value;
                                        newdr["tooltip_en"] = DBNull.Value;
                                        newdr["feltlengde"] = DBNull.Value;
                                        newdr["oppdaterbart"] = DBNull.Value;
                                        newdr["defaultverdi"] = DBNull.Value;
                                        newdr["modul"] = DBNull.Value;
                                        // sortering is the running counter sort, not the sortering
                                        // column returned by the group query.
                                        newdr["sortering"] = sort;
                                        dt.Rows.Add(newdr);
                                        // Boxes stack downward with a 10-unit gap. Starting at 25,
                                        // a 120-high box puts the next one at 155.
                                        ypos = ypos + hoyde + 10;
                                    }
                                    else
                                    {
                                        DataRow newdr = dt.NewRow();

                                        newdr["kategori"] = scat;
                                        newdr["nivaa"] = 1;
                                        newdr["variant"] = s_variant;
                                        newdr["skjermopplosning"] = "DEFAULT";
                                        newdr["brukerid"] = cStartData.DBOwner.ToUpper();

                                        // Caption from the field's text number through the open
                                        // dbconn, copied into the English column on the next line.
                                        newdr["ledetekst_no"] = GetCaption(dbconn, dr["fmttxt_nmbr"].ToString(), s_conf);
                                        newdr["ledetekst_en"] = newdr["ledetekst_no"];
                                        newdr["feltnavn"] = dr["name"].ToString().ToUpper();
                                        newdr["tabellnavn"] = "";
                                        // Mapped type; the list and column checks below can still
                                        // change it.
                                        newdr["felttype"] = GetFieldType(dr["fsnav_fieldtype_id"].ToString());
                                        newdr["listtype"] = "";

                                        // A non-empty list_select with picklist type "1" turns the
                                        // field into a COMBOBOX. Its value list is the ISYELISTBOX
                                        // type fed by that SQL text, and this overrides the mapped
                                        // type.
                                        if (dr["list_select"].ToString().Length > 0 && dr["fsnav_picklist_type_id"].ToString() == "1")
                                        {
                                            newdr["felttype"] = "COMBOBOX";
                                            newdr["lovtype"] = "ISYELISTBOX";
                                            newdr["lovsql"] = dr["list_select"].ToString();
                                        }
                                        else
                                        {
                                            newdr["lovtype"] = "";
                                            newdr["lovsql"] = "";
                                        }

                                        // check for db field name
                                        if (!ds_object.Tables[0].Columns.Contains(newdr["feltnavn"].ToString()))
                                        {
                                            // Fields with no same-named column in ds_object's
                                            // first table get "_NODB" appended, e.g. "DATO_NODB"
                                            // or "COMBOBOX_NODB". This mode therefore needs
                                            // ds_object to hold at least one table.
                                            newdr["felttype"] = newdr["felttype"].ToString() + "_NODB";
                                        }

                                        newdr["validatetype"] = "";
                                        newdr["validatesql"] = "";
                                        // Field rows carry the grid positions computed above. Only
                                        // the label's x is set; its y and size stay null.
                                        newdr["xpos"] = xpos;
                                        newdr["ypos"] = ypos;
                                        newdr["bredde"] = width;
                                        newdr["hoyde"] = hoyde;
                                        newdr["xpos_l"] = xposl;
                                        newdr["ypos_l"] = DBNull.Value;
                                        newdr["bredde_l"] = DBNull.Value;
                                        newdr["hoyde_l"] = DBNull.Value;
                                        newdr["webcol"] = DBNull.Value;
                                        newdr["webrow"] = DBNull.Value;
                                        newdr["vis"] = "J";
                                        newdr["obligatorisk"] = DBNull.Value;
                                        newdr["font"] = DBNull.Value;
                                        newdr["tooltip_no"] = DBNull.Value;
                                        newdr["tooltip_en"] = DBNull.Value;
                                        newdr["feltlengde"] = DBNull.Value;
                                        newdr["oppdaterbart"] = DBNull.Value;
                                        newdr["defaultverdi"] = DBNull.Value;
                                        newdr["modul"] = DBNull.Value;
                                        newdr["sortering"] = sort;

                                        dt.Rows.Add(newdr);
                                    }

                                    // Counts every row of the query, so sortering runs 1, 2, 3 in
                                    // query order in both group and field mode.
                                    sort++;
                                }
                            }
                        }
                    }

                    // This connection is closed, and the other methods that open one do the same.
                    // GetCaption leaves the connection it opens itself open.
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }


            return s;
        }
        #endregion

        #region "Main Setup"
        /// <summary>
        /// Main setup
        /// </summary>
        public static string GetNonTabsISYE(DatabaseHandler conn, ref DataSet ds, string scat, string s_variant, string s_conf)
        {
            // Adds one fixed OBJECTDETAILS row (module UTSTYR, 1000 by 700, sortering 1, empty
            // captions) to objektledetekster. Only conn is queried, so this works before s_db is
            // set.
            string s = "OK";
            try
            {
                string sql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr,"
                    + " feltnavn, felttype, listtype, sortering, modul, bredde, hoyde"
                    + " from objektledetekster";

                // The resulting table has only the columns selected above. The rows this method
                // and GetTabsISYE add fill those columns alone.
                s = conn.GetDataSet(ds, "objektledetekster", sql + " where kategori = 'ISYEDUMMY'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
                DataTable dt = ds.Tables["objektledetekster"];

                DataRow dr = dt.NewRow();
                dr["ledetekst_no"] = "";
                dr["ledetekst_en"] = "";
                dr["sortering"] = 1;
                dr["feltnavn"] = "OBJECTDETAILS";
                dr["felttype"] = "OBJECTDETAILS";
                dr["modul"] = "UTSTYR";
                dr["bredde"] = 1000;
                dr["hoyde"] = 700;
                dt.Rows.Add(dr);

            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        #endregion

        #region "Tabs"
        /// <summary>
        /// Tabs
        /// </summary>
        public static string GetTabsISYE(DatabaseHandler conn, ref DataSet ds, string scat, string s_variant, string s_conf)
        {
            // Adds a TABPAGE row to objektledetekster for each child node of s_variant whose
            // detail and client_windows both read "-1", captioned from the child's text number.
            // feltnavn is "TAB_" + child id, the prefix GetFieldsISYE tests for its tab mode.
            // Returns "OK" or the first error's message.
            string s = "OK";
            try
            {
                string sql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr,"
                    + " feltnavn, felttype, listtype, sortering, modul, bredde, hoyde"
                    + " from objektledetekster";

                s = conn.GetDataSet(ds, "objektledetekster", sql + " where kategori = 'ISYEDUMMY'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
                DataTable dt = ds.Tables["objektledetekster"];

                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        DataSet tempds = new DataSet();
                        // No ORDER BY, so tab order is whatever row order the database returns.
                        s = dbconn.GetDataSet(tempds, "fsnav_node_parent", "select p.detail, p.client_windows, p.fsnav_node_child_id,"
                            + " n.fmttxt_nmbr"
                            + " from fsnav_node n, fsnav_node_parent p"
                            + " where n.fsnav_node_id = p.fsnav_node_child_id"
                            + " and p.fsnav_node_parent_id = '" + SqlQuote(s_variant) + "'");
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }

                        if (tempds.Tables[0].Rows.Count > 0)
                        {
                            // i counts only accepted children, so sortering has no gaps: if just
                            // the first and third children pass, they get 1 and 2.
                            int i = 1;
                            foreach (DataRow dr in tempds.Tables[0].Rows)
                            {
                                // Compares the column text with "-1". Any other text, including ""
                                // from null, skips the child.
                                if (dr["detail"].ToString() == "-1" && dr["client_windows"].ToString() == "-1")
                                {
                                    DataRow ndr = dt.NewRow();

                                    ndr["ledetekst_no"] = GetCaption(dbconn, dr["fmttxt_nmbr"].ToString(), s_conf);
                                    ndr["ledetekst_en"] = ndr["ledetekst_no"];
                                    ndr["sortering"] = i;
                                    ndr["feltnavn"] = "TAB_" + dr["fsnav_node_child_id"].ToString();
                                    ndr["felttype"] = "TABPAGE";
                                    ndr["modul"] = "UTSTYR";
                                    ndr["bredde"] = 1000;
                                    ndr["hoyde"] = 700;

                                    dt.Rows.Add(ndr);
                                    i++;
                                }
                            }
                        }

                    }
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }

            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        #endregion

        public static string GetMainSetupISYE(DatabaseHandler conn, ref DataSet ds, string scat, string s_variant)
        {
            // Adds a single MAIN row with sortering 1 and no captions to objektledetekster. Like
            // GetNonTabsISYE it queries conn only and needs no configuration file.
            string s = "OK";
            try
            {
                string sql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr,"
                    + " feltnavn, felttype, listtype, sortering"
                    + " from objektledetekster";

                s = conn.GetDataSet(ds, "objektledetekster", sql + " where kategori = 'ISYEDUMMY'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
                DataTable dt = ds.Tables["objektledetekster"];

                DataRow dr = dt.NewRow();
                dr["sortering"] = 1;
                dr["feltnavn"] = "MAIN";
                dr["felttype"] = "MAIN";
                dt.Rows.Add(dr);

            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        public static string GetNodeSetup(DatabaseHandler conn, ref DataSet ds, string scat, string s_conf)
        {
            // Returns the status of querying the children of scat in the configuration file for
            // s_conf. The result is "OK" also when s_db is empty or the connection status is not
            // OK.
            string s = "OK";
            try
            {
                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        DataSet tempds = new DataSet();
                        s = dbconn.GetDataSet(tempds, "fsnav_node_parent", "select p.detail, p.client_windows, p.fsnav_node_child_id,"
                            + " n.fmttxt_nmbr"
                            + " from fsnav_node n, fsnav_node_parent p"
                            + " where n.fsnav_node_id = p.fsnav_node_child_id"
                            + " and p.fsnav_node_parent_id = '" + SqlQuote(scat) + "'");
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }
                    }
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        public static string GetParentToRoot(string s_isyecat, string s_conf)
        {
            // Returns the parent node id of s_isyecat, or "" when there is none, s_db is empty,
            // the connection is not OK or an error occurs. The status s is not returned, so those
            // cases look alike to the caller.
            string s = "OK";
            string s1 = "";
            try
            {
                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        string stmt = "select fsnav_node_parent_id from fsnav_node_parent where fsnav_node_child_id = '" + SqlQuote(s_isyecat) + "'";
                        DataSet tempds = new DataSet();
                        s = dbconn.GetDataSet(tempds, "fsnav_node_parent", stmt);
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }
                        if (tempds.Tables[0].Rows.Count > 0)
                        {
                            // With several parents, the first returned row wins, and the query has
                            // no ORDER BY.
                            s1 = tempds.Tables[0].Rows[0]["fsnav_node_parent_id"].ToString();
                        }
                    }
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s1;

        }


        #region "ISYE Menu treenodes"
        /// <summary>
        /// Menu
        /// </summary>
        public static string GetRootNodes(DatabaseHandler conn, ref DataSet ds, string sc)
        {
            // Builds the root rows of an ISYE menu tree in the jtrotnoder table of ds, one per
            // child of the requested category, and primes the FetchConfig cache. sc has the form
            // configuration_category_selection. "ABC_N1_N2" gives configuration "ABC", category
            // "N1" and only child "N2". "ABC_N1" lists all children of N1, and "N1" alone uses
            // configuration "EBA".
            string s = "OK";
            try
            {
                string s_category = sc;
                string s_conf = "EBA";
                int i = s_category.IndexOf("_");
                // The first underscore always ends the configuration name, so a value with one
                // underscore is read as configuration_category.
                if (i > -1)
                {
                    s_conf = s_category.Substring(0, i);
                    s_category = s_category.Substring(i + 1);
                }
                int j = s_category.IndexOf("_");
                string s_menueselect = "";
                if (j > -1)
                {
                    // A trailing underscore leaves the selection empty, so "ABC_N1_" lists every
                    // child of N1.
                    if (s_category.Length > j + 1)
                    {
                        s_menueselect = s_category.Substring(j + 1);
                    }
                    s_category = s_category.Substring(0, j);
                }
                // Besides the jtrotnoder columns, the query adds empty select_stmt and
                // source_table columns that are filled per node below.
                string sql = "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant"
                    + ", rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr"
                    + ", rotnodekode, canexpand, userqueryid, icon1, icon2, modulrettighet"
                    + ", '' as select_stmt, '' as source_table"
                    + " from jtrotnoder where modul = 'ISYEDUMMY' order by indeks";

                s = conn.GetDataSet(ds, "jtrotnoder", sql);
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
                DataTable dt = ds.Tables["jtrotnoder"];
                // The only assignment of s_db. Every method that checks s_db depends on this
                // having run first.
                s_db = cStartData.GetJTParameter("ISYEConfigDB_Path");
                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        // Caches the children of the category's parent (the category and its
                        // siblings), then the category's own children. Each FetchConfig call opens
                        // its own connection while dbconn stays open, and categories already
                        // fetched are skipped.
                        string s_isyenode = GetParentToRoot(s_category, s_conf);
                        if (s_isyenode.Length > 0)
                        {
                            FetchConfig(s_isyenode, s_conf);
                        }
                        FetchConfig(s_category, s_conf);
                        DataSet tempds = new DataSet();
                        s = dbconn.GetDataSet(tempds, "fsnav_node", "select n.fsnav_node_id, n.fmttxt_nmbr, n.select_stmt, n.source_table, n.icon, n.caption"
                            + " from fsnav_node n, fsnav_node_parent p"
                            + " where p.fsnav_node_parent_id = '" + SqlQuote(s_category) + "'"
                            + " and p.fsnav_node_child_id = n.fsnav_node_id"
                            + " order by p.sorting");
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }

                        if (tempds.Tables[0].Rows.Count > 0)
                        {
                            int j1 = 1;
                            foreach (DataRow dr in tempds.Tables[0].Rows)
                            {
                                // An empty selection keeps every child; otherwise only the child
                                // whose id equals it is kept.
                                if (s_menueselect == "" || s_menueselect == dr["fsnav_node_id"].ToString())
                                {
                                    DataRow nr = dt.NewRow();
                                    nr["rotnodenavn_no"] = GetCaption(dbconn, dr["fmttxt_nmbr"].ToString(), s_conf);
                                    nr["rotnodenavn_en"] = nr["rotnodenavn_no"];
                                    nr["modul"] = "";
                                    nr["rotnodekategori"] = dr["fsnav_node_id"].ToString();
                                    nr["rotnodenivaa"] = 1;
                                    // Type is "ISYEROOT_" + configuration name, e.g.
                                    // "ISYEROOT_ABC" for sc "ABC_N1".
                                    nr["rotnodetype"] = "ISYEROOT_" + s_conf;
                                    nr["rotnodevariant"] = dr["fsnav_node_id"].ToString();
                                    nr["rotnodekode"] = "";
                                    nr["canexpand"] = "J";
                                    nr["userqueryid"] = "";
                                    nr["icon1"] = "isye" + dr["icon"].ToString();
                                    nr["icon2"] = nr["icon1"];
                                    nr["modulrettighet"] = "";
                                    // The text cISYEObject.GetOrderBy returns for the node's
                                    // caption is appended straight onto select_stmt, with no
                                    // separator added here.
                                    nr["select_stmt"] = dr["select_stmt"].ToString() + cISYEObject.GetOrderBy(dr["caption"].ToString());
                                    nr["source_table"] = dr["source_table"].ToString();
                                    dt.Rows.Add(nr);
                                    j1++;
                                }
                            }
                        }
                    }
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        #endregion
        #region "ISYE Tools"
        /// <summary>
        /// Tools
        /// </summary>
        private static void AddMenuItems(DatabaseHandler configconn, ref DataTable dt, DataSet ds_temp, string s_isyecat, DataRow[] drows, bool b_ribbon, string s_conf)
        {
            // Appends a row for each tool in drows. Right after each tool it recurses into that
            // tool's children, found in ds_temp by parent_tool_code, so every parent precedes its
            // children in dt (depth first). The parent_tool_code links must form a tree, because a
            // tool that is its own ancestor would recurse without end.
            foreach (DataRow dr in drows)
            {
                DataRow ndr = dt.NewRow();
                ndr["kategori"] = s_isyecat;
                ndr["variant"] = "STD";
                ndr["nivaa"] = 1;
                ndr["ledetekst_no"] = GetCaption(configconn, dr["fmttxt_nmbr"].ToString(), s_conf);

                // hendelse is "ISYE" + the tool's fsnav_node_id, or "" when the id is empty or
                // null.
                if (dr["fsnav_node_id"].ToString().Length > 0)
                {
                    ndr["hendelse"] = "ISYE" + dr["fsnav_node_id"].ToString();
                }
                else
                {
                    ndr["hendelse"] = "";
                }

                ndr["ikon"] = "isye" + dr["icon"].ToString();
                ndr["navn"] = dr["tool_code"].ToString();
                ndr["tilhorer"] = dr["parent_tool_code"].ToString();

                // Children are searched in the whole tool table on each call, so a tool with n
                // descendants costs one Select per descendant.
                DataRow[] drows_child = ds_temp.Tables[0].Select("parent_tool_code = '" + SqlQuote(dr["tool_code"].ToString()) + "'");

                bool b_dropdown = false;
                if (drows_child.Length > 0)
                {
                    b_dropdown = true;
                }

                // Ribbon mode gives MENYELEMENT or MENYELEMENTDROPDOWN, and toolbar mode gives
                // BARITEM or BARDROPDOWN. The dropdown forms appear only when the tool has
                // children.
                if (b_ribbon)
                {
                    if (b_dropdown)
                    {
                        ndr["type"] = "MENYELEMENTDROPDOWN";
                    }
                    else
                    {
                        ndr["type"] = "MENYELEMENT";
                    }
                }
                else
                {
                    // Menu item
                    if (b_dropdown)
                    {
                        ndr["type"] = "BARDROPDOWN";
                    }
                    else
                    {
                        ndr["type"] = "BARITEM";
                    }
                }

                // Every item, children included, has startgruppe "J".
                ndr["startgruppe"] = "J";
                ndr["modul"] = "";
                dt.Rows.Add(ndr);

                if (b_dropdown)
                {
                    AddMenuItems(configconn, ref dt, ds_temp, s_isyecat, drows_child, b_ribbon, s_conf);
                }
            }
        }

        public static string GetToolsISYE(DatabaseHandler conn, ref DataSet ds, string s_isyecat, bool b_ribbon, string s_conf)
        {
            // Adds the tools linked to node s_isyecat, in fs_nav_tools sorting order, to the
            // jtmenyelementer table of ds. The caller must have created that table; if it is
            // missing, dt is null, the first NewRow throws, and that message is returned.
            string s = "OK";
            try
            {
                DataTable dt = ds.Tables["jtmenyelementer"];

                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        DataSet tempds = new DataSet();

                        string s_isyenode = s_isyecat;
                        // A value starting with "ISY" (any case) and longer than four characters
                        // loses its first four, so "ISYEN1" becomes "N1". A four-character value
                        // such as "ISYE" is kept whole.
                        if (s_isyenode.ToUpper().StartsWith("ISY") && s_isyenode.Length > 4)
                        {
                            s_isyenode = s_isyenode.Substring(4);
                        }

                        string stmt = "select t.* from fs_tools t, fs_nav_tools n where n.tool_code = t.tool_code and n.fsnav_node_id = '" + SqlQuote(s_isyenode) + "' order by n.sorting";
                        s = dbconn.GetDataSet(tempds, "fsnav_field", stmt);
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }

                        if (tempds.Tables[0].Rows.Count > 0)
                        {
                            // Top-level tools are those with a null parent_tool_code. A tool with
                            // an empty-string parent, or with a parent outside this result, is
                            // never reached and not added.
                            DataRow[] drows = tempds.Tables[0].Select("parent_tool_code is null");
                            // kategori of each row gets the unstripped s_isyecat.
                            AddMenuItems(dbconn, ref dt, tempds, s_isyecat, drows, b_ribbon, s_conf);
                        }
                    }
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        public static string GetToolPerformance(ref DataSet ds, string s_isyecat, string s_conf)
        {
            // Loads the fs_tools row whose code comes from s_isyecat into ds as table "fs_tools".
            // If one is found, it then loads the fsnav_node row of the node that tool points to as
            // table "fsnav_node". Returns "OK" or the first error's message.
            string s = "OK";
            try
            {
                if (s_db.Length > 0)
                {
                    DatabaseHandler dbconn = new DatabaseHandler(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (dbconn.DatabaseStatus() == "OK")
                    {
                        string s_isyenode = s_isyecat;
                        // Same prefix stripping as in GetToolsISYE.
                        if (s_isyenode.ToUpper().StartsWith("ISY") && s_isyenode.Length > 4)
                        {
                            s_isyenode = s_isyenode.Substring(4);
                        }

                        string stmt;
                        stmt = "select t.* from fs_tools t where t.tool_code = '" + SqlQuote(s_isyenode) + "'";
                        s = dbconn.GetDataSet(ds, "fs_tools", stmt);
                        if (s != "OK")
                        {
                            throw new DatabaseException(s);
                        }
                        // ds.Tables[0] is taken to be the fs_tools table just loaded, so ds should
                        // hold no tables on entry. With several matching rows, the first row's
                        // node is used.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string s_fsnavnode = ds.Tables[0].Rows[0]["fsnav_node_id"].ToString();

                            stmt = "select t.* from fsnav_node t where t.fsnav_node_id = '" + SqlQuote(s_fsnavnode) + "'";
                            s = dbconn.GetDataSet(ds, "fsnav_node", stmt);
                            if (s != "OK")
                            {
                                throw new DatabaseException(s);
                            }
                        }


                    }
                    dbconn.CloseDatabaseConnection();
                    dbconn.Dispose();
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }

            return s;
        }
        #endregion
        #region "ISYE helpers"
        /// <summary>
        /// ISYE helpers
        /// </summary>
        public static void FetchConfig(string s_cat, string s_configdb)
        {
            // Caches an isyeconfig in ht_isyeconfig for every child node of s_cat, read from the
            // configuration file. It then records s_cat with its child-id list in
            // ht_isyeconfigfetched, so later calls for the same s_cat return at once. Errors are
            // caught and dropped, so nothing reports them.
            string s = "OK";
            try
            {
                string eba_conf = s_configdb;
                // A name starting with "ISYE" loses its first five characters, so "ISYE_ABC" opens
                // ABC.mdb. Exactly "ISYE" makes Substring throw; that is caught, and nothing is
                // cached or marked.
                if (s_configdb.StartsWith("ISYE"))
                {
                    eba_conf = s_configdb.Substring(5);
                }

                if (ht_isyeconfigfetched == null)
                {
                    ht_isyeconfigfetched = new Hashtable();
                }


                // s_cat is marked as fetched at the end of this block even when s_db is empty or
                // the connection is not OK, with an empty list, so those cases are not retried. A
                // query error throws past the marking, so a later call tries again.
                if (!ht_isyeconfigfetched.ContainsKey(s_cat))
                {

                    ArrayList al = new ArrayList();
                    string s_variant = s_cat;
                    int i = s_variant.IndexOf("_");
                    if (i > -1)
                    {
                        s_variant = s_variant.Substring(i + 1);
                    }
                    if (s_db.Length > 0)
                    {
                        DatabaseHandler dbconn = new DatabaseHandler(s_db + eba_conf + ".mdb", "OLEDB", "MSAccess");
                        if (dbconn.DatabaseStatus() == "OK")
                        {
                            DataSet tempds = new DataSet();
                            s = dbconn.GetDataSet(tempds, "fsnav_node", "select n.fsnav_node_id, n.select_stmt, n.fmttxt_nmbr, n.caption, n.source_table, n.icon, p.detail, p.supress_class_level"
                                + " from fsnav_node n, fsnav_node_parent p"
                                + " where p.fsnav_node_parent_id = '" + SqlQuote(s_cat) + "'"
                                + " and p.fsnav_node_child_id = n.fsnav_node_id"
                                + " order by p.sorting");
                            if (s != "OK")
                            {
                                throw new DatabaseException(s);
                            }
                            if (tempds.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in tempds.Tables[0].Rows)
                                {
                                    // al gathers the child ids in the query's p.sorting order.
                                    al.Add(dr["fsnav_node_id"].ToString());
                                    isyeconfig config;
                                    config = new isyeconfig();
                                    config.fsnav_node_id = dr["fsnav_node_id"].ToString();
                                    config.select_stmt = dr["select_stmt"].ToString();
                                    config.fmttxt_nmbr = dr["fmttxt_nmbr"].ToString();
                                    config.caption = dr["caption"].ToString();
                                    config.source_table = dr["source_table"].ToString();

                                    string pkfield = "";
                                    try
                                    {
                                        // cISYEObject.isyeconn is shared across calls. It is
                                        // created here on first use from
                                        // cGenerateCommands.s_isyeuser, s_isyedb and s_isyepwd and
                                        // the provider settings of cStartData.
                                        if (cISYEObject.isyeconn == null)
                                        {
                                            cISYEObject.isyeconn = new DatabaseHandler(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb, cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
                                        }

                                        // Reads the key column from user_cons_columns for a
                                        // constraint named PK_ plus the upper-cased source table,
                                        // e.g. 'PK_ITEM' for source table "item".
                                        string sql = "select column_name from user_cons_columns where constraint_name = 'PK_" + SqlQuote(config.source_table.ToUpper()) + "'";
                                        s = cISYEObject.isyeconn.GetText(sql, ref pkfield);
                                        // Falls back to source_table + "_code" ("item_code") when
                                        // the lookup returns "NOTVALID" or nothing. The catch
                                        // below does the same for any exception thrown in this
                                        // block.
                                        if (pkfield == "NOTVALID" || pkfield.Length <= 0)
                                        {
                                            pkfield = config.source_table + "_code";
                                        }
                                    }
                                    catch
                                    {
                                        pkfield = config.source_table + "_code";
                                    }
                                    config.pkfield = pkfield;
                                    config.detail = dr["detail"].ToString();
                                    config.supress_class_level = dr["supress_class_level"].ToString();
                                    // The icon gets the same "isye" prefix that the menu builders
                                    // use.
                                    config.icon = "isye" + dr["icon"].ToString();
                                    config.s_isyedb = eba_conf;

                                    if (ht_isyeconfig == null)
                                    {
                                        ht_isyeconfig = new Hashtable();
                                    }

                                    // Store structure in global var; a node id reachable under two
                                    // fetched parents keeps the entry cached first.
                                    if (!ht_isyeconfig.ContainsKey("isye" + config.fsnav_node_id))
                                        ht_isyeconfig.Add("isye" + config.fsnav_node_id, config);
                                }
                            }

                        }
                        dbconn.CloseDatabaseConnection();
                        dbconn.Dispose();
                    }
                    ht_isyeconfigfetched.Add(s_cat, al);
                }
            }
            catch (DatabaseException Ex)
            {
                s = Ex.DatabaseMessage;
            }
            catch (Exception Ex)
            {
                s = Ex.Message;
            }
        }
        #endregion
    }
}
