/*
 * Imports a tree of groups, objects and object items under one existing equipment row. All changes
 * are staged in in-memory DataTables and written back only at the end. ImportFDVObjects loads the
 * parent row and the type and property-definition tables, then InsertOneFDVGroup walks each group
 * recursively. At each level it either reuses a matching child row or creates a new one with a
 * sequence id, and objects and items also get a companion t243individ row. Property values are
 * attached to the companion id under a tek_nr that CheckPropertyDefTable finds or allocates per
 * type. The guid links for an object's items come from AddGuid.
 */
using System;
using System.Collections.Generic;
using CommonLibraries.NorbeVo.Import;
using System.Data;

namespace CommonLibraries.NorbeVo.Database
{
    public class ImportMaintenanceObjects
    {
        /// <summary>
        /// Base select over utstyr that callers extend with a where clause. Columns k1..k10 and
        /// k1_n..k10_n hold the code and name for each level, and a child at level n+1 writes
        /// k{n+1}. A parent must therefore be at nivaa 9 or lower for a child's columns to exist.
        /// </summary>
        private string sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, " +
                "k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, " +
                "objid, parent_objid, nivaa, kategori, utstyr_k, navn, guid, " +
                "ifcfile_path, timestamp from utstyr";

        /// <summary>
        /// Counts only newly created equipment rows for groups, objects and items. Companion, guid
        /// and property rows are not counted, and the class never resets it.
        /// </summary>
        public int ObjectsImported { get; set; }
        public string IfcFileName { get; set; }
        /// <summary>
        /// Pasted verbatim into SQL text. When null or empty, ImportFDVObjects does nothing at all.
        /// </summary>
        public string ParentObjectId { get; set; }
        /// <summary>
        /// When false, every companion row and every property definition uses the type IFCOBJECT,
        /// whatever IFCType the source object has.
        /// </summary>
        public bool CreateTypes { get; set; }
        /// <summary>
        /// The value "I" imports each object's items directly under the group. Any other value,
        /// including null, imports the objects themselves.
        /// </summary>
        public string ImportType { get; set; }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal or a
        /// DataTable.Select filter, for example A'B becomes A''B. Null stays null, which
        /// String.Format renders as nothing.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Matches an existing child of the parent by guid rather than by code, so the same item
        /// under another parent becomes a new row. It then recurses into ChildItems with its own
        /// row as parent, so each nesting level of items sits one nivaa deeper.
        /// </summary>
        private void InsertOneFDVObjectItem(DataTable dtequipment, DataTable dtcomp,
                DataTable dtproperties, DataTable dtpropertydef,
                DataTable dtIfcTypes, DataRow parentrow, FDVObjectItem fdvObjItem)
        {
            int parentlevel = Convert.ToInt32(parentrow["nivaa"]);
            // The row count is taken before the fetch, so any rows GetDataForTable appends start
            // at this index. If the count grew, the first appended row is treated as the existing
            // match.
            int rowcount = dtequipment.Rows.Count;
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtequipment,
                    sql + String.Format(" where parent_objid = {0} and guid = '{1}'",
                            parentrow["objid"].ToString(), SqlQuote(fdvObjItem.Guid)));

            string objectId = "";
            string compObjectId = "";
            string ifcType = "IFCOBJECT";
            if (CreateTypes && !String.IsNullOrEmpty(fdvObjItem.IFCType))
                ifcType = fdvObjItem.IFCType.ToUpper();

