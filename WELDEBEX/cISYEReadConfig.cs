/*
 * Builds in-memory rows for the host application's own screen tables from navigation settings kept
 * in Access .mdb configuration files. It fills jtrotnoder root nodes, objektledetekster main, tab,
 * group and field layouts, listledetekster list columns and jtmenyelementer tool entries. Most
 * builders first ask the main connection for the target table with an ISYEDUMMY filter, then open
 * s_db plus a configuration name plus ".mdb", query the fsnav_* tables and append rows with
 * positions computed in code. GetRootNodes has to run first because it sets the shared s_db path
 * and, through FetchConfig, fills the static node caches. Captions come from GetCaption over the
 * already open .mdb connection, and most public methods return "OK" or the error text instead of
 * throwing.
 */
using System;
using System.Data;
using System.Windows;
using System.Collections;
using JTLib;
using JTDBConn;

namespace WELDEBEX
{

    /// <summary>
    /// Every member is static and the public constructor does nothing, so all state lives in s_db
    /// and the two hashtables, shared by every caller in the process.
    /// </summary>
    public class cISYEReadConfig
    {
        /// <summary>
        /// One cached child node: fsnav_node columns joined with its fsnav_node_parent link.
        /// FetchConfig fills it and stores it in ht_isyeconfig under "isye" plus fsnav_node_id. All
        /// fields are strings, so Access flags such as detail keep their text form, for example
        /// "-1".
        /// </summary>
        public struct isyeconfig
        {
            public string fsnav_node_id;
            public string select_stmt;
            public string fmttxt_nmbr;
            public string caption;
            public string source_table;
            /// <summary>
            /// Key column of source_table, found through user_cons_columns or defaulted to
            /// source_table plus "_code", as FetchConfig decides.
            /// </summary>
            public string pkfield;
            public string icon;
            /// <summary>
            /// Copied as text from the parent link row of the parent the node was first fetched
            /// under.
            /// </summary>
            public string detail;
            public string supress_class_level;
            /// <summary>
            /// The configuration database name FetchConfig used to open this node's .mdb file,
            /// after any ISYE prefix is removed.
            /// </summary>
            public string s_isyedb;
        }
        /// <summary>
        /// Folder prefix for the configuration files. Every method opens s_db + name + ".mdb" by
        /// plain concatenation, so the value needs its trailing separator. GetRootNodes assigns it;
        /// no other code here does.
        /// </summary>
        public static string s_db;

        public cISYEReadConfig()
        {
        }

