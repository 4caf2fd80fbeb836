/*
 * Keeps utstyr rows, and in the static part also objekthierarki rows, in step with a property
 * hierarchy read from progroup, pro, probld, probldfloor, probldflat, probldzone, probldrom,
 * proland and the equipment below them. Each row stores its ancestors' codes in k1..k10, and on
 * most paths their names in k1_n..k10_n, with its own code in the column of its level. Static
 * methods rebuild whole trees top-down, passing a Hashtable of ancestors keyed by level. Instance
 * methods sync one object at a time: they walk parent_objid upward, create missing parents and
 * push code, name and status changes down to descendants. Other methods copy source tables from
 * isyeconn into isyfdvconn and write parent-relation statements to a file.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System.ComponentModel;
using System.Collections.Generic;

namespace FDVSQL
{
    /// <summary>
    /// Mixes two styles. The static rebuild routines call HelpClasses methods without a connection
    /// argument. The instance sync routines pass one of the two DatabaseHandler fields set by the
    /// constructors. Nothing in the static methods reads the instance fields, so the two groups can
    /// be used independently.
    /// </summary>
    public class ObjektHierarki
    {
        /// <summary>
        /// Handler the instance methods use for utstyr reads and writes, for OBJID_SEQ ids, and as
        /// the target of copied rows.
        /// </summary>
        private DatabaseHandler isyfdvconn;
        /// <summary>
        /// Handler for the source tables (progroup, pro, probld and the rest). The Set*Level
        /// methods read from it, and UpdateAllObjects writes newly assigned ids back into it.
        /// </summary>
        private DatabaseHandler isyeconn;
        /// <summary>
        /// Objids of rows that SetParkedStatus marked "P". UpdateAllObjects installs the caller's
        /// list here and hands it back at the end. SetParkedStatus creates the list when it is
        /// still null.
        /// </summary>
        private List<string> _parkedObjects;

        /// <summary>
        /// Shared writer. UpdateParentRelation opens it before calling UpdateOneParentRelation,
        /// which writes to it, so UpdateOneParentRelation depends on that call order.
        /// </summary>
        private static System.IO.StreamWriter fil;

        /// <summary>
        /// One ancestor entry in the level-keyed Hashtables used to fill k1..k10. Level is set only
        /// by FindParents; the static builders leave it at 0 and use the Hashtable key as the level
        /// instead.
        /// </summary>
        private class OneLevel
        {
            public int Level { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string Objid { get; set; }
            public string ParentObjid { get; set; }
        }
        /// <summary>
        /// Upserts one utstyr row for objid at level nivaa, using parents (key 1 = top level) as
        /// its ancestors. Trace for nivaa 3 with parents {1: group G, 2: pro P} and kode B: k1=G,
        /// k2=P and k3=B, because the own code goes to k(parents.Count+1), which equals nivaa for
        /// every caller here. k4..k10 are cleared and parent_objid becomes P's objid. Fields are
        /// written only when their string form differs, so an unchanged existing row stays
        /// Unchanged and is not saved.
        /// </summary>
        private static void UpdateTableUtstyr(int nivaa, string objid, string kode, string navn, string objtype, Hashtable parents)
        {
            // objid is concatenated into the SQL unquoted, so it must be numeric text. Exactly one
            // match means the row is edited in place; zero or several matches lead to a new row.
            DataTable dt = HelpClasses.GetDataTable("select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, parent_objid, navn, nivaa, kategori, " + FDVLib.cStartData.timestampfieldname + ", utstyr_k from utstyr where objid = " + objid);
            dt.TableName = "utstyr";
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            DataRow dr;
            if (dt.Rows.Count == 1)
            {
                dr = dt.Rows[0];
            }
            else
            {
                // A new row gets category U and timestamp "0" and is added to dt at once. Its
                // state is therefore Added, and the insert branch at the end fires for it.
                dr = dt.NewRow();
                dr["kategori"] = "U";
                dr[FDVLib.cStartData.timestampfieldname] = "0";
                dt.Rows.Add(dr);
            }

            // Copies ancestor codes into k1..k(nivaa-1). A level missing from parents leaves that
            // column as it was.
            for (int i = 1; i < nivaa; i++)
            {
                if (parents.ContainsKey(i) && dr["k" + i.ToString()].ToString() != ((OneLevel)parents[i]).Code)
                {
                    dr["k" + i.ToString()] = ((OneLevel)parents[i]).Code;
                }
            }

            // Empties every deeper code column up to k10, so a row that moved up the tree loses
            // stale descendant codes. Columns that are already empty are not written, which keeps
            // an unchanged row from being marked Modified.
            for (int i = nivaa + 1; i < 11; i++)
            {
                if (dr["k" + i.ToString()].ToString().Length > 0)
                {
                    dr["k" + i.ToString()] = DBNull.Value;
                }
            }

            // For a new row this is where objid is first set; for an existing row it already
            // matches and nothing is written.
            if (dr["objid"].ToString() != objid)
            {
                dr["objid"] = objid;
            }

            // parent_objid is taken from the entry one level up. When nivaa is 1 there is no key
            // 0, so the stored value is kept, and the next step fills it if it is empty.
            if (parents.ContainsKey(nivaa - 1) && dr["parent_objid"].ToString() != ((OneLevel)parents[nivaa - 1]).Objid)
            {
                dr["parent_objid"] = ((OneLevel)parents[nivaa - 1]).Objid;
            }

            // A top-level row with no parent is hung under the fixed parent id 50, the same id
            // UpdateObjects uses as the root of the equipment tree.
            if (dr["parent_objid"].ToString().Length == 0 && nivaa == 1)
            {
                dr["parent_objid"] = 50;
            }

            // The own code's column is chosen by parents.Count+1, not by nivaa. The two are equal
            // only because every caller passes parents.Count+1 as nivaa.
            if (dr["k" + (parents.Count + 1).ToString()].ToString() != kode)
            {
                dr["k" + (parents.Count + 1).ToString()] = kode;
            }

            if (dr["nivaa"].ToString() != nivaa.ToString())
            {
                dr["nivaa"] = nivaa;
            }

            if (dr["navn"].ToString() != navn.ToString())
            {
                dr["navn"] = navn;
            }

            if (dr["utstyr_k"].ToString() != objtype.ToString())
            {
                dr["utstyr_k"] = objtype;
            }

            // Only one branch can apply to this single-row set. A new row is Added, an existing
            // row with a changed value is Modified, and an unchanged row triggers neither write.
            if (ds.HasChanges(DataRowState.Added))
            {
                FDVLib.HelpClasses.InsertIntoTable(ds, "utstyr");
            }
            if (ds.HasChanges(DataRowState.Modified))
            {
                FDVLib.HelpClasses.UpdateTable(ds, "utstyr");
            }
        }
        /// <summary>
        /// Performs the same upsert as UpdateTableUtstyr, but against objekthierarki. It also
        /// maintains the k1_n..k10_n name columns and objekttype. It sets no category or timestamp
        /// on new rows, does not clear deeper levels and does not default parent_objid. The new row
        /// is added before its fields are filled, so it is Added and goes through InsertIntoTable.
        /// </summary>
        private static void UpdateTable(int nivaa, string objid, string kode, string navn, string objtype, Hashtable parents)
        {
            // Reads all columns. The kN and kN_n column names built below must therefore exist in
            // objekthierarki for every level that is reached.
            DataTable dt = HelpClasses.GetDataTable("select * from objekthierarki where objid = " + objid);
            dt.TableName = "objekthierarki";
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            DataRow dr;
            if (dt.Rows.Count == 1)
            {
                dr = dt.Rows[0];
            }
            else
            {
                dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            // For each ancestor level, both the code kN and the name kN_n are aligned with the
            // entry in parents. For example, nivaa 3 touches k1, k1_n, k2 and k2_n.
            for (int i = 1; i < nivaa; i++)
            {
                if (parents.ContainsKey(i))
                {
                    if (dr["k" + i.ToString()].ToString() != ((OneLevel)parents[i]).Code)
                    {
                        dr["k" + i.ToString()] = ((OneLevel)parents[i]).Code;
                    }
                    if (dr["k" + i.ToString() + "_n"].ToString() != ((OneLevel)parents[i]).Name)
                    {
                        dr["k" + i.ToString() + "_n"] = ((OneLevel)parents[i]).Name;
                    }
                }
            }

            if (dr["objid"].ToString() != objid)
            {
                dr["objid"] = objid;
            }

            // As in UpdateTableUtstyr, a level-1 object has no key 0 in parents, so its
            // parent_objid is never written here.
            if (parents.ContainsKey(nivaa - 1) && dr["parent_objid"].ToString() != ((OneLevel)parents[nivaa - 1]).Objid)
            {
                dr["parent_objid"] = ((OneLevel)parents[nivaa - 1]).Objid;
            }

            // The object's own code and name go to the column pair for parents.Count+1, which
            // equals nivaa for the recursive callers.
            if (dr["k" + (parents.Count + 1).ToString()].ToString() != kode)
            {
                dr["k" + (parents.Count + 1).ToString()] = kode;
            }

            if (dr["k" + (parents.Count + 1).ToString() + "_n"].ToString() != navn)
            {
                dr["k" + (parents.Count + 1).ToString() + "_n"] = navn;
            }

            if (dr["nivaa"].ToString() != nivaa.ToString())
            {
                dr["nivaa"] = nivaa;
            }

            if (dr["navn"].ToString() != navn.ToString())
            {
                dr["navn"] = navn;
            }

            if (dr["objekttype"].ToString() != objtype.ToString())
            {
                dr["objekttype"] = objtype;
            }

            if (ds.HasChanges(DataRowState.Added))
            {
                FDVLib.HelpClasses.InsertIntoTable(ds, "objekthierarki");
            }
            if (ds.HasChanges(DataRowState.Modified))
            {
                FDVLib.HelpClasses.UpdateTable(ds, "objekthierarki");
            }
        }

        /// <summary>
        /// Walks ordinary equipment under parent depth-first, in k1..k10 order, meaning rows whose
        /// utstyr_k does not start with PRO. Each child is upserted into both tables, then the
        /// method recurses with the child appended to a copy of parents. The Count &lt; 10 guard
        /// exists because only k1..k10 exist. With ten ancestors no query runs, so an eleventh
        /// level is never written.
        /// </summary>
        private static void UpdateUtstyr(string parent, Hashtable parents)
        {
            if (parents.Count < 10)
            {
                // process normal child objects
                foreach (DataRow dr in HelpClasses.GetDataTable("select * from utstyr where " + isyDBC.isyNvl("utstyr_k", "'UTSTYR'") + " not like 'PRO%' and parent_objid = '" + cDBFunctions.EscapeApostrophs(parent) + "' order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10").Rows)
                {
                    // The child's own code is read from the column its stored level points at. For
                    // example, nivaa 4 reads k4.
                    UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["k" + dr["nivaa"].ToString()].ToString(), dr["navn"].ToString(), "UTSTYR", parents);
                    UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["k" + dr["nivaa"].ToString()].ToString(), dr["navn"].ToString(), "UTSTYR", parents);
                    OneLevel ol = new OneLevel();
                    ol.Objid = dr["objid"].ToString(); ol.Code = dr["k" + dr["nivaa"].ToString()].ToString(); ol.Name = dr["navn"].ToString();
                    // At the top (empty parents) ParentObjid stays null. Otherwise it is the objid
                    // of the deepest ancestor, which is key parents.Count.
                    if (parents.Count > 0)
                        ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                    // Each child gets a fresh copy, so siblings do not see each other's level
                    // entries. Adding key Count+1 to one shared table would also make
                    // Hashtable.Add throw for the second sibling.
                    Hashtable newparents = new Hashtable();
                    foreach (object o in parents.Keys)
                        newparents.Add(o, parents[o]);
                    newparents.Add(parents.Count + 1, ol);
                    UpdateUtstyr(dr["objid"].ToString(), newparents);
                }
            }
        }

        /// <summary>
        /// Lists the rooms of building parent, upserts each one level below the given ancestors,
        /// then walks its equipment. The query follows a precedence: a flat code wins over a floor
        /// code, and with neither only rooms with no floor and no flat are read. So the (null,
        /// null) call from UpdateProBld covers loose rooms, the floor call covers rooms on that
        /// floor without a flat, and the flat call covers rooms in that flat whatever their floor.
        /// </summary>
        private static void UpdateProBldRom(string parent, string floor, string flat, Hashtable parents)
        {
            string qry = "select * from probldrom where probld_code = '" + cDBFunctions.EscapeApostrophs(parent) + "' and probldflat_code is null and probldfloor_code is null order by probldrom_code";
            if (floor != null)
                qry = "select * from probldrom where probld_code = '" + cDBFunctions.EscapeApostrophs(parent) + "' and probldfloor_code = '" + cDBFunctions.EscapeApostrophs(floor) + "' and probldflat_code is null order by probldrom_code";
            if (flat != null)
                qry = "select * from probldrom where probld_code = '" + cDBFunctions.EscapeApostrophs(parent) + "' and probldflat_code = '" + cDBFunctions.EscapeApostrophs(flat) + "' order by probldrom_code";
            foreach (DataRow dr in HelpClasses.GetDataTable(qry).Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["probldrom_code"].ToString(), dr["description"].ToString(), "PROBLDROM", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["probldrom_code"].ToString(), dr["description"].ToString(), "PROBLDROM", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["probldrom_code"].ToString(); ol.Name = dr["description"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);
                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Zones of a building are placed one level below it. Zones get no rooms in this walk, only
        /// the equipment under them.
        /// </summary>
        private static void UpdateProBldZone(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from probldzone where probld_code = '" + cDBFunctions.EscapeApostrophs(parent) + "' order by probldzone_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["probldzone_code"].ToString(), dr["description"].ToString(), "PROBLDZONE", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["probldzone_code"].ToString(), dr["description"].ToString(), "PROBLDZONE", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["probldzone_code"].ToString(); ol.Name = dr["description"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);
                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Walks the flats of a building. Each flat is followed by its rooms, selected by flat
        /// code, and then its equipment, so rooms sit one level below their flat.
        /// </summary>
        private static void UpdateProBldFlat(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from probldflat where probld_code = '" + cDBFunctions.EscapeApostrophs(parent) + "' order by probldflat_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["probldflat_code"].ToString(), dr["name"].ToString(), "PROBLDFLAT", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["probldflat_code"].ToString(), dr["name"].ToString(), "PROBLDFLAT", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["probldflat_code"].ToString(); ol.Name = dr["name"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);
                // Passes the building code from the flat row rather than the parent argument. Both
                // name the same building, because the query filtered on it.
                UpdateProBldRom(dr["probld_code"].ToString(), null, dr["probldflat_code"].ToString(), newparents);
                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Walks the floors of a building. Rooms are passed the floor code with no flat, so rooms
        /// that also carry a flat code are left to the flat pass and are not written twice.
        /// </summary>
        private static void UpdateProBldFloor(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from probldfloor where probld_code = '" + cDBFunctions.EscapeApostrophs(parent) + "' order by probldfloor_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["probldfloor_code"].ToString(), dr["description"].ToString(), "PROBLDFLOOR", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["probldfloor_code"].ToString(), dr["description"].ToString(), "PROBLDFLOOR", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["probldfloor_code"].ToString(); ol.Name = dr["description"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);
                // Rooms are walked before the floor's own equipment. Both use newparents, so each
                // lands one level below the floor.
                UpdateProBldRom(dr["probld_code"].ToString(), dr["probldfloor_code"].ToString(), null, newparents);
                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Upserts the buildings of one pro, or, when parent is empty, the buildings whose pro_code
        /// is null. It then descends into floors, flats, zones, loose rooms and finally equipment,
        /// each with the building appended as the next ancestor.
        /// </summary>
        private static void UpdateProBld(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from probld " + (parent.Length == 0 ? "where pro_code is null" : "where pro_code = '" + cDBFunctions.EscapeApostrophs(parent) + "'") + " order by probld_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["probld_code"].ToString(), dr["name"].ToString(), "PROBLD", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["probld_code"].ToString(), dr["name"].ToString(), "PROBLD", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["probld_code"].ToString(); ol.Name = dr["name"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);
                UpdateProBldFloor(dr["probld_code"].ToString(), newparents);
                UpdateProBldFlat(dr["probld_code"].ToString(), newparents);
                UpdateProBldZone(dr["probld_code"].ToString(), newparents);
                UpdateProBldRom(dr["probld_code"].ToString(), null, null, newparents);
                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Upserts the properties under one group code, or those with no group when parent is
        /// empty. Their buildings and equipment follow, with the property as the next ancestor.
        /// </summary>
        private static void UpdatePro(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from pro " + (parent.Length == 0 ? "where progroup_code is null" : "where progroup_code = '" + cDBFunctions.EscapeApostrophs(parent) + "'") + " order by pro_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["pro_code"].ToString(), dr["name"].ToString(), "PRO", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["pro_code"].ToString(), dr["name"].ToString(), "PRO", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["pro_code"].ToString(); ol.Name = dr["name"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);
                UpdateProBld(dr["pro_code"].ToString(), newparents);
                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Entry point of the static rebuild. With an empty parent it reads root groups and
        /// recurses once with each group code to reach sub-groups. In that nested call parent is
        /// non-empty, so recursion stops there and groups nest at most two deep. For every group,
        /// at either depth, UpdatePro then runs with the group appended. Trace: root G1 at level 1,
        /// sub-group G2 at level 2, a pro under G2 at level 3, a pro directly under G1 at level 2.
        /// </summary>
        private static void UpdateProGroups(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from progroup " + (parent.Length == 0 ? "where parent_progroup_code is null" : "where parent_progroup_code = '" + cDBFunctions.EscapeApostrophs(parent) + "'") + " order by progroup_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["progroup_code"].ToString(), dr["group_name"].ToString(), "PROGROUP", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["progroup_code"].ToString(), dr["group_name"].ToString(), "PROGROUP", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["progroup_code"].ToString(); ol.Name = dr["group_name"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                // Two separate copies are built because the recursive call and UpdatePro each add
                // key Count+1, and they must not share one table.
                Hashtable newparents = null;
                if (parent.Length == 0) {
                    newparents = new Hashtable();
                    foreach (object o in parents.Keys)
                        newparents.Add(o, parents[o]);
                    newparents.Add(parents.Count + 1, ol);
                    UpdateProGroups(dr["progroup_code"].ToString(), newparents);
                }
                newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);

                UpdatePro(dr["progroup_code"].ToString(), newparents);
            }
        }

        /// <summary>
        /// Upserts the properties of a land group, or those with no group when parent is empty.
        /// Only their equipment is walked below them.
        /// </summary>
        private static void UpdateProland(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from proland " + (parent.Length == 0 ? "where prolandgroup_code is null" : "where prolandgroup_code = '" + cDBFunctions.EscapeApostrophs(parent) + "'") + " order by proland_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["proland_code"].ToString(), dr["description"].ToString(), "PROLAND", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["proland_code"].ToString(), dr["description"].ToString(), "PROLAND", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["proland_code"].ToString(); ol.Name = dr["name"].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);

                UpdateUtstyr(dr["objid"].ToString(), newparents);
            }
        }
        /// <summary>
        /// Mirrors UpdateProGroups for land groups and reads the localized name column chosen by
        /// cStartData.LangSuffix. Its query does not use parent; parent only decides whether the
        /// nested call is made, and each nested call lists prolandgroup rows again.
        /// </summary>
        private static void UpdateProlandGroups(string parent, Hashtable parents)
        {
            foreach (DataRow dr in HelpClasses.GetDataTable("select * from prolandgroup order by prolandgroup_code").Rows)
            {
                UpdateTable(parents.Count + 1, dr["objid"].ToString(), dr["prolandgroup_code"].ToString(), dr["group_name_" + FDVLib.cStartData.LangSuffix].ToString(), "PROLANDGROUP", parents);
                UpdateTableUtstyr(parents.Count + 1, dr["objid"].ToString(), dr["prolandgroup_code"].ToString(), dr["group_name_" + FDVLib.cStartData.LangSuffix].ToString(), "PROLANDGROUP", parents);
                OneLevel ol = new OneLevel();
                ol.Objid = dr["objid"].ToString(); ol.Code = dr["prolandgroup_code"].ToString(); ol.Name = dr["group_name_" + FDVLib.cStartData.LangSuffix].ToString();
                if (parents.Count > 0) ol.ParentObjid = ((OneLevel)parents[parents.Count]).Objid;
                Hashtable newparents = null;
                if (parent.Length == 0) {
                    newparents = new Hashtable();
                    foreach (object o in parents.Keys)
                        newparents.Add(o, parents[o]);
                    newparents.Add(parents.Count + 1, ol);
                    UpdateProlandGroups(dr["prolandgroup_code"].ToString(), newparents);
                }

                newparents = new Hashtable();
                foreach (object o in parents.Keys)
                    newparents.Add(o, parents[o]);
                newparents.Add(parents.Count + 1, ol);

                UpdateProland(dr["prolandgroup_code"].ToString(), newparents);
            }
        }

        /// <summary>
        /// Runs the full static rebuild. It first rebuilds the property tree from the root groups.
        /// Then, with a fresh empty ancestor table, it rebuilds the equipment tree hung under objid
        /// 50, whose direct children become level 1.
        /// </summary>
        public static void UpdateObjects()
        {
            Hashtable parents = new Hashtable();
            UpdateProGroups("", parents);

            Hashtable parents2 = new Hashtable();
            // A separate empty table is used, so the equipment walk starts at level 1 and is
            // unaffected by the property walk.
            UpdateUtstyr("50", parents2);
        }

        /// <summary>
        /// Rebuilds only the property tree. Equipment below each property object is still walked
        /// from inside that tree; only equipment hung directly under 50 is skipped.
        /// </summary>
        public static void UpdateObjectsUtstyr()
        {
            Hashtable parents = new Hashtable();
            UpdateProGroups("", parents);
        }

        /// <summary>
        /// Loads sql into dt and reports a hit only when there is exactly one row. Zero or several
        /// rows set dt to null and return false, so callers treat an ambiguous match as not found.
        /// </summary>
        private static bool GetObjidData(ref DataTable dt, string sql)
        {
            dt = HelpClasses.GetDataTable(sql);
            if (dt.Rows.Count == 1) return true;
            dt = null;
            return false;
        }
        /// <summary>
        /// Resolves one row that carries both an objid and loose code columns (pro_code,
        /// probld_code and so on) into a single objid reference. It writes the SQL update that
        /// would store this to fil; the DataRow itself changes only in memory. It returns "OK" or
        /// the error message, so a failure on one row does not stop the caller's loop.
        /// </summary>
        private static string UpdateOneParentRelation(DataRow dr)
        {
            string retuval = "OK";
            try
            {
                string oldtable = "";
                DataTable dtold = null;
                string oldobjid = dr["objid"].ToString();
                string origobjid = oldobjid;
                // An existing objid is kept only if FindObject finds it in one of the object
                // tables.
                if (oldobjid.Length > 0)
                    oldtable = FindObject(ref dtold, oldobjid);

                bool OK = false;
                if (oldtable.Length > 0 && oldobjid.Length > 0) OK = true;

                if (!OK)
                {
                    // Codes default to empty, so a column missing from this row's table simply
                    // disables the matching lookup.
                    string probldrom_code = "";
                    string probldflat_code = "";
                    string probldfloor_code = "";
                    string probldzone_code = "";
                    string probld_code = "";
                    string pro_code = "";
                    string proground_code = "";
                    string proland_code = "";

                    if (dr.Table.Columns.Contains("pro_code"))
                        pro_code = dr["pro_code"].ToString();
                    if (dr.Table.Columns.Contains("proground_code"))
                        proground_code = dr["proground_code"].ToString();
                    if (dr.Table.Columns.Contains("proland_code"))
                        proland_code = dr["proland_code"].ToString();
                    if (dr.Table.Columns.Contains("probld_code"))
                        probld_code = dr["probld_code"].ToString();
                    if (dr.Table.Columns.Contains("probldfloor_code"))
                        probldfloor_code = dr["probldfloor_code"].ToString();
                    if (dr.Table.Columns.Contains("probldflat_code"))
                        probldflat_code = dr["probldflat_code"].ToString();
                    if (dr.Table.Columns.Contains("probldzone_code"))
                        probldzone_code = dr["probldzone_code"].ToString();
                    if (dr.Table.Columns.Contains("probldrom_code"))
                        probldrom_code = dr["probldrom_code"].ToString();

                    bool FOUND = false;
                    DataTable dtnew = null;
                    // Lookups run from most specific to least: room, flat, floor, zone, building,
                    // land, pro, ground. The first single-row hit wins. Rooms, flats, floors and
                    // zones also need probld_code, because they are looked up by building plus
                    // code. Trace: probld_code B1 and probldrom_code R7 with one matching room of
                    // objid 900 give oldtable PROBLDROM and oldobjid 900, and every later check is
                    // skipped.
                    if (!FOUND && probldrom_code.Length > 0 && probld_code.Length > 0 && GetObjidData(ref dtnew, "select * from probldrom where probld_code = '" + cDBFunctions.EscapeApostrophs(probld_code) + "' and probldrom_code = '" + cDBFunctions.EscapeApostrophs(probldrom_code) + "'"))
                    {
                        oldtable = "PROBLDROM";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && probldflat_code.Length > 0 && probld_code.Length > 0 && GetObjidData(ref dtnew, "select * from probldflat where probld_code = '" + cDBFunctions.EscapeApostrophs(probld_code) + "' and probldflat_code = '" + cDBFunctions.EscapeApostrophs(probldflat_code) + "'"))
                    {
                        oldtable = "PROBLDFLAT";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && probldfloor_code.Length > 0 && probld_code.Length > 0 && GetObjidData(ref dtnew, "select * from probldfloor where probld_code = '" + cDBFunctions.EscapeApostrophs(probld_code) + "' and probldfloor_code = '" + cDBFunctions.EscapeApostrophs(probldfloor_code) + "'"))
                    {
                        oldtable = "PROBLDFLOOR";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && probldzone_code.Length > 0 && probld_code.Length > 0 && GetObjidData(ref dtnew, "select * from probldzone where probld_code = '" + cDBFunctions.EscapeApostrophs(probld_code) + "' and probldzone_code = '" + cDBFunctions.EscapeApostrophs(probldzone_code) + "'"))
                    {
                        oldtable = "PROBLDZONE";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && probld_code.Length > 0 && GetObjidData(ref dtnew, "select * from probld where probld_code = '" + cDBFunctions.EscapeApostrophs(probld_code) + "'"))
                    {
                        oldtable = "PROBLD";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && proland_code.Length > 0 && GetObjidData(ref dtnew, "select * from proland where proland_code = '" + cDBFunctions.EscapeApostrophs(proland_code) + "'"))
                    {
                        oldtable = "PROLAND";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && pro_code.Length > 0 && GetObjidData(ref dtnew, "select * from pro where pro_code = '" + cDBFunctions.EscapeApostrophs(pro_code) + "'"))
                    {
                        oldtable = "PRO";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }
                    if (!FOUND && proground_code.Length > 0 && GetObjidData(ref dtnew, "select * from proground where proground_code = '" + cDBFunctions.EscapeApostrophs(proground_code) + "'"))
                    {
                        oldtable = "PROGROUND";
                        oldobjid = dtnew.Rows[0]["objid"].ToString();
                        FOUND = true;
                    }

                    // With no match, the stale objid is cleared in memory and OK stays false, so
                    // no statement is written for this row.
                    if (FOUND && oldobjid.Length > 0)
                    {
                        dr["objid"] = oldobjid;
                        OK = true;
                    }
                    else
                        dr["objid"] = DBNull.Value;
                }

                // Builds a SET list that nulls each code column holding a value, plus objid when
                // it changed. Trace: probld_code and probldrom_code filled and objid changed to
                // 900 give "probld_code = null, probldrom_code = null, objid = 900, ". The
                // Substring below drops the trailing comma and space, and the row is addressed by
                // its objectid column.
                if (OK)
                {
                    string ss = "";
                    if (dr.Table.Columns.Contains("pro_code") && dr["pro_code"].ToString().Length > 0) { ss = ss + "pro_code = null, "; dr["pro_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("proground_code") && dr["proground_code"].ToString().Length > 0) { ss = ss + "proground_code = null, "; dr["proground_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("proland_code") && dr["proland_code"].ToString().Length > 0) { ss = ss + "proland_code = null, "; dr["proland_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("probld_code") && dr["probld_code"].ToString().Length > 0) { ss = ss + "probld_code = null, "; dr["probld_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("probldfloor_code") && dr["probldfloor_code"].ToString().Length > 0) { ss = ss + "probldfloor_code = null, "; dr["probldfloor_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("probldflat_code") && dr["probldflat_code"].ToString().Length > 0) { ss = ss + "probldflat_code = null, "; dr["probldflat_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("probldzone_code") && dr["probldzone_code"].ToString().Length > 0) { ss = ss + "probldzone_code = null, "; dr["probldzone_code"] = DBNull.Value; }
                    if (dr.Table.Columns.Contains("probldrom_code") && dr["probldrom_code"].ToString().Length > 0) { ss = ss + "probldrom_code = null, "; dr["probldrom_code"] = DBNull.Value; }
                    // origobjid was captured before any lookup, so objid is added only when the
                    // code lookup replaced it.
                    if (origobjid != oldobjid) ss = ss + "objid = " + oldobjid + ", ";
                    if (ss.Length > 0)
                    {
                        ss = "update " + dr.Table.TableName + " set " + ss.Substring(0, ss.Length - 2) + " where objectid = " + dr["objectid"].ToString();
                        fil.WriteLine(ss);
                    }
                }
            }
            catch (DatabaseException de)
            {
                retuval = de.DatabaseMessage;
            }
            catch (Exception e)
            {
                retuval = e.Message;
            }

            return retuval;
        }

        /// <summary>
        /// Opens the shared writer, then feeds every row of t119feil, t29jobb_spesifikasjon and
        /// t24jobb_historikk through UpdateOneParentRelation. Each DataTable gets its table name
        /// because the generated statements use dr.Table.TableName. Per-row results are ignored and
        /// nothing is saved to the database here; the output is the statement file, closed at the
        /// end.
        /// </summary>
        public static void UpdateParentRelation()
        {
            fil = new System.IO.StreamWriter("c:\\temp\\updparents.sql");
            // The selected column list matches the names UpdateOneParentRelation checks with
            // Columns.Contains, and it includes objectid, which the generated WHERE clause needs.
            DataTable dt = HelpClasses.GetDataTable("select objid, objectid, pro_code, probld_code, probldfloor_code, probldflat_code, probldrom_code, proland_code, proground_code from t119feil");
            dt.TableName = "t119feil";
            foreach (DataRow dr in dt.Rows)
            {
                UpdateOneParentRelation(dr);
            }
            // Clear empties only the in-memory copy; the row edits made above are not saved by
            // this method.
            dt.Clear();

            DataTable dt1 = HelpClasses.GetDataTable("select objid, objectid, pro_code, probld_code, probldfloor_code, probldflat_code, probldrom_code, proland_code, proground_code from t29jobb_spesifikasjon");
            dt1.TableName = "t29jobb_spesifikasjon";
            foreach (DataRow dr in dt1.Rows)
            {
                UpdateOneParentRelation(dr);
            }
            dt1.Clear();

            DataTable dt2 = HelpClasses.GetDataTable("select objid, objectid, pro_code, probld_code, probldfloor_code, probldflat_code, probldrom_code, proland_code, proground_code from t24jobb_historikk");
            dt2.TableName = "t24jobb_historikk";
            foreach (DataRow dr in dt2.Rows)
            {
                UpdateOneParentRelation(dr);
            }
            dt2.Clear();

            fil.Close();
        }

        /// <summary>
        /// Finds which object table holds objid by trying utstyr, pro, probld, probldrom,
        /// proground, proland, probldfloor, probldflat and probldzone in that order. It returns the
        /// first single-row hit as a tag ("U" for utstyr, otherwise the upper-case table name),
        /// with that row left in dt. proland is matched on its objectid column. With no hit the
        /// result is empty and dt is null. objid is placed in the SQL unquoted, so it must be
        /// numeric text.
        /// </summary>
        public static string FindObject(ref DataTable dt, string objid)
        {
            string retval = "";
            if (GetObjidData(ref dt, "select * from utstyr where objid = " + objid))
                retval = "U";
            else
                if (GetObjidData(ref dt, "select * from pro where objid = " + objid))
                retval = "PRO";
            else
                    if (GetObjidData(ref dt, "select * from probld where objid = " + objid))
                retval = "PROBLD";
            else
                        if (GetObjidData(ref dt, "select * from probldrom where objid = " + objid))
                retval = "PROBLDROM";
            else
                            if (GetObjidData(ref dt, "select * from proground where objid = " + objid))
                retval = "PROGROUND";
            else
                                if (GetObjidData(ref dt, "select * from proland where objectid = " + objid))
                retval = "PROLAND";
            else
                                    if (GetObjidData(ref dt, "select * from probldfloor where objid = " + objid))
                retval = "PROBLDFLOOR";
            else
                                        if (GetObjidData(ref dt, "select * from probldflat where objid = " + objid))
                retval = "PROBLDFLAT";
            else
                                            if (GetObjidData(ref dt, "select * from probldzone where objid = " + objid))
                retval = "PROBLDZONE";
            return retval;
        }
        /// <summary>
        /// Walks up utstyr from objid through parent_objid, storing each row under key
        /// currentlevel-1, so the caller's ancestors end up keyed 1..level-1. Trace from
        /// SetParents(dr, P, 4): P is stored at key 3, its parent Q at key 2, and Q's parent R at
        /// key 1. The call for R's parent has level 1 and fails the currentlevel &gt; 1 test. The
        /// walk also stops on an empty parent, "50" or "0", or when objid has no single utstyr row.
        /// </summary>
        private void FindParents(string objid, Hashtable parents, int currentlevel)
        {
            if (currentlevel > 0 && currentlevel < 11)
            {
                // The count check caps the table at ten entries, matching the ten k columns.
                if (parents.Count < 10)
                {
                    if (currentlevel > 1)
                    {
                        DataTable dt = HelpClasses.GetDataTable(isyfdvconn, "select * from utstyr where objid = " + objid);
                        if (dt.Rows.Count == 1)
                        {
                            DataRow dr = dt.Rows[0];
                            OneLevel ol = new OneLevel();
                            ol.Level = currentlevel - 1;
                            ol.Objid = dr["objid"].ToString();
                            // The code is read from the row's own level column. Any nivaa outside
                            // 2..10, including level 1, falls back to k1.
                            int nivaa = cFunctions.ObjectIdToInt(dr["nivaa"]);
                            if (nivaa > 1 && nivaa < 11)
                                ol.Code = dr["k" + nivaa.ToString()].ToString();
                            else
                                ol.Code = dr["k1"].ToString();
                            ol.Name = dr["navn"].ToString();
                            ol.ParentObjid = dr["parent_objid"].ToString();
                            // The key is the level the ancestor occupies in the caller's row,
                            // which is one above the level passed in.
                            parents.Add(currentlevel - 1, ol);

                            string parent = dr["parent_objid"].ToString();
                            if (parent.Length > 0 && parent != "50" && parent != "0")
                                FindParents(parent, parents, currentlevel - 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes the ancestor code and name columns of an utstyr row at level currentlevel from
        /// the live parent chain. Parent ids "50", "51" and "52", and an empty id, skip the lookup,
        /// so only the deeper-level clearing and own-name steps run. Levels outside 1..10 do
        /// nothing.
        /// </summary>
        private void SetParents(DataRow dr, string parentObjId, int currentlevel)
        {
            if (currentlevel > 0 && currentlevel < 11)
            {
                Hashtable parents = new Hashtable();
                if (parentObjId.Length > 0 && parentObjId != "50" && parentObjId != "52" && parentObjId != "51")
                    FindParents(parentObjId, parents, currentlevel);
                // Only levels found by FindParents are written. A broken chain leaves the old
                // values in the missing columns.
                for (int i = 1; i < currentlevel; i++)
                {
                    if (parents.ContainsKey(i))
                    {
                        if (dr["k" + i.ToString()].ToString() != ((OneLevel)parents[i]).Code)
                            dr["k" + i.ToString()] = ((OneLevel)parents[i]).Code;
                        if (dr["k" + i.ToString() + "_n"].ToString() != ((OneLevel)parents[i]).Name)
                            dr["k" + i.ToString() + "_n"] = ((OneLevel)parents[i]).Name;
                    }
                }

                // Trailing levels are cleared only for levels 2..9, so the step is skipped at
                // levels 1 and 10. Trace at level 4: k5..k10 and k5_n..k10_n are emptied wherever
                // they held text.
                if (currentlevel > 1 && currentlevel < 10)
                {
                    for (int i = currentlevel + 1; i <= 10; i++)
                    {
                        if (dr["k" + i.ToString()].ToString().Length > 0)
                            dr["k" + i.ToString()] = DBNull.Value;
                        if (dr["k" + i.ToString() + "_n"].ToString().Length > 0)
                            dr["k" + i.ToString() + "_n"] = DBNull.Value;
                    }
                }

                // The level's own name column follows navn, but only when the row already has a
                // code at that level.
                if (dr["navn"].ToString().Length > 0 && dr["k" + currentlevel].ToString().Length > 0)
                    dr["k" + currentlevel + "_n"] = dr["navn"];
            }
        }

        /// <summary>
        /// Cascades a status to every descendant of objectId, but not to objectId itself. The
        /// status text goes through EscapeApostrophs and is quoted into the SET clause.
        /// </summary>
        public void UpdateStatusForChildObjectsInEquipmentTable(string status, string objectId)
        {
            UpdateChildObjectsInEquipmentTable(string.Format("status = '{0}'", cDBFunctions.EscapeApostrophs(status)), objectId);
        }

        /// <summary>
        /// Applies the SET fragment upd to the direct children of parentobjid, then recurses into
        /// each child. The whole subtree below is updated depth-first, with one update and one
        /// select per node. parentobjid is inserted unquoted, so it must be numeric text.
        /// </summary>
        private void UpdateChildObjectsInEquipmentTable(string upd, string parentobjid)
        {
            HelpClasses.RunUpdateCommand(isyfdvconn, "update utstyr set " + upd + " where parent_objid = " + parentobjid);
            foreach (DataRow dr in HelpClasses.GetDataTable(isyfdvconn, "select objid from utstyr where parent_objid = " + parentobjid).Rows)
            {
                UpdateChildObjectsInEquipmentTable(upd, dr["objid"].ToString());
            }
        }

        /// <summary>
        /// Starts the subtree update from the objid stored in dr.
        /// </summary>
        private void UpdateChildObjectsInEquipmentTable(DataRow dr, string objid, string updateStatement)
        {
            UpdateChildObjectsInEquipmentTable(updateStatement, dr["objid"].ToString());
        }

        /// <summary>
        /// Fills a level-1 utstyr row from the progroup row with this objid: k1 gets the group
        /// code, k1_n and navn get the group name, and the parent is 50. cnchanged reports a
        /// changed code or name, which makes UpdateOneObject push them to descendants. The method
        /// returns false, so no extra insert is requested. When no single progroup row matches, dr
        /// is left as it was.
        /// </summary>
        private bool SetProGroupLevel(DataTable dt, DataRow dr, string objid, out bool cnchanged)    
        {
            cnchanged = false;
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, "select progroup_code, group_name from progroup where objid = " + objid);
            if (dtcn.Rows.Count == 1)
            {
                if (dr["k1"].ToString() != dtcn.Rows[0]["progroup_code"].ToString()) { dr["k1"] = dtcn.Rows[0]["progroup_code"].ToString(); cnchanged = true; }
                if (dr["k1_n"].ToString() != dtcn.Rows[0]["group_name"].ToString()) { dr["k1_n"] = dtcn.Rows[0]["group_name"].ToString(); cnchanged = true; }
                if (dr["navn"].ToString() != dtcn.Rows[0]["group_name"].ToString()) { dr["navn"] = dtcn.Rows[0]["group_name"].ToString(); cnchanged = true; }
                dr["parent_objid"] = 50; dr["objid"] = objid; dr["nivaa"] = 1; dr["kopi"] = "J"; dr["kategori"] = "U"; dr["utstyr_k"] = "PROGROUP";
            }
            return false;
        }
        /// <summary>
        /// Land-group counterpart of SetProGroupLevel. The name comes from group_name_ plus
        /// cStartData.LangSuffix, and utstyr_k becomes PROLANDGROUP.
        /// </summary>
        private bool SetProlandGroupLevel(DataTable dt, DataRow dr, string objid, out bool cnchanged)
        {
            cnchanged = false;
            var dtcn = HelpClasses.GetDataTable(isyeconn, "select prolandgroup_code, group_name_" + cStartData.LangSuffix + " from prolandgroup where objid = " + objid);
            if (dtcn.Rows.Count == 1)
            {
                if (dr["k1"].ToString() != dtcn.Rows[0]["prolandgroup_code"].ToString()) { dr["k1"] = dtcn.Rows[0]["prolandgroup_code"].ToString(); cnchanged = true; }
                if (dr["k1_n"].ToString() != dtcn.Rows[0]["group_name_" + cStartData.LangSuffix].ToString()) { dr["k1_n"] = dtcn.Rows[0]["group_name_" + cStartData.LangSuffix].ToString(); cnchanged = true; }
                if (dr["navn"].ToString() != dtcn.Rows[0]["group_name_" + cStartData.LangSuffix].ToString()) { dr["navn"] = dtcn.Rows[0]["group_name_" + cStartData.LangSuffix].ToString(); cnchanged = true; }
                dr["parent_objid"] = 50; dr["objid"] = objid; dr["nivaa"] = 1; dr["kopi"] = "J"; dr["kategori"] = "U"; dr["utstyr_k"] = "PROLANDGROUP";
            }
            return false;
        }
        /// <summary>
        /// Adds, without saving, the fixed level-1 group row with objid 47 and code ANDREEIENDOMMER
        /// under parent 50. The caller's InsertIntoTable stores it together with its own row.
        /// </summary>
        private void InsertDefaultProGroup(DataTable dt)
        {
            DataRow dr = dt.NewRow();
            dr["objid"] = 47; dr["parent_objid"] = 50; dr["kategori"] = "U"; dr["nivaa"] = 1; dr["kopi"] = "J"; dr["k1"] = "ANDREEIENDOMMER";
            dr["k1_n"] = "Andre eiendommer"; dr["navn"] = "Andre eiendommer"; dr["utstyr_k"] = "PROGROUP"; dr[FDVLib.cStartData.timestampfieldname] = "0";
            dt.Rows.Add(dr);
        }
        /// <summary>
        /// Adds the fixed level-2 pro row 49 under 47, first adding 47 too if the database has no
        /// utstyr row 47. The check queries the database, so a row 47 already added to dt but not
        /// yet inserted is not seen by it.
        /// </summary>
        private void InsertDefaultPro(DataTable dt)
        {
            if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = 47") == 0)
                InsertDefaultProGroup(dt);

            DataRow dr = dt.NewRow();
            dr["objid"] = 49; dr["parent_objid"] = 47; dr["kategori"] = "U"; dr["nivaa"] = 2; dr["kopi"] = "J"; dr["k1"] = "ANDREEIENDOMMER";
            dr["k1_n"] = "Andre eiendommer"; dr["k2"] = "ANDREBYGNINGER"; dr["k2_n"] = "Bygninger uten eiendomstilknytning"; dr["navn"] = "Bygninger uten eiendomstilknytning";
            dr["utstyr_k"] = "PRO"; dr[FDVLib.cStartData.timestampfieldname] = "0";
            dt.Rows.Add(dr);
        }
        /// <summary>
        /// Adds the fixed level-3 building row 44 (GENBYGNING) under 49. Row 49 is added first when
        /// missing from the database, and through InsertDefaultPro so is 47, so one call can add up
        /// to three rows to dt, parents first. Always returns true.
        /// </summary>
        private bool InsertGenProBld(DataTable dt)
        {
            if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = 49") == 0)
                InsertDefaultPro(dt);

            DataRow dr = dt.NewRow();
            dr["objid"] = 44; dr["parent_objid"] = 49; dr["kategori"] = "U"; dr["nivaa"] = 3; dr["kopi"] = "J"; dr["k1"] = "ANDREEIENDOMMER";
            dr["k1_n"] = "Andre eiendommer"; dr["k2"] = "ANDREBYGNINGER"; dr["k2_n"] = "Bygninger uten eiendomstilknytning"; dr["k3"] = "GENBYGNING";
            dr["k3_n"] = "Samlebygning - underordnede objekter mangler bygningstilknytning"; dr["navn"] = "Samlebygning - underordnede objekter mangler bygningstilknytning";
            dr["utstyr_k"] = "PROBLD"; dr[FDVLib.cStartData.timestampfieldname] = "0";
            dt.Rows.Add(dr);
            return true;
        }
        /// <summary>
        /// Fills a level-2 utstyr row from pro. The parent is the progroup objid for the pro's
        /// group, falling back to 47 when the lookup is empty. For a real parent, CheckParent
        /// creates the group's utstyr row if missing and SetParents copies k1. For 47 the fixed
        /// code pair is set directly. If row 47 is absent in the database, it is added to dt and
        /// true is returned, so UpdateOneObject runs InsertIntoTable. cnChanged reports a changed
        /// code or name.
        /// </summary>
        private bool SetProLevel(DataTable dt, DataRow dr, string objid, out bool cnChanged)
        {
            cnChanged = false;
            bool retval = false;
            string sql = string.Format("select progroup_code, pro_code, name, delete_flag from pro where objid = {0}", objid);
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, sql);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string group = drcn["progroup_code"].ToString();
                sql = string.Format("select objid from progroup where progroup_code = '{0}'", cDBFunctions.EscapeApostrophs(group));
                // An empty result means no group row matched, which the next step maps to the
                // fixed parent 47.
                string parent = HelpClasses.GetDBText(isyeconn, sql).ToString();
                if (parent.Length == 0)
                    parent = "47";
                // SetParents is called with level 2, so it fills only k1 and k1_n from the group
                // and clears k3..k10 together with their names.
                if (parent != "47")
                {
                    CheckParent(parent, "PROGROUP");
                    SetParents(dr, parent, 2);
                }
                else
                {
                    sql = string.Format("select count(*) from utstyr where objid = {0}", parent);
                    if (HelpClasses.GetDBInt(isyfdvconn, sql) == 0)
                    {
                        InsertDefaultProGroup(dt);
                        retval = true;
                    }
                    dr["k1"] = "ANDREEIENDOMMER"; dr["k1_n"] = "Andre eiendommer";
                }
                // objid is set before SetParkedStatus, which reads it from dr to record parked
                // objects. parent_objid receives the resolved parent, 47 included.
                dr["objid"] = objid; dr["parent_objid"] = parent; dr["nivaa"] = 2; dr["kopi"] = "J"; dr["kategori"] = "U";
                dr["utstyr_k"] = "PRO";
                SetParkedStatus(dr, drcn);

                // Own code and name sit in the level-2 pair k2/k2_n, and navn repeats the name.
                if (dr["k2"].ToString() != drcn["pro_code"].ToString()) { dr["k2"] = drcn["pro_code"]; cnChanged = true; }
                if (dr["k2_n"].ToString() != drcn["name"].ToString()) { dr["k2_n"] = drcn["name"]; cnChanged = true; }
                if (dr["navn"].ToString() != drcn["name"].ToString()) { dr["navn"] = drcn["name"]; cnChanged = true; }
            }
            return retval;
        }
        /// <summary>
        /// Land counterpart of SetProLevel. The property row is found by its objectid column, its
        /// parent is the prolandgroup objid (47 when there is none), and the description becomes
        /// k2_n and navn.
        /// </summary>
        private bool SetProlandLevel(DataTable dt, DataRow dr, string objid, out bool cnChanged)
        {
            cnChanged = false;
            bool retval = false;
            string sql = string.Format("select prolandgroup_code, proland_code, description, delete_flag from proland where objectid = {0}", objid);
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, sql);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string group = drcn["prolandgroup_code"].ToString();
                sql = string.Format("select objid from prolandgroup where prolandgroup_code = '{0}'", cDBFunctions.EscapeApostrophs(group));
                string parent = HelpClasses.GetDBText(isyeconn, sql).ToString();
                if (parent.Length == 0)
                    parent = "47";
                if (parent != "47")
                {
                    CheckParent(parent, "PROLANDGROUP");
                    SetParents(dr, parent, 2);
                }
                else
                {
                    sql = string.Format("select count(*) from utstyr where objid = {0}", parent);
                    if (HelpClasses.GetDBInt(isyfdvconn, sql) == 0)
                    {
                        InsertDefaultProGroup(dt);
                        retval = true;
                    }
                    dr["k1"] = "ANDREEIENDOMMER"; dr["k1_n"] = "Andre eiendommer";
                }
                dr["objid"] = objid; dr["parent_objid"] = parent; dr["nivaa"] = 2; dr["kopi"] = "J"; dr["kategori"] = "U";
                dr["utstyr_k"] = "PROLAND";
                SetParkedStatus(dr, drcn);

                if (dr["k2"].ToString() != drcn["proland_code"].ToString()) { dr["k2"] = drcn["proland_code"]; cnChanged = true; }
                if (dr["k2_n"].ToString() != drcn["description"].ToString()) { dr["k2_n"] = drcn["description"]; cnChanged = true; }
                if (dr["navn"].ToString() != drcn["description"].ToString()) { dr["navn"] = drcn["description"]; cnChanged = true; }
            }
            return retval;
        }
        /// <summary>
        /// Fills a level-3 building row. The parent is the pro objid for pro_code, falling back to
        /// 49. In the fallback case k1 and k2 get the fixed codes, and row 49 (and 47) is added to
        /// dt when missing, in which case true is returned.
        /// </summary>
        private bool SetProBldLevel(DataTable dt, DataRow dr, string objid, out bool cnChanged)
        {
            cnChanged = false;
            bool retval = false;

            string sql = string.Format("select pro_code, probld_code, name, delete_flag from probld where objid = {0}", objid);
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, sql);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string pro = drcn["pro_code"].ToString();
                sql = string.Format("select objid from pro where pro_code = '{0}'", cDBFunctions.EscapeApostrophs(pro));
                string parent = HelpClasses.GetDBText(isyeconn, sql).ToString();
                if (parent.Length == 0)
                    parent = "49";
                if (parent != "49")
                {
                    CheckParent(parent, "PRO");
                    // Level 3 here makes SetParents copy k1 and k2 from the pro chain and clear
                    // k4..k10.
                    SetParents(dr, parent, 3);
                }
                else
                {
                    sql = string.Format("select count(*) from utstyr where objid = {0}", parent);
                    if (HelpClasses.GetDBInt(isyfdvconn, sql) == 0)
                    {
                        InsertDefaultPro(dt);
                        retval = true;
                    }
                    dr["k1"] = "ANDREEIENDOMMER"; dr["k1_n"] = "Andre eiendommer";
                    dr["k2"] = "ANDREBYGNINGER"; dr["k2_n"] = "Bygninger uten eiendomstilknytning";
                }
                dr["objid"] = objid; dr["parent_objid"] = parent; dr["nivaa"] = 3; dr["kopi"] = "J"; dr["kategori"] = "U";
                dr["utstyr_k"] = "PROBLD";
                SetParkedStatus(dr, drcn);

                if (dr["k3"].ToString() != drcn["probld_code"].ToString()) { dr["k3"] = drcn["probld_code"]; cnChanged = true; }
                if (dr["k3_n"].ToString() != drcn["name"].ToString()) { dr["k3_n"] = drcn["name"]; cnChanged = true; }
                if (dr["navn"].ToString() != drcn["name"].ToString()) { dr["navn"] = drcn["name"]; cnChanged = true; }
            }
            return retval;
        }
        /// <summary>
        /// Fills a level-4 floor row under its building. When probld_code is empty or matches no
        /// building, the row goes under the fixed building 44 instead; that path sets k1..k3 to the
        /// fixed codes and may add rows 44, 49 and 47 to dt.
        /// </summary>
        private bool SetProBldFloorLevel(DataTable dt, DataRow dr, string objid, out bool cnchanged)
        {
            cnchanged = false;
            bool retval = false;
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, "select probld_code, probldfloor_code, description, delete_flag from probldfloor where objid = " + objid);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string parent = "44";
                if (drcn["probld_code"].ToString().Length > 0)
                {
                    // A building code that matches no probld row yields an empty text, which the
                    // next step turns into the fixed building 44.
                    parent = HelpClasses.GetDBText(isyeconn, "select objid from probld where probld_code = '" + cDBFunctions.EscapeApostrophs(drcn["probld_code"].ToString()) + "'").ToString();
                    if (parent.Length == 0) parent = "44";
                }
                if (parent != "44")
                {
                    CheckParent(parent, "PROBLD");
                    SetParents(dr, parent, 4);
                }
                else
                {
                    if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = 44") == 0)
                    {
                        InsertGenProBld(dt);
                        retval = true;
                    }
                    dr["k1"] = "ANDREEIENDOMMER";
                    dr["k1_n"] = "Andre eiendommer";
                    dr["k2"] = "ANDREBYGNINGER";
                    dr["k2_n"] = "Bygninger uten eiendomstilknytning";
                    dr["k3"] = "GENBYGNING";
                    dr["k3_n"] = "Samlebygning - underordnede objekter mangler bygningstilknytning";
                }
                dr["objid"] = objid; dr["parent_objid"] = parent; dr["nivaa"] = 4; dr["kopi"] = "J"; dr["kategori"] = "U";
                SetParkedStatus(dr, drcn);
                dr["utstyr_k"] = "PROBLDFLOOR";
                if (dr["k4"].ToString() != drcn["probldfloor_code"].ToString()) { dr["k4"] = drcn["probldfloor_code"]; cnchanged = true; }
                if (dr["k4_n"].ToString() != drcn["description"].ToString()) { dr["k4_n"] = drcn["description"]; cnchanged = true; }
                if (dr["navn"].ToString() != drcn["description"].ToString()) { dr["navn"] = drcn["description"]; cnchanged = true; }
            }
            return retval;
        }
        /// <summary>
        /// Same as the floor case, but for flats, with name as the display text. parent starts as
        /// "0" rather than "44". With an empty probld_code it stays "0", so the
        /// CheckParent/SetParents branch runs with "0" and parent_objid is set to 0.
        /// </summary>
        private bool SetProBldFlatLevel(DataTable dt, DataRow dr, string objid, out bool cnchanged)
        {
            cnchanged = false;
            bool retval = false;
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, "select probld_code, probldflat_code, flat_ident, name, delete_flag from probldflat where objid = " + objid);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string parent = "0";
                if (drcn["probld_code"].ToString().Length > 0)
                {
                    parent = HelpClasses.GetDBText(isyeconn, "select objid from probld where probld_code = '" + cDBFunctions.EscapeApostrophs(drcn["probld_code"].ToString()) + "'").ToString();
                    if (parent.Length == 0) parent = "44";
                }
                if (parent != "44")
                {
                    CheckParent(parent, "PROBLD");
                    SetParents(dr, parent, 4);
                }
                else
                {
                    if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = 44") == 0)
                    {
                        InsertGenProBld(dt);
                        retval = true;
                    }
                    dr["k1"] = "ANDREEIENDOMMER";
                    dr["k1_n"] = "Andre eiendommer";
                    dr["k2"] = "ANDREBYGNINGER";
                    dr["k2_n"] = "Bygninger uten eiendomstilknytning";
                    dr["k3"] = "GENBYGNING";
                    dr["k3_n"] = "Samlebygning - underordnede objekter mangler bygningstilknytning";
                }
                dr["objid"] = objid; dr["parent_objid"] = parent; dr["nivaa"] = 4; dr["kopi"] = "J"; dr["kategori"] = "U";
                SetParkedStatus(dr, drcn);
                dr["utstyr_k"] = "PROBLDFLAT";
                if (dr["k4"].ToString() != drcn["probldflat_code"].ToString()) { dr["k4"] = drcn["probldflat_code"]; cnchanged = true; }
                if (dr["k4_n"].ToString() != drcn["name"].ToString()) { dr["k4_n"] = drcn["name"]; cnchanged = true; }
                if (dr["navn"].ToString() != drcn["name"].ToString()) { dr["navn"] = drcn["name"]; cnchanged = true; }
            }
            return retval;
        }
        /// <summary>
        /// Zone counterpart of SetProBldFlatLevel, with the same "0" start value for parent and
        /// description as the display text.
        /// </summary>
        private bool SetProBldZoneLevel(DataTable dt, DataRow dr, string objid, out bool cnchanged)
        {
            cnchanged = false;
            bool retval = false;
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, "select probld_code, probldzone_code, description, delete_flag from probldzone where objid = " + objid);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string parent = "0";
                if (drcn["probld_code"].ToString().Length > 0)
                {
                    parent = HelpClasses.GetDBText(isyeconn, "select objid from probld where probld_code = '" + cDBFunctions.EscapeApostrophs(drcn["probld_code"].ToString()) + "'").ToString();
                    if (parent.Length == 0) parent = "44";
                }
                if (parent != "44")
                {
                    CheckParent(parent, "PROBLD");
                    SetParents(dr, parent, 4);
                }
                else
                {
                    if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = 44") == 0)
                    {
                        InsertGenProBld(dt);
                        retval = true;
                    }
                    dr["k1"] = "ANDREEIENDOMMER";
                    dr["k1_n"] = "Andre eiendommer";
                    dr["k2"] = "ANDREBYGNINGER";
                    dr["k2_n"] = "Bygninger uten eiendomstilknytning";
                    dr["k3"] = "GENBYGNING";
                    dr["k3_n"] = "Samlebygning - underordnede objekter mangler bygningstilknytning";
                }
                dr["objid"] = objid; dr["parent_objid"] = parent; dr["nivaa"] = 4; dr["kopi"] = "J"; dr["kategori"] = "U";
                SetParkedStatus(dr, drcn);
                dr["utstyr_k"] = "PROBLDZONE";
                if (dr["k4"].ToString() != drcn["probldzone_code"].ToString()) { dr["k4"] = drcn["probldzone_code"]; cnchanged = true; }
                if (dr["k4_n"].ToString() != drcn["description"].ToString()) { dr["k4_n"] = drcn["description"]; cnchanged = true; }
                if (dr["navn"].ToString() != drcn["description"].ToString()) { dr["navn"] = drcn["description"]; cnchanged = true; }
            }
            return retval;
        }
        /// <summary>
        /// Places a room at level 5 under its floor when probld_code plus probldfloor_code resolve
        /// to a floor. Otherwise it goes to level 4 under its building, or to level 4 under the
        /// fixed building 44. Whichever level is chosen, only that level's kN/kN_n pair is written
        /// here; SetParents handles the columns above it.
        /// </summary>
        private bool SetProBldRomLevel(DataTable dt, DataRow dr, string objid, out bool cnchanged)
        {
            cnchanged = false;
            bool retval = false;
            DataTable dtcn = HelpClasses.GetDataTable(isyeconn, "select probld_code, probldfloor_code, probldflat_code, probldrom_code, description, delete_flag from probldrom where objid = " + objid);
            if (dtcn.Rows.Count == 1)
            {
                DataRow drcn = dtcn.Rows[0];
                string parent = "";
                if (drcn["probldfloor_code"].ToString().Length > 0)
                {
                    parent = HelpClasses.GetDBText(isyeconn, "select objid from probldfloor where probld_code = '" + cDBFunctions.EscapeApostrophs(drcn["probld_code"].ToString()) + "' and probldfloor_code = '" + cDBFunctions.EscapeApostrophs(drcn["probldfloor_code"].ToString()) + "'").ToString();
                    if (parent.Length > 0)
                    {
                        CheckParent(parent, "PROBLDFLOOR");
                        SetParents(dr, parent, 5);
                    }
                }
                // Runs only when no floor parent was found. The else branch below therefore means
                // either the floor lookup succeeded, or probld_code was empty as well. In the
                // latter case parent stays empty, the row still gets level 5, and parent_objid
                // keeps its old value.
                if (parent.Length == 0 && drcn["probld_code"].ToString().Length > 0)
                {
                    parent = HelpClasses.GetDBText(isyeconn, "select objid from probld where probld_code = '" + cDBFunctions.EscapeApostrophs(drcn["probld_code"].ToString()) + "'").ToString();
                    if (parent.Length > 0)
                    {
                        CheckParent(parent, "PROBLD");
                        SetParents(dr, parent, 4);
                    } else {
                        parent = "44";
                        if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = 44") == 0)
                        {
                            InsertGenProBld(dt);
                            retval = true;
                        }
                        dr["k1"] = "ANDREEIENDOMMER";
                        dr["k1_n"] = "Andre eiendommer";
                        dr["k2"] = "ANDREBYGNINGER";
                        dr["k2_n"] = "Bygninger uten eiendomstilknytning";
                        dr["k3"] = "GENBYGNING";
                        dr["k3_n"] = "Samlebygning - underordnede objekter mangler bygningstilknytning";
                    }
                    // Level-4 placement: the room's code and description go to k4/k4_n.
                    dr["nivaa"] = 4;
                    if (dr["k4"].ToString() != drcn["probldrom_code"].ToString()) { dr["k4"] = drcn["probldrom_code"]; cnchanged = true; }
                    if (dr["k4_n"].ToString() != drcn["description"].ToString()) { dr["k4_n"] = drcn["description"]; cnchanged = true; }
                }
                else
                {
                    dr["nivaa"] = 5;
                    if (dr["k5"].ToString() != drcn["probldrom_code"].ToString()) { dr["k5"] = drcn["probldrom_code"]; cnchanged = true; }
                    if (dr["k5_n"].ToString() != drcn["description"].ToString()) { dr["k5_n"] = drcn["description"]; cnchanged = true; }
                }
                dr["objid"] = objid;
                // parent_objid is overwritten only when a parent was resolved.
                if (parent.Length > 0)
                    dr["parent_objid"] = parent;
                dr["kategori"] = "U"; dr["kopi"] = "J";
                SetParkedStatus(dr, drcn);
                dr["utstyr_k"] = "PROBLDROM";
                if (dr["navn"].ToString() != drcn["description"].ToString()) { dr["navn"] = drcn["description"]; cnchanged = true; }
            }
            return retval;
        }

        /// <summary>
        /// Makes sure an utstyr row exists for a parent objid by syncing it with dmltype "I" when
        /// the count is zero. This recurses upward: a room's missing floor is created, which checks
        /// its building, and so on. Ancestors are therefore inserted before the child that
        /// triggered them. Null or empty ids are ignored.
        /// </summary>
        private void CheckParent(string objid, string objectCategory)
        {
            if (objid != null && objid.Length > 0)
            {
                if (HelpClasses.GetDBInt(isyfdvconn, "select count(*) from utstyr where objid = " + objid) == 0)
                {
                    UpdateOneObject(objid, objectCategory, "I");
                }
            }
        }

        /// <summary>
        /// Visits every descendant of objid depth-first through parent_objid, running one select
        /// per node on the default HelpClasses connection.
        /// </summary>
        private void CheckDeleteChildObjects(string objid)
        {
            DataTable dt = HelpClasses.GetDataTable("select * from utstyr where parent_objid = " + objid);
            foreach (DataRow dr in dt.Rows)
            {
                CheckDeleteChildObjects(dr["objid"].ToString());
            }
        }

        /// <summary>
        /// Syncs the utstyr row for one object, but only while cStartData.BrukSynkUtstyr is set; an
        /// empty objid shows a message instead. For "D" it visits the children and deletes the row.
        /// Otherwise an existing row first gets its ancestor columns refreshed by SetParents, while
        /// a missing one starts as a detached new row. The category's Set*Level then fills the row
        /// from the source table. Finally the row is updated or inserted and changes cascade to
        /// descendants. Returns an empty string in every case.
        /// </summary>
        public string UpdateOneObject(string objid, string objectCategory, string dmltype)
        {
            if (cStartData.BrukSynkUtstyr)
            {
                if (objid != null && objid.Length > 0)
                {
                    string sql = string.Format("select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, objid, parent_objid, navn, nivaa, kategori, {0}, utstyr_k, kopi, status from utstyr where objid = {1}", cStartData.timestampfieldname, objid);
                    DataTable dt = HelpClasses.GetDataTable(isyfdvconn, sql);
                    dt.TableName = "utstyr";
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dt);
                    DataRow dr = null;
                    bool newrow = false;
                    // A delete for an object with no utstyr row does nothing. The new row built
                    // below is never added, because dmltype "D" skips every later step.
                    if (dt.Rows.Count == 1)
                    {
                        if (dmltype == "D")
                        {
                            //check child objects and remove them as well
                            CheckDeleteChildObjects(objid);
                            HelpClasses.RunDeleteCommand("delete from utstyr where objid = " + objid);
                        }
                        else
                        {
                            dr = dt.Rows[0];
                            string parent = dr["parent_objid"].ToString();
                            int nivaa = cFunctions.ObjectIdToInt(dr["nivaa"]);
                            // The refresh uses the row's stored parent and level. For property
                            // categories, the Set*Level call below can still move the row to a new
                            // parent.
                            SetParents(dr, parent, nivaa);
                        }
                    }
                    else
                    {
                        // The new row is not added to dt yet, so its state stays Detached and the
                        // Modified branch below cannot fire for it. It is added only once an objid
                        // has been set.
                        dr = dt.NewRow();
                        dr[cStartData.timestampfieldname] = "0";
                        newrow = true;
                    }

                    if (dmltype != "D")
                    {
                        if (dr != null)
                        {
                            bool changes = false;
                            bool cnChanged = false;
                            // Category "U", and any category not listed below such as PROGROUND,
                            // skips the fill step, so only the SetParents refresh applies.
                            if (objectCategory != "U")
                            {
                                if (objectCategory == "PROGROUP")
                                {
                                    changes = SetProGroupLevel(dt, dr, objid, out cnChanged);
                                }
                                else if (objectCategory == "PROLANDGROUP")
                                {
                                    changes = SetProlandGroupLevel(dt, dr, objid, out cnChanged);
                                }
                                else if (objectCategory == "PRO")
                                {
                                    changes = SetProLevel(dt, dr, objid, out cnChanged);
                                    // pos is the parent's level, 1 for a level-2 pro. If k1
                                    // changed because the pro moved to another group, the new
                                    // k1/k1_n pair is pushed to every descendant. Trace: k1 moving
                                    // from G1 to G2 with name North gives "k1 = 'G2', k1_n =
                                    // 'North'".
                                    int pos = Convert.ToInt32(dr["nivaa"]) - 1;
                                    if (CheckIfChildObjectsNeedToBeUpdated(dr, pos))
                                    {
                                        string updatestatement = string.Format("k{0} = '{1}', k{0}_n = '{2}'", pos, cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString()].ToString()), cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString() + "_n"].ToString()));
                                        UpdateChildObjectsInEquipmentTable(dr, objid, updatestatement);
                                    }
                                }
                                else if (objectCategory == "PROLAND")
                                {
                                    changes = SetProlandLevel(dt, dr, objid, out cnChanged);
                                    int pos = Convert.ToInt32(dr["nivaa"]) - 1;
                                    if (CheckIfChildObjectsNeedToBeUpdated(dr, pos))
                                    {
                                        string updatestatement = string.Format("k{0} = '{1}', k{0}_n = '{2}'", pos, cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString()].ToString()), cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString() + "_n"].ToString()));
                                        UpdateChildObjectsInEquipmentTable(dr, objid, updatestatement);
                                    }
                                }
                                else if (objectCategory == "PROBLD")
                                {
                                    changes = SetProBldLevel(dt, dr, objid, out cnChanged);
                                    // A building can change two ancestors. pos 2 pushes the pro
                                    // pair k2/k2_n and pos 1 pushes the group pair k1/k1_n, each
                                    // only when that code actually changed.
                                    int pos = Convert.ToInt32(dr["nivaa"]) - 1;
                                    string updatestatement = string.Format("k{0} = '{1}', k{0}_n = '{2}'", pos, cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString()].ToString()), cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString() + "_n"].ToString()));
                                    if (CheckIfChildObjectsNeedToBeUpdated(dr, pos))
                                    {
                                        UpdateChildObjectsInEquipmentTable(dr, objid, updatestatement);
                                    }
                                    pos -= 1;
                                    updatestatement = string.Format("k{0} = '{1}', k{0}_n = '{2}'", pos, cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString()].ToString()), cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString() + "_n"].ToString()));
                                    if (CheckIfChildObjectsNeedToBeUpdated(dr, pos))
                                    {
                                        UpdateChildObjectsInEquipmentTable(dr, objid, updatestatement);
                                    }
                                }
                                else if (objectCategory == "PROBLDFLOOR")
                                {
                                    changes = SetProBldFloorLevel(dt, dr, objid, out cnChanged);
                                }
                                else if (objectCategory == "PROBLDFLAT")
                                {
                                    changes = SetProBldFlatLevel(dt, dr, objid, out cnChanged);
                                }
                                else if (objectCategory == "PROBLDZONE")
                                {
                                    changes = SetProBldZoneLevel(dt, dr, objid, out cnChanged);
                                }
                                else if (objectCategory == "PROBLDROM")
                                {
                                    changes = SetProBldRomLevel(dt, dr, objid, out cnChanged);
                                }
                            }

                            // Only an existing row that received a changed value is Modified. Its
                            // status change is cascaded to descendants before the row itself is
                            // saved.
                            if (dr.RowState == DataRowState.Modified)
                            {
                                if (ObjectStatusHasChanged(dr))
                                {
                                    UpdateStatusForChildObjectsInEquipmentTable(dr["status"].ToString(), dr["objid"].ToString());
                                }

                                // The update uses the dataset that holds this single row.
                                HelpClasses.UpdateTable(isyfdvconn, ds, "utstyr", "utstyr");
                            }
                            // A new row is attached only once it has an objid, which the fill step
                            // sets. With category U, or any unlisted category, a new row never
                            // gets one and is dropped.
                            if (newrow && (dr["objid"].ToString().Length > 0))
                                dt.Rows.Add(dr);
                            // changes means a Set*Level added fixed default rows (44, 47, 49) to
                            // dt. The insert then stores those rows, plus this row when it is new,
                            // in one call.
                            if (newrow || changes)
                            {
                                HelpClasses.InsertIntoTable(isyfdvconn, ds, "utstyr", "utstyr");
                            }
                            // A changed own code or name, or an explicit UpdateEquipmentName
                            // request, rewrites the object's level pair in all descendants. Trace
                            // at level 3 with k3 B1 and navn Main: "k3 = 'B1', k3_n = 'Main'".
                            if (cnChanged || dmltype == "UpdateEquipmentName")
                            {
                                int pos = Convert.ToInt32(dr["nivaa"]);
                                string updatestatement = string.Format("k{0} = '{1}', k{0}_n = '{2}'", pos, cDBFunctions.EscapeApostrophs(dr["k" + pos.ToString()].ToString()), cDBFunctions.EscapeApostrophs(dr["navn"].ToString()));
                                UpdateChildObjectsInEquipmentTable(dr, objid, updatestatement);
                            }
                        }
                    }
                    return "";
                }
                else
                {
                   cUserMessage.ShowMessage("Objektet fra " + objectCategory + " har ingen objid");
                }
            }
            return "";
        }

        /// <summary>
        /// Returns true only for a Modified row whose original k{level} was non-empty and differs
        /// from the current value; a code filled in for the first time does not count. The Modified
        /// check also keeps GetOriginalValue away from rows that have no original version.
        /// </summary>
        private bool CheckIfChildObjectsNeedToBeUpdated(DataRow dr, int level)
        {
            if(level > 0)
            {
                if(dr.RowState == DataRowState.Modified)
                {
                    var originalCodeColumnValue = GetOriginalValue(dr, "k" + level);
                    if(!string.IsNullOrEmpty(originalCodeColumnValue) && !string.Equals(originalCodeColumnValue, dr["k"+level].ToString()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the stored pre-edit value, with DBNull becoming an empty string. Callers use it
        /// only on Modified rows, because a row without an original version throws on this access.
        /// </summary>
        private string GetOriginalValue(DataRow dr, string columnName)
        {
            if(dr[columnName, DataRowVersion.Original] !=  null)
                return  dr[columnName, DataRowVersion.Original].ToString();
            return string.Empty;
        }

        /// <summary>
        /// A status counts as changed only when the original was non-empty. Setting a status on a
        /// row that had none does not cascade.
        /// </summary>
        private bool ObjectStatusHasChanged(DataRow dr)
        {
            string originalStatus = GetOriginalValue(dr, "status");
            if (!string.IsNullOrEmpty(originalStatus) && !originalStatus.Equals(dr["status"].ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the source delete_flag to a status. Empty, whitespace or "0" gives A. Any other
        /// value gives P and records the row's objid in _parkedObjects, so objid must already be
        /// set on rowToSetStatus.
        /// </summary>
        private void SetParkedStatus(DataRow rowToSetStatus, DataRow drFrom)
        {
            if (_parkedObjects == null)
            {
                _parkedObjects = new List<string>();
            }
            if (string.IsNullOrWhiteSpace(drFrom["delete_flag"].ToString()) || drFrom["delete_flag"].ToString() == "0")
            {
                rowToSetStatus["status"] = "A";
                return;
            }
            rowToSetStatus["status"] = "P";
            _parkedObjects.Add(rowToSetStatus["objid"].ToString());
        }

        /// <summary>
        /// Convenience overload for callers that do not need the parked list. It passes a null
        /// list, which SetParkedStatus replaces with a new one when needed.
        /// </summary>
        public string UpdateAllObjects(BackgroundWorker bgw, bool progroup, bool pro, bool probld, bool probldfloor, bool probldflat, bool probldzone, bool probldrom, bool proground, bool proland, bool equip)
        {
            List<string> notUsed = null;
            return UpdateAllObjects(bgw, progroup, pro, probld, probldfloor, probldflat, probldzone, probldrom, proground, proland, equip, ref notUsed);
        }

        /// <summary>
        /// Syncs every object of the selected categories in a fixed order: groups and properties,
        /// then buildings and their parts, then ground, land and equipment. An object with no objid
        /// (empty or "0") first gets one from OBJID_SEQ on isyfdvconn, written back to its source
        /// table on isyeconn. A failed write throws DatabaseException out of this method. Progress
        /// values are coded: 5000+n before and 6000+n after loading category n, then percent plus
        /// 100·n.
        /// </summary>
        public string UpdateAllObjects(BackgroundWorker bgw, bool progroup, bool pro, bool probld, bool probldfloor, bool probldflat, bool probldzone, bool probldrom, bool proground, bool proland, bool equip, ref List<string> parkedObjects)
        {
            // Parked objids found in this run are appended to the caller's list, which is handed
            // back through the ref parameter at the end.
            _parkedObjects = parkedObjects;
            string retval = "OK";

            int rows = 0;
            int now = 0;
            int percentdone = 1;
            if (progroup)
            {
                if (bgw != null) bgw.ReportProgress(5000);
                // Only the key columns are read; UpdateOneObject reloads the full source row by
                // objid.
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, progroup_code from progroup");
                if (bgw != null) bgw.ReportProgress(6000);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        // The new id comes from the sequence on isyfdvconn but is stored in the
                        // source table through isyeconn, so both sides then carry the same objid.
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update progroup set objid = " + objid + " where progroup_code = '" + cDBFunctions.EscapeApostrophs(dr["progroup_code"].ToString()) + "'");
                        // retval holds this write result only for the check; the method still
                        // returns "OK" at the end.
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROGROUP", null);
                    // Progress is sent only when percent passes the last reported value. Trace
                    // with 200 rows: at now 3 percent is 1.5, which exceeds 1, so 2 is reported
                    // and percentdone becomes 2; the next report waits until percent exceeds 2.
                    // Later categories send the same value plus their offset.
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone);
                    }
                    now++;
                }
            }

            if (pro)
            {
                if (bgw != null) bgw.ReportProgress(5001);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, pro_code from pro");
                if (bgw != null) bgw.ReportProgress(6001);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update pro set objid = " + objid + " where pro_code = '" + cDBFunctions.EscapeApostrophs(dr["pro_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PRO", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        // Offset 100 marks the pro pass; for example, 2 percent is reported as
                        // 102.
                        if (bgw != null) bgw.ReportProgress(percentdone + 100);
                    }
                    now++;
                }
            }
            if (probld)
            {
                if (bgw != null) bgw.ReportProgress(5002);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, probld_code from probld");
                if (bgw != null) bgw.ReportProgress(6002);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update probld set objid = " + objid + " where probld_code = '" + cDBFunctions.EscapeApostrophs(dr["probld_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROBLD", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 200);
                    }
                    now++;
                }
            }
            if (probldfloor)
            {
                if (bgw != null) bgw.ReportProgress(5003);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, probld_code, probldfloor_code from probldfloor");
                if (bgw != null) bgw.ReportProgress(6003);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        // Floors are keyed by building plus floor code, so the write-back names
                        // both columns.
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update probldfloor set objid = " + objid + " where probld_code = '" + cDBFunctions.EscapeApostrophs(dr["probld_code"].ToString()) + "' and probldfloor_code = '" + cDBFunctions.EscapeApostrophs(dr["probldfloor_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROBLDFLOOR", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 300);
                    }
                    now++;
                }
            }

            if (probldflat)
            {
                if (bgw != null) bgw.ReportProgress(5004);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, probld_code, probldflat_code from probldflat");
                if (bgw != null) bgw.ReportProgress(6004);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update probldflat set objid = " + objid + " where probld_code = '" + cDBFunctions.EscapeApostrophs(dr["probld_code"].ToString()) + "' and probldflat_code = '" + cDBFunctions.EscapeApostrophs(dr["probldflat_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROBLDFLAT", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 400);
                    }
                    now++;
                }
            }
            if (probldzone)
            {
                if (bgw != null) bgw.ReportProgress(5005);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, probld_code, probldzone_code from probldzone");
                if (bgw != null) bgw.ReportProgress(6005);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update probldzone set objid = " + objid + " where probld_code = '" + cDBFunctions.EscapeApostrophs(dr["probld_code"].ToString()) + "' and probldzone_code = '" + cDBFunctions.EscapeApostrophs(dr["probldzone_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROBLDZONE", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 500);
                    }
                    now++;
                }
            }
            if (probldrom)
            {
                if (bgw != null) bgw.ReportProgress(5006);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, probld_code, probldrom_code from probldrom");
                if (bgw != null) bgw.ReportProgress(6006);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update probldrom set objid = " + objid + " where probld_code = '" + cDBFunctions.EscapeApostrophs(dr["probld_code"].ToString()) + "' and probldrom_code = '" + cDBFunctions.EscapeApostrophs(dr["probldrom_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROBLDROM", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 600);
                    }
                    now++;
                }
            }
            if (proground)
            {
                if (bgw != null) bgw.ReportProgress(5007);
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objid, proground_code from proground");
                if (bgw != null) bgw.ReportProgress(6007);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objid"].ToString().Length == 0 || dr["objid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update proground set objid = " + objid + " where proground_code = '" + cDBFunctions.EscapeApostrophs(dr["proground_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objid"].ToString();
                    UpdateOneObject(objid, "PROGROUND", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 700);
                    }
                    now++;
                }
            }
            if (proland)
            {
                if (bgw != null) bgw.ReportProgress(5008);
                // proland keeps its id in objectid rather than objid, both in this select and in
                // the write-back.
                DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select objectid, proland_code from proland");
                if (bgw != null) bgw.ReportProgress(6008);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    string objid = string.Empty;
                    if (dr["objectid"].ToString().Length == 0 || dr["objectid"].ToString() == "0")
                    {
                        int id1 = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ");
                        objid = id1.ToString();
                        retval = HelpClasses.RunUpdateCommand(isyeconn, "update proland set objectid = " + objid + " where proland_code = '" + cDBFunctions.EscapeApostrophs(dr["proland_code"].ToString()) + "'");
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }
                    else
                        objid = dr["objectid"].ToString();
                    UpdateOneObject(objid, "PROLAND", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 800);
                    }
                    now++;
                }
            }

            if (equip)
            {
                if (bgw != null) bgw.ReportProgress(5009);
                // Ordered by nivaa, so each parent row is refreshed before its children recompute
                // their ancestor columns from it.
                DataTable dt1 = HelpClasses.GetDataTable(isyfdvconn, "select objid from utstyr order by nivaa");
                if (bgw != null) bgw.ReportProgress(6009);
                rows = dt1.Rows.Count;
                now = 0;
                percentdone = 1;
                foreach (DataRow dr in dt1.Rows)
                {
                    // Category "U" skips every fill step, so each equipment row only gets its
                    // ancestor columns refreshed by SetParents.
                    UpdateOneObject(dr["objid"].ToString(), "U", null);
                    float percent = ((float)now / (float)rows) * 100;
                    if (percent > percentdone)
                    {
                        percentdone = (int)percent + 1;
                        if (bgw != null) bgw.ReportProgress(percentdone + 900);
                    }
                    now++;
                }
            }

            parkedObjects = _parkedObjects;
            return "OK";
        }

        /// <summary>
        /// Copies the tables listed in isyfdvsyncfromisye, in insertorder, from isyeconn to
        /// isyfdvconn. Each table runs in its own transaction: rows are matched on the key columns
        /// listed in isyfdvtabpkfields, then updated or inserted. The table's status row is written
        /// before the commit. Any error rolls back the current table, shows the message and ends
        /// the loop, while tables committed earlier stay.
        /// </summary>
        public void CopyTableFromISYEToFDV(BackgroundWorker bgw)
        {
            try
            {
                DataTable dt1 = HelpClasses.GetDataTable("select * from isyfdvsyncfromisye order by insertorder");
                dt1.TableName = "isyfdvsyncfromisye";
                DataSet ds = new DataSet();
                ds.Tables.Add(dt1);

                int rows = dt1.Rows.Count;
                int dOneTable = 0;
                int rowsadded = 0;
                int rowschanged = 0;

                if (bgw != null) bgw.ReportProgress(4000);
                foreach (DataRow dr in dt1.Rows)
                {
                    rowsadded = 0;
                    rowschanged = 0;

                    // The transaction covers every row write for this table plus its status
                    // update, and all of them are committed together.
                    isyfdvconn.BeginTransaction();
                    string tablename = dr["table_name"].ToString();
                    List<string> pkfields = new List<string>();
                    Dictionary<string, string> pkfields_datatype = new Dictionary<string, string>();

                    // Key columns and their data types come from the metadata tables, looked up by
                    // the upper-case table name and ordered by position. The names are lower-cased
                    // before use below.
                    string qry = "select isyfdvtabpkfields.column_name, isyfdvtabcolumns.data_type from isyfdvtabpkfields inner join isyfdvtabcolumns on isyfdvtabpkfields.column_name = isyfdvtabcolumns.column_name and isyfdvtabpkfields.table_name = isyfdvtabcolumns.table_name where isyfdvtabpkfields.table_name = '" + cDBFunctions.EscapeApostrophs(tablename.ToUpper()) + "' order by isyfdvtabpkfields.position";
                    DataTable dtpk = HelpClasses.GetDataTable(isyfdvconn, qry);
                    if (dtpk.Rows.Count > 0)
                    {
                        foreach (DataRow drpk in dtpk.Rows)
                        {
                            pkfields.Add(drpk[0].ToString().ToLower());
                            pkfields_datatype.Add(drpk[0].ToString().ToLower(), drpk[1].ToString().ToLower());
                        }
                    }

                    // The table name comes from the sync list itself, and the whole source table
                    // is read in one go.
                    DataTable dt2eqdata = HelpClasses.GetDataTable(isyeconn, "select * from " + tablename);
                    DataTable dt2data = HelpClasses.CreateDataTable(isyfdvconn, tablename, tablename);
                    DataSet ds2 = new DataSet();
                    ds2.Tables.Add(dt2data);
                    foreach (DataRow dreq in dt2eqdata.Rows)
                    {
                        string qrywhere = "";
                        bool isNew = false;
                        bool hasChanges = false;
                        foreach (string s in pkfields)
                        {
                            // NUMBER keys are written unquoted; all other keys are quoted and
                            // escaped.
                            if (pkfields_datatype.ContainsKey(s) && pkfields_datatype[s].ToUpper() == "NUMBER")
                                qrywhere += " and " + s + " = " + dreq[s].ToString();
                            else
                                qrywhere += " and " + s + " = '" + cDBFunctions.EscapeApostrophs(dreq[s].ToString()) + "'";
                        }
                        // Strips the leading " and". Trace with keys probld_code (text) and nr
                        // (NUMBER): " and probld_code = 'B1' and nr = 5" becomes " probld_code =
                        // 'B1' and nr = 5". With no key rows qrywhere is empty and Substring(4)
                        // throws, which the catch turns into a rollback and a message.
                        qrywhere = qrywhere.Substring(4);
                        // Fills dt2data with the matching target row, if there is one. The table
                        // was cleared after the previous row, so Rows[0] is that match.
                        HelpClasses.GetDataForTable(isyfdvconn, ref dt2data, "select * from " + tablename + " where " + qrywhere);
                        DataRow drdata;
                        if (dt2data.Rows.Count == 0)
                        {
                            drdata = dt2data.NewRow();
                            dt2data.Rows.Add(drdata);
                            isNew = true;
                        }
                        else
                            drdata = dt2data.Rows[0];

                        foreach (DataColumn dceq in dt2eqdata.Columns)
                        {
                            if (dt2data.Columns.Contains(dceq.ColumnName))
                            {
                                // Only columns present in both tables are copied, and only when
                                // their text differs, so hasChanges means a real value change.
                                if (drdata[dceq.ColumnName].ToString() != dreq[dceq.ColumnName].ToString())
                                {
                                    drdata[dceq.ColumnName] = dreq[dceq.ColumnName];
                                    hasChanges = true;
                                }
                            }
                        }
                        // A target objid or objectid column still empty after the copy is filled
                        // from OBJID_SEQ, but only when the source has no value to supply.
                        if (dt2data.Columns.Contains("objid") && drdata["objid"].ToString().Length == 0)
                        {
                            if (!dt2eqdata.Columns.Contains("objid") || dreq["objid"].ToString().Length == 0)
                            {
                                drdata["objid"] = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ").ToString();
                            }
                        }
                        if (dt2data.Columns.Contains("objectid") && drdata["objectid"].ToString().Length == 0)
                        {
                            if (!dt2eqdata.Columns.Contains("objectid") || dreq["objectid"].ToString().Length == 0)
                            {
                                drdata["objectid"] = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ").ToString();
                            }
                        }
                        // Both write calls run for every source row, and any result other than
                        // "OK" aborts the table through DatabaseException.
                        string ret = HelpClasses.UpdateTable(isyfdvconn, ds2, tablename, tablename, pkfields);
                        if (ret != "OK")
                            throw new DatabaseException(ret);
                        ret = HelpClasses.InsertIntoTable(isyfdvconn, ds2, tablename, tablename, pkfields);
                        if (ret != "OK")
                            throw new DatabaseException(ret);
                        // Clearing keeps dt2data at one row at most per iteration.
                        dt2data.Clear();
                        if (isNew)
                        {
                            rowsadded++;
                        }
                        else if (hasChanges)
                        {
                            rowschanged++;
                        }
                    }
                    // Row counts: a new target row counts as added, and an existing one counts as
                    // changed only if a column value differed.
                    dr["status"] = "Synkronisert, " + rowsadded.ToString() + " rader lagt til, " + rowschanged.ToString() + " rader endret";
                    dr["syncdate"] = DateTime.Now;
                    dr["syncedby"] = cStartData.JTUser;
                    dr.EndEdit();
                    string retval = HelpClasses.UpdateTable(isyfdvconn, ds, "isyfdvsyncfromisye", "isyfdvsyncfromisye");
                    if (retval != "OK")
                        throw new DatabaseException(retval);
                    isyfdvconn.Commit();
                    // AcceptChanges after the commit marks the status row as saved, so the next
                    // table's UpdateTable does not write it again.
                    ds.AcceptChanges();

                    // Reported as 2000 plus the percent of tables finished before this one, after
                    // the 4000 start signal. For example, the third of ten tables reports 2020.
                    float percenttable = ((float)dOneTable / (float)rows) * 100;
                    if (bgw != null) bgw.ReportProgress((int)percenttable + 2000);
                    dOneTable++;
                }
            }
            catch (DatabaseException de)
            {
                // Rolls back only the table in progress; tables already committed stay, and the
                // error is shown rather than rethrown.
                isyfdvconn.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception e)
            {
                isyfdvconn.Rollback();
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Simpler copy of one table from isyeconn to isyfdvconn, matched on pkfields, which are
        /// all compared as quoted text. bgw is used without a null check, so a worker is required.
        /// Its progress codes 5000 and 6000 and plain percent values match those of the progroup
        /// pass in UpdateAllObjects.
        /// </summary>
        private void CopyTable(BackgroundWorker bgw, string tablename, string objidname, List<string> pkfields)
        {
            int rows = 0;
            int now = 0;
            int percentdone = 1;
            bgw.ReportProgress(5000);
            DataTable dt1 = HelpClasses.GetDataTable(isyeconn, "select * from " + tablename);
            bgw.ReportProgress(6000);
            rows = dt1.Rows.Count;
            now = 0;
            percentdone = 1;
            DataTable dt2 = HelpClasses.CreateDataTable(isyfdvconn, tablename, tablename);
            DataSet ds2 = new DataSet();
            ds2.Tables.Add(dt2);
            foreach (DataRow dr1 in dt1.Rows)
            {
                string qrywhere = "";
                foreach (string s in pkfields)
                {
                    qrywhere += " and " + s + " = '" + cDBFunctions.EscapeApostrophs(dr1[s].ToString()) + "'";
                }
                qrywhere = qrywhere.Substring(4);
                HelpClasses.GetDataForTable(isyfdvconn, ref dt2, "select * from " + tablename + " where " + qrywhere);
                DataRow dr2;
                if (dt2.Rows.Count == 0)
                {
                    dr2 = dt2.NewRow();
                    // A missing target row gets its id column from OBJID_SEQ. The copy loop below
                    // skips that column, so the new id is not overwritten by the source value.
                    dr2[objidname] = HelpClasses.NextSequenceId(isyfdvconn, "OBJID_SEQ").ToString();
                    dt2.Rows.Add(dr2);
                }
                else
                    dr2 = dt2.Rows[0];
                foreach (DataColumn dc in dt1.Columns)
                {
                    // Column names are lower-cased before comparison, so objidname and pkfields
                    // must be passed in lower case to be excluded.
                    if (dc.ColumnName.ToLower() != objidname && !pkfields.Contains(dc.ColumnName.ToLower()) && dt2.Columns.Contains(dc.ColumnName))
                    {
                        dr2[dc.ColumnName] = dr1[dc.ColumnName];
                    }
                }
                float percent = ((float)now / (float)rows) * 100;
                if (percent > percentdone)
                {
                    percentdone = (int)percent + 1;
                    bgw.ReportProgress(percentdone);
                }
                now++;
                HelpClasses.UpdateTable(isyfdvconn, ds2, tablename, tablename, pkfields);
                HelpClasses.InsertIntoTable(isyfdvconn, ds2, tablename, tablename, pkfields);
                dt2.Clear();
            }
        }
        /// <summary>
        /// Copies progroup (matched by progroup_code) and pro (matched by pro_code) through
        /// CopyTable when their flags are set. No other flag leads to a copy, and the result is
        /// "OK".
        /// </summary>
        public string CopyEBAObjects(BackgroundWorker bgw, bool progroup, bool pro, bool probld, bool probldfloor, bool probldflat, bool probldzone, bool probldrom, bool proground, bool proland, bool equip)
        {
            if (progroup)
            {
                CopyTable(bgw, "progroup", "objid", new List<string> { "progroup_code" });
            }

            if (pro)
            {
                CopyTable(bgw, "pro", "objid", new List<string> { "pro_code" });
            }
            return "OK";
        }

        /// <summary>
        /// A queued change: the object id, the upper-case source table name used as the category,
        /// and I, U or D.
        /// </summary>
        private class changed_dv_object
        {
            public string Objid { get; set; }
            public string ObjType { get; set; }
            public string DmlType { get; set; }
        }

        /// <summary>
        /// Replays a list built by AddChangedDVObjects through UpdateOneObject, in recorded order.
        /// The argument must be that List&lt;changed_dv_object&gt;; it is typed as object because
        /// the private element type cannot appear in a public signature.
        /// </summary>
        public void UpdateChangedObjects(object in_changed_dv_objects)
        {
            foreach (changed_dv_object x in (List<changed_dv_object>)in_changed_dv_objects)
            {
                UpdateOneObject(x.Objid, x.ObjType, x.DmlType);
            }
        }

        /// <summary>
        /// Replaces the source handler used by later instance calls.
        /// </summary>
        public void SetISYEConnection(DatabaseHandler econn)
        {
            isyeconn = econn;
        }

        /// <summary>
        /// Both handlers must be set before any instance sync runs, since the Set*Level methods and
        /// the utstyr writes use them without null checks.
        /// </summary>
        public ObjektHierarki(DatabaseHandler fdvconn, DatabaseHandler econn)
        {
            isyfdvconn = fdvconn;
            isyeconn = econn;
        }
        /// <summary>
        /// Uses ActiveDatabase.DatabaseHandler for both roles, so source and target reads go to the
        /// same database.
        /// </summary>
        public ObjektHierarki()
            : this(ActiveDatabase.DatabaseHandler, ActiveDatabase.DatabaseHandler)
        { }

        /// <summary>
        /// Collects changed rows of a hierarchy source table from a DataSet into a list held in
        /// obj_changed_dv_objects, creating the list on first use. Only progroup, pro, probld,
        /// probldfloor, probldflat, probldzone, probldrom, proground and proland qualify. Only rows
        /// whose state matches dml are taken: Added for I, Modified for U, Deleted for D. The call
        /// must come before the DataSet's changes are accepted, since accepting resets those row
        /// states.
        /// </summary>
        public static void AddChangedDVObjects(ref object obj_changed_dv_objects, string tablename, DataSet ds, string dml)
        {
            // The StartsWith check cheaply rejects other tables before the exact name list below.
            if (ds.Tables.Contains(tablename) && tablename.ToLower().StartsWith("pro"))
            {
                if (tablename.ToLower() == "progroup" || tablename.ToLower() == "pro" || tablename.ToLower() == "probld" || tablename.ToLower() == "probldfloor" || tablename.ToLower() == "probldflat" || tablename.ToLower() == "probldzone" || tablename.ToLower() == "probldrom" || tablename.ToLower() == "proground" || tablename.ToLower() == "proland")
                {
                    List<changed_dv_object> changed_objects = null;
                    // An existing list is reused, so changes from several tables and calls
                    // accumulate in one queue.
                    if (obj_changed_dv_objects != null)
                    {
                        changed_objects = (List<changed_dv_object>)obj_changed_dv_objects;
                    }
                    else
                    {
                        changed_objects = new List<changed_dv_object>();
                        obj_changed_dv_objects = changed_objects;
                    }
                    foreach (DataRow dr in ds.Tables[tablename].Rows)
                    {
                        if (dr.RowState == DataRowState.Added && dml == "I")
                        {
                            changed_dv_object x = new changed_dv_object();
                            x.DmlType = "I";
                            x.ObjType = tablename.ToUpper();
                            // proland stores its id in objectid; every other table stores it in
                            // objid.
                            x.Objid = dr[tablename.ToUpper() == "PROLAND" ? "objectid" : "objid"].ToString();
                            changed_objects.Add(x);
                        }
                        else if (dr.RowState == DataRowState.Modified && dml == "U")
                        {
                            changed_dv_object x = new changed_dv_object();
                            x.DmlType = "U";
                            x.ObjType = tablename.ToUpper();
                            x.Objid = dr[tablename.ToUpper() == "PROLAND" ? "objectid" : "objid"].ToString();
                            changed_objects.Add(x);
                        }
                        else if (dr.RowState == DataRowState.Deleted && dml == "D")
                        {
                            changed_dv_object x = new changed_dv_object();
                            x.DmlType = "D";
                            x.ObjType = tablename.ToUpper();
                            // A deleted row's current values cannot be read, so the id is taken
                            // from its Original version.
                            x.Objid = dr[tablename.ToUpper() == "PROLAND" ? "objectid" : "objid", DataRowVersion.Original].ToString();
                            changed_objects.Add(x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-syncs the floors, flats and rooms of one building through a new default instance,
        /// using dmltype "I". Floors run before rooms, so rooms can find their floor rows in
        /// utstyr; CheckParent creates any parent still missing.
        /// </summary>
        public static void UpdateChildsForBuilding(string proBldCode)
        {
            ObjektHierarki h = new ObjektHierarki();
            DataTable dt = HelpClasses.GetDataTable("select objid from probldfloor where probld_code = '" + cDBFunctions.EscapeApostrophs(proBldCode) + "'");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    h.UpdateOneObject(dt.Rows[i][0].ToString(), "PROBLDFLOOR", "I");
                }
            }
            DataTable dt1 = HelpClasses.GetDataTable("select objid from probldflat where probld_code = '" + cDBFunctions.EscapeApostrophs(proBldCode) + "'");
            if (dt1.Rows.Count > 0)
            {
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    h.UpdateOneObject(dt1.Rows[i][0].ToString(), "PROBLDFLAT", "I");
                }
            }
            DataTable dt2 = HelpClasses.GetDataTable("select objid from probldrom where probld_code = '" + cDBFunctions.EscapeApostrophs(proBldCode) + "'");
            if (dt2.Rows.Count > 0)
            {
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    h.UpdateOneObject(dt2.Rows[i][0].ToString(), "PROBLDROM", "I");
                }
            }
        }
    }
}