            DataRow drrow = null;
            if (dtequipment.Rows.Count > rowcount)
            {
                drrow = dtequipment.Rows[rowcount];
                objectId = drrow["objid"].ToString();
                fdvObjItem.ObjectId = objectId;

                // Property values belong to the companion row, not the equipment row. The
                // companion id is looked up through funksjon_objectid, and its existing values are
                // loaded so the Select calls below can update them instead of adding duplicates.
                compObjectId = Convert.ToString(HelpClasses.GetDBText("select objectid from t243individ where funksjon_objectid = " + objectId));

                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtproperties,
                            "select objid, tek_nr, tekn_verdi, sortering " +
                            "from t137uts_tekn where objid = " + compObjectId);
            }
            else
            {
                // The new row starts as a copy of every parent column, so it inherits the
                // ancestors' k codes and names. The fields below then overwrite what differs.
                DataRow dr = dtequipment.NewRow();
                foreach (DataColumn dc in dtequipment.Columns)
                    dr[dc.ColumnName] = parentrow[dc.ColumnName];
                dr["parent_objid"] = parentrow["objid"];
                dr["nivaa"] = parentlevel + 1;

                int dbobjid = HelpClasses.NextSequenceId("OBJID_SEQ");
                objectId = dbobjid.ToString();
                dr["objid"] = dbobjid;

                dr["guid"] = fdvObjItem.Guid;
                dr["ifcfile_path"] = IfcFileName;
                dr["navn"] = fdvObjItem.Name;
                // For example, a parent at nivaa 2 gives a child at level 3, which writes k3_n and
                // k3.
                dr["k" + (parentlevel + 1).ToString() + "_n"] = fdvObjItem.Name;
                dr["k" + (parentlevel + 1).ToString()] = fdvObjItem.Code;
                dr["utstyr_k"] = DBNull.Value;
                dr["kategori"] = "U";
                dr["timestamp"] = "0";

                dtequipment.Rows.Add(dr);
                ObjectsImported++;

                // The companion row takes its own sequence id and points back to the new equipment
                // row through funksjon_objectid. It carries the chosen IFC type in utstyr_k.
                DataRow drcomp = dtcomp.NewRow();
                int compdbobjid = HelpClasses.NextSequenceId("OBJID_SEQ");
                compObjectId = compdbobjid.ToString();
                drcomp["objectid"] = compdbobjid;
                drcomp["funksjon_objectid"] = dbobjid;
                drcomp["utstyr_k"] = ifcType;
                drcomp["kategori"] = "C";
                drcomp["timestamp"] = "0";

                dtcomp.Rows.Add(drcomp);

                drrow = dr;
            }

            foreach (IFCProperty p in fdvObjItem.IFCProperties)
            {
                int tekNr = CheckPropertyDefTable(dtpropertydef, dtIfcTypes,
                                p, ifcType);

                DataRow[] pftrows = dtproperties.Select("objid = " + compObjectId +
                                        " and tek_nr = " + tekNr);
                // A ValueType other than string, double or int leaves the value as an empty
                // string. The double is formatted with the current culture.
                string valueAsString = "";
                if (p.ValueType == "string")
                    valueAsString = p.Value;
                else if (p.ValueType == "double")
                    valueAsString = p.ValueAsDouble.ToString();
                else if (p.ValueType == "int")
                    valueAsString = p.ValueAsInt.ToString();

                // An existing value for this companion and tek_nr is overwritten. Otherwise a new
                // value row is added.
                if (pftrows.Length > 0)
                    pftrows[0]["tekn_verdi"] = valueAsString; //update
                else
                {
                    //insert
                    DataRow dr = dtproperties.NewRow();
                    dr["objid"] = compObjectId;
                    dr["tek_nr"] = tekNr;
                    dr["tekn_verdi"] = valueAsString;

                    dtproperties.Rows.Add(dr);
                }
            }

            // Runs after the explicit values, so those rows already exist and are not given a
            // second, empty row.
            InsertMissingProperties(dtproperties, dtpropertydef, compObjectId);

