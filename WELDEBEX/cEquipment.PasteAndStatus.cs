/*
 * Manages rows of the utstyr equipment tree, where each row stores its path as ten code columns
 * k1..k10 and its depth in nivaa. PasteEquipment is the entry for moving or copying a node. It
 * reads the source and target paths, picks a code for the pasted node that is not already used
 * under the target, and then either re-parents the row and rewrites its subtree through
 * UpdateEquipmentCodes, or builds new rows through the recursive CopyEquipments, in one
 * transaction on the shared cDBConn. Other members create a single new row, keep the open-revision
 * budget rows of the loaded object's DataSet in step, answer lookups (parent, children, category,
 * generators), and push owner, status or approval to a whole branch by matching its code prefix.
 * Many methods return "OK" or a message text instead of throwing, and values are put into SQL text
 * through EscapeSqlText and SqlObjectId.
 */
using System;
using System.Collections;
using System.Data;

using JTLib;
using JTDBConn;
using JTUserMessage;

// Namespace for SQL classes
namespace WELDEBEX
{
    /// <summary>
    /// WELDEBEX class for equipment management
    /// </summary>
    public partial class cEquipment : cObject
    {
        /// <summary>
        /// Rewrites nivaa and the code columns of one row and, recursively, of its children after a
        /// move. s_setnewcode is a string of ", kN = 'code'" assignments appended to the update;
        /// the caller has already put this row's own code into slot i_newlevel. Returns "OK" or an
        /// error text, and rolls back conn on failure, so it has to run inside the caller's open
        /// transaction.
        /// </summary>
        private static string UpdateEquipmentCodes(cDBConn conn, string s_oldobj, int i_newlevel, string s_setnewcode)
        {
            string s_msg = "OK";
            try
            {
                // Update to new child code
                DataSet ds_now = new DataSet();
                // Children are read and handled before this row's own update, so a subtree is
                // written deepest rows first.
                s_msg = conn.GetDataSet(ref ds_now, "utstyr",
                                        "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, utstyr_k, objid " +
                                        "from utstyr where parent_objid = " + SqlObjectId(s_oldobj));
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                // A row without children goes straight to its own update.
                if (ds_now.Tables.Count > 0 && ds_now.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds_now.Tables[0].Rows)
                    {
                        // DP rows keep their codes and level, and their own children are not
                        // visited.
                        if (dr["kategori"].ToString() != "DP")
                        {
                            string s_level = dr["k" + dr["nivaa"].ToString()].ToString();
                            // With an empty assignment list, as PasteEquipment produces when the
                            // target is at level 0, children are not visited and only this row's
                            // nivaa changes.
                            if (s_setnewcode.Length > 0)
                            {
                                // The child's current code is read from its old level and placed
                                // one slot below this row. Example: a node that sat at level 5 is
                                // moved to level 3, and its child at level 6 has k6 = 'V2'. This
                                // gives "k4 = 'V2'", which replaces the "k4 = '.'" placeholder, so
                                // the child keeps its own code under the new path and its deeper
                                // slots stay '.'.
                                string s_oldcode = "k" + (i_newlevel + 1).ToString() +
                                                   " = '" + EscapeSqlText(dr["k" + dr["nivaa"].ToString()].ToString()) + "'";
                                string s_new = s_setnewcode.Replace("k" + (i_newlevel + 1).ToString() +
                                                                    " = '.'", s_oldcode);
                                // Each child is rewritten one level deeper than this row. The
                                // recursion ends at rows that have no children.
                                s_msg = UpdateEquipmentCodes(conn, dr["objid"].ToString(), i_newlevel + 1, s_new);
                                if (s_msg != "OK")
                                {
                                    // The failing deeper call has already rolled back, so its
                                    // message is passed up without this row being updated.
                                    return s_msg;
                                }
                            }
                        }
                    }
                }
                // Because this check follows the recursion, in a subtree that is too deep the
                // deepest call raises first and its message travels up the chain.
                if (i_newlevel > 10)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("MAXLEVELEXCEEDED"));
                }
                // For a row moved to level 3 this yields text like "update utstyr set nivaa = 3,
                // k1 = 'A', k2 = 'B', k3 = 'X', k4 = '.', ... where objid = 77".
                string s_sql = "update utstyr set nivaa = " + i_newlevel.ToString() + s_setnewcode +
                               " where objid = " + SqlObjectId(s_oldobj);
                conn.NewUpdateCommand(s_sql);
                int i_recs = -1;
                s_msg = conn.ExecuteUpdateSQL(ref i_recs);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                // Update jobplansparepart
                cJobPlan.GenerateJobPlanEQ(conn, s_oldobj);
            }
            catch (cDBException dbe)
            {
                // Rolls back the transaction PasteEquipment opened, so its parent update is
                // discarded together with any code changes.
                conn.Rollback();
                s_msg = dbe.JTMessage;
            }
            catch (Exception eexc)
            {
                conn.Rollback();
                // Unexpected errors are shown to the user as well as returned as text.
                cUserMessage.ExceptionHandling(eexc);
                s_msg = eexc.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Copies one row and, recursively, its whole subtree below s_newparentobj. new_codes_in
        /// carries the codes for the copy, keyed "1".."10". al_copiedobjects collects whatever
        /// CopyEquipment records across the recursion. Does not roll back by itself; PasteEquipment
        /// does so when a non-OK message comes back.
        /// </summary>
        private static string CopyEquipments(cDBConn conn, string s_oldobj, string s_newparentobj, int i_newlevel, 
                                             ArrayList al_copiedobjects, Hashtable new_codes_in)
        {
            string s_msg = "OK";
            try
            {
                // A private copy of the incoming codes. This is needed because the U/ADM branch
                // below writes into the table it passes on, so the caller's table is never
                // changed. Keys missing from new_codes_in read as null from the Hashtable.
                Hashtable new_codes = new Hashtable();
                int i;
                for(i = 0; i < 10; i++)
                {
                    new_codes.Add((i + 1).ToString(), new_codes_in[(i + 1).ToString()]); 
                }
                cEquipment eq_tobecopied = new cEquipment(conn, s_oldobj);
                string s_newobj = string.Empty;
                // CopyEquipment creates the new row under s_newparentobj with these codes and
                // returns its id in s_newobj, which then becomes the parent of the copied
                // children.
                s_msg = eq_tobecopied.CopyEquipment(ref al_copiedobjects, s_newparentobj, ref s_newobj, new_codes,
                                                    true, true, true);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                DataSet ds_now = new DataSet();
                // Children of the source row, read from the original tree rather than from the
                // copy.
                s_msg = conn.GetDataSet(ref ds_now, "utstyr",
                                        "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, objid " +
                                        "from utstyr where parent_objid = " + SqlObjectId(s_oldobj));
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                if (ds_now.Tables.Count > 0 && ds_now.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds_now.Tables[0].Rows)
                    {
                        string s_cat = dr["kategori"].ToString();
                        // By default the child reuses this call's table; only non-U/ADM children
                        // get a clone.
                        Hashtable ht_child = new_codes;
                        // U and ADM children keep their own code but move to the slot one below
                        // this copy, directly under the new parent. Siblings overwrite the same
                        // key in the shared table, yet each recursive call keeps its value because
                        // CopyEquipments copies the table on entry.
                        if (s_cat == "U" || s_cat == "ADM")
                        {
                            string s_level = dr["k" + dr["nivaa"].ToString()].ToString();
                            new_codes[(i_newlevel + 1).ToString()] = s_level;
                        }
                        else
                        {
                            // Other categories keep their original level. The clone keeps the
                            // parent path above the child's nivaa, puts the child's own code at
                            // that level and '.' below it. Example: a child at nivaa 4 with k4
                            // 'P1' gives "4" = 'P1' and "5" to "10" = '.'.
                            ht_child = (Hashtable)new_codes.Clone();
                            int i_currentlevel = Convert.ToInt32(dr["nivaa"]);
                            for (i = 1; i < 11; i++)
                            {
                                if (i < i_currentlevel)
                                {
                                        // do nothing
                                }
                                else if (i == i_currentlevel)
                                {
                                    ht_child[i.ToString()] = dr["k" + i.ToString()].ToString();
                                }
                                else if (i > i_currentlevel)
                                {
                                    ht_child[i.ToString()] = ".";
                                }
                            }
                        }
                        // Children are copied only while i_newlevel is below 10; rows deeper than
                        // that are left out of the copy without an error.
                        if (i_newlevel < 10)
                        {
                            s_msg = CopyEquipments(conn, dr["objid"].ToString(), s_newobj,
                                                   i_newlevel + 1, al_copiedobjects, ht_child);
                            if (s_msg != "OK")
                            {
                                throw new cDBException(s_msg);
                            }
                        }
                    }
                }
            }
            catch (cDBException dbe)
            {
                // Errors become the returned text; the transaction is left to the caller.
                s_msg = dbe.JTMessage;
            }
            catch (Exception eexc)
            {
                s_msg = eexc.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Moves (b_move true) or copies the source node s_oldobj below the target s_newobj, and
        /// returns "OK" or an error text. s_newequipmentcode, when not null, is the code the pasted
        /// node must get; otherwise the source code is used, with a "CPY_" code made up if that one
        /// is already taken under the target. The move or copy runs in one transaction that is
        /// committed only on success.
        /// </summary>
        private static string PasteEquipment(cDBConn conn, bool b_move, string s_newobj, string s_oldobj,
                                             string s_newequipmentcode )
        {
            string s_msg = "OK";
            try
            {
                // EquipmentCode returns an array whose first ten entries are the k1..k10 codes;
                // this code reads index 12 as the level, 14 as the category and 16 as a main-level
                // name.
                string[] s_old = cCommonSQL.EquipmentCode(conn, s_oldobj);
                int i_oldlevel = Convert.ToInt32(s_old[12]);
                string[] s_new = cCommonSQL.EquipmentCode(conn, s_newobj);
                int i_newlevel = Convert.ToInt32(s_new[12]);
                string s_oldcat = s_old[14];
                string s_oldmainlevel = s_old[16];
                // For an AREA node under the "EBL" code plan the stored levels are replaced. The
                // source level becomes NoOfEquipLevels - 5 and the target level one less; for
                // example, 9 levels gives 4 and 3.
                if (s_oldmainlevel == "AREA")
                {
                    if (cStartData.CodePlanName == "EBL")
                    {
                        i_oldlevel = cStartData.NoOfEquipLevels - 5;
                        i_newlevel = i_oldlevel - 1;
                    }
                }
                // The source node's own code, taken from the slot of its level.
                string s_ecode = s_old[i_oldlevel - 1];
                // Column name for the level the pasted node will occupy, one below the target.
                string s_nextlevel = "k" + (i_newlevel + 1).ToString();
                string s_code = string.Empty;
                string s_setnext = string.Empty;
                string s_selector = string.Empty;
                Hashtable ht_newcodes = new Hashtable();
                int i;
                // Only U and ADM nodes get a code checked for uniqueness under the target. DP and
                // R start from all-'.' codes, and other categories keep an empty table.
                if (s_oldcat == "U" || s_oldcat == "ADM")
                {
                    if (i_newlevel > 0)
                    {
                        // Builds three things from the target's path. s_code is a filter on
                        // k1..k(newlevel); s_setnext holds assignments for all ten columns, with
                        // '.' beyond the target level; ht_newcodes holds the same values. Example:
                        // a target at level 2 with codes A, B gives " and k1 = 'A' and k2 = 'B'"
                        // and ", k1 = 'A', k2 = 'B', k3 = '.', ..., k10 = '.'".
                        for (i = 0; i < 10; i++)
                        {
                            if (i < i_newlevel)
                            {
                                s_code += " and k" + (i + 1).ToString() + " = '" + EscapeSqlText(s_new[i]) + "'";
                                s_setnext += ", k" + (i + 1).ToString() + " = '" + EscapeSqlText(s_new[i]) + "'";
                                ht_newcodes.Add((i + 1).ToString(), s_new[i]);
                            }
                            else
                            {
                                s_setnext += ", k" + (i + 1).ToString() + " = '.'";
                                ht_newcodes.Add((i + 1).ToString(), ".");
                            }
                        }
                        // Matches the rows that would be siblings of the pasted node: rows at
                        // level newlevel+1 under the same path.
                        s_selector = "select '1' from utstyr where nivaa = " + (i_newlevel + 1).ToString() + s_code;
                    }
                    else
                    {
                        // Pasting at level 0 checks against all level-1 rows. In this case
                        // s_setnext and ht_newcodes stay empty.
                        s_selector = "select '1' from utstyr where nivaa = 1";
                    }
                    if (s_newequipmentcode != null)
                    {
                        s_ecode = s_newequipmentcode;
                    }
                    // If a code the caller supplied is already taken, the paste fails. If the
                    // node's own code is taken, a "CPY_" code is generated instead.
                    if (CheckExist(conn, s_selector + " and " + s_nextlevel + " = '" + EscapeSqlText(s_ecode) + "'"))
                    {
                        if (s_newequipmentcode != null)
                        {
                            throw new cDBException(cJTApplicationText.GetUserMessage("EQUIPEXISTS"));
                        }
                        else
                        {
                            // Check for existing CPY_ codes
                            string s_cnewcode = "CPY_" + s_ecode;
                            // Codes are cut to nine characters: "MOTOR1" becomes "CPY_MOTOR1" (ten
                            // characters), which is cut to "CPY_MOTOR".
                            if (s_cnewcode.Length > 9)
                            {
                                s_cnewcode = s_cnewcode.Substring(0, 9);
                            }
                            if (CheckExist(conn, s_selector + " and " + s_nextlevel + " = '" + EscapeSqlText(s_cnewcode) + "'"))
                            {
                                // count until not exists
                                int i_count = 1;
                                // The counter is padded to the source code's length, capped at 5,
                                // as a minimum digit count. "AB" gives CPY_01, CPY_02 and so on,
                                // and "PUMP01" gives CPY_00001. Counts past that width simply
                                // grow, for example CPY_100.
                                int i_length = s_ecode.Length;
                                if (i_length > 5)
                                {
                                    i_length = 5;
                                }
                                bool b_exists = true;
                                while (b_exists)
                                {
                                    s_cnewcode = "CPY_" + i_count.ToString("D" + i_length.ToString());
                                    // The candidate consists only of the fixed prefix and digits,
                                    // so it contains no quote to escape.
                                    b_exists = CheckExist(conn, s_selector + " and " + s_nextlevel + " = '" + s_cnewcode + "'");
                                    i_count++;
                                    // Up to 10000 candidates are tried. After the 10000th, i_count
                                    // reaches 10001 and the paste fails with NOCODENO.
                                    if (i_count > 10000)
                                    {
                                        b_exists = false;
                                        throw new Exception(cJTApplicationText.GetUserMessage("NOCODENO"));
                                    }
                                }
                            }
                            // From here on s_ecode is the code the pasted node receives.
                            s_ecode = s_cnewcode;
                        }
                    }
                }
                else if (s_oldcat == "DP" || s_oldcat == "R")
                {
                    // The copy branch later fills only the chosen slots of this all-'.' table.
                    for (i = 0; i < 10; i++)
                    {
                        ht_newcodes.Add((i + 1).ToString(), ".");
                    }
                }
                // A move keeps the same row and changes its parent and codes; a copy creates new
                // rows and leaves the source untouched.
                if (b_move)
                {
                    // Move equipment
                    conn.BeginTransaction();
                    // Parameterized update, unlike the concatenated SQL elsewhere in this class;
                    // endret_av is passed with a size of 10.
                    string s_sql = "update utstyr set parent_objid = ?, endret_dato = ?, endret_av = ? where objid = ?";
                    conn.NewUpdateCommand(s_sql);
                    conn.NewParameterValue("Update", "parent_objid", "int", 0, Convert.ToInt32(s_newobj));
                    conn.NewParameterValue("Update", "endret_dato", "date", 0, System.DateTime.Now);
                    conn.NewParameterValue("Update", "endret_av", "varchar2", 10, cStartData.JTUser);
                    conn.NewParameterValue("Update", "objid", "int", 0, Convert.ToInt32(s_oldobj));
                    int i_rows = -1;
                    s_msg = conn.ExecuteUpdateSQL(ref i_rows);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }
                    // For other categories only the parent link changes; codes and level stay as
                    // they were.
                    if (s_oldcat == "U" || s_oldcat == "ADM")
                    {
                        // The new level's '.' placeholder receives the checked code.
                        // UpdateEquipmentCodes then writes this row at level newlevel+1 and passes
                        // the path on to its children.
                        s_msg = UpdateEquipmentCodes(conn, s_oldobj, i_newlevel + 1, s_setnext.Replace(s_nextlevel +
                                             " = '.'", s_nextlevel + " = '" + EscapeSqlText(s_ecode) + "'"));
                        if (s_msg != "OK")
                        {
                            // Returns without committing; UpdateEquipmentCodes has already rolled
                            // back.
                            return s_msg;
                        }

                    }
                    // Committed only after both the parent update and the code rewrite have
                    // succeeded.
                    conn.Commit();
                }
                else
                {
                    // copy equipment
                    int i_start;
                    // i_start is the level of the copy's top row; a DP copy always starts at level
                    // 1, whatever the target.
                    if (s_oldcat == "DP")
                    {
                        i_start = 1;
                    }
                    else
                    {
                        i_start = i_newlevel + 1;
                    }
                    ArrayList al_copiedobjects = new ArrayList();
                    // R copies use fixed cases. With target level 0, the copy starts at 1 with k1
                    // = code. With target level 1 (k1 'A'), it starts at 2 with 'A' and the code.
                    // Target level 2 also starts at level 2, with the target's k1 and the code in
                    // k2. Deeper targets start at the target's own level with all codes '.'.
                    if (s_oldcat == "R")
                    {
                        if (i_newlevel == 0)
                        {
                            i_start = 1;
                            ht_newcodes["1"] = s_ecode;
                        }
                        else if (i_newlevel == 1)
                        {
                            i_start = i_newlevel + 1;
                            ht_newcodes["1"] = s_new[0];
                            ht_newcodes["2"] = s_ecode;
                        }
                        else if (i_newlevel == 2)
                        {
                            i_start = i_newlevel;
                            ht_newcodes["1"] = s_new[0];
                            ht_newcodes["2"] = s_ecode;
                        }
                        else
                        {
                            i_start = i_newlevel;
                        }
                    }
                    else
                    {
                        // Puts the code into the slot of the start level. For U/ADM the slots
                        // above already hold the target path. For categories other than U, ADM, DP
                        // and R the table is otherwise empty, so the other slots read as null in
                        // CopyEquipments.
                        ht_newcodes[i_start.ToString()] = s_ecode;
                    }
                    // One transaction covers the whole recursive copy; a failure anywhere sends
                    // control to the rollback below.
                    conn.BeginTransaction();
                    s_msg = CopyEquipments(conn, s_oldobj, s_newobj, 
                                           Convert.ToInt32(i_start), al_copiedobjects, ht_newcodes);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }
                    conn.Commit();
                }
            }
            catch (cDBException dbe)
            {
                // Undoes the partly done move or copy.
                conn.Rollback();
                s_msg = dbe.JTMessage;
            }
            catch (Exception eexc)
            {
                conn.Rollback();
                cUserMessage.ExceptionHandling(eexc);
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Create new equipment
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_cat"></param>
        /// <param name="s_code"></param>
        /// <param name="s_name"></param>
        /// <param name="s_parent"></param>
        /// <param name="i_parent"></param>
        /// <param name="i_obj"></param>
        /// <returns></returns>
        public static string InsertNewEquip(cDBConn conn, string s_cat, string s_code, string s_name, 
                                            string s_parent, int i_parent, ref int i_obj)
        {
            // Inserts one utstyr row below s_parent, treating i_parent as the parent's level. The
            // new row gets level i_parent + 1 and the parent's codes, and its code in column
            // k(i_parent+1) is its new object id. Returns "OK" with the id in i_obj, or an error
            // text with i_obj set to 0.
            string s_msg = "OK";
            string s_sql;
            int iparent = i_parent;
            try
            {
                int i_recs = 0;
                int serial = 0;
                // The new object id is also used as the row's own code.
                s_msg = conn.NextObjectId(ref serial);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                // Eleven '.' entries, of which the first ten are used; these are the codes of a
                // row with no parent path.
                string[] s_new = new string[] {".", ".", ".", ".", ".", ".", ".", ".", ".", ".", "."};
                // Parent "0" stands for the root, so the level is forced to 0.
                if (s_parent != "0")
                {
                    // An R row under parent "51" gets level 1 with k1 = id and all-'.' codes,
                    // while parent_objid still stores 51.
                    if (s_cat == "R" && s_parent == "51")
                    {
                        iparent = 0;    // Set for MISC
                    }
                    else
                    {
                        s_new = cCommonSQL.EquipmentCode(conn, s_parent);
                    }
                }
                else
                {
                    iparent = 0;
                }
                string k1 = s_new[0];
                string k2 = s_new[1];
                string k3 = s_new[2];
                string k4 = s_new[3];
                string k5 = s_new[4];
                string k6 = s_new[5];
                string k7 = s_new[6];
                string k8 = s_new[7];
                string k9 = s_new[8];
                string k10 = s_new[9];
                // Only the slot at iparent is filled; a level above 9 leaves every code as the
                // parent's. Example: iparent 2 and serial 4711 give k3 = "4711". Text longer than
                // ten characters keeps its last ten; for an int this happens only with a negative
                // ten-digit value.
                if (iparent == 0)
                {
                    k1 = serial.ToString();
                    if (k1.Length > 10)
                    {
                        k1 = k1.Substring(k1.Length - 10);
                    }
                }
                else if (iparent == 1)
                {
                    k2 = serial.ToString();
                    if (k2.Length > 10)
                    {
                        k2 = k2.Substring(k2.Length - 10);
                    }
                }
                else if (iparent == 2)
                {
                    k3 = serial.ToString();
                    if (k3.Length > 10)
                    {
                        k3 = k3.Substring(k3.Length - 10);
                    }
                }
                else if (iparent == 3)
                {
                    k4 = serial.ToString();
                    if (k4.Length > 10)
                    {
                        k4 = k4.Substring(k4.Length - 10);
                    }
                }
                else if (iparent == 4)
                {
                    k5 = serial.ToString();
                    if (k5.Length > 10)
                    {
                        k5 = k5.Substring(k5.Length - 10);
                    }
                }
                else if (iparent == 5)
                {
                    k6 = serial.ToString();
                    if (k6.Length > 10)
                    {
                        k6 = k6.Substring(k6.Length - 10);
                    }
                }
                else if (iparent == 6)
                {
                    k7 = serial.ToString();
                    if (k7.Length > 10)
                    {
                        k7 = k7.Substring(k7.Length - 10);
                    }
                }
                else if (iparent == 7)
                {
                    k8 = serial.ToString();
                    if (k8.Length > 10)
                    {
                        k8 = k8.Substring(k8.Length - 10);
                    }
                }
                else if (iparent == 8)
                {
                    k9 = serial.ToString();
                    if (k9.Length > 10)
                    {
                        k9 = k9.Substring(k9.Length - 10);
                    }
                }
                else if (iparent == 9)
                {
                    k10 = serial.ToString();
                    if (k10.Length > 10)
                    {
                        k10 = k10.Substring(k10.Length - 10);
                    }
                }
                // The transaction is opened only after the id has been obtained.
                conn.BeginTransaction();
                s_sql = "insert into utstyr (k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn, " + 
                        "kategori, nivaa, objid, parent_objid, timestamp) values " +
                        "(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
                conn.NewInsertCommand(s_sql);
                conn.NewParameterValue("Insert", "k1", "varchar2", 255, k1);
                conn.NewParameterValue("Insert", "k2", "varchar2", 255, k2);
                conn.NewParameterValue("Insert", "k3", "varchar2", 255, k3);
                conn.NewParameterValue("Insert", "k4", "varchar2", 255, k4);
                conn.NewParameterValue("Insert", "k5", "varchar2", 255, k5);
                conn.NewParameterValue("Insert", "k6", "varchar2", 255, k6);
                conn.NewParameterValue("Insert", "k7", "varchar2", 255, k7);
                conn.NewParameterValue("Insert", "k8", "varchar2", 255, k8);
                conn.NewParameterValue("Insert", "k9", "varchar2", 255, k9);
                conn.NewParameterValue("Insert", "k10", "varchar2", 255, k10);
                conn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                conn.NewParameterValue("Insert", "kategori", "varchar2", 10, s_cat);
                conn.NewParameterValue("Insert", "nivaa", "int", 0, iparent + 1);
                conn.NewParameterValue("Insert", "objid", "int", 0, serial);
                // parent_objid stores s_parent as given, even when the level was forced to 0.
                conn.NewParameterValue("Insert", "parent_objid", "int", 0, Convert.ToInt32(s_parent));
                conn.NewParameterValue("Insert", "timestamp", "varchar2", 30, cFunctions.JTTicks().ToString());
                s_msg = conn.ExecuteInsertSQL(ref i_recs);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                conn.Commit();
                // i_obj is set only after the commit.
                i_obj = serial;
            }
            catch (cDBException dbe)
            {
                // Only cDBException is caught here. Other exceptions, such as a non-numeric
                // s_parent in Convert.ToInt32, propagate with i_obj unchanged.
                conn.Rollback();
                s_msg = dbe.JTMessage;
                i_obj = 0;
            }
            return s_msg;
        }

        #region Method - ValidateEquipCode

        /// <summary>
        /// Returns the code column for the given level
        /// </summary>
        /// <param name="s_templevel"></param>
        /// <returns></returns>
        private string ValidateEquipCode(string s_templevel)
        {
            string s_childcode = string.Empty;

            // "1", and anything that is not "2" through "10" (null, empty, "11"), maps to "k1".
            if (s_templevel == "2")
            {
                s_childcode = "k2";
            }
            else if (s_templevel == "3")
            {
                s_childcode = "k3";
            }
            else if (s_templevel == "4")
            {
                s_childcode = "k4";
            }
            else if (s_templevel == "5")
            {
                s_childcode = "k5";
            }
            else if (s_templevel == "6")
            {
                s_childcode = "k6";
            }
            else if (s_templevel == "7")
            {
                s_childcode = "k7";
            }
            else if (s_templevel == "8")
            {
                s_childcode = "k8";
            }
            else if (s_templevel == "9")
            {
                s_childcode = "k9";
            }
            else if (s_templevel == "10")
            {
                s_childcode = "k10";
            }
            else
            {
                s_childcode = "k1";
            }
            return s_childcode;
        } // end ValidateEquipCode
        #endregion

        #region Budget methods

        /// <summary>
        /// Check t243individ if budget has been assigned to this function
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        public static bool HasIndividualAssigned(cDBConn activeconn, string s_objid)
        {
            // Starts as false and becomes true when any t243individ row points at s_objid through
            // funksjon_objectid. Any error also shows a message and yields true, so a failed check
            // reads the same as a found row.
            bool b_returnvalue = false;
            string s_msg = "OK";
            try
            {
                string s_sql = "Select objectid from t243individ where funksjon_objectid = " + SqlObjectId(s_objid);
                DataTable dt_individ = new DataTable();
                s_msg = activeconn.GetDataTable(ref dt_individ, s_sql);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                if (dt_individ.Rows.Count > 0)
                {
                    b_returnvalue = true;
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
                b_returnvalue = true;
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
                b_returnvalue = true;
            }
            return b_returnvalue;
        }
        /// <summary>
        /// Insert open budget revisions
        /// </summary>
        /// <returns></returns>
        public string InsertEqBudgetRows()
        {
            // Adds one row to the in-memory t85budsjett table of ds_object for each unlocked
            // revision (laast 'N' or null), in year, period and revision order. Nothing is written
            // to the database here. Existing rows are not checked, so calling it twice adds the
            // same revisions twice.
            string s_msg = "OK";
            try
            {
                string s_sql = "select aar, periode, rev from t245budsjettrevisjon where " + 
                               "laast = 'N' or laast is null order by aar, periode, rev";
                DataTable dt_rows = new DataTable();
                s_msg = activeconn.GetDataTable(ref dt_rows, s_sql);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                // Takes the id from the first utstyr row of the loaded object. An empty table
                // throws, and the error is returned as text below.
                string s_objid = cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[0]["objid"]);
                foreach (DataRow dr in dt_rows.Rows)
                {
                    string s_aar = dr["aar"].ToString();
                    string s_periode = dr["periode"].ToString();
                    string s_rev = dr["rev"].ToString();
                    DataRow dr_new = ds_object.Tables["t85budsjett"].NewRow();
                    dr_new["objid"] = s_objid;
                    dr_new["aar"] = s_aar;
                    dr_new["periode"] = s_periode;
                    dr_new["rev"] = s_rev;
                    ds_object.Tables["t85budsjett"].Rows.Add(dr_new);
                }
            }
            catch (cDBException dbe)
            {
                s_msg = dbe.JTMessage;
            }
            catch (Exception exc)
            {
                s_msg = exc.Message;
            }
            return s_msg;
        }

        /// <summary>
        /// Delete records in opened budget revisions
        /// </summary>
        /// <returns></returns>
        public string DeleteOpenBudgetRows()
        {
            // Marks for deletion every t85budsjett row in ds_object whose year, period and
            // revision match an unlocked revision; the database is not touched here.
            string s_msg = "OK";
            try
            {
                string s_sql = "select aar, periode, rev from t245budsjettrevisjon where " +
                               "laast = 'N' or laast is null";
                DataTable dt_rows = new DataTable();
                s_msg = activeconn.GetDataTable(ref dt_rows, s_sql);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                string s_objid = cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[0]["objid"]);
                foreach (DataRow dr in dt_rows.Rows)
                {
                    string s_aar = dr["aar"].ToString();
                    string s_periode = dr["periode"].ToString();
                    string s_rev = dr["rev"].ToString();
                    // Walks backwards because Delete on a newly added row removes it from the
                    // collection and shifts later indexes. Rows already deleted are skipped, since
                    // reading their fields would throw.
                    for(int i = ds_object.Tables["t85budsjett"].Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr_bud = ds_object.Tables["t85budsjett"].Rows[i];
                        // Matching compares the values as text.
                        if (dr_bud.RowState != DataRowState.Deleted && dr_bud["aar"].ToString() == s_aar &&
                            dr_bud["periode"].ToString() == s_periode && dr_bud["rev"].ToString() == s_rev)
                        {
                            dr_bud.Delete();
                        }
                    }
                }
            }
            catch (cDBException dbe)
            {
                s_msg = dbe.JTMessage;
            }
            catch (Exception exc)
            {
                s_msg = exc.Message;
            }
            return s_msg;
        }

        /// <summary>
        /// Return parent of node
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_nodecode"></param>
        /// <returns></returns>
        public static string GetParent(cDBConn conn, string s_nodecode)
        {
            // Returns the parent_objid of s_nodecode as text; root rows created by InsertNewEquip
            // store 0 there. Errors are shown to the user rather than returned, and the result
            // then comes from i_return, which starts at 0.
            string s_msg = "OK";
            int i_return = 0;
            try
            {
                s_msg = conn.GetInteger("select parent_objid from utstyr where " + 
                                        "objid = " + SqlObjectId(s_nodecode), 
                                        ref i_return);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return i_return.ToString();
        }

        /// <summary>
        /// Check if node has children
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_nodecode"></param>
        /// <returns></returns>
        public static bool HasChildren(cDBConn conn, string s_nodecode)
        {
            string s_msg = "OK";
            int i_return = 0;
            try
            {
                // Null, empty or non-integer input returns false without a query. Only after the
                // integer check is the value put straight into the SQL.
                if (s_nodecode != null && s_nodecode.Length > 0 && cFunctions.IsIntegerNumber(s_nodecode))
                {
                    s_msg = conn.GetInteger(
                             "select count(*) from utstyr where parent_objid = " + s_nodecode,
                             ref i_return);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            // A count of 0, or a failure that left i_return at 0, answers false.
            if (i_return == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns category for node
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_nodecode"></param>
        /// <returns></returns>
        public static string GetEquipCategory(cDBConn conn, string s_nodecode)
        {
            string s_msg = "OK";
            string s_return = "";
            try
            {
                // Empty input returns "". Null input throws at Length and is handled by the
                // general catch, also returning "".
                if (s_nodecode.Length > 0)
                {
                    s_msg = conn.GetText("select kategori from utstyr where objid = " + SqlObjectId(s_nodecode),
                                         ref s_return);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return s_return;
        }
        
        #endregion

        /// <summary>
        /// Retrieve generator sets
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ds"></param>
        /// <param name="s_listsql"></param>
        /// <param name="s_obj"></param>
        /// <param name="b_all"></param>
        /// <returns></returns>
        public static string GetGenerators(cDBConn conn, ref DataSet ds, string s_listsql,
                                           string s_obj, bool b_all)
        {
            string s_msg = "OK";
            try
            {
                // With an empty s_obj nothing is loaded and "OK" is returned.
                if (s_obj.Length > 0)
                {
                    if (b_all)
                    {
                        // Every row with k2 '421', a k3 set and k4 '.' across all k1 branches. The
                        // display text is joined with ||, for example k1 'A', k3 '7' and navn
                        // 'Gen' give "A.421.7 - Gen".
                        s_msg = conn.GetDataSet(ref ds, "utstyr", 
                            "select objid, k1 || '.421.' || k3" + 
                            " || ' - ' || navn navn" + 
                            " from utstyr where k2 = '421' and k3 <> '.' and k4 = '.'");
                        if (s_msg != "OK")
                        {
                            throw new cDBException(s_msg);
                        }
                    }
                    else
                    {
                        // The same filter, limited to the k1 branch of s_obj, with the plain name.
                        s_msg = conn.GetDataSet(ref ds, "utstyr",
                            "select objid, navn from utstyr where k2 = '421' and k3 <> '.'" + 
                            " and k4 = '.' and k1 in (select k1 from utstyr where" +
                            " objid = " + SqlObjectId(s_obj) + ")");
                        if (s_msg != "OK")
                        {
                            throw new cDBException(s_msg);
                        }
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            return s_msg;
        }

        /// <summary>
        /// Update equipment owner
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_obj"></param>
        /// <param name="s_newowner"></param>
        /// <returns></returns>
        public static string UpdateEquipOwner(cDBConn conn, string s_obj, string s_newowner)
        {
            string s_msg = "OK";
            try
            {
                DataSet ds_now = new DataSet();
                s_msg = conn.GetDataSet(ref ds_now, "utstyr",
                                        "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, utstyr_k, objid " +
                                        "from utstyr where objid = " + SqlObjectId(s_obj));
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                // Builds a condition on k1..k(nivaa) from this row's codes. Example: a row at
                // level 2 with k1 'A' and k2 'B' gives "k1 = 'A' and k2 = 'B'", which matches the
                // row and every row beneath it, so the whole branch gets the new owner.
                string s_where = "";
                if (ds_now.Tables.Count > 0 && ds_now.Tables[0].Rows.Count > 0)
                {
                    int i_level = 0;
                    DataRow dr = ds_now.Tables[0].Rows[0];
                    if (dr["nivaa"].ToString().Length > 0)
                    {
                        i_level = Convert.ToInt32(dr["nivaa"]);
                    }
                    if (i_level > 0)
                    {
                        for (int i = 1; i <= i_level; i++)
                        {
                            string level = dr["k" + i.ToString()].ToString();

                            if (s_where.Length > 0)
                            {
                                s_where += " and ";
                            }
                            s_where += "k" + i.ToString() + " = '" + EscapeSqlText(dr["k" + i.ToString()].ToString()) + "'";
                        }
                    }
                }
                s_where = "update utstyr set eier = '" +
                          EscapeSqlText(s_newowner) + "' where " + s_where;
                conn.NewUpdateCommand(s_where);
                int i_result = -1;
                s_msg = conn.ExecuteUpdateSQL(ref i_result);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
            }
            catch (cDBException dbe)
            {
                s_msg = dbe.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Update equipment status
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_obj"></param>
        /// <param name="s_newstatus"></param>
        /// <returns></returns>
        public static string UpdateEquipStatus(cDBConn conn, string s_obj, string s_newstatus)
        {
            string s_msg = "OK";
            try
            {
                DataSet ds_now = new DataSet();
                s_msg = conn.GetDataSet(ref ds_now, "utstyr",
                                        "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, utstyr_k, objid " +
                                        "from utstyr where objid = " + SqlObjectId(s_obj));
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                // Same prefix condition as in UpdateEquipOwner, so the status is set on the row
                // and its entire branch.
                string s_where = "";
                if (ds_now.Tables.Count > 0 && ds_now.Tables[0].Rows.Count > 0)
                {
                    int i_level = 0;
                    DataRow dr = ds_now.Tables[0].Rows[0];
                    if (dr["nivaa"].ToString().Length > 0)
                    {
                        i_level = Convert.ToInt32(dr["nivaa"]);
                    }
                    if (i_level > 0)
                    {
                        for (int i = 1; i <= i_level; i++)
                        {
                            string level = dr["k" + i.ToString()].ToString();

                            if (s_where.Length > 0)
                            {
                                s_where += " and ";
                            }
                            s_where += "k" + i.ToString() + " = '" + EscapeSqlText(dr["k" + i.ToString()].ToString()) + "'";
                        }
                    }
                }
                // The bare condition is kept so that UpdateAOSStatus can match the same branch.
                string s_oldwhere = s_where;
                s_where = "update utstyr set status = '" +
                          EscapeSqlText(s_newstatus) + "' where " + s_where;
                conn.NewUpdateCommand(s_where);
                int i_result = -1;
                s_msg = conn.ExecuteUpdateSQL(ref i_result);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                // Update AOS, if any...
                s_msg = cJobSpes.UpdateAOSStatus(conn, s_obj, s_newstatus, s_oldwhere, true);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
            }
            catch (cDBException dbe)
            {
                s_msg = dbe.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Update approved status
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_obj"></param>
        /// <param name="s_newstatus"></param>
        /// <returns></returns>
        public static string UpdateEquipApprovedStatus(cDBConn conn, string s_obj, string s_newstatus)
        {
            string s_msg = "OK";
            try
            {
                DataSet ds_now = new DataSet();
                s_msg = conn.GetDataSet(ref ds_now, "utstyr",
                                        "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, utstyr_k, objid " +
                                        "from utstyr where objid = " + SqlObjectId(s_obj));
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                // Prefix condition covering the row and its branch, built as in UpdateEquipOwner.
                string s_where = "";
                if (ds_now.Tables.Count > 0 && ds_now.Tables[0].Rows.Count > 0)
                {
                    int i_level = 0;
                    DataRow dr = ds_now.Tables[0].Rows[0];
                    if (dr["nivaa"].ToString().Length > 0)
                    {
                        i_level = Convert.ToInt32(dr["nivaa"]);
                    }
                    if (i_level > 0)
                    {
                        for (int i = 1; i <= i_level; i++)
                        {
                            string level = dr["k" + i.ToString()].ToString();

                            if (s_where.Length > 0)
                            {
                                s_where += " and ";
                            }
                            s_where += "k" + i.ToString() + " = '" + EscapeSqlText(dr["k" + i.ToString()].ToString()) + "'";
                        }
                    }
                }
                string s_sql = "";
                // "J" records the current user and sysdate as approver and date; any other value
                // clears both.
                if (s_newstatus == "J")
                {
                    s_sql = "update utstyr set godkjent = '" +
                              s_newstatus + "', godkjent_av = '" +
                              EscapeSqlText(cStartData.JTUser) + "', godkjent_dato = sysdate" +
                              " where " + s_where;
                }
                else
                {
                    s_sql = "update utstyr set godkjent = '" +
                              EscapeSqlText(s_newstatus) + "', godkjent_av = null, godkjent_dato = null" +
                              " where " + s_where;
                }
                conn.NewUpdateCommand(s_sql);
                int i_result = -1;
                s_msg = conn.ExecuteUpdateSQL(ref i_result);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
                // The same approval change is applied to the t29jobb_spesifikasjon rows whose
                // objid belongs to the branch. The literal "J" contains no quote, so it is put in
                // unescaped.
                if (s_newstatus == "J")
                {
                    s_sql = "update t29jobb_spesifikasjon set godkjent = '" +
                              s_newstatus + "', godkjent_av = '" +
                              EscapeSqlText(cStartData.JTUser) + "', godkjent_dato = sysdate" +
                              " where objid in (select objid from utstyr" + 
                              " where " + s_where + ")";
                }
                else
                {
                    s_sql = "update t29jobb_spesifikasjon set godkjent = '" +
                              EscapeSqlText(s_newstatus) + "', godkjent_av = null, godkjent_dato = null" +
                              " where objid in (select objid from utstyr" + 
                              " where " + s_where + ")";
                }
                conn.NewUpdateCommand(s_sql);
                i_result = -1;
                s_msg = conn.ExecuteUpdateSQL(ref i_result);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
            }
            catch (cDBException dbe)
            {
                s_msg = dbe.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Doubles quotes in a value placed inside an SQL string literal
        /// </summary>
        /// <param name="s_text"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string s_text)
        {
            // Doubles each single quote, for example it's becomes it''s. Null stays null, and
            // concatenating null into the SQL adds nothing.
            return s_text == null ? null : s_text.Replace("'", "''");
        }

        /// <summary>
        /// Returns an object id as integer text for use in an SQL statement
        /// </summary>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        private static string SqlObjectId(string s_objid)
        {
            // Parsing to int and back lets only an integer reach the SQL: "42" and " 42 " both
            // give "42". Non-numeric text throws FormatException, values out of range throw
            // OverflowException, and null gives "0".
            return Convert.ToInt32(s_objid).ToString();
        }
    }
}
