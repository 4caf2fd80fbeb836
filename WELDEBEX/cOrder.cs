/*
 * Keeps one order or request header in a DataSet, together with its lines, the candidate request
 * lines, the supplier rows and three link tables, and runs loading, status calculation and saving
 * for that header. A caller constructs the object, which builds the empty schema and can load by
 * key through GetData. Edits are made on the rows, and Save then runs SetCostFields and SetStatus
 * before writing updates, inserts and deletes through oRelTables. SetStatus turns line quantities
 * into line and header statuses. It also books received stock into store locations, FIFO fields
 * and article prices, so those saves happen before any order row is written. Static helpers answer
 * single questions about order lines by SQL, and results travel as strings, where "OK" means
 * success and anything else is a message for the user.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using JTLib;
using JTUserMessage;
using JTDBConn;

namespace WELDEBEX
{
    /// <summary>
    /// Row 0 of t09bestilling is treated as the one header; most methods index Rows[0] directly, so
    /// an empty header table ends in an index error. sobjcategory and sobjvariant carry the
    /// category from GetData or NewObject into Save and FindRelationInfo. ObjectID holds the header
    /// key after a load and is read again after each save pass, because an insert or update may set
    /// it.
    /// </summary>
    public class cOrder : cObject
    {
        /// <summary>
        /// Builds the empty dataset schema. total_antatt_pris on the header sums antatt_pris over
        /// the related lines through the relation. If any step throws, ds_object is left null.
        /// </summary>
        protected override void CreateDataSet()
        {
            // Order matters here: both tables must exist before the relation is added, and the
            // relation must exist before the computed column is added, because the expression
            // Sum(Child.antatt_pris) is resolved through the relation when the column is created.
            try
            {
                ds_object = new DataSet();
                // oRelTables is created once here and kept; Save writes every table through it and
                // GetData relies on the table schemas it builds, so CreateDataSet must have
                // succeeded before either is called.
                oRelTables = new cRelTables(activeconn);
                oRelTables.t09bestilling_DataSet(ref ds_object, "t09bestilling");
                oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");

                // Header and line rows join on bestref_k. By default the relation also adds
                // constraints, so while EnforceConstraints is on, header bestref_k values must be
                // unique and a line with a non-null bestref_k must match a header row in this
                // DataSet; a line with a null bestref_k, as MoveBestLine creates, is accepted.
                DataRelation ordLineRel = new DataRelation("rel_t10bestillings_linje", ds_object.Tables["t09bestilling"].Columns["bestref_k"], ds_object.Tables["t10bestillings_linje"].Columns["bestref_k"]);
                ds_object.Relations.Add(ordLineRel);
                ordLineRel = null;
                // The total is computed by the DataSet itself and follows any change to a related
                // line's antatt_pris without code; Sum skips lines whose antatt_pris is null.
                // Lines in t10bestillings_linje_anm never reach it because that table has no
                // relation.
                ds_object.Tables["t09bestilling"].Columns.Add("total_antatt_pris", typeof(double), "Sum(Child.antatt_pris)");

                // The second line table uses the same schema but is not part of the relation, so
                // request lines shown as candidates do not count in the order's total.
                oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje_anm");
                // The supplier table and the three link tables are created by name; GetData,
                // RefreshRelBest, SetRelBest, FindRelationInfo, CopyFromAnm and Save find them by
                // these exact names, so renaming one here means changing every lookup.
                oRelTables.t10bestilling_supp_DataSet(ref ds_object);
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_a_o");
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_i");
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_d");
            }
            catch (Exception )
            {
                // The exception is swallowed here; a null ds_object is the only trace of the
                // failure, and any later method that touches ds_object fails on it.
                ds_object = null;
            }
        }

        /// <summary>
        /// Loads this order's own lines plus the approved or partial request lines linked through
        /// ANM_ORDER that are not yet copied into any order, which are the candidates for
        /// MoveBestLine.
        /// </summary>
        private string GetRelAnmodnLinjer(string s_nodecode)
        {
            string strret = "OK";
            try
            {
                // Rows.Clear drops the rows outright, including any unsaved edits, and does not
                // mark them deleted. This is safe only because the method runs on first load from
                // GetData, or from Save after the writes, so each reload starts from empty tables.
                ds_object.Tables["t10bestillings_linje"].Rows.Clear();
                ds_object.Tables["t10bestillings_linje_anm"].Rows.Clear();
                // This order's own lines, selected by the order key in bestref_k; these are the
                // rows SetCostFields, SetStatus and Save work on.
                strret = activeconn.GetDataSet(ref ds_object,
                    "t10bestillings_linje",
                    cRelTables.Select_t10bestillings_linje
                        + " where bestref_k = '" + SqlText(s_nodecode) + "'");
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }

                // Candidate lines: status GOD or DELVIS, not yet linked (rel_bestref_k null and
                // rel_indeks null or 0), and owned by a request that has an ANM_ORDER link whose
                // kode_2 is this order. MoveBestLine copies from this table by row position, so
                // the caller's selected indexes refer to the row order of this load.
                strret = activeconn.GetDataSet(ref ds_object,
                    "t10bestillings_linje_anm",
                    cRelTables.Select_t10bestillings_linje
                    + " where status in ('GOD','DELVIS') and rel_bestref_k is null and (rel_indeks is null or rel_indeks = 0)"
                    + " and bestref_k in (select kode_1 from objekt_rel_tekst where kode_2 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_ORDER')");
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }
                return "OK";
            }
            catch (cDBException e)
            {
                // Errors are returned as text, not thrown; GetData turns a non-OK result back into
                // a cDBException so its own catch shows it to the user.
                return e.JTMessage;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Chooses the link and document queries from the category: a request is kode_1 of its
        /// ANM_ORDER links, an order is kode_2. Errors are shown to the user, not returned.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string strret = "OK";
            try
            {
                // A null or empty key loads nothing and shows no message; the tables keep whatever
                // rows they had.
                if (s_nodecode != null && s_nodecode.Length > 0)
                {
                    // The header is loaded first because its kategori decides which line query and
                    // which link queries follow.
                    strret = activeconn.GetDataSet(ref ds_object,
                        "t09bestilling",
                        cRelTables.Select_t09bestilling
                        + " where bestref_k = '" + SqlText(s_nodecode) + "'");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    // Throws an index error when no row matches; it is reported through the
                    // generic catch.
                    ObjectID = ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
                    sobjcategory = ds_object.Tables["t09bestilling"].Rows[0]["kategori"].ToString();
                    // Only ANMODN is a request; every other category, including BESTORDER and
                    // MANUAL, runs the order branches as BESTILL.
                    if (sobjcategory == "ANMODN")
                    {
                        sobjvariant = "ANMODN";
                    }
                    else
                    {
                        sobjvariant = "BESTILL";
                    }

                    // A request loads only its own lines. An order goes through
                    // GetRelAnmodnLinjer, which clears and refills both its own lines and the
                    // candidate table.
                    if (sobjvariant == "ANMODN")
                    {
                        strret = activeconn.GetDataSet(ref ds_object,
                            "t10bestillings_linje",
                            cRelTables.Select_t10bestillings_linje
                            + " where bestref_k = '" + SqlText(s_nodecode) + "'");
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }
                    }
                    else
                    {
                        strret = GetRelAnmodnLinjer(s_nodecode);
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }
                    }

                    // Supplier rows for this header, for both variants; SetStatus reads their FOR
                    // and BES statuses to choose the header status, and SetReceivedStatus rewrites
                    // them.
                    strret = activeconn.GetDataSet(ref ds_object,
                        "t10bestilling_supp",
                        cRelTables.Select_t10bestilling_supp
                        + " where bestref_k = '" + SqlText(s_nodecode) + "'");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    if (sobjvariant == "ANMODN")
                    {
                        // For a request, ANM_ORDER links are those with the request in kode_1, so
                        // kode_2 holds the linked orders; RefreshRelBest reloads from the same
                        // side.
                        strret = activeconn.GetDataSet(ref ds_object,
                            "objekt_rel_tekst_a_o",
                            "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                            + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_ORDER'");
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }

                        // Image links of a request use reltype ANM_IMAGE; the order branch uses
                        // BO_IMAGE for the same table, so each variant loads only its own kind.
                        strret = activeconn.GetDataSet(ref ds_object,
                            "objekt_rel_tekst_i",
                            "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                            + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_IMAGE'");
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }

                        // For customer "2001" with department limits, only document links that are
                        // not images and belong to an allowed department or to none are loaded.
                        // ValidDepartments is added to the SQL as it stands.
                        if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
                        {
                            strret = activeconn.GetDataSet(ref ds_object,
                                "objekt_rel_tekst_d",
                                "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                                + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_DOC' and "
                                + "(kode_2) in (select objectid from t110dok_dokument where nvl(image_id,0) = 0 "
                                + "and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE') and ("
                                + cStartData.ValidDepartments
                                + " or (jobbkat_k is null)))");
                            if (strret != "OK")
                            {
                                throw new cDBException(strret);
                            }
                        }
                        else
                        {
                            // Without the department limit, every ANM_DOC link of the request is
                            // loaded, images included.
                            strret = activeconn.GetDataSet(ref ds_object,
                                "objekt_rel_tekst_d",
                                "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                                + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_DOC'");
                            if (strret != "OK")
                            {
                                throw new cDBException(strret);
                            }
                        }
                    }
                    else
                    {
                        // For an order the same link table is filled from the other side: kode_2
                        // is this order and kode_1 is the request. CopyFromAnm reads that kode_1,
                        // and SetRelBest tests kode_2 for BESTORDER.
                        strret = activeconn.GetDataSet(ref ds_object,
                            "objekt_rel_tekst_a_o",
                            "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                            + " where kode_2 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_ORDER'");
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }

                        // Image and document links of an order use BO_IMAGE and BO_DOC and are
                        // still keyed by kode_1, like the request's links.
                        strret = activeconn.GetDataSet(ref ds_object,
                            "objekt_rel_tekst_i",
                            "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                            + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'BO_IMAGE'");
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }

                        // The same department rule as for requests, applied to BO_DOC links; the
                        // customer value and the ValidDepartments length are read from cStartData
                        // on every load.
                        if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
                        {
                            strret = activeconn.GetDataSet(ref ds_object,
                                "objekt_rel_tekst_d",
                                "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                                + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'BO_DOC' and "
                                + "(kode_2) in (select objectid from t110dok_dokument where nvl(image_id,0) = 0 "
                                + "and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE') and ("
                                + cStartData.ValidDepartments
                                + " or (jobbkat_k is null)))");
                            if (strret != "OK")
                            {
                                throw new cDBException(strret);
                            }
                        }
                        else
                        {
                            strret = activeconn.GetDataSet(ref ds_object,
                                "objekt_rel_tekst_d",
                                "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                                + " where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'BO_DOC'");
                            if (strret != "OK")
                            {
                                throw new cDBException(strret);
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                // Failures are shown to the user and swallowed. Tables loaded before the failing
                // query keep their rows, so the object can be left partly filled with no sign
                // except the message.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Reloads only the ANM_ORDER links that have ObjectID in kode_1, the side GetData uses for
        /// requests. Rows.Clear drops any unsaved link rows first. Errors are shown to the user and
        /// not returned.
        /// </summary>
        public void RefreshRelBest()
        {
            string strret = "OK";
            try
            {
                ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Clear();
                strret = activeconn.GetDataSet(ref ds_object,
                    "objekt_rel_tekst_a_o",
                    "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst "
                    + " where kode_1 = '" + SqlText(ObjectID) + "' and reltype = 'ANM_ORDER'");
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Only an unchanged request ("A") or a fresh order ("O") may be deleted; other categories
        /// such as MANUAL skip the check. Rows are only marked deleted, and Save must run to apply
        /// it.
        /// </summary>
        public override string DeleteData()
        {
            string strret = "OK";
            try
            {
                // Both values come from row 0, so with no header row the generic catch returns the
                // index error message instead of a user message.
                string s_cat = ds_object.Tables["t09bestilling"].Rows[0]["kategori"].ToString();
                string s_status = ds_object.Tables["t09bestilling"].Rows[0]["status"].ToString();
                if (s_cat == "ANMODN")
                {
                    if (s_status != "A")
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("CANNOTDELANMODN"));
                    }
                }
                else if (s_cat == "BESTORDER")
                {
                    if (s_status != "O")
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("CANNOTDELBESTORDER"));
                    }
                }

                // Deleting rows while iterating works because Delete only marks committed rows; a
                // row in Added state would be removed from the collection and break the loop.
                foreach (DataTable dt in ds_object.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr.Delete();
                    }
                }
            }
            catch (cDBException e)
            {
                strret = e.JTMessage;
            }
            catch (Exception e)
            {
                strret = e.Message;
            }
            return strret;
        }

        /// <summary>
        /// Adds a request–order link unless it already exists. A request stores the order in kode_1
        /// and an order stores the request in kode_2; the other code is filled in by Save.
        /// </summary>
        public void SetRelBest(string s_relbest, string s_cat)
        {
            bool b_existrow = false;
            // kode_1 is used for ANMODN and for every category other than BESTORDER; only
            // BESTORDER switches to kode_2, which matches how GetData fills the table for each
            // variant.
            string test_field = "kode_1";
            if (s_cat == "BESTORDER")
            {
                test_field = "kode_2";
            }

            foreach (DataRow dr in ds_object.Tables["objekt_rel_tekst_a_o"].Rows)
            {
                if (dr[test_field].ToString() == s_relbest)
                {
                    b_existrow = true;
                }
            }

            if (!b_existrow)
            {
                DataRow dr_a_o = ds_object.Tables["objekt_rel_tekst_a_o"].NewRow();
                dr_a_o[test_field] = s_relbest;
                dr_a_o["reltype"] = "ANM_ORDER";
                ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Add(dr_a_o);
                // The row just added is the last one in Rows, so the Count - 1 index reaches it
                // for EndEdit. It stays in Added state, and Save inserts this table with b_rebuild
                // as its flag, which decides whether GetRelAnmodnLinjer runs after the save.
                ds_object.Tables["objekt_rel_tekst_a_o"].Rows[ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Count - 1].EndEdit();
            }
        }

        /// <summary>
        /// Creates the header row with the starting status for its category; an unknown category
        /// gives a row with no status. "0" as parent means no related object.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                // sobjcategory is set before the row is built because Save passes it to the line
                // insert, and CopyFromAnm-style flows and FindRelationInfo read it from the
                // object, not from the row.
                sobjcategory = scat;
                // NewRow only creates a detached row with the table's schema; nothing is in the
                // table until Rows.Add at the end, so a throw before that leaves the table
                // unchanged.
                DataRow dr = ds_object.Tables["t09bestilling"].NewRow();
                if (scat == "ANMODN")
                {
                    dr["status"] = "A"; //anmodning
                    dr["kategori"] = "ANMODN";
                    dr["statusdato"] = DateTime.Now;
                }
                else if (scat == "BESTORDER")
                {
                    dr["status"] = "O";//bestilling
                    dr["kategori"] = "BESTORDER";
                    dr["statusdato"] = DateTime.Now;
                }
                else if (scat == "MANUAL")
                {
                    // A MANUAL header starts approved with bestilling_godkjent J, so on the first
                    // save SetStatus stamps the approver and treats the order as approved, which
                    // lets received lines pass its approval check.
                    dr["status"] = "M";//Manuell
                    dr["kategori"] = "MANUAL";
                    dr["bestilling_godkjent"] = "J";
                    dr["statusdato"] = DateTime.Now;
                }

                if (sParent != "0")
                {
                    dr["rel_objectid"] = sParent;
                }

                // Only cDBException is caught here; an exception from Rows.Add, such as a
                // constraint violation, or from a missing column, reaches the caller.
                ds_object.Tables["t09bestilling"].Rows.Add(dr);
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Moves the budget date of every line tied to the given object unless the line is
        /// invoiced; dt_olddate is not read.
        /// </summary>
        public void SetNewBudgetDates(string s_relobj, DateTime dt_olddate, DateTime dt_newdate)
        {
            // Only this order's own lines are moved; candidate lines in t10bestillings_linje_anm
            // keep their dates.
            foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
            {
                // rel_objectid is compared as text with s_relobj, so lines tied to other objects
                // keep their dates, and any line with status FAKT is never changed.
                if (dr["rel_objectid"].ToString() == s_relobj && dr["status"].ToString() != "FAKT")
                {
                    dr["oko_aar"] = dt_newdate.Year;
                    dr["oko_periode"] = cFunctions.FindOkoPeriod(dt_newdate);
                    dr["oko_dato1"] = dt_newdate;
                    dr.EndEdit();
                }
            }
        }

        /// <summary>
        /// Fills empty cost fields on each line from the header, and the budget year and period
        /// from the job date, order date or request date. Returns "OK" or a message.
        /// </summary>
        private string SetCostFields()
        {
            string sret = "OK";
            try
            {
                // With no header row, or a header marked for deletion, nothing is filled or
                // checked and "OK" is returned, so a delete goes on to SetStatus and the writes.
                if (ds_object.Tables["t09bestilling"].Rows.Count > 0)
                {
                    DataRow dr = ds_object.Tables["t09bestilling"].Rows[0];
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        foreach (DataRow drl in ds_object.Tables["t10bestillings_linje"].Rows)
                        {
                            if (drl.RowState != DataRowState.Deleted)
                            {
                                // Each header value is copied only when the line's field is empty
                                // and the header has a value, so a value typed on a line always
                                // wins over the header, and an empty header never clears a line.
                                if (drl["rel_objectid"].ToString().Length == 0 && dr["rel_objectid"].ToString().Length > 0)
                                {
                                    drl["rel_objectid"] = dr["rel_objectid"];
                                }

                                if (drl["prosj_ref"].ToString().Length == 0 && dr["prosj_ref"].ToString().Length > 0)
                                {
                                    drl["prosj_ref"] = dr["prosj_ref"];
                                }

                                if (drl["konto"].ToString().Length == 0 && dr["konto"].ToString().Length > 0)
                                {
                                    drl["konto"] = dr["konto"];
                                }

                                if (drl["kostnadssted"].ToString().Length == 0 && dr["kostnadssted"].ToString().Length > 0)
                                {
                                    drl["kostnadssted"] = dr["kostnadssted"];
                                }

                                // person_k and firma_k are copied as a pair from kost_ansvarlig
                                // and kost_ansvarlig_firma, and only person_k decides: a line with
                                // person_k already set keeps its own firma_k, even if that is
                                // empty.
                                if (drl["person_k"].ToString().Length == 0 && dr["kost_ansvarlig"].ToString().Length > 0)
                                {
                                    drl["person_k"] = dr["kost_ansvarlig"];
                                    drl["firma_k"] = dr["kost_ansvarlig_firma"];
                                }

                                // The date block runs when any of the three budget fields is
                                // empty, and it chooses one date for all three.
                                if (drl["oko_aar"].ToString().Length == 0 || drl["oko_periode"].ToString().Length == 0 || drl["oko_dato1"].ToString().Length == 0)
                                {
                                    DateTime bestDato = DateTime.Now;
                                    bool b_gotdate = false;

                                    // Budget dates come first from the related job while it is not
                                    // executed, then from the order or request date; when neither
                                    // exists the fields stay empty.
                                    if (drl["rel_objectid"].ToString().Length > 0)
                                    {
                                        // A cJob is loaded from the database for each line with a
                                        // rel_objectid. Its JobDate is used only when the job
                                        // exists and cJob.IsExecutedStatus returns false for its
                                        // status.
                                        cJob oJob = new cJob(activeconn, drl["rel_objectid"].ToString());
                                        if (oJob.ObjectFound)
                                        {
                                            string sJblStatus = oJob.JobStatus;
                                            if (!cJob.IsExecutedStatus(sJblStatus))
                                            {
                                                bestDato = oJob.JobDate();
                                                b_gotdate = true;
                                            }
                                        }
                                    }

                                    if (!b_gotdate)
                                    {
                                        // Only BESTORDER falls back to bestdato and ANMODN to
                                        // anmodet_dato; other categories such as MANUAL have no
                                        // fallback, so the budget fields stay empty when the job
                                        // gives no date.
                                        if (dr["kategori"].ToString() == "BESTORDER")
                                        {
                                            if (dr["bestdato"].ToString().Length > 0)
                                            {
                                                // Convert.ToDateTime throws on a value it cannot
                                                // read. That is not a cDBException, so SetCostFields
                                                // lets it pass, and Save's generic catch returns its
                                                // message.
                                                bestDato = Convert.ToDateTime(dr["bestdato"]);
                                                b_gotdate = true;
                                            }
                                        }
                                        else if (dr["kategori"].ToString() == "ANMODN")
                                        {
                                            if (dr["anmodet_dato"].ToString().Length > 0)
                                            {
                                                bestDato = Convert.ToDateTime(dr["anmodet_dato"]);
                                                b_gotdate = true;
                                            }
                                        }
                                    }

                                    if (b_gotdate)
                                    {
                                        // Year and period that are already set are kept, but
                                        // oko_dato1 is always overwritten with the chosen date.
                                        if (drl["oko_aar"].ToString().Length == 0)
                                        {
                                            drl["oko_aar"] = bestDato.Year;
                                        }
                                        if (drl["oko_periode"].ToString().Length == 0)
                                        {
                                            drl["oko_periode"] = cFunctions.FindOkoPeriod(bestDato);
                                        }
                                        drl["oko_dato1"] = bestDato;
                                    }
                                }

                                // The budget revision is looked up for every line that has a year
                                // or a period, even when PARAM_KONTOOPPFOLGING is off and the
                                // result is then ignored.
                                if (drl["oko_aar"].ToString().Length > 0 || drl["oko_periode"].ToString().Length > 0)
                                {
                                    // Budget revision -1 means no budget exists for that year and
                                    // period; this blocks the save only when account follow-up is
                                    // enabled.
                                    int i_use_key = cFunctions.GetValidBudgetRevision(activeconn, drl["oko_aar"].ToString(), drl["oko_periode"].ToString());
                                    if (cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
                                    {
                                        if (i_use_key == -1)
                                        {
                                            //ingen budsjett/gjenstående med denne kombinasjonen av årstall og periode
                                            if (i_use_key == -1)
                                            {
                                                throw new cDBException(cJTApplicationText.GetUserMessage("NOTVALIDBUDGETYEAR"));
                                            }
                                        }
                                    }
                                }

                                // EndEdit closes any edit opened by the assignments above. The row
                                // keeps its Added or Modified state for Save.
                                drl.EndEdit();
                            }
                            else
                            {
                                // A deleted line on an order is allowed; a deleted request line
                                // that was already copied into an order is restored and the save
                                // is stopped.
                                if (dr["kategori"].ToString() == "BESTORDER")
                                {
                                }
                                else if (dr["kategori"].ToString() == "ANMODN")
                                {
                                    // The Original version must be read because a Deleted row
                                    // throws on the current version.
                                    if (drl["rel_bestref_k", DataRowVersion.Original].ToString().Length > 0)
                                    {
                                        // stop deletion of anmodning line 
                                        drl.RejectChanges();
                                        // RejectChanges puts every field of the row back to its
                                        // loaded value, not only the deletion. The throw ends the
                                        // loop, so later deleted lines are not checked on this
                                        // save, and the message stops Save before any write.
                                        throw new cDBException(cJTApplicationText.GetUserMessage("NOTDELETEORDERLINE"));
                                    }
                                }
                            }
                        }
                    }
                }
            }   // end of try
            catch (cDBException e)
            {
                sret = e.JTMessage;
            }
            return sret;
        }

        /// <summary>
        /// Works out header and line statuses for the one order in the dataset, books received
        /// quantities into stock, FIFO and article price, and stamps approval users. Returns "OK"
        /// or a user message; the first failure stops the remaining steps.
        /// </summary>
        public string SetStatus()
        {
            string sret = "OK";
            try
            {
                // Nothing happens when there is no header row. A header marked for deletion skips
                // every rule, so a delete is saved with no status work.
                if (ds_object.Tables["t09bestilling"].Rows.Count > 0)
                {
                    bool b_inst_status_m = false;
                    bool b_has_relobj = false;
                    bool b_statusanm_changed = false;
                    DataRow dr = ds_object.Tables["t09bestilling"].Rows[0];
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        // s_statusk_old is the header status at the moment SetStatus starts, which
                        // already includes any step made by SetReceivedStatus. The receipt checks,
                        // the history entry and the best_id stamp all compare against this value.
                        string s_statusk_old = dr["status"].ToString();
                        // An invoiced header (FAKT) skips approval stamping, receipt booking and
                        // the header status rules. The history check, the second line pass and the
                        // final EndEdit below still run for it.
                        if (s_statusk_old != "FAKT")
                        {
                            // BESTORDER and MANUAL share the order rules. A category that is
                            // neither these nor ANMODN gets no approval, receipt or status rules,
                            // only the later line defaults.
                            if (dr["kategori"].ToString() == "BESTORDER" || dr["kategori"].ToString() == "MANUAL")
                            {
                                // Approver and time are stamped only on a new row or when the
                                // approval flag actually changed, so saving again does not move
                                // the approval date.
                                if (dr.RowState == DataRowState.Added
                                    || (dr.RowState == DataRowState.Modified
                                    && dr["bestilling_godkjent", DataRowVersion.Original].ToString() != dr["bestilling_godkjent"].ToString()))
                                {
                                    // Store user and time if not empty
                                    if (dr["bestilling_godkjent"].ToString() == "J")
                                    {
                                        dr["bestilling_godkjent_av"] = cStartData.JTUser;
                                        dr["bestilling_godkjent_dato"] = DateTime.Now;
                                    }
                                    else
                                    {
                                        dr["bestilling_godkjent_av"] = DBNull.Value;
                                        dr["bestilling_godkjent_dato"] = DBNull.Value;
                                    }
                                }

                                // b_statusanm_changed actually records whether the order is
                                // currently approved, not whether approval changed; the receipt
                                // checks and the supplier choice below depend on it.
                                if (dr["bestilling_godkjent"].ToString() == "J")
                                {
                                    b_statusanm_changed = true;
                                }

                                // These flags summarize the line statuses for the header decision
                                // after the loop. Each line sets a fixed group of them in the
                                // branch at the end of the loop body.
                                bool b_has_tmp_lines = false;
                                bool b_has_rec_lines = false;
                                bool b_has_ret_lines = false;
                                bool b_has_fakt_lines = false;
                                bool b_has_res_lines = false;
                                bool b_has_del_lines = false;

                                foreach (DataRow drl in ds_object.Tables["t10bestillings_linje"].Rows)
                                {
                                    if (drl.RowState != DataRowState.Deleted)
                                    {
                                        string s_product_statusk_old = "";
                                        double d_returant_old = 0;
                                        double d_levant_old = 0;
                                        double d_lagerant = 0;
                                        double d_rest = 0;
                                        double d_leveres_nye = 0;
                                        double d_levant_nye = 0;
                                        double d_returant_nye = 0;
                                        double d_antrow = 0;

                                        // Old values exist only for Modified rows. An Added line
                                        // keeps an empty old status and old quantities of 0, so
                                        // any non-zero quantity on it counts as a change later on.
                                        if (drl.RowState == DataRowState.Modified)
                                        {
                                            s_product_statusk_old = drl["status", DataRowVersion.Original].ToString();
                                            if (drl["returant", DataRowVersion.Original].ToString().Length > 0)
                                            {
                                                // A value that cannot be parsed counts as 0, here
                                                // and for every quantity below, so a bad value
                                                // behaves like nothing delivered or returned.
                                                try
                                                {
                                                    d_returant_old = Convert.ToDouble(drl["returant", DataRowVersion.Original]);
                                                }
                                                catch
                                                {
                                                    d_returant_old = 0;
                                                }
                                            }
                                            if (drl["levant", DataRowVersion.Original].ToString().Length > 0)
                                            {
                                                try
                                                {
                                                    d_levant_old = Convert.ToDouble(drl["levant", DataRowVersion.Original]);
                                                }
                                                catch
                                                {
                                                    d_levant_old = 0;
                                                }
                                            }
                                        }

                                        string s_product_statusk = drl["status"].ToString();

                                        // Brukeren har satt bestillingslinje til mottatt på lager.
                                        // Ikke levert ant satt. Skal settes til antall.
                                        if (s_product_statusk == "M" && s_product_statusk_old != "M")
                                        {
                                            if (drl["levant"].ToString() != drl["antall"].ToString())
                                            {
                                                drl["levant"] = drl["antall"];
                                                // d_antrow is still 0 here because antall is parsed
                                                // further down; the delivered and returned values
                                                // are re-read from the row after this block anyway.
                                                d_levant_nye = d_antrow;
                                            }
                                            // A switch to M also clears any returned quantity, so
                                            // the line cannot be received in full and partly
                                            // returned at the same time.
                                            if (drl["returant"].ToString().Length > 0
                                                && drl["returant"].ToString() != "0")
                                            {
                                                drl["returant"] = DBNull.Value;
                                                d_returant_nye = 0;
                                            }
                                        }

                                        // Brukeren har satt bestillingslinje til returnert.
                                        // Ikke levert ant satt = korrekt returnert ant. Skal settes til antall.
                                        if (s_product_statusk == "R" && s_product_statusk_old != "R")
                                        {
                                            // For a line newly set to R, an empty or zero levant
                                            // is taken as a full delivery of antall, and the
                                            // returned quantity is then made equal to levant.
                                            if (drl["levant"].ToString().Length == 0 || drl["levant"].ToString() == "0")
                                            {
                                                drl["levant"] = drl["antall"];
                                                d_levant_nye = d_antrow;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    d_levant_nye = Convert.ToDouble(drl["levant"]);
                                                }
                                                catch
                                                {
                                                    d_levant_nye = 0;
                                                }
                                            }

                                            if (drl["returant"].ToString() != drl["levant"].ToString())
                                            {
                                                // returant is set to levant, so only what was
                                                // delivered is returned.
                                                drl["returant"] = drl["levant"];
                                                d_returant_nye = d_levant_nye;
                                            }
                                        }

                                        // From here the quantities are read again from the row, so
                                        // the values the two branches above wrote are the ones
                                        // used. The local values they set are replaced.
                                        if (drl["mottatt_lager_ant"].ToString().Length > 0)
                                        {
                                            try
                                            {
                                                d_lagerant = Convert.ToDouble(drl["mottatt_lager_ant"]);
                                            }
                                            catch
                                            {
                                                d_lagerant = 0;
                                            }
                                        }

                                        if (drl["levant"].ToString().Length > 0)
                                        {
                                            try
                                            {
                                                d_levant_nye = Convert.ToDouble(drl["levant"]);
                                            }
                                            catch
                                            {
                                                d_levant_nye = 0;
                                            }
                                        }

                                        if (drl["returant"].ToString().Length > 0)
                                        {
                                            try
                                            {
                                                d_returant_nye = Convert.ToDouble(drl["returant"]);
                                            }
                                            catch
                                            {
                                                d_returant_nye = 0;
                                            }
                                        }

                                        // antall is parsed last, so d_antrow holds the ordered
                                        // quantity only from this point on.
                                        if (drl["antall"].ToString().Length > 0)
                                        {
                                            try
                                            {
                                                d_antrow = Convert.ToDouble(drl["antall"]);
                                            }
                                            catch
                                            {
                                                d_antrow = 0;
                                            }
                                        }

                                        // A line with nothing delivered or returned follows the
                                        // header status.
                                        if (d_levant_nye == 0 && d_returant_nye == 0)
                                        {
                                            if (drl["status"].ToString() != dr["status"].ToString())
                                            {
                                                drl["status"] = dr["status"];
                                                s_product_statusk = drl["status"].ToString();
                                            }
                                        }

                                        // If there has been delivered something, but something is missing (not delivered or returned)
                                        if (d_levant_nye > 0)
                                        {
                                            // Delivered in full with nothing returned gives "M";
                                            // everything delivered sent back gives "R"; any other
                                            // mix counts as partly delivered "D".
                                            if (d_levant_nye == d_antrow && d_returant_nye == 0)
                                            {
                                                // Worked examples: antall 10, levant 10, returant 0
                                                // gives M; levant 6, returant 6 gives R; levant 6
                                                // with returant 0, or levant 10 with returant 2,
                                                // gives D. A delivery above antall with nothing
                                                // returned also gives D, because the first test
                                                // needs an exact match.
                                                if (s_product_statusk != "M")
                                                {
                                                    drl["status"] = "M"; //mottatt på lager
                                                    s_product_statusk = "M";
                                                }
                                            }
                                            else if (d_returant_nye == d_levant_nye)
                                            {
                                                if (s_product_statusk != "R")
                                                {
                                                    drl["status"] = "R";
                                                    s_product_statusk = "R";
                                                }
                                            }
                                            else
                                            {
                                                if (s_product_statusk != "D")
                                                {
                                                    drl["status"] = "D";
                                                    s_product_statusk = "D";
                                                }
                                            }
                                        }

                                        // A received, returned or partial line is refused while
                                        // the header is still only requested or on order, and also
                                        // when the order is not approved ("J").
                                        if (s_product_statusk == "M" || s_product_statusk == "R" || s_product_statusk == "D") // mottatt på lager, returnert, delvis levert
                                        {
                                            // The check uses the header status from before this
                                            // save, so while the header starts at O or F, any line
                                            // in M, R or D stops the whole save. SetReceivedStatus
                                            // moves the header to M only from B or D, so its
                                            // Received step passes this test.
                                            if (s_statusk_old == "O" || s_statusk_old == "F")  // bestilling
                                            {
                                                throw new cDBException(cJTApplicationText.GetUserMessage("NOTORDERED"));
                                            }

                                            if (!b_statusanm_changed)
                                            {
                                                throw new cDBException(cJTApplicationText.GetUserMessage("NOTAPPROVEDBEST"));
                                            }
                                        }

                                        // Stock is touched only when delivered or returned
                                        // quantity changed since load; rows in Added state keep
                                        // both old values at 0, so any non-zero quantity on a new
                                        // line counts as a change.
                                        if (d_levant_old != d_levant_nye || d_returant_old != d_returant_nye)
                                        {
                                            // Net quantity that should now be on the shelf is
                                            // delivered minus returned; e.g. levant 10, returant 3
                                            // gives d_rest 7.
                                            d_rest = d_levant_nye - d_returant_nye;
                                            if (d_rest == d_lagerant)
                                            {
                                                // When stock already matches the net quantity,
                                                // nothing is booked, even though delivered or
                                                // returned quantities changed. This happens, for
                                                // example, when levant and returant both rise by the
                                                // same amount.
                                                d_leveres_nye = 0;
                                            }
                                            else
                                            {
                                                // Only the difference from what was already booked
                                                // into stock is added; e.g. d_rest 7 with
                                                // mottatt_lager_ant 5 gives d_leveres_nye 2, and a
                                                // drop from 7 to 4 gives -3, which reduces stock.
                                                d_leveres_nye = d_rest - d_lagerant;
                                            }

                                            if (d_leveres_nye != 0)
                                            {
                                                // The delivery date and the price are filled only
                                                // when empty, before the store location and article
                                                // updates read them.
                                                if (drl["levdato"].ToString().Length == 0)
                                                {
                                                    drl["levdato"] = DateTime.Now;
                                                }

                                                if (drl["pris"].ToString().Length == 0)
                                                {
                                                    drl["pris"] = drl["antatt_pris"];
                                                }

                                                // Stock is touched only for lines with both resdel_k
                                                // and reslager_k. Other lines still get levdato and
                                                // pris, but their mottatt_lager_ fields are never
                                                // set, so their d_lagerant stays 0 on every later
                                                // save.
                                                if (drl["resdel_k"].ToString().Length > 0 && drl["reslager_k"].ToString().Length > 0)
                                                {
                                                    cStoreLocation oStel = new cStoreLocation(activeconn);
                                                    oStel.GetLocationData(drl["resdel_k"].ToString(), drl["reslager_k"].ToString());
                                                    if (!oStel.ObjectFound)
                                                    {
                                                        // A missing store location is created on the fly.
                                                        // Row 0 of its t45reserve_del_pa_lager table is then
                                                        // used as that location in both cases.
                                                        oStel.NewStoreLocation(drl["resdel_k"].ToString(), drl["reslager_k"].ToString());
                                                    }

                                                    // The store location's row is edited directly
                                                    // through DSObject; none of these changes reaches
                                                    // the database until oStel.Save runs further down.
                                                    DataRow drs = oStel.DSObject.Tables["t45reserve_del_pa_lager"].Rows[0];

                                                    //lagerbeh. ant øke med ant levert
                                                    double d_nuant = 0;
                                                    try
                                                    {
                                                        d_nuant = Convert.ToDouble(drs["nuant"]);
                                                    }
                                                    catch
                                                    {
                                                        d_nuant = 0;
                                                    }
                                                    // Adds the signed delta, so a return lowers nuant;
                                                    // nothing here stops the result from going below
                                                    // zero.
                                                    d_nuant += d_leveres_nye;
                                                    drs["nuant"] = d_nuant;
                                                    drs["siste_innkjop"] = drl["levdato"];
                                                    // opp FIFO:en
                                                    if (drs["fifo_bestref_k"].ToString().Length == 0)
                                                    {
                                                        // ekstra test for å sjekke om det er en tidligere bestilling som skulle være mottatt først
                                                        string s_fif_bestref_k = "";
                                                        string s_fif_bestref_indeks = "";
                                                        double d_fif_pris = 0;
                                                        string s_fif_valuta = "";
                                                        double d_fif_rest = 0;
                                                        // GetFIFOStartInfo fills the five values by ref for
                                                        // this article and store. The code treats an empty
                                                        // s_fif_bestref_k as no earlier open receipt and
                                                        // then starts the FIFO chain with this line.
                                                        cArticle.GetFIFOStartInfo(activeconn
                                                            , drl["resdel_k"].ToString()
                                                            , drl["reslager_k"].ToString()
                                                            , ref s_fif_bestref_k
                                                            , ref s_fif_bestref_indeks
                                                            , ref d_fif_pris
                                                            , ref s_fif_valuta
                                                            , ref d_fif_rest);
                                                        if (s_fif_bestref_k.Length > 0)
                                                        {
                                                            // This line is the receipt GetFIFOStartInfo
                                                            // returned, so the FIFO pointer is set to it. Its
                                                            // unit price is pris divided by levant, rounded to
                                                            // two decimals; for example, pris 150 and levant 4
                                                            // give 37.5.
                                                            if (drl["bestref_k"].ToString() == s_fif_bestref_k && drl["indeks"].ToString() == s_fif_bestref_indeks)
                                                            {
                                                                drs["fifo_bestref_k"] = drl["bestref_k"];
                                                                drs["fifo_bestref_indeks"] = drl["indeks"];
                                                                drs["fifo_valuta"] = drl["valuta_k"];
                                                                // The unit price is only written when pris is set
                                                                // and levant is not 0, which avoids a division by
                                                                // zero; otherwise fifo_pris keeps its earlier value.
                                                                if (drl["pris"].ToString().Length > 0 && Convert.ToDouble(drl["levant"]) != 0)
                                                                    drs["fifo_pris"] = Math.Round(Convert.ToDouble(drl["pris"]) / Convert.ToDouble(drl["levant"]), 2);
                                                                // Raises the remaining FIFO quantity by the delta
                                                                // only when this line is the one GetFIFOStartInfo
                                                                // reports as the oldest open receipt.
                                                                drs["fifo_rest"] = Convert.ToDouble(drs["fifo_rest"]) + d_leveres_nye;
                                                            }
                                                            else
                                                            {
                                                                // Another order line is still ahead in FIFO order,
                                                                // so the pointer is set to that line's price,
                                                                // currency and remaining quantity, not to this
                                                                // receipt.
                                                                drs["fifo_bestref_k"] = s_fif_bestref_k;
                                                                if (s_fif_bestref_indeks.Length > 0)
                                                                {
                                                                    drs["fifo_bestref_indeks"] = s_fif_bestref_indeks;
                                                                }
                                                                else
                                                                {
                                                                    drs["fifo_bestref_indeks"] = DBNull.Value;
                                                                }
                                                                drs["fifo_pris"] = Math.Round(d_fif_pris, 2);
                                                                drs["fifo_valuta"] = s_fif_valuta;
                                                                drs["fifo_rest"] = d_fif_rest;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            drs["fifo_bestref_k"] = drl["bestref_k"];
                                                            drs["fifo_bestref_indeks"] = drl["indeks"];
                                                            if (drl["pris"].ToString().Length > 0 && Convert.ToDouble(drl["levant"]) != 0)
                                                                drs["fifo_pris"] = Math.Round(Convert.ToDouble(drl["pris"]) / Convert.ToDouble(drl["levant"]), 2);
                                                            drs["fifo_valuta"] = drl["valuta_k"];
                                                            // With no earlier open receipt this line starts the
                                                            // FIFO chain, and its full delivered quantity
                                                            // becomes the remainder.
                                                            drs["fifo_rest"] = Convert.ToDouble(drl["levant"]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The FIFO pointer is already set. The remainder
                                                        // moves only when this line is the current FIFO
                                                        // line; receipts on other lines change nuant but not
                                                        // the fifo_ fields.
                                                        if (drl["bestref_k"].ToString() == drs["fifo_bestref_k"].ToString()
                                                            && drl["indeks"].ToString() == drs["fifo_bestref_indeks"].ToString())
                                                        {
                                                            if (drl["pris"].ToString().Length > 0 && Convert.ToDouble(drl["levant"]) != 0)
                                                                drs["fifo_pris"] = Math.Round(Convert.ToDouble(drl["pris"]) / Convert.ToDouble(drl["levant"]), 2);
                                                            drs["fifo_valuta"] = drl["valuta_k"];
                                                            // Example: fifo_rest 4 with a return that gives
                                                            // d_leveres_nye -6 yields -2, which triggers the
                                                            // question below; answering Yes stores 0.
                                                            double d_newrest = Convert.ToDouble(drs["fifo_rest"]) + d_leveres_nye;
                                                            // A negative remainder means more came back than is
                                                            // left on this FIFO line; the user may clamp it to 0
                                                            // or cancel the whole save.
                                                            if (d_newrest < 0)
                                                            {
                                                                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WARNINGUPDATEREC2")
                                                                    , cStartData.JTAppMainName) == "No")
                                                                {
                                                                    throw new cDBException("Cancel");
                                                                }
                                                                d_newrest = 0;
                                                            }
                                                            drs["fifo_rest"] = d_newrest;
                                                        }
                                                        else
                                                        {
                                                            // Another line is the FIFO line, so the fifo_ fields
                                                            // stay as they are, and only the resource count
                                                            // below is checked. A line without bestref_k or
                                                            // indeks skips the check, as a new line before its
                                                            // insert does.
                                                            if (drl["bestref_k"].ToString().Length > 0 && drl["indeks"].ToString().Length > 0)
                                                            {
                                                                // SqlNumber throws on an indeks that is not a whole
                                                                // number. SetStatus does not catch that exception,
                                                                // so Save returns its message.
                                                                string pricequery = "select count(*) from t135ressurser where rel_bestref_k = '"
                                                                    + SqlText(drl["bestref_k"].ToString()) + "' and rel_bestindeks = " + SqlNumber(drl["indeks"].ToString());
                                                                int icount = 0;
                                                                sret = activeconn.GetInteger(pricequery, ref icount);
                                                                if (sret != "OK")
                                                                {
                                                                    throw new cDBException(sret);
                                                                }

                                                                if (icount > 0)
                                                                {
                                                                    // When resource lines already point to this order
                                                                    // line, changing its received quantity may put them
                                                                    // out of step, so the user must confirm.
                                                                    if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WARNINGUPDATEREC")
                                                                    , cStartData.JTAppMainName) == "No")
                                                                    {
                                                                        throw new cDBException("Cancel");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    drs.EndEdit();

                                                    // The store location is saved before the article and
                                                    // before the line's receipt fields are set; if
                                                    // either save fails, the line status is put back and
                                                    // the save is aborted.
                                                    sret = oStel.Save();
                                                    if (sret != "OK")
                                                    {
                                                        drl["status"] = s_product_statusk_old;
                                                        throw new cDBException(cJTApplicationText.GetUserMessage("COULDNOTUPDATEAMOUNT"));
                                                    }

                                                    // The article is loaded by resdel_k and gets the
                                                    // line's unit price, pris divided by levant, in
                                                    // valuta_k dated levdato; for example, pris 200 for
                                                    // levant 8 gives 25. With levant empty or 0 the
                                                    // price update is skipped, but the article is still
                                                    // saved.
                                                    cArticle oArticle = new cArticle(activeconn);
                                                    oArticle.GetData(drl["resdel_k"].ToString());
                                                    string valuta = drl["valuta_k"].ToString();
                                                    string antstring = drl["levant"].ToString();
                                                    string datostring = drl["levdato"].ToString();
                                                    if (antstring.Length == 0)
                                                        antstring = "0";
                                                    string prisstring = drl["pris"].ToString();
                                                    if (prisstring.Length == 0)
                                                        prisstring = "0";

                                                    if (antstring != "0")
                                                        oArticle.UpdatePrice(Convert.ToDouble(Convert.ToDouble(prisstring) / Convert.ToDouble(antstring)), valuta, datostring);
                                                    sret = oArticle.Save();
                                                    if (sret != "OK")
                                                    {
                                                        drl["status"] = s_product_statusk_old;
                                                        throw new cDBException(cJTApplicationText.GetUserMessage("COULDNOTUPDATEAMOUNT"));
                                                    }

                                                    // Records what is now booked into stock, so the next
                                                    // save compares against this value instead of adding
                                                    // the same quantity again.
                                                    drl["mottatt_lager_ant"] = d_rest;
                                                    drl["mottatt_lager_av"] = cStartData.JTUser;
                                                    drl["mottatt_lager_dato"] = DateTime.Now;
                                                    // mottatt_lager_nyant keeps d_nuant, the store
                                                    // location's nuant just after this booking, next to
                                                    // the booked quantity and the user and time of the
                                                    // receipt.
                                                    drl["mottatt_lager_nyant"] = d_nuant;
                                                }
                                            }
                                        }

                                        if (s_product_statusk == "M")
                                        {
                                            // The flag groups are M: del, rec, res; FAKT: fakt,
                                            // del; R: ret, tmp, res; D: rec, tmp, del, res; and
                                            // any other status: tmp, del, res. The header rules
                                            // below read only these flags, never the line
                                            // statuses.
                                            b_has_del_lines = true;
                                            b_has_rec_lines = true;
                                            b_has_res_lines = true;
                                        }
                                        else if (s_product_statusk == "FAKT")
                                        {
                                            b_has_fakt_lines = true;
                                            b_has_del_lines = true;
                                        }
                                        else if (s_product_statusk == "R")
                                        {
                                            b_has_ret_lines = true;
                                            b_has_tmp_lines = true;
                                            b_has_res_lines = true;
                                        }
                                        else if (s_product_statusk == "D")
                                        {
                                            b_has_rec_lines = true;
                                            b_has_tmp_lines = true;
                                            b_has_del_lines = true;
                                            b_has_res_lines = true;
                                        }
                                        else
                                        {
                                            b_has_tmp_lines = true;
                                            b_has_del_lines = true;
                                            b_has_res_lines = true;
                                        }
                                        drl.EndEdit();
                                    }
                                }

                                //Calculate total costs
                                if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0)
                                {
                                    // Compute also sums rows marked for deletion in their current
                                    // version? No, Compute skips Deleted rows; an all-null sum
                                    // returns DBNull, whose empty string skips the block.
                                    object totcost = ds_object.Tables["t10bestillings_linje"].Compute("sum(antatt_pris)", "");
                                    if (totcost != null && totcost.ToString().Length > 0)
                                    {
                                        double d_totcost = Convert.ToDouble(totcost);
                                        // Cost thresholds: over 100000 needs a requirements check
                                        // and is tender type "M", over 500000 is type "S", and
                                        // anything up to 100000 is "L". The same rules are
                                        // repeated for requests below.
                                        if (d_totcost > 100000)
                                        {
                                            // Example: lines of 60000 and 50000 sum to 110000,
                                            // which gives behovsproves J and anbudstype M. A total
                                            // of exactly 100000 gives L and exactly 500000 gives
                                            // M, because both tests are strict.
                                            dr["behovsproves"] = "J";
                                            if (d_totcost > 500000)
                                            {
                                                dr["anbudstype"] = "S";
                                            }
                                            else
                                            {
                                                dr["anbudstype"] = "M";
                                            }
                                        }
                                        else
                                        {
                                            dr["behovsproves"] = DBNull.Value;
                                            dr["anbudstype"] = "L";
                                        }
                                    }
                                }

                                // Beregning av status på header
                                // Levert, fakturert?
                                if (b_has_fakt_lines && !b_has_res_lines)
                                {
                                    // This needs a FAKT line and no line that sets res, which
                                    // means every line not marked for deletion is FAKT.
                                    dr["status"] = "FAKT";
                                }
                                else
                                {
                                    // Levert til lager
                                    if (b_has_rec_lines && !b_has_tmp_lines)
                                    {
                                        // Example: all lines in M set rec but never tmp, so the
                                        // header becomes M; one D line among them sets tmp and
                                        // moves the decision on to the branches below.
                                        dr["status"] = "M";
                                    }
                                    else
                                    {
                                        // Returnert
                                        if (b_has_ret_lines && !b_has_del_lines)
                                        {
                                            // R needs no line that sets del; M, FAKT, D and every
                                            // other status set del, so only an order whose lines
                                            // are all R gets here.
                                            dr["status"] = "R";
                                        }
                                        else
                                        {
                                            //Ingen linjer eller linjer er ikke levert, returnert eller levert til lager
                                            if (b_has_rec_lines)
                                            {
                                                // Mixed receipts land here, for example one R line
                                                // with one M line, or any D line.
                                                dr["status"] = "D";
                                            }
                                            else
                                            {
                                                // Test witout one signed anmodned, but just one supplier
                                                bool thereisverif = false;
                                                bool bestdone = false;
                                                string tmp_lev = null;
                                                int lev_ant = 0;

                                                // With the request module on, supplier rows decide
                                                // the state: any "BES" row means ordered and any
                                                // "FOR" row means invitation. Without the module,
                                                // having a supplier and being approved counts as
                                                // ordered.
                                                if (cStartData.CheckModule("ANMODNING"))
                                                {
                                                    foreach (DataRow dvsupp in ds_object.Tables["t10bestilling_supp"].Rows)
                                                    {
                                                        if (dvsupp.RowState != DataRowState.Deleted)
                                                        {
                                                            if (dvsupp["status"].ToString() == "FOR")
                                                            {
                                                                //invitation status
                                                                thereisverif = true;
                                                            }

                                                            if (dvsupp["status"].ToString() == "BES")
                                                            {
                                                                //Ordered status
                                                                bestdone = true;
                                                                // lev_ant counts the BES rows, and tmp_lev ends as
                                                                // the lev_k of the last BES row met.
                                                                lev_ant++;
                                                                tmp_lev = dvsupp["lev_k"].ToString();
                                                            }
                                                        }
                                                    }
                                                }
                                                else // not anmodning
                                                {
                                                    // On this path lev_ant stays 0, so the
                                                    // MORETHANONESUPP check below cannot fire; an
                                                    // approved order that already has lev_k becomes B.
                                                    if (dr["lev_k"].ToString().Length > 0 && b_statusanm_changed)
                                                    {
                                                        // Ordered from supplier automatically
                                                        bestdone = true;
                                                        tmp_lev = dr["lev_k"].ToString();
                                                    }
                                                }

                                                if (bestdone)
                                                {
                                                    // Only one supplier may have ordered status; two or
                                                    // more "BES" rows abort the save.
                                                    if (lev_ant > 1)
                                                    {
                                                        throw new cDBException(cJTApplicationText.GetUserMessage("MORETHANONESUPP"));
                                                    }
                                                    // The one ordering supplier is written to the header
                                                    // lev_k, so a supplier set on the BES row replaces
                                                    // the one on the header.
                                                    if (dr["lev_k"].ToString() != tmp_lev)
                                                    {
                                                        dr["lev_k"] = tmp_lev;
                                                    }
                                                    dr["status"] = "B";
                                                }
                                                else
                                                {
                                                    if (thereisverif)
                                                    {
                                                        if (dr["lev_k"].ToString().Length > 0)
                                                        {
                                                            if (cStartData.CheckModule("ANMODNING"))
                                                            {
                                                                // Clear supplier due to invitation status and replacing suppliers
                                                                dr["lev_k"] = DBNull.Value;
                                                            }
                                                        }
                                                        // Without the request module an invitation leaves
                                                        // the header status unchanged, instead of falling
                                                        // back to "O".
                                                        if (cStartData.CheckModule("ANMODNING"))
                                                        {
                                                            dr["status"] = "F"; //invitert
                                                        }
                                                        // Order will not change status to requested unless invitation module is activated
                                                    }
                                                    else
                                                    {
                                                        // Neither a BES nor a FOR row was found. Without the
                                                        // request module thereisverif is always false, so an
                                                        // order that is unapproved or has no lev_k falls
                                                        // back to O.
                                                        dr["status"] = "O"; //bestilling
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dr["kategori"].ToString() == "ANMODN")
                            {
                                // Not approved by leder
                                if (dr.RowState == DataRowState.Added
                                    || (dr.RowState == DataRowState.Modified
                                    && dr["leder_sign", DataRowVersion.Original].ToString() != dr["leder_sign"].ToString()))
                                {
                                    // Store user and time if not empty
                                    if (dr["leder_sign"].ToString() == "J")
                                    {
                                        // The stamp follows the same rule as order approval: only
                                        // on a new row or when leder_sign changed. The two request
                                        // flags below use the same test.
                                        dr["leder_sign_av"] = cStartData.JTUser;
                                        dr["leder_sign_dato"] = DateTime.Now;
                                    }
                                    else
                                    {
                                        dr["leder_sign_av"] = DBNull.Value;
                                        dr["leder_sign_dato"] = DBNull.Value;
                                    }
                                }

                                // Not decidted by budget responsible
                                if (dr.RowState == DataRowState.Added
                                    || (dr.RowState == DataRowState.Modified
                                    && dr["ekstra_midler_godkjent", DataRowVersion.Original].ToString() != dr["ekstra_midler_godkjent"].ToString()))
                                {
                                    // Store user and time if not empty
                                    if (dr["ekstra_midler_godkjent"].ToString() == "J")
                                    {
                                        dr["ekstra_midler_godkjent_av"] = cStartData.JTUser;
                                        dr["ekstra_midler_godkjent_dato"] = DateTime.Now;
                                    }
                                    else
                                    {
                                        dr["ekstra_midler_godkjent_av"] = DBNull.Value;
                                        dr["ekstra_midler_godkjent_dato"] = DBNull.Value;
                                    }
                                }

                                // Not approved
                                if (dr.RowState == DataRowState.Added
                                    || (dr.RowState == DataRowState.Modified
                                    && dr["anmodn_godkjent", DataRowVersion.Original].ToString() != dr["anmodn_godkjent"].ToString()))
                                {
                                    // Store user and time if not empty
                                    if (dr["anmodn_godkjent"].ToString() == "J")
                                    {
                                        // Approving a request with no lines is undone on the spot
                                        // and the user is told why; Rows.Count also counts rows
                                        // marked for deletion.
                                        if (ds_object.Tables["t10bestillings_linje"].Rows.Count == 0)
                                        {
                                            // Cancel approved status and status
                                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ANMMANGLERBESTLINJER"));
                                            dr["anmodn_godkjent"] = DBNull.Value;
                                            dr["anmodn_godkjent_av"] = DBNull.Value;
                                            dr["anmodn_godkjent_dato"] = DBNull.Value;
                                            dr["status"] = "A";
                                        }
                                        else
                                        {
                                            dr["anmodn_godkjent_av"] = cStartData.JTUser;
                                            dr["anmodn_godkjent_dato"] = DateTime.Now;
                                            // Approval sets GOD. The line pass below then moves
                                            // unlinked lines to GOD with PLAN, and the link count
                                            // can still raise the header to DELVIS or LUKKET.
                                            dr["status"] = "GOD";
                                        }
                                    }
                                    else
                                    {
                                        // Taking approval away sets A whatever the status was
                                        // before; the link count further down can still raise it
                                        // to DELVIS or LUKKET.
                                        dr["anmodn_godkjent_av"] = DBNull.Value;
                                        dr["anmodn_godkjent_dato"] = DBNull.Value;
                                        dr["status"] = "A";
                                    }
                                }

                                // Rejected -> Anmodning has status avvist
                                if (dr.RowState == DataRowState.Added
                                    || (dr.RowState == DataRowState.Modified
                                    && dr["anmodn_avvist", DataRowVersion.Original].ToString() != dr["anmodn_avvist"].ToString()))
                                {
                                    // Store user and time if not empty
                                    if (dr["anmodn_avvist"].ToString() == "J")
                                    {
                                        // The rejection block runs after the approval block, so a
                                        // request approved and rejected on the same save ends as
                                        // AVVIST, with all approval fields cleared.
                                        dr["anmodn_avvist_av"] = cStartData.JTUser;
                                        dr["anmodn_avvist_dato"] = DateTime.Now;
                                        dr["anmodn_godkjent_av"] = DBNull.Value;
                                        dr["anmodn_godkjent_dato"] = DBNull.Value;
                                        dr["anmodn_godkjent"] = DBNull.Value;
                                        // b_inst_status_m records a rejection made on this save;
                                        // at the end it is checked against copied lines and then
                                        // used to mark every line AVVIST.
                                        b_inst_status_m = true;
                                        dr["status"] = "AVVIST";
                                    }
                                    else
                                    {
                                        dr["anmodn_avvist_av"] = DBNull.Value;
                                        dr["anmodn_avvist_dato"] = DBNull.Value;
                                        b_inst_status_m = false;
                                        dr["status"] = "A";
                                    }
                                }

                                //Calculate total costs
                                if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0)
                                {
                                    object totcost = ds_object.Tables["t10bestillings_linje"].Compute("sum(antatt_pris)", "");
                                    if (totcost != null && totcost.ToString().Length > 0)
                                    {
                                        double d_totcost = Convert.ToDouble(totcost);
                                        if (d_totcost > 100000)
                                        {
                                            dr["behovsproves"] = "J";
                                            if (d_totcost > 500000)
                                            {
                                                dr["anbudstype"] = "S";
                                            }
                                            else
                                            {
                                                dr["anbudstype"] = "M";
                                            }
                                        }
                                        else
                                        {
                                            dr["behovsproves"] = DBNull.Value;
                                            dr["anbudstype"] = "L";
                                        }
                                    }
                                }

                                // Counts live lines that carry rel_bestref_k; the count is
                                // compared with the row total below to choose LUKKET or DELVIS.
                                int i_linecountrel = 0;
                                foreach (DataRow drl in ds_object.Tables["t10bestillings_linje"].Rows)
                                {
                                    if (drl.RowState != DataRowState.Deleted)
                                    {
                                        string s_tmp_relbestref = drl["rel_bestref_k"].ToString();
                                        if (s_tmp_relbestref.Length > 0)
                                        {
                                            // A request line copied into an order (rel_bestref_k
                                            // set) is closed for both status and cost status.
                                            i_linecountrel++;
                                            if (drl["status"].ToString() != "LUKKET")
                                            {
                                                drl["status"] = "LUKKET";
                                            }
                                            if (drl["koststatus"].ToString() != "LUKKET")
                                            {
                                                drl["koststatus"] = "LUKKET";
                                            }
                                        }
                                        else
                                        {
                                            // Endres fra AVVIST til Godkjent/delvis anmodning for å sikre kopiering til ordre.
                                            if (dr["status"].ToString() == "GOD" || dr["status"].ToString() == "DELVIS"
                                                || dr["status"].ToString() == "LUKKET")
                                            {
                                                // Unlinked lines follow the header: a GOD, DELVIS or
                                                // LUKKET header gives the line GOD with koststatus
                                                // PLAN, and any other header status, AVVIST
                                                // included, gives A with ANMODN.
                                                drl["koststatus"] = "PLAN";
                                                drl["status"] = "GOD";
                                            }
                                            else
                                            {
                                                drl["koststatus"] = "ANMODN";
                                                drl["status"] = "A";
                                            }
                                        }
                                    }
                                }

                                // All lines copied gives "LUKKET" and some gives "DELVIS"; the
                                // comparison uses Rows.Count, which includes deleted rows, so one
                                // pending deletion prevents "LUKKET".
                                if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0
                                    && i_linecountrel == ds_object.Tables["t10bestillings_linje"].Rows.Count)
                                {
                                    // Example: three lines, all with rel_bestref_k, give LUKKET;
                                    // one of three gives DELVIS; none leaves the status chosen
                                    // above.
                                    dr["status"] = "LUKKET";
                                }
                                else if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0 && i_linecountrel > 0)
                                {
                                    dr["status"] = "DELVIS";
                                }
                            }
                        }

                        // Compares with the status read before any rule ran, so several changes
                        // inside one save produce a single history entry.
                        if (dr["status"].ToString() != s_statusk_old)
                        {
                            // statusdato moves only when the status differs from where this call
                            // started, so saving again without a change keeps the date.
                            dr["statusdato"] = DateTime.Now;
                            // Each status change appends one entry to historikk, so the header
                            // keeps a running log of every transition made through this method;
                            // the timestamp uses the current culture's date format.
                            dr["historikk"] = dr["historikk"].ToString() + "Status changed from " + s_statusk_old + " to "
                                + dr["status"].ToString() + " on " + DateTime.Now.ToString() + " ";

                            // Leaving the ordered/requested states ("O" or "F") for any other
                            // status records the current user and time as the orderer; moves
                            // between "O" and "F" leave best_id and bestdato untouched.
                            if ((s_statusk_old == "O" || s_statusk_old == "F") && (dr["status"].ToString() != "O" && dr["status"].ToString() != "F"))
                            {
                                // If received it must be updated that it is received by this user
                                dr["best_id"] = cStartData.JTUser;
                                dr["bestdato"] = DateTime.Now;
                            }
                        }

                        // The second line pass runs for every category and also for an invoiced
                        // header. It lines up line statuses with the header and fills prosj_ref
                        // and the budget year and period from the approval date.
                        foreach (DataRow drl in ds_object.Tables["t10bestillings_linje"].Rows)
                        {
                            if (drl.RowState != DataRowState.Deleted)
                            {
                                string s_statuslinek_old = "";
                                if (drl.RowState == DataRowState.Modified)
                                {
                                    s_statuslinek_old = drl["status", DataRowVersion.Original].ToString();
                                }

                                string s_nystatuslinjek = drl["status"].ToString();

                                if (dr["kategori"].ToString() == "ANMODN")
                                {
                                }
                                else
                                {
                                    string s_status_old_header = dr["status"].ToString();
                                    // While the header is only requested or on order, every line
                                    // gets the header status, overriding line statuses set above.
                                    if (s_status_old_header == "F" || s_status_old_header == "O")
                                    {
                                        drl["status"] = s_status_old_header;
                                    }
                                    else
                                    {
                                        // For other header statuses, a line with no status now and
                                        // none at load gets the header status, which covers new
                                        // lines with an empty status.
                                        if (s_nystatuslinjek.Length == 0 && s_statuslinek_old.Length == 0 && dr["status"].ToString().Length > 0)
                                        {
                                            drl["status"] = dr["status"].ToString();
                                        }

                                        // A line still at O or F after the header moved on is
                                        // lifted to the header status; for example, header B turns
                                        // an O line into B.
                                        if (drl["status"].ToString() == "O" || drl["status"].ToString() == "F")
                                        {
                                            if (drl["status"].ToString() != dr["status"].ToString())
                                            {
                                                drl["status"] = dr["status"];
                                            }
                                        }
                                    }
                                }

                                // Any line that carries rel_bestref_k sets b_has_relobj, whatever
                                // the category; only the request rejection check below reads it.
                                if (drl["rel_bestref_k"].ToString().Length > 0)
                                {
                                    b_has_relobj = true;
                                }

                                // Unlike SetCostFields, this copies the header prosj_ref without
                                // checking that the header has one, so an empty header value is
                                // written too.
                                if (drl["prosj_ref"].ToString().Length == 0)
                                {
                                    drl["prosj_ref"] = dr["prosj_ref"];
                                }

                                // The year and period fall back to the approval date:
                                // anmodn_godkjent_dato for requests, bestilling_godkjent_dato
                                // otherwise. Without an approval date they stay empty.
                                if (drl["oko_aar"].ToString().Length == 0)
                                {
                                    if (dr["kategori"].ToString() == "ANMODN")
                                    {
                                        if (dr["anmodn_godkjent_dato"].ToString().Length > 0)
                                        {
                                            drl["oko_aar"] = Convert.ToDateTime(dr["anmodn_godkjent_dato"]).Year;
                                        }
                                    }
                                    else
                                    {
                                        if (dr["bestilling_godkjent_dato"].ToString().Length > 0)
                                        {
                                            drl["oko_aar"] = Convert.ToDateTime(dr["bestilling_godkjent_dato"]).Year;
                                        }
                                    }
                                }

                                if (drl["oko_periode"].ToString().Length == 0)
                                {
                                    if (dr["kategori"].ToString() == "ANMODN")
                                    {
                                        if (dr["anmodn_godkjent_dato"].ToString().Length > 0)
                                        {
                                            drl["oko_periode"] = cFunctions.FindOkoPeriod(Convert.ToDateTime(dr["anmodn_godkjent_dato"]));
                                        }
                                    }
                                    else
                                    {
                                        if (dr["bestilling_godkjent_dato"].ToString().Length > 0)
                                        {
                                            drl["oko_periode"] = cFunctions.FindOkoPeriod(Convert.ToDateTime(dr["bestilling_godkjent_dato"]));
                                        }
                                    }
                                }

                                drl.EndEdit();
                            }
                        }

                        if (dr["kategori"].ToString() == "ANMODN")
                        {
                            // an anmodning with rel bestref set cannot be cleared
                            if (b_inst_status_m && b_has_relobj)
                            {
                                // Rejecting a request that has copied lines is undone on the spot:
                                // the user is told, the reject fields are cleared and the status
                                // goes back to A, so the lines keep the statuses set above.
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTREJECT"));
                                dr["anmodn_avvist"] = DBNull.Value;
                                dr["anmodn_avvist_av"] = DBNull.Value;
                                dr["anmodn_avvist_dato"] = DBNull.Value;
                                dr["status"] = "A";
                                b_inst_status_m = false;
                            }

                            if (b_inst_status_m)
                            {
                                foreach (DataRow drl in ds_object.Tables["t10bestillings_linje"].Rows)
                                {
                                    // Rows marked for deletion are skipped.
                                    if (drl.RowState == DataRowState.Deleted)
                                        continue;
                                    // Only a rejection that stands marks every live line AVVIST,
                                    // overriding the GOD or A values the line pass set.
                                    drl["status"] = "AVVIST";
                                }
                            }
                        }
                    }

                    // EndEdit on the header runs for every header not marked for deletion, FAKT
                    // included.
                    dr.EndEdit();
                }
            }
            catch (cDBException e)
            {
                // Only cDBException becomes the return value, including the one thrown after a No
                // answer. Store location and article saves done for earlier lines are not undone
                // here, and any other exception reaches Save's generic catch.
                sret = e.JTMessage;
            }
            return sret;
        }

        /// <summary>
        /// Manual status step chosen by the user, allowed only when the order is approved: O→F or
        /// O→B (at most one supplier), F→B, B/D→M, M→R. Invoiced lines are never touched.
        /// </summary>
        public void SetReceivedStatus(string s_param)
        {
            // Row 0 is read outside any try, so an empty header table throws to the caller instead
            // of showing a message.
            string currstatus = ds_object.Tables["t09bestilling"].Rows[0]["status"].ToString();
            string status_anm = ds_object.Tables["t09bestilling"].Rows[0]["bestilling_godkjent"].ToString();

            if (status_anm == "J")
            {
                if (currstatus == "O")
                {
                    // Steps from O need fewer than two supplier rows. Rows.Count also counts rows
                    // marked for deletion.
                    if (ds_object.Tables["t10bestilling_supp"] != null && ds_object.Tables["t10bestilling_supp"].Rows.Count < 2)
                    {
                        if (s_param == "Requested")
                        {
                            // bestilling -> forespørsel
                            ds_object.Tables["t09bestilling"].Rows[0]["status"] = "F";
                            // Lines follow the header to F, except invoiced lines and lines
                            // already in F.
                            foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
                            {
                                if (dr.RowState == DataRowState.Deleted)
                                    continue;
                                string s_linestat = dr["status"].ToString();
                                if (s_linestat != "FAKT" && s_linestat != "F")
                                {
                                    // bestilling -> forespørsel
                                    dr["status"] = "F";
                                }
                            }
                            // Every supplier row becomes FOR. On the next SetStatus this reads as
                            // an invitation, which with the request module on keeps the header at
                            // F and clears lev_k.
                            foreach (DataRow dr in ds_object.Tables["t10bestilling_supp"].Rows)
                            {
                                dr["status"] = "FOR";
                            }
                        }
                        else if (s_param == "Ordered")
                        {
                            // bestilling -> bestilt
                            ds_object.Tables["t09bestilling"].Rows[0]["status"] = "B";
                            foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
                            {
                                if (dr.RowState == DataRowState.Deleted)
                                    continue;
                                string s_linestat = dr["status"].ToString();
                                if (s_linestat != "FAKT" && s_linestat != "B")
                                {
                                    // bestilling -> bestilt
                                    dr["status"] = "B";
                                }
                            }
                            // BES on the single supplier row lets the next SetStatus keep B and
                            // copy that supplier's lev_k into the header.
                            foreach (DataRow dr in ds_object.Tables["t10bestilling_supp"].Rows)
                            {
                                dr["status"] = "BES";
                            }
                        }
                        else
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
                        }
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MORETHANONESUPP"));
                    }
                }
                else if (currstatus == "F")
                {
                    // forespørsel
                    if (s_param == "Ordered")
                    {
                        // forespørsel -> bestilt
                        ds_object.Tables["t09bestilling"].Rows[0]["status"] = "B";
                        foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted)
                                continue;
                            string s_linestat = dr["status"].ToString();
                            if (s_linestat != "FAKT" && s_linestat != "B")
                            {
                                // forespørsel -> bestilt
                                dr["status"] = "B";
                            }
                        }
                        // From F only FOR rows become BES, and rows in any other status keep it.
                        // If this leaves more than one BES row, the next SetStatus stops the save
                        // with MORETHANONESUPP.
                        foreach (DataRow dr in ds_object.Tables["t10bestilling_supp"].Rows)
                        {
                            if (dr["status"].ToString() == "FOR")
                            {
                                dr["status"] = "BES";
                            }
                        }
                    }
                    else if (s_param == "Requested")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYREQ"));
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
                    }
                }
                else if (currstatus == "B" || currstatus == "D")
                {
                    // bestilt or delvis levert
                    if (s_param == "Received")
                    {
                        // bestilt or delvis levert -> mottatt på lager
                        ds_object.Tables["t09bestilling"].Rows[0]["status"] = "M";
                        // From B or D only Received is handled; any other step is ignored without
                        // a message.
                        foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted)
                                continue;
                            string s_linestat = dr["status"].ToString();
                            if (s_linestat != "FAKT" && s_linestat != "M")
                            {
                                // bestilt -> mottatt på lager
                                dr["status"] = "M";
                                // Marking received assumes full delivery at the estimated price;
                                // SetStatus then books the quantity into stock on save.
                                dr["levant"] = dr["antall"];
                                dr["pris"] = dr["antatt_pris"];
                                dr["levdato"] = DateTime.Now;
                            }
                        }
                    }
                }
                else if (currstatus == "M")
                {
                    // mottatt på lager 
                    if (s_param == "Return")
                    {
                        // mottatt på lager -> returnert
                        ds_object.Tables["t09bestilling"].Rows[0]["status"] = "R";
                        foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted)
                                continue;
                            string s_linestat = dr["status"].ToString();
                            // Only M and D lines are returned. O, B and other lines keep their
                            // status while the header becomes R.
                            if (s_linestat != "FAKT" && (s_linestat == "M" || s_linestat == "D"))
                            {
                                // mottatt på lager or delvis levert -> returnert
                                dr["status"] = "R";
                                // Clearing levant on return makes SetStatus see a drop in
                                // delivered quantity, which takes the stock back out.
                                dr["levant"] = DBNull.Value;
                                // Example for a stocked line with antall 4 and mottatt_lager_ant
                                // 4: on save SetStatus sets levant back to 4 and returant to 4, so
                                // d_rest is 0 and 4 is taken out of nuant. pris and levdato are
                                // then filled again from antatt_pris and the current time.
                                dr["pris"] = DBNull.Value;
                                dr["levdato"] = DBNull.Value;
                            }
                        }
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYREC"));
                    }
                }
                else if (currstatus == "FAKT")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYFAKT"));
                }
                else if (currstatus == "R")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYRET"));
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
                }
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTAPPROVEDBEST"));
            }
        }

        /// <summary>
        /// Runs SetCostFields and SetStatus first, then writes updates, then inserts, then deletes.
        /// Updates and inserts go header first; deletes go children first, so lines are never left
        /// without their header.
        /// </summary>
        public override string Save()
        {
            string strret = "OK";
            bool b_rebuild = false;
            try
            {
                // Both steps run before any write. By the time an order write fails, SetStatus may
                // already have saved store locations and articles.
                strret = SetCostFields();
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }

                strret = SetStatus();
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }

                // Note the update block is gated only by modified rows; added rows in the same
                // dataset are handled by the next block.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Updates go in this order: header, lines, suppliers, then document links. Of
                    // the link tables only objekt_rel_tekst_d is written in this pass.
                    strret = oRelTables.Save_t09bestilling_update(ref ds_object
                        , "t09bestilling");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    // The header key is read after the write, because the insert or update may set
                    // bestref_k.
                    ObjectID = ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();

                    strret = oRelTables.Save_t10bestillings_linje_update(ref ds_object
                        , "t10bestillings_linje");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_t10bestilling_supp_update(ref ds_object);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_objekt_rel_tekst_update(ref ds_object
                        , "objekt_rel_tekst_d");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // A new header gets its key in this insert, and ObjectID is read back right
                    // after so every child insert below receives it.
                    strret = oRelTables.Save_t09bestilling_insert(ref ds_object
                        , "t09bestilling");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    ObjectID = ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();

                    // New lines receive the header key and category, so the header must be
                    // inserted before them.
                    strret = oRelTables.Save_t10bestillings_linje_insert(ref ds_object
                        , "t10bestillings_linje"
                        , ObjectID
                        , sobjcategory);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_t10bestilling_supp_insert(ref ds_object, ObjectID);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    // b_rebuild is fed only by the ANM_ORDER link table, in this pass and in the
                    // delete pass; it decides whether the candidate lines are reloaded at the end.
                    strret = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object
                        , "objekt_rel_tekst_a_o"
                        , ObjectID
                        , ref b_rebuild);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    bool b_chg = false;
                    strret = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object
                        , "objekt_rel_tekst_i"
                        , ObjectID
                        , ref b_chg);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object
                        , "objekt_rel_tekst_d"
                        , ObjectID
                        , ref b_chg);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    bool b_chg = false;
                    // Deletes go in this order: link tables first, then suppliers, then lines, and
                    // the header last.
                    strret = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object
                        , "objekt_rel_tekst_i"
                        , ref b_chg);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object
                        , "objekt_rel_tekst_d"
                        , ref b_chg);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object
                       , "objekt_rel_tekst_a_o"
                       , ref b_rebuild);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_t10bestilling_supp_delete(ref ds_object);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_t10bestillings_linje_delete(ref ds_object
                        , "t10bestillings_linje");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    strret = oRelTables.Save_t09bestilling_delete(ref ds_object
                        , "t09bestilling");
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }
                }

                // When the links between requests and orders change, the candidate request lines
                // are loaded again so the ones just linked drop out of the list.
                if (b_rebuild)
                {
                    GetRelAnmodnLinjer(ObjectID);
                }
            }
            catch (cDBException e)
            {
                // Any failure returns its message. Rows written before the failure stay written
                // unless the caller works inside a transaction and rolls it back, as DeleteOrder
                // does.
                strret = e.JTMessage;
            }
            catch (Exception e)
            {
                strret = e.Message;
            }
            finally
            {
            }

            return strret;
        }

        /// <summary>
        /// Maps a link request to a link table, a short reltype and an event name. Doc and the
        /// DocFrom and DocLink variants use objekt_rel_tekst_d with DOC, and Image and ImageFromDB
        /// use objekt_rel_tekst_i with IMG. Only plain Doc and Image give New; the others give
        /// NewRel_Doc or NewRel_Image. Any other sparam leaves every out value null and still
        /// returns "OK". On a match the caller gets this object's own DataSet reference, plus
        /// sobjectid, sobjcategory and sobjvariant.
        /// </summary>
        public override string FindRelationInfo(string sparam,
            ref DataSet dsvar_object,
            out string svar_obj,
            out string s_reltablename,
            out string svar_cat,
            out string svar_var,
            out string s_reltype,
            out string s_relevent)
        {
            string strret = "OK";
            s_reltablename = null;
            s_reltype = null;
            s_relevent = null;
            dsvar_object = null;
            svar_obj = null;
            svar_cat = null;
            svar_var = null;
            try
            {
                if (sparam == "Doc" || sparam == "DocFromDB" || sparam == "DocLink" 
                    || sparam == "DocFromSharePoint" || sparam == "DocFromIDA")
                {
                    s_reltablename = "objekt_rel_tekst_d";
                    s_reltype = "DOC";
                    if (sparam == "Doc")
                    {
                        s_relevent = "New";
                    }
                    else
                    {
                        s_relevent = "NewRel_Doc";
                    }
                }
                else if (sparam == "Image" || sparam == "ImageFromDB")
                {
                    s_reltablename = "objekt_rel_tekst_i";
                    s_reltype = "IMG";
                    if (sparam == "Image")
                    {
                        s_relevent = "New";
                    }
                    else
                    {
                        s_relevent = "NewRel_Image";
                    }
                }

                if (s_reltablename != null)
                {
                    dsvar_object = ds_object;
                    svar_obj = sobjectid;
                    svar_cat = sobjcategory;
                    svar_var = sobjvariant;
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return strret;
        }

        /// <summary>
        /// Saves, then copies the selected rows of t10bestillings_linje_anm into this order as new
        /// "O" lines linked back through rel_bestref_k/rel_indeks, then saves again. The
        /// transaction is begun here but not committed or rolled back in this method.
        /// </summary>
        public void MoveBestLine(string s_event, int[] i_selrows)
        {
            string strret = "OK";
            try
            {
                string s_curr_bestref_k = ObjectID;
                activeconn.BeginTransaction();
                // The first Save writes pending edits. When the links changed, it also reloads the
                // candidate table with Rows.Clear, so the selected indexes are read against the
                // table as it is after this call.
                strret = Save();
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }

                for (int i = 0; i < i_selrows.Length; i++)
                {
                    int indx = i_selrows[i];
                    // Only the MoveToBestOrder event copies lines; any other s_event just saves
                    // twice.
                    if (s_event == "MoveToBestOrder")
                    {
                        // An index outside the candidate table is skipped without notice.
                        if (ds_object.Tables["t10bestillings_linje_anm"] != null && ds_object.Tables["t10bestillings_linje_anm"].Rows.Count > indx)
                        {
                            DataRow drl = ds_object.Tables["t10bestillings_linje"].NewRow();
                            foreach (DataColumn c in ds_object.Tables["t10bestillings_linje_anm"].Columns)
                            {
                                // The key and index are left out so the insert gives the copy this
                                // order's key; the source values go into the rel_ fields instead.
                                if (c.ColumnName.ToLower() != "bestref_k" && c.ColumnName.ToLower() != "indeks")
                                {
                                    // Columns are copied by name, so t10bestillings_linje must
                                    // have every column of the candidate table; both tables come
                                    // from the same schema call in CreateDataSet.
                                    drl[c.ColumnName] = ds_object.Tables["t10bestillings_linje_anm"].Rows[indx][c.ColumnName];
                                }
                            }
                            // The copy points back to its source request line through
                            // rel_bestref_k and rel_indeks.
                            drl["rel_bestref_k"] = ds_object.Tables["t10bestillings_linje_anm"].Rows[indx]["bestref_k"].ToString();
                            drl["rel_indeks"] = ds_object.Tables["t10bestillings_linje_anm"].Rows[indx]["indeks"].ToString();
                            // Status O puts the copy in the ordered starting state. The second
                            // Save runs SetCostFields and SetStatus on it like any other new line,
                            // so it gets the order's cost fields and budget dates.
                            drl["status"] = "O";
                            ds_object.Tables["t10bestillings_linje"].Rows.Add(drl);
                        }
                    }
                }
                strret = Save();
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Copies budget and project fields from the first linked request into this order's header;
        /// the request is loaded through a second cOrder on the same connection.
        /// </summary>
        public void CopyFromAnm()
        {
            try
            {
                if (ds_object.Tables["t09bestilling"].Rows.Count > 0)
                {
                    if (ds_object.Tables["objekt_rel_tekst_a_o"] != null && ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Count > 0)
                    {
                        // Row 0 of the link table decides, so with several linked requests only
                        // the first one's fields are copied. For an order loaded through GetData,
                        // kode_1 is the request key.
                        string s_anmref_k = ds_object.Tables["objekt_rel_tekst_a_o"].Rows[0]["kode_1"].ToString();
                        // The second cOrder loads the request through GetData, which shows its own
                        // errors. If it finds no header, the Rows[0] access below throws and the
                        // generic catch shows the message.
                        cOrder oOrd = new cOrder(activeconn, s_anmref_k);
                        // The six header fields are overwritten even when the request's value is
                        // empty; nothing is saved until Save runs.
                        ds_object.Tables["t09bestilling"].Rows[0]["rel_objectid"] = oOrd.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"];
                        ds_object.Tables["t09bestilling"].Rows[0]["anbudstype"] = oOrd.DSObject.Tables["t09bestilling"].Rows[0]["anbudstype"];
                        ds_object.Tables["t09bestilling"].Rows[0]["konto"] = oOrd.DSObject.Tables["t09bestilling"].Rows[0]["konto"];
                        ds_object.Tables["t09bestilling"].Rows[0]["kostnadssted"] = oOrd.DSObject.Tables["t09bestilling"].Rows[0]["kostnadssted"];
                        ds_object.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"] = oOrd.DSObject.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"];
                        ds_object.Tables["t09bestilling"].Rows[0]["prosj_ref"] = oOrd.DSObject.Tables["t09bestilling"].Rows[0]["prosj_ref"];
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Adds a line already received into stock as a manual line; when s_best is given, it also
        /// overwrites the header key.
        /// </summary>
        public void AddReceivement(string s_reslager, string s_best, string s_art, double d_ant, double d_pris, string s_valuta, string s_besk)
        {
            DataRow drl = ds_object.Tables["t10bestillings_linje"].NewRow();
            // s_best must not be null, because its Length is read without a check. A non-empty key
            // is written to both header and line, so the new line matches the header under the
            // relation.
            if (s_best.Length > 0)
            {
                ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"] = s_best;
                drl["bestref_k"] = s_best;
            }
            drl["reslager_k"] = s_reslager;
            drl["resdel_k"] = s_art;
            drl["antall"] = d_ant;
            // antall and levant are both d_ant and the status is M, so SetStatus sees a full
            // delivery. Provided the header passes the receipt checks, as an approved MANUAL
            // header does, the whole quantity is booked into stock; for example, d_ant 5 adds 5 to
            // nuant.
            drl["levant"] = d_ant;
            drl["levdato"] = DateTime.Now;
            drl["antatt_pris"] = d_pris;
            // pris gets the same figure as antatt_pris. SetStatus divides pris by levant to get
            // the article's unit price, so d_pris acts as the line total there.
            drl["pris"] = d_pris;
            drl["valuta_k"] = s_valuta;
            drl["status"] = "M"; //Mottatt på lageret
            drl["koststatus"] = "PALOPT";
            drl["laget_fra"] = "MANUAL";
            drl["beskrivelse"] = s_besk;
            ds_object.Tables["t10bestillings_linje"].Rows.Add(drl);
        }

        /// <summary>
        /// Builds the empty schema and sets ObjectTableName; nothing is loaded, which is the
        /// starting point for NewObject and AddReceivement.
        /// </summary>
        public cOrder(cDBConn conn)
        {
            activeconn = conn;
            CreateDataSet();
            ObjectTableName = "t09bestilling";
        }

        /// <summary>
        /// Loads by key right away. A key that is not found leaves an empty header table and an
        /// error shown by GetData.
        /// </summary>
        public cOrder(cDBConn conn, string s_bestref) : this(conn)
        {
            GetData(s_bestref);
        }

        /// <summary>
        /// Results always keep to the given category, and extra columns tell the caller what kind
        /// of search produced each row.
        /// </summary>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string s_cat)
        {
            string strret = "OK";
            try
            {
                string sSQL;
                // The category goes to BuildAdvancedSearchWhere both as category and as variant,
                // and the result is then prefixed with the kategori filter. An empty criteria list
                // therefore returns every header of that category.
                string sWhere = BuildAdvancedSearchWhere(qry_list, s_cat, s_cat);
                if (sWhere.Length > 0)
                {
                    sWhere = "kategori = '" + SqlText(s_cat) + "' and " + sWhere;
                }
                else
                {
                    sWhere = "kategori = '" + SqlText(s_cat) + "'";
                }

                if (sWhere.Length > 0)
                {
                    string strsel = cRelTables.Select_t09bestilling;
                    // Three constant columns are added by replacing the text "from t09bestilling"
                    // in the select. The replace is case-sensitive, so Select_t09bestilling must
                    // contain exactly that text or the columns are not added.
                    sSQL = cFunctions.AddWhereAnd(strsel.Replace("from t09bestilling",
                        ", '" + SqlText(s_cat) + "' as searchtype, null as searchdato, '" + SqlText(s_cat) + "' as searchkategori from t09bestilling"), sWhere);
                    strret = conn.GetDataSet(ref ds, "t09bestilling", sSQL);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }
                }
            }
            catch (cDBException e)
            {
                // Only cDBException is caught; other errors, such as one thrown while building the
                // where clause, reach the caller.
                strret = e.JTMessage;
            }
            return strret;
        }

        /// <summary>
        /// Searches headers of usr_qry.ObjectCategory with a where clause from
        /// BuildSimpleSearchWhere. An empty value, or a value that yields no clause, runs no query
        /// and returns "OK". A query error is shown to the user and its text is also returned.
        /// </summary>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string strret = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string sWhere = "";
                    sWhere = BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);
                    if (sWhere.Length > 0)
                    {
                        sWhere = "kategori = '" + SqlText(usr_qry.ObjectCategory) + "' and " + sWhere;
                        string strsel = cRelTables.Select_t09bestilling;
                        string sSQL = cFunctions.AddWhereAnd(strsel.Replace("from t09bestilling",
                            ", '" + SqlText(usr_qry.ObjectCategory) + "' as searchtype, null as searchdato, '" + SqlText(usr_qry.ObjectCategory) + "' as searchkategori from t09bestilling"), sWhere);
                        strret = conn.GetDataSet(ref ds, "t09bestilling", sSQL);
                        if (strret != "OK")
                        {
                            throw new cDBException(strret);
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            return strret;
        }

        /// <summary>
        /// Reads the cost fields of one order line by bestref_k and indeks into dt. If no row is
        /// found, the return value is the text "Not able to find related cost line data!", and an
        /// indeks that is not a whole number returns the parse error message.
        /// </summary>
        public static string GetRelatedCostLineInfo(cDBConn conn, string s_bestref, string s_bestref_indeks, ref DataTable dt)
        {
            string strret = "OK";
            try
            {
                string sSQL = "select konto, kostnadssted, rel_objectid, person_k, firma_k, prosj_ref, oko_aar, oko_periode from t10bestillings_linje where "
                + "bestref_k = '" + SqlText(s_bestref) + "' and indeks = " + SqlNumber(s_bestref_indeks);
                strret = conn.GetDataTable(ref dt, sSQL);
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }

                if (dt.Rows.Count == 0)
                {
                    throw new Exception("Not able to find related cost line data!");
                }
            }
            catch (cDBException e)
            {
                strret = e.JTMessage;
            }
            catch (Exception e)
            {
                strret = e.Message;
            }
            finally
            {
            }
            return strret;
        }

        /// <summary>
        /// Type of a cost line: "ARTLAGER" when the line has both an article and a store, "ART"
        /// when it has only an article, otherwise the type passed in or "ANNET" when keys are
        /// missing. Lookup errors leave the fallback in place.
        /// </summary>
        public static string GetCostLineType(cDBConn conn, string s_bestref, string s_bestref_indeks, string s_costtype)
        {
            // s_costtype, s_bestref and s_bestref_indeks must not be null, because their Length is
            // read before the try.
            string strtype = s_costtype;
            if (strtype.Length == 0 || s_bestref.Length == 0 || s_bestref_indeks.Length == 0)
            {
                strtype = "ANNET";
            }

            try
            {
                if (s_bestref.Length > 0 && s_bestref_indeks.Length > 0)
                {
                    DataTable dt = new DataTable();
                    string sSQL = "select resdel_k, reslager_k from t10bestillings_linje where "
                        + "bestref_k = '" + SqlText(s_bestref) + "' and indeks = " + SqlNumber(s_bestref_indeks);
                    string strret = conn.GetDataTable(ref dt, sSQL);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    // Example: resdel_k set and reslager_k empty gives ART. If no line is found,
                    // the result stays s_costtype, or ANNET when that was empty.
                    if (dt.Rows.Count > 0)
                    {
                        if (dt.Rows[0][0].ToString().Length > 0)
                        {
                            if (dt.Rows[0][1].ToString().Length > 0)
                            {
                                strtype = "ARTLAGER";
                            }
                            else
                            {
                                strtype = "ART";
                            }
                        }
                    }
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
            }
            return strtype;
        }

        public static string GetRelAnm(cDBConn conn, string s_rel_bestref_k, string s_rel_indeks)
        {
            string s_anref = "";
            return s_anref;
        }

        /// <summary>
        /// Returns the description of the header's status code from the column beskrivelse_ plus
        /// cStartData.LangSuffix in jtbeststatusnavn, looked up under type s_cat. An empty key, a
        /// null conn or a database error all give an empty string; other exceptions reach the
        /// caller.
        /// </summary>
        public static string GetOrderStatus(cDBConn conn, string s_bestref, string s_cat)
        {
            string strret = "OK";
            string s_status = "";
            try
            {
                if (s_bestref.Length > 0 && conn != null)
                {
                    string sSQL = "select beskrivelse_" + cStartData.LangSuffix + " from jtbeststatusnavn where type = '" + SqlText(s_cat) + "' and kode in (select status from t09bestilling where bestref_k in ('" + SqlText(s_bestref) + "'))";
                    strret = conn.GetText(sSQL, ref s_status);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }
                }
            }
            catch (cDBException)
            {
                s_status = "";
            }

            return s_status;
        }

        /// <summary>
        /// Loads, marks deleted and saves inside one transaction, rolling back on any failure. The
        /// object is disposed only on success.
        /// </summary>
        public static string DeleteOrder(cDBConn conn, string s_object)
        {
            string strret = "OK";
            try
            {
                conn.BeginTransaction();
                // The object is built without a key so GetData can be called directly. If GetData
                // finds nothing, it shows its own message and leaves the header empty; DeleteData
                // then returns an index error, which rolls the transaction back.
                cOrder oOrder = new cOrder(conn);
                if (oOrder != null)
                {
                    oOrder.GetData(s_object);
                    strret = oOrder.DeleteData();
                    if (strret != "OK")
                    {
                        throw new Exception(strret);
                    }
                    strret = oOrder.Save();
                    if (strret != "OK")
                    {
                        throw new Exception(strret);
                    }

                    conn.Commit();
                    oOrder.Dispose();
                }
            }
            catch (cDBException e)
            {
                // Both catches roll back the transaction begun above and return the message; an
                // exception raised by Rollback itself is not caught here.
                conn.Rollback();
                strret = e.JTMessage;
            }
            catch (Exception e)
            {
                conn.Rollback();
                strret = e.Message;
            }
            return strret;
        }

        /// <summary>
        /// Sets a line's cost status. Apart from "FAKT", the value passed in is replaced: "PALOPT"
        /// when the header is received or partial, otherwise "PLAN". When invoicing, the article
        /// price is set to the invoiced price divided by the delivered quantity.
        /// </summary>
        internal static string UpdateOrderLineStatus(cDBConn activeconn, string s_bestref, string s_indeks, double d_price, string s_valuta, string s_innewstatus)
        {
            string strret = "OK";
            try
            {
                string newstatus = s_innewstatus;
                string currstatus = "";
                if (newstatus != "FAKT")
                {
                    strret = activeconn.GetText("select status from t09bestilling where bestref_k = '" + SqlText(s_bestref) + "'"
                        , ref currstatus);
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }
                    // Example: a header in D with s_innewstatus PLAN gives PALOPT, and a header in
                    // B gives PLAN whatever value was passed.
                    if (currstatus == "M" || currstatus == "D") //mottatt på lager, delvis levert
                    {
                        newstatus = "PALOPT";
                    }
                    else
                    {
                        newstatus = "PLAN";
                    }
                }
                string strupdkost = "update t10bestillings_linje set koststatus = '" + SqlText(newstatus) + "' where "
                    + "bestref_k = '" + SqlText(s_bestref) + "' and indeks = " + SqlNumber(s_indeks);
                int ires = -1;
                // NewUpdateCommand prepares the statement on the connection and ExecuteUpdateSQL
                // runs it. Success is decided by the returned string alone, not by ires.
                activeconn.NewUpdateCommand(strupdkost);
                strret = activeconn.ExecuteUpdateSQL(ref ires);
                if (strret != "OK")
                {
                    throw new cDBException(strret);
                }


                // Only FAKT goes on to update the article price.
                if (newstatus == "FAKT")
                {
                    DataSet ds_tmp = new DataSet();
                    strret = activeconn.GetDataSet(ref ds_tmp
                        , "t10bestillings_linje"
                        , "select resdel_k, levant from t10bestillings_linje where "
                        + " bestref_k = '" + SqlText(s_bestref) + "' and indeks = " + SqlNumber(s_indeks));
                    if (strret != "OK")
                    {
                        throw new cDBException(strret);
                    }

                    // The price step needs a line with resdel_k; a levant of 0 or one that cannot
                    // be parsed skips it. For example, d_price 300 for levant 6 sets 50 per unit
                    // in s_valuta.
                    if (ds_tmp.Tables[0].Rows.Count > 0 && ds_tmp.Tables[0].Rows[0][0].ToString().Length > 0)
                    {
                        double levant = 0;
                        try
                        {
                            levant = Convert.ToDouble(ds_tmp.Tables[0].Rows[0][1]);
                        }
                        catch
                        {
                            levant = 0;
                        }
                        cArticle oArt = new cArticle(activeconn);
                        oArt.GetData(ds_tmp.Tables[0].Rows[0][0].ToString());
                        if (oArt.ObjectFound && levant != 0)
                        {
                            oArt.UpdatePrice(d_price / levant, s_valuta, "");
                            // The result of this article save is not checked, so a failure here
                            // still returns "OK".
                            oArt.Save();
                        }
                    }
                }

            }
            catch (cDBException e)
            {
                strret = e.JTMessage;
            }
            catch (Exception e)
            {
                strret = e.Message;
            }

            return strret;
        }

        /// <summary>
        /// Every text value this file places between quotes in SQL goes through this helper.
        /// </summary>
        private static string SqlText(string s_value)
        {
            // Doubles single quotes so a value can sit inside a SQL string literal; null stays
            // null.
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Used for indeks values, which are placed in SQL without quotes. Integer style allows
        /// surrounding white space and a sign, so " 12" becomes 12, while "1.5" throws.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            // Parses the value as a whole number so only digits (and a sign) reach the SQL;
            // non-numeric or empty input throws FormatException and too large a value throws
            // OverflowException, both caught as Exception by callers that have that catch.
            return long.Parse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
    }
}