            // The item's own row, new or matched, becomes the parent of its children.
            foreach (FDVObjectItem item in fdvObjItem.ChildItems)
                InsertOneFDVObjectItem(dtequipment, dtcomp, dtproperties,
                            dtpropertydef, dtIfcTypes, drrow, item);
        }

        /// <summary>
        /// Records the guid of an item and of all its descendants against one objid, the object's
        /// row. Pairs already in the table are skipped. It makes no database lookup itself and
        /// relies on InsertOneFDVObject having merged the stored guids into dtguid first.
        /// </summary>
        private void AddGuid(DataTable dtguid, FDVObjectItem objItem, string objid)
        {
            DataRow[] rows = dtguid.Select("objectid = " + objid + " and guid = '" + SqlQuote(objItem.Guid) + "'");
            if (rows.Length == 0)
            {
                DataRow drguid = dtguid.NewRow();
                drguid["objectid"] = objid;
                drguid["guid"] = objItem.Guid;
                drguid["ifcfile_path"] = IfcFileName;
                dtguid.Rows.Add(drguid);
            }

            if (objItem.ChildItems.Count > 0)
            {
                foreach (FDVObjectItem item in objItem.ChildItems)
                {
                    AddGuid(dtguid, item, objid);
                }
            }
        }

        /// <summary>
        /// Makes sure the type has a t77utstyr_type row, then returns the tek_nr for this
        /// property's label under the type. A new number is allocated when none exists. The number
        /// is also written back to p.TekNr. For example, if type IFCWALL already has tek_nr 3 and
        /// 7, a new label gets 8, with sortering 8.
        /// </summary>
        private int CheckPropertyDefTable(DataTable dtpropertydef,
                DataTable dtIfcTypes, IFCProperty p, string ifcType)
        {
            DataRow[] ifctypes = dtIfcTypes.Select("kategori = 'C' and utstyr_k = '" + SqlQuote(ifcType) + "'");
            if (ifctypes.Length == 0)
            {
                // A new type row takes its description from the name of the property that caused
                // it to be created.
                DataRow drnew = dtIfcTypes.NewRow();
                drnew["utstyr_k"] = ifcType;
                drnew["kategori"] = "C";
                drnew["beskrivelse_no"] = p.Name;
                dtIfcTypes.Rows.Add(drnew);
            }

            int newTekNr = 0;
            DataRow[] pftrows = dtpropertydef.Select("kategori = 'C' and utstyr_k = '" + SqlQuote(ifcType) +
                                    "' and ledetekst_no = '" + SqlQuote(p.Name) + "'");
            if (pftrows.Length > 0)
            {
                newTekNr = Convert.ToInt32(pftrows[0]["tek_nr"]);
                p.TekNr = newTekNr;
            }
            else
            {
                int max_tek_nr = 1;
                try
                {
                    // When the type has no definitions yet, max() yields DBNull and
                    // Convert.ToInt32 throws. The catch then sets 1, so a type's first property
                    // gets tek_nr 2.
                    max_tek_nr = Convert.ToInt32(dtpropertydef.Compute("max(tek_nr)",
                                                "kategori = 'C' and utstyr_k = '" + SqlQuote(ifcType) + "'"));
                }
                catch (Exception ex)
                {
                    max_tek_nr = 1;
                }

                newTekNr = max_tek_nr + 1;
                p.TekNr = newTekNr;

                DataRow dr = dtpropertydef.NewRow();
                dr["utstyr_k"] = ifcType;
                dr["kategori"] = "C";
                dr["tek_nr"] = newTekNr;
                dr["sortering"] = dr["tek_nr"];
                dr["ledetekst_no"] = p.Name;
                dr["enhet"] = p.Unit;

                dtpropertydef.Rows.Add(dr);
            }

            return newTekNr;
        }

        /// <summary>
        /// Adds a row with a null value for every tek_nr in the definition table that this objid
        /// lacks. The table is not filtered by type, so this covers each distinct tek_nr of all
        /// types. A tek_nr shared by several types gets one row, because the Select finds the row
        /// added for the first one.
        /// </summary>
        private void InsertMissingProperties(DataTable dtproperties, DataTable dtpropertydef, string objid)
        {
            for (int pcount = 0; pcount < dtpropertydef.Rows.Count; pcount++)
            {
                DataRow drdef = dtpropertydef.Rows[pcount];

                DataRow[] rows = dtproperties.Select("objid = " + objid + " and tek_nr = " + drdef["tek_nr"].ToString());
                if (rows.Length == 0)
                {
                    DataRow dr = dtproperties.NewRow();
                    dr["objid"] = objid;
                    dr["tek_nr"] = drdef["tek_nr"];
                    dr["tekn_verdi"] = DBNull.Value;
                    dtproperties.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Matches an existing child by its code in column k{n+1}, not by guid. The object's items
        /// get no rows of their own. Their guids are only linked to this object's id through
        /// AddGuid.
        /// </summary>
        private void InsertOneFDVObject(DataTable dtequipment, DataTable dtcomp, DataTable dtguid,
                DataTable dtproperties, DataTable dtpropertydef, DataTable dtIfcTypes, DataRow parentrow, FDVObject fdvObj)
        {
            int parentlevel = Convert.ToInt32(parentrow["nivaa"]);
            int rowcount = dtequipment.Rows.Count;
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtequipment,
                    sql + String.Format(" where parent_objid = {0} and k{1} = '{2}'",
                        parentrow["objid"].ToString(), (parentlevel + 1).ToString(), SqlQuote(fdvObj.Code)));

            string objectId = "";
            string compObjectId = "";
            string ifcType = "IFCOBJECT";
            if (CreateTypes)
            {
                // Accumulated properties are built only when CreateTypes is set, before the
                // property loop reads IFCProperties.
                fdvObj.CreateAccumulatedProperties();
                if (!String.IsNullOrEmpty(fdvObj.IFCType)) ifcType = fdvObj.IFCType.ToUpper();
            }
            DataRow drrow = null;
            if (dtequipment.Rows.Count > rowcount)
            {
                drrow = dtequipment.Rows[rowcount];
                objectId = drrow["objid"].ToString();
                fdvObj.ObjectId = objectId;

                compObjectId = HelpClasses.GetDBText("select objectid from t243individ where funksjon_objectid = " + objectId).ToString();

                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtproperties,
                            "select objid, tek_nr, tekn_verdi, sortering " +
                            "from t137uts_tekn where objid = " + compObjectId);

                // the guids written before, so that AddGuid finds them
                CommonLibraries.DatabaseManager.DatabaseHandler conn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
                // Merge keeps the fetched rows in their loaded state, so the existing guids are
                // visible to AddGuid's duplicate check without being added again as new rows.
                conn.NewSelectCommand("select objectid, guid, ifcfile_path from ifcguid where objectid = ?");
                conn.NewParameterValue("Select", "objectid", "int", 0, Convert.ToInt32(objectId));
                DataSet dsguid = new DataSet();
                conn.GetDataSetForSelectCommand(dsguid, "ifcguid");
                dtguid.Merge(dsguid.Tables["ifcguid"]);
            }
            else
            {
                DataRow dr = dtequipment.NewRow();
                foreach (DataColumn dc in dtequipment.Columns)
                    dr[dc.ColumnName] = parentrow[dc.ColumnName];
                dr["parent_objid"] = parentrow["objid"];
                dr["nivaa"] = parentlevel + 1;

                int dbobjid = HelpClasses.NextSequenceId("OBJID_SEQ");
                objectId = dbobjid.ToString();
                dr["objid"] = dbobjid;

                dr["navn"] = fdvObj.Name;
                dr["k" + (parentlevel + 1).ToString() + "_n"] = fdvObj.Name;
                dr["k" + (parentlevel + 1).ToString()] = fdvObj.Code;
                dr["utstyr_k"] = DBNull.Value;
                dr["kategori"] = "U";
                dr["ifcfile_path"] = IfcFileName;
                dr["timestamp"] = "0";

                dtequipment.Rows.Add(dr);
                ObjectsImported++;

                DataRow drcomp = dtcomp.NewRow();
                int compdbobjid = HelpClasses.NextSequenceId("OBJID_SEQ");
                compObjectId = compdbobjid.ToString();
                drcomp["objectid"] = compdbobjid;
                drcomp["funksjon_objectid"] = dbobjid;
                drcomp["utstyr_k"] = ifcType;
                drcomp["kategori"] = "C";
                drcomp["timestamp"] = "0";

                dtcomp.Rows.Add(drcomp);

                drrow = dr;
            }

            foreach (IFCProperty p in fdvObj.IFCProperties)
            {
                int tekNr = CheckPropertyDefTable(dtpropertydef, dtIfcTypes,
                                p, ifcType);

                DataRow[] pftrows = dtproperties.Select("objid = " + compObjectId +
                                        " and tek_nr = " + tekNr);
                string valueAsString = "";
                if (p.ValueType == "string")
                    valueAsString = p.Value;
                else if (p.ValueType == "double")
                    valueAsString = p.ValueAsDouble.ToString();
                else if (p.ValueType == "int")
                    valueAsString = p.ValueAsInt.ToString();

                if (pftrows.Length > 0)
                    pftrows[0]["tekn_verdi"] = valueAsString; //update
                else
                {
                    //insert
                    DataRow dr = dtproperties.NewRow();
                    dr["objid"] = compObjectId;
                    dr["tek_nr"] = tekNr;
                    dr["tekn_verdi"] = valueAsString;

                    dtproperties.Rows.Add(dr);
                }
            }

            InsertMissingProperties(dtproperties, dtpropertydef, compObjectId);

            // Every item's guid, and its descendants' guids, is linked to this object's equipment
            // id, not to the companion id.
            foreach (FDVObjectItem item in fdvObj.Items)
            {
                AddGuid(dtguid, item, objectId);
            }
        }

        /// <summary>
        /// Groups are matched by code like objects, but new groups get utstyr_k GROUP and no
        /// companion row. Child groups are processed before the group's objects. Property rows are
        /// loaded for the group's own objid, but no property values are written for groups.
        /// </summary>
        private void InsertOneFDVGroup(DataTable dtequipment, DataTable dtcomp, DataTable dtguid, 
            DataTable dtproperties, DataTable dtpropertydef, DataTable dtIfcTypes, DataRow parentrow, FDVGroup fdvObjGroup)
        {
            int parentlevel = Convert.ToInt32(parentrow["nivaa"]);
            int rowcount = dtequipment.Rows.Count;
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtequipment,
                    sql + String.Format(" where parent_objid = {0} and k{1} = '{2}'",
                        parentrow["objid"].ToString(), (parentlevel + 1).ToString(), SqlQuote(fdvObjGroup.Code)));

            string objectId = "";
            DataRow drrow = null;
            if (dtequipment.Rows.Count > rowcount)
            {
                drrow = dtequipment.Rows[rowcount];
                objectId = drrow["objid"].ToString();
                fdvObjGroup.ObjectId = objectId;

                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtproperties,
                            "select objid, tek_nr, tekn_verdi, sortering " +
                            "from t137uts_tekn where objid = " + objectId);
            }
            else
            {
                DataRow dr = dtequipment.NewRow();
                foreach (DataColumn dc in dtequipment.Columns)
                    dr[dc.ColumnName] = parentrow[dc.ColumnName];
                dr["parent_objid"] = parentrow["objid"];
                dr["nivaa"] = parentlevel + 1;

                int dbobjid = HelpClasses.NextSequenceId("OBJID_SEQ");
                objectId = dbobjid.ToString();
                dr["objid"] = dbobjid;

                dr["navn"] = fdvObjGroup.Name;
                dr["k" + (parentlevel + 1).ToString() + "_n"] = fdvObjGroup.Name;
                dr["k" + (parentlevel + 1).ToString()] = fdvObjGroup.Code;
                dr["ifcfile_path"] = IfcFileName;
                dr["utstyr_k"] = "GROUP";
                dr["kategori"] = "U";
                dr["timestamp"] = "0";

                dtequipment.Rows.Add(dr);
                ObjectsImported++;

                drrow = dr;
            }

            foreach (FDVGroup g in fdvObjGroup.ChildGroups)
            {
                InsertOneFDVGroup(dtequipment, dtcomp, dtguid, dtproperties, dtpropertydef, dtIfcTypes,
                    drrow, g);
            }

            foreach (FDVObject o in fdvObjGroup.FDVObjects)
            {
                // In item mode the object itself gets no row. Each of its items is placed directly
                // under the group row.
                if (ImportType == "I")
                {
                    foreach (FDVObjectItem objItem in o.Items)
                    {
                        InsertOneFDVObjectItem(dtequipment, dtcomp, dtproperties, dtpropertydef, dtIfcTypes, drrow, objItem);
                    }
                }
                else
                    InsertOneFDVObject(dtequipment, dtcomp, dtguid, dtproperties, dtpropertydef, dtIfcTypes,
                        drrow, o);
            }
        }

        /// <summary>
        /// Needs ParentObjectId to name an existing utstyr row. If that row is missing, no groups
        /// are imported, but the tables are still passed to the write calls below.
        /// </summary>
        public void ImportFDVObjects(List<FDVGroup> groupsToImport)
        {
            if (!String.IsNullOrEmpty(ParentObjectId))
            {
                DataTable dtutstyr = HelpClasses.GetDataTable(sql +
                    " where objid = " + ParentObjectId);
                dtutstyr.TableName = "utstyr";

                DataTable dtindivid = HelpClasses.GetDataTable(
                    "select objectid, funksjon_objectid, utstyr_k, kategori, timestamp " +
                    "from t243individ where funksjon_objectid = " + ParentObjectId);
                dtindivid.TableName = "t243individ";

                // Filtering on objid 0 gives the column layout. Property rows are appended later,
                // one object at a time, by GetDataForTable and by new rows.
                DataTable dt137utsteknad = HelpClasses.GetDataTable(
                    "select objid, tek_nr, tekn_verdi, sortering from t137uts_tekn " +
                    "where objid = 0");
                dt137utsteknad.TableName = "t137uts_tekn";

                DataTable dtifcguid = HelpClasses.GetDataTable(
                            "select objectid, guid, ifcfile_path from ifcguid " +
                            "where objectid = 0");
                dtifcguid.TableName = "ifcguid";

                // The whole definition table and the whole type table are loaded, so lookups and
                // max(tek_nr) see every existing row.
                DataTable dt136teknstd = HelpClasses.GetDataTable(
                    "select utstyr_k, kategori, tek_nr, sortering, ledetekst_no, " +
                    "enhet from t136tekn_type");
                dt136teknstd.TableName = "t136tekn_type";

                DataTable dt77utstyrstd = HelpClasses.GetDataTable(
                    "select utstyr_k, kategori, beskrivelse_no from t77utstyr_type");
                dt77utstyrstd.TableName = "t77utstyr_type";

                DataRow drprobld = null;
                if (dtutstyr.Rows.Count > 0)
                {
                    drprobld = dtutstyr.Rows[0];
                    foreach (FDVGroup grp in groupsToImport)
                    {
                        InsertOneFDVGroup(dtutstyr, dtindivid, dtifcguid, dt137utsteknad, dt136teknstd,
                                      dt77utstyrstd, drprobld, grp);
                    }
                }

                // The table names set above must match the names passed to the write calls below.
                DataSet ds = new DataSet();
                ds.Tables.Add(dtutstyr);
                ds.Tables.Add(dtindivid);
                ds.Tables.Add(dt137utsteknad);
                ds.Tables.Add(dt77utstyrstd);
                ds.Tables.Add(dt136teknstd);
                ds.Tables.Add(dtifcguid);

                // New type and property-definition rows are written first, ahead of the equipment,
                // companion, guid and property rows that carry those utstyr_k and tek_nr values.
                HelpClasses.InsertIntoTable(ds, "t77utstyr_type");
                HelpClasses.InsertIntoTable(ds, "t136tekn_type");

                // Each of the four staged tables is passed to UpdateTable and then to
                // InsertIntoTable, in the order equipment, companion, guid, property values.
                HelpClasses.UpdateTable(ds, "utstyr");
                HelpClasses.UpdateTable(ds, "t243individ");
                HelpClasses.UpdateTable(ds, "ifcguid");
                HelpClasses.UpdateTable(ds, "t137uts_tekn");

                HelpClasses.InsertIntoTable(ds, "utstyr");
                HelpClasses.InsertIntoTable(ds, "t243individ");
                HelpClasses.InsertIntoTable(ds, "ifcguid");
                HelpClasses.InsertIntoTable(ds, "t137uts_tekn");
            }
        }
    }
}
