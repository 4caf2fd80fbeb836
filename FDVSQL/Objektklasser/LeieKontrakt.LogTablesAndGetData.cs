/*
 * Loads one lease and its child tables into the shared ds_object DataSet, reloads parts of it
 * after a save, and builds a field-change history from the log tables. Each loader sends SQL to
 * ActiveDatabase.DatabaseHandler.GetDataSet and throws a DatabaseException on any reply other than
 * "OK". Except RefreshDataSetWithUpdatedRates, every public loader catches that exception itself
 * and shows the text to the user, so its caller never sees the failure. MakeHistoryTable reads the
 * log tables filled by GetLogTables and the live lealease and leasepro tables filled by GetData,
 * so both loads must run before it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FDVLib;
using FDVDBScripts;
using CommonLibraries.DatabaseManager;
using FDVLib.Objektklasser;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt : cObject
    {
        /// <summary>
        /// Counts lealog rows for the lease. Only if there are none does it also count rows for
        /// leases whose main_lealease_id is this id. For example, lease 10 with no rows of its own
        /// but a lease 11 pointing to it with two rows gives 2, which returns true.
        /// </summary>
        public static bool LeaseIsInvoiced(string lealeaseId)
        {
            int antFakturert = HelpClasses.GetDBInt(string.Format("select count(*) from lealog where lealease_id = {0}", lealeaseId));
            if (antFakturert == 0)
                antFakturert = HelpClasses.GetDBInt(string.Format("select count(*) from lealog where lealease_id in (select lealease_id from lealease where main_lealease_id = {0})", lealeaseId));

            return antFakturert > 0;
        }

        /// <summary>
        /// When updateyearamount is true, current_year_amount and estimated_date are read back from
        /// the database into row 0. If the lease is not found, both keep their old values. When it
        /// is false, both are cleared to DBNull. The two fakt_ columns are recalculated in either
        /// case.
        /// </summary>
        public void RefreshDataSetWithUpdatedPrognosis(bool updateyearamount)
        {
            if (updateyearamount)
            {
                DataTable dt = HelpClasses.GetDataTable("select current_year_amount, estimated_date from lealease where lealease_id = " + ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString());
                if (dt.Rows.Count > 0)
                {
                    ds_object.Tables["lealease"].Rows[0]["current_year_amount"] = dt.Rows[0]["current_year_amount"];
                    ds_object.Tables["lealease"].Rows[0]["estimated_date"] = dt.Rows[0]["estimated_date"];
                }
            }
            else
            {
                ds_object.Tables["lealease"].Rows[0]["current_year_amount"] = DBNull.Value;
                ds_object.Tables["lealease"].Rows[0]["estimated_date"] = DBNull.Value;
            }

            // ContractSumYear gets the year as text: the year before the current one first, then
            // the current year.
            ds_object.Tables["lealease"].Rows[0]["fakt_forrigeaar"] = ContractSumYear((DateTime.Now.Year - 1).ToString());
            ds_object.Tables["lealease"].Rows[0]["fakt_iaar"] = ContractSumYear(DateTime.Now.Year.ToString());
            // AcceptChanges marks these refreshed values, and any other pending edit in lealease,
            // as unchanged, so the next Save does not treat them as user changes.
            ds_object.Tables["lealease"].AcceptChanges();
        }

        /// <summary>
        /// Reloads leasepro and the ordinary "F" leaseadd rows for the lease in row 0. The _enk and
        /// leasesub tables are left as they are. This method has no catch, so a DatabaseException
        /// reaches the caller.
        /// </summary>
        public void RefreshDataSetWithUpdatedRates()
        {
            string lealease_id = ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString();

            // The table is emptied first, so only the rows just read remain.
            ds_object.Tables["leasepro"].Clear();
            string commondsql = LeaseProSQL.Replace("{lealease_id}", lealease_id);
            string s;
            s = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                    "leasepro", commondsql);
            if (s != "OK") throw new DatabaseException(s);
            ds_object.Tables["leasepro"].AcceptChanges();

            ds_object.Tables["leaseadd"].Clear();
            // {COSTFLAG} becomes the quoted literal 'C' and {ENK} becomes F. The _enk tables use
            // the same SQL with E.
            commondsql = s_leaseaddsql.Replace("{COSTFLAG}", "'C'").Replace("{lealease_id}", lealease_id).Replace("{ENK}", "F");
            s = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                    "leaseadd", commondsql);
            if (s != "OK") throw new DatabaseException(s);
            ds_object.Tables["leaseadd"].AcceptChanges();
        }

        /// <summary>
        /// Clear removes rows outright instead of marking them Deleted, so a later Save sends no
        /// deletes for them. The log tables, leavarsel, lealease_sup and Historikk are not emptied
        /// here.
        /// </summary>
        public void ClearDataset()
        {
            ds_object.Tables["objekt_rel_d"].Clear();
            ds_object.Tables["objekt_rel_i"].Clear();
            ds_object.Tables["leasepara"].Clear();
            ds_object.Tables["leaseorg"].Clear();
            ds_object.Tables["leasesub"].Clear();
            ds_object.Tables["leaseadd"].Clear();
            ds_object.Tables["leasesub_enk"].Clear();
            ds_object.Tables["leaseadd_enk"].Clear();
            ds_object.Tables["leasepro"].Clear();
            ds_object.Tables["leaserep"].Clear();
            ds_object.Tables["lealease"].Clear();
            ds_object.Tables["remark"].Clear();
        }

        /// <summary>
        /// Empties and reloads the seven log tables for the lease, then rebuilds the history. The
        /// first failing query stops the loading, leaves the later log tables empty, skips
        /// MakeHistoryTable and only shows a message.
        /// </summary>
        public void GetLogTables(string lealease_id) 
        {
            string dbReturn = "OK";
            try
            {
                ds_object.Tables["lealease_log"].Clear();
                ds_object.Tables["leaserep_log"].Clear();
                ds_object.Tables["leasepro_log"].Clear();
                ds_object.Tables["leaseadd_log"].Clear();
                ds_object.Tables["leasesub_log"].Clear();
                ds_object.Tables["leaseorg_log"].Clear();
                ds_object.Tables["leasepara_log"].Clear();

                // lealease_log and leasepro_log are sorted by date_modified because
                // MakeHistoryTable compares each row with the one before it in table order.
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "lealease_log", 
                    "select * from lealease_log where lealease_id = " + lealease_id + " order by date_modified");
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaserep_log",
                    "select * from leaserep_log where lealease_id = " + lealease_id);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasepro_log",
                    "select * from leasepro_log where lealease_id = " + lealease_id + " order by date_modified");
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaseadd_log",
                    "select * from leaseadd_log where lealease_id = " + lealease_id);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasesub_log",
                    "select * from leasesub_log where lealease_id = " + lealease_id);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaseorg_log",
                    "select * from leaseorg_log where lealease_id = " + lealease_id);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasepara_log",
                    "select * from leasepara_log where lealease_id = " + lealease_id);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                // This reads lealease row 0 whenever lealease_log has rows, so the lease itself
                // must already be loaded.
                MakeHistoryTable();
            }
            catch (DatabaseException dbe)
            {
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }  
        }

        /// <summary>
        /// Compares an older row with a newer one and adds one Historikk row for each watched
        /// column whose text differs. ToString turns DBNull into an empty string, so null and empty
        /// count as equal. For example, only rent_end_date changing gives one row with feltnavn
        /// "Utløp" and the old and new dates. Tables matching neither prefix add nothing.
        /// </summary>
        private void CheckOneChange(DataTable dtloglist, DataRow prevrow, DataRow dr)
        {
            // The prefix matches both the log table and the live table of the same name, so dr may
            // be a live row. It then needs the same columns, including description, date_modified
            // and user_modified.
            if (prevrow.Table.TableName.StartsWith("lealease"))
            {
                if (prevrow["rent_start_date"].ToString() != dr["rent_start_date"].ToString())
                {
                    DataRow newrow = dtloglist.NewRow();
                    newrow["tabellnavn"] = "Leiekontrakt";
                    newrow["feltnavn"] = "Leie fra og med";
                    newrow["beskrivelse"] = dr["description"];
                    newrow["dato"] = dr["date_modified"];
                    newrow["gammelverdi"] = prevrow["rent_start_date"];
                    newrow["nyverdi"] = dr["rent_start_date"];
                    newrow["modifiedBy"] = dr["user_modified"];
                    newrow["modifiedDateTime"] = dr["date_modified"];

                    dtloglist.Rows.Add(newrow);
                }
                if (prevrow["rent_end_date"].ToString() != dr["rent_end_date"].ToString())
                {
                    DataRow newrow = dtloglist.NewRow();
                    newrow["tabellnavn"] = "Leiekontrakt";
                    newrow["feltnavn"] = "Utløp";
                    newrow["beskrivelse"] = dr["description"];
                    newrow["dato"] = dr["date_modified"];
                    newrow["gammelverdi"] = prevrow["rent_end_date"];
                    newrow["nyverdi"] = dr["rent_end_date"];
                    newrow["modifiedBy"] = dr["user_modified"];
                    newrow["modifiedDateTime"] = dr["date_modified"];

                    dtloglist.Rows.Add(newrow);
                }
                if (prevrow["leafreq_type"].ToString() != dr["leafreq_type"].ToString())
                {
                    DataRow newrow = dtloglist.NewRow();
                    newrow["tabellnavn"] = "Leiekontrakt";
                    newrow["feltnavn"] = "Betalingstermin";
                    newrow["beskrivelse"] = dr["description"];
                    newrow["dato"] = dr["date_modified"];
                    newrow["gammelverdi"] = prevrow["leafreq_type"];
                    newrow["nyverdi"] = dr["leafreq_type"];
                    newrow["modifiedBy"] = dr["user_modified"];
                    newrow["modifiedDateTime"] = dr["date_modified"];

                    dtloglist.Rows.Add(newrow);
                }
            }
            else if (prevrow.Table.TableName.StartsWith("leasepro"))
            {
                // Rental-object rows watch date_from, date_to and cost_year. Their beskrivelse
                // comes from the FullPathName of an ISYParentObject built from the newer row.
                if (prevrow["date_from"].ToString() != dr["date_from"].ToString())
                {
                    DataRow newrow = dtloglist.NewRow();
                    newrow["tabellnavn"] = "Leieobjekt";
                    newrow["feltnavn"] = "Dato fra";
                    ISYParentObject parent = new ISYParentObject(dr, false);
                    newrow["beskrivelse"] = parent.FullPathName;
                    newrow["dato"] = dr["date_modified"];
                    newrow["gammelverdi"] = prevrow["date_from"];
                    newrow["nyverdi"] = dr["date_from"];
                    newrow["modifiedBy"] = dr["user_modified"];
                    newrow["modifiedDateTime"] = dr["date_modified"];

                    dtloglist.Rows.Add(newrow);
                }
                if (prevrow["date_to"].ToString() != dr["date_to"].ToString())
                {
                    DataRow newrow = dtloglist.NewRow();
                    newrow["tabellnavn"] = "Leieobjekt";
                    newrow["feltnavn"] = "Dato til";
                    ISYParentObject parent = new ISYParentObject(dr, false);
                    newrow["beskrivelse"] = parent.FullPathName;
                    newrow["dato"] = dr["date_modified"];
                    newrow["gammelverdi"] = prevrow["date_to"];
                    newrow["nyverdi"] = dr["date_to"];
                    // The row is added before the last two fields are set. newrow is the same
                    // object the table holds, so those assignments still reach the added row.
                    dtloglist.Rows.Add(newrow);
                    newrow["modifiedBy"] = dr["user_modified"];
                    newrow["modifiedDateTime"] = dr["date_modified"];
                }
                if (prevrow["cost_year"].ToString() != dr["cost_year"].ToString())
                {
                    DataRow newrow = dtloglist.NewRow();
                    newrow["tabellnavn"] = "Leieobjekt";
                    newrow["feltnavn"] = "Pris pr. år";
                    ISYParentObject parent = new ISYParentObject(dr, false);
                    newrow["beskrivelse"] = parent.FullPathName;
                    newrow["dato"] = dr["date_modified"];
                    newrow["gammelverdi"] = prevrow["cost_year"];
                    newrow["nyverdi"] = dr["cost_year"];
                    newrow["modifiedBy"] = dr["user_modified"];
                    newrow["modifiedDateTime"] = dr["date_modified"];

                    dtloglist.Rows.Add(newrow);
                }
            }
        }

        /// <summary>
        /// Rebuilds Historikk by chaining comparisons. The log rows A, B followed by the live row C
        /// give A against B, then B against C. Leasepro log rows are grouped by each current
        /// leasepro row's id, so log rows whose rental object is no longer loaded are never
        /// compared. A lease or object with no log rows adds nothing.
        /// </summary>
        public void MakeHistoryTable()
        {
            DataTable dthist = ds_object.Tables["Historikk"];
            dthist.Clear();
            if (dthist != null)
            {
                DataTable dtlease = ds_object.Tables["lealease_log"];
                DataTable dtpro = ds_object.Tables["leasepro_log"];
                if (dtlease != null)
                {
                    DataRow prevrow = null;
                    foreach (DataRow dr in dtlease.Rows)
                    {
                        if (prevrow != null)
                            CheckOneChange(dthist, prevrow, dr);
                        prevrow = dr;
                    }
                    // The last logged version is compared with the live row, so the change that is
                    // not yet logged also appears.
                    if (prevrow != null)
                    {
                        DataRow dr = ds_object.Tables["lealease"].Rows[0];
                        CheckOneChange(dthist, prevrow, dr);
                    }
                }
                if (dtpro != null)
                {
                    foreach (DataRow dr in ds_object.Tables["leasepro"].Rows)
                    {
                        DataRow prevrow = null;
                        // Select picks this object's log rows through a filter expression built
                        // from its leasepro_id.
                        foreach (DataRow dr1 in dtpro.Select("leasepro_id = " + dr["leasepro_id"].ToString()))
                        {
                            if (prevrow != null)
                                CheckOneChange(dthist, prevrow, dr1);
                            prevrow = dr1;
                        }
                        // The newest log row for the object is compared with its current row.
                        if (prevrow != null)
                            CheckOneChange(dthist, prevrow, dr);
                    }
                }
            }
            // The built rows are accepted, so Historikk holds no pending changes.
            dthist.AcceptChanges();
        }

        /// <summary>
        /// Save calls this at its end to read the rental objects back. A failure is only shown to
        /// the user and does not change Save's return value.
        /// </summary>
        public void UpdateLeasePro(string lealease_id)
        {
            string dbReturn = "OK";
            try
            {
                ds_object.Tables["leasepro"].Clear();
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasepro", LeaseProSQL.Replace("{lealease_id}", lealease_id));
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
            }
            catch (DatabaseException dbe)
            {
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }  
        }

        /// <summary>
        /// All four tables are emptied before any query runs, so a failure partway leaves the later
        /// tables empty. Each cost SQL is run twice, with {ENK} set to F for the ordinary table and
        /// to E for the _enk table.
        /// </summary>
        public void UpdateLeaseAddAndSub(string lealease_id) 
        {
            string dbReturn = "OK";
            try
            {
                ds_object.Tables["leaseadd"].Clear();
                ds_object.Tables["leaseadd_enk"].Clear();
                ds_object.Tables["leasesub"].Clear();
                ds_object.Tables["leasesub_enk"].Clear();
                string commondsql;
                string sql_add;
                commondsql = s_leaseaddsql.Replace("{COSTFLAG}", "'C'").Replace("{lealease_id}", lealease_id);
                sql_add = commondsql.Replace("{ENK}", "F");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaseadd", sql_add);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
                sql_add = commondsql.Replace("{ENK}", "E");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaseadd_enk", sql_add);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                string sql_sub;
                // The deduction SQL comes from the cost SQL by text replacement. Every "leaseadd"
                // becomes "leasesub", which covers names such as leaseadd_id, and the
                // TILLEGGSKOSTNADER text is swapped for the FRADRAG text. The cost flag is then
                // 'D' instead of 'C'.
                commondsql = s_leaseaddsql.Replace("leaseadd", "leasesub").
                    Replace(FDVLib.cJTApplicationText.GetUserMessage("TILLEGGSKOSTNADER"), 
                    FDVLib.cJTApplicationText.GetUserMessage("FRADRAG"));
                commondsql = commondsql.Replace("{COSTFLAG}", "'D'").Replace("{lealease_id}", lealease_id);
                sql_sub = commondsql.Replace("{ENK}", "F");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasesub", sql_sub);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
                sql_sub = commondsql.Replace("{ENK}", "E");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasesub_enk", sql_sub);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
            }
            catch (DatabaseException dbe)
            {
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }  
        }

        /// <summary>
        /// Loads the lease and then its child tables one by one. Unlike the refresh methods, it
        /// clears no table first. A failure at any step shows a message and leaves the later tables
        /// unloaded.
        /// </summary>
        public override void GetData(string lealease_id)
        {

            try
            {
                string dbReturn = CheckPrivilegies("Select");
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                string commonsql = string.Format("select * from lealease where lealease_id = {0}", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "lealease", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                // When no lease matches, the privilege becomes "Ingen" and no child table is
                // loaded.
                if (ds_object.Tables["lealease"].Rows.Count == 0)
                {
                    _objectuserpriv = "Ingen";
                    return;
                }

                DataRow dr = ds_object.Tables["lealease"].Rows[0];
                _objectuserpriv = HelpClasses.CheckValidPrivilegies("UTLEIE", "lealease", dr, null);

                sobjectid = lealease_id;
                // The date is converted only when its text is not empty, because converting DBNull
                // throws.
                if (dr["rent_start_date"].ToString().Length > 0)
                    date_from = Convert.ToDateTime(dr["rent_start_date"]);
                if (dr["rent_end_date"].ToString().Length > 0)
                    date_to = Convert.ToDateTime(dr["rent_end_date"]);

                GetSignedContractImage(dr);

                // The subquery adds ecoreptypename, which Save leaves out of its SQL writes for
                // leaserep.
                commonsql = "select leaserep.*, (select ecoreptype.description from ecoreptype inner join ecorep on ecoreptype.ecorep_type = ecorep.ecorep_type where ecorep.ecorep_id = leaserep.ecorep_id) ecoreptypename from leaserep " +
                    string.Format("where leaserep.lealease_id = {0}", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaserep", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                commonsql = LeaseProSQL.Replace("{lealease_id}", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                        "leasepro", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                commonsql = string.Format("select * from leavarsel where lealease_id = {0}", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                        "leavarsel", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                commonsql = lealease_sup_sql.Replace("{lealease_id}", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                        "lealease_sup", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                string sql_add;
                string commondsql = s_leaseaddsql.Replace("{COSTFLAG}", "'C'").Replace("{lealease_id}", lealease_id);
                sql_add = commondsql.Replace("{ENK}", "F");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaseadd", sql_add);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
                sql_add = commondsql.Replace("{ENK}", "E");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leaseadd_enk", sql_add);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                string sql_sub;
                commondsql = s_leaseaddsql.Replace("leaseadd", "leasesub").
                    Replace(FDVLib.cJTApplicationText.GetUserMessage("TILLEGGSKOSTNADER"),
                    FDVLib.cJTApplicationText.GetUserMessage("FRADRAG"));
                commondsql = commondsql.Replace("{COSTFLAG}", "'D'").Replace("{lealease_id}", lealease_id);
                sql_sub = commondsql.Replace("{ENK}", "F");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasesub", sql_sub);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);
                sql_sub = commondsql.Replace("{ENK}", "E");
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "leasesub_enk", sql_sub);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                // Remarks are matched through table_name and pk_1_value as text, not a lease
                // column. They are sorted newest first, using modified_date when set and
                // created_date otherwise.
                commonsql = string.Format("select * from remark where table_name = 'LEALEASE' and pk_1_value = '{0}' order by nvl(modified_date, created_date) desc", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                        "remark", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dbReturn = GetCurrentRentPrices(lealease_id);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                // The join adds paragraph_ident, lea_type, edit_flag and copy_flag, which Save
                // leaves out of its leasepara SQL.
                commonsql = "select lp.*, lpg.paragraph_ident, lpg.lea_type, lpg.edit_flag, lpg.copy_flag from leasepara lp inner join leaparagraph lpg on lp.leaparagraph_id = lpg.leaparagraph_id " +
                            string.Format("where lp.lealease_id = {0} ", lealease_id) + "order by lp.sorting";
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                        "leasepara", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                DataTable dt = ds_object.Tables["leasepara"];

                // dt is passed by ref, so the method may replace the reference. AcceptChanges then
                // marks the filled values as unchanged.
                dbReturn = FDVLib.cDBParagraph.FillBLOBInParagraphTable(ActiveDatabase.DatabaseHandler, ref dt, false);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                dt.AcceptChanges();


                commonsql = string.Format("select * from leaseorg where lealease_id = {0}", lealease_id);
                dbReturn = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                        "leaseorg", commonsql);
                if (dbReturn != "OK") throw new DatabaseException(dbReturn);

                GetDocumentsAndImages(lealease_id);

                // These columns are computed, and Save leaves them out of its lealease SQL.
                dr["fakt_forrigeaar"] = ContractSumYear((DateTime.Now.Year - 1).ToString());
                dr["fakt_iaar"] = ContractSumYear(DateTime.Now.Year.ToString());

                // Only row 0 is accepted, so the computed values do not show as edits.
                dr.AcceptChanges();
            }
            catch (DatabaseException dbe)
            {
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Creates an image for a signed contract. A pdf placeholder if it exists, otherwise a "new" placeholder.
        /// </summary>
        /// <param name="lealeaseRow">A lealease row.</param>
        private void GetSignedContractImage(DataRow lealeaseRow)
        {
            // Any exception while building the image is ignored, so GetData continues without
            // changing signeddoc.
            try
            {
                Image outputImage;
                // A non-empty signed_doc_id picks the PDFDocument image, and otherwise NewLarge is
                // used.
                if (lealeaseRow["signed_doc_id"].ToString().Length > 0)
                {   
                   outputImage = WelriLix.cFDVImageRes.GetJTImage("PDFDocument");
                }
                else
                {
                    outputImage = WelriLix.cFDVImageRes.GetJTImage("NewLarge");
                }
                // The image is stored as PNG bytes in signeddoc. Accepting the row keeps that
                // write from counting as a change.
                System.IO.MemoryStream ms2 = new System.IO.MemoryStream();
                outputImage.Save(ms2, System.Drawing.Imaging.ImageFormat.Png);
                lealeaseRow["signeddoc"] = ms2.ToArray();
                lealeaseRow.AcceptChanges();
            }
            catch
            {}
        }
    }
}