        /// <summary>
        /// Node cache keyed "isye" + fsnav_node_id with boxed isyeconfig values. FetchConfig
        /// creates it on first use, and nothing in this class removes entries.
        /// </summary>
        public static Hashtable ht_isyeconfig;
        /// <summary>
        /// Maps each parent category passed to FetchConfig to an ArrayList of its child node ids.
        /// It also serves as the record of which parents were already read.
        /// </summary>
        public static Hashtable ht_isyeconfigfetched;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal; for example it's
        /// becomes it''s. null comes back as null, and concatenating null into the query gives an
        /// empty literal ''.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            if (s_value == null)
            {
                return s_value;
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Looks up the display text for a fmttxt_nmbr id in the norwegian column of
        /// fmtlocalization. The id is the starting value of the result, so it is what comes back
        /// when no lookup runs. Error text is caught and kept locally, never returned, so callers
        /// get the id or a caption.
        /// </summary>
        public static string GetCaption(cDBConn conn, string s_id, string s_conf)
        {
            string s_ret = s_id;
            string s_error = "OK";
            try
            {
                // Each call inside this class passes the .mdb connection it already has open, so
                // the lookup reuses that connection.
                cDBConn isyeconn = conn;
                if (isyeconn == null)
                {
                    // Without a connection the caption comes from <s_db><s_conf>.mdb. When s_db is
                    // empty the id itself is returned unchanged.
                    if (s_db.Length > 0)
                    {
                        isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                        if (isyeconn.DBStatus() == "OK")
                        {
                        }
                    }
                }
                if (isyeconn != null)
                {
                    // GetText writes the value found into s_ret through ref. A status other than
                    // OK is rethrown as cDBException, so both error kinds end in the same catch
                    // handling.
                    s_error = isyeconn.GetText("select norwegian from fmtlocalization where fmttxt_nmbr = '" + SqlQuote(s_id) + "'", ref s_ret);
                    if (s_error != "OK")
                    {
                        throw new cDBException(s_error);
                    }
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            // GetText returns "NOTVALID" when no text is found. The caption is then blank rather
            // than the id.
            if (s_ret == "NOTVALID")
            {
                s_ret = "";
            }
            return s_ret;
        }


        /// <summary>
        /// Maps the fsnav_fieldtype_id text to the felttype names used in objektledetekster rows.
        /// The comparison is exact string equality, so "01" or " 1" is not treated as 1.
        /// </summary>
        private static string GetFieldType(string s_id)
        {
            // Unknown type ids fall back to Tekst, like the text types.
            if (s_id == "1")  // NUMBER
            {
                return "NUMBER";
            }
            else if (s_id == "2")  // VARCHAR2
            {
                return "Tekst";
            }
            else if (s_id == "3")  // CHAR VARCHAR
            {
                return "Tekst";
            }
            else if (s_id == "4")  // CHAR
            {
                return "Tekst";
            }
            else if (s_id == "5")  // DATE
            {
                return "DATO";
            }
            else if (s_id == "6")  // CHECKBOX
            {
                return "CHECKBOX";
            }
            else if (s_id == "7")  // BIT
            {
                return "Tekst2";
            }
            else if (s_id == "8")  // Foreign Key CHAR varchar
            {
                return "Tekst";
            }
            else if (s_id == "9")  // TIME
            {
                return "TIME";
            }
            else if (s_id == "10")  // CHAR varchar REF VARCHAR2
            {
                return "Tekst";
            }
            else if (s_id == "11")  // CHAR varchar REF CHAR varchar
            {
                return "Tekst";
            }
            else
            {
                return "Tekst";
            }
        }

        /// <summary>
        /// Builds listledetekster rows for a list view, one per fsnav_field row of node s_listnavn.
        /// Returns OK or the error text; rows added to the caller's table before a failure stay
        /// there.
        /// </summary>
        public static string GetListsISYE(cDBConn conn, ref System.Data.DataSet ds, string s_listnavn, string s_conf)
        {
            string s_error = "OK";

            try
            {
                // This column list fixes the shape of the rows. Every column assigned below must
                // appear here, or the DataRow indexer throws ArgumentException and the call
                // returns that message.
                string s_cmd = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, "
                      + "overskrift_de, overskrift_es, overskrift_fr, tabellnavn, feltnavn, felttype, "
                      + "xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, dspsql, listsql, "
                      + "defaultvalue, obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, "
                      + "ikonnavn, calculate, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, "
                      + "tooltip_fr, radindeks, sorteringsindeks, sorteringsretning, vis, modul from listledetekster";

                // This query only fetches an empty, correctly shaped listledetekster table; rows
                // are built from fsnav_field instead.
                s_error = conn.GetDataSet(ref ds, "listledetekster", s_cmd + " where listtype = 'ISYEDUMMY'");
                if (s_error != "OK")
                {
                    throw new cDBException(s_error);
                }
                // The table is looked up by name. If GetDataSet stored it under another name, this
                // is null and the first NewRow below throws, which the generic catch turns into
                // the returned text.
                DataTable dt = (DataTable)ds.Tables["listledetekster"];


                // With an empty configuration path only the empty table is returned, still with
                // status OK.
                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (isyeconn.DBStatus() == "OK")
                    {
                        System.Data.DataSet ds_temp = new System.Data.DataSet();
                        
                        // Fields come in their stored sorting order, and indeks numbers them from
                        // 0 in that order.
                        string s_select = "select * from fsnav_field where fsnav_node_id = '" + SqlQuote(s_listnavn) + "' order by sorting";

                        bool b_isdetail = false;
                        
                        s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_field", s_select);
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        // An empty field list leaves the table empty and the call still returns
                        // OK.
                        if (ds_temp.Tables[0].Rows.Count > 0)
                        {
                            int x_pos = 1000;
                            int index = 0;
                            foreach (System.Data.DataRow row_temp in ds_temp.Tables[0].Rows)
                            {
                                // The row goes straight into the caller's table through dt, so no
                                // copy back into ds is needed.
                                System.Data.DataRow nyRad = dt.NewRow();

                                nyRad["listnavn"] = s_listnavn;
                                nyRad["indeks"] = index;
                                // One caption query runs per field, over the same open connection.
                                // overskrift_en reuses the text from the norwegian column.
                                nyRad["overskrift_no"] = GetCaption(isyeconn, row_temp["fmttxt_nmbr"].ToString(), s_conf);
                                nyRad["overskrift_en"] = nyRad["overskrift_no"];
                                nyRad["overskrift_se"] = System.DBNull.Value;
                                nyRad["overskrift_de"] = System.DBNull.Value;
                                nyRad["overskrift_es"] = System.DBNull.Value;
                                nyRad["overskrift_fr"] = System.DBNull.Value;
                                nyRad["tabellnavn"] = row_temp["source_table"].ToString();
                                // feltnavn is upper-cased; for example a field named pump_no
                                // becomes PUMP_NO.
                                nyRad["feltnavn"] = row_temp["name"].ToString().ToUpper();
                                // Every column is typed TEKST with bredde 100. The remaining
                                // layout, language and tooltip columns are left as DBNull.
                                nyRad["felttype"] = "TEKST";
                                nyRad["xpos"] = System.DBNull.Value;
                                nyRad["ypos"] = System.DBNull.Value;
                                nyRad["bredde"] = 100;
                                nyRad["hoyde"] = System.DBNull.Value;
                                nyRad["xpos_l"] = System.DBNull.Value;
                                nyRad["ypos_l"] = System.DBNull.Value;
                                nyRad["bredde_l"] = System.DBNull.Value;
                                nyRad["hoyde_l"] = System.DBNull.Value;
                                nyRad["dspsql"] = System.DBNull.Value;
                                nyRad["listsql"] = System.DBNull.Value;
                                nyRad["defaultvalue"] = System.DBNull.Value;
                                nyRad["obligatorisk"] = System.DBNull.Value;
                                nyRad["validatetype"] = System.DBNull.Value;
                                nyRad["validatesql"] = System.DBNull.Value;
                                nyRad["lovtype"] = System.DBNull.Value;
                                nyRad["lovsql"] = System.DBNull.Value;
                                nyRad["maxlength"] = System.DBNull.Value;
                                nyRad["ikonnavn"] = System.DBNull.Value;
                                nyRad["calculate"] = System.DBNull.Value;
                                nyRad["tooltip_no"] = System.DBNull.Value;
                                nyRad["tooltip_en"] = System.DBNull.Value;
                                nyRad["tooltip_se"] = System.DBNull.Value;
                                nyRad["tooltip_de"] = System.DBNull.Value;
                                nyRad["tooltip_es"] = System.DBNull.Value;
                                nyRad["tooltip_fr"] = System.DBNull.Value;
                                nyRad["radindeks"] = System.DBNull.Value;
                                nyRad["sorteringsindeks"] = System.DBNull.Value;
                                nyRad["sorteringsretning"] = System.DBNull.Value;
                                nyRad["vis"] = "J";
                                nyRad["modul"] = System.DBNull.Value;
                                dt.Rows.Add(nyRad);

                                index++;
                            }
                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                // cDBException carries its text in JTMessage, while other exceptions use Message.
                // Either way the text becomes the returned status instead of being rethrown.
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Builds objektledetekster rows for one form section of node s_variant. With b_groups it
        /// emits one GROUP row per distinct group title. Otherwise s_field chooses GRP_MAIN for
        /// ungrouped fields, a group title for that group's fields, or TAB_&lt;id&gt; for a single
        /// DETAIL row. ds_object supplies the data columns each field is checked against.
        /// </summary>
        public static string GetFieldsISYE(cDBConn conn, ref System.Data.DataSet ds, string s_field, string scat, string s_variant, System.Data.DataSet ds_object, bool b_groups, string s_conf)
        {
            string s_error = "OK";

            try
            {
                // The language columns other than _no and _en, and tooltips other than _no and
                // _en, are not set in this method and keep their column defaults.
                string s_cmd = "select kategori, nivaa, variant, skjermopplosning, brukerid, ledetekst_no, ledetekst_en, ledetekst_se, "
                      + "ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, tabellnavn, felttype, listtype, lovtype, lovsql, validatetype, "
                      + "validatesql, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, webcol, webrow, vis, obligatorisk, "
                      + "font, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltlengde, oppdaterbart, "
                      + "defaultverdi, modul, sortering from objektledetekster";


                s_error = conn.GetDataSet(ref ds, "objektledetekster", s_cmd + " where kategori = 'ISYEDUMMY'");
                if (s_error != "OK")
                {
                    throw new cDBException(s_error);
                }
                DataTable dt = (DataTable)ds.Tables["objektledetekster"];


                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");

                    if (isyeconn.DBStatus() == "OK")
                    {
                        System.Data.DataSet ds_temp = new System.Data.DataSet();
                      
                        // Three queries compete: this one, the GRP_MAIN variant and the b_groups
                        // grouping query. b_groups is checked last, so when it is true s_field
                        // does not affect the query.
                        string s_select = "select * from fsnav_field where fsnav_node_id = '" + SqlQuote(s_variant) + "' and group_title_txtnmbr = '" + SqlQuote(s_field) + "' order by sorting";

                        if (s_field == "GRP_MAIN") 
                        {
                            // GRP_MAIN matches fields with no group. Both NULL and empty strings
                            // are tested because either can appear in the Access file.
                            s_select = "select * from fsnav_field where fsnav_node_id = '" + SqlQuote(s_variant) + "' and (group_title_txtnmbr is null or group_title_txtnmbr = '') order by sorting";
                        }
                        else if (s_field == "OBJECTDETAILS")
                        {
                        }

                        bool b_isdetail = false;

                        if (b_groups)
                        {
                            // Groups are ordered by their first field's sorting, so group boxes
                            // stack in the same order their fields appear. An empty group title is
                            // shown as GRP_MAIN further down.
                            s_select = "select group_title_txtnmbr, min(sorting) as sortering, sum(colspan) as col_count from fsnav_field where fsnav_node_id = '" + SqlQuote(s_variant) + "' group by group_title_txtnmbr order by 2";
                        }
                        else if (s_field.StartsWith("TAB_"))
                        {
                            // Only reached when b_groups is false, so a TAB_ name with b_groups
                            // true still yields group rows.
                            b_isdetail = true;
                        }
                        s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_field", s_select);
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        if (b_isdetail)
                        {

                            // The DETAIL row fills the section at 10,10 with bredde 1000 and hoyde
                            // 500. For s_field TAB_205, feltnavn is 205 and listtype is ISYE205,
                            // which names the child node whose list goes there.
                            System.Data.DataRow nyRad = dt.NewRow();

                            nyRad["kategori"] = scat;
                            nyRad["nivaa"] = 1;
                            nyRad["variant"] = s_variant;
                            nyRad["skjermopplosning"] = "DEFAULT";
                            // brukerid is the database owner upper-cased, as on the other rows of
                            // this method.
                            nyRad["brukerid"] = cStartData.DBOwner.ToUpper();
                            nyRad["ledetekst_no"] = "";
                            nyRad["ledetekst_en"] = "";
                            nyRad["feltnavn"] = s_field.Substring(4);
                            nyRad["tabellnavn"] = "";
                            nyRad["felttype"] = "DETAIL";
                            nyRad["listtype"] = "ISYE" + s_field.Substring(4);
                            nyRad["lovtype"] = "";
                            nyRad["lovsql"] = "";
                            nyRad["validatetype"] = "";
                            nyRad["validatesql"] = "";
                            nyRad["xpos"] = 10;
                            nyRad["ypos"] = 10;
                            nyRad["bredde"] = 1000;
                            nyRad["hoyde"] = 500;
                            nyRad["xpos_l"] = System.DBNull.Value;
                            nyRad["ypos_l"] = System.DBNull.Value;
                            nyRad["bredde_l"] = System.DBNull.Value;
                            nyRad["hoyde_l"] = System.DBNull.Value;
                            nyRad["webcol"] = System.DBNull.Value;
                            nyRad["webrow"] = System.DBNull.Value;
                            nyRad["vis"] = "J";
                            nyRad["obligatorisk"] = System.DBNull.Value;
                            nyRad["font"] = System.DBNull.Value;
                            nyRad["tooltip_no"] = System.DBNull.Value;
                            nyRad["tooltip_en"] = System.DBNull.Value;
                            nyRad["feltlengde"] = System.DBNull.Value;
                            nyRad["oppdaterbart"] = System.DBNull.Value;
                            nyRad["defaultverdi"] = System.DBNull.Value;
                            nyRad["modul"] = System.DBNull.Value;
                            nyRad["sortering"] = 1;
                            dt.Rows.Add(nyRad);

                        }
                        else
                        {
                            if (ds_temp.Tables[0].Rows.Count > 0)
                            {
                                // The layout is a four-column grid, 1000 units wide, with rows 30
                                // high. Column n puts its label at 10+250n and its field at
                                // 140+250n. A colspan of 1 to 3 maps to a width of 100, 350 or
                                // 650; anything larger maps to 850.
                                int index = 1;
                                // Columns already used on the current row, from 0 to 4. It goes
                                // above 4 only after a single span larger than 4.
                                int x_colcount = 0;
                                // Top of the current row or group box, starting at 25.
                                int y_pos = 25;
                                int x_pos = 140;
                                int xlbl_pos = 10;
                                int width = 1000;
                                // Stays 30 in field mode and is written to hoyde on every field.
                                // In group mode it is recomputed for each group.
                                int gry_height = 30;
                                foreach (System.Data.DataRow row_temp in ds_temp.Tables[0].Rows)
                                {

                                    if (b_groups)
                                    {
                                        double col_count = System.Convert.ToDouble(row_temp["col_count"]);
                                        // The group height allows one 30-unit row for every four
                                        // summed colspans, plus two rows for title and padding.
                                        // For example, col_count 9 gives trunc(9/4)=2, so the
                                        // height is (2+2)*30 = 120.
                                        int gr_count = System.Convert.ToInt32(System.Math.Truncate(col_count / 4));
                                        gry_height = (gr_count + 2) * 30;
                                    }
                                    else
                                    {
                                        // A DBNull colspan throws here, ending the call with that
                                        // error while rows already added stay in dt.
                                        int col_span = System.Convert.ToInt32(row_temp["colspan"]);

                                        // A field that would overflow the four columns wraps to a
                                        // new row. For example, spans 2, 2 and 1 give x_colcount
                                        // values of 0, 2 and then 4, so the third field wraps. A
                                        // single span above 4 always starts a new row and sets
                                        // x_colcount past 4, so the next field wraps too.
                                        if ((x_colcount + col_span) > 4)
                                        {
                                            y_pos = y_pos + 30;
                                            x_colcount = 0;
                                        }
                                        if (col_span == 1)
                                        {
                                            width = 100;
                                        }
                                        else if (col_span == 2)
                                        {
                                            width = 350;
                                        }
                                        else if (col_span == 3)
                                        {
                                            width = 650;
                                        }
                                        else
                                        {
                                            width = 850;
                                        }

                                        // Positions come from the column the field starts in. For
                                        // example, after spans 2 and 1 the next field starts in
                                        // column 3, with its label at 760 and the field at 890.
                                        if (x_colcount == 0)
                                        {
                                            xlbl_pos = 10;
                                            x_pos = 140;
                                        }
                                        else if (x_colcount == 1)
                                        {
                                            xlbl_pos = 260;
                                            x_pos = 390;
                                        }
                                        else if (x_colcount == 2)
                                        {
                                            xlbl_pos = 510;
                                            x_pos = 640;
                                        }
                                        else
                                        {
                                            xlbl_pos = 760;
                                            x_pos = 890;
                                        }

                                        // Advanced only after the positions are picked, so the
                                        // values above describe where this field starts.
                                        x_colcount = x_colcount + col_span;

                                    }

                                    string s_group_title_txtnmbr = row_temp["group_title_txtnmbr"].ToString();
                                    if (s_group_title_txtnmbr.Length == 0)
                                    {
                                        s_group_title_txtnmbr = "GRP_MAIN";
                                    }

                                    if (b_groups)
                                    {
                                        System.Data.DataRow nyRad = dt.NewRow();

                                        nyRad["kategori"] = scat;
                                        nyRad["nivaa"] = 1;
                                        nyRad["variant"] = s_variant;
                                        nyRad["skjermopplosning"] = "DEFAULT";
                                        nyRad["brukerid"] = cStartData.DBOwner.ToUpper();
                                        // An empty title is looked up as GRP_MAIN itself, so the
                                        // main group shows whatever fmtlocalization holds for that
                                        // id, or a blank caption when there is none.
                                        nyRad["ledetekst_no"] = GetCaption(isyeconn, s_group_title_txtnmbr, s_conf);
                                        nyRad["ledetekst_en"] = nyRad["ledetekst_no"];
                                        // feltnavn holds the group title, the value that, passed
                                        // as s_field to this method, selects the group's fields.
                                        nyRad["feltnavn"] = s_group_title_txtnmbr;
                                        nyRad["tabellnavn"] = "";
                                        nyRad["felttype"] = "GROUP";
                                        nyRad["listtype"] = "";
                                        nyRad["lovtype"] = "";
                                        nyRad["lovsql"] = "";
                                        nyRad["validatetype"] = "";
                                        nyRad["validatesql"] = "";
                                        nyRad["xpos"] = 10;
                                        nyRad["ypos"] = y_pos;
                                        nyRad["bredde"] = 1000;
                                        nyRad["hoyde"] = gry_height;
                                        nyRad["xpos_l"] = System.DBNull.Value;
                                        nyRad["ypos_l"] = System.DBNull.Value;
                                        nyRad["bredde_l"] = System.DBNull.Value;
                                        nyRad["hoyde_l"] = System.DBNull.Value;
                                        nyRad["webcol"] = System.DBNull.Value;
                                        nyRad["webrow"] = System.DBNull.Value;
                                        nyRad["vis"] = "J";
                                        nyRad["obligatorisk"] = System.DBNull.Value;
                                        nyRad["font"] = System.DBNull.Value;
                                        nyRad["tooltip_no"] = System.DBNull.Value;
                                        nyRad["tooltip_en"] = System.DBNull.Value;
                                        nyRad["feltlengde"] = System.DBNull.Value;
                                        nyRad["oppdaterbart"] = System.DBNull.Value;
                                        nyRad["defaultverdi"] = System.DBNull.Value;
                                        nyRad["modul"] = System.DBNull.Value;
                                        // sortering numbers rows from 1 in query order, for groups
                                        // and fields alike.
                                        nyRad["sortering"] = index;
                                        dt.Rows.Add(nyRad);
                                        // Each group box advances the cursor by its own height
                                        // plus a 10-unit gap.
                                        y_pos = y_pos + gry_height + 10;
                                    }
                                    else
                                    {
                                        System.Data.DataRow nyRad = dt.NewRow();
                                        nyRad["kategori"] = scat;
                                        nyRad["nivaa"] = 1;
                                        nyRad["variant"] = s_variant;
                                        nyRad["skjermopplosning"] = "DEFAULT";
                                        nyRad["brukerid"] = cStartData.DBOwner.ToUpper();
                                        // The field's own fmttxt_nmbr gives its caption.
                                        nyRad["ledetekst_no"] = GetCaption(isyeconn, row_temp["fmttxt_nmbr"].ToString(), s_conf);
                                        nyRad["ledetekst_en"] = nyRad["ledetekst_no"];
                                        nyRad["feltnavn"] = row_temp["name"].ToString().ToUpper();
                                        nyRad["tabellnavn"] = "";
                                        // felttype starts from the type id, may be replaced by
                                        // COMBOBOX below, and then may get the _NODB suffix. For
                                        // example, a type 5 field missing from ds_object becomes
                                        // DATO_NODB.
                                        nyRad["felttype"] = GetFieldType(row_temp["fsnav_fieldtype_id"].ToString());
                                        nyRad["listtype"] = "";
                                        // Only picklist type 1 that has a list query becomes a
                                        // combo box; other picklist types stay plain fields.
                                        if ((row_temp["list_select"].ToString().Length > 0) && (row_temp["fsnav_picklist_type_id"].ToString() == "1"))
                                        {
                                            nyRad["felttype"] = "COMBOBOX";
                                            nyRad["lovtype"] = "ISYELISTBOX";
                                            // The stored list_select text goes into lovsql
                                            // unchanged.
                                            nyRad["lovsql"] = row_temp["list_select"].ToString();
                                        }
                                        else
                                        {
                                            nyRad["lovtype"] = "";
                                            nyRad["lovsql"] = "";

                                        }
                                        // A field absent from the object's own data columns gets
                                        // felttype with "_NODB" appended, so the form does not try
                                        // to bind it to data.
                                        if (!ds_object.Tables[0].Columns.Contains(nyRad["feltnavn"].ToString()))
                                        {
                                            nyRad["felttype"] = nyRad["felttype"].ToString() + "_NODB";
                                        }

                                        nyRad["validatetype"] = "";
                                        nyRad["validatesql"] = "";  
                                        nyRad["xpos"] = x_pos;
                                        nyRad["ypos"] = y_pos;
                                        nyRad["bredde"] = width;
                                        // gry_height is 30 in this branch, so every field is one
                                        // row high.
                                        nyRad["hoyde"] = gry_height;
                                        nyRad["xpos_l"] = xlbl_pos;
                                        nyRad["ypos_l"] = System.DBNull.Value;
                                        nyRad["bredde_l"] = System.DBNull.Value;
                                        nyRad["hoyde_l"] = System.DBNull.Value;
                                        nyRad["webcol"] = System.DBNull.Value;
                                        nyRad["webrow"] = System.DBNull.Value;
                                        nyRad["vis"] = "J";
                                        nyRad["obligatorisk"] = System.DBNull.Value;
                                        nyRad["font"] = System.DBNull.Value;
                                        nyRad["tooltip_no"] = System.DBNull.Value;
                                        nyRad["tooltip_en"] = System.DBNull.Value;
                                        nyRad["feltlengde"] = System.DBNull.Value;
                                        nyRad["oppdaterbart"] = System.DBNull.Value;
                                        nyRad["defaultverdi"] = System.DBNull.Value;
                                        nyRad["modul"] = System.DBNull.Value;
                                        nyRad["sortering"] = index;
                                        dt.Rows.Add(nyRad);
                                    }

                                    index++;
                                }
                            }
                        }

                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Supplies one fixed OBJECTDETAILS section row, bredde 1000 and hoyde 700, under modul
        /// UTSTYR. No .mdb file is opened, and the row is the same for any scat, s_variant and
        /// s_conf.
        /// </summary>
        public static string GetNonTabsISYE(cDBConn conn, ref System.Data.DataSet ds, string scat, string s_variant, string s_conf)
        {
            string s_error = "OK";
            try
            {
                string s_cmd = "select ledetekst_no, ledetekst_en, ledetekst_se, "
                      + "ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul, bredde, hoyde from objektledetekster";
                // This column list is shorter than GetFieldsISYE's, so only these columns exist on
                // the table this method returns.
                s_error = conn.GetDataSet(ref ds, "objektledetekster", s_cmd + " where kategori = 'ISYEDUMMY'");
                if (s_error != "OK")
                {
                    throw new cDBException(s_error);
                }
                DataTable dt = (DataTable)ds.Tables["objektledetekster"];
                System.Data.DataRow nyRad = dt.NewRow();
                nyRad["ledetekst_no"] = "";
                nyRad["ledetekst_en"] = "";
                nyRad["sortering"] = 1;
                nyRad["feltnavn"] = "OBJECTDETAILS";
                nyRad["felttype"] = "OBJECTDETAILS";
                nyRad["modul"] = "UTSTYR";
                nyRad["bredde"] = 1000;
                nyRad["hoyde"] = 700;
                dt.Rows.Add(nyRad);
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Turns child nodes of s_variant into TABPAGE rows. The query has no ORDER BY, so the tab
        /// order, and with it sortering, follows whatever order the database returns.
        /// </summary>
        public static string GetTabsISYE(cDBConn conn, ref System.Data.DataSet ds, string scat, string s_variant, string s_conf)
        {
            string s_error = "OK";
            try
            {
                string s_cmd = "select ledetekst_no, ledetekst_en, ledetekst_se, "
                      + "ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul, bredde, hoyde from objektledetekster";
                s_error = conn.GetDataSet(ref ds, "objektledetekster", s_cmd + " where kategori = 'ISYEDUMMY'");
                if (s_error != "OK")
                {
                    throw new cDBException(s_error);
                }
                DataTable dt = (DataTable)ds.Tables["objektledetekster"];
                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (isyeconn.DBStatus() == "OK")
                    {
                        System.Data.DataSet ds_temp = new System.Data.DataSet();
                        // The join links each parent-child row p to the child node n, whose
                        // fmttxt_nmbr gives the tab caption.
                        s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_node_parent", "select p.detail, p.client_windows, p.fsnav_node_child_id, n.fmttxt_nmbr from fsnav_node n, fsnav_node_parent p where n.fsnav_node_id = p.fsnav_node_child_id and p.fsnav_node_parent_id = '" + SqlQuote(s_variant) + "'");
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        if (ds_temp.Tables[0].Rows.Count > 0)
                        {
                            int index = 1;
                            foreach (System.Data.DataRow row_temp in ds_temp.Tables[0].Rows)
                            {
                                // Only child nodes with both flags set to -1, which is the Access
                                // value for true, become tab pages. The tab name TAB_<child id> is
                                // what GetFieldsISYE later recognises.
                                if (row_temp["detail"].ToString() == "-1" && row_temp["client_windows"].ToString() == "-1")
                                {
                                    System.Data.DataRow nyRad = dt.NewRow();

                                    nyRad["ledetekst_no"] = GetCaption(isyeconn, row_temp["fmttxt_nmbr"].ToString(), s_conf);
                                    nyRad["ledetekst_en"] = nyRad["ledetekst_no"];
                                    nyRad["sortering"] = index;
                                    nyRad["feltnavn"] = "TAB_" + row_temp["fsnav_node_child_id"].ToString();
                                    nyRad["felttype"] = "TABPAGE";
                                    nyRad["modul"] = "UTSTYR";
                                    nyRad["bredde"] = 1000;
                                    nyRad["hoyde"] = 700;
                                    dt.Rows.Add(nyRad);
                                    // index only advances for accepted children, so sortering runs
                                    // 1, 2, 3 without gaps.
                                    index++;
                                }
                            }
                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }



        /// <summary>
        /// Supplies one MAIN row with sortering 1. No .mdb file is opened, and the row does not
        /// depend on scat or s_variant.
        /// </summary>
        public static string GetMainSetupISYE(cDBConn conn, ref System.Data.DataSet ds, string scat, string s_variant)
        {
            string s_error = "OK";
            try
            {
                string s_cmd = "select ledetekst_no, ledetekst_en, ledetekst_se, "
                      + "ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering from objektledetekster";
                s_error = conn.GetDataSet(ref ds, "objektledetekster", s_cmd + " where kategori = 'ISYEDUMMY'");
                if (s_error != "OK")
                {
                    throw new cDBException(s_error);
                }
                DataTable dt = (DataTable)ds.Tables["objektledetekster"];
                System.Data.DataRow nyRad = dt.NewRow();
                nyRad["sortering"] = 1;
                nyRad["feltnavn"] = "MAIN";
                nyRad["felttype"] = "MAIN";
                dt.Rows.Add(nyRad);
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }


          /// <summary>
          /// Runs the child query only to report whether it succeeds; the result is discarded and
          /// ds is not filled.
          /// </summary>
          public static string GetNodeSetup(cDBConn conn, ref System.Data.DataSet ds, string scat, string s_conf)
        {
            string s_error = "OK";
            try
            {
                // An empty configuration path skips the query and returns OK.
                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (isyeconn.DBStatus() == "OK")
                    {
                        System.Data.DataSet ds_temp = new System.Data.DataSet();
                        s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_node_parent", "select p.detail, p.client_windows, p.fsnav_node_child_id, n.fmttxt_nmbr from fsnav_node n, fsnav_node_parent p where n.fsnav_node_id = p.fsnav_node_child_id and p.fsnav_node_parent_id = '" + SqlQuote(scat) + "'");
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Returns the first parent found, or an empty string on no parent or any error. Errors are
        /// never reported to the caller.
        /// </summary>
        public static string GetParentToRoot(string s_isyecat, string s_conf)
        {
            string s_error = "OK";
            string s_parent = "";
            try
            {
                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");
                    if (isyeconn.DBStatus() == "OK")
                    {
                        // Only the first row is used. With several parents, the one the database
                        // returns first wins, because the query has no ORDER BY.
                        string s_select = "select fsnav_node_parent_id from fsnav_node_parent where fsnav_node_child_id = '" + SqlQuote(s_isyecat) + "'"; 
                        System.Data.DataSet ds_ptr = new System.Data.DataSet();

                        s_error = isyeconn.GetDataSet(ref ds_ptr, "fsnav_node_parent", s_select);
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        if (ds_ptr.Tables[0].Rows.Count > 0)
                        {
                            s_parent = ds_ptr.Tables[0].Rows[0]["fsnav_node_parent_id"].ToString();
                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_parent;
        }

        /// <summary>
        /// Fills jtrotnoder with one root node for each child of the requested category, reading
        /// captions, icons and select statements from the configuration file named in the category
        /// string. Before listing, it primes ht_isyeconfig for the category's parent and for the
        /// category itself.
        /// </summary>
        public static string GetRootNodes(cDBConn conn, ref System.Data.DataSet ds, string sc)
        {
            string s_error = "OK";
            try
            {
                string s_searchcat = sc;
                string s_configdb = "EBA";
                // The incoming category has the form "<configdb>_<category>[_<node>]". For example
                // "EBA_100_205" opens EBA.mdb, lists children of 100 and keeps only node 205. With
                // no underscore at all, EBA is used and the whole string is the category.
                int i_sep = s_searchcat.IndexOf("_");
                if (i_sep > -1)
                {
                    // A leading underscore, as in "_100", leaves s_configdb empty, so the file
                    // opened is s_db plus ".mdb" alone.
                    s_configdb = s_searchcat.Substring(0, i_sep);
                    s_searchcat = s_searchcat.Substring(i_sep + 1);
                }
                int i_nodesep = s_searchcat.IndexOf("_");
                string s_nodekategori = "";
                if (i_nodesep > -1)
                {
                    // A trailing underscore, as in "EBA_100_", leaves the node filter empty, so
                    // all children are shown.
                    if (s_searchcat.Length > (i_nodesep + 1))
                    {
                        s_nodekategori = s_searchcat.Substring(i_nodesep + 1);
                    }
                    else
                    {
                        s_nodekategori = "";
                    }
                    s_searchcat = s_searchcat.Substring(0, i_nodesep);
                }

                // The ISYEDUMMY filter is expected to match no rows. It only gives ds an empty
                // jtrotnoder table with the right columns, plus two blank text columns for the
                // select statement and source table. Its status is not captured, so the check
                // below always sees "OK".
                conn.GetDataSet(ref ds, "jtrotnoder", "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2, modulrettighet, '' as select_stmt, '' as source_table from jtrotnoder where modul = 'ISYEDUMMY' order by indeks");

                if (s_error != "OK")
                {
                    throw new cDBException(s_error);
                }
                DataTable dt = (DataTable)ds.Tables["jtrotnoder"];

                // s_db is set here from the JT parameter, and every other method in this class
                // reads it. Those methods therefore depend on GetRootNodes having run first;
                // before that, s_db is null and .Length throws, which the catch turns into an
                // error string.
                s_db = JTLib.cStartData.GetJTParameter("ISYEConfigDB_Path");

                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_configdb + ".mdb", "OLEDB", "MSAccess");
                    if (isyeconn.DBStatus() == "OK")
                    {
                        // The grandparent's children are cached before the requested category's
                        // children, so detail lookups for sibling nodes of the requested category
                        // are also present in ht_isyeconfig.
                        string smct = GetParentToRoot(s_searchcat, s_configdb);
                        if (smct.Length > 0)
                        {
                            // FetchConfig returns at once for a category it has already read, so
                            // expanding the same root again costs no further reads.
                            FetchConfig(smct, s_configdb);
                        }
                        FetchConfig(s_searchcat, s_configdb);
                        System.Data.DataSet ds_temp = new System.Data.DataSet();
                        // Children are listed in fsnav_node_parent.sorting order.
                        s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_node", "select n.fsnav_node_id, n.fmttxt_nmbr, n.select_stmt, n.source_table, n.icon, n.caption from fsnav_node n, fsnav_node_parent p where p.fsnav_node_parent_id = '" + SqlQuote(s_searchcat) + "' and p.fsnav_node_child_id = n.fsnav_node_id order by p.sorting");
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        if (ds_temp.Tables[0].Rows.Count > 0)
                        {
                            int index = 1;
                            foreach (System.Data.DataRow row_temp in ds_temp.Tables[0].Rows)
                            {
                                // An empty node filter accepts every child. Otherwise only
                                // children whose id equals the text after the second underscore
                                // are kept.
                                if ((s_nodekategori == "") || (s_nodekategori == row_temp["fsnav_node_id"].ToString()))
                                {
                                    System.Data.DataRow nyRad = dt.NewRow();

                                    nyRad["rotnodenavn_no"] = GetCaption(isyeconn, row_temp["fmttxt_nmbr"].ToString(), s_configdb);
                                    nyRad["rotnodenavn_en"] = nyRad["rotnodenavn_no"];
                                    nyRad["modul"] = "";
                                    nyRad["rotnodekategori"] = row_temp["fsnav_node_id"].ToString();
                                    nyRad["rotnodenivaa"] = 1;
                                    // The configuration database name is carried in the root type
                                    // ("ISYEROOT_EBA") so later expansions know which .mdb file to
                                    // open.
                                    nyRad["rotnodetype"] = "ISYEROOT_" + s_configdb;
                                    nyRad["rotnodevariant"] = row_temp["fsnav_node_id"].ToString();
                                    nyRad["rotnodekode"] = "";
                                    nyRad["canexpand"] = "J";
                                    nyRad["userqueryid"] = "";
                                    // The "isye" prefix matches the icon names FetchConfig stores;
                                    // for example icon pump gives isyepump.
                                    nyRad["icon1"] = "isye" + row_temp["icon"].ToString();
                                    nyRad["icon2"] = nyRad["icon1"];
                                    nyRad["modulrettighet"] = "";
                                    // The caption column is passed to cISYEObject.GetOrderBy, and
                                    // what it returns is appended directly to the stored select
                                    // statement. The stored statement therefore must not already
                                    // end in an ORDER BY clause.
                                    nyRad["select_stmt"] = row_temp["select_stmt"].ToString() + cISYEObject.GetOrderBy(row_temp["caption"].ToString());
                                    nyRad["source_table"] = row_temp["source_table"].ToString();
                                    dt.Rows.Add(nyRad);

                                    index++;
                                }
                            }
                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Appends one jtmenyelementer row for each tool in drows, each followed directly by its
        /// children, depth first. For example, tools A and B, with A owning A1, give rows A, A1, B.
        /// ds_temp holds every tool of the node, so children are found there without another query.
        /// </summary>
        private static void AddMenuItems(cDBConn configconn, ref DataTable dt, DataSet ds_temp, string s_isyecat, DataRow[] drows, bool b_ribbon, string s_conf)
        {
            foreach (DataRow row_temp in drows)
            {
                System.Data.DataRow nyRad = dt.NewRow();

                nyRad["kategori"] = s_isyecat;
                // Every row gets variant STD, nivaa 1 and startgruppe J whatever its depth. The
                // hierarchy is carried only by navn and tilhorer.
                nyRad["variant"] = "STD";
                nyRad["nivaa"] = 1;
                nyRad["ledetekst_no"] = GetCaption(configconn, row_temp["fmttxt_nmbr"].ToString(), s_conf);

                // A node id on a tool becomes the ISYE<id> event name; tools without one get an
                // empty event.
                if (row_temp["fsnav_node_id"].ToString().Length > 0)
                {
                    nyRad["hendelse"] = "ISYE" + row_temp["fsnav_node_id"].ToString();
                }
                else
                {
                    nyRad["hendelse"] = "";
                }
                nyRad["ikon"] = "isye" + row_temp["icon"].ToString();
                nyRad["navn"] = row_temp["tool_code"].ToString();
                // For a top-level tool the parent code is DBNull, whose ToString gives an empty
                // string.
                nyRad["tilhorer"] = row_temp["parent_tool_code"].ToString();
                // Children are found by matching parent_tool_code. The call recurses, so each
                // dropdown is followed directly by its items. A tool that is its own ancestor
                // would recurse without end.
                DataRow[] drows_hits = ds_temp.Tables[0].Select("parent_tool_code = '" + SqlQuote(row_temp["tool_code"].ToString()) + "'");
                bool b_hasitems = false;
                if (drows_hits.Length > 0)
                {
                    b_hasitems = true;
                }

                if (b_ribbon)
                {
                    if (b_hasitems)
                    {
                        nyRad["type"] = "MENYELEMENTDROPDOWN";
                    }
                    else
                    {
                        nyRad["type"] = "MENYELEMENT";
                    }
                }
                else
                {
                    if (b_hasitems)
                    {
                        nyRad["type"] = "BARDROPDOWN";
                    }
                    else
                    {
                        nyRad["type"] = "BARITEM";
                    }
                }
                nyRad["startgruppe"] = "J";
                nyRad["modul"] = "";
                dt.Rows.Add(nyRad);
                if (b_hasitems)
                {
                    AddMenuItems(configconn, ref dt, ds_temp, s_isyecat, drows_hits, b_ribbon, s_conf);
                }
            }
        }

        /// <summary>
        /// Adds toolbar or ribbon entries for a navigation node to the jtmenyelementer table
        /// already in ds. Unlike the other builders it does not create that table; without it dt is
        /// null and the first NewRow throws, which is returned as the error text.
        /// </summary>
        public static string GetToolsISYE(cDBConn conn, ref System.Data.DataSet ds, string s_isyecat, bool b_ribbon, string s_conf)
        {
            string s_error = "OK";
            try
            {
                DataTable dt = (DataTable)ds.Tables["jtmenyelementer"];
                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");

                    if (isyeconn.DBStatus() == "OK")
                    {
                        System.Data.DataSet ds_temp = new System.Data.DataSet();

                        string s_navcategory = s_isyecat;
                        // A leading "ISY" plus one character, such as "ISY_" or "ISYE", is dropped
                        // to get the navigation node id. Strings of four characters or fewer are
                        // left as they are.
                        if ((s_navcategory.ToUpper().StartsWith("ISY")) && (s_navcategory.Length > 4))
                        {
                            // For example, ISYE205 becomes 205. The check is on the upper-cased
                            // text, so isy_205 also becomes 205.
                            s_navcategory = s_navcategory.Substring(4);
                        }
                        string s_select = "select t.* from fs_tools t, fs_nav_tools n where n.tool_code = t.tool_code and n.fsnav_node_id = '" + SqlQuote(s_navcategory) + "' order by n.sorting";

                        // The result goes into a fresh dataset and is read through Tables[0], so
                        // the table name given here does not matter to the code below.
                        s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_field", s_select);
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        if (ds_temp.Tables[0].Rows.Count > 0)
                        {
                            // Top-level tools are those with no parent code; tools whose parent
                            // code is an empty string are not picked up.
                            DataRow[] drows = ds_temp.Tables[0].Select("parent_tool_code is null");
                            AddMenuItems(isyeconn, ref dt, ds_temp, s_isyecat, drows, b_ribbon, s_conf);

                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }


        /// <summary>
        /// Loads the fs_tools row for a tool code, then the fsnav_node row it points to, into the
        /// caller's dataset. Only the first tool row's fsnav_node_id is followed.
        /// </summary>
        public static string GetToolPerformance(ref System.Data.DataSet ds, string s_isyecat, string s_conf)
        {
            string s_error = "OK";
            try
            {
                if (s_db.Length > 0)
                {
                    cDBConn isyeconn = new cDBConn(s_db + s_conf + ".mdb", "OLEDB", "MSAccess");

                    if (isyeconn.DBStatus() == "OK")
                    {
                        string s_navcategory = s_isyecat;
                        // Same ISY prefix rule as in GetToolsISYE, here applied to a tool code.
                        if ((s_navcategory.ToUpper().StartsWith("ISY")) && (s_navcategory.Length > 4))
                        {
                            s_navcategory = s_navcategory.Substring(4);
                        }
                        string s_select = "select t.* from fs_tools t where t.tool_code = '" + SqlQuote(s_navcategory) + "'";


                        // The tool row and then its node row are loaded into the caller's dataset
                        // as two tables. Tables[0] is fs_tools only when ds starts out empty.
                        s_error = isyeconn.GetDataSet(ref ds, "fs_tools", s_select);
                        if (s_error != "OK")
                        {
                            throw new cDBException(s_error);
                        }
                        // With no matching tool only fs_tools is loaded, and OK is returned.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string ss_navcategory = ds.Tables[0].Rows[0]["fsnav_node_id"].ToString();
                            s_select = "select t.* from fsnav_node t where t.fsnav_node_id = '" + SqlQuote(ss_navcategory)  + "'";

                            s_error = isyeconn.GetDataSet(ref ds, "fsnav_node", s_select);
                            if (s_error != "OK")
                            {
                                throw new cDBException(s_error);
                            }


                        }
                    }
                    isyeconn.CloseDB();
                    isyeconn.Dispose();
                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Reads the children of parent s_cat from the configuration file and caches each one as an
        /// isyeconfig in ht_isyeconfig, recording the parent in ht_isyeconfigfetched. Nothing is
        /// returned, so the results are visible only through those two static tables.
        /// </summary>
        public static void FetchConfig(string s_cat, string s_configdb)
        {
            string s_error = "OK";
            
            try
            {
                string scfg = s_configdb;
                // A prefix of "ISYE" plus one separator character is stripped, so "ISYE_EBA" opens
                // EBA.mdb. A string of exactly four characters, such as "ISYE", throws in
                // Substring(5) and is swallowed below.
                if (s_configdb.StartsWith ("ISYE"))
                {
                    // s_error is set on each path but never returned, so FetchConfig failures are
                    // silent to callers.
                    scfg = s_configdb.Substring(5);
                }
                // Both caches are static and shared by every call in the process.
                if (ht_isyeconfigfetched == null)
                {
                    ht_isyeconfigfetched = new Hashtable();
                }
                // Each parent category is read once per process; later calls return at once even
                // if the configuration database has changed since.
                if (!(ht_isyeconfigfetched.ContainsKey(s_cat)))
                {
                    // Collects the child ids in sorting order; it becomes the value stored for
                    // s_cat.
                    System.Collections.ArrayList al_cat = new System.Collections.ArrayList();

                    string s_searchcat = s_cat;
                    string s_dbcfg = "EBA";
                    // Only the first underscore splits the category. s_dbcfg and s_searchcat are
                    // derived here but the query below still uses the full s_cat.
                    int i_sep = s_searchcat.IndexOf("_");
                    if (i_sep > -1)
                    {
                        s_dbcfg = s_searchcat.Substring(0, i_sep);
                        s_searchcat = s_searchcat.Substring(i_sep + 1);
                    }



                    if (s_db.Length > 0)
                    {
                        // The file comes from scfg, derived from the caller's database name, not
                        // from the prefix of s_cat.
                        cDBConn isyeconn = new cDBConn(s_db + scfg + ".mdb", "OLEDB", "MSAccess");

                        if (isyeconn.DBStatus() == "OK")
                        {
                            System.Data.DataSet ds_temp = new System.Data.DataSet();
                            // These columns are exactly those copied into isyeconfig below: six
                            // from the node and two from its parent link.
                            s_error = isyeconn.GetDataSet(ref ds_temp, "fsnav_node", "select n.fsnav_node_id, n.select_stmt, n.fmttxt_nmbr, n.caption, n.source_table, n.icon, p.detail, p.supress_class_level from fsnav_node n, fsnav_node_parent p where p.fsnav_node_parent_id = '" + SqlQuote(s_cat) + "' and p.fsnav_node_child_id = n.fsnav_node_id order by p.sorting");
                            if (s_error != "OK")
                            {
                                throw new cDBException(s_error);
                            }
                            if (ds_temp.Tables[0].Rows.Count > 0)
                            {
                                isyeconfig recisyeconfig;

                                foreach (System.Data.DataRow row_temp in ds_temp.Tables[0].Rows)
                                {
                                    al_cat.Add(row_temp["fsnav_node_id"].ToString());

                                    recisyeconfig = new isyeconfig();

                                    recisyeconfig.fsnav_node_id = row_temp["fsnav_node_id"].ToString();
                                    recisyeconfig.select_stmt = row_temp["select_stmt"].ToString();
                                    recisyeconfig.fmttxt_nmbr = row_temp["fmttxt_nmbr"].ToString();
                                    recisyeconfig.caption = row_temp["caption"].ToString();
                                    recisyeconfig.source_table = row_temp["source_table"].ToString();

                                    string s_pkfield = "";
                                    try
                                    {
                                        // The primary-key lookup uses a second, shared connection
                                        // to the asset database, not to the configuration file. It
                                        // is created lazily and kept open on cISYEObject for later
                                        // calls.
                                        if (cISYEObject.isyeconn == null)
                                        {
                                            cISYEObject.isyeconn = new cDBConn(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb, cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
                                        }
                                        // The key column is found from a constraint named PK_ plus
                                        // the upper-cased source table, for example PK_PUMP for
                                        // table pump. A table keyed under any other constraint
                                        // name falls back to the table name plus "_code".
                                        string s_pk = "select column_name from user_cons_columns where constraint_name = 'PK_" + SqlQuote(recisyeconfig.source_table.ToUpper()) + "'";
                                        s_error = cISYEObject.isyeconn.GetText(s_pk, ref s_pkfield);


                                        // GetText reports no hit as "NOTVALID"; that and an empty
                                        // result both fall back to the "_code" column name.
                                        if ((s_pkfield != "NOTVALID") && (s_pkfield.Length > 0))
                                        {
                                        }
                                        else
                                        {
                                            // For example, source_table pump gives pump_code. An
                                            // empty source_table gives just _code. If GetText
                                            // leaves s_pkfield null, Length throws and the catch
                                            // below gives the same fallback.
                                            s_pkfield = recisyeconfig.source_table + "_code";
                                        }
                                    }
                                    catch
                                    {
                                        // Any failure in the key lookup, including a connection
                                        // that cannot be built, falls back to the _code name for
                                        // this node only, and the loop continues with the next
                                        // row.
                                        s_pkfield = recisyeconfig.source_table + "_code";
                                    }



                                    recisyeconfig.pkfield = s_pkfield;
                                    recisyeconfig.detail = row_temp["detail"].ToString();
                                    recisyeconfig.supress_class_level = row_temp["supress_class_level"].ToString();
                                    recisyeconfig.icon = "isye" + row_temp["icon"].ToString();
                                    // Holds the stripped name; for ISYE_EBA it is EBA.
                                    recisyeconfig.s_isyedb = scfg;

                                    if (ht_isyeconfig == null)
                                    {
                                        ht_isyeconfig = new Hashtable();
                                    }

                                    // A node id reachable under two fetched parents keeps the
                                    // entry cached first; the remaining rows are still cached.
                                    if (!ht_isyeconfig.ContainsKey("isye" + recisyeconfig.fsnav_node_id))
                                    {
                                        ht_isyeconfig.Add("isye" + recisyeconfig.fsnav_node_id, recisyeconfig);
                                    }
                                }
                            }                            

                        }
                        isyeconn.CloseDB();
                        isyeconn.Dispose();
                    }
                    // The parent is marked fetched even when the path is empty or the database
                    // failed to open, so an empty list is cached and the lookup is never retried.
                    ht_isyeconfigfetched.Add(s_cat, al_cat);

                }
            }
            catch (cDBException d_ex)
            {
                s_error = d_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_error = ex.Message;
            }
        }

    }
}
