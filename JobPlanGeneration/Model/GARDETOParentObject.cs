/*
 * Builds the code and name path of one equipment row in the utstyr table, starting from a DataRow
 * of another table or from a newly added utstyr row. The constructor does all the work. It chooses
 * the objid to look up and reads that row's ten level codes and names. It then follows
 * parent_objid links to collect the equipment type at each level, and finally joins the levels up
 * to nivaa into a dotted code path and a " - " separated display path. When the input has no
 * usable id, or the lookup finds no row, the paths stay empty.
 */
using System;
using System.Data;
using JobPlanGeneration.Utilities;
using CommonLibraries.DatabaseManager;

namespace JobPlanGeneration.Model
{
    public class GARDETOParentObject
    {
        /// <summary>
        /// Index 0 holds level 1's code. The internal array itself is returned, so changes made by
        /// callers alter this object.
        /// </summary>
        public string[] Utstyrskoder 
        {
            get { return uts_kode; } 
        }
        public string[] Utstyrsnavn
        {
            get { return uts_navn; }
        }
        public string UtsKodePath
        {
            get { return codepath; }
        }
        public string FullPathName
        {
            get { return s_pathname; }
        }
        /// <summary>
        /// Ten slots match columns k1..k10, and every index used below assumes nivaa lies within
        /// 1..10.
        /// </summary>
        private string[] uts_navn = { "", "", "", "", "", "", "", "", "", "" };
        private string[] uts_type = { "", "", "", "", "", "", "", "", "", "" };
        private string[] uts_kode = { "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Stays -1 until a row is loaded, which keeps the path loop from running.
        /// </summary>
        private int i_eqlevel = -1;
        private string s_utsobjid = "";
        private string s_pathname = "";
        private string s_equipmentpathname = "";

        private string codepath = "";
        public string UtstyrKategori = "";
        public string K2Type = "";
        public string Driftsmerk = "";
        public string UtstyrType = "";
        public GARDETOParentObject(DatabaseHandler conn, DataRow objectrow, bool forform)
        {
            SetOnlyEqCodes(conn, objectrow, forform);            
        }

        private void SetOnlyEqCodes(DatabaseHandler conn, DataRow objectrow, bool forform)
        {
           bool isnewuthmaster = false;
           if (objectrow != null && objectrow.Table != null)
           {
               // A utstyr row in Added state is described by the row its parent_objid points to,
               // not by its own objid.
               if (objectrow.Table.TableName.ToLower() == "utstyr" && objectrow.RowState == DataRowState.Added)
               {
                   isnewuthmaster = true;
               }

               string s_parent_objid = null;
               if (isnewuthmaster)
               {
                   s_parent_objid = objectrow["parent_objid"].ToString();
               }
               else
               {
                   // Other rows use their own objid first, then uts_objectid. A column that exists
                   // but holds an empty value or DBNull (whose ToString gives "") is skipped.
                   if (objectrow.Table.Columns.Contains("objid") && objectrow["objid"].ToString().Length > 0)
                   {
                       s_parent_objid = objectrow["objid"].ToString();
                   }
                   else if (objectrow.Table.Columns.Contains("uts_objectid") && objectrow["uts_objectid"].ToString().Length > 0)
                   {
                       s_parent_objid = objectrow["uts_objectid"].ToString();
                   }
               }

               long l_parent_objid;
               // Parsing to long before concatenation means only a number reaches the SQL text. A
               // non-numeric id leaves every field empty.
               if (s_parent_objid != null && s_parent_objid.Length > 0 && long.TryParse(s_parent_objid, out l_parent_objid)) 
               {
                   string sSQL = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, " +
                       "nivaa, objid, parent_objid, navn, kategori, utstyr_k, driftsmerk from utstyr where objid = " + 
                       l_parent_objid.ToString();
                   DataTable uThtable = DatabaseHelp.GetDataTable(conn, sSQL);                                         
                   if (uThtable != null && uThtable.Rows.Count > 0)
                   {
                        uts_kode[0] = uThtable.Rows[0]["k1"].ToString();
                        uts_kode[1] = uThtable.Rows[0]["k2"].ToString();
                        uts_kode[2] = uThtable.Rows[0]["k3"].ToString();
                        uts_kode[3] = uThtable.Rows[0]["k4"].ToString();
                        uts_kode[4] = uThtable.Rows[0]["k5"].ToString();
                        uts_kode[5] = uThtable.Rows[0]["k6"].ToString();
                        uts_kode[6] = uThtable.Rows[0]["k7"].ToString();
                        uts_kode[7] = uThtable.Rows[0]["k8"].ToString();
                        uts_kode[8] = uThtable.Rows[0]["k9"].ToString();
                        uts_kode[9] = uThtable.Rows[0]["k10"].ToString();
                        i_eqlevel = Convert.ToInt32(uThtable.Rows[0]["nivaa"]);
                        uts_navn[0] = uThtable.Rows[0]["k1_n"].ToString();
                        uts_navn[1] = uThtable.Rows[0]["k2_n"].ToString();
                        uts_navn[2] = uThtable.Rows[0]["k3_n"].ToString();
                        uts_navn[3] = uThtable.Rows[0]["k4_n"].ToString();
                        uts_navn[4] = uThtable.Rows[0]["k5_n"].ToString();
                        uts_navn[5] = uThtable.Rows[0]["k6_n"].ToString();
                        uts_navn[6] = uThtable.Rows[0]["k7_n"].ToString();
                        uts_navn[7] = uThtable.Rows[0]["k8_n"].ToString();
                        uts_navn[8] = uThtable.Rows[0]["k9_n"].ToString();
                        uts_navn[9] = uThtable.Rows[0]["k10_n"].ToString();
                        UtstyrKategori = uThtable.Rows[0]["kategori"].ToString();
                        UtstyrType = uThtable.Rows[0]["utstyr_k"].ToString();
                        Driftsmerk = uThtable.Rows[0]["driftsmerk"].ToString();
                        s_utsobjid = s_parent_objid;
                        // The row's own type goes into its level's slot; for example, nivaa 3
                        // fills uts_type[2].
                        uts_type[i_eqlevel - 1] = UtstyrType;
                        if (i_eqlevel > 1)
                        {
                            string s_page_parentobjid = uThtable.Rows[0]["parent_objid"].ToString();
                            // Climbs one parent per step, filling slots from i_eqlevel-2 down to
                            // 0. For nivaa 3, the parent's type lands in uts_type[1] and the
                            // grandparent's in uts_type[0]. The walk stops early when a lookup
                            // does not return exactly one row.
                            for (int di = i_eqlevel - 1; di > 0; di--)
                            {
                                DataTable uTH2table = DatabaseHelp.GetDataTable(conn, "select utstyr_k, parent_objid from utstyr where objid = " + s_page_parentobjid);                                  
                                if (uTH2table.Rows.Count != 1) break;
                                uts_type[di-1] = uTH2table.Rows[0]["utstyr_k"].ToString();
                                s_page_parentobjid = uTH2table.Rows[0]["parent_objid"].ToString();
                            }
                        }
                        // A level with a code but no name uses the code as its name, so the
                        // display path has text in both positions.
                        for (int z = 0; z < 10; z++)
                        {
                            if (uts_kode[z].Length > 0 && uts_navn[z].Length == 0)
                            {
                                uts_navn[z] = uts_kode[z];
                            }
                        }
                   }
               }
               string s_cp = "";
               // Joins the levels up to nivaa. For nivaa 2 with codes "10" and "20" and names
               // "Pump" and "", the name fallback gives "10 - Pump - 20 - 20" and the code path
               // "10.20".
               for (int z = 0; z < i_eqlevel; z++)
               {
                    s_equipmentpathname = (s_equipmentpathname.Length > 0 ? s_equipmentpathname + " - " : "") + uts_kode[z] + 
                                   (uts_navn[z] != null ? " - " + uts_navn[z] : "");
                    s_cp = (s_cp.Length > 0 ? s_cp + "." : "") + uts_kode[z];
               }
               codepath = s_cp;
               if (s_equipmentpathname.Length > 0)
               {
                    // s_pathname is still empty here, so the full path equals the equipment path.
                    s_pathname = (s_pathname.Length > 0 ? s_pathname + " - " : "") + s_equipmentpathname;
               }
           }       
        }

    }
}
