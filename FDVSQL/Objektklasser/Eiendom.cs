/*
 * Loads, edits, saves and deletes one property and the records that hang off it, all held in one
 * DataSet of related tables. CreateDataSet builds the table layout once; the constructor then
 * either adds a blank property row or calls GetData. GetData fills the property row and then the
 * related tables through the Get... loaders, according to which modules are enabled. Save writes
 * the dataset back in the order deletes, updates, inserts, then records changed objects, may send
 * a status e-mail and may push the property to the HyperDoc database. The static part supplies the
 * tree root nodes, two searches, transactional deletes for a property and its building parts, and
 * the HyperDoc push for each area level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVLib.FileHandling;
using FDVUserMessage;
using WelriLix;
using System.Drawing.Drawing2D;
using HyperDocIntegration.HyperDocDatabase;

namespace FDVSQL.Objektklasser
{
    /// <summary>
    /// All of a property's data lives in ds_object, which is inherited rather than declared here
    /// and which CreateDataSet replaces. Every instance method reads or writes that dataset, so
    /// CreateDataSet must run before any of them. Most instance loaders report through a returned
    /// "OK"-or-message string, while the constructor and GetData show failures to the user instead.
    /// </summary>
    public class Eiendom : cISYObject
    {
        /// <summary>
        /// When "sevent" starts with "New", one empty property row is created, after the insert
        /// privilege check. Otherwise the property named by the node code is loaded, but only if a
        /// node is given. Errors are shown to the user rather than thrown, so the object can exist
        /// with no rows.
        /// </summary>
        public Eiendom(DatabaseHandler conn, cNodeType jtnode, string sevent)
            : base(conn, "", jtnode)
        {
            //Modul den skal sjekke priv i
            neededmodulepriv = "EBA";
            // Only DatabaseException is caught below. Anything else, such as a null "sevent"
            // failing in StartsWith, leaves the constructor and reaches the caller.
            try
            {
                // The object table name "pro" matches the main table that CreateDataSet creates
                // and that every accessor below reads.
                s_objecttablename = "pro";
                // The dataset, with all its tables, relations and keys, is built before either
                // branch touches ds_object.Tables["pro"].
                this.CreateDataSet();
                // activeconn is taken from ActiveDatabase rather than from "conn". The loaders in
                // this class also query ActiveDatabase.DatabaseHandler directly, so the "conn"
                // argument only reaches the base constructor.
                activeconn = ActiveDatabase.DatabaseHandler;
                // The test is case-sensitive: "New" or any text starting with it takes the create
                // branch, while "new" falls through to loading.
                if (sevent.StartsWith("New"))
                {
                    // A refused insert privilege throws before any row exists. The object is then
                    // left with an empty "pro" table and the message shown by the catch below.
                    string sMessage = CheckPrivilegies("Insert");
                    if (sMessage != "OK")
                        throw new DatabaseException(sMessage);

                    // NewRow only creates a detached row with the table's columns. The row joins
                    // the table at Rows.Add below, after the parent codes have been set on it.
                    DataRow dsrow = ds_object.Tables["pro"].NewRow();
                    // A new property inherits its parent from the node it is created under: a
                    // property group, a custom region or a town. Any other category leaves all
                    // three codes empty.
                    if (jtnode != null)
                    {
                        // Category names are matched exactly and case-sensitively. A node of any
                        // other category, such as a property or building node, gives a row with
                        // none of the three parent codes.
                        if (jtnode.ObjectCategory == "PROGRP")
                        {
                            // The node code is stored as it is. Only the SQL text in the next
                            // lookup passes through EscapeSqlText.
                            dsrow["progroup_code"] = jtnode.NodeCode;
                            // Sensitivity is copied from the group and stored as 0 or -1. Any
                            // non-zero value in the group becomes -1.
                            int sensitive_info = HelpClasses.GetDBInt(string.Format("select sensitive_info from progroup where progroup_code = '{0}'", EscapeSqlText(jtnode.NodeCode)));
                            dsrow["sensitive_info"] = (sensitive_info == 0 ? 0 : -1);
                        }
                        else if (jtnode.ObjectCategory == "CUSTOM_REGION")
                        {
                            dsrow["custom_region_code"] = jtnode.NodeCode;
                        }
                        else if (jtnode.ObjectCategory == "PROTOWN")
                        {
                            dsrow["protown_code"] = jtnode.NodeCode;
                        }
                    }
                    // Rows.Add gives the row the Added state, which sends it down the insert
                    // branch of Save. Its pro_code is still empty here, so Save either fills it by
                    // auto-numbering or refuses with "ProCodeMissing" unless a code is entered
                    // first.
                    ds_object.Tables["pro"].Rows.Add(dsrow);
                }
                else
                {
                    // With no node, nothing is loaded and "pro" stays empty. ProCode, ProName, Url
                    // and UpdateImage then fail on Rows[0].
                    if (jtnode != null)
                        this.GetData(jtnode.NodeCode);
                }
            }
            catch (DatabaseException de)
            {
                // The constructor still completes normally after the message, so callers can get
                // an object with no property row.
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
        }

        /// <summary>
        /// This is the status as last loaded or saved. Save compares against it to decide whether
        /// to send the status-change e-mail.
        /// </summary>
        private string prevPropertyStatusCode = "";

        /// <summary>
        /// The category is always "PRO". The setter still writes to the base, but this getter
        /// ignores it.
        /// </summary>
        public override string ObjectCategory
        {
            get
            {
                // Because the getter returns a constant, any code reading ObjectCategory through
                // this override sees "PRO", whatever was assigned.
                return "PRO";
            }
            set
            {
                // Assignments are passed to the base setter. Reading them back needs
                // base.ObjectCategory, since this getter never consults it.
                base.ObjectCategory = value;
            }
        }

        /// <summary>
        /// These accessors read the first "pro" row. They throw if no property is loaded.
        /// </summary>
        public string ProCode
        {
            get
            {
                // A null pro_code reads as "" because DBNull.ToString() returns an empty string.
                // SaveNewProOrg and the land-plot loop in Save copy this value into child rows, so
                // it must be read only after the row has its final code.
                return this.ds_object.Tables["pro"].Rows[0]["pro_code"].ToString();
            }
        }

        public string ProName
        {
            get
            {
                // Like ProCode, the name comes from the first row only and reads as "" when null.
                return this.ds_object.Tables["pro"].Rows[0]["name"].ToString();
            }
        }

        public string Url
        {
            get
            {
                // DBNull and an empty string both end in the else branch, so callers always get a
                // string and never null.
                if (this.ds_object.Tables["pro"].Rows[0]["url"].ToString().Length > 0)
                    return this.ds_object.Tables["pro"].Rows[0]["url"].ToString();
                else
                    return "";
            }
        }

        #region Metoder

        /// <summary>
        /// The extra columns hold values that the loading SQL computes or fills in later (derived
        /// areas, images, lookup texts). Save leaves them out of the database writes.
        /// </summary>
        private void CreateDataSet()
        {
            // A fresh DataSet replaces any earlier one. Calling this again therefore discards
            // loaded rows as well as the relations and keys added below.
            ds_object = new System.Data.DataSet();

            // The columns added after this call extend the table the helper returns. If the helper
            // already supplied one of those names, Columns.Add would throw DuplicateNameException.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("pro"));
            // "ka" and "bra" are filled from "bta - nta" and "p_rom + s_rom" by the loading SQL
            // and again on save.
            ds_object.Tables["pro"].Columns.Add(new DataColumn("ka", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("bra", typeof(Double)));
            // The acc_ columns receive the get_acc_..._for_property results in the loading SQL.
            // Nothing in this class assigns them, and Save leaves all seven out of its writes to
            // "pro".
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_bta", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_nta", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_bya", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_p_rom", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_s_rom", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_ka", typeof(Double)));
            ds_object.Tables["pro"].Columns.Add(new DataColumn("acc_bra", typeof(Double)));
            // The image column carries the bytes set by UpdateImage, either a thumbnail or the
            // default image.
            ds_object.Tables["pro"].Columns.Add(new DataColumn("image", typeof(Byte[])));

            // Organisation rows have no relation to "pro" in this dataset. When they are new,
            // SaveNewProOrg fills their pro_code.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("proorg"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("rel_user_objects"));
            // person_t and tilgang_t are display texts produced by the GetUserAccess query: the
            // person name and the access-type label.
            ds_object.Tables["rel_user_objects"].Columns.Add(new DataColumn("person_t", typeof(String)));
            ds_object.Tables["rel_user_objects"].Columns.Add(new DataColumn("tilgang_t", typeof(String)));

            // Sales ("S") and purchases ("K") both come from the same "protrans" table but are
            // kept in two separate tables.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("protranss","protrans"));
            ds_object.Tables.Add(HelpClasses.CreateDataTable("protransk","protrans"));
            ds_object.Tables.Add(HelpClasses.CreateDataTable("proground"));
            // Remarks are loaded by GetData with table_name "PRO" and updated or inserted by Save.
            // They have no relation to "pro" in the dataset.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("remark"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("proproground"));
            // These columns mirror the aliases in s_progroundsql and come from the land-plot table
            // joined to the link table. Save passes the same nineteen names as an exclusion list
            // whenever it writes "proproground", so none of them is written into the link table.
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("ssid", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("komm", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("gnr", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("bnr", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("snr", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("fnr", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("name", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("area", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("property_area", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("stated_area", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("stated_area_matrikkel", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("purchase_cost", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("date_acquired", typeof(DateTime)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("repurchase_cost", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("market_value", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("market_val_date", typeof(DateTime)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("market_val_by", typeof(String)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("book_value", typeof(Double)));
            ds_object.Tables["proproground"].Columns.Add(new DataColumn("book_date", typeof(DateTime)));

            // The relation also creates a unique constraint on pro.pro_code and a foreign-key
            // constraint on the child column. A link row may therefore only hold null or a
            // pro_code present in "pro". With the default cascade rules, changing or deleting a
            // property row's pro_code carries through to its matching child rows, and the same
            // holds for every relation below.
            ds_object.Relations.Add(new DataRelation("pro_proproground", ds_object.Tables["pro"].Columns["pro_code"], ds_object.Tables["proproground"].Columns["pro_code"]));            ds_object.Tables.Add(HelpClasses.CreateDataTable("probld"));
            // Building images are set by GetBldImages, as half-size JPEG bytes or the default
            // image.
            ds_object.Tables["probld"].Columns.Add(new DataColumn("image", typeof(Byte[])));

            // This relation ties buildings to the property row, with the same constraints and
            // cascade rules as the land-plot relation.
            ds_object.Relations.Add(new DataRelation("pro_probld", ds_object.Tables["pro"].Columns["pro_code"], ds_object.Tables["probld"].Columns["pro_code"]));
            // A building is keyed by property code and building code together.
            ds_object.Tables["probld"].PrimaryKey = new DataColumn[] { ds_object.Tables["probld"].Columns["pro_code"], ds_object.Tables["probld"].Columns["probld_code"] };

            ds_object.Tables.Add(HelpClasses.CreateDataTable("lealease"));
            // Leases carry no pro_code column of their own. One is added here so the relation on
            // the next line has a child column, and GetContracts fills it in its select.
            ds_object.Tables["lealease"].Columns.Add(new DataColumn("pro_code", typeof(String)));
            ds_object.Relations.Add(new DataRelation("pro_lealease", ds_object.Tables["pro"].Columns["pro_code"], ds_object.Tables["lealease"].Columns["pro_code"]));
            // Leases are keyed by lealease_id alone, while the relation links them to the property
            // through the added column.
            ds_object.Tables["lealease"].PrimaryKey = new DataColumn[] { ds_object.Tables["lealease"].Columns["lealease_id"] };

            ds_object.Tables.Add(HelpClasses.CreateDataTable("mvndcontsbld"));
            // avtalenavn is the contract description selected by GetAvtaler. Save lists it as
            // excluded whenever it writes "mvndcontsbld".
            ds_object.Tables["mvndcontsbld"].Columns.Add(new DataColumn("avtalenavn", typeof(String)));
            ds_object.Relations.Add(new DataRelation("pro_mvndcontsbld", ds_object.Tables["pro"].Columns["pro_code"], ds_object.Tables["mvndcontsbld"].Columns["pro_code"]));
            // Contract rows are keyed by mvndcontsbld_id, the same column Save passes as their key
            // list.
            ds_object.Tables["mvndcontsbld"].PrimaryKey = new DataColumn[] { ds_object.Tables["mvndcontsbld"].Columns["mvndcontsbld_id"] };

            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_tekst_i","objekt_rel_tekst"));
            // dok_tittel and image_id come from the document table in GetData's join, and image is
            // filled afterwards by HelpClasses.GetImages. Save excludes all three when it writes
            // the link table "objekt_rel_tekst".
            ds_object.Tables["objekt_rel_tekst_i"].Columns.Add(new DataColumn("dok_tittel", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_i"].Columns.Add(new DataColumn("image_id", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_i"].Columns.Add(new DataColumn("image", typeof(Byte[])));
            // Linked images and documents hang off the property through "kode_1", and each link is
            // keyed by "kode_1" and "kode_2".
            ds_object.Relations.Add(new DataRelation("pro_objekt_rel_tekst_i", ds_object.Tables["pro"].Columns["pro_code"], ds_object.Tables["objekt_rel_tekst_i"].Columns["kode_1"]));
            ds_object.Tables["objekt_rel_tekst_i"].PrimaryKey = new DataColumn[] { ds_object.Tables["objekt_rel_tekst_i"].Columns["kode_1"], ds_object.Tables["objekt_rel_tekst_i"].Columns["kode_2"] };


            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_tekst_d","objekt_rel_tekst"));
            // These document columns come from the document table in GetData's join, and icon is
            // filled by HelpClasses.GetDocIcons. Save excludes all eight when it writes
            // "objekt_rel_tekst".
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_ref", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("rev", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_tittel", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_type", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_filnavn", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("external_url", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("doc_id", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("icon", typeof(Byte[])));
            ds_object.Relations.Add(new DataRelation("pro_objekt_rel_tekst_d", ds_object.Tables["pro"].Columns["pro_code"], ds_object.Tables["objekt_rel_tekst_d"].Columns["kode_1"]));
            ds_object.Tables["objekt_rel_tekst_d"].PrimaryKey = new DataColumn[] { ds_object.Tables["objekt_rel_tekst_d"].Columns["kode_1"], ds_object.Tables["objekt_rel_tekst_d"].Columns["kode_2"] };

            // The events table is built by hand because it holds a union of two job tables, not a
            // single database table.
            ds_object.Tables.Add(new DataTable("prohendelser"));
            // The columns match the aliases in both halves of the GetEvents union, so either
            // half's rows fit this table.
            ds_object.Tables["prohendelser"].Columns.Add(new DataColumn("objectid", typeof(int)));
            ds_object.Tables["prohendelser"].Columns.Add(new DataColumn("overskrift", typeof(String)));
            ds_object.Tables["prohendelser"].Columns.Add(new DataColumn("forfdato", typeof(DateTime)));
            ds_object.Tables["prohendelser"].Columns.Add(new DataColumn("status_navn", typeof(String)));
            ds_object.Tables["prohendelser"].Columns.Add(new DataColumn("status_k", typeof(String)));
            ds_object.Tables["prohendelser"].Columns.Add(new DataColumn("objid", typeof(int)));

            // Management costs are read only when the AVREGNING module is on, and Save never
            // writes this table.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("managementcost"));
        }
        /// <summary>
        /// New organisation rows get a sequence id and this property's code if they have none. Rows
        /// that already have values keep them.
        /// </summary>
        private void SaveNewProOrg()
        {
            // Every row is visited, but only rows in the Added state are changed. Loaded rows keep
            // their ids and codes.
            foreach (DataRow dr in ds_object.Tables["proorg"].Rows)
            {
                if (dr.RowState == DataRowState.Added)
                {
                    if (dr["proorg_id"].ToString().Length == 0)
                    {
                        // The id comes from the "PROORG__PROORG_ID" sequence, one call for each
                        // new row that has no id.
                        dr["proorg_id"] = HelpClasses.NextSequenceId("PROORG__PROORG_ID");
                    }
                    if (dr["pro_code"].ToString().Length == 0)
                    {

                        // ProCode reads the first "pro" row, so this must run after that row has
                        // its final code. Save calls it only after the auto-number step and the
                        // "pro" insert.
                        dr["pro_code"] = ProCode;
                    }
                }
            }
            // The short helper form is used here, with no key list and no exclusion list.
            HelpClasses.InsertIntoTable(this.ds_object, "proorg");
        }
        /// <summary>
        /// The save runs deletes, then updates, then inserts, each only if the dataset has changes
        /// of that kind. The privilege check comes first, so nothing is written without update
        /// rights.
        /// </summary>
        public override string Save()
        {
            // retMess starts as "OK" and ends as either "OK" or the text of the first failure.
            string retMess = "OK";
            try
            {
                // The update right is checked on every save, including saves that only insert a
                // new property.
                retMess = CheckPrivilegies("Update");
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
                // uidp starts as null and is passed by ref to each AddChangedDVObjects call, which
                // may set it. It is applied at the end only if it is no longer null.
                object uidp = null;
                // This is set for a new property row, or when the name, code or custom region of
                // an edited row changed.
                bool must_update_hyperdoc = false;
                // This holds whether the last processed "pro" row moved into or out of export. It
                // is also passed on as the flag that makes the HyperDoc push walk the property's
                // children.
                bool mustChangeExportStatus = false;

                #region Update Db
                // Deletes run child tables first and the "pro" row last. Related rows must be gone
                // from the database before the parent row that their "pro_code" or "kode_1" points
                // to.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    // Image links are deleted from "objekt_rel_tekst", and the three joined
                    // columns are named so the helper leaves them out. The document links on the
                    // next line are handled the same way.
                    HelpClasses.DeleteFromTable(ds_object, "objekt_rel_tekst_i","objekt_rel_tekst",null,new List<string>(new string[] { "dok_tittel", "image_id", "image" }));
                    HelpClasses.DeleteFromTable(ds_object, "objekt_rel_tekst_d", "objekt_rel_tekst", null,new List<string>(new string[] { "dok_ref", "rev", "dok_tittel", "dok_type", "dok_filnavn", "external_url", "doc_id", "icon" }));
                    // Link rows are deleted with a null key list and the nineteen land-plot
                    // columns excluded, so only the link columns reach the helper.
                    HelpClasses.DeleteFromTable(ds_object, "proproground", "proproground", null, new List<string>(new string[] { "ssid", "komm", "gnr", "bnr", "snr", "fnr", "name", "area", "property_area", "stated_area", "stated_area_matrikkel", "purchase_cost", "date_acquired", "repurchase_cost", "market_value", "market_val_date", "market_val_by", "book_value", "book_date" }));
                    // Organisation rows are deleted by proorg_id, and contract rows on the next
                    // line by mvndcontsbld_id with avtalenavn excluded.
                    HelpClasses.DeleteFromTable(ds_object, "proorg", "proorg", new List<string>(new string[] { "proorg_id" }));
                    HelpClasses.DeleteFromTable(ds_object, "mvndcontsbld", "mvndcontsbld", new List<string>(new string[] { "mvndcontsbld_id" }),new List<string>(new string[] { "avtalenavn" }));
                    // This runs before "pro" is deleted, while the deleted rows are still in the
                    // dataset. The changed-object list needs their values, and DeleteFromTable on
                    // "pro" removes them.
                    ObjektHierarki.AddChangedDVObjects(ref uidp, "pro", ds_object, "D");

                    // The listed columns are computed or display-only ("ka", "bra", the "acc_*"
                    // totals, "image"), so they are left out of the SQL sent to the "pro" table.
                    HelpClasses.DeleteFromTable(ds_object, "pro", "pro", new List<string>(new string[] { "pro_code"}),
                        new List<string>(new string[] { "ka", "bra", "acc_bta", "acc_nta", "acc_bya", "acc_p_rom", "acc_s_rom", "acc_ka", "acc_bra", "image"}));
                    // Remarks are deleted after the property row, through the short helper form.
                    HelpClasses.DeleteFromTable(ds_object, "remark");
                }

                // HasChanges looks at every table, so this branch also runs when only a remark,
                // contract or organisation row was edited. In that case the "pro" loop finds no
                // Modified row and leaves both flags as they were.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Every "pro" row is checked, although the derived-area step below only
                    // handles a dataset with a single row.
                    foreach (DataRow d in ds_object.Tables["pro"].Rows)
                    {
                        if (d.RowState == DataRowState.Modified)
                        {
                            // A row loaded without an object id gets one from the shared object
                            // sequence when it is saved.
                            if (d["objid"].ToString().Length == 0)
                            {
                                // The same "OBJID_SEQ" sequence is used for new rows in the insert
                                // branch below.
                                d["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                            }
                            // Only a change to name, code or custom region marks the property for
                            // the document-system sync. Other edits never set this flag here.
                            if (d["name"].ToString() != d["name", DataRowVersion.Original].ToString()  
                                || d["pro_code"].ToString() != d["pro_code", DataRowVersion.Original].ToString()
                                || d["custom_region_code"].ToString() != d["custom_region_code", DataRowVersion.Original].ToString())
                            {
                                // The comparison is textual after ToString, so a null value and an
                                // empty value count as equal.
                                must_update_hyperdoc = true;
                            }
                            // This is reassigned for every modified row, so the result reflects
                            // the last modified "pro" row. It is true only when the row's export
                            // inclusion changes (see ExportStatusIsChanged).
                            mustChangeExportStatus = ExportStatusIsChanged(d);
                            HelpClasses.SetChangedByAndDate(d);
                        }
                    }
                    // The derived areas are recomputed only when the dataset holds exactly one
                    // property row.
                    if (ds_object.Tables["pro"] != null && ds_object.Tables["pro"].Rows.Count == 1)
                    {
                        // Rows[0] is the property when the table holds one row. With no rows or
                        // with several, neither ka nor bra is recalculated, and both keep the
                        // values they were loaded with.
                        DataRow updRow = ds_object.Tables["pro"].Rows[0];
                        if (updRow.RowState == DataRowState.Modified)
                        {
                            // "ka" = bta - nta, e.g. 500 - 420 = 80. If either value is blank, or
                            // a value can't be converted to a number, "ka" becomes null instead of
                            // failing the save.
                            if (updRow["bta"].ToString().Length > 0)
                            {
                                if (updRow["nta"].ToString().Length > 0)
                                {
                                    try
                                    {
                                        updRow["ka"] = Convert.ToDouble(updRow["bta"]) - Convert.ToDouble(updRow["nta"]);
                                    }
                                    catch
                                    {
                                        updRow["ka"] = DBNull.Value;
                                    }
                                }
                                else
                                    updRow["ka"] = DBNull.Value;
                            }
                            else
                                updRow["ka"] = DBNull.Value;
                            // "bra" = p_rom + s_rom, e.g. 300 + 50 = 350. It is null if either
                            // part is blank or not numeric.
                            if (updRow["p_rom"].ToString().Length > 0)
                            {
                                if (updRow["s_rom"].ToString().Length > 0)
                                {
                                    try
                                    {
                                        updRow["bra"] = Convert.ToDouble(updRow["p_rom"]) + Convert.ToDouble(updRow["s_rom"]);
                                    }
                                    catch
                                    {
                                        updRow["bra"] = DBNull.Value;
                                    }
                                }
                                else
                                    updRow["bra"] = DBNull.Value;
                            }
                            else
                                updRow["bra"] = DBNull.Value;
                            // A responsible person is always an internal person, so the firm code
                            // is forced to "INTERN" whenever "person_code" is set.
                            if (updRow["person_code"].ToString().Length > 0)
                            {
                                // An empty person_code leaves person_firm_code untouched, so
                                // clearing the responsible person keeps the old firm code.
                                updRow["person_firm_code"] = "INTERN";
                            }
                        }
                    }
                    // The "U" entries are recorded before UpdateTable, while the rows still have
                    // their Modified state.
                    ObjektHierarki.AddChangedDVObjects(ref uidp, "pro", ds_object, "U");
                    // The key list and the ten excluded columns here match the delete call above
                    // and the insert call below. A new computed column on "pro" must be added to
                    // all three lists.
                    HelpClasses.UpdateTable(ds_object, "pro", "pro", new List<string>(new string[] { "pro_code" }),
                        new List<string>(new string[] { "ka", "bra", "acc_bta", "acc_nta", "acc_bya", "acc_p_rom", "acc_s_rom", "acc_ka", "acc_bra", "image"}));

                    // Contracts and organisation rows are updated by their id columns, with
                    // avtalenavn again excluded for contracts.
                    HelpClasses.UpdateTable(ds_object, "mvndcontsbld", "mvndcontsbld", new List<string>(new string[] { "mvndcontsbld_id" }), new List<string>(new string[] { "avtalenavn" }));
                    HelpClasses.UpdateTable(ds_object, "proorg", "proorg", new List<string>(new string[] { "proorg_id" }));

                    // The shared land-plot rows are updated before the link table. A non-"OK"
                    // result aborts the save before the link rows are written.
                    retMess = GrunnEiendom.UpdateProGrounds(ds_object.Tables["proproground"]);
                    // A failed land-plot update stops the save here, before the link rows and
                    // remarks below are written. Its message becomes the return value.
                    if (retMess != "OK")
                        throw new DatabaseException(retMess);

                    // Link rows are updated with no key list and the nineteen joined columns
                    // excluded, as in the delete call.
                    HelpClasses.UpdateTable(ds_object, "proproground", "proproground", null, new List<string>(new string[] { "ssid", "komm", "gnr", "bnr", "snr", "fnr", "name", "area", "property_area", "stated_area", "stated_area_matrikkel", "purchase_cost", "date_acquired", "repurchase_cost", "market_value", "market_val_date", "market_val_by", "book_value", "book_date" }));

                    // Only modified remarks get their audit fields stamped. EndEdit commits the
                    // pending edit so the update sees the new values.
                    foreach (DataRow dr in ds_object.Tables["remark"].Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["modified_by"] = cStartData.JTUser;
                            dr["modified_date"] = DateTime.Now;
                            dr.EndEdit();
                        }
                    }
                    // Remarks are written through the short helper form, like their delete.
                    HelpClasses.UpdateTable(ds_object, "remark");
                }
                // The insert branch runs after the update branch, so a dataset holding both an
                // edited remark and a new property goes through both.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // As in the update branch, every "pro" row is examined, but only rows in the
                    // Added state are changed.
                    foreach (DataRow d in ds_object.Tables["pro"].Rows)
                    {
                        if (d.RowState == DataRowState.Added)
                        {
                            if (d["objid"].ToString().Length == 0)
                            {
                                // A new row that already carries an object id keeps it.
                                d["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                            }
                            // Every new property row asks for the HyperDoc sync, whatever its
                            // fields hold.
                            must_update_hyperdoc = true;
                            // For a new row this is true only when its status is set and that
                            // status is included in export.
                            mustChangeExportStatus = ExportStatusIsChanged(d);
                            // Creation stamps are set here. The update branch uses
                            // SetChangedByAndDate instead.
                            HelpClasses.SetCreatedByAndDate(d);
                            // When auto-numbering is on, any code the user typed is replaced by
                            // the generated one. An empty result stops the save with an error and
                            // writes nothing.
                            if (cStartData.GetJTParameter("AUT_EIENDOM") == "true")
                            {
                                // The three parameters go to GetAutoNumber in the order digit
                                // setting, prefix, suffix. The prefix is not the first argument.
                                string pro_prefix = cStartData.GetJTParameter("PRO_PREFIX");
                                string pro_sifferholdning = cStartData.GetJTParameter("PRO_SIFFER");
                                string pro_suffix = cStartData.GetJTParameter("PRO_SUFFIX");
                                // GetAutoNumber builds the next code for the "pro_code" column of
                                // table "pro" from those settings.
                                string autoNumber = HelpClasses.GetAutoNumber("pro", "pro_code", pro_sifferholdning, pro_prefix, pro_suffix);
                                if (!string.IsNullOrWhiteSpace(autoNumber))
                                {
                                    // Because of the relations' cascade rule, child rows that held
                                    // the code the user typed move to the generated code as well.
                                    d["pro_code"] = autoNumber;
                                }
                                else
                                {
                                    // Throwing here leaves the "pro" row unwritten, but deletes
                                    // and updates sent earlier in this call have already run.
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("CouldNotGenerateID"));
                                }
                            }
                            else if (d["pro_code"].ToString().Length == 0)
                            {
                                // Without auto-numbering, an empty code ends the save with the
                                // "ProCodeMissing" message, and nothing in this branch is written.
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("ProCodeMissing"));
                            }
                            if (d["person_code"].ToString().Length > 0)
                            {
                                // The same "INTERN" rule as in the update branch applies to new
                                // rows.
                                d["person_firm_code"] = "INTERN";
                            }
                        }
                    }
                    // This is the same derived-area rule as for updates: "ka" = bta - nta and
                    // "bra" = p_rom + s_rom, each set to null when an operand is blank or not
                    // numeric.
                    if (ds_object.Tables["pro"] != null && ds_object.Tables["pro"].Rows.Count == 1)
                    {
                        // The derived values only matter inside the dataset, since ka and bra are
                        // listed as excluded in the insert call below.
                        DataRow insRow = ds_object.Tables["pro"].Rows[0];
                        if (insRow.RowState == DataRowState.Added)
                        {
                            if (insRow["bta"].ToString().Length > 0)
                            {
                                if (insRow["nta"].ToString().Length > 0)
                                {
                                    try
                                    {
                                        insRow["ka"] = Convert.ToDouble(insRow["bta"]) - Convert.ToDouble(insRow["nta"]);
                                    }
                                    catch
                                    {
                                        insRow["ka"] = DBNull.Value;
                                    }
                                }
                                else
                                    insRow["ka"] = DBNull.Value;
                            }
                            else
                                insRow["ka"] = DBNull.Value;
                            if (insRow["p_rom"].ToString().Length > 0)
                            {
                                if (insRow["s_rom"].ToString().Length > 0)
                                {
                                    try
                                    {
                                        insRow["bra"] = Convert.ToDouble(insRow["p_rom"]) + Convert.ToDouble(insRow["s_rom"]);
                                    }
                                    catch
                                    {
                                        insRow["bra"] = DBNull.Value;
                                    }
                                }
                                else
                                    insRow["bra"] = DBNull.Value;
                            }
                            else
                                insRow["bra"] = DBNull.Value;
                        }
                    }
                    // The "I" entries are recorded before the insert, while the rows are still
                    // marked as Added.
                    ObjektHierarki.AddChangedDVObjects(ref uidp, "pro", ds_object, "I");
                    // The property row is inserted before any child rows, so the organisation,
                    // land-plot link and remark rows below can use its final code.
                    HelpClasses.InsertIntoTable(ds_object, "pro", "pro", new List<string>(new string[] { "pro_code" }),
                        new List<string>(new string[] { "ka", "bra", "acc_bta", "acc_nta", "acc_bya", "acc_p_rom", "acc_s_rom", "acc_ka", "acc_bra", "image"}));
                    // SaveNewProOrg fills the id and code of new organisation rows and inserts
                    // them.
                    this.SaveNewProOrg();

                    // Land plots are saved first so their codes exist. After that, any link row
                    // without a "pro_code" takes this property's code.
                    DataTable dt = ds_object.Tables["proproground"];

                    // SaveNewProGrounds receives the whole link table. A non-"OK" result stops the
                    // save before the link rows, contracts and remarks are inserted.
                    retMess = GrunnEiendom.SaveNewProGrounds(dt);
                    if (retMess != "OK")
                        throw new DatabaseException(retMess);
                    // Link rows that already name a property keep it. Only blank ones take
                    // ProCode; for example, a plot added to a new property "P100" gets pro_code
                    // "P100".
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["pro_code"].ToString().Length == 0)
                        {
                            dr["pro_code"] = ProCode;
                        }
                    }
                    // New contract rows are inserted as they are. Nothing here fills their
                    // pro_code.
                    HelpClasses.InsertIntoTable(ds_object, "mvndcontsbld", "mvndcontsbld", new List<string>(new string[] { "mvndcontsbld_id" }), new List<string>(new string[] { "avtalenavn" }));
                    HelpClasses.InsertIntoTable(ds_object, "proproground", "proproground", null, new List<string>(new string[] { "ssid", "komm", "gnr", "bnr", "snr", "fnr", "name", "area", "property_area", "stated_area", "stated_area_matrikkel", "purchase_cost", "date_acquired", "repurchase_cost", "market_value", "market_val_date", "market_val_by", "book_value", "book_date" }));

                    foreach (DataRow dr in ds_object.Tables["remark"].Rows)
                    {
                        // A new remark takes its id from a sequence. Its key points to this
                        // property: table "PRO" with the first property row's code.
                        if (dr.RowState == DataRowState.Added)
                        {
                            // new_id starts at -1 and is set through the ref parameter by
                            // NextSequenceId.
                            int new_id = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref new_id, "remark_id_seq");
                            dr["remark_id"] = new_id;
                            dr["table_name"] = "PRO";
                            // The remark key is read straight from the first "pro" row, which by
                            // now holds the final code.
                            dr["pk_1_value"] = ds_object.Tables["pro"].Rows[0]["pro_code"];
                            dr["created_date"] = DateTime.Now;
                            dr["created_by"] = cStartData.JTUser;
                            dr.EndEdit();
                        }
                    }
                    // All Added remarks are inserted in one call, after each has its id and key.
                    HelpClasses.InsertIntoTable(ds_object, "remark");
                    // "proorg" rows were already inserted by SaveNewProOrg above. This second
                    // insert goes through the same helper with a key list.
                    HelpClasses.InsertIntoTable(ds_object, "proorg", "proorg", new List<string>(new string[] { "proorg_id" }));
                    // Image and document links are inserted last into "objekt_rel_tekst", with the
                    // joined display columns excluded as in the delete calls.
                    HelpClasses.InsertIntoTable(ds_object, "objekt_rel_tekst_i","objekt_rel_tekst",null,new List<string>(new string[] { "dok_tittel", "image_id","image" }));
                    HelpClasses.InsertIntoTable(ds_object, "objekt_rel_tekst_d","objekt_rel_tekst",null,new List<string>(new string[] { "dok_ref", "rev", "dok_tittel","dok_type","dok_filnavn","external_url","doc_id","icon" }));

                }
                #endregion
                // The status e-mail is sent only when the saved status differs from the one
                // captured at load time. For a new property the captured status is "", so any
                // non-empty status sends it. The captured value is then updated, so saving again
                // does not send it a second time.
                if (ds_object.Tables["pro"] != null && ds_object.Tables["pro"].Rows.Count > 0)
                {
                    // Only the first property row's status is compared.
                    string newStatus = ds_object.Tables["pro"].Rows[0]["property_status_code"].ToString();
                    if (newStatus != prevPropertyStatusCode)
                    {
                        // The e-mail goes out before the changed-object list and the HyperDoc sync
                        // below are processed.
                        this.SendStatusChangedEmail();
                        prevPropertyStatusCode = newStatus;
                    }
                }
                // Changed objects are applied only if one of the Add/Update/Delete steps above
                // recorded something into "uidp".
                if (uidp != null)
                {
                    ObjektHierarki oh = new ObjektHierarki();
                    // UpdateChangedObjects receives what every AddChangedDVObjects call in this
                    // save gathered.
                    oh.UpdateChangedObjects(uidp);
                }

                // The sync runs only when the integration is on and the name, code or region
                // changed, the row is new, or the export inclusion flipped. Children are not
                // pushed from here.
                if (Eiendom.UseHyperDocIntegration && (must_update_hyperdoc || mustChangeExportStatus))
                {
                    // Passing null makes the sync open its own connection. Only the first property
                    // row is sent.
                    Eiendom.UpdateHyperDocDatabaseForArea(null, "pro", ds_object.Tables["pro"].Rows[0], mustChangeExportStatus);
                }
                // Any failure is returned as the message text rather than thrown. Callers must
                // treat anything other than "OK" as an error.
                return retMess;
            }
            catch (DatabaseException fx)
            {
                // A DatabaseException carries its text in DatabaseMessage. That text is returned,
                // and nothing is shown to the user here.
                retMess = fx.DatabaseMessage;
                return retMess;
            }
            catch (Exception exc)
            {
                // Any other exception, for example one thrown by a helper call, is also turned
                // into its message text.
                retMess = exc.Message;
                return retMess;
            }
        }

        /// <summary>
        /// Each #token# in the status e-mail subject and body is replaced with the property's
        /// values. "opprettet_dato" is cast directly, so it must not be null. "endret_dato" may be
        /// null and then becomes "".
        /// </summary>
        protected override void  SubstitutePlaceholdersWithObjectInformation(ref string subject, ref string body)
        {

            // With no property row, the subject and body keep their #tokens# unchanged.
            if (ds_object.Tables["pro"] != null && ds_object.Tables["pro"].Rows.Count > 0)
            {
                DataRow dr = ds_object.Tables["pro"].Rows[0];
                // Both dates use cStartData.LangDateFormat, so the text follows the user's
                // language setting.
                string oppretetdato = (((DateTime)dr["opprettet_dato"])).ToString(cStartData.LangDateFormat);
                string endretdato = dr["endret_dato"] is DBNull ? "" : (((DateTime)dr["endret_dato"])).ToString(cStartData.LangDateFormat);
                // The three lookups run once here, and the results are reused for both the subject
                // and the body.
                string eiendforvalter = GetPropertyManager(dr["pro_code"].ToString());
                string propStatus = GetPropertyStatus(dr["property_status_code"].ToString());
                string eierforhold = GetOwnership(dr["prool_code"].ToString());

                // string.Replace is exact and case-sensitive, so only tokens written exactly like
                // "#objektnr#" are filled. Any other token stays in the text.
                subject = subject.Replace("#objektnr#", dr["pro_code"].ToString());
                subject = subject.Replace("#objektnavn#", dr["name"].ToString());
                subject = subject.Replace("#status#", propStatus);
                subject = subject.Replace("#eiendforvalter#", eiendforvalter);
                subject = subject.Replace("#eierforhold#", eierforhold);
                subject = subject.Replace("#opprettetdato#", oppretetdato);
                subject = subject.Replace("#endretdato#", endretdato);
    
                // The body gets the same seven tokens with the same values as the subject.
                body = body.Replace("#objektnr#", dr["pro_code"].ToString());
                body = body.Replace("#objektnavn#", dr["name"].ToString());
                body = body.Replace("#status#", propStatus);
                body = body.Replace("#eiendforvalter#", eiendforvalter);
                body = body.Replace("#eierforhold#", eierforhold);
                body = body.Replace("#opprettetdato#", oppretetdato);
                body = body.Replace("#endretdato#", endretdato);

            }
        }

        /// <summary>
        /// A failed lookup gives "" instead of an error, so the e-mail can still be built.
        /// </summary>
        private string GetPropertyStatus(string propStatusCode)
        {
            // The description defaults to "", so a missing status still yields usable e-mail text.
            string retText = "";
            try
            {
                // Any exception from the lookup, or from ToString on its result, is swallowed by
                // the empty catch below.
                retText = HelpClasses.GetDBText(string.Format("select description from property_status where property_status_code = '{0}'", EscapeSqlText(propStatusCode))).ToString();

            }
            catch (Exception)
            {

            }
            return retText;
        }

        /// <summary>
        /// All tables are emptied, including the property row, so the object holds nothing until it
        /// is loaded again.
        /// </summary>
        public void ClearDataset()
        {
            // Clear removes the rows outright rather than marking them Deleted, so a later Save
            // sends no deletes for them.
            ds_object.Tables["prohendelser"].Clear();

            ds_object.Tables["objekt_rel_tekst_d"].Clear();
            ds_object.Tables["objekt_rel_tekst_i"].Clear();
            ds_object.Tables["lealease"].Clear();
            ds_object.Tables["mvndcontsbld"].Clear();
            ds_object.Tables["probld"].Clear();
            ds_object.Tables["proproground"].Clear();
            ds_object.Tables["rel_user_objects"].Clear();
            ds_object.Tables["proorg"].Clear();
            // "pro" is cleared only after every table related to it as a child. DataTable.Clear
            // throws while an enforced child relation still has rows.
            ds_object.Tables["pro"].Clear();
            ds_object.Tables["managementcost"].Clear();
            ds_object.Tables["remark"].Clear();
        }

        /// <summary>
        /// The thumbnail is read from the stored image id. Without an id, the default image is
        /// used. Any error message from the thumbnail call is not acted on here.
        /// </summary>
        public void UpdateImage()
        {
            // image_id starts as "0" and is replaced only when the row has an id of its own.
            string image_id = "0";
            string errMess = "OK";
            // This works on the first property row only and fails when none is loaded.
            if (ds_object.Tables["pro"].Rows[0]["image_id"].ToString().Length > 0)
            {
                image_id = ds_object.Tables["pro"].Rows[0]["image_id"].ToString();
                // Writing the image column turns an Unchanged row into a Modified one, so a later
                // Save treats the row as edited unless AcceptChanges runs first. The column itself
                // is never written to the database.
                ds_object.Tables["pro"].Rows[0]["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, image_id,out errMess);
            }
            else
            {
                // The default image keeps the column filled for display when no image is linked.
                ds_object.Tables["pro"].Rows[0]["image"] = HelpClasses.DefaultImage();
            }
        }
        
        /// <summary>
        /// Each building with an image id gets its list thumbnail shrunk to half size and stored as
        /// JPEG bytes. Buildings without an id get the default image.
        /// </summary>
        public void GetBldImages()
        {
            string image_id = "0";
            // Each building row costs one image fetch when it has an image id.
            foreach (DataRow dr in ds_object.Tables["probld"].Rows)
            {
                if (dr["image_id"].ToString().Length > 0)
                {
                    image_id = dr["image_id"].ToString();
                    // The list thumbnail for this id is fetched from the database before it is
                    // scaled.
                    System.Drawing.Image newImage = cImages.GetThbForListFromDB(ActiveDatabase.DatabaseHandler, image_id);

                    int width = newImage.Width;
                    int height = newImage.Height;

                    // Scale it to 50% of the original size
                    int newWidth = (int)(width * 0.5);
                    // The cast truncates; for example, a 201 x 150 thumbnail gives 100 x 75. A
                    // source only 1 pixel wide or high gives 0, a Bitmap of size 0 throws
                    // ArgumentException, and GetBuildings returns that exception's message.
                    int newHeight = (int)(height * 0.5);

                    Bitmap resultImage = new Bitmap(newWidth, newHeight);

                    // HighQualityBicubic is set before drawing, so the half-size copy is smoothed
                    // rather than sampled.
                    Graphics grf = Graphics.FromImage(resultImage);
                    grf.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // DrawImage stretches the whole source into the new width and height, starting
                    // at the top-left corner.
                    grf.DrawImage(newImage, 0, 0, newWidth, newHeight);
                    grf.Dispose();

                    MemoryStream ms = new MemoryStream();
                    // The result is stored as JPEG, whatever format the thumbnail had.
                    resultImage.Save(ms, ImageFormat.Jpeg);

                    // ToArray copies the stream's bytes into the row's image column.
                    dr["image"] = ms.ToArray();
                }
                else
                {
                    // Buildings without an image id still get bytes, so this loop never leaves the
                    // image column null.
                    dr["image"] = HelpClasses.DefaultImage();
                }
            }
        }
        /// <summary>
        /// Returns "OK" or the message of the first failure. Nothing is shown to the user, so the
        /// caller decides what to do with the text.
        /// </summary>
        public string GetBuildings(string pro_code, bool b_refresh)
        {
            string retMess = "OK";
            try
            {
                // Without "b_refresh", the new rows are merged into whatever the table already
                // holds.
                if (b_refresh)
                    ds_object.Tables["probld"].Clear();
                // Buildings whose delete_flag is -1 are left out. A null flag counts as 0, so
                // those buildings are shown.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "probld", string.Format("select * from probld where pro_code = '{0}' and nvl(delete_flag, 0) <> -1", EscapeSqlText(pro_code)));
                // The GetDataSet result is turned into an exception, so both kinds of failure end
                // up in the same retMess.
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
                // Images are filled in after loading, and then AcceptChanges runs so the image
                // column isn't seen as an edit on save.
                if (ds_object.Tables["probld"].Rows.Count > 0)
                {
                    // GetBldImages runs only when buildings were found. AcceptChanges then resets
                    // every "probld" row, including rows kept from an earlier load without
                    // refresh.
                    GetBldImages();
                    ds_object.Tables["probld"].AcceptChanges();
                }
            }
            catch (DatabaseException e)
            {
                retMess = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retMess = e.Message;
            }
            return retMess;
        }

        /// <summary>
        /// Loads one property's sales and purchases into two tables. With b_refresh both are
        /// cleared first; otherwise their existing rows are kept. Returns "OK" or the text of the
        /// first failure.
        /// </summary>
        public string GetTransactions(string pro_code, bool b_refresh)
        {
            string retMess = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["protranss"].Clear();
                    ds_object.Tables["protransk"].Clear();
                }

                // Transactions are matched through "protransrel", so one transaction can appear
                // under several properties.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "protranss", "select * from protrans where kjop_salg = 'S' and protrans_id in (select protrans_id from protransrel where pro_code = '" + EscapeSqlText(pro_code) + "')");
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Purchases use kjop_salg 'K' and go to "protransk". If the sales query fails,
                // this one is not run.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "protransk", "select * from protrans where kjop_salg = 'K' and protrans_id in (select protrans_id from protransrel where pro_code = '" + EscapeSqlText(pro_code) + "')");
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException e)
            {
                retMess = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retMess = e.Message;
            }
            return retMess;
        }

        /// <summary>
        /// Leases are found through leasepro, so a lease linked to several properties is loaded
        /// under each of them. With b_refresh the table is cleared first.
        /// </summary>
        public string GetContracts(string pro_code, bool b_refresh)
        {
            string retMess = "OK";
            try
            {
                if (b_refresh)
                    ds_object.Tables["lealease"].Clear();
                // The property code is selected as a column so that each lease row fits the
                // "pro_lealease" relation.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "lealease", "select lealease.*, '" + EscapeSqlText(pro_code) + "' pro_code from lealease where ('validlease' = 'validlease') and lealease_id in (select lealease_id from leasepro where pro_code = '" + EscapeSqlText(pro_code) + "')");
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException e)
            {
                retMess = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retMess = e.Message;
            }
            return retMess;
        }

        /// <summary>
        /// Loads the contract rows whose pro_code is this property, each with its contract
        /// description in avtalenavn. Returns "OK" or the failure text.
        /// </summary>
        public string GetAvtaler(string pro_code, bool b_refresh)
        {
            string retMess = "OK";
            try
            {
                if (b_refresh)
                    ds_object.Tables["mvndcontsbld"].Clear();
                // The contract name is looked up by both contract code and revision.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "mvndcontsbld", "select mvndcontsbld.*, (select description from mvndcon where mvndcon_code = mvndcontsbld.mvndcon_code and revision = mvndcontsbld.revision) avtalenavn from mvndcontsbld where pro_code = '" + EscapeSqlText(pro_code) + "'");
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException e)
            {
                retMess = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retMess = e.Message;
            }
            return retMess;
        }


        /// <summary>
        /// Loads the user-access rows for one object id and adds two display texts. The access type
        /// is mapped from the typetilgang codes "A", "AU" and "U", and any other code gives "". The
        /// person name is looked up among persons with firm "INTERN".
        /// </summary>
        public string GetUserAccess(string objId, bool b_refresh)
        {
            string retMess = "OK";
            try
            {
                if (b_refresh)
                    ds_object.Tables["rel_user_objects"].Clear();
                // "objId" goes into the SQL unquoted and unescaped, so it must be a numeric object
                // id.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "rel_user_objects", "select rel_user_objects.*, case when typetilgang = 'A' then 'Ansvarlig person' when typetilgang = 'AU' then 'Ansvarlig utførende' when typetilgang = 'U' then 'Ansvarlig for utførelse' else '' end tilgang_t, (select person_t from t146person where firma_k = 'INTERN' and person_k = rel_user_objects.person_k) person_t from rel_user_objects where objid = " + objId);
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException e)
            {
                retMess = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retMess = e.Message;
            }
            return retMess;
        }

        /// <summary>
        /// Loads the job events for an object id. Unlike GetUserAccess, the id is quoted as text
        /// here. With b_refresh the table is cleared first.
        /// </summary>
        public string GetEvents(string objid, bool b_refresh)
        {
            string retMess = "OK";
            try
            {
                if (b_refresh)
                    ds_object.Tables["prohendelser"].Clear();
                // The union joins job history and planned jobs (only status "B" or "F"). For
                // history with systemstatus "L", the start date is shown as the due date,
                // otherwise the planned date.
                string ssql = "select j.objectid as objectid, j.navn as overskrift, case when j.systemstatus = 'L' then j.pabegynt_dato else j.plan_dato end as forfdato, s.beskrivelse_" + cStartData.LangSuffix
                    + " as status_navn, j.status_k as status_k, j.objid as objid from t24jobb_historikk j, jtjobbstatusnavn s where j.status_k = s.kode and j.objid = '"
                    + EscapeSqlText(objid) + "' union select j.js_objectid as objectid, j.overskrift as overskrift, j.forfdato as forfdato, s.beskrivelse_" + cStartData.LangSuffix
                    + " as status_navn, j.status_k as status_k, j.objid as objid from t100jobbplan j, jtjobbstatusnavn s where j.status_k = s.kode and j.status_k in ('B','F') and j.objid = '"
                    + EscapeSqlText(objid) + "' ";
                // The two halves are joined with UNION rather than UNION ALL, so rows identical in
                // all six columns appear once.
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "prohendelser", ssql);

                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException e)
            {
                retMess = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retMess = e.Message;
            }
            return retMess;
        }
        /// <summary>
        /// The select privilege is checked first. The property row is loaded, then each related
        /// table, but only for the modules that are enabled. Failures are shown to the user, not
        /// returned.
        /// </summary>
        public void GetData(string pro_code)
        {
            // retMess holds the latest step's result, but this method returns nothing and reports
            // failures only by showing them.
            string retMess = "OK";
            try
            {
                // Without select rights nothing is loaded, and the catch at the end shows the
                // message.
                retMess = CheckPrivilegies("Select");
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The code is escaped once and reused in every query below. The sub-loaders that
                // take a property code get the raw code and escape it themselves.
                string proCodeSql = EscapeSqlText(pro_code);
                // The derived and accumulated areas are computed in SQL, matching the columns
                // added in CreateDataSet.
                string ssql = string.Format("select pro.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_property(pro_code) as acc_bta, get_acc_nta_for_property(pro_code) as acc_nta, get_acc_bya_for_property(pro_code) as acc_bya, get_acc_p_rom_for_property(pro_code) as acc_p_rom, get_acc_s_rom_for_property(pro_code) as acc_s_rom, get_acc_ka_for_property(pro_code) as acc_ka, get_acc_bra_for_property(pro_code) as acc_bra from pro where pro_code = '{0}' ", proCodeSql);
                retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "pro", ssql);
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The related tables are loaded only when the code matched a property row.
                if (ds_object.Tables["pro"].Rows.Count > 0)
                {
                    // sobjectid keeps the code as it was passed in, not the escaped form.
                    sobjectid = pro_code;
                    // The status is captured at load time so that Save can detect a change.
                    prevPropertyStatusCode = ds_object.Tables["pro"].Rows[0]["property_status_code"].ToString();
                    // The object-level privilege is worked out from the loaded row under module
                    // "EBA" and kept in _objectuserpriv.
                    _objectuserpriv = HelpClasses.CheckValidPrivilegies("EBA", "pro", ds_object.Tables["pro"].Rows[0], null);
                    // AcceptChanges here makes the freshly loaded row Unchanged, so only the
                    // user's later edits are saved.
                    ds_object.Tables["pro"].AcceptChanges();

                    // Organisation rows are loaded both for the property and for all of its
                    // buildings, sorted down the location hierarchy.
                    string sql = string.Format("select * from proorg where pro_code = '{0}' or probld_code in (select probld_code from probld where pro_code = '{0}') order by pro_code, probld_code, probldfloor_code, probldrom_code, probldflat_code, probldzone_code", proCodeSql);
                    // The same escaped code fills both {0} places: the property itself and the
                    // subselect over its buildings.
                    retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "proorg", sql);
                    if (retMess != "OK")
                        throw new DatabaseException(retMess);

                    if (cStartData.CheckModule("GRUNNEIENDOMMER"))
                    {
                        // The {pro_code} token in s_progroundsql is replaced in a copy, so the
                        // field keeps its token for later loads.
                        retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "proproground", s_progroundsql.Replace("{pro_code}", proCodeSql));
                        if (retMess != "OK")
                            throw new DatabaseException(retMess);
                    }

                    //Remark to property
                    string remarkSql = string.Format("select * from remark where table_name = 'PRO' and pk_1_value = '{0}' order by nvl(modified_date, created_date) desc", proCodeSql);
                    // Remarks come newest first, sorted by modified date, or by created date when
                    // a remark was never modified.
                    retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "remark", remarkSql);
                    if (retMess != "OK")
                        throw new DatabaseException(retMess);
 
                    // These sub-loaders report failure through their return value, and that value
                    // is overwritten by the next call. A failure in one does not stop the rest.
                    retMess = GetUserAccess(ds_object.Tables["pro"].Rows[0]["objid"].ToString(), false);
                    // Transactions are loaded only when the KJOPSALG module is on.
                    if (cStartData.CheckModule("KJOPSALG"))
                        retMess = GetTransactions(pro_code, false);
                    // Buildings are loaded for every property, whatever modules are on.
                    retMess = GetBuildings(pro_code, false);
                    if (cStartData.CheckModule("UTLEIE"))
                        retMess = GetContracts(pro_code, false);
                    if (cStartData.CheckModule("AVREGNING"))
                    {
                        // Unlike the sub-loaders, a failure here throws. That skips every load
                        // after it, and the message is shown.
                        retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "managementcost", "select * from managementcost where property_code = '" + proCodeSql + "'");
                        if (retMess != "OK")
                            throw new DatabaseException(retMess);
                    }
                    if (cStartData.CheckModule("AVTALE"))
                        retMess = GetAvtaler(pro_code, false);
                    if (cStartData.CheckModule("MEDIA"))
                    {
                        // Image links are the rows with reltype "PRO_IMAGE" and kode_1 equal to
                        // the code. kode_2 is compared with the document objectid as converted by
                        // isyDBC.isyNumberToString.
                        retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "objekt_rel_tekst_i", "select objekt_rel_tekst.kode_1, objekt_rel_tekst.kode_2, objekt_rel_tekst.reltype, t110dok_dokument.dok_tittel, t110dok_dokument.image_id from objekt_rel_tekst, t110dok_dokument where objekt_rel_tekst.kode_2 = " + isyDBC.isyNumberToString("t110dok_dokument.objectid") + " and objekt_rel_tekst.kode_1 = '" + proCodeSql + "' and objekt_rel_tekst.reltype = 'PRO_IMAGE'");
                        if (retMess != "OK")
                            throw new DatabaseException(retMess);
                        // Image bytes are filled in after the link rows are loaded. Documents get
                        // file-type icons the same way below.
                        HelpClasses.GetImages(ref ds_object, "objekt_rel_tekst_i");
                    }
                    if (cStartData.CheckModule("DOKUMENT"))
                    {
                        // Document links use reltype "PRO_DOC" with the same join. A failure here
                        // also skips the events load.
                        retMess = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "objekt_rel_tekst_d", "select objekt_rel_tekst.kode_1, objekt_rel_tekst.kode_2, objekt_rel_tekst.reltype, t110dok_dokument.dok_ref, t110dok_dokument.rev, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, t110dok_dokument.external_url, t110dok_dokument.doc_id from objekt_rel_tekst, t110dok_dokument where objekt_rel_tekst.kode_2 = " + isyDBC.isyNumberToString("t110dok_dokument.objectid") + " and objekt_rel_tekst.kode_1 = '" + proCodeSql + "' and objekt_rel_tekst.reltype = 'PRO_DOC'");
                        if (retMess != "OK")
                            throw new DatabaseException(retMess);
                        HelpClasses.GetDocIcons(ref ds_object, "objekt_rel_tekst_d");
                    }
                    // Events are looked up by the property's objid, not by its code.
                    if (cStartData.CheckModule("JOBBORDRE"))
                        retMess = GetEvents(ds_object.Tables["pro"].Rows[0]["objid"].ToString(), false);
                }
                else
                {
                    // A property code with no match leaves no rows and sets the privilege to
                    // "Ingen".
                    _objectuserpriv = "Ingen";
                }
            }
            catch (DatabaseException e)
            {
                // The message is shown and GetData returns normally, keeping whatever tables were
                // filled before the failure.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// "ssid" joins komm/gnr/bnr/fnr/snr and skips the null parts, e.g. komm 301, gnr 12, bnr
        /// 5, fnr null, snr 2 gives "301/12/5/2". The registry area is matched with snr and fnr
        /// defaulted to 0. "{pro_code}" is replaced with the escaped code before the query runs.
        /// </summary>
        private string s_progroundsql = "select proproground.pro_code as pro_code, proproground.proground_code as proground_code, "
            + "case when komm is null then " +
            " '' else "+

            "komm end ||" +
             "case when gnr is null then " +
             "'' else " +
           		"   '/' || gnr end || " +
                "case when bnr is null then " +
                "'' else " +
                "'/' || bnr end || " +
                "case when fnr is null then " +
                "'' else " +
                "'/' || fnr end || " +
                "case when snr is null then " +
                "'' else " +
                "'/' || snr end as ssid, " +
                "proground.komm as komm, proground.gnr as gnr, proground.bnr as bnr, proground.snr as snr, proground.fnr as fnr, proground.name as name, proground.area as area, proground.property_area as property_area, proground.stated_area as stated_area, proground.purchase_cost as purchase_cost, proground.date_acquired as date_acquired, proground.repurchase_cost as repurchase_cost, proground.market_value as market_value, proground.market_val_date as market_val_date, proground.market_val_by as market_val_by, proground.book_value as book_value, proground.book_date as book_date, "
                + "(select max(OPPGITT_AREAL) from GROUND_PROPERTY_MATRIKKEL where to_number(proground.komm) = ground_property_matrikkel.kommune_nr and to_number(proground.gnr) = ground_property_matrikkel.gards_nr and to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and to_number("+ isyDBC.isyNvl("proground.snr","0")+") = ground_property_matrikkel.seksjons_nr and to_number("+ isyDBC.isyNvl("proground.fnr", "0")+") = ground_property_matrikkel.feste_nr) as stated_area_matrikkel " +
            "from proproground " +
            "inner join proground on proproground.proground_code = proground.proground_code " +
            "where proproground.pro_code = '{pro_code}'";

        #endregion

#region Static methods

        /// <summary>
        /// This always returns an empty list.
        /// </summary>
        public static ArrayList ProNodes(DataSet ds)
        {
            return new ArrayList();
        }

        /// <summary>
        /// These are the four level-1 roots of the property tree: groups, regions, towns and all
        /// properties. Only "Alle eiendommer" lists its rows directly through SQL, and it cannot
        /// expand.
        /// </summary>
        public static ArrayList RootNodes()
        {
            // The roots are returned in this order: groups, regions, towns, then all properties.
            ArrayList EBARootNodes = new ArrayList();
            // Each root is a separate cNodeType, and each of the three expandable roots names its
            // source table in ObjTable.
            cNodeType newNodeType = new cNodeType();
            newNodeType.NodeName = "Eiendomsgrupper";
            newNodeType.ObjectCategory = "PROGRPROOT";
            newNodeType.ObjectCatType = "Node";
            newNodeType.NodeType = "PROGRPROOT";
            newNodeType.NodeLevel = 1;
            newNodeType.NodeCode = "Eiendomsgrupper";
            newNodeType.ShowList = true;
            newNodeType.DspName = "Eiendomsgrupper";
            newNodeType.NodeIconName = "MarketPlaceLevelSmall";
            newNodeType.ObjTable = "progroup";
            newNodeType.IsRoot = true;
            newNodeType.CanExpand = true;
            EBARootNodes.Add(newNodeType);
            newNodeType = null;

            newNodeType = new cNodeType();
            newNodeType.NodeName = "Regioner";
            newNodeType.ObjectCategory = "CUSTOM_REGIONROOT";
            newNodeType.ObjectCatType = "Node";
            newNodeType.NodeType = "CUSTOM_REGIONROOT";
            newNodeType.NodeLevel = 1;
            newNodeType.NodeCode = "Regioner";
            newNodeType.ShowList = true;
            newNodeType.DspName = "Regioner";
            newNodeType.NodeIconName = "WorldSmall";
            newNodeType.ObjTable = "custom_region";
            newNodeType.IsRoot = true;
            newNodeType.CanExpand = true;
            EBARootNodes.Add(newNodeType);
            newNodeType = null;

            newNodeType = new cNodeType();
            newNodeType.NodeName = "Byer/områder";
            newNodeType.ObjectCategory = "PROTOWNROOT";
            newNodeType.ObjectCatType = "Node";
            newNodeType.NodeType = "PROTOWNROOT";
            newNodeType.NodeLevel = 1;
            // The town root's NodeCode is "Bydeler", which differs from its NodeName and DspName.
            // Any match on NodeCode must use that value.
            newNodeType.NodeCode = "Bydeler";
            newNodeType.ShowList = true;
            newNodeType.DspName = "Byer/områder";
            newNodeType.NodeIconName = "WorldSmall";
            newNodeType.ObjTable = "protown";
            newNodeType.IsRoot = true;
            newNodeType.CanExpand = true;
            EBARootNodes.Add(newNodeType);
            newNodeType = null;


            newNodeType = new cNodeType();
            newNodeType.NodeName = "Alle eiendommer";
            newNodeType.ObjectCategory = "PROROOT";
            newNodeType.ObjectCatType = "Node";
            newNodeType.NodeType = "PROROOT";
            newNodeType.NodeLevel = 1;
            newNodeType.NodeCode = "Alle eiendommer";
            newNodeType.ShowList = true;
            newNodeType.DspName = "Alle eiendommer";
            newNodeType.NodeIconName = "MarketPlaceSmall";
            // With UseSQLInTree set, this node's rows come from SQLText. That is the same property
            // select GetData uses, but over all properties and ordered by code.
            newNodeType.UseSQLInTree = true;
            newNodeType.SQLText = "select pro.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_property(pro_code) as acc_bta, get_acc_nta_for_property(pro_code) as acc_nta, get_acc_bya_for_property(pro_code) as acc_bya, get_acc_p_rom_for_property(pro_code) as acc_p_rom, get_acc_s_rom_for_property(pro_code) as acc_s_rom, get_acc_ka_for_property(pro_code) as acc_ka, get_acc_bra_for_property(pro_code) as acc_bra from pro order by pro_code";
            newNodeType.ObjTable = "pro";
            newNodeType.IsRoot = true;
            // This root cannot expand; it lists only the rows from the SQL above.
            newNodeType.CanExpand = false;
            EBARootNodes.Add(newNodeType);

            return EBARootNodes;
        }

        /// <summary>
        /// The query is built from the user's query list through the shared where-builder.
        /// "foundcat" always comes back equal to "cat". Only DatabaseException is turned into a
        /// message. Any other exception reaches the caller.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qryList, string cat, out string foundcat)
        {
            string retMess = "OK";
            // foundcat is set before the try, so it holds a value even when the query fails.
            foundcat = cat;

            try
            {
                // The always-true ('validpro' = 'validpro') condition lets each extra filter be
                // appended with a plain " and ".
                string ssql = "select pro.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_property(pro_code) as acc_bta, get_acc_nta_for_property(pro_code) as acc_nta, get_acc_bya_for_property(pro_code) as acc_bya, get_acc_p_rom_for_property(pro_code) as acc_p_rom, get_acc_s_rom_for_property(pro_code) as acc_s_rom, get_acc_ka_for_property(pro_code) as acc_ka, get_acc_bra_for_property(pro_code) as acc_bra, 'PRO' as searchtype, null as searchdato, 'PRO' as searchkategori from pro where ('validpro' = 'validpro') ";
                Hashtable aliases = new Hashtable();
                string wherePart = "";
                // The category is upper-cased for both category arguments. A null "cat" throws
                // NullReferenceException, which the catch below does not handle.
                wherePart = cObject.BuildAdvancedSearchWhere(qryList, cat.ToUpper(), cat.ToUpper(), aliases);
                if (wherePart.Length > 0)
                    ssql += " and " + wherePart;
                // ReplaceSQLText runs on the finished statement through ActiveDatabase, while the
                // query itself runs on the "conn" passed in.
                ssql = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, ssql);

                // The results go into the "pro" table of the caller's dataset.
                retMess = conn.GetDataSet(ds, "pro", ssql);
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

            }
            catch (DatabaseException e)
            {
                // The message is returned, not shown, unlike in SimpleSearch.
                retMess = e.DatabaseMessage;
            }

            return retMess;
        }

        /// <summary>
        /// An empty search value, or a value that yields no where-clause, returns "OK" and leaves
        /// "ds" untouched.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string value)
        {
            string retMess = "OK";
            try
            {
                // A null value throws NullReferenceException here. It is not a DatabaseException,
                // so it reaches the caller.
                if (value.Length > 0)
                {
                    string ssql = "select pro.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_property(pro_code) as acc_bta, get_acc_nta_for_property(pro_code) as acc_nta, get_acc_bya_for_property(pro_code) as acc_bya, get_acc_p_rom_for_property(pro_code) as acc_p_rom, get_acc_s_rom_for_property(pro_code) as acc_s_rom, get_acc_ka_for_property(pro_code) as acc_ka, get_acc_bra_for_property(pro_code) as acc_bra, 'PRO' as searchtype, null as searchdato, 'PRO' as searchkategori from pro where ('validpro' = 'validpro') ";

                    // The query object starts with an empty list. AddOneTable then adds the "pro"
                    // table to it and records aliases.
                    cUserQuery sso = new cUserQuery(ActiveDatabase.DatabaseHandler);
                    sso.QryList = new ArrayList();
                    Hashtable aliases = new Hashtable();
                    cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref sso, "pro", ref aliases);
                    string unialWhere = "";
                    // The search text is turned into a where-part over the "pro" columns
                    // registered above.
                    unialWhere = cObject.BuildSimpleSearchWhere(value, sso, "PRO");
                    if (unialWhere.Length > 0)
                    {
                        string newSql = ssql + " and " + unialWhere;
                        // Placeholders are replaced only in the combined statement, after the
                        // where-part is appended.
                        newSql = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, newSql);
                        retMess = conn.GetDataSet(ds, "pro", newSql);
                        if (retMess != "OK")
                            throw new DatabaseException(retMess);
                    }
                }
            }
            catch (DatabaseException e)
            {
                // The message is both shown here and returned, because retMess already holds it
                // when the exception is thrown.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            return retMess;
        }

        /// <summary>
        /// This checks the delete privilege once, then sends the node to the delete routine for its
        /// category. An unknown category returns false without doing anything.
        /// </summary>
        public static bool DeleteEBAObject(cNodeType jtNode)
        {
            // The category is read before the privilege check but used only after it.
            string ntype = jtNode.ObjectCategory;
            // Without delete rights the user sees "PRODELETE" and false is returned, even for a
            // category that has no delete routine.
            if (!cStartData.CheckDeletePriv("EBA"))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PRODELETE"));
                return false;
            }
            bool success = false;
            // Categories are matched exactly. Each routine asks for its own confirmation and shows
            // its own messages.
            if (ntype == "PRO")
                success = DeleteProperty(jtNode);
            else if (ntype == "PROBLD")
                success = DeleteBuilding(jtNode);
            else if (ntype == "PROBLDFLOOR")
                success = DeleteFloor(jtNode);
            else if (ntype == "PROBLDROM")
                success = DeleteRoom(jtNode);
            else if (ntype == "PROBLDFLAT")
                success = DeleteFlat(jtNode);
            else if (ntype == "PROBLDZONE")
                success = DeleteZone(jtNode);
            return success;
        }
        /// <summary>
        /// The user is asked to confirm first. The delete is refused while the property still has
        /// leases or buildings. The cleanup then runs in one transaction, and any failure rolls
        /// back all of it.
        /// </summary>
        private static bool DeleteProperty(cNodeType jtNode)
        {
            // NodeCode is the property code used for every lookup below, while NodeRow supplies
            // the key for the link delete.
            string idfield = jtNode.NodeCode;
            string objtext = jtNode.NodeName;
            DataRow dr = jtNode.NodeRow;
            // Any answer other than "Yes" leaves the database untouched and returns false.
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPRO") + " (" + objtext + ")", cStartData.JTAppMainName) != "Yes")
            {
                return false;
            }
            string pro_code = EscapeSqlText(idfield);
            // An empty code stops the delete here, so a blank key never reaches the delete
            // statements.
            if (string.IsNullOrEmpty(pro_code))
            {
                return false;
            }
            // Leases are checked first, so a property with both leases and buildings reports the
            // lease message.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where pro_code = '{0}'", pro_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeletePropertyHavingLeases"), cStartData.JTAppMainName);
                return false;
            }
            // Because a property with buildings is refused, this routine never deletes
            // building-level rows.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from probld where pro_code = '{0}'", pro_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeletePropertyHavingBuildings"), cStartData.JTAppMainName);
                return false;
            }
            // The object id is read before the transaction and put into the SQL unquoted. Links to
            // jobs, errors, measures and states are set to null, but equipment rows are deleted.
            string ObjId = HelpClasses.GetDBText(string.Format("select objid from pro where pro_code = '{0}'", pro_code)).ToString();

            try
            {
                // Every statement from here to Commit runs in one transaction. The first non-"OK"
                // result throws, and the catch rolls everything back.
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                // Equipment-list rows are kept; they only lose their property code.
                string retMess = HelpClasses.RunUpdateCommand(string.Format("update ftadamlist set pro_code = null where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t274tiltak set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t119feil set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t160tilstander set uts_objectid = null where uts_objectid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t100jobbplan set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t24jobb_historikk set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t29jobb_spesifikasjon set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Equipment rows tied to the property's objid are deleted, not unlinked.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from utstyr where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Only the link rows to land plots are deleted. The land-plot rows themselves
                // stay.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proproground where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proorg where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // This key comes from the node's row, not from NodeCode, and must match the
                // "kode_1" used when the links were stored.
                string pk_1 = EscapeSqlText(dr["pro_code"].ToString());
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'PRO_DOC' or reltype = 'PRO_IMAGE')", pk_1));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from mvndcontsbld where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The property's transaction links are removed, while the transactions themselves
                // stay in protrans.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from protransrel where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Land records are unlinked rather than deleted.
                retMess = HelpClasses.RunUpdateCommand(string.Format("update proland set pro_code = null where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Rows in t278utvikling_eiendom for this code are deleted, unlike the land records
                // just above.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from t278utvikling_eiendom where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Remarks are matched by table_name "PRO" and the code, the same key Save gives
                // new remarks.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from remark where pk_1_value = '{0}' and table_name = 'PRO'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The property row is deleted last, after every dependent row is gone.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from pro where pro_code = '{0}'", pro_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Commit's own result is checked too, so a failed commit also leads to a rollback
                // and false.
                retMess = ActiveDatabase.DatabaseHandler.Commit();
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException de)
            {
                // The rollback runs before the message, and then false is returned. The tree node
                // and any loaded dataset are not changed here.
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
                return false;
            }
            catch (Exception e)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
                return false;
            }
            // true means every statement and the commit returned "OK".
            return true;
        }

        /// <summary>
        /// This works like DeleteProperty. It is refused while the building has leases, floors,
        /// flats or zones.
        /// </summary>
        private static bool DeleteBuilding(cNodeType jtNode)
        {
            string idfield = jtNode.NodeCode;
            string objtext = jtNode.NodeName;
            DataRow dr = jtNode.NodeRow;
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPROBLD") + " (" + objtext + ")", cStartData.JTAppMainName) != "Yes")
            {
                // The table "probld" is added on this same line, after the "pro_proproground"
                // relation is created. The "pro_probld" relation and the primary key below need
                // that table to exist, so this order must stay.
                return false;
            }
            // An empty or null building code returns false before any query runs.
            string probld_code = EscapeSqlText(idfield);
            if (string.IsNullOrEmpty(probld_code))
            {
                return false;
            }
            // Four checks run in order: leases, floors, flats, zones. The first one that finds
            // rows shows its message and stops the delete.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where probld_code = '{0}'", probld_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteBuildingHavingLeases"), cStartData.JTAppMainName);
                return false;
            }
            if (HelpClasses.GetDBInt(string.Format("select count(*) from probldfloor where probld_code = '{0}'", probld_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteBuildingHavingFloors"), cStartData.JTAppMainName);
                return false;
            }
            if (HelpClasses.GetDBInt(string.Format("select count(*) from probldflat where probld_code = '{0}'", probld_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteBuildingHavingFlats"), cStartData.JTAppMainName);
                return false;
            }
            if (HelpClasses.GetDBInt(string.Format("select count(*) from probldzone where probld_code = '{0}'", probld_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteBuildingHavingZones"), cStartData.JTAppMainName);
                return false;
            }
            // The building's objid is read outside the transaction, for the objid-based statements
            // below.
            string ObjId = HelpClasses.GetDBText(string.Format("select objid from probld where probld_code = '{0}'", probld_code)).ToString();

            try
            {
                // As for a property, every statement up to Commit runs in one transaction, and any
                // failure rolls all of it back.
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                // Equipment-list rows keep their other codes and only lose the building code.
                string retMess = HelpClasses.RunUpdateCommand(string.Format("update ftadamlist set probld_code = null where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
                retMess = HelpClasses.RunUpdateCommand(string.Format("update t274tiltak set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t119feil set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t160tilstander set uts_objectid = null where uts_objectid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t100jobbplan set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t24jobb_historikk set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t29jobb_spesifikasjon set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from utstyr where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Rows in probldrep, proorg, ccwindow and ccratebld are deleted by building code.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from probldrep where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proorg where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from ccwindow where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from ccratebld where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The link key is the building code read from the node's row, used with reltypes
                // "PROBLD_DOC" and "PROBLD_IMAGE".
                string pk_1 = EscapeSqlText(dr["probld_code"].ToString());
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'PROBLD_DOC' or reltype = 'PROBLD_IMAGE')", pk_1));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from protransrel where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from ccprobldpar where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Building remarks use table_name "PROBLD" with the building code as pk_1_value.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from remark where pk_1_value = '{0}' and table_name = 'PROBLD'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Drawings are matched on building_code, which is that table's name for the
                // building column.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from building_drawing where building_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

          

                // The building row is deleted last, inside the same transaction as its dependents.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from probld where probld_code = '{0}'", probld_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // A failed commit also rolls back and returns false.
                retMess = ActiveDatabase.DatabaseHandler.Commit();
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException de)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
                return false;
            }
            catch (Exception e)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// NodeCode has the form "building-&gt;floor", e.g. "B1-&gt;2" gives building "B1" and
        /// floor "2". It is split at the first "-&gt;". A code without "-&gt;", or with an empty
        /// part, aborts the delete.
        /// </summary>
        private static bool DeleteFloor(cNodeType jtNode)
        {
            string idfield = jtNode.NodeCode;
            string objtext = jtNode.NodeName;
            DataRow dr = jtNode.NodeRow;
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPROBLDFLOOR") + " (" + objtext + ")", cStartData.JTAppMainName) != "Yes")
            {
                return false;
            }
            string probld_code = "";
            string probldfloor_code = "";
            // Only NodeCode is split. For "B1->2->x" the floor becomes "2->x", because the split
            // is at the first marker.
            if (idfield.Contains("->"))
            {
                probld_code = idfield.Substring(0, idfield.IndexOf("->"));
                probldfloor_code = idfield.Substring(idfield.IndexOf("->") + 2);
            }
            if (string.IsNullOrEmpty(probld_code) || string.IsNullOrEmpty(probldfloor_code))
            {
                return false;
            }
            probld_code = EscapeSqlText(probld_code);
            probldfloor_code = EscapeSqlText(probldfloor_code);
            // Leases on the floor are checked before rooms, so a floor with both reports the lease
            // message.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteFloorHavingLeases"), cStartData.JTAppMainName);
                return false;
            }
            // A floor that still has rooms cannot be deleted.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from probldrom where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteFloorHavingRooms"), cStartData.JTAppMainName);
                return false;
            }
            // The floor's objid is looked up by building and floor code together, outside the
            // transaction.
            string ObjId = HelpClasses.GetDBText(string.Format("select objid from probldfloor where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code)).ToString();

            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                // Only the floor code is cleared on equipment-list rows; they keep their building
                // code.
                string retMess = HelpClasses.RunUpdateCommand(string.Format("update ftadamlist set probldfloor_code = null where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t274tiltak set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t119feil set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t160tilstander set uts_objectid = null where uts_objectid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t100jobbplan set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t24jobb_historikk set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t29jobb_spesifikasjon set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from utstyr where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Zones on the floor are kept and only unlinked from it.
                retMess = HelpClasses.RunUpdateCommand(string.Format("update probldzone set probldfloor_code = null where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Organisation rows for this floor are removed.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proorg where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Floor links use "building-floor" as "kode_1", e.g. "B1-2", read from the node's
                // row.
                string pk_2 = EscapeSqlText(dr["probld_code"].ToString() + "-" + dr["probldfloor_code"].ToString());
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'PROBLDFLOOR_DOC' or reltype = 'PROBLDFLOOR_IMAGE')", pk_2));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Windows, transaction links and drawings for this floor are deleted before the
                // floor row itself.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from ccwindow where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from protransrel where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from building_drawing where building_code = '{0}' and floor_code = '{1}'", probld_code,probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The floor row is deleted last, inside the same transaction as its dependents.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from probldfloor where probld_code = '{0}' and probldfloor_code = '{1}'", probld_code, probldfloor_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = ActiveDatabase.DatabaseHandler.Commit();
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException de)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
                return false;
            }
            catch (Exception e)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// NodeCode has the form "building-&gt;room". The room's link key also includes the floor,
        /// read from the node's row.
        /// </summary>
        private static bool DeleteRoom(cNodeType jtNode)
        {
            string idfield = jtNode.NodeCode;
            string objtext = jtNode.NodeName;
            DataRow dr = jtNode.NodeRow;
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPROBLDROM") + " (" + objtext + ")", cStartData.JTAppMainName) != "Yes")
            {
                return false;
            }
            string probld_code = "";
            string probldrom_code = "";
            if (idfield.Contains("->"))
            {
                probld_code = idfield.Substring(0, idfield.IndexOf("->"));
                probldrom_code = idfield.Substring(idfield.IndexOf("->") + 2);
            }
            // If either part of the code is empty, the delete stops before any query.
            if (string.IsNullOrEmpty(probld_code) || string.IsNullOrEmpty(probldrom_code))
            {
                return false;
            }
            probld_code = EscapeSqlText(probld_code);
            probldrom_code = EscapeSqlText(probldrom_code);
            // Only leases block a room delete. No other child check runs.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteRoomHavingLeases"), cStartData.JTAppMainName);
                return false;
            }
            string ObjId = HelpClasses.GetDBText(string.Format("select objid from probldrom where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code)).ToString();

            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                // Only the room code is cleared on equipment-list rows; they keep their building
                // code.
                string retMess = HelpClasses.RunUpdateCommand(string.Format("update ftadamlist set probldrom_code = null where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t274tiltak set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t119feil set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t160tilstander set uts_objectid = null where uts_objectid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t100jobbplan set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t24jobb_historikk set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t29jobb_spesifikasjon set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from utstyr where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Organisation rows for this room are removed.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proorg where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Room-to-zone links for this room are deleted. The zones themselves stay.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proromzone where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Room links use "building-floor-room" as "kode_1", e.g. "B1-2-201".
                string pk_3 = EscapeSqlText(dr["probld_code"].ToString() + "-" + dr["probldfloor_code"].ToString() + "-" + dr["probldrom_code"].ToString());
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'PROBLDROM_DOC' or reltype = 'PROBLDROM_IMAGE')", pk_3));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Room services and windows for the room are deleted before the room row.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from ccromservice where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from ccwindow where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from protransrel where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The room row is deleted last, inside the same transaction as its dependents.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from probldrom where probld_code = '{0}' and probldrom_code = '{1}'", probld_code, probldrom_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = ActiveDatabase.DatabaseHandler.Commit();
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException de)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
                return false;
            }
            catch (Exception e)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// NodeCode has the form "building-&gt;flat". Rooms in the flat are kept and unlinked.
        /// </summary>
        private static bool DeleteFlat(cNodeType jtNode)
        {
            string idfield = jtNode.NodeCode;
            string objtext = jtNode.NodeName;
            DataRow dr = jtNode.NodeRow;
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPROBLDFLAT") + " (" + objtext + ")", cStartData.JTAppMainName) != "Yes")
            {
                return false;
            }
            string probld_code = "";
            string probldflat_code = "";
            if (idfield.Contains("->"))
            {
                probld_code = idfield.Substring(0, idfield.IndexOf("->"));
                probldflat_code = idfield.Substring(idfield.IndexOf("->") + 2);
            }
            if (string.IsNullOrEmpty(probld_code) || string.IsNullOrEmpty(probldflat_code))
            {
                return false;
            }
            probld_code = EscapeSqlText(probld_code);
            probldflat_code = EscapeSqlText(probldflat_code);
            // Only leases block a flat delete. Rooms in the flat are handled further down.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteFlatHavingLeases"), cStartData.JTAppMainName);
                return false;
            }
            string ObjId = HelpClasses.GetDBText(string.Format("select objid from probldflat where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code)).ToString();

            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                string retMess = HelpClasses.RunUpdateCommand(string.Format("update ftadamlist set probldflat_code = null where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t274tiltak set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t119feil set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t160tilstander set uts_objectid = null where uts_objectid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t100jobbplan set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t24jobb_historikk set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t29jobb_spesifikasjon set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from utstyr where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Flat links use "building-flat" as kode_1, taken from the node's row; for
                // example, "B1-F1".
                string pk_2 = EscapeSqlText(dr["probld_code"].ToString() + "-" + dr["probldflat_code"].ToString());
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'PROBLDFLAT_DOC' or reltype = 'PROBLDFLAT_IMAGE')", pk_2));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proorg where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Rooms are not deleted with the flat. Only their flat code is cleared.
                retMess = HelpClasses.RunUpdateCommand(string.Format("update probldrom set probldflat_code = null where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from protransrel where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Flat remarks use table_name "PROBLDFLAT", with the building code in pk_1_value
                // and the flat code in pk_2_value.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from remark where pk_1_value = '{0}' and pk_2_value = '{1}' and table_name = 'PROBLDFLAT'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Facilities are matched on building_code and flat_code, that table's names for
                // the two keys.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from flat_facility where building_code = '{0}' and flat_code = '{1}'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The flat row is deleted last, after its links, remarks and facilities.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from probldflat where probld_code = '{0}' and probldflat_code = '{1}'", probld_code, probldflat_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = ActiveDatabase.DatabaseHandler.Commit();
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException de)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
                return false;
            }
            catch (Exception e)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// NodeCode has the form "building-&gt;zone". Room-to-zone links are removed together with
        /// the zone.
        /// </summary>
        private static bool DeleteZone(cNodeType jtNode)
        {
            string idfield = jtNode.NodeCode;
            string objtext = jtNode.NodeName;
            DataRow dr = jtNode.NodeRow;
            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPROBLDZONE") + " (" + objtext + ")", cStartData.JTAppMainName) != "Yes")
            {
                return false;
            }
            string probld_code = "";
            string probldzone_code = "";
            if (idfield.Contains("->"))
            {
                probld_code = idfield.Substring(0, idfield.IndexOf("->"));
                probldzone_code = idfield.Substring(idfield.IndexOf("->") + 2);
            }
            if (string.IsNullOrEmpty(probld_code) || string.IsNullOrEmpty(probldzone_code))
            {
                return false;
            }
            probld_code = EscapeSqlText(probld_code);
            probldzone_code = EscapeSqlText(probldzone_code);
            // Only leases block a zone delete.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code)) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteZoneHavingLeases"), cStartData.JTAppMainName);
                return false;
            }
            string ObjId = HelpClasses.GetDBText(string.Format("select objid from probldzone where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code)).ToString();

            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                string retMess = HelpClasses.RunUpdateCommand(string.Format("update ftadamlist set probldzone_code = null where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t274tiltak set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t119feil set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t160tilstander set uts_objectid = null where uts_objectid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t100jobbplan set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t24jobb_historikk set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunUpdateCommand(string.Format("update t29jobb_spesifikasjon set objid = null where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from utstyr where objid = {0}", ObjId));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Zone links use "building-zone" as kode_1, taken from the node's row; for
                // example, "B1-Z1".
                string pk_2 = EscapeSqlText(dr["probld_code"].ToString() + "-" + dr["probldzone_code"].ToString());
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'PROBLDZONE_DOC' or reltype = 'PROBLDZONE_IMAGE')", pk_2));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proorg where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // Room-to-zone links for this zone are deleted. The rooms themselves stay.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from proromzone where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from protransrel where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                // The zone row is deleted last, inside the same transaction as its dependents.
                retMess = HelpClasses.RunDeleteCommand(string.Format("delete from probldzone where probld_code = '{0}' and probldzone_code = '{1}'", probld_code, probldzone_code));
                if (retMess != "OK")
                    throw new DatabaseException(retMess);

                retMess = ActiveDatabase.DatabaseHandler.Commit();
                if (retMess != "OK")
                    throw new DatabaseException(retMess);
            }
            catch (DatabaseException de)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(de.DatabaseMessage);
                return false;
            }
            catch (Exception e)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Single quotes are doubled for SQL literals, e.g. O'Hara becomes O''Hara. Null is
        /// returned as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Other characters pass through unchanged. Every caller here places the result between
            // single quotes in the SQL text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A new row counts as changed if its status is included in export. An edited row counts
        /// only when the inclusion flag flips between the old and new status, so a change between
        /// two exported statuses returns false.
        /// </summary>
        private static bool ExportStatusIsChanged(DataRow dr)
        {
            
            {
                // A new row with a blank status returns false without a lookup.
                if (dr.RowState == DataRowState.Added && dr["property_status_code"].ToString().Length > 0)
                {
                    // Any non-zero include_in_export counts as included.
                    int extStat = HelpClasses.GetDBInt(string.Format("select include_in_export from property_status where property_status_code = '{0}'", EscapeSqlText(dr["property_status_code"].ToString())));
                    return (extStat != 0);
                }
                else if (dr.RowState == DataRowState.Modified && dr["property_status_code"].ToString() != dr["property_status_code", DataRowVersion.Original].ToString())
                {
                    bool oldStatus = HelpClasses.GetDBInt(string.Format("select include_in_export from property_status where property_status_code = '{0}'", EscapeSqlText(dr["property_status_code", DataRowVersion.Original].ToString()))) != 0;
                    bool newStatus = HelpClasses.GetDBInt(string.Format("select include_in_export from property_status where property_status_code = '{0}'", EscapeSqlText(dr["property_status_code"].ToString()))) != 0;
                    // For example, an old status with flag 1 and a new one with 0 gives true. A
                    // change from 1 to -1 gives false, because both count as included.
                    return (oldStatus != newStatus);
                }
            }
            // Unchanged and Deleted rows, and edited rows whose status text did not change, fall
            // through to false.
            return false;
        }

        /// <summary>
        /// The owning property's status decides. For a building the lookup goes through its
        /// property. If both codes are given, the property code wins. If both are empty, the result
        /// is false.
        /// </summary>
        private static bool PropertyStatusIsExportStatus(string proCode, string probldCode)
        {
            
            {
                // The property is found by its own code first.
                if (!string.IsNullOrEmpty(proCode))
                {
                    int propertyStatus = HelpClasses.GetDBInt(string.Format("select stat.include_in_export from property_status stat, pro where pro.property_status_code = stat.property_status_code and pro.pro_code = '{0}'", EscapeSqlText(proCode.ToString())));
                    return (propertyStatus != 0);
                }
                else if (!string.IsNullOrEmpty(probldCode))
                {
                    // For a building code, the property is reached through probld.pro_code.
                    int propertyStatus = HelpClasses.GetDBInt(string.Format("select stat.include_in_export from property_status stat, pro, probld where pro.property_status_code = stat.property_status_code and pro.pro_code = probld.pro_code and probld.probld_code = '{0}'", EscapeSqlText(probldCode.ToString())));
                    return (propertyStatus != 0);
                }
            }
            return false;
        }

        /// <summary>
        /// Every building of the property is pushed, then its floors and zones, all over the same
        /// connection and without recursing further.
        /// </summary>
        private static void UpdateChildInExternalDatabase(HyperDocDatabaseHandler db, string propertyCode)
        {
            // The select returns exactly the columns the "probld" branch reads: pro_code,
            // probld_code and name.
            DataTable dt_buildings = HelpClasses.GetDataTable("select pro_code, probld_code, name from probld where pro_code = '" + EscapeSqlText(propertyCode) + "'");
            if (dt_buildings != null && dt_buildings.Rows.Count > 0)
            {
                foreach (DataRow dr_building in dt_buildings.Rows)
                {
                    // Each child call begins and commits its own transaction on the shared handler
                    // while the property's call is still open. It also catches its own errors, so
                    // one failed building does not stop the loop.
                    Eiendom.UpdateHyperDocDatabaseForArea(db, "probld", dr_building, false);
                    // The floor select returns the columns the "probldfloor" branch reads: the
                    // building code, floor code and description.
                    DataTable dt_floors = HelpClasses.GetDataTable("select probld_code, probldfloor_code, description from probldfloor where probld_code = '" + EscapeSqlText(dr_building["probld_code"].ToString()) + "'");
                    if (dt_floors != null && dt_floors.Rows.Count > 0)
                    {
                        foreach (DataRow dr_floor in dt_floors.Rows)
                        {
                            Eiendom.UpdateHyperDocDatabaseForArea(db, "probldfloor", dr_floor, false);
                        }
                    }
                    // The zone select returns every column the "probldzone" branch reads,
                    // including both area parts.
                    DataTable dt_zones = HelpClasses.GetDataTable("select probld_code, probldfloor_code, probldzone_code, description, s_rom, p_rom from probldzone where probld_code = '" + EscapeSqlText(dr_building["probld_code"].ToString()) + "'");
                    if (dt_zones != null && dt_zones.Rows.Count > 0)
                    {
                        foreach (DataRow dr_zone in dt_zones.Rows)
                        {
                            Eiendom.UpdateHyperDocDatabaseForArea(db, "probldzone", dr_zone, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overload always shows connection errors.
        /// </summary>
        public static void UpdateHyperDocDatabaseForArea(HyperDocDatabaseHandler currentDB, string category, DataRow dr, bool updateChilds)
        {
            UpdateHyperDocDatabaseForArea(currentDB, category, dr, updateChilds, true);
        }
        /// <summary>
        /// A connection passed in is reused. Otherwise a new one is made. Each call opens its own
        /// transaction and commits it, or rolls it back after showing the error. Whether a
        /// connection error is shown depends on "showConnectionError".
        /// </summary>
        public static void UpdateHyperDocDatabaseForArea(HyperDocDatabaseHandler currentDB, string category, DataRow dr, bool updateChilds, bool showConnectionError)
        {
            HyperDocDatabaseHandler hyp_Conn = null;
            // A handler passed in is reused, which is how child updates share the property's
            // connection.
            if (currentDB != null)
                hyp_Conn = currentDB;
            else
                hyp_Conn = new HyperDocDatabaseHandler();
            // When there is no connection nothing is sent; showConnectionError only decides
            // whether the message appears.
            if (hyp_Conn.HyperDocIsConnected)
            {
                // The transaction begins before the category is tested, so an unknown category
                // commits with nothing sent.
                hyp_Conn.BeginTransaction();
                string retMess = "OK";
                try
                {
                    // Custom regions are sent without any export-status check.
                    if (category == "custom_region")
                    {
                        retMess = hyp_Conn.UpdateCustomRegionInHyperDoc(dr["custom_region_code"].ToString(),
                            dr["name"].ToString());
                        if (retMess != "OK")
                            throw new DatabaseException(retMess);
                    }
                    else if (category == "pro")
                    {
                        // Rows whose property status is not included in export are skipped. For a
                        // property, its children are still walked when "updateChilds" is true.
                        if (Eiendom.PropertyStatusIsExportStatus(dr["pro_code"].ToString(), null))
                        {
                            string custom_region_name = null;
                            // With an empty region code, the region name stays null and is sent as
                            // null.
                            string custom_region_code = dr["custom_region_code"].ToString();
                            if (!string.IsNullOrEmpty(custom_region_code))
                            {
                                custom_region_name = HelpClasses.GetDBText("select name from custom_region where custom_region_code = '" + EscapeSqlText(custom_region_code) + "'").ToString();
                            } 
                            retMess = hyp_Conn.UpdatePropertyInHyperDoc(custom_region_code, custom_region_name, dr["pro_code"].ToString(),
                                dr["name"].ToString());
                            if (retMess != "OK")
                                throw new DatabaseException(retMess);
                        }
                        // Save passes its export-flip flag as updateChilds. Only a change of
                        // export inclusion therefore makes a property save push its buildings,
                        // floors and zones too.
                        if (updateChilds)
                        {
                            Eiendom.UpdateChildInExternalDatabase(hyp_Conn, dr["pro_code"].ToString());
                        }
                    }
                    else if (category == "probld")
                    {
                        // A building is checked through the pro_code in its own row.
                        if (Eiendom.PropertyStatusIsExportStatus(dr["pro_code"].ToString(), null))
                        {
                            string pro_name = null;
                            string pro_code = dr["pro_code"].ToString();
                            if (!string.IsNullOrEmpty(pro_code))
                            {
                                // The property name is looked up only when the building row names
                                // a property; otherwise null is sent.
                                pro_name = HelpClasses.GetDBText("select name from pro where pro_code = '" + EscapeSqlText(pro_code) + "'").ToString();
                            }
                            retMess = hyp_Conn.UpdateBuildingInHyperDoc(pro_code, pro_name, dr["probld_code"].ToString(),
                                dr["name"].ToString());
                            if (retMess != "OK")
                                throw new DatabaseException(retMess);
                        }
                    }
                    else if (category == "probldfloor")
                    {
                        // Floors and zones are checked through their building's property.
                        if (Eiendom.PropertyStatusIsExportStatus(null, dr["probld_code"].ToString()))
                        {
                            string building_name = null;
                            string building_code = dr["probld_code"].ToString();
                            if (!string.IsNullOrEmpty(building_code))
                            {
                                building_name = HelpClasses.GetDBText("select name from probld where probld_code = '" + EscapeSqlText(building_code) + "'").ToString();
                            }
                            // The last argument is a "building/floor" path; for example, "B1/2".
                            retMess = hyp_Conn.UpdateFloorInHyperDoc(building_code, building_name, dr["probldfloor_code"].ToString(),
                                dr["description"].ToString(), building_code + "/" + dr["probldfloor_code"].ToString());
                            if (retMess != "OK")
                                throw new DatabaseException(retMess);
                        }
                    }
                    else if (category == "probldzone")
                    {
                        if (Eiendom.PropertyStatusIsExportStatus(null, dr["probld_code"].ToString()))
                        {
                            string floor_name = null;
                            string building_code = dr["probld_code"].ToString();
                            string floor_code = dr["probldfloor_code"].ToString();
                            string zone_code = dr["probldzone_code"].ToString();
                            // Area = p_rom + s_rom, with blanks counted as 0, e.g. 40 + blank =
                            // 40.
                            double Area = 0;
                            if (dr["p_rom"].ToString().Length > 0)
                                Area += Convert.ToDouble(dr["p_rom"]);
                            if (dr["s_rom"].ToString().Length > 0)
                                Area += Convert.ToDouble(dr["s_rom"]);
                            // The floor name is looked up only when the zone has both a building
                            // code and a floor code.
                            if (!string.IsNullOrEmpty(building_code) && !string.IsNullOrEmpty(floor_code))
                            {
                                floor_name = HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + EscapeSqlText(building_code) + "' and probldfloor_code = '" + EscapeSqlText(floor_code) + "'").ToString();
                            }
                            // The zone is sent with its floor path "building/floor" and its own
                            // path "building/zone"; for example, "B1/2" and "B1/Z1".
                            retMess = hyp_Conn.UpdateZoneInHyperDoc(zone_code, building_code + "/" + floor_code, floor_name, zone_code,
                                dr["description"].ToString(), Area, building_code + "/" + zone_code);
                            if (retMess != "OK")
                                throw new DatabaseException(retMess);
                        }
                    } 
                    // The commit covers only this call's statement; any child calls have already
                    // committed their own.
                    hyp_Conn.Commit();
                }
                catch (DatabaseException dbex)
                {
                    // The rollback runs before the message, which is the "HYPERDOCERROR" text
                    // followed by the database message.
                    hyp_Conn.Rollback();
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("HYPERDOCERROR") + dbex.DatabaseMessage);
                }
                catch (Exception exc)
                {
                    hyp_Conn.Rollback();
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("HYPERDOCERROR") + exc.Message);
                }

            }
            else
            {
                // With showConnectionError false, a missing connection passes silently.
                if (showConnectionError)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("HYPERDOCCOULDNOTCONNECT"));
                }
            }
        }

        /// <summary>
        /// This is read once when the type is first used. A later change to the parameter is not
        /// picked up while the program runs.
        /// </summary>
        public static bool UseHyperDocIntegration = cStartData.GetJTParameterBool("UseHyperDocIntegration");
#endregion



    }
}
