/*
 * Part of the partial class cRelTables, which adds new rows to tables in a caller's DataSet,
 * deletes rows of one relation table through activeconn, and loads one user's privilege tables.
 * CreateNewRow picks a table-specific InsertNewRow_* helper by matching the table name, calling it
 * once for each non-null node in al_nodes when the table is node-driven.
 * Save_rel_rcm_objekt_delete and GetAreaPrivileges work through the shared activeconn field. Every
 * public method reports its outcome as a string, either a status word or an exception's message,
 * instead of letting exceptions escape. Once Dispose has cleared activeconn, later calls that use
 * it end in the catch and return that exception's message.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using JTDBConn;
using JTUserMessage;
using JTLib;

namespace WELDEBEX{
public partial class cRelTables: IDisposable
  {



        /// <summary>
        /// Returns "OK" without touching the database when the DataSet holds no "rel_rcm_objekt"
        /// table. Otherwise it returns the status that DeleteFromTable gives for that table, or an
        /// exception message.
        /// </summary>
        public string Save_rel_rcm_objekt_delete(ref DataSet ds_object)
{
            string st_mld = "OK";
            try
            {
                DataTable dt = ds_object.Tables["rel_rcm_objekt"];
                if (dt != null)
                {
                    // The delete command setup runs before DeleteFromTable on the same activeconn,
                    // so this order must be kept.
                    Set_rel_rcm_objekt_DeleteCommand();
                    st_mld = activeconn.DeleteFromTable(ref dt);
                    // Turning a non-OK status into a cDBException sends it to the catch, which
                    // returns the exception's JTMessage as the result.
                    if (st_mld != "OK") throw new cDBException(st_mld);
                }
            
            }//try
            catch (cDBException ex) { st_mld = ex.JTMessage; }
            catch (Exception ex) { st_mld = ex.Message; }
            finally
            {   }
            return st_mld;

}//    public string Save_rel_rcm_objekt_delete(ref DataSet ds_object)



        struct insrowtype 
        {
            public string kategori;
            public string utstyr_k;
            public int  sortering;
            public int  tek_nr;
        }

        /// <summary>
        /// Returns "NewRowAdded" whenever a branch matches, even if al_nodes is null or empty and
        /// nothing was inserted. Returns "NotAdded" when no branch matches, and an exception
        /// message on failure; a null s_table ends in the generic catch. Branch order matters.
        /// "objekt_rel_tekst" must be tested before "objekt_rel", because every name with the first
        /// prefix also has the second.
        /// </summary>
        public string CreateNewRow(ref DataSet ds_obj, ArrayList al_nodes, string s_obj, string s_table, string s_cat, string s_var, string s_list_type, int i_insind)
        {

            string st_mld = "NewRowAdded";

            try
            {
                int i;
                cNodeType n_node;

                // The length guard keeps Substring(0, 14) from throwing on short names. The match
                // ignores case, so "T114DOK_UTSTYR_X" is accepted and passed on in lower case.
                if (((s_table.Length > 13) && (s_table.Substring(0, 14).ToLower() == "t114dok_utstyr")))
                {
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                InsertNewRow_t114dok_utstyr(ref ds_obj, s_obj, "", "", s_cat, s_var, n_node, s_table.ToLower());
                            }
                        }
                    }
                    else
                    {
                        // Unlike most node-driven branches, an empty or null node list still
                        // inserts one row, using a null node.
                        InsertNewRow_t114dok_utstyr(ref ds_obj, s_obj, "", "", s_cat, s_var, null, s_table.ToLower());
                    }
                }
                else if (((s_table == "t231jobb_rel")))
                {
                    // This name is compared exactly and with case, unlike the prefix branches.
                    // Only each node's NodeCode is passed on.
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                InsertNewRow_t231jobb_rel(ref ds_obj, s_obj, n_node.NodeCode, "", "t231jobb_rel");
                            }
                        }
                    }
                }
                else if (((s_table.Length > 11) && (s_table.Substring(0, 12).ToLower() == "t132dok_jobb")))
                {
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                InsertNewRow_t132dok_jobb(ref ds_obj, s_obj, "", "", s_cat, s_var, n_node, s_table.ToLower());
                            }
                        }
                    }
                }
                else if (((s_table.Length > 11) && (s_table.Substring(0, 12).ToLower() == "t168rcm_jobb")))
                {
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                // This branch passes only the node and two empty strings; s_obj,
                                // s_cat and s_var are not used.
                                InsertNewRow_t168rcm_jobb(ref ds_obj, n_node, "", "");
                            }
                        }
                    }
                }
                else if ((s_table.ToLower() == "t122bruk_o") || (s_table.ToLower() == "t122bruk_o_adm") || (s_table.ToLower() == "t122bruk_o_bok"))
                {
                    // The three t122bruk_o names match ignoring case, but s_table is passed in its
                    // original case. GetAreaPrivileges loads DataSet tables under these same three
                    // names.
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                InsertNewRow_t122bruk_o(ref ds_obj, n_node, s_table);
                            }
                        }
                    }
                }

                else if (((s_table.Length > 15) && (s_table.Substring(0, 16).ToLower() == "objekt_rel_tekst")))
                {
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                InsertNewRow_objekt_rel_tekst(ref ds_obj, s_obj, "0", s_cat, s_var, n_node, s_table);
                            }
                        }
                    }
                    else
                    {
                        // With no nodes, one row is still inserted, with "0" in place of s_obj and
                        // a null node.
                        InsertNewRow_objekt_rel_tekst(ref ds_obj, "0", "0", s_cat, s_var, null, s_table);
                    }
                }

                else if (((s_table.Length > 9) && (s_table.Substring(0, 10).ToLower() == "objekt_rel")))
                {
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                // Both paths call the same helper. The listed categories pass
                                // s_obj unchanged, even when null. Every other category replaces a
                                // null s_obj with "0".
                                switch (s_cat)
                                {
                                    case "LEV":
                                    case "PROSJ":
                                    case "PERS":
                                    case "MD":
                                    case "MDM":
                                    case "M":
                                    case "AVDM":
                                    case "AVDMD":
                                    case "LEALEASE":
                                        InsertNewRow_objekt_rel(ref ds_obj, s_obj, "0", s_cat, s_var, n_node, s_table);
                                        break;
                                    default:
                                        InsertNewRow_objekt_rel(ref ds_obj, (s_obj == null ? "0" : s_obj), "0", s_cat, s_var, n_node, s_table);
                                        break;
                                }
                            }
                        }
                    }
                }

                else if (s_table.ToLower() == "t85budsjett")
                {
                    // From here on, branches ignore al_nodes and insert exactly one row per call.
                    InsertNewRow_t85budsjett(ref ds_obj, s_obj, s_cat, s_var);
                }
                else if (s_table.ToLower().IndexOf("t10bestillings_linje") > -1)
                {
                    InsertNewRow_t10bestillings_linje(ref ds_obj, s_table);
                }
                else if (s_table.ToLower() == "t15erstatnings_del")
                {
                    InsertNewRow_t15erstatnings_del(ref ds_obj, s_obj, s_cat, s_var);
                }
                else if (((s_table == "t117dok_plassering")))
                {
                    InsertNewRow_t117dok_plassering(ref ds_obj, s_obj);
                }
                else if (s_table.ToLower().StartsWith("t246js_tilstander"))
                {
                    // i_insind is passed through unchanged only to the branches that take it
                    // (t246, t161, t219, t135, t186).
                    InsertNewRow_t246js_tilstander_verdi(ref ds_obj, s_obj, s_table, i_insind);
                }
                else if (s_table.ToLower().StartsWith("t161tilstander_verdi"))
                {
                    InsertNewRow_t161tilstander_verdi(ref ds_obj, s_obj, s_table, i_insind);
                }
                else if (s_table.ToLower().StartsWith("t219person_timer"))
                {
                    InsertNewRow_t219person_timer(ref ds_obj, s_obj, s_table, i_insind);
                }
                else if (((s_table.Length > 12) && (s_table.Substring(0, 13).ToLower() == "t135ressurser")))
                {
                    // s_kat is set only when the name is exactly 15 characters long. It takes the
                    // character at index 14 in upper case, so "t135ressurser_p" gives "P". Names
                    // of 13, 14 or 16 or more characters leave it "".
                    string s_kat = "";
                    if ((s_table.Length > 14))
                    {
                        if ((s_table.Length == 15))
                        {
                            s_kat = s_table.Substring(14, 1).ToUpper();
                        }
                    }
                    InsertNewRow_t135ressurser(ref ds_obj, s_obj, s_cat, s_var, "", s_kat, s_table, i_insind);
                }
                else if (((s_table.Length > 19) && (s_table.Substring(0, 20).ToLower() == "t186ant_js_ressurser")))
                {
                    // s_kat defaults to "P". For names longer than 21 characters, it is the
                    // character at index 21 in upper case, so "t186ant_js_ressurser_m" (22
                    // characters) gives "M". A 21-character name keeps "P". This branch passes "0"
                    // instead of s_obj.
                    string s_kat = "P";
                    if ((s_table.Length > 21))
                    {
                        s_kat = s_table.Substring(21, 1).ToUpper();
                    }
                    InsertNewRow_t186ant_js_ressurser(ref ds_obj, "0", s_cat, s_var, "", s_kat, s_table, i_insind);
                }
                else if (((s_table.Length > 10) && (s_table.Substring(0, 11).ToLower() == "t121feiljob")))
                {
                    // Any name starting with "t121feiljob", in any case, gets a row with "0" as
                    // its second argument.
                    InsertNewRow_t121feiljob(ref ds_obj, s_obj, "0", s_table);
                }
                else if (((s_table.ToLower() == "t237nedetid_aggregat")))
                {
                    InsertNewRow_t237nedetid_aggregat(ref ds_obj, s_obj, s_cat, s_table);
                }
                else if (((s_table.ToLower() == "t122bruk_a")))
                {
                    InsertNewRow_t122bruk_a(ref ds_obj, s_table);
                }
                else if (((s_table.ToLower() == "t156konteringselement")))
                {
                    InsertNewRow_t156konteringselement(ref ds_obj, s_obj);
                }
                else if (((s_table.ToLower() == "t247varsel")))
                {
                    // Only s_obj is supplied. The remaining five string arguments are empty, here
                    // and in the t227person_kurs branch.
                    InsertNewRow_t247varsel(ref ds_obj, s_obj, "", "", "", "", "");
                }
                else if (((s_table.ToLower() == "t227person_kurs")))
                {
                    InsertNewRow_t227person_kurs(ref ds_obj, s_obj, "", "", "", "", "");
                }

                else if (((s_table.ToLower() == "objrelasjoner")))
                {
                    if ((al_nodes != null) && (al_nodes.Count > 0))
                    {
                        for (i = 0; (i < al_nodes.Count); i++)
                        {
                            n_node = ((cNodeType)(al_nodes[i]));
                            if (n_node != null)
                            {
                                // Each node adds one row from its NodeCode, together with the
                                // lowered table name and s_obj.
                                InsertNewRow_objrelasjoner(ref ds_obj, s_table.ToLower(), s_obj, n_node.NodeCode);
                            }
                        }
                    }
                }
                else
                {
                    // An unmatched name leaves ds_obj unchanged.
                    st_mld = "NotAdded";
                }
            }//try
            catch (cDBException ex) { st_mld = ex.JTMessage; }
            catch (Exception ex) { st_mld = ex.Message; }

            return st_mld;
        }


        struct tempadded
        {         
            public string Tilst; 
            public string Verdi; 
            public string Param1; 
        }

        struct movedlines 
        {         public string  bestref; 
                  public string  indeks; 
                  public string  relbestref; 
                  public string  relindeks; 
        }

        /// <summary>
        /// Loads five tables into ds_object for one user. The three t122bruk_o loads differ only by
        /// kategori ('U', 'ADM', 'D') and the DataSet table name they fill. The first failing query
        /// stops the sequence, so tables loaded before it stay in the DataSet while later ones are
        /// not loaded. A null user id is treated as an empty string.
        /// </summary>
        internal string GetAreaPrivileges(ref DataSet ds_object, string s_brukerid)
        {
            string st_mld = "OK";
            try
            {
                // Doubling single quotes keeps the id inside the SQL string literals below, so a'b
                // becomes a''b.
                string s_id = (s_brukerid ?? "").Replace("'", "''");
                st_mld = activeconn.GetDataSet(ref ds_object, "t122bruk_o", "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o where kategori = 'U' and brukerid = '" + s_id + "'");
                // Each non-OK status is thrown so that the catch returns its JTMessage and the
                // remaining queries are skipped.
                if (st_mld != "OK") { throw new cDBException(st_mld); }
                st_mld = activeconn.GetDataSet(ref ds_object, "t122bruk_o_adm", "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o where kategori = 'ADM' and  brukerid = '" + s_id + "'");
                if (st_mld != "OK") { throw new cDBException(st_mld); }
                st_mld = activeconn.GetDataSet(ref ds_object, "t122bruk_o_bok", "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o where kategori = 'D' and  brukerid = '" + s_id + "'");
                if (st_mld != "OK") { throw new cDBException(st_mld); }
                st_mld = activeconn.GetDataSet(ref ds_object, "t122bruk_a", "select brukerid, jobbkat_k from t122bruk_a where brukerid = '" + s_id + "'");
                if (st_mld != "OK") { throw new cDBException(st_mld); }
                st_mld = activeconn.GetDataSet(ref ds_object, "t122bruk_r", "select brukerid, omrade_k, rettighet, kategori, nivaa from t122bruk_r where brukerid = '" + s_id + "'");
                if (st_mld != "OK") { throw new cDBException(st_mld); }
            
            }
            catch (cDBException ex) { st_mld = ex.JTMessage; }
            catch (Exception ex) { st_mld = ex.Message; }
            finally
            {   }

            return st_mld;
        }


#region IDisposable Members

        /// <summary>
        /// Gjøre det mulig å fjerne DLL objektet på en effektiv måte
        /// </summary>
        public void Dispose()
        {
            // Only the field reference is cleared; nothing is called on the connection object
            // here.
            activeconn = null;
        }

        #endregion
}
}
