/*
 * Saves a lease contract held in the DataSet ds_object, with the lealease table holding the lease
 * as its first row and the other tables holding its child rows. Save runs in a fixed order:
 * privilege and content checks, change logging, deletes, per-row validation, updates, then
 * inserts. After the writes it recalculates prices and room status and refreshes dependent rows.
 * Every failure is turned into a user-facing string by DecodeDatabaseMessage, so callers get "OK"
 * or a message back instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using Invoicing;
using JobPlanGeneration;

namespace FDVSQL.Objektklasser
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    /// <summary>
    ///Contract class.
    /// </summary>
    public partial class LeieKontrakt:cObject
    {
        /// <summary>
        /// Saves the project data
        /// </summary>
        /// <returns></returns>
        public override string Save()
        {
            // res starts as "OK" and each check below overwrites it. A check that does not return
            // "OK" is thrown as a DatabaseException, so the success path ends with res still "OK".
            string res = "OK";
            try
            {
                // The "Update" privilege is checked before ds_object is touched, so a refused user
                // changes nothing, not even the lease ident.
                res = CheckPrivilegies("Update");
                if (res != "OK")
                {
                    throw new DatabaseException(res);
                }
                // GetNextLeaseIdent's result is written only when it is non-empty, so an empty
                // string keeps the lease_ident the row already has.
                string lease_ident = GetNextLeaseIdent();
                if (lease_ident.Length > 0)
                {
                    ds_object.Tables["lealease"].Rows[0]["lease_ident"] = lease_ident;
                }
                // These checks read only the DataSet and run before any table is written. The
                // first one that fails aborts the save with its own message.
                res = ValidatePropertyObjectsNotMixed();
                if (res != "OK")
                {
                    throw new DatabaseException(res);
                }
                // The unique-property rule runs only when Fakturering.UniquePropertyForContract is
                // set.
                if (Fakturering.UniquePropertyForContract)
                {
                    res = ValidateUniqueProperty();
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                }
                // Settlement rules are validated only when cStartData.CheckModule reports the
                // "AVREGNING" module.
                if (cStartData.CheckModule("AVREGNING"))
                {
                    res = ValidateSettlementRules();
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                }
                // Cost rows and the description length of the four cost and deduction tables are
                // checked only when cStartData.CustomerID is "5337".
                if (cStartData.CustomerID == "5337")
                {
                    res = ValidateCostRows();
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    res = ValidateDescriptionLength("leaseadd");
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    res = ValidateDescriptionLength("leaseadd_enk");
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    res = ValidateDescriptionLength("leasesub");
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    res = ValidateDescriptionLength("leasesub_enk");
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                }

                // Cost and deduction lines without a category, and invalid paragraph ids, are
                // rejected here before any table is written.
                foreach (string addTable in new string[] { "leaseadd", "leaseadd_enk", "leasesub", "leasesub_enk" })
                {
                    foreach (DataRow row in ds_object.Tables[addTable].Rows)
                    {
                        // RowState is tested before the column is read. Reading a Deleted row's
                        // current value would throw, and the short-circuit skips those rows.
                        if (row.RowState == DataRowState.Added && row["leaadd_id"].ToString().Length == 0)
                        {
                            // The message text depends on the customer id. Each text is a fixed
                            // literal and does not come from cJTApplicationText.
                            throw new DatabaseException(cStartData.CustomerID == "5337" ? "Kategori må angis" :
                                "Kostnadstype må angis");
                        }
                    }
                }
                // This runs only when ds_object has added rows. Any leasepara row that is not
                // deleted and whose leaparagraph_id is null or negative rejects the save. A null
                // is read as -1, so a row with no paragraph id fails the same way as one with id
                // -3.
                if (ds_object.HasChanges(System.Data.DataRowState.Added)
                    && ds_object.Tables["leasepara"].AsEnumerable().Count(r => r.RowState != DataRowState.Deleted && (r.Field<int?>("leaparagraph_id") ?? -1) < 0) > 0)
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("INVALIDPARA"));
                }

                // Changes are logged for the tables in ht_logtables before any delete, update or
                // insert runs.
                HelpClasses.LogChanges(ref ds_object, ht_logtables);

                // This collects the location codes of deleted leasepro rows. After all writes it
                // is passed to RomStatus.UpdateFlatsAndRoomsForLealease.
                Hashtable ht_flatstodelete = new Hashtable();

                if (ds_object.HasChanges(System.Data.DataRowState.Deleted))
                {
                    int counter = 0;
                    // Deleted rows are read through DataRowVersion.Original, because ADO.NET does
                    // not let code read the current version of a deleted row.
                    foreach (DataRow row in ds_object.Tables["leasepro"].Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            if (row["probld_code", DataRowVersion.Original].ToString().Length > 0)
                            {
                                // A row is recorded only when it has a building code and also a
                                // room code or a flat code. Keys run 0, 1, 2 in the order the rows
                                // are found. For example, a deleted row with building "B1", room
                                // "" and flat "F2" becomes entry 0 holding ["B1", "", "F2"].
                                if (row["probldrom_code", DataRowVersion.Original].ToString().Length > 0
                                    || row["probldflat_code", DataRowVersion.Original].ToString().Length > 0)
                                {
                                    List<string> probld_code = new List<string>();
                                    probld_code.Add(row["probld_code", DataRowVersion.Original].ToString());
                                    probld_code.Add(row["probldrom_code", DataRowVersion.Original].ToString());
                                    probld_code.Add(row["probldflat_code", DataRowVersion.Original].ToString());
                                    ht_flatstodelete.Add(counter, probld_code);
                                    counter++;
                                }
                            }
                            // The leacpipro rows that belong to the deleted leasepro row are
                            // removed with a direct SQL delete before the leasepro delete further
                            // down.
                            HelpClasses.RunDeleteCommand("delete from leacpipro where leasepro_id = " + row["leasepro_id", DataRowVersion.Original].ToString());
                        }
                    }


                    foreach (DataRow row in ds_object.Tables["leaseadd"].Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // Likewise, the leacpiadd rows of each deleted leaseadd row are
                            // removed before the leaseadd delete.
                            HelpClasses.RunDeleteCommand("delete from leacpiadd where leaseadd_id = " + row["leaseadd_id", DataRowVersion.Original].ToString());
                        }
                    }
                    //Just before the lease is deleted, the associated documents
                    //should be deleted.
                    HelpClasses.DeleteFromTable(ds_object, "objekt_rel_i", "objekt_rel", null, new List<String> { "dok_tittel", "image_id", "image" });
                    // Each call names the DataSet table and then the database table. The two
                    // document tables both map to objekt_rel, and each has its own column list.
                    HelpClasses.DeleteFromTable(ds_object, "objekt_rel_d", "objekt_rel", null, new List<String> { "dok_ref", "rev", "dok_tittel",
                        "dok_type", "dok_filnavn", "external_url", "period_number", "period_year", "doc_id", "icon"});
                    HelpClasses.DeleteFromTable(ds_object, "leasepara", "leasepara", null,
                        new List<string>(new string[] { "paragraph_ident", "lea_type", "edit_flag", "copy_flag" }));
                    HelpClasses.DeleteFromTable(ds_object, "leaseorg");
                    HelpClasses.DeleteFromTable(ds_object, "leavarsel");
                    HelpClasses.DeleteFromTable(ds_object, "remark");
                    // The _enk tables are deleted through the same database tables as leaseadd and
                    // leasesub. The child tables go first and lealease goes last, since they refer
                    // to it through lealease_id.
                    HelpClasses.DeleteFromTable(ds_object, "leasesub_enk", "leasesub", null, leaseadd_nodbfields);
                    HelpClasses.DeleteFromTable(ds_object, "leaseadd_enk", "leaseadd", null, leaseadd_nodbfields);
                    HelpClasses.DeleteFromTable(ds_object, "leasesub", "leasesub", null, leaseadd_nodbfields);
                    HelpClasses.DeleteFromTable(ds_object, "leaseadd", "leaseadd", null, leaseadd_nodbfields);
                    HelpClasses.DeleteFromTable(ds_object, "leasepro", "leasepro", null, LeieKontrakt.LeaseProDisplayFields);
                    HelpClasses.DeleteFromTable(ds_object, "leaserep", "leaserep", null, new List<string>(new string[] { "ecoreptypename" }));
                    HelpClasses.DeleteFromTable(ds_object, "lealease", "lealease", null, new List<string>(new string[] { "signeddoc", "fakt_forrigeaar", "fakt_iaar" }));
                }

                // Every leasepro row is validated for rental objects and cost categories, and the
                // first failure aborts the save. SetPeriodRule is then applied to that row, and
                // the next two loops apply it to each leaseadd and leasesub row.
                foreach (DataRow row in ds_object.Tables["leasepro"].Rows)
                {
                    res = ValidateRentalObjects(row);
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    res = ValidateCostCategories(row);
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    SetPeriodRule(row);
                }//End foreach
                foreach (DataRow row in ds_object.Tables["leaseadd"].Rows)
                {
                    SetPeriodRule(row);
                }//End foreach

                foreach (DataRow row in ds_object.Tables["leasesub"].Rows)
                {
                    SetPeriodRule(row);
                }//End foreach

                if (ds_object.HasChanges(System.Data.DataRowState.Modified))
                {
                    // The lease row is stamped and checked only when that row itself is Modified.
                    // Changes in child tables alone skip this block.
                    if (ds_object.Tables["lealease"].Rows[0].RowState == DataRowState.Modified)
                    {
                        DataRow row = ds_object.Tables["lealease"].Rows[0];
                        // The approval stamp follows the approved flag only when the flag has
                        // changed. Changing "N" to "J" records the current user and time, and
                        // changing "J" to "N" clears both. An unchanged flag keeps its stamp.
                        if (row["approved"].ToString() != row["approved", DataRowVersion.Original].ToString())
                        {
                            if (row["approved"].ToString() == "J")
                            {
                                row["approved_by"] = cStartData.JTUser;
                                row["approved_date"] = DateTime.Now;
                            }
                            else
                            {
                                row["approved_by"] = DBNull.Value;
                                row["approved_date"] = DBNull.Value;
                            }
                        }
                        // pay_dates is cleared when the payment frequency changes from a non-empty
                        // original value. Changing from "M" to "Q" clears it, while setting a
                        // frequency for the first time keeps it.
                        if (ds_object.Tables["lealease"].Rows[0]["leafreq_type", DataRowVersion.Original].ToString().Length > 0
                            && ds_object.Tables["lealease"].Rows[0]["leafreq_type", DataRowVersion.Original].ToString()
                            != ds_object.Tables["lealease"].Rows[0]["leafreq_type"].ToString())
                        {
                            ds_object.Tables["lealease"].Rows[0]["pay_dates"] = System.DBNull.Value;
                        }
                        //Seksjon
                        if (cStartData.CustomerID == "5337")
                        {
                            DataRow row2 = ds_object.Tables["lealease"].Rows[0];
                            //Test at utløp og slutt ikke er registrert samtidig
                            if (row2["expiration_date"].ToString().Length > 0 && row2["rent_end_date"].ToString().Length > 0)
                            {
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("EXPIREDATEANDENDDATE"));
                            }
                            // These messages appear only when expiration_date has changed. They
                            // are shown through cUserMessage and do not stop the save.
                            if (row2["expiration_date"].ToString() != row2["expiration_date", DataRowVersion.Original].ToString())
                            {
                                // One message is shown when no end date existed before and an
                                // expiration date is now set. Another is shown when the old end
                                // date and the new expiration date differ as strings.
                                if (row2["rent_end_date", DataRowVersion.Original].ToString().Length == 0 && row2["expiration_date"].ToString().Length > 0)
                                {
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTENDDATEFINISHED"));
                                }
                                else if (row2["rent_end_date", DataRowVersion.Original].ToString().Length > 0 && row2["expiration_date"].ToString().Length > 0
                                    && row2["rent_end_date", DataRowVersion.Original].ToString() != row2["expiration_date"].ToString())
                                {
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ENDDATEDIFFERSFROMEXPIRYDATE"));
                                }
                                if (row2["expiration_date"].ToString().Length > 0)
                                {
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EXPIRYFIELDMESSAGE"));
                                }
                            }
                            // A fixed-term lease (tidsbestemt "J") must have a rent end date, and
                            // any other lease must not have one. Either violation aborts the save.
                            if (row2["tidsbestemt"].ToString() == "J")
                            {
                                if (row2["rent_end_date"].ToString().Length == 0)
                                {
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("FIXEDTERMENDMUSTEXIST"));
                                }
                            }
                            else
                            {
                                if (row2["rent_end_date"].ToString().Length > 0)
                                {
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTFIXEDNOTENDDATE"));
                                }
                            }
                            // varsel418_dato is set to 18 days from now only when the flag turns
                            // to "J". It keeps its value while the flag stays "J" and is cleared
                            // whenever the flag is anything else.
                            if (row2["varsel418"].ToString() == "J" && row2["varsel418", DataRowVersion.Original].ToString() != "J")
                            {
                                row2["varsel418_dato"] = DateTime.Now.AddDays(18);
                            }
                            else if (row2["varsel418"].ToString() != "J")
                            {
                                row2["varsel418_dato"] = System.DBNull.Value;
                            }
                        }
                    }
                    // Updates run after the deletes. The same column list is passed for each table
                    // on delete, update and insert.
                    HelpClasses.UpdateTable(ds_object, "lealease", "lealease", null, new List<string>(new string[] { "signeddoc", "fakt_forrigeaar", "fakt_iaar" }));
                    HelpClasses.UpdateTable(ds_object, "leaserep", "leaserep", null, new List<string>(new string[] { "ecoreptypename" }));
                    foreach (DataRow row in ds_object.Tables["leasepro"].Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            // On a modified leasepro row with an empty common_pct, the estimated
                            // percentage is copied in before the update. An existing common_pct is
                            // left as it is.
                            if (row["estimated_common_pct"].ToString().Length > 0 && row["common_pct"].ToString().Length == 0)
                            {
                                row["common_pct"] = row["estimated_common_pct"];
                            }
                            // EndEdit commits the field changes made above to the row before
                            // UpdateTable reads it.
                            row.EndEdit();
                        }
                    }
                    HelpClasses.UpdateTable(ds_object, "leasepro", "leasepro", null, LeieKontrakt.LeaseProDisplayFields);
                    HelpClasses.UpdateTable(ds_object, "leaseadd", "leaseadd", null, leaseadd_nodbfields);
                    HelpClasses.UpdateTable(ds_object, "leasesub", "leasesub", null, leaseadd_nodbfields);
                    // leaseadd_enk and leasesub_enk are written to the leaseadd and leasesub
                    // database tables. The enkeltfaktura value set on insert below is what tells
                    // their rows apart from the others.
                    HelpClasses.UpdateTable(ds_object, "leaseadd_enk", "leaseadd", null, leaseadd_nodbfields);
                    HelpClasses.UpdateTable(ds_object, "leasesub_enk", "leasesub", null, leaseadd_nodbfields);

                    HelpClasses.UpdateTable(ds_object, "leaseorg");

                    foreach (DataRow row in ds_object.Tables["leavarsel"].Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            // Acknowledgement follows the same pattern as approval. Turning
                            // kvittert to "J" stamps the current time and user, turning it away
                            // from "J" clears both, and no change keeps them.
                            if (row["kvittert"].ToString() != row["kvittert", DataRowVersion.Original].ToString())
                            {
                                if (row["kvittert"].ToString() == "J")
                                {
                                    row["kvittert_dato"] = DateTime.Now;
                                    row["kvittert_av"] = cStartData.JTUser;
                                }
                                else
                                {
                                    row["kvittert_dato"] = System.DBNull.Value;
                                    row["kvittert_av"] = System.DBNull.Value;
                                }
                            }
                            row.EndEdit();
                        }
                    }
                    HelpClasses.UpdateTable(ds_object, "leavarsel");
                    HelpClasses.UpdateTable(ds_object, "leasepara", "leasepara", null,
                        new List<string>(new string[] { "paragraph_ident", "lea_type", "edit_flag", "copy_flag" }));
                    // Every modified remark gets the current user and time before remark is
                    // updated.
                    foreach (DataRow row in ds_object.Tables["remark"].Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            row["modified_by"] = cStartData.JTUser;
                            row["modified_date"] = DateTime.Now;
                            row.EndEdit();
                        }
                    }
                    HelpClasses.UpdateTable(ds_object, "remark");
                }
                // The insert block runs when any table has added rows, even when the lease itself
                // is not new.
                if (ds_object.HasChanges(System.Data.DataRowState.Added))
                {
                    DataRow lease_row = ds_object.Tables["lealease"].Rows[0];
                    // A lealease_id of "-1" marks a new lease. Its lease_ident must not exist yet,
                    // and only then is a new id taken from the lealease__lealease_id sequence.
                    if (ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString() == "-1")
                    {
                        // Single quotes are doubled to build the SQL literal. For example, an
                        // ident A'1 becomes 'A''1'.
                        int check_lease = HelpClasses.GetDBInt("select count(*) from lealease where lease_ident = '"
                            + ds_object.Tables["lealease"].Rows[0]["lease_ident"].ToString().Replace("'", "''") + "'");
                        if (check_lease > 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("OBJEXISTS",
                                ds_object.Tables["lealease"].Rows[0]["lease_ident"].ToString()));
                        }
                        int leaseid = -1;
                        // NextSequenceId fills leaseid through ref. The id is stored on the lease
                        // row before any child row copies it into lealease_id.
                        DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref leaseid, "lealease__lealease_id");
                        ds_object.Tables["lealease"].Rows[0]["lealease_id"] = leaseid;
                    }
                    // On a new lease row, approval is stamped from the approved flag alone,
                    // because there is no original value to compare with.
                    if (lease_row.RowState == DataRowState.Added)
                    {
                        if (lease_row["approved"].ToString() == "J")
                        {
                            lease_row["approved_by"] = cStartData.JTUser;
                            lease_row["approved_date"] = DateTime.Now;
                        }
                        else
                        {
                            lease_row["approved_by"] = DBNull.Value;
                            lease_row["approved_date"] = DBNull.Value;
                        }
                        // A missing turnover_use_mag is set to 0 before insert.
                        if (lease_row["turnover_use_mag"] == DBNull.Value)
                        {
                            lease_row["turnover_use_mag"] = 0;
                        }
                    }
                    // The same date rules as on update apply to a new lease, except that no
                    // messages are shown. Here varsel418_dato is set whenever the flag is "J".
                    if (cStartData.CustomerID == "5337")
                    {
                        DataRow row2 = ds_object.Tables["lealease"].Rows[0];
                        if (row2["expiration_date"].ToString().Length > 0 && row2["rent_end_date"].ToString().Length > 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("EXPIRANDENDDATE"));
                        }
                        if (row2["tidsbestemt"].ToString() == "J")
                        {
                            if (row2["rent_end_date"].ToString().Length == 0)
                            {
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("FIXEDTERMDATENOTSET"));
                            }
                        }
                        else
                        {
                            if (row2["rent_end_date"].ToString().Length > 0)
                            {
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTFIXEDTERMDATESET"));
                            }
                        }
                        if (row2["varsel418"].ToString() == "J")
                        {
                            row2["varsel418_dato"] = DateTime.Now.AddDays(18);
                        }
                        else
                        {
                            row2["varsel418_dato"] = System.DBNull.Value;
                        }
                    }//seksjon
                    // The lease is inserted before its child tables, because each of them copies
                    // its lealease_id.
                    HelpClasses.InsertIntoTable(ds_object, "lealease", "lealease", null, new List<string>(new string[] { "signeddoc", "fakt_forrigeaar", "fakt_iaar" }));
                    //Put in the lease ID on leaserep, check lealease_id

                    int rownum = 0;
                    List<int> rows_del = new List<int>();
                    foreach (DataRow row in ds_object.Tables["leaserep"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // An added leaserep row with no ecorep_id is not saved. Its index is
                            // recorded, and the row is removed from the DataTable after the loop.
                            if (row["ecorep_id"].ToString().Length == 0)
                            //Not should be inserted since no ecorep has been selected
                            {
                                row.CancelEdit();
                                rows_del.Add(rownum);
                            }
                            else
                            {
                                // Only a negative leaserep_id is replaced from the sequence. An
                                // empty id is left as it is.
                                if (row["leaserep_id"].ToString().Length > 0 && Convert.ToInt32(row["leaserep_id"]) < 0)
                                {
                                    int LeaseRepID = -1;
                                    DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeaseRepID, "leaserep__leaserep_id");
                                    row["leaserep_id"] = LeaseRepID;
                                }
                                row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                                row.EndEdit();
                            }
                        }
                        rownum++;
                    }
                    //Delete the rows that not should be inserted
                    for (int cnt = rows_del.Count - 1; cnt >= 0; cnt--)
                    {
                        ds_object.Tables["leaserep"].Rows.RemoveAt(rows_del[cnt]);
                    }
                    rows_del = null;
                    HelpClasses.InsertIntoTable(ds_object, "leaserep", "leaserep", null, new List<string>(new string[] { "ecoreptypename" }));
                    foreach (DataRow row in ds_object.Tables["leasepro"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // A leasepro id that is empty or negative is replaced from the
                            // leasepro__leasepro_id sequence, and a positive id is kept. The same
                            // rule applies to the leaseadd and leasesub ids below.
                            if (row["leasepro_id"].ToString().Length == 0 || (row["leasepro_id"].ToString().Length > 0 && Convert.ToInt32(row["leasepro_id"]) < 0))
                            {
                                int LeaseProID = -1;
                                DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeaseProID, "leasepro__leasepro_id");
                                row["leasepro_id"] = LeaseProID;
                            }
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            // On insert, common_pct is replaced by the value from
                            // InvoiceCalculations.EstimateCommonAreaPercentage for the row.
                            row["common_pct"] = InvoiceCalculations.EstimateCommonAreaPercentage(row);
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leasepro", "leasepro", null, LeieKontrakt.LeaseProDisplayFields);
                    //###############LEASEADD#########################
                    foreach (DataRow row in ds_object.Tables["leaseadd"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["leaseadd_id"].ToString().Length == 0 || (row["leaseadd_id"].ToString().Length > 0 && Convert.ToInt32(row["leaseadd_id"]) < 0))
                            {
                                int LeaseaddID = -1;
                                DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeaseaddID, "leaseadd__leaseadd_id");
                                row["leaseadd_id"] = LeaseaddID;
                            }
                            // A cost or deduction line without a category is rejected, and the
                            // message wording depends on the customer. The same rule is also
                            // checked before any table is written.
                            if (row["leaadd_id"].ToString().Length == 0)
                            {
                                throw new DatabaseException(cStartData.CustomerID == "5337" ? "Kategori må angis" : 
                                    "Kostnadstype må angis");
                            }
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            // An empty enkeltfaktura defaults to "F" for leaseadd and leasesub
                            // rows, and to "E" for the _enk rows, which share the same database
                            // tables.
                            if (row["enkeltfaktura"].ToString().Length == 0)
                            {
                                row["enkeltfaktura"] = "F";
                            }
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leaseadd", "leaseadd", null, leaseadd_nodbfields);
                    foreach (DataRow row in ds_object.Tables["leaseadd_enk"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // The _enk rows take their ids from the same sequence as leaseadd,
                            // because both are written to the leaseadd table.
                            if (row["leaseadd_id"].ToString().Length == 0 || (row["leaseadd_id"].ToString().Length > 0 && Convert.ToInt32(row["leaseadd_id"]) < 0))
                            {
                                int LeaseaddID = -1;
                                DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeaseaddID, "leaseadd__leaseadd_id");
                                row["leaseadd_id"] = LeaseaddID;
                            }
                            if (row["leaadd_id"].ToString().Length == 0)
                            {
                                throw new DatabaseException(cStartData.CustomerID == "5337" ? "Kategori må angis" :
                                    "Kostnadstype må angis");
                            }
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            if (row["enkeltfaktura"].ToString().Length == 0)
                            {
                                row["enkeltfaktura"] = "E";
                            }
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leaseadd_enk", "leaseadd", null, leaseadd_nodbfields);

                    foreach (DataRow row in ds_object.Tables["leasesub"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["leasesub_id"].ToString().Length == 0 || (row["leasesub_id"].ToString().Length > 0 && Convert.ToInt32(row["leasesub_id"]) < 0))
                            {
                                int LeasesubID = -1;
                                DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeasesubID, "leasesub__leasesub_id");
                                row["leasesub_id"] = LeasesubID;
                            }
                            if (row["leaadd_id"].ToString().Length == 0)
                            {
                                throw new DatabaseException(cStartData.CustomerID == "5337" ? "Kategori må angis" :
                                    "Kostnadstype må angis");
                            }
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            if (row["enkeltfaktura"].ToString().Length == 0)
                            {
                                row["enkeltfaktura"] = "F";
                            }
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leasesub", "leasesub", null, leaseadd_nodbfields);

                    foreach (DataRow row in ds_object.Tables["leasesub_enk"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["leasesub_id"].ToString().Length == 0 || (row["leasesub_id"].ToString().Length > 0 && Convert.ToInt32(row["leasesub_id"]) < 0))
                            {
                                int LeasesubID = -1;
                                DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeasesubID, "leasesub__leasesub_id");
                                row["leasesub_id"] = LeasesubID;
                            }
                            if (row["leaadd_id"].ToString().Length == 0)
                            {
                                throw new DatabaseException(cStartData.CustomerID == "5337" ? "Kategori må angis" :
                                    "Kostnadstype må angis");
                            }
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            if (row["enkeltfaktura"].ToString().Length == 0)
                            {
                                row["enkeltfaktura"] = "E";
                            }
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leasesub_enk", "leasesub", null, leaseadd_nodbfields);

                    //###############ORGANISASJON#######################
                    foreach (DataRow row in ds_object.Tables["leaseorg"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // A leaseorg id is replaced only when it is present and negative.
                            if (row["leaseorg_id"].ToString().Length > 0 && Convert.ToInt32(row["leaseorg_id"]) < 0)
                            {
                                int LeaseorgID = -1;
                                DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeaseorgID, "leaseorg__leaseorg_id");
                                row["leaseorg_id"] = LeaseorgID;
                            }
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leaseorg");
                    //###############VARSLER#######################
                    foreach (DataRow row in ds_object.Tables["leavarsel"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // Every added leavarsel row gets a new id from its sequence, whatever
                            // id it already had.
                            int LeavarselID = -1;
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref LeavarselID, "leavarsel__leavarsel_id");
                            row["leavarsel_id"] = LeavarselID;
                            row["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            // An alert that is already acknowledged when created gets the current
                            // time and user.
                            if (row["kvittert"].ToString() == "J")
                            {
                                row["kvittert_dato"] = DateTime.Now;
                                row["kvittert_av"] = cStartData.JTUser;
                            }
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leavarsel");
                    //###############REMARK#######################
                    foreach (DataRow row in ds_object.Tables["remark"].Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // A remark is linked to the lease through table_name "LEALEASE" and
                            // pk_1_value set to the lease id. It gets its id and creation stamp
                            // here.
                            int RemarkID = -1;
                            DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref RemarkID, "remark_id_seq");
                            row["remark_id"] = RemarkID;
                            row["table_name"] = "LEALEASE";
                            row["pk_1_value"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                            row["created_date"] = DateTime.Now;
                            row["created_by"] = cStartData.JTUser;
                            row.EndEdit();
                        }
                    }
                    HelpClasses.InsertIntoTable(ds_object, "remark");
                    //###############PARAGRAF#######################
                    if (ds_object.Tables["leasepara"].AsEnumerable().Count(r => r.Field<int>("leaparagraph_id") < 0) > 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("INVALIDPARA"));
                    }
                    HelpClasses.InsertIntoTable(ds_object, "leasepara", "leasepara", null,
                        new List<string>(new string[] { "paragraph_ident", "lea_type", "edit_flag", "copy_flag" }));

                    //###############DOKUMENT, Images#######################
                    HelpClasses.InsertIntoTable(ds_object, "objekt_rel_i", "objekt_rel", null, new List<String> { "dok_tittel", "image_id", "image" });
                    //###############DOKUMENT, References#######################
                    HelpClasses.InsertIntoTable(ds_object, "objekt_rel_d", "objekt_rel", null, new List<String> { "dok_ref", "rev", "dok_tittel",
                        "dok_type", "dok_filnavn", "external_url", "period_number", "period_year", "doc_id", "icon"});
                }

                Hashtable leascpi_names = new Hashtable();
                leascpi_names.Add("leasepro_log", LeaseProDisplayFields);
                leascpi_names.Add("leaseadd_log", leaseadd_nodbfields);
                leascpi_names.Add("leasesub_log", leaseadd_nodbfields);
                // This step and the next run after every delete, update and insert, so the lease
                // id and the child rows are already in the database.
                if (ds_object.Tables["lealease"].Rows.Count > 0)
                {
                    //####### UPDATE NU_PRIS FIELD,  IMPLEMENTED 8.5.1 2010/11 ########
                    if (this.UpdateAarsPris)
                    {
                        bool ok_act = false;
                        ok_act = (Invoicing.Fakturering.UpdateOneContract(ds_object.Tables["lealease"].Rows[0]["lealease_id"], null, false, true) == "OK");
                        
                        RefreshDataSetWithUpdatedPrognosis(ok_act);
                    }

                    // Room and flat status for the lease is updated, using the codes collected
                    // from deleted leasepro rows.
                    Invoicing.RomStatus.UpdateFlatsAndRoomsForLealease(ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString(),
                        ht_flatstodelete);
                }
                // Rows[0] is read only when the lealease table still holds a row.
                if (ds_object.Tables["lealease"].Rows.Count > 0)
                {
                    // The leasepro rows are refreshed first and the leaseadd and leasesub rows
                    // after, both for the saved lease id.
                    UpdateLeasePro(ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString());
                    UpdateLeaseAddAndSub(ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString());
                }

            }//End try
            catch (DatabaseException ex)
            {
                // A DatabaseException's DatabaseMessage, including the messages thrown by the
                // checks above, is mapped to a user text. The result is returned rather than
                // rethrown.
                res = DecodeDatabaseMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // Any other exception's Message goes through the same mapping, so Save reports
                // failures only through its return value.
                res = DecodeDatabaseMessage(ex.Message);
            }
            return res;
        }//End function

        /// <summary>
        /// This maps a database error text to a user message by finding a known constraint name
        /// inside it, and returns the text unchanged when none matches. dbMessage must not be null,
        /// because Contains is called on it.
        /// </summary>
        private string DecodeDatabaseMessage(string dbMessage)
        {
            // The order of these checks matters because the tests are substring matches.
            // "FK_LEASEPRO__PROBLD" is contained in "FK_LEASEPRO__PROBLDFLAT", and
            // "FK_LEASEPRO__PRO" is contained in every longer name. A message naming
            // FK_LEASEPRO__PROBLDROM therefore reaches its own branch only because the longer
            // names are tested before PROBLD and PRO.
            if (dbMessage.Contains("FK_LEASEPRO__PROBLDFLAT"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROBLDFLAT");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PROBLDFLOOR"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROBLDFLOOR");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PROBLDROM"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROBLDROM");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PROBLDZONE"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROBLDZONE");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PROGROUND"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROGROUND");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PROLAND"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROLAND");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PROBLD"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PROBLD");
            }
            else if (dbMessage.Contains("FK_LEASEPRO__PRO"))
            {
                return cJTApplicationText.GetUserMessage("FK_LEASEPRO__PRO");
            }
            else if (dbMessage.Contains("UK_LEASEPRO"))
            {
                return cJTApplicationText.GetUserMessage("UK_LEASEPRO");
            }
            else
            {
                // A message with no known constraint name, such as one from a failed check in
                // Save, is passed through as it is.
                return dbMessage;
            }
        }
    }//End class
}//End namespace
