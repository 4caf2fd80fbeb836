/*
 * Holds one proground record and its related rows in the shared DataSet ds_object, loads them from
 * the database, writes changes back, and provides static helpers for bulk insert and update, tree
 * root nodes, searches and deletion. The constructor builds the DataSet schema with CreateDataSet.
 * It then either adds an empty Added row for a new record or calls GetData, which fills proground
 * and then, depending on enabled modules, the related tables through the Get* methods. Save works
 * from the pending row states in ds_object, running deletes, then updates, then inserts, and stops
 * at the first failure. The helper and database calls whose results are checked return a status
 * string that is "OK" on success and an error text otherwise.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

using FDVUserMessage;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL.Objektklasser
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    public class GrunnEiendom : cObject
    {
        /// <summary>
        /// Reads the key of the first proground row; the DataRowCollection indexer throws when the
        /// table has no rows, so this needs GetData to have found a row or the constructor to have
        /// added one.
        /// </summary>
        public String ProGroundCode
        {
            get { return ds_object.Tables["proground"].Rows[0]["proground_code"].ToString(); }
        }

        public String ProGroundName
        {
            get { return ds_object.Tables["proground"].Rows[0]["name"].ToString(); }
        }

        /// <summary>
        /// Both branches return the same text, because ToString on a DBNull value gives an empty
        /// string, so a missing url comes back as "".
        /// </summary>
        public String Url
        {
            get
            {
                if (ds_object.Tables["proground"].Rows[0]["url"].ToString().Length > 0)
                {
                    return ds_object.Tables["proground"].Rows[0]["url"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Set only in GetData, to true when the loaded row's imatrikkel column holds "J"; it stays
        /// false for a new record or when no row was found.
        /// </summary>
        private bool b_matrikkel;
        public bool ExistsInMatrikkel
        {
            get { return b_matrikkel; }
        }

        /// <summary>
        /// Holds exactly the 18 columns CreateDataSet adds to proground on top of those from
        /// CreateDataTable: joined or computed values from progroundfields. Save passes this list
        /// to every proground insert, update and delete call.
        /// </summary>
        private List<String> dspfieldsproground = new List<String>() { "kommunenr", "gardsnr", "bruksnr", "balanseverdi", "gateadresse", "tinglyst", "bruksnavn", "etablert_dato", "oppgitt_areal", "beregnet_areal", "areal_kilde", "eiendoms_type_kode", "er_seksjonert", "utgatt", "har_aktive_festegrunner", "har_kulturminne", "tinglyst1", "created_date1" };
        /// <summary>
        /// Plays the same role for proorg, where balanseverdi is computed by proorgsql.
        /// </summary>
        private List<String> dspfieldsproorg = new List<String> { "balanseverdi" };

        /// <summary>
        /// Builds the empty schema of ds_object, one DataTable per related set. Where a table is
        /// created with two names, the second is the database table. Save passes the same pairing
        /// to the HelpClasses write calls, so two DataTables can share one database table, for
        /// example protranss and protransk both drawing on protrans. The extra columns added here
        /// match the aliases the select statements in this class produce, such as ka and acc_bta
        /// from GetBuildings or tinglystdsp from GetBruksretter.
        /// </summary>
        private void CreateDataSet()
        {
            ds_object = new DataSet();

            ds_object.Tables.Add(HelpClasses.CreateDataTable("proground"));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("kommunenr", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("gardsnr", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("bruksnr", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("balanseverdi", typeof(Double)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("gateadresse", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("tinglyst", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("bruksnavn", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("etablert_dato", typeof(DateTime)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("oppgitt_areal", typeof(Double)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("beregnet_areal", typeof(Double)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("areal_kilde", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("eiendoms_type_kode", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("er_seksjonert", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("utgatt", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("har_aktive_festegrunner", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("har_kulturminne", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("tinglyst1", typeof(String)));
            ds_object.Tables["proground"].Columns.Add(new DataColumn("created_date1", typeof(DateTime)));

            // balanseverdi here is the product that proorgsql computes from the group's kvmpris
            // and the org area.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("proorg"));
            ds_object.Tables["proorg"].Columns.Add(new DataColumn("balanseverdi", typeof(Double)));

            // Sales rows (kjop_salg 'S') go to protranss and purchases ('K') to protransk;
            // GetTransactions fills both.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("protranss", "protrans"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("protransk", "protrans"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("t278utvikling_eiendom"));
            ds_object.Tables["t278utvikling_eiendom"].Columns.Add(new DataColumn("name", typeof(String)));
            ds_object.Tables["t278utvikling_eiendom"].Columns.Add(new DataColumn("date_created", typeof(DateTime)));
            ds_object.Tables["t278utvikling_eiendom"].Columns.Add(new DataColumn("casetype_n", typeof(String)));
            ds_object.Tables["t278utvikling_eiendom"].Columns.Add(new DataColumn("casestatus_n", typeof(String)));
            ds_object.Tables["t278utvikling_eiendom"].Columns.Add(new DataColumn("nyimatr", typeof(String)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("pro"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("proproground"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("remark"));

            // t276bruksrett_proground and t282bruksrett_rel_proground get identical extra columns
            // because GetBruksretter fills them with two queries that have the same select list.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("t276bruksrett_proground", "t276bruksrett"));
            ds_object.Tables["t276bruksrett_proground"].Columns.Add(new DataColumn("prorettighet_id", typeof(Int32)));
            ds_object.Tables["t276bruksrett_proground"].Columns.Add(new DataColumn("merknad", typeof(String)));
            ds_object.Tables["t276bruksrett_proground"].Columns.Add(new DataColumn("tinglyst_dato", typeof(DateTime)));
            ds_object.Tables["t276bruksrett_proground"].Columns.Add(new DataColumn("bruksrettype", typeof(String)));
            ds_object.Tables["t276bruksrett_proground"].Columns.Add(new DataColumn("forvalternavn", typeof(String)));
            ds_object.Tables["t276bruksrett_proground"].Columns.Add(new DataColumn("tinglystdsp", typeof(String)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("t282bruksrett_rel_proground", "t282bruksrett_rel"));
            ds_object.Tables["t282bruksrett_rel_proground"].Columns.Add(new DataColumn("prorettighet_id", typeof(Int32)));
            ds_object.Tables["t282bruksrett_rel_proground"].Columns.Add(new DataColumn("merknad", typeof(String)));
            ds_object.Tables["t282bruksrett_rel_proground"].Columns.Add(new DataColumn("tinglyst_dato", typeof(DateTime)));
            ds_object.Tables["t282bruksrett_rel_proground"].Columns.Add(new DataColumn("bruksrettype", typeof(String)));
            ds_object.Tables["t282bruksrett_rel_proground"].Columns.Add(new DataColumn("forvalternavn", typeof(String)));
            ds_object.Tables["t282bruksrett_rel_proground"].Columns.Add(new DataColumn("tinglystdsp", typeof(String)));

            // image is not read from the database; GetBldImages fills it per row after
            // GetBuildings, either with a scaled thumbnail or with HelpClasses.DefaultImage().
            ds_object.Tables.Add(HelpClasses.CreateDataTable("probld"));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("image", typeof(Byte[])));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("probldgrp", typeof(String)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("forvalternavn", typeof(String)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("ka", typeof(Double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_bta", typeof(Double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_nta", typeof(Double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_p_rom", typeof(Double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_s_rom", typeof(Double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_ka", typeof(Double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_bra", typeof(Double)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("lealease"));
            // proground_code is not a lealease column; GetContracts selects it as a literal so
            // every lease row carries the code it was loaded for.
            ds_object.Tables["lealease"].Columns.Add(new DataColumn("proground_code", typeof(String)));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_tekst_i", "objekt_rel_tekst"));
            ds_object.Tables["objekt_rel_tekst_i"].Columns.Add(new DataColumn("dok_tittel", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_i"].Columns.Add(new DataColumn("image_id", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_i"].Columns.Add(new DataColumn("image", typeof(byte[])));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_tekst_d", "objekt_rel_tekst"));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_ref", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("rev", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_tittel", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_type", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("dok_filnavn", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("doc_id", typeof(String)));
            ds_object.Tables["objekt_rel_tekst_d"].Columns.Add(new DataColumn("icon", typeof(byte[])));
        }

        /// <summary>
        /// Prepares new proorg rows before they are inserted. A missing proorg_id gets the next
        /// PROORG__PROORG_ID sequence value. A missing proground_code is taken from ProGroundCode.
        /// Save calls this only after inserting the proground row, and in the same Added block it
        /// first assigns any missing proground code, so the code copied here is already final.
        /// </summary>
        private String SaveNewProOrg()
        {
            foreach (DataRow dr in ds_object.Tables["proorg"].Rows)
            {
                if (dr.RowState == DataRowState.Added)
                {
                    if (dr["proorg_id"].ToString().Length == 0) dr["proorg_id"] = HelpClasses.NextSequenceId("PROORG__PROORG_ID");
                    if (dr["proground_code"].ToString().Length == 0) dr["proground_code"] = ProGroundCode;
                }
            }

            return HelpClasses.InsertIntoTable(ds_object, "proorg", "proorg", new List<String> { "proorg_id" }, dspfieldsproorg);
        }

        /// <summary>
        /// Writes every pending change in ds_object and returns "OK" or the first error text. The
        /// three phases follow DataSet.HasChanges by row state. Deletes come first, related tables
        /// before proground and remark. Then modified rows get their audit columns and are updated.
        /// Finally the proground row is inserted before proorg, document and remark rows, which
        /// carry its code. Each failing call throws, so later steps are skipped. After all writes,
        /// proorg is reloaded and the recorded hierarchy changes are applied.
        /// </summary>
        public override String Save()
        {
            String s_errmessage = "OK";

            try
            {
                // Refuses the whole save unless the privilege check for "Update" returns "OK",
                // even when the pending changes are only inserts or deletes.
                s_errmessage = CheckPrivilegies("Update");
                if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                // Starts as null and is passed by ref to ObjektHierarki.AddChangedDVObjects before
                // each proground or remark write, tagged "D", "U" or "I". It is handed to
                // UpdateChangedObjects at the end only if something was recorded.
                Object b_changeObjectCollection = null;

                // The DeleteFromTable calls here cover the document links, proorg, both right
                // tables, proground and remark, in that order. Each key list names the columns
                // that identify a row in its database table, for example equip_objectid plus relnr
                // for t276bruksrett.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "objekt_rel_tekst_i", "objekt_rel_tekst", null, new List<String> { "dok_tittel", "image_id", "image" });
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "objekt_rel_tekst_d", "objekt_rel_tekst", null, new List<String> { "dok_ref", "rev", "dok_tittel", "dok_type", "dok_filnavn", "doc_id", "icon", "external_url" });
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "proorg", "proorg", new List<String> { "proorg_id" }, dspfieldsproorg);
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "t276bruksrett_proground", "t276bruksrett", new List<String> { "equip_objectid", "relnr" });
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "t282bruksrett_rel_proground", "t282bruksrett_rel", new List<String> { "objid", "relnr" });
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    ObjektHierarki.AddChangedDVObjects(ref b_changeObjectCollection, "proground", ds_object, "D");
                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "proground", "proground", new List<String> { "proground_code" }, dspfieldsproground);
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    ObjektHierarki.AddChangedDVObjects(ref b_changeObjectCollection, "remark", ds_object, "D");
                    s_errmessage = HelpClasses.DeleteFromTable(ds_object, "remark");
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);
                }

                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Only proground rows whose state is Modified get modified_by and
                    // modified_date. Setting these values on a row that is still Unchanged would
                    // change its state, so the state test keeps untouched rows out of the update.
                    foreach (DataRow dr in ds_object.Tables["proground"].Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["modified_by"] = cStartData.JTUser;
                            dr["modified_date"] = DateTime.Now;
                        }
                    }

                    ObjektHierarki.AddChangedDVObjects(ref b_changeObjectCollection, "proground", ds_object, "U");
                    s_errmessage = HelpClasses.UpdateTable(ds_object, "proground", "proground", new List<String> { "proground_code" }, dspfieldsproground);
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    // proorg is updated inside the Modified branch because HasChanges is evaluated
                    // for the whole DataSet, so a modified proorg row alone is enough to enter it.
                    s_errmessage = HelpClasses.UpdateTable(ds_object, "proorg", "proorg", new List<String> { "proorg_id" }, dspfieldsproorg);
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    // Remark rows get the same audit stamp, and EndEdit closes any pending edit on
                    // each stamped row before UpdateTable reads it.
                    foreach (DataRow dr in ds_object.Tables["remark"].Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["modified_by"] = cStartData.JTUser;
                            dr["modified_date"] = DateTime.Now;
                            dr.EndEdit();
                        }
                    }

                    s_errmessage = HelpClasses.UpdateTable(ds_object, "remark");
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);
                }

                // New proground rows are stamped with created_by and created_date before any key
                // is generated.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    foreach (DataRow dr in ds_object.Tables["proground"].Rows)
                    {
                        if (dr.RowState == DataRowState.Added)
                        {
                            dr["created_by"] = cStartData.JTUser;
                            dr["created_date"] = DateTime.Now;
                        }
                    }

                    // A code is generated only when the new row has none. It needs komm, gnr and
                    // bnr; without them the save aborts with the message below. A row that arrives
                    // with its own code keeps its objid, or gets a new one after this block when
                    // it has none.
                    if (ds_object.Tables["proground"].Rows[0]["proground_code"].ToString().Length == 0)
                    {
                        // The three-field check runs in both code modes. With AUT_GRUNNEIENDOM set
                        // to "true", the code comes from the PROGROUND__PROGROUND_CODE sequence.
                        // Otherwise it is composed as komm-gnr/bnr/snr/fnr, with blank snr or fnr
                        // written as 0. Example: komm "1234 ", gnr "12", bnr "5", snr empty, fnr
                        // "2" gives "1234-12/5/0/2". Only komm, gnr and bnr are trimmed.
                        if (ds_object.Tables["proground"].Rows[0]["komm"].ToString().Length > 0 &&
                            ds_object.Tables["proground"].Rows[0]["gnr"].ToString().Length > 0 &&
                            ds_object.Tables["proground"].Rows[0]["bnr"].ToString().Length > 0)
                        {
                            if (cStartData.GetJTParameter("AUT_GRUNNEIENDOM") == "true")
                            {
                                ds_object.Tables["proground"].Rows[0]["proground_code"] = HelpClasses.NextSequenceId("PROGROUND__PROGROUND_CODE");
                            }
                            else
                            {
                                String coductval = ds_object.Tables["proground"].Rows[0]["komm"].ToString().Trim() +
                                        "-" +
                                        ds_object.Tables["proground"].Rows[0]["gnr"].ToString().Trim() +
                                        "/" +
                                        ds_object.Tables["proground"].Rows[0]["bnr"].ToString().Trim() +
                                        "/" +
                                        (ds_object.Tables["proground"].Rows[0]["snr"].ToString().Length > 0 ? ds_object.Tables["proground"].Rows[0]["snr"].ToString() : "0") +
                                        "/" +
                                        (ds_object.Tables["proground"].Rows[0]["fnr"].ToString().Length > 0 ? ds_object.Tables["proground"].Rows[0]["fnr"].ToString() : "0");

                                ds_object.Tables["proground"].Rows[0]["proground_code"] = coductval;
                            }
                        }
                        else
                        {
                            throw new DatabaseException("Kommune, gårds- og bruksnummer må være utfylt for å registrere ny grunneiendom.");
                        }


                        ds_object.Tables["proground"].Rows[0]["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                    }

                    if (ds_object.Tables["proground"].Rows[0]["objid"].ToString().Length == 0)
                        ds_object.Tables["proground"].Rows[0]["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");

                    // The change is recorded as an insert before InsertIntoTable writes the row.
                    // The proground row must exist before proorg, document links and remarks that
                    // use its code are written below.
                    ObjektHierarki.AddChangedDVObjects(ref b_changeObjectCollection, "proground", ds_object, "I");
                    s_errmessage = HelpClasses.InsertIntoTable(ds_object, "proground", "proground", new List<String> { "proground_code" }, dspfieldsproground);
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    s_errmessage = SaveNewProOrg();
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    // Document and image link rows are inserted with no key list, so their
                    // identifying values must already be set on the rows.
                    s_errmessage = HelpClasses.InsertIntoTable(ds_object, "objekt_rel_tekst_i", "objekt_rel_tekst", null, new List<String> { "dok_tittel", "image_id", "image" });
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    s_errmessage = HelpClasses.InsertIntoTable(ds_object, "objekt_rel_tekst_d", "objekt_rel_tekst", null, new List<String> { "dok_ref", "rev", "dok_tittel", "dok_type", "dok_filnavn", "doc_id", "icon", "external_url" });
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);

                    // Each new remark gets remark_id from remark_id_seq through the database
                    // handler's ref parameter, which starts at -1. It is tied to this record
                    // through table_name "PROGROUND" and pk_1_value. GetData and DeleteObject
                    // select remarks by the same pair.
                    foreach (DataRow dr in ds_object.Tables["remark"].Rows)
                    {
                        if (dr.RowState == DataRowState.Added)
                        {
                            Int32 nextID = -1;
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref nextID, "remark_id_seq");
                            dr["remark_id"] = nextID;
                            dr["table_name"] = "PROGROUND";
                            dr["pk_1_value"] = ds_object.Tables["proground"].Rows[0]["proground_code"];
                            dr["created_date"] = DateTime.Now;
                            dr["created_by"] = cStartData.JTUser;

                            dr.EndEdit();
                        }
                    }

                    s_errmessage = HelpClasses.InsertIntoTable(ds_object, "remark");
                    if (s_errmessage != "OK") throw new DatabaseException(s_errmessage);
                }

                // Reloads proorg from the database so ids and the computed balanseverdi reflect
                // what was just written. The returned status is not checked here.
                GetProorg(sobjectid, true);

                if (b_changeObjectCollection != null)
                {
                    ObjektHierarki t = new ObjektHierarki();
                    t.UpdateChangedObjects(b_changeObjectCollection);
                }
            }
            catch (DatabaseException e)
            {
                s_errmessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            return s_errmessage;
        }

        /// <summary>
        /// DataTable.Clear removes the rows but keeps the columns, so the object can be refilled by
        /// GetData without rebuilding the schema.
        /// </summary>
        public void ClearDataset()
        {
            ds_object.Tables["objekt_rel_tekst_d"].Clear();
            ds_object.Tables["objekt_rel_tekst_i"].Clear();
            ds_object.Tables["lealease"].Clear();
            ds_object.Tables["probld"].Clear();
            ds_object.Tables["proproground"].Clear();
            ds_object.Tables["proground"].Clear();
            ds_object.Tables["t276bruksrett_proground"].Clear();
            ds_object.Tables["t282bruksrett_rel_proground"].Clear();
            ds_object.Tables["remark"].Clear();
        }

        /// <summary>
        /// Replaces each building row's image with a JPEG at half the stored thumbnail's width and
        /// height. Rows without image_id get HelpClasses.DefaultImage(). Example: a 200x150
        /// thumbnail becomes 100x75, using (int) truncation, so 201 becomes 100. A thumbnail 1
        /// pixel wide gives width 0, which the Bitmap constructor rejects with an exception.
        /// GetBuildings then returns that exception's message.
        /// </summary>
        public void GetBldImages()
        {
            String thumb_image_id = "0";

            foreach (DataRow dr in ds_object.Tables["probld"].Rows)
            {
                if (dr["image_id"].ToString().Length > 0)
                {
                    thumb_image_id = dr["image_id"].ToString();
                    System.Drawing.Image orgimage = cImages.GetThbForListFromDB(DatabaseManager.ActiveDatabase.DatabaseHandler, thumb_image_id);
                    int width = orgimage.Width;
                    int height = orgimage.Height;

                    int new_width = (int)(width * 0.50);
                    int new_height = (int)(height * 0.50);

                    System.Drawing.Bitmap newBitMap = new System.Drawing.Bitmap(new_width, new_height);
                    System.Drawing.Graphics newGraphic = System.Drawing.Graphics.FromImage(newBitMap);

                    // HighQualityBicubic sets how DrawImage samples the source while shrinking it
                    // into the smaller bitmap.
                    newGraphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    newGraphic.DrawImage(orgimage, 0, 0, new_width, new_height);
                    newGraphic.Dispose();

                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    // The bitmap is encoded to JPEG bytes because the image column is typed Byte[]
                    // in CreateDataSet.
                    newBitMap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                    dr["image"] = ms.ToArray();
                }
                else
                {
                    dr["image"] = HelpClasses.DefaultImage();
                }
            }
        }

        /// <summary>
        /// Fills probld with the record's own buildings plus buildings from matrikkel_bygg that
        /// match its komm, gnr and bnr, and returns "OK" or an error text. b_refresh clears the
        /// table first. When rows arrive, images are built and AcceptChanges marks them Unchanged,
        /// so the image assignments are not seen as pending edits by Save.
        /// </summary>
        public String GetBuildings(String proground_code, Boolean b_refresh)
        {
            String sqltxt = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["probld"].Clear();
                }

                // ka is bta minus nta and bra is p_rom plus s_rom, computed in SQL. For example,
                // bta 500 and nta 420 give ka 80. If either operand is null the SQL result is
                // null. The acc_* columns come from database functions per building code. Group
                // and manager names are shown as description followed by the code in parentheses.
                String SQLText = "select probld.probld_code, probld.name, probld.address_1, probld.built_year, probld.bta, probld.nta, probld.bya, probld.p_rom, probld.s_rom, probld.bta - probld.nta as ka, probld.p_rom + probld.s_rom as bra, probld.estimated_area, get_acc_bta_for_building(probld.probld_code) as acc_bta, get_acc_nta_for_building(probld.probld_code) as acc_nta, get_acc_p_rom_for_building(probld.probld_code) as acc_p_rom, get_acc_s_rom_for_building(probld.probld_code) as acc_s_rom, get_acc_ka_for_building(probld.probld_code) as acc_ka, get_acc_bra_for_building(probld.probld_code) as acc_bra, probld.ground_area, " +
                                      "(select description || ' (' || probldgrp_code || ')' from probldgrp where probldgrp_code = probld.probldgrp_code) as probldgrp, (select beskrivelse || ' (' || kode || ')' from forvaltere where kode = probld.forvalter) as forvalternavn, probld.probld_status, probld.opprettet_av, probld.opprettet_dato, probld.endret_av, probld.endret_dato from probld where proground_code = '" + QuoteSql(proground_code) + "' ";

                // The second branch lists registry buildings under their bygningsnr with the fixed
                // name 'Bygning fra matrikkel' and nulls for the area columns. The not exists
                // clause drops any registry building whose number is already a probld_code on this
                // record, so it is not listed twice.
                SQLText += "union select matrikkel_bygg.bygningsnr as probld_code, 'Bygning fra matrikkel' as name, matrikkel_bygg.b_adresse as address_1, matrikkel_bygg.byggeaar as built_year, null as bta, null as nta, null as bya, null as p_rom, null as s_rom, null as ka, null as bra, null as acc_bta, null as acc_nta, null as acc_p_rom, null as acc_s_rom, null as acc_ka, null as acc_bra, null as estimated_area, null as ground_area, matrikkel_bygg.bygningstype as probldgrp, null as forvalternavn, matrikkel_bygg.byggstatus as probld_status, " +
                                "null as opprettet_av, null as opprettet_dato, null as endret_av, null as endret_dato from matrikkel_bygg inner join proground on matrikkel_bygg.kommunenr = proground.komm and matrikkel_bygg.gardsnr = proground.gnr and matrikkel_bygg.bruksnr = proground.bnr where proground.proground_code = '" + QuoteSql(proground_code) + "' " +
                                "and not exists (select null from probld where probld.probld_code = matrikkel_bygg.bygningsnr and probld.proground_code = proground.proground_code)";

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "probld", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
                else
                {
                    if (ds_object.Tables["probld"].Rows.Count > 0)
                    {
                        GetBldImages();
                        ds_object.Tables["probld"].AcceptChanges();
                    }
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sqltxt = e.Message;
            }
            return sqltxt;
        }

        /// <summary>
        /// Loads the transactions linked through protransrel into the two tables split by
        /// kjop_salg. The sales query runs first and any failure throws before the purchase query.
        /// b_refresh clears both tables first, while GetData passes false.
        /// </summary>
        public String GetTransactions(String proground_code, Boolean b_refresh)
        {
            String sqltxt = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["protranss"].Clear();
                    ds_object.Tables["protransk"].Clear();
                }

                String SQLText = "";

                SQLText = "select * from protrans where kjop_salg = 'S' and protrans_id in (select protrans_id from protransrel where proground_code = '" + QuoteSql(proground_code) + "')";
                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "protranss", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }

                SQLText = "select * from protrans where kjop_salg = 'K' and protrans_id in (select protrans_id from protransrel where proground_code = '" + QuoteSql(proground_code) + "')";
                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "protransk", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sqltxt = e.Message;
            }
            return sqltxt;
        }

        /// <summary>
        /// Loads the leases linked to the record through leasepro. The code is selected as a
        /// literal column so each lease row carries it. Returns "OK" or the error text.
        /// </summary>
        public String GetContracts(String proground_code, Boolean b_refresh)
        {
            String sqltxt = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["lealease"].Clear();
                }

                String SQLText = "select lealease.*, '" + QuoteSql(proground_code) + "' proground_code from lealease where ('validlease' = 'validlease') and lealease_id in (select lealease_id from leasepro where proground_code = '" + QuoteSql(proground_code) + "')";

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "lealease", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sqltxt = e.Message;
            }
            return sqltxt;
        }

        /// <summary>
        /// A select list with no from clause: GetData and RootNodes append the from and the left
        /// join to ground_property_matrikkel themselves. balanseverdi is nvl(kvmpris,0) times
        /// nvl(property_area,0), for example 1000 times 250 giving 250000. It is null when no
        /// progroundgroup row matches. tinglyst becomes 'J' or 'N' from tinglyst_eier. The
        /// registry's tinglyst and created_date are aliased tinglyst1 and created_date1 so they do
        /// not collide with those names from proground.*.
        /// </summary>
        public static String progroundfields = "select proground.*, " +
                                                "(select " + isyDBC.isyNvl("kvmpris", "0") + "*" + isyDBC.isyNvl("proground.property_area", "0") + " from progroundgroup where progroundgroup_code = proground.progroundgroup_code) balanseverdi, " +
                                                "(select min(address_1) from probld where probld.proground_code = proground.proground_code) gateadresse, " +
                                                "case when proground.tinglyst_eier is not null then 'J' else 'N' end tinglyst, " +
                                                "ground_property_matrikkel.bruksnavn, " +
                                                "ground_property_matrikkel.etablert_dato, " +
                                                "ground_property_matrikkel.oppgitt_areal, " +
                                                "ground_property_matrikkel.beregnet_areal, " +
                                                "ground_property_matrikkel.areal_kilde, " +
                                                "ground_property_matrikkel.eiendoms_type_kode, " +
                                                "ground_property_matrikkel.er_seksjonert, " +
                                                "ground_property_matrikkel.utgatt, " +
                                                "ground_property_matrikkel.har_aktive_festegrunner, " +
                                                "ground_property_matrikkel.har_kulturminne, " +
                                                "ground_property_matrikkel.tinglyst as tinglyst1, " +
                                                "ground_property_matrikkel.created_date as created_date1" ;

        /// <summary>
        /// Computes proorg balanseverdi the same way, but from proorg.area and the group whose code
        /// equals proorg.orgtype; callers append the where clause.
        /// </summary>
        public static String proorgsql = "select proorg.*, (select " + isyDBC.isyNvl("kvmpris", "0") + "*" + isyDBC.isyNvl("proorg.area", "0") + " from progroundgroup where progroundgroup_code = proorg.orgtype) balanseverdi from proorg";

        /// <summary>
        /// Loads the proorg rows whose proground_code matches and returns "OK" or the error text.
        /// GetData and Save call it with b_refresh true so earlier rows are cleared first.
        /// </summary>
        public String GetProorg(String proground_code, Boolean b_refresh)
        {
            String sqltxt = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["proorg"].Clear();
                }

                String SQLText = proorgsql + " where proground_code = '" + QuoteSql(proground_code) + "'";

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "proorg", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sqltxt = e.Message;
            }
            return sqltxt;
        }

        /// <summary>
        /// Loads rights from prorettighet through two link tables. t276bruksrett joins on
        /// equip_objectid and t282bruksrett_rel joins on objid, the same columns Save uses as keys
        /// when deleting. The type description column is chosen by appending cStartData.LangSuffix
        /// to beskrivelse_. tinglyst 'J' is shown as 'Ja' and anything else as 'Nei'.
        /// </summary>
        public String GetBruksretter(String proground_code, Boolean b_refresh)
        {
            String sqltxt = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["t276bruksrett_proground"].Clear();
                    ds_object.Tables["t282bruksrett_rel_proground"].Clear();
                }

                String SQLText = "select prorettighet.prorettighet_id, prorettighet.merknad, prorettighet.tinglyst_dato, (select beskrivelse_" + cStartData.LangSuffix +
                                 " from t275bruksrett_type where t275bruksrett_type.kode = prorettighet.bruksrett_type) bruksrettype, " +
                                 "(select forvaltere.beskrivelse from forvaltere where forvaltere.kode = prorettighet.forvalter) forvalternavn, " +
                                 "case when prorettighet.tinglyst = 'J' then 'Ja' else 'Nei' end tinglystdsp, " +
                                 "t276bruksrett.* from prorettighet inner join t276bruksrett on prorettighet.prorettighet_id = t276bruksrett.equip_objectid where t276bruksrett.proground_code = '" + QuoteSql(proground_code) + "'";

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "t276bruksrett_proground", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }

                SQLText = "select prorettighet.prorettighet_id, prorettighet.merknad, prorettighet.tinglyst_dato, (select beskrivelse_" + cStartData.LangSuffix +
                          " from t275bruksrett_type where t275bruksrett_type.kode = prorettighet.bruksrett_type) bruksrettype, " +
                          "(select forvaltere.beskrivelse from forvaltere where forvaltere.kode = prorettighet.forvalter) forvalternavn, " +
                          "case when prorettighet.tinglyst = 'J' then 'Ja' else 'Nei' end tinglystdsp, " +
                          "t282bruksrett_rel.* from prorettighet inner join t282bruksrett_rel on prorettighet.prorettighet_id = t282bruksrett_rel.objid where t282bruksrett_rel.proground_code = '" + QuoteSql(proground_code) + "'";

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "t282bruksrett_rel_proground", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sqltxt = e.Message;
            }
            return sqltxt;
        }

        /// <summary>
        /// Loads development cases linked to the record with their names and language-specific type
        /// and status texts. nyimatr is 'Ja' when matrikkel_grunn has at least one row for the
        /// case's ny_gnr and ny_bnr under the kommunenr fixed in the query, and 'Nei' otherwise.
        /// </summary>
        public String GetDevCase(String proground_code, Boolean b_refresh)
        {
            String sqltxt = "OK";
            try
            {
                if (b_refresh)
                {
                    ds_object.Tables["t278utvikling_eiendom"].Clear();
                }

                String SQLText = "select t278utvikling_eiendom.*, t277utviklingssak.name, t277utviklingssak.date_created, (select t280utviklingssakart.beskrivelse_" + cStartData.LangSuffix +
                                 " from t280utviklingssakart where t280utviklingssakart.saksart = t277utviklingssak.casetype) casetype_n, " +
                                 "(select t281utviklingsstatus.beskrivelse_" + cStartData.LangSuffix + " from t281utviklingsstatus where t281utviklingsstatus.saksart = t277utviklingssak.casetype and t281utviklingsstatus.kode = t277utviklingssak.casestatus) casestatus_n, " +
                                 "case when (select count(*) from matrikkel_grunn where matrikkel_grunn.kommunenr = '0301' and matrikkel_grunn.gardsnr = t278utvikling_eiendom.ny_gnr and matrikkel_grunn.bruksnr = t278utvikling_eiendom.ny_bnr) > 0 then 'Ja' else 'Nei' end nyimatr " +
                                 "from t278utvikling_eiendom inner join t277utviklingssak on t278utvikling_eiendom.t277utviklingssak_id = t277utviklingssak.t277utviklingssak_id where t278utvikling_eiendom.proground_code = '" + QuoteSql(proground_code) + "'";

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "t278utvikling_eiendom", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sqltxt = e.Message;
            }
            return sqltxt;
        }

        /// <summary>
        /// Loads the record for proground_code and, when it exists, its related sets. Errors are
        /// shown to the user through cUserMessage instead of being returned. The main query
        /// left-joins the registry on komm, gnr, bnr and on snr and fnr with null treated as 0, all
        /// converted with to_number. A proground row therefore loads even without a registry match.
        /// </summary>
        public void GetData(String proground_code)
        {
            String sqltxt = "OK";
            try
            {
                sqltxt = CheckPrivilegies("Select");
                if (sqltxt != "OK") throw new DatabaseException(sqltxt);

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "proground", progroundfields +
                                      " from proground left join ground_property_matrikkel on " +
                                      "to_number(proground.komm) = ground_property_matrikkel.kommune_nr and " +
                                      "to_number(proground.gnr) = ground_property_matrikkel.gards_nr and " +
                                      "to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and " +
                                      "to_number(" + isyDBC.isyNvl("proground.snr", "0") + ") = ground_property_matrikkel.seksjons_nr and " +
                                      "to_number(" + isyDBC.isyNvl("proground.fnr", "0") + ") = ground_property_matrikkel.feste_nr " + 
                                      "where proground.proground_code = '" + QuoteSql(proground_code) + "'");
                if (sqltxt != "OK") throw new DatabaseException(sqltxt);

                if (ds_object.Tables["proground"].Rows.Count > 0)
                {
                    // sobjectid and _objectuserpriv are set only after a row is found. Save later
                    // reloads proorg with sobjectid, and the privilege text is computed from the
                    // loaded row.
                    b_matrikkel = ds_object.Tables["proground"].Rows[0]["imatrikkel"].ToString() == "J";

                    sobjectid = proground_code;

                    _objectuserpriv = HelpClasses.CheckValidPrivilegies("GRUNNEIENDOMMER", "proground", ds_object.Tables["proground"].Rows[0]);

                    sqltxt = GetProorg(proground_code, true);

                    // proproground and remarks are always loaded. Remarks are sorted newest first
                    // by modified_date, falling back to created_date when it is null.
                    sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "proproground", "select * from proproground where proground_code = '" + QuoteSql(proground_code) + "'");
                    if (sqltxt != "OK") throw new DatabaseException(sqltxt);


                    String SQLText = "select * from remark where table_name = 'PROGROUND' and pk_1_value = '" + QuoteSql(proground_code) + "' order by nvl(modified_date, created_date) desc";
                    sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "remark", SQLText);
                    if (sqltxt != "OK") throw new DatabaseException(sqltxt);

                    // Each related set is loaded only when its module is enabled in cStartData,
                    // except buildings, which are always loaded. These helpers catch their own
                    // errors and only return a status.
                    if (cStartData.CheckModule("BRUKSRETTER"))
                    {
                        sqltxt = GetBruksretter(proground_code, false);
                    }

                    if (cStartData.CheckModule("UTVIKLSAK"))
                    {
                        sqltxt = GetDevCase(proground_code, false);
                    }

                    if (cStartData.CheckModule("KJOPSALG"))
                    {
                        sqltxt = GetTransactions(proground_code, false);
                    }

                    // Bygninger
                    sqltxt = GetBuildings(proground_code, false);

                    if (cStartData.CheckModule("UTLEIE"))
                    {
                        sqltxt = GetContracts(proground_code, false);
                    }

                    if (cStartData.CheckModule("MEDIA"))
                    {
                        // Image links are objekt_rel_tekst rows with reltype 'PROGROUND_IMAGE'
                        // whose kode_2 equals the document objectid converted to text.
                        // HelpClasses.GetImages then fills the image column.
                        sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "objekt_rel_tekst_i", "select objekt_rel_tekst.kode_1, objekt_rel_tekst.kode_2, objekt_rel_tekst.reltype, t110dok_dokument.dok_tittel, t110dok_dokument.image_id from objekt_rel_tekst, t110dok_dokument where objekt_rel_tekst.kode_2 = " + isyDBC.isyNumberToString("t110dok_dokument.objectid") + " and objekt_rel_tekst.kode_1 = '" + QuoteSql(proground_code) + "' and objekt_rel_tekst.reltype = 'PROGROUND_IMAGE'");
                        if (sqltxt != "OK")
                        {
                            throw new DatabaseException(sqltxt);
                        }
                        else
                        {
                            HelpClasses.GetImages(ref ds_object, "objekt_rel_tekst_i");
                        }
                    }

                    if (cStartData.CheckModule("DOKUMENT"))
                    {
                        // Document links use reltype 'PROGROUND_DOC' with the same kode_2 match.
                        // GetDocIcons fills the icon column after a successful load.
                        sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "objekt_rel_tekst_d", "select objekt_rel_tekst.kode_1, objekt_rel_tekst.kode_2, objekt_rel_tekst.reltype, t110dok_dokument.dok_ref, t110dok_dokument.rev, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, t110dok_dokument.doc_id, t110dok_dokument.external_url from objekt_rel_tekst, t110dok_dokument where objekt_rel_tekst.kode_2 = " + isyDBC.isyNumberToString("t110dok_dokument.objectid") + " and objekt_rel_tekst.kode_1 = '" + QuoteSql(proground_code) + "' and objekt_rel_tekst.reltype = 'PROGROUND_DOC'");
                        if (sqltxt != "OK")
                        {
                            throw new DatabaseException(sqltxt);
                        }
                        else
                        {
                            HelpClasses.GetDocIcons(ref ds_object, "objekt_rel_tekst_d");
                        }
                    }
                }
                else
                {
                    // No matching row leaves the tables empty and sets the object privilege to
                    // "Ingen".
                    _objectuserpriv = "Ingen";
                }
                
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// neededmodulepriv and s_objecttablename are set before any privilege check, and
        /// CreateDataSet must run before either branch touches ds_object. An sevent starting with
        /// "New" first requires the "Insert" privilege. It then adds one empty row whose Added
        /// state makes Save insert it. Any other event with a node loads that node's NodeCode. With
        /// a null node and no "New" event, the DataSet stays empty.
        /// </summary>
        public GrunnEiendom(cNodeType jtnode, String sevent)
            : base()
        {
            neededmodulepriv = "GRUNNEIENDOMMER";

            try
            {
                s_objecttablename = "proground";

                CreateDataSet();

                if (sevent.StartsWith("New"))
                {
                    String sqltxt;

                    sqltxt = CheckPrivilegies("Insert");
                    if (sqltxt != "OK") throw new DatabaseException(sqltxt);

                    DataRow drow = ds_object.Tables["proground"].NewRow();
                    ds_object.Tables["proground"].Rows.Add(drow);
                    // A new record created under a PROGROUNDGRP node gets that group's code.
                    if (jtnode != null && jtnode.ObjectCategory == "PROGROUNDGRP") drow["progroundgroup_code"] = jtnode.NodeCode;

                    // "NewFromMatrikkel" fills komm, gnr and bnr from the node's NodeRow when
                    // present, otherwise from NodeProperty1 to 3 when NodeProperty1 is non-empty.
                    // It presets the code with snr and fnr as 0. For example, kommunenr "1234",
                    // gardsnr "12" and bruksnr "5" give "1234-12/5/0/0". Because the code is
                    // already set, Save does not generate a new one for this row.
                    if (sevent == "NewFromMatrikkel" && jtnode != null)
                    {
                        if(jtnode.NodeRow != null)
                        { 
                            drow["komm"] = jtnode.NodeRow["kommunenr"];
                            drow["gnr"] = jtnode.NodeRow["gardsnr"];
                            drow["bnr"] = jtnode.NodeRow["bruksnr"];
                            drow["proground_code"] = jtnode.NodeRow["kommunenr"].ToString().Trim() + "-" +
                                                                            jtnode.NodeRow["gardsnr"].ToString().Trim() + "/" +
                                                                            jtnode.NodeRow["bruksnr"].ToString().Trim() + "/0/0";
                        }
                        else if(jtnode.NodeProperty1 != null && jtnode.NodeProperty1.Length > 0)
                        {
                            drow["komm"] = jtnode.NodeProperty1;
                            drow["gnr"] = jtnode.NodeProperty2;
                            drow["bnr"] = jtnode.NodeProperty3;
                            drow["proground_code"] = jtnode.NodeProperty1.Trim() + "-" +
                                                                            jtnode.NodeProperty2.Trim() + "/" +
                                                                            jtnode.NodeProperty3.Trim() + "/0/0";
                        }
                    }
                }
                else if (jtnode != null)
                {
                    GetData(jtnode.NodeCode);
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
        }

        /// <summary>
        /// Returns the code of the first proground row matching every non-empty part, or null when
        /// none match. Parts are joined with " and" and compared through to_number. For example,
        /// komm "1234" and gnr "12" with the rest empty give " where komm = to_number('1234') and
        /// gnr = to_number('12')". If all five parts are empty there is no where clause, and the
        /// first row of the whole table is returned when the table is not empty.
        /// </summary>
        private static String GetProgroundCode(String komm, String gnr, String bnr, String fnr, String snr)
        {
            String sql = "select proground_code from proground";
            String condition = "";

            if (!string.IsNullOrEmpty(komm))
            {
                if (!string.IsNullOrEmpty(condition))
                    condition += " and";

                condition += " komm = to_number('" + QuoteSql(komm) + "')";
            }

            if (!string.IsNullOrEmpty(gnr))
            {
                if (!string.IsNullOrEmpty(condition))
                    condition += " and";

                condition += " gnr = to_number('" + QuoteSql(gnr) + "')";
            }

            if (!string.IsNullOrEmpty(bnr))
            {
                if (!string.IsNullOrEmpty(condition))
                    condition += " and";

                condition += " bnr = to_number('" + QuoteSql(bnr) + "')";
            }

            if (!string.IsNullOrEmpty(fnr))
            {
                if (!string.IsNullOrEmpty(condition))
                    condition += " and";

                condition += " fnr = to_number('" + QuoteSql(fnr) + "')";
            }

            if (!string.IsNullOrEmpty(snr))
            {
                if (!string.IsNullOrEmpty(condition))
                    condition += " and";

                condition += " snr = to_number('" + QuoteSql(snr) + "')";
            }

            if (!string.IsNullOrEmpty(condition))
                sql += " where" + condition;

            DataTable dt = HelpClasses.GetDataTable(sql);

            if (dt.Rows.Count > 0)
                return dt.Rows[0]["proground_code"].ToString();

            return null;
        }

        /// <summary>
        /// Inserts rows of dt that are in the Added state and do not yet exist in proground. Rows
        /// without a code get blank komm, gnr, bnr, fnr and snr set to "0". They are then looked up
        /// with GetProgroundCode, and if that finds nothing a code is generated as in Save. The
        /// assignments change dt's own rows, so the caller sees the final codes. Returns "OK" when
        /// nothing needs inserting.
        /// </summary>
        public static String SaveNewProGrounds(DataTable dt)
        {
            String sErrmessage = "OK";

            DataSet ds = new DataSet();
            DataTable dtb = HelpClasses.CreateDataTable("proground");
            ds.Tables.Add(dtb);

            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState == DataRowState.Added)
                {
                    String progroundCode = "";

                    if (dr["proground_code"].ToString().Length == 0)
                    {
                        dr["komm"] = (dr["komm"].ToString().Length > 0 ? dr["komm"].ToString() : "0");
                        dr["gnr"] = (dr["gnr"].ToString().Length > 0 ? dr["gnr"].ToString() : "0");
                        dr["bnr"] = (dr["bnr"].ToString().Length > 0 ? dr["bnr"].ToString() : "0");
                        dr["fnr"] = (dr["fnr"].ToString().Length > 0 ? dr["fnr"].ToString() : "0");
                        dr["snr"] = (dr["snr"].ToString().Length > 0 ? dr["snr"].ToString() : "0");

                        // Reached only when the code is empty. At this point every number is
                        // non-blank, so GetProgroundCode receives all five conditions.
                        if (string.IsNullOrEmpty(dr["proground_code"].ToString().Trim()) || dr["proground_code"].ToString() == "proground")
                        {
                            progroundCode = GetProgroundCode(dr["komm"].ToString(),
                                dr["gnr"].ToString(),
                                dr["bnr"].ToString(),
                                dr["fnr"].ToString(),
                                dr["snr"].ToString());

                            if (progroundCode == null)
                            {
                                if (cStartData.GetJTParameter("AUT_GRUNNEIENDOM") == "true")
                                    progroundCode = HelpClasses.NextSequenceId("PROGROUND__PROGROUND_CODE").ToString();
                                else
                                    progroundCode = dr["komm"].ToString().Trim() + "-" + dr["gnr"].ToString().Trim() + "/" + dr["bnr"].ToString().Trim() + "/" + dr["snr"].ToString() + "/" + dr["fnr"].ToString();
                            }

                            dr["proground_code"] = progroundCode;
                        }
                    }
                    else
                    {
                        progroundCode = dr["proground_code"].ToString();
                    }

                    // ssid defaults to the final code when the row has none.
                    if (dr["ssid"].ToString().Length == 0)
                        dr["ssid"] = progroundCode;

                    dr.EndEdit();

                    // Legg til tomta i databasen.
                    if (HelpClasses.GetDBInt("select count(*) from proground where proground_code = '" + QuoteSql(progroundCode) + "'") == 0)
                    {
                        DataRow drNew = ds.Tables["proground"].NewRow();

                        foreach (DataColumn dc in ds.Tables["proground"].Columns)
                        {
                            if (dr.Table.Columns.Contains(dc.ColumnName))
                                drNew[dc.ColumnName] = dr[dc.ColumnName];
                        }
                        ds.Tables["proground"].Rows.Add(drNew);
                    }
                }
            }

            if (ds.Tables["proground"].Rows.Count > 0)
            {
                sErrmessage = HelpClasses.InsertIntoTable(ds, "proground");
                ds.Tables["proground"].Clear();
            }

            return sErrmessage;
        }

        /// <summary>
        /// For each Modified row of dt, loads the stored proground row with the same code into a
        /// local DataSet. It copies over only the columns whose text differs, writes that row with
        /// UpdateTable keyed on proground_code, and clears the table for the next row. Failures do
        /// not stop the loop, and the returned text is the last error seen, or "OK". A code that is
        /// not found in the database is skipped.
        /// </summary>
        public static String UpdateProGrounds(DataTable dt)
        {
            String sErrmessage = "OK";

            DataSet ds = new DataSet();
            DataTable dtb = HelpClasses.CreateDataTable("proground");
            ds.Tables.Add(dtb);

            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState == DataRowState.Modified)
                {
                    String sResult = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, "proground", "select * from proground where proground_code = '" + QuoteSql(dr["proground_code"].ToString()) + "'");
                    if (sResult != "OK") sErrmessage = sResult;
                    if (ds.Tables["proground"].Rows.Count > 0)
                    {
                        DataRow drNew = ds.Tables["proground"].Rows[0];
                        foreach (DataColumn dc in ds.Tables["proground"].Columns)
                        {
                            if (dr.Table.Columns.Contains(dc.ColumnName))
                            {
                                // Values are compared as text, so a column is assigned only when
                                // its string form differs from the stored one.
                                if (drNew[dc.ColumnName].ToString() != dr[dc.ColumnName].ToString())
                                    drNew[dc.ColumnName] = dr[dc.ColumnName];
                            }
                        }

                        drNew.EndEdit();
                        sResult = HelpClasses.UpdateTable(ds, "proground", "proground", new List<String> { "proground_code" });
                        if (sResult != "OK") sErrmessage = sResult;
                        ds.Tables["proground"].Clear();
                    }
                }
            }

            ds.Dispose();

            return sErrmessage;
        }
                
        /// <summary>
        /// Takes a DataSet and returns a new empty ArrayList without reading the DataSet.
        /// </summary>
        public static ArrayList progroundNodes(DataSet ds)
        { 
            return new ArrayList(); 
        }

        /// <summary>
        /// Returns the top-level tree nodes. The category root and the town root are always
        /// present. Two further roots are added only for one configured CustomerID: one listing
        /// records that have a forvalter and one listing records without one. Both extra roots have
        /// CanExpand false and fill their lists from the SQLText stored on the node.
        /// </summary>
        public static ArrayList RootNodes()
        {
            ArrayList objorgrotnodes = new ArrayList();

            cNodeType rootnode;

            rootnode = new cNodeType();
            rootnode.NodeName = "Tomtekategorier";
            rootnode.ObjectCategory = "PROGROUNDGRPROOT";
            rootnode.ObjectCatType = "Node";
            rootnode.NodeType = "PROGROUNDGRPROOT";
            rootnode.NodeLevel = 1;
            rootnode.NodeCode = "Tomtekategorier";
            rootnode.ShowList = true;
            rootnode.DspName = "Tomtekategorier";
            rootnode.NodeIconName = "MatchHeightLevelSmall";
            rootnode.ObjTable = "progroundgroup";
            rootnode.IsRoot = true;
            rootnode.CanExpand = true;
            objorgrotnodes.Add(rootnode);
            rootnode = null;

            rootnode = new cNodeType();
            rootnode.NodeName = "Byer/områder";
            rootnode.ObjectCategory = "PROGROUNDTOWNROOT";
            rootnode.ObjectCatType = "Node";
            rootnode.NodeType = "PROGROUNDTOWNROOT";
            rootnode.NodeLevel = 1;
            rootnode.NodeCode = "Bydeler";
            rootnode.ShowList = true;
            rootnode.DspName = "Byer/områder";
            rootnode.NodeIconName = "WorldSmall";
            rootnode.ObjTable = "protown";
            rootnode.IsRoot = true;
            rootnode.CanExpand = true;
            objorgrotnodes.Add(rootnode);

            if (cStartData.CustomerID == "5337")
            {
                rootnode = null;
                rootnode = new cNodeType();
                rootnode.NodeName = "Egne grunneiendommer";
                rootnode.ObjectCategory = "PROGROUNDROOT";
                rootnode.ObjectCatType = "Node";
                rootnode.NodeType = "PROGROUNDROOT";
                rootnode.NodeLevel = 1;
                rootnode.NodeCode = "Egne grunneiendommer";
                rootnode.ShowList = true;
                rootnode.DspName = "Egne grunneiendommer";
                rootnode.NodeIconName = "MatchHeightSmall";
                rootnode.UseSQLInTree = true;
                rootnode.SQLText = progroundfields + " from proground left join ground_property_matrikkel on " +
                                      "to_number(proground.komm) = ground_property_matrikkel.kommune_nr and " +
                                      "to_number(proground.gnr) = ground_property_matrikkel.gards_nr and " +
                                      "to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and " +
                                      "to_number(" + isyDBC.isyNvl("proground.snr", "0") + ") = ground_property_matrikkel.seksjons_nr and " +
                                      "to_number(" + isyDBC.isyNvl("proground.fnr", "0") + ") = ground_property_matrikkel.feste_nr " +
                                      "where proground.forvalter is not null order by proground.proground_code";
                rootnode.ObjTable = "proground";
                rootnode.IsRoot = true;
                rootnode.CanExpand = false;
                objorgrotnodes.Add(rootnode);

                rootnode = null;
                rootnode = new cNodeType();
                rootnode.NodeName = "Andre grunneiendommer";
                rootnode.ObjectCatType = "Node";
                rootnode.NodeLevel = 1;
                rootnode.NodeCode = "Andre grunneiendommer";
                rootnode.ShowList = true;
                rootnode.DspName = "Andre grunneiendommer";
                rootnode.NodeIconName = "MatchHeightRemoveSmall";
                rootnode.UseSQLInTree = true;
                // With VISBALANSEVERDIFORANDRE on, the "without forvalter" root uses the full
                // progroundfields query, including balanseverdi, under category PROGROUNDROOT.
                // Otherwise it uses a plain select * under the separate PROGROUNDROOTANDRE
                // category.
                if (cStartData.GetJTParameterBool("VISBALANSEVERDIFORANDRE"))
                {
                    rootnode.ObjectCategory = "PROGROUNDROOT";
                    rootnode.NodeType = "PROGROUNDROOT";
                    rootnode.SQLText = progroundfields + " from proground left join ground_property_matrikkel on " +
                                      "to_number(proground.komm) = ground_property_matrikkel.kommune_nr and " +
                                      "to_number(proground.gnr) = ground_property_matrikkel.gards_nr and " +
                                      "to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and " +
                                      "to_number(" + isyDBC.isyNvl("proground.snr", "0") + ") = ground_property_matrikkel.seksjons_nr and " +
                                      "to_number(" + isyDBC.isyNvl("proground.fnr", "0") + ") = ground_property_matrikkel.feste_nr " +
                                      "where proground.forvalter is null order by proground.proground_code";
                }
                else
                {
                    rootnode.ObjectCategory = "PROGROUNDROOTANDRE";
                    rootnode.NodeType = "PROGROUNDROOTANDRE";
                    rootnode.SQLText = "select * from proground where forvalter is null order by proground_code";
                }
                rootnode.ObjTable = "proground";
                rootnode.IsRoot = true;
                rootnode.CanExpand = false;
                objorgrotnodes.Add(rootnode);
            }

            return objorgrotnodes;
        }

        /// <summary>
        /// Runs a search over proground with the computed balanseverdi, gateadresse and tinglyst
        /// columns. Every row is tagged with searchtype and searchkategori 'PROGROUND' and a null
        /// searchdato. The where clause comes from BuildAdvancedSearchWhere with the upper-cased
        /// category; with no clause, every row is returned. foundObjectCategory is always the
        /// category passed in. Only DatabaseException is turned into a returned message, so other
        /// exceptions reach the caller.
        /// </summary>
        public static String AdvancedSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, ArrayList searchParameters, String objectCategory, out String foundObjectCategory)
        {
            String sqltxt = "OK";
            foundObjectCategory = objectCategory;
            try
            {
                String SQLText = "select proground.*, " +
                                    "(select " + isyDBC.isyNvl("kvmpris", "0") + "*" + isyDBC.isyNvl("proground.property_area", "0") + " from progroundgroup where progroundgroup_code = proground.progroundgroup_code) as balanseverdi, " +
                                    "(select min(address_1) from probld where probld.proground_code = proground.proground_code) as gateadresse, " +
                                    "(case when proground.tinglyst_eier is not null then 'J' else 'N' end) as tinglyst, " +
                                    "'PROGROUND' as searchtype, " +
                                    "null as searchdato, " +
                                    "'PROGROUND' as searchkategori " +
                                    "from proground " +
                                    "left join ground_property_matrikkel on " +
                                    "to_number(proground.komm) = ground_property_matrikkel.kommune_nr and " +
                                    "to_number(proground.gnr) = ground_property_matrikkel.gards_nr and " +
                                    "to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and " +
                                    "to_number(" + isyDBC.isyNvl("proground.snr", "0") + ") = ground_property_matrikkel.seksjons_nr and " + 
                                    "to_number(" + isyDBC.isyNvl("proground.fnr", "0") + ") = ground_property_matrikkel.feste_nr";

                String sqlwhere = BuildAdvancedSearchWhere(searchParameters, objectCategory.ToUpper(), objectCategory.ToUpper());
                if (!string.IsNullOrEmpty(sqlwhere))
                    SQLText += " where " + sqlwhere;

                sqltxt = databaseHandler.GetDataSet(dataSet, "proground", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                sqltxt = e.DatabaseMessage;
            }
            return sqltxt;
        }

        public static String SimpleSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, String searchValue)
        {
            String sqltxt = "OK";
            try
            {
                // An empty or null search value returns "OK" without touching dataSet.
                if (string.IsNullOrEmpty(searchValue)) return sqltxt;

                String SQLText = "select proground.*, " +
                                 "(select " + isyDBC.isyNvl("kvmpris", "0") + "*" + isyDBC.isyNvl("proground.property_area", "0") + " from progroundgroup where progroundgroup_code = proground.progroundgroup_code) as balanseverdi, " +
                                 "(select min(address_1) from probld where probld.proground_code = proground.proground_code) as gateadresse, " +
                                 "(case when proground.tinglyst_eier is not null then 'J' else 'N' end) as tinglyst, " +
                                 "'PROGROUND' as searchtype, " +
                                 "null as searchdato, " +
                                 "'PROGROUND' as searchkategori " +
                                 "from proground";
                
                // Baksøk med tomt som søkekriterie
                cUserQuery searchTemplate = new cUserQuery(databaseHandler);
                searchTemplate.QryList = new ArrayList();
                Hashtable htexpl = new Hashtable();
                cDBSearch.AddOneTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref searchTemplate, "proground", ref htexpl);

                String sqlwhere = BuildSimpleSearchWhere(searchValue, searchTemplate, "PROGROUND");
                if (!string.IsNullOrEmpty(sqlwhere))
                    SQLText += " where " + sqlwhere;

                sqltxt = databaseHandler.GetDataSet(dataSet, "proground", SQLText);
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            return sqltxt;
        }

        /// <summary>
        /// Deletes one record and its links in a single transaction and returns true only after a
        /// successful Commit. The code is quoted once at the start, and every format string below
        /// uses that quoted value. Each early exit rolls back first: missing delete privilege, a
        /// "no" answer, or any lease, property, building, transaction, development-case or right
        /// still referring to the code. Exceptions also roll back and are shown to the user.
        /// </summary>
        public static Boolean DeleteObject(String s_proground_code)
        {
            Boolean b_deleted = false;
            s_proground_code = QuoteSql(s_proground_code);
            try
            {
                String sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.BeginTransaction();
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }

                if (!cStartData.CheckDeletePriv("GRUNNEIENDOMMER"))
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PROGROUNDDELETE"), cStartData.JTAppMainName); DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback(); return false;
                }

                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETEPROGROUND"), cStartData.JTAppMainName).ToLower() != "yes") { DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback(); return false; }

                if (HelpClasses.GetDBInt(string.Format("select count(*) from leasepro where proground_code = '{0}'", s_proground_code)) > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTDELPROGROUND"), cStartData.JTAppMainName); DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback(); return false;
                }

                if (HelpClasses.GetDBInt(string.Format("select count(*) from proproground where proground_code = '{0}'", s_proground_code)) > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteGroundPropertyWithProperties"), cStartData.JTAppMainName);
                    DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                    return false;
                }

                if (HelpClasses.GetDBInt(string.Format("select count(*) from probld where proground_code = '{0}'", s_proground_code)) > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteGroundPropertyWithBuildings"), cStartData.JTAppMainName);
                    DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                    return false;
                }

                if (HelpClasses.GetDBInt(string.Format("select count(*) from protransrel where proground_code = '{0}'", s_proground_code)) > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteGroundPropertyWithTransactions"), cStartData.JTAppMainName);
                    DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                    return false;
                }

                if (HelpClasses.GetDBInt(string.Format("select count(*) from t278utvikling_eiendom where proground_code = '{0}'", s_proground_code)) > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteGroundPropertyWithDevelopment"), cStartData.JTAppMainName);
                    DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                    return false;
                }

                Int32 nrOfPrivileges = HelpClasses.GetDBInt(string.Format("select count(*) from t276bruksrett where proground_code = '{0}'", s_proground_code));
                Int32 nrOfRelPrivileges = HelpClasses.GetDBInt(string.Format("select count(*) from t282bruksrett_rel where proground_code = '{0}'", s_proground_code));

                if (nrOfPrivileges > 0 || nrOfRelPrivileges > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteGroundPropertyWithPrivileges"), cStartData.JTAppMainName);
                    DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                    return false;
                }

                // The link rows are deleted before the proground row itself, which is removed
                // last, just before the commit.
                String sqlStmt = string.Format("delete from probldproground where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from proproground where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from protransrel where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from t276bruksrett where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from t278utvikling_eiendom where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from t282bruksrett_rel where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                // Document and image links are matched on kode_1 alone, the column GetData filters
                // by code.
                sqlStmt = string.Format("delete from objekt_rel_tekst where kode_1 = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from proorg where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                // Remarks are matched on the same table_name and pk_1_value pair that Save writes.
                sqlStmt = string.Format("delete from remark where pk_1_value = '{0}' and table_name = 'PROGROUND'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqlStmt = string.Format("delete from proground where proground_code = '{0}'", s_proground_code);
                HelpClasses.ExecuteNonQuery(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlStmt);

                sqltxt = DatabaseManager.ActiveDatabase.DatabaseHandler.Commit();
                if (sqltxt != "OK")
                {
                    throw new DatabaseException(sqltxt);
                }
                b_deleted = true;
            }
            catch (DatabaseException e)
            {
                DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
                cUserMessage.ShowMessage(e.Message);
            }
            return b_deleted;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. Null stays null, and concatenating null in C# gives an empty literal
        /// ''.
        /// </summary>
        private static String QuoteSql(String value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }
    }
}
