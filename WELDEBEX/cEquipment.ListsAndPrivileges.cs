/*
 * Saves edited equipment list rows, checks edit and delete rights on changed rows, finds the
 * deepest hierarchy node two objects share, looks up BIM model ids, and holds the SQL text for
 * equipment lists. SaveEquipmentList walks the changed rows of a bound "utstyr" table. For each
 * row it loads or creates a cEquipment and a companion cIndividual, copies the editable grid
 * columns into them, saves both, then copies the updatable columns back into the grid row.
 * CheckPriv runs every changed row through CheckEquipPriv, which grants at once for the database
 * owner and for categories other than "U", and otherwise asks the database with area filters held
 * in cStartData. The two list queries are static strings built once, from cStartData settings,
 * when the type is first used.
 */
using System;
using System.Data;

using JTDBConn;
using JTUserMessage;
using JTLib;
using System.Globalization;

using System.Windows.Forms;

namespace WELDEBEX
{
    /// <summary>
    /// Holds five strings fixed in the constructor and exposed only through read-only properties:
    /// source and target object, their category, and source and target equipment.
    /// </summary>
    public class CopiedObjects
    {
        /// <summary>
        /// The argument order (object ids, category, equipment ids) differs from the field order,
        /// so callers must pass the category third.
        /// </summary>
        public CopiedObjects(string s_fromobj, string s_toobj, string s_objcat, string s_fromeq, string s_toeq)
        {
            s_from = s_fromobj;
            s_to = s_toobj;
            s_fromequip = s_fromeq;
            s_toequip = s_toeq;
            s_cat = s_objcat;
        }

        public string FromEquip
        {
            get { return s_fromequip; }
        }

        public string ToEquip
        {
            get { return s_toequip; }
        }

        public string FromObject
        {
            get { return s_from; }
        }

        public string ToObject
        {
            get { return s_to; }
        }

        public string ObjectCat
        {
            get { return s_cat; }
        }

        private string s_from;
        private string s_to;
        private string s_fromequip;
        private string s_toequip;
        private string s_cat;
    }
    
    public partial class cEquipment: cObject
    {

        /// <summary>
        /// Returns "OK" or the error text and never throws to the caller. The category s_cat is
        /// used only for added rows. Values written by the save are copied back into the rows of
        /// ds, so the caller's grid shows them.
        /// </summary>
        public static string SaveEquipmentList(cDBConn activeconn, ref DataSet ds, string s_cat)
        {
            string retval = "OK";
            try
            {
                // A dataset with no pending added, modified or deleted rows returns "OK" without
                // touching the database.
                if (ds.HasChanges(DataRowState.Modified) || ds.HasChanges(DataRowState.Added) || ds.HasChanges(DataRowState.Deleted))
                {
                    // The copy of the changes is used only for its column list, which drives both
                    // copy loops below.
                    DataTable dt = ds.Tables["utstyr"].GetChanges();
                    // The empty filter and sort with this row-state mask return added rows, the
                    // current version of modified rows, and deleted rows. Deleted rows are
                    // included so their original objid can still be read.
                    DataRow[] changedrows = ds.Tables["utstyr"].Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted);

                    for (int i = 0; i < changedrows.Length; i++)
                    {
                        DataRow dr = changedrows[i];
                        if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified || dr.RowState == DataRowState.Deleted)
                        {
                            // eq, s_action and s_eqobjid are reset for each row. s_action becomes
                            // "I", "U" or "D" only when the loaded or new equipment dataset
                            // actually holds a row. Otherwise the row is skipped without any save.
                            cEquipment eq = null;
                            string s_action = "";
                            string s_eqobjid = "0";

                            //First save the equipment itself
                            if (dr.RowState == DataRowState.Added)
                            {
                                // added objects
                                eq = new cEquipment(activeconn, s_cat, 0);
                                // A new row gets a fresh equipment object of category s_cat with
                                // id "0". Its real id is only known after Save and is read back
                                // later from eq.ObjectID.
                                eq.NewObject("0", s_cat, null);
                                s_eqobjid = "0";

                                if (eq.DSObject.Tables["utstyr"].Rows.Count > 0)
                                {
                                    s_action = "I";                                    
                                }
                            }
                            else if (dr.RowState == DataRowState.Modified)
                            {
                                //modified objects
                                s_eqobjid = cFunctions.ObjectIdToString(dr["objid"]);
                                // Loads the stored equipment by the objid held in the grid row.
                                // The grid values are copied onto it further down.
                                eq = new cEquipment(activeconn, s_eqobjid);

                                if (eq.DSObject.Tables["utstyr"].Rows.Count > 0)
                                {
                                    s_action = "U";
                                }
                            }
                            else if (dr.RowState == DataRowState.Deleted)
                            {
                                //deleted objects
                                s_eqobjid = cFunctions.ObjectIdToString(dr["objid", DataRowVersion.Original]);
                                eq = new cEquipment(activeconn, s_eqobjid);

                                if (eq.DSObject.Tables["utstyr"].Rows.Count > 0)
                                {
                                    s_action = "D";
                                }
                                // The delete runs at once, and a failure aborts the whole call
                                // through the rollback catch. The row then still goes through the
                                // shared block with action "D": Save runs, and the individ save
                                // may also run. Both copy loops are skipped because the row state
                                // is Deleted.
                                retval = eq.DeleteData(0, false, null);
                                if (retval != "OK")
                                {
                                    throw new cDBException(retval);
                                }
                            }

                            if (eq != null && s_action.Length > 0)
                            {
                                DataTable equipmenttab = eq.DSObject.Tables["utstyr"];

                                // The individ row lives in t243individ and is tied to the
                                // equipment through funksjon_objectid. For action "D" neither
                                // branch below loads or creates it.
                                cIndividual ind = new cIndividual(activeconn);
                                DataTable indtab = null;

                                if (s_action == "U")
                                {
                                    // On update, loads the individ that belongs to this equipment
                                    // objid.
                                    ind.GetData(s_eqobjid, true);
                                }
                                else if (s_action == "I")
                                {
                                    // On insert s_eqobjid is still "0", so n_objid is 0. A parse
                                    // failure is swallowed and also leaves 0. A new individ of
                                    // category "C" is created only when none is loaded yet, and it
                                    // is linked to the equipment after the equipment save.
                                    int n_objid = 0;
                                    try
                                    {
                                        n_objid = Convert.ToInt32(s_eqobjid);
                                    } catch { }
                                    if (ind.DSObject.Tables["t243individ"].Rows.Count == 0)
                                    {
                                        ind.NewObject(n_objid.ToString(), "C", null);
                                    }
                                }

                                // indtab stays null when there is no individ row. The copy loops
                                // then write only to the equipment row.
                                if (ind.DSObject.Tables["t243individ"].Rows.Count > 0)
                                {
                                    indtab = ind.DSObject.Tables["t243individ"];
                                }

                                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                                {
                                    //Write user updated/added fields from table before save
                                    for (int j = 0; j < dt.Columns.Count; j++)
                                    {
                                        string sColName = dt.Columns[j].ColumnName;

                                        //Check if column is a selected edit column
                                        if (cFunctions.ListColumnEditUpdate("utstyr", sColName, false))
                                        {
                                            //OK column is normally edited, now check if column belong to equipment table
                                            if (equipmenttab.Columns.Contains(sColName) && sColName.ToLower() != "utstyr_k" && sColName.ToLower() != "lev_k")
                                            {
                                                equipmenttab.Rows[0][sColName] = dr[sColName]; 
                                            }
                                            else if (indtab != null && indtab.Columns.Contains(sColName))
                                            {
                                                //Or Individ Table
                                                indtab.Rows[0][sColName] = dr[sColName];
                                            }
                                        }
                                    }
                                }

                                // These flags are set right before every equipment save. The
                                // individ is not left to this save: the method saves it itself
                                // after the equipment, so that it can link the new equipment id
                                // first.
                                eq.ObjectMode = "List"; 
                                eq.AddIndivid = false; 
                                eq.InsertParents = true;
                                // A failed save throws cDBException, which the catch below turns
                                // into a rollback and the returned message.
                                retval = eq.Save();
                                if (retval != "OK")
                                {
                                    throw new cDBException(retval);
                                }

                                // After an insert, Save has assigned the real id. It is needed to
                                // link the new individ and to decide nothing else here.
                                if (s_action == "I")
                                {
                                    //Rereade S_eqobjid in case of add
                                    s_eqobjid = eq.ObjectID;
                                }

                                //Last save individ, only valid for objects on level 6 (and above)
                                bool b_updateindivid = false;
                                // With code plan "EBL" the individ is saved only when the
                                // equipment level is above NoOfEquipLevels - 4. With 10 levels,
                                // for example, levels 7 to 10 qualify, and a new individ created
                                // for a lower level is dropped without saving. Every other code
                                // plan always saves it.
                                if (cStartData.CodePlanName == "EBL")
                                {
                                  if (eq.ObjectLevel > cStartData.NoOfEquipLevels - 4)
                                    {
                                        b_updateindivid = true;
                                    }
                                }
                                else
                                {
                                    b_updateindivid = true;
                                }


                                if (b_updateindivid)
                                {
                                    // Only on insert is the individ pointed at the equipment id
                                    // just returned by Save. Updated individs already carry their
                                    // link.
                                    if (s_action == "I")
                                    {
                                        //Assigne eq-objid based on result of equipment save
                                        ind.DSObject.Tables["t243individ"].Rows[0]["funksjon_objectid"] = s_eqobjid;
                                    }
                                    retval = ind.Save();
                                    if (retval != "OK")
                                    {
                                        throw new cDBException(retval);
                                    }
                                }


                                // Second pass over the same columns, this time with the "update"
                                // flag. Values that the two saves produced or changed are copied
                                // back from the saved rows into the grid row, using the same
                                // equipment-first, individ-second choice as the first pass.
                                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                                {
                                    //Hit back updated/added fields from table after save
                                    for (int j = 0; j < dt.Columns.Count; j++)
                                    {
                                        string sColName = dt.Columns[j].ColumnName;

                                        //Check if column is a selected update column										
                                        if (cFunctions.ListColumnEditUpdate("utstyr", sColName, true))
                                        {
                                            //OK column is updatable, now check if column belong to equipment table
                                            if (equipmenttab.Columns.Contains(sColName) && sColName != "utstyr_k" && sColName.ToLower() != "lev_k")
                                            {
                                                dr[sColName] = equipmenttab.Rows[0][sColName];
                                            }
                                            else if (indtab != null && indtab.Columns.Contains(sColName))
                                            {
                                                //Or Individ Table
                                                dr[sColName] = indtab.Rows[0][sColName];
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
               }
            }
            catch (cDBException e)
            {
                // Both catch paths roll back the connection and return the message text instead of
                // throwing. Callers detect failure by comparing the result with "OK".
                activeconn.Rollback();
                retval = e.JTMessage;

            }
            catch (Exception e)
            {
                activeconn.Rollback();
                retval = e.Message;
            }

            return retval;

        }

        /// <summary>
        /// Returns false when the table is missing or empty. Deleted rows need the "Slett" right,
        /// and modified and added rows need "Skriv". Rows in any other state pass. On an exception
        /// the message is shown to the user and the value reached so far is returned.
        /// </summary>
        public static bool CheckPriv(cDBConn conn, DataSet ds, string s_tablename)
        {
            bool retval = false;
            try
            {
                if (ds.Tables[s_tablename] != null && ds.Tables[s_tablename].Rows.Count > 0)
                {
                    // Each row overwrites retval, and the loop stops at the first row that is
                    // refused, so one refused row gives false.
                    foreach (DataRow dr in ds.Tables[s_tablename].Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            // Deleted rows expose only their original values, so objid and
                            // kategori are read with DataRowVersion.Original.
                            string s_objid = dr["objid", DataRowVersion.Original].ToString();
                            string s_cat = "";
                            if (s_tablename == "utstyr")
                            {
                                s_cat = dr["kategori", DataRowVersion.Original].ToString();
                            }
                            else
                            {
                                // Tables other than "utstyr" have no kategori column here, so the
                                // category is looked up from the database by objid.
                                s_cat = cEquipment.GetEquipCategory(conn, s_objid);
                            }
                            retval = cEquipment.CheckEquipPriv(conn, s_objid, s_cat, "Slett");
                        }
                        else if (dr.RowState == DataRowState.Modified)
                        {
                            string s_objid = dr["objid"].ToString();
                            string s_cat = "";
                            if (s_tablename == "utstyr")
                            {
                                s_cat = dr["kategori"].ToString();
                            }
                            else
                            {
                                s_cat = cEquipment.GetEquipCategory(conn, s_objid);
                            }
                            retval = cEquipment.CheckEquipPriv(conn, s_objid, s_cat, "Skriv");
                        }
                        else if (dr.RowState == DataRowState.Added)
                        {
                            string s_objid = dr["objid"].ToString();
                            string s_cat = "";
                            if (s_tablename == "utstyr")
                            {
                                s_cat = dr["kategori"].ToString();
                                // A new equipment row has no stored id yet, so the right is
                                // checked against its parent object, using the new row's own
                                // category.
                                s_objid = dr["parent_objid"].ToString();
                            }
                            else
                            {
                                s_cat = cEquipment.GetEquipCategory(conn, s_objid);
                            }
                            retval = cEquipment.CheckEquipPriv(conn, s_objid, s_cat, "Skriv");
                        }
                        else
                        {
                            //Table is not added, modified or deleted
                            retval = true;
                        }
                        if (!retval)
                        {
                            break;
                        }
                    }
                }

            } catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message); 
            }

            return retval;
        }

        /// <summary>
        /// Returns true or false only. The database owner (matched case-insensitively), any
        /// category other than "U", and an empty or "0" objid are granted without a query. Any
        /// error during the query ends in false.
        /// </summary>
        private static bool CheckEquipPriv(cDBConn conn, string s_objid, string s_cat, string s_priv)
        {
            string retval = "OK";
            bool b_okpriv = false;

            try
            {
                if (cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower() || s_cat != "U" || s_objid.Length == 0 || s_objid == "0")
                {
                    // JT Owner; always OK
                    b_okpriv = true;
                    return true; 
                }

                long n_objid;
                // The objid is parsed as a long and written back in invariant form, so only digits
                // enter the SQL. A non-numeric objid gives false without a query.
                if (s_objid.Length > 0 && long.TryParse(s_objid, NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid)) {
                    // An object matches when any of its project, building, land or ground codes is
                    // set, or when the area filter passes. The filter is a raw SQL fragment from
                    // cStartData chosen by s_priv. For a value other than "Slett", "Skriv" or
                    // "Les" no fragment is added, the parentheses stay open, the query fails and
                    // the result is false.
                    string sql = "select 1 from utstyr where objid = " + n_objid.ToString(CultureInfo.InvariantCulture) + " and ((probld_code is not null or pro_code is not null or proland_code is not null or proground_code is not null) or ( ";
                    if (s_priv == "Slett")
                    {
                        sql += cStartData.ValidAreasDelete + "))";
                    } 
                    else if (s_priv == "Skriv") 
                    {
                        sql += cStartData.ValidAreasWrite + "))";
                    }
                    else if (s_priv == "Les")
                    {
                        sql += cStartData.ValidAreasRead + "))";
                    }

                    DataSet privds = new DataSet();
                    retval = conn.GetDataSet(ref privds, "utstyr", sql);
                    if (retval != "OK")
                    {
                        throw new cDBException(retval);
                    }

                    // A single returned row is enough to grant the right.
                    if (privds.Tables["utstyr"] != null && privds.Tables["utstyr"].Rows.Count > 0)
                    {
                        //Found a match, user is allowed to update 
                        b_okpriv = true;
                    }
                }
                
            } catch (cDBException e)
            {
                retval = e.JTMessage;
            } catch (Exception e) {
                retval = e.Message;
            }
            return b_okpriv;
        }

        /// <summary>
        /// Returns the objid of the deepest hierarchy node shared by both objects, judged by their
        /// leading equal k1 to k10 keys. Equal ids return that id. An empty or "0" second id
        /// returns the first id. No shared node, a failed query or a non-numeric id returns an
        /// empty string.
        /// </summary>
        public static string FindCommonEquipPath(cDBConn conn, string s_objid1, string s_objid2)
        {
            string retval = "OK";
            string s_objid = "";

            try
            {
                if (s_objid1 == s_objid2)
                {
                    s_objid = s_objid2;
                } else if (s_objid2.Length > 0 && s_objid2 != "0")
                {
                    long n_objid1, n_objid2;
                    // A non-numeric id throws. The catch swallows it and the method returns an
                    // empty string.
                    if (!long.TryParse(s_objid1, NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid1) || !long.TryParse(s_objid2, NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid2))
                    {
                        throw new cDBException("Invalid object id");
                    }
                    string sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid from utstyr where objid = " + n_objid1.ToString(CultureInfo.InvariantCulture) + " or objid = " + n_objid2.ToString(CultureInfo.InvariantCulture);
                    DataSet ds = new DataSet();
                    retval = conn.GetDataSet(ref ds, "utstyr", sql);
                    if (retval != "OK")
                    {
                        throw new cDBException(retval);
                    }
                    // Exactly two rows are needed. If either id does not exist, only one row comes
                    // back and the result stays empty.
                    if (ds.Tables["utstyr"] != null && ds.Tables["utstyr"].Rows.Count == 2)
                    {
                        int i_lastmatch = 0;

                        // i_lastmatch advances only while every earlier level also matched, so it
                        // counts the leading run of equal keys. Example: k1 "A"/"A", k2 "1"/"1",
                        // k3 "X"/"Y", k4 "5"/"5" gives 2, because the match at k4 comes after a
                        // break. A null key reads as "" through ToString.
                        for (int i = 1; i < 11; i++)
                        {
                            if (i_lastmatch == (i - 1) && ds.Tables["utstyr"].Rows[0]["k" + i.ToString()].ToString() == ds.Tables["utstyr"].Rows[1]["k" + i.ToString()].ToString())
                            {
                                i_lastmatch = i;
                            }
                        }
                        if (i_lastmatch > 0)
                        {
                            // Looks up the node at level i_lastmatch whose first i_lastmatch keys
                            // equal the shared prefix. Row 0's keys are used, which equal row 1's
                            // up to that level. There is no category filter, so the id is taken
                            // only when exactly one node matches; otherwise the result is empty.
                            sql = "select objid from utstyr where nivaa = " + i_lastmatch.ToString();
                            string sklist = ""; 
                            for (int i = 1; i <= i_lastmatch; i++)
                            {
                                sklist += " and k" + i.ToString() + " = '" + SqlQuote(ds.Tables["utstyr"].Rows[0]["k" + i.ToString()].ToString()) + "'"; 
                            }
                            sql += sklist; 
                            DataSet ds1 = new DataSet();
                            retval = conn.GetDataSet(ref ds1, "utstyr", sql);
                            if (retval != "OK")
                            {
                                throw new cDBException(retval);
                            }
                            if (ds1.Tables["utstyr"] != null && ds1.Tables["utstyr"].Rows.Count == 1)
                            {
                                s_objid = ds1.Tables["utstyr"].Rows[0][0].ToString();
                            }
                        }
                    }
                }
                else 
                {
                    s_objid = s_objid1;
                }

            }
            catch (cDBException e)
            {
                retval = e.JTMessage;
            }
            catch (Exception e)
            {
                retval = e.Message;
            }
            return s_objid;
        }

        /// <summary>
        /// Picks the model id source by node category. A BIM_PROBLD node reads probld by its code.
        /// A BIM_U node reads utstyr by its numeric objid. BIM_IFCPost and BIM_IFCKonto nodes do
        /// the same lookup against their root node. Any other category, a null root, or a
        /// non-numeric objid returns an empty string.
        /// </summary>
        public static string GetBimModelID(WELDEBEX.cNodeType jtnode)
        {
            string s_modelid = "";
            long n_objid;
            if (jtnode.ObjectCategory == "BIM_PROBLD")
            {
                // to_char makes the database return the numeric model id as text. The node code is
                // quoted with SqlQuote because it is placed inside a string literal.
                s_modelid = JTLib.HelpClasses.GetDBText("select to_char(bim_model_id) from probld where probld_code = '" + SqlQuote(Convert.ToString(jtnode.NodeCode)) + "'").ToString();
            }
            else if (jtnode.ObjectCategory == "BIM_U")
            {
                if (long.TryParse(Convert.ToString(jtnode.NodeCode), NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid))
                {
                    s_modelid = JTLib.HelpClasses.GetDBText("select to_char(bim_model_id) from utstyr where objid = " + n_objid.ToString(CultureInfo.InvariantCulture)).ToString();
                }
            }
            else if (jtnode.ObjectCategory == "BIM_IFCPost" || jtnode.ObjectCategory == "BIM_IFCKonto")
            {
                if (jtnode.RootNode != null && jtnode.RootNode.ObjectCategory == "BIM_PROBLD")
                {
                    s_modelid = JTLib.HelpClasses.GetDBText("select to_char(bim_model_id) from probld where probld_code = '" + SqlQuote(Convert.ToString(jtnode.RootNode.NodeCode)) + "'").ToString();
                }
                else if (jtnode.RootNode != null && jtnode.RootNode.ObjectCategory == "BIM_U")
                {
                    if (long.TryParse(Convert.ToString(jtnode.RootNode.NodeCode), NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid))
                    {
                        s_modelid = JTLib.HelpClasses.GetDBText("select to_char(bim_model_id) from utstyr where objid = " + n_objid.ToString(CultureInfo.InvariantCulture)).ToString();
                    }
                }
            }
            return s_modelid;
        }

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal. For
        /// example, A'B becomes A''B, and null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Query that shows names instead of codes. Each k level is replaced by min(k || ' - ' ||
        /// navn) from the "U" hierarchy node at that level with the same key prefix. nvl(...,'.')
        /// lets empty keys compare equal, and decode returns null when the object's own key is
        /// empty. The utstyr_k column is a description chosen in order: the individ's type, the
        /// object's own type, the object group or group type, and finally the hierarchy level
        /// label. The (+) outer join keeps equipment without an individ, and rows are limited to
        /// pro_code equal to the literal 'ISYPARENTCODES'.
        /// </summary>
        public static string s_viewequip =
          //select that loops up names codes instead of codes
          "select decode(u.kategori,'UTEOBJ','LegoPieceSmall','YellowF') foldericon, u.kategori isykategori, u.objid isykode, u.objid, u.image_id, " +
          "decode(u.pro_code, null, null, (select name from pro where pro_code = u.pro_code)) as pro_code, " +
          "decode(u.probld_code, null, null, (select name from probld where probld_code = u.probld_code)) as probld_code, " +
          "decode(u.probldfloor_code, null, null, (select description from probldfloor where probld_code = u.probld_code and probldfloor_code = u.probldfloor_code)) as probldfloor_code, " +
          "decode(u.probldrom_code, null, null, (select description from probldrom where probld_code = u.probld_code and probldrom_code = u.probldrom_code)) as probldrom_code, " +
          "decode(u.probldflat_code, null, null, (select name from probldflat where probld_code = u.probld_code and probldflat_code = u.probldflat_code)) as probldflat_code, " +
          "decode(u.probldzone_code, null, null, (select description from probldzone where probld_code = u.probld_code and probldzone_code = u.probldzone_code)) as probldzone_code, " +
          "decode(u.proground_code, null, null, (select name from proground where proground_code = u.proground_code)) as proground_code, " +
          "decode(u.proland_code, null, null, (select description from proland where proland_code = u.proland_code)) as proland_code, " +
          "decode(nvl(u.k1,'.'), '.', null, (select min(k1 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 1 and nvl(k1,'.') = nvl(u.k1,'.'))) as k1, " +
          "decode(nvl(u.k2,'.'), '.', null, (select min(k2 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 2 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.'))) as k2, " +
          "decode(nvl(u.k3,'.'), '.', null, (select min(k3 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 3 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.'))) as k3, " +
          "decode(nvl(u.k4,'.'), '.', null, (select min(k4 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 4 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.'))) as k4, " +
          "decode(nvl(u.k5,'.'), '.', null, (select min(k5 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 5 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.'))) as k5, " +
          "decode(nvl(u.k6,'.'), '.', null, (select min(k6 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 6 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.'))) as k6, " +
          "decode(nvl(u.k7,'.'), '.', null, (select min(k7 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 7 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.'))) as k7, " +
          "decode(nvl(u.k8,'.'), '.', null, (select min(k8 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 8 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.') and nvl(k8,'.') = nvl(u.k8,'.'))) as k8, " +
          "decode(nvl(u.k9,'.'), '.', null, (select min(k9 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 9 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.') and nvl(k8,'.') = nvl(u.k8,'.') and nvl(k9,'.') = nvl(u.k9,'.'))) as k9, " +
          "decode(nvl(u.k10,'.'), '.', null, (select min(k10 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 10 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.') and nvl(k8,'.') = nvl(u.k8,'.') and nvl(k9,'.') = nvl(u.k9,'.') and nvl(k10,'.') = nvl(u.k10,'.'))) as k10, " +
          "u.navn, u.driftsmerk, " +
          "case when exists (select 1 from t243individ where funksjon_objectid = u.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) " +
          "when u.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) " +
          "when u.objgrp_code is not null and u.objgrp_type is null then (select nvl(o.description_lang,description) from objgrp o where o.objgrp_code = u.objgrp_code) " +
          "when u.objgrp_code is not null and u.objgrp_type is not null then (select nvl(o.description_lang,description) from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) " +
          "else (select h.ledetekst_lang from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as utstyr_k, " +
          "u.endret_dato, u.endret_av, i.fabrikat, i.type_bet, i.serienr, " +
          "i.fabr_aar, i.inst_aar, i.levetid, (select levnavn from t33leverandor where lev_k = u.lev_k) as leverandor, " +
          "u.sted, (select beskrivelse_lang from t259utstyrseier where kode = u.eier) as eier, u.alt_k " +
          "from utstyr u, t243individ i where u.objid = i.funksjon_objectid(+) and u.pro_code = 'ISYPARENTCODES'";

        /// <summary>
        /// Static field initializers run in textual order, so this must stay above equipmentsql, or
        /// that query would read it as false. It and the query are fixed at type initialization, so
        /// later changes to UseCodeAndName or UseImagesInList have no effect on them.
        /// </summary>
        private static bool showutsname = cStartData.UseCodeAndName != "1";

        /// <summary>
        /// The first column is either a thumbnail (the row's image_id from image_thb, else
        /// def_images entry 1) or a folder icon name, depending on UseImagesInList. All utstyr
        /// columns follow, then *_n columns. When showutsname is true these are name lookups, where
        /// each k level takes replacetextnavnN from the hierarchy row of the same category, level
        /// and key prefix. Otherwise they are the raw codes under the same aliases, so callers see
        /// the same column names either way. The left join keeps equipment that has no individ row.
        /// </summary>
        public static string equipmentsql =
        "select " + (cStartData.UseImagesInList ? "case when nvl(utstyr.image_id, 0) <> 0 then (select data from image_thb where image = utstyr.image_id) else (select data_thb from def_images where im_id = 1) end utstyrbilde_image, " : "case when utstyr.kategori = 'UTEOBJ' then 'LegoPieceSmall' else 'YellowF' end foldericon, ") + "utstyr.kategori isykategori, utstyr.objid isykode, utstyr.*, " +
        (showutsname ?
        //select that loops up names codes instead of codes
               "case when utstyr.pro_code = null then null else (select name from pro where pro_code = utstyr.pro_code) end as pro_code_n, " +
               "case when utstyr.probld_code = null then null else (select name from probld where probld_code = utstyr.probld_code) end as probld_code_n, " +
               "case when utstyr.probldfloor_code = null then null else (select description from probldfloor where probld_code = utstyr.probld_code and probldfloor_code = utstyr.probldfloor_code) end as probldfloor_code_n, " +
               "case when utstyr.probldrom_code = null then null else (select description from probldrom where probld_code = utstyr.probld_code and probldrom_code = utstyr.probldrom_code) end as probldrom_code_n, " +
               "case when utstyr.probldflat_code = null then null else (select name from probldflat where probld_code = utstyr.probld_code and probldflat_code = utstyr.probldflat_code) end as probldflat_code_n, " +
               "case when utstyr.probldzone_code = null then null else (select description from probldzone where probld_code = utstyr.probld_code and probldzone_code = utstyr.probldzone_code) end as probldzone_code_n, " +
               "case when utstyr.proground_code = null then null else (select name from proground where proground_code = utstyr.proground_code) end as proground_code_n, " +
               "case when utstyr.proland_code = null then null else (select description from proland where proland_code = utstyr.proland_code) end as proland_code_n, " +
               "(select replacetextnavn1 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = utstyr.objid) as k1_n, " +
               "(select replacetextnavn2 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = utstyr.objid) as k2_n, " +
               "(select replacetextnavn3 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = utstyr.objid) as k3_n, " +
               "(select replacetextnavn4 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = utstyr.objid) as k4_n, " +
               "(select replacetextnavn5 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = utstyr.objid) as k5_n, " +
               "(select replacetextnavn6 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = utstyr.objid) as k6_n, " +
               "(select replacetextnavn7 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = utstyr.objid) as k7_n, " +
               "(select replacetextnavn8 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = utstyr.objid) as k8_n, " +
               "(select replacetextnavn9 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = utstyr.objid) as k9_n, " +
               "(select replacetextnavnA from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = utstyr.objid) as k10_n, " :

        //Original select
               "utstyr.pro_code pro_code_n, utstyr.probld_code probld_code_n, utstyr.probldfloor_code probldfloor_code_n, utstyr.probldrom_code probldrom_code_n, utstyr.probldflat_code probldflat_code_n, utstyr.probldzone_code probldzone_code_n, " +
               "utstyr.proground_code proground_code_n, utstyr.proland_code proland_code_n," +
               "utstyr.k1 k1_n, utstyr.k2 k2_n, utstyr.k3 k3_n, utstyr.k4 k4_n, utstyr.k5 k5_n, utstyr.k6 k6_n, utstyr.k7 k7_n, utstyr.k8 k8_n, utstyr.k9 k9_n, utstyr.k10 k10_n, ") +
               "case when exists (select 1 from t243individ where funksjon_objectid = utstyr.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = utstyr.objid) " +
               "when utstyr.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = utstyr.kategori and ut1.utstyr_k = utstyr.utstyr_k) " +
               "when utstyr.objgrp_code is not null and utstyr.objgrp_type is null then (select nvl(o.description_lang,description) from objgrp o where o.objgrp_code = utstyr.objgrp_code) " +
               "when utstyr.objgrp_code is not null and utstyr.objgrp_type is not null then (select nvl(o.description_lang,description) from objgrptype o where o.objgrp_code = utstyr.objgrp_code and o.objgrp_type = utstyr.objgrp_type) " +
               "else (select h.ledetekst_lang from t200obj_hier h where h.kategori = utstyr.kategori and h.nivaa = utstyr.nivaa) end as utstyr_k_n, t243individ.fabrikat, t243individ.type_bet, t243individ.serienr" +
               ", t243individ.fabr_aar, t243individ.inst_aar, t243individ.levetid, (select levnavn from t33leverandor where lev_k = utstyr.lev_k) as leverandor" +
               ", (select beskrivelse_lang from t259utstyrseier where kode = utstyr.eier) as eier_n " +
               "from utstyr left join t243individ on utstyr.objid = t243individ.funksjon_objectid";
               
    }
}
