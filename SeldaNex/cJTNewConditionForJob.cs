/*
 * Lets the user attach conditions, check points, counters, meters, concepts and similar measuring
 * points to one of three targets: a job (category "J"), a job specification ("JS") or an equipment
 * object ("U"). It then writes the choice back into that object's DataSet. The constructor reads
 * the mode string and prepares one chooser: a source/destination cJTPickList filled by the Get…
 * query methods, a cLOV tree, or a static cObjectWindow form that is shown and processed inside
 * the constructor itself. The caller then calls ShowPickList, which shows the pick list or tree
 * and, on OK, passes the chosen rows to SaveCondValues. All methods share the connection, the
 * target object, the mode string and the lazily created pl_dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using QuadaNix;

/// <summary>
/// Klassen styrer registrering av ny tilstand på jobb.
/// Den styrer også valg av tilstander og avvik/tilstander på andre utstyrsobjekter.
/// </summary>
namespace SeldaNex
{
    /// <summary>
    /// Klassen retter seg mot ny tilstandsregistrering (checkliste) og avvik 
    /// (teller/målerstand) på jobber og at hele utstyret er i gang. Klassen 
    /// gjelder dermed for både jobb, jobb arbeidsordre, jobb spesifikasjon jobb spesifikasjon arbeidsordre og utstyr.
    /// </summary>
    public class cJTNewConditionForJob
    {
        /// <summary>
        /// Connection given to the constructor. Every query, every cCondition created here and the
        /// transaction opened in SaveCondValues go through it.
        /// </summary>
        private cDBConn formactiveconn;
        /// <summary>
        /// Target object. Its ObjectCategory ("J", "JS" or "U") decides which tables of its
        /// DSObject are read for the destination lists and written by SaveCondValues. For "U" it is
        /// cast to cEquipment, so equipment targets must be of that type.
        /// </summary>
        private WELDEBEX.cObject dataval_object;
        /// <summary>
        /// Starts true, and every constructor branch that touches it sets it to true again. It is
        /// read only through ShowWindow.
        /// </summary>
        private bool b_showwind = true;
        /// <summary>
        /// objid of the target's main row, set in the constructor; it stays "0" for any other
        /// category. It filters the equipment queries in GetCondForEquip and is handed to each cLOV
        /// as the equipment id.
        /// </summary>
        private string s_utsobj = "0";
        /// <summary>
        /// Pick list for the modes CondToJ, ConseptToJ, CondToJS, ConseptToJS and CondToU.
        /// ShowPickList tests it before lov and obj_form.
        /// </summary>
        private cJTPickList cond_choose;
        /// <summary>
        /// Tree chooser created for CondOtherEquip, CheckListOtherEquip, CounterJS and MeterJS.
        /// ShowPickList turns its chosen nodes into a NAVN/KODE/objid table for SaveCondValues.
        /// </summary>
        private cLOV lov;
        /// <summary>
        /// Created on first use and then reused by the query methods. Each query fills a table
        /// named by its caller, so CondToU keeps its "Source" and "Destination" results side by
        /// side in the same DataSet.
        /// </summary>
        private DataSet pl_dataset;

        /// <summary>
        /// Static form for the remaining modes. It is shown modally and fully handled inside the
        /// constructor; btn_Click and btn2_Click set its DialogResult, and ShowPickList only passes
        /// that result on.
        /// </summary>
        private cObjectWindow obj_form;
        /// <summary>
        /// Copy of the constructor's mode string. SaveCondValues reads it to choose the attachment
        /// table for jobs and job specifications.
        /// </summary>
        private string s_event;
        /// <summary>
        /// Controls of the check point form. newcheck is fetched for both NYCHECK and NYCHECKJOB;
        /// the rest are only fetched for NYCHECKJOB and stay null otherwise, which
        /// ToggleNewCheckPointFields checks before touching them.
        /// </summary>
        private cJTTextEdit newcheck;
        private cJTLabel newchecklabel;
        private cJTLookUpEdit newcheckexists;
        private cJTLabel newcheckexistslabel;
        /// <summary>
        /// NEWTASK and EXISTTASK are set opposite to each other by their handlers. OTHEREQUIP shows
        /// the EQUIP field and switches which equipment the existing check point lookup is loaded
        /// for.
        /// </summary>
        private cJTCheckEdit chb_new;
        private cJTCheckEdit chb_useexist;
        private cJTCheckEdit chb_otherequip;
        private cJTCodeTextEdit equip;
        private cJTLabel equiplabel;

        /// <summary>
        /// Metoden tar seg av lagring av nye vedlegg i forhold til kontroll som skal utføres.
        /// </summary>
        /// <param name="dtnew">Det endelige datasettet med verdier før lagring</param>
        /// <param name="b_usepicklist">Brukes kun når endelig verdi bestemmes med pick list.</param>
        private void SaveCondValues(DataTable dtnew, bool b_usepicklist)
        {
            // Holds the return text of each Save. Anything but "OK" is rethrown as cDBException so
            // the single catch at the end reports it.
            string s_ret = "OK";
            try
            {
                // Opened before any cond.Save or dataval_object.Save below, so new conditions and
                // the changed attachment rows are written after it on the same connection.
                formactiveconn.BeginTransaction();
                string tablename = "";              // tabellen for det aktuelle vedlegg
                // Becomes the objid of the target's main row. It is only used as uts_objectid for
                // a condition created from a "P" code when the chosen rows carry no objid column,
                // which is the pick-list case.
                string dataid = "0";                // objid til objektet som skal endres
                bool b_concepts = false;            // gjelder konsepter
                // Column compared with the digits after "T" in each chosen KODE. Concepts switch
                // it to paramnr and equipment switches it to objectid, so the comparison always
                // uses the key the destination list was built from.
                string keyfield = "tilst_objectid";     // feltet som er nøkkelverdi i master -tabellen.
                
                // hent riktig verdi til hoveddelen
                if (dataval_object.ObjectCategory == "J")
                {
                    // Example: s_event "CheckListOtherEquip" on a job writes to
                    // t161tilstander_verdi_s, and on a job specification to t246js_tilstander_s.
                    // Any event not listed falls to the _t table of its category.
                    dataid = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
                    if (s_event == "CondToJ" || s_event == "CondOtherEquip")
                        tablename = "t161tilstander_verdi_t";
                    else if (s_event == "CheckToJ" || s_event == "CheckListOtherEquip")
                        tablename = "t161tilstander_verdi_s";
                    else if (s_event == "ConseptToJ")
                    {
                        // Concept attachments are matched on paramnr and, when added, get only
                        // that column; see the Concept branch below.
                        tablename = "t260vedlkonsepter";
                        b_concepts = true;
                        keyfield = "paramnr";   // feltet gram konsept
                    }
                    else
                        tablename = "t161tilstander_verdi_t";
                }
                else if (dataval_object.ObjectCategory == "JS")
                {
                    dataid = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]);
                    // CounterJS and MeterJS are only recognised for job specifications, where
                    // their rows go to the _e and _m tables.
                    if (s_event == "CondToJS")
                        tablename = "t246js_tilstander_t";
                    else if (s_event == "CheckListOtherEquip")
                        tablename = "t246js_tilstander_s";
                    else if (s_event == "ConseptToJS")
                    {
                        tablename = "t260vedlkonsepter";
                        b_concepts = true;
                        keyfield = "paramnr";   // feltet gram konsept
                    }
                    else if (s_event == "CounterJS")
                        tablename = "t246js_tilstander_e";
                    else if (s_event == "MeterJS")
                        tablename = "t246js_tilstander_m";
                    else 
                        tablename = "t246js_tilstander_t";
                }
                else if (dataval_object.ObjectCategory == "U")
                {
                    // Equipment ignores s_event, so every mode writes to t160tilstander keyed by
                    // objectid. New items are attached through cEquipment.GetNewCondParam further
                    // down rather than by adding rows to dt.
                    dataid = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                    tablename = "t160tilstander";
                    keyfield = "objectid";
                }

                // ta fatt i vedlegg som finnes
                DataTable dt = dataval_object.DSObject.Tables[tablename];
                // b_found is reset per row in both loops. rownr is shared by both loops, so
                // positions given to new rows continue after the renumbered kept rows. Example:
                // four rows, the user removes one and adds one; the kept rows get sortering 0, 1,
                // 2 and the new row gets 3. On the LOV path there is no renumbering, so new rows
                // start at 0.
                bool b_found = false;
                int rownr = 0;
                // slett først vedlegg som ikke lenger skal være med
                if (b_usepicklist)
                {
                    // Deletion only happens on the pick-list path, where dtnew is the whole
                    // destination list. On the LOV path dtnew holds only additions, so nothing
                    // already attached is removed.
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            b_found = false;
                            // Rows already marked Deleted are never matched, and they are left
                            // as they are below.
                            if (dr.RowState != DataRowState.Deleted)
                            {
                                foreach (DataRow drnew in dtnew.Rows)
                                {
                                    // A row is kept if any chosen KODE equals "T" plus its key.
                                    // Example: an attachment with tilst_objectid 42 is kept while
                                    // the list still contains "T42". "P" codes never match an
                                    // existing row.
                                    if (drnew["KODE"].ToString() == "T" + cFunctions.ObjectIdToString(dr[keyfield]))     // Ikke nytt element
                                        b_found = true;
                                }
                            }
                            if (!b_found && dr.RowState != DataRowState.Deleted)
                            {
                                // When the table has a paramnr column, only rows with a positive
                                // paramnr are deleted; rows with an empty, zero or negative
                                // paramnr stay. Example: a row with paramnr -3, as added by the
                                // CheckListItemJ path, is not removed here. A DBNull paramnr gives
                                // an empty string, and the length test runs first, so
                                // Convert.ToInt32 never sees it.
                                if (dr.Table.Columns.Contains("paramnr"))
                                {
                                    if (dr["paramnr"].ToString().Length > 0 && Convert.ToInt32(dr["paramnr"]) > 0)
                                        dr.Delete();               // dette vedlegget finnes ikke lenger
                                }
                                else
                                    dr.Delete();                // dette vedlegget finnes ikke lenger
                            }
                            else
                            {
                                if (dr.RowState != DataRowState.Deleted)
                                {
                                    // oppdater sorteringen
                                    if (dr.Table.Columns.Contains("sortering"))
                                    {
                                        // Kept rows are numbered 0, 1, 2 … in table order, closing
                                        // the gaps left by deleted rows. Tables without a
                                        // sortering column keep rownr at 0.
                                        dr["sortering"] = rownr;
                                        rownr = rownr + 1;
                                    }
                                }
                            }
                        }
                    }
                }
                // gå gjennom nye data og legg inn nye vedlegg.
                if (dtnew.Rows.Count > 0)
                {
                    // Every chosen row whose KODE matches no live attachment is treated as new.
                    // Rows already marked Deleted are ignored in the comparison.
                    foreach (DataRow drnew in dtnew.Rows)
                    {
                        b_found = false;
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr.RowState != DataRowState.Deleted)
                            {
                                if (drnew["KODE"].ToString() == "T" + cFunctions.ObjectIdToString(dr[keyfield]))
                                    b_found = true;
                            }
                        }
                        if (!b_found)
                        {
                            // Conditions and check points first need a t160tilstander condition
                            // id. Concepts only need a paramnr.
                            if (!b_concepts)
                            {
                                string id = "";
                                // A "P" code names a parameter that has no condition on this
                                // equipment yet. A new condition is created from the paramnr after
                                // the "P" and saved at once, so its generated objectid can be read
                                // back. Example: KODE "P17" creates and saves a condition for
                                // parameter 17.
                                if (drnew["KODE"].ToString().Substring(0, 1) == "P")
                                {
                                    // ny parameterdefinert sjekkpunkt
                                    cCondition cond = new cCondition(formactiveconn);
                                    cond.DetailsUsed = false;
                                    cond.NewObject(drnew["KODE"].ToString().Substring(1), "", null);
                                    // The LOV path adds an objid column holding each node's parent
                                    // code, and that value becomes the new condition's equipment.
                                    // The pick-list tables have no such column and fall back to
                                    // dataid.
                                    if (drnew.Table.Columns.Contains("objid"))
                                        cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = drnew["objid"];      // legg inn utstyrsverdien
                                    else
                                        cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = dataid;      // legg inn utstyrsverdien
                                    s_ret = cond.Save();
                                    if (s_ret != "OK")
                                        throw new cDBException(s_ret);
                                    id = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                }
                                else   // gammel condition
                                    id = drnew["KODE"].ToString().Substring(1);

                                // legg inn sjekkpunktene på riktig spesifikasjon.
                                if (dataval_object.ObjectCategory == "U")
                                {
                                    // Equipment attachments are made by GetNewCondParam, not by
                                    // adding a row to dt. The cast requires category "U" targets
                                    // to be cEquipment.
                                    cEquipment equip = (cEquipment)dataval_object;
                                    equip.GetNewCondParam(id);      // vedlegger param verdier automatisk
                                }
                                else // andre objekter
                                {
                                    // Duplicates are only checked on the LOV path; on the
                                    // pick-list path the loop above has already skipped any KODE
                                    // matching a live row. A duplicate throws CONDEXISTSJOB, which
                                    // jumps to the catch before dataval_object.Save is reached.
                                    bool b_exists = false;
                                    // sjekk at element ikke finnes fra før i listen
                                    if (!b_usepicklist)
                                    {
                                        foreach (DataRow dr in dt.Rows)
                                        {
                                            if (dr.RowState != DataRowState.Deleted && dr["tilst_objectid"].ToString() == id)  // dette elementet finnes fra før
                                                b_exists = true;
                                        }
                                    }
                                    if (!b_exists)
                                    {
                                        // uts_objectid and paramnr are looked up in the database
                                        // for the condition id rather than taken from dtnew. A
                                        // condition created above for another equipment therefore
                                        // carries that equipment's id.
                                        DataRow drnewvedl = dt.NewRow();
                                        drnewvedl["tilst_objectid"] = id;
                                        drnewvedl["vis_arbordr"] = "J";
                                        drnewvedl["uts_objectid"] = cCondition.GetEquipId(formactiveconn, id);
                                        drnewvedl["paramnr"] = cCondition.GetParamNr(formactiveconn, id);
                                        // The position continues from the kept rows; see rownr
                                        // above.
                                        drnewvedl["sortering"] = rownr;
                                        dt.Rows.Add(drnewvedl);
                                        rownr = rownr + 1;
                                    }
                                    else
                                        throw new cDBException(cJTApplicationText.GetUserMessage("CONDEXISTSJOB"));
                                }
                            }
                            else     // Concept
                            {
                                // Only "P" codes give a paramnr here, and any other prefix leaves
                                // id empty. The "T" codes built by GetConseptForJob and
                                // GetConseptForJS match their existing rows by paramnr and are
                                // found above, so they do not reach this branch.
                                string id = "";
                                if (drnew["KODE"].ToString().Substring(0, 1) == "P")
                                    id = drnew["KODE"].ToString().Substring(1);

                                bool b_exists = false;
                                // sjekk at element ikke finnes fra før i listen
                                if (!b_usepicklist)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        if (dr.RowState != DataRowState.Deleted && dr["paramnr"].ToString() == id)  // dette elementet finnes fra før
                                            b_exists = true;
                                    }
                                }
                                if (!b_exists)
                                {
                                    // Only paramnr is set on the new concept row.
                                    DataRow drnewvedl = dt.NewRow();
                                    drnewvedl["paramnr"] = id;
                                    dt.Rows.Add(drnewvedl);
                                }
                                else
                                    throw new cDBException(cJTApplicationText.GetUserMessage("CONDEXISTSJOB"));
                            }
                        }
                    }
                }
                // The whole target object is saved once, after all rows are changed. A failure
                // text is rethrown like the others.
                s_ret = dataval_object.Save();
                if (s_ret != "OK")
                    throw new cDBException(s_ret);
            }
            catch (cDBException e)
            {
                // Errors are only shown to the user, not rethrown. Neither ShowPickList nor the
                // pick list event learns that the save failed.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Hent data som skal vises i picklist før valg frem til master tabell.
        /// </summary>
        /// <returns>Forslaget til startdata</returns>
        private DataTable GetCondForEquip()
        {
            // Default used for CondToJ and CondToJS: both new parameters and existing equipment
            // conditions go into the "Source" table.
            return GetCondForEquip(true, true, "Source");
        }

        /// <summary>
        /// Hent data som skal vises i picklist før valg frem til master tabell.
        /// </summary>
        /// <returns>Forslaget til startdata</returns>
        private DataTable GetCondForEquip(bool b_includenew, bool b_includeexist, string s_tablename)
        {
            string s_ret = "OK";
            DataTable dt = null;
            try
            {
                // Returns null if the target or its DataSet is missing, if s_utsobj is empty, or
                // if the query fails (after showing the message).
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    if (pl_dataset == null)
                        pl_dataset = new DataSet();
                    // For jobs and job specifications, new parameters get the localized MNew text
                    // plus " - " in front of their name, joined in SQL with the || operator.
                    // Example: a parameter described as "Pump" is listed as "<MNew text> - Pump".
                    // For equipment the prefix stays empty.
                    string s_new = "";
                    if (dataval_object.ObjectCategory == "J")
                        s_new = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";// ny parameterdefinert tilstand
                    else if (dataval_object.ObjectCategory == "JS")
                        s_new = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";// ny parameterdefinert tilstand
                    else if (dataval_object.ObjectCategory == "U")      // for utstyr blir ikke husket valgte
                    {
                    }

                    if (s_utsobj.Length > 0)
                    {
                        string sql = "";
                        // New part: parameters related to the equipment through
                        // cCodeEquipRelations.RelCodeWhere. It keeps those with paramnr 0 or more
                        // and category TILST (a null category counts as TILST through nvl) that
                        // are not yet used by any condition on this equipment. Each row's code is
                        // "P" plus the paramnr, e.g. "P17".
                        if (b_includenew)
                        {
                            sql = "select " + s_new + " p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || to_char(p.paramnr) Kode " +
                                        "from t159tilstandsparam p where" + cCodeEquipRelations.RelCodeWhere(formactiveconn, s_utsobj) +
                                        "and p.paramnr >= 0 and " + cDBFunctions.nvl("p.kategori", "'TILST'") + " = 'TILST' " +
                                        "and p.paramnr not in (select t.paramnr from t160tilstander t where uts_objectid = " + s_utsobj + ")"; // -1 er kommentar og skal ikke med her
                        }
                        // Existing part: conditions already on the equipment, excluding paramnr
                        // -3. Each is named by its own beskrivelse, or else by the parameter's
                        // language-specific description, with code "T" plus the condition
                        // objectid, e.g. "T42".
                        if (b_includeexist)
                        {
                            // union also drops identical Navn/Kode pairs. The two parts cannot
                            // collide, because their codes start with different letters.
                            if (sql.Length > 0)
                                sql += " union ";
                            sql += "select " + cDBFunctions.nvl("t.beskrivelse", "p.beskrivelse_" + cStartData.LangSuffix) + " Navn, 'T' || to_char(t.objectid) Kode " +
                                        "from t159tilstandsparam p, t160tilstander t " +
                                        "where p.paramnr = t.paramnr and p.paramnr <> -3 and t.uts_objectid = " + s_utsobj;  // nye (-3) skal ikke inn
                        }
                        // order by 1 sorts by the first column, Navn, and applies to the combined
                        // result of both parts.
                        sql = sql + " order by 1";      // Navn
                        // Fills the table named s_tablename in pl_dataset, and that table is
                        // returned. CondToU calls this twice, once with "Source" and once with
                        // "Destination".
                        s_ret = formactiveconn.GetDataSet(ref pl_dataset, s_tablename, sql);
                        if (s_ret != "OK")
                            throw new cDBException(s_ret);
                        dt = pl_dataset.Tables[s_tablename];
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
            return dt;
        }
        /// <summary>
        /// Hent utstyrskonsepter som ikke allerede er lagt inn på utstyret
        /// </summary>
        /// <param name="s_tablename">Er kilde eller destinasjon</param>
        /// <returns></returns>
        private DataTable GetConseptForEquip(string s_tablename)
        {
            // Like GetCondForEquip, returns null when the object is missing or the query fails.
            // For category "U" no branch below sets the ids, so the query runs with "0".
            string s_ret = "OK";
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    if (pl_dataset == null)
                        pl_dataset = new DataSet();
                    // Parent objectid and objid come from the job history row or the job
                    // specification row. For any other category both stay "0" and no MNew prefix
                    // is added.
                    string s_utsparentobj = "0";
                    string s_objid = "0";
                    string s_new = "";
                    if (dataval_object.ObjectCategory == "J")
                    {
                        s_utsparentobj = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"]);
                        s_objid = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
                        s_new = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";// ny parameterdefinert tilstand
                    }
                    else if (dataval_object.ObjectCategory == "JS")
                    {
                        s_utsparentobj = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"]);
                        s_objid = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]);
                        s_new = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";// ny parameterdefinert tilstand
                    }

                    // The "0" default has length 1, so this test passes for it.
                    if (s_utsparentobj.Length > 0)
                    {
                        string sql = "";
                        // Offers KONSEPT parameters related to the object's objid that are not yet
                        // attached as concepts to the parent objectid. Because nvl turns a null
                        // category into TILST, parameters without a category never appear here.
                        // Codes are "P" plus paramnr.
                        sql = "select " + s_new + " p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || to_char(p.paramnr) Kode " +
                                    "from t159tilstandsparam p where" + cCodeEquipRelations.RelCodeWhere(formactiveconn, s_objid) +
                                    "and p.paramnr >= 0 and " + cDBFunctions.nvl("p.kategori", "'TILST'") + " = 'KONSEPT' " +
                                    "and p.paramnr not in (select t.paramnr from t260vedlkonsepter t where objectid = " + s_utsparentobj + ")"; // -1 er kommentar og skal ikke med her
                        sql = sql + " order by 1";      // Navn
                        s_ret = formactiveconn.GetDataSet(ref pl_dataset, s_tablename, sql);
                        if (s_ret != "OK")
                            throw new cDBException(s_ret);
                        dt = pl_dataset.Tables[s_tablename];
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
            return dt;
        }

        /// <summary>
        /// Hent data som skal vises i picklist før valg frem til master tabell.
        /// </summary>
        /// <returns>Forslaget til startdata</returns>
        private DataTable GetCondForJob()
        {
            // Returns null when the target or its DataSet is missing or a read fails.
            DataTable dt = null;
            try
            {
                // vis alle elementer som allerede finnes på utstyret for jobben og som ikke gjelder andre elementer på jobben. 
                // Bruk de der en parameterisert tilstand i databasen
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    // Destination list: one row per current job condition attachment, in the same
                    // two-column layout as the source query. KODE is "T" plus tilst_objectid, the
                    // exact form SaveCondValues compares against, so untouched items are
                    // recognised as existing. The pick list is given "Navn"/"Kode"; DataTable
                    // column lookup falls back to a case-insensitive match, so the upper-case
                    // names resolve.
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");
                    DataRow drnew;
                    foreach (DataRow dr in dataval_object.DSObject.Tables["t161tilstander_verdi_t"].Rows)
                    {
                        drnew = dt.NewRow();
                        drnew["NAVN"] = cCondition.GetCondName(formactiveconn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), false);
                        drnew["KODE"] = "T" + cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                        dt.Rows.Add(drnew);
                    }
                    // AcceptChanges marks the built rows Unchanged. It affects only this local
                    // table, not the job's DataSet.
                    dt.AcceptChanges();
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
            return dt;
        }
        /// <summary>
        /// Hent data som skal vises i picklist før valg frem til master tabell.
        /// </summary>
        /// <returns>Forslaget til startdata</returns>
        private DataTable GetCondForJS()
        {
            DataTable dt = null;
            try
            {
                // vis alle elementer som allerede finnes på utstyret for jobben og som ikke gjelder andre elementer på jobben. 
                // Bruk de der en parameterisert tilstand i databasen
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    // Same as GetCondForJob, but reads the job specification's condition table
                    // t246js_tilstander_t.
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");
                    DataRow drnew;
                    foreach (DataRow dr in dataval_object.DSObject.Tables["t246js_tilstander_t"].Rows)
                    {
                        drnew = dt.NewRow();
                        drnew["NAVN"] = cCondition.GetCondName(formactiveconn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), false);
                        drnew["KODE"] = "T" + cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                        dt.Rows.Add(drnew);
                    }
                    dt.AcceptChanges();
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
            return dt;
        }

        /// <summary>
        /// Hent konsepter som allerede finnes på jobbtypen fram til destinasjonslisten.
        /// </summary>
        /// <returns></returns>
        private DataTable GetConseptForJob()
        {
            DataTable dt = null;
            try
            {
                // vis alle elementer som allerede finnes på utstyret for jobben og som ikke gjelder andre elementer på jobben. 
                // Bruk de der en parameterisert tilstand i databasen
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    // Concept destination list. KODE is "T" plus paramnr, matching the paramnr
                    // keyfield SaveCondValues uses for concepts, while new concepts from
                    // GetConseptForEquip carry "P" codes. Names come from the parameter through
                    // GetCondParamName.
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");
                    DataRow drnew;
                    foreach (DataRow dr in dataval_object.DSObject.Tables["t260vedlkonsepter"].Rows)
                    {
                        drnew = dt.NewRow();
                        drnew["NAVN"] = cCondition.GetCondParamName(formactiveconn, cFunctions.ObjectIdToString(dr["paramnr"]));
                        drnew["KODE"] = "T" + cFunctions.ObjectIdToString(dr["paramnr"]);
                        dt.Rows.Add(drnew);
                    }
                    dt.AcceptChanges();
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
            return dt;
        }
        /// <summary>
        /// Hent konsepter som allerede finnes på jobbspesifikasjonen fram til destinasjonslisten.
        /// </summary>
        /// <returns></returns>
        private DataTable GetConseptForJS()
        {
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    // Reads the same t260vedlkonsepter table name as GetConseptForJob, here from
                    // the job specification's DataSet.
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");
                    DataRow drnew;
                    foreach (DataRow dr in dataval_object.DSObject.Tables["t260vedlkonsepter"].Rows)
                    {
                        drnew = dt.NewRow();
                        drnew["NAVN"] = cCondition.GetCondParamName(formactiveconn, cFunctions.ObjectIdToString(dr["paramnr"]));
                        drnew["KODE"] = "T" + cFunctions.ObjectIdToString(dr["paramnr"]);
                        dt.Rows.Add(drnew);
                    }
                    dt.AcceptChanges();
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
            return dt;
        }
        
        /// <summary>
        /// Egenskap som forteller om de grafisk velgeren skal vises.
        /// </summary>
        public bool ShowWindow
        {
            get 
            {
                // Only reports b_showwind; see that field.
                return b_showwind;
            }
        }

        /// <summary>
        /// Prosedyren tar seg av å vise selve picklistevinduet til valg av nye tilstander
        /// </summary>
        /// <returns>Hvorledes vinduet er avsluttet.</returns>
        public DialogResult ShowPickList()
        {
            // Choosers are tested in a fixed order: pick list, tree, static form. Each constructor
            // branch creates only one of them.
            if (cond_choose != null)
            {
                // legg inn event slik at verdien fanges opp og hendelse utløses
                cond_choose.jtpicklistok += new EventHandler(cond_choose_jtpicklistok);
                if (cond_choose.ShowDialog() == DialogResult.OK)  // vis skjemaet og kjør hendelse ved ok
                    return DialogResult.OK;
                else
                    return cond_choose.DialogResult;
            }
            else if (lov != null)
            {
                // Velgeren er en LOV, vis den
                lov.TopMost = true;
                if (lov.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Vis en select liste med de grupper som er valgt
                    ArrayList arrgroups = lov.ChosenNodes;
                    // NAVN is the display name. KODE and objid are the columns SaveCondValues
                    // reads on the LOV path.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");
                    dt.Columns.Add("objid");
                    // Each chosen node becomes one row: a TILSTAND node is an existing condition
                    // ("T" plus its code), and any other node type is a parameter ("P" plus its
                    // code). objid holds the parent node code, which SaveCondValues uses as the
                    // equipment of any condition it creates. Example: a parameter node with code
                    // 17 under parent 905 gives KODE "P17" and objid "905".
                    for (int i = 0; i < lov.ChosenNodes.Count; i++)
                    {
                        cNodeType nt = (cNodeType)lov.ChosenNodes[i];
                        DataRow dr = dt.NewRow();
                        if (nt.NodeType == "TILSTAND")
                        {
                            dr["NAVN"] = cCondition.GetCondName(formactiveconn, nt.NodeCode, false);
                            dr["KODE"] = "T" + nt.NodeCode;
                            dr["objid"] = nt.ParentNodeCode;
                        }
                        else
                        {
                            dr["NAVN"] = cCondition.GetCondParamName(formactiveconn, nt.NodeCode);
                            dr["KODE"] = "P" + nt.NodeCode;
                            dr["objid"] = nt.ParentNodeCode;
                        }
                        dt.Rows.Add(dr);
                    }
                    dt.AcceptChanges();
                    // b_usepicklist is false, so nothing already attached is deleted, and a chosen
                    // condition already on the target raises CONDEXISTSJOB.
                    SaveCondValues(dt, false);
                    // The tree is closed and disposed after saving. OK is returned even if
                    // SaveCondValues showed an error.
                    lov.Close();
                    lov.Dispose();
                    return DialogResult.OK;
                }
                else
                    return lov.DialogResult;
            }
            else if (obj_form != null)
                return obj_form.DialogResult;
            else
                return DialogResult.Cancel;
                    
        }

        /// <summary>
        /// ChosenData is the full destination list. That is why b_usepicklist is true here, and
        /// rows missing from it may be deleted.
        /// </summary>
        private void cond_choose_jtpicklistok(object sender, EventArgs e)
        {
            SaveCondValues(cond_choose.ChosenData, true);
        }

        /// <summary>
        /// Konstruktør for ny vedleggsverdi eller ny parameterverdi på utstyret.
        /// Utstyr som ligger på utstyret skal ikke kunne kjenne noe til dette siden
        /// konstruktøren legger inn sjekklisten direkte på utstyret.
        /// </summary>
        /// <param name="conn">Aktuell database tilkobling</param>
        /// <param name="dbval_obj">Input i form av jobben det dreier seg om.</param>
        /// <param name="s_param">Parameter som kan overstyre hvilken tabell som skal legges inn i.</param>
        public cJTNewConditionForJob(cDBConn conn, cObject dbval_obj, string s_param)
        {
            // Any exception from the branches below is caught at the end. A failed mode leaves the
            // object constructed with whatever fields were already set.
            string s_ret = "OK";
            try
            {
                // The target's main row is read according to its category; s_utsobj stays "0" for
                // any other category.
                formactiveconn = conn;
                dataval_object = dbval_obj;
                if (dataval_object.ObjectCategory == "J")
                    s_utsobj = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
                else if (dataval_object.ObjectCategory == "JS")
                    s_utsobj = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]);
                else if (dataval_object.ObjectCategory == "U")
                    s_utsobj = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
               
                // Stored for SaveCondValues, which runs later from ShowPickList.
                s_event = s_param;

                if (s_param == "CondToJ")
                {
                    // Source: new parameters and existing conditions of the equipment.
                    // Destination: conditions already on the job. Both lists are built here,
                    // before the pick list is shown.
                    cond_choose = new cJTPickList();
                    DataTable oldchoice = GetCondForEquip();
                    DataTable newchoice = GetCondForJob();
                    cond_choose.SetSourceData(oldchoice, "Navn", "Kode");
                    cond_choose.SetDestinationData(newchoice, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "ConseptToJ")
                {
                    // Source lists KONSEPT parameters not yet attached; destination lists concepts
                    // already on the job, each with its own code prefix.
                    cond_choose = new cJTPickList();
                    DataTable oldchoice = GetConseptForEquip("Source");
                    DataTable newchoice = GetConseptForJob();
                    cond_choose.SetSourceData(oldchoice, "Navn", "Kode");
                    cond_choose.SetDestinationData(newchoice, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "CondToJS")
                {
                    // As CondToJ, but the destination holds the job specification's conditions.
                    cond_choose = new cJTPickList();
                    DataTable oldchoice = GetCondForEquip();
                    DataTable newchoice = GetCondForJS();
                    cond_choose.SetSourceData(oldchoice, "Navn", "Kode");
                    cond_choose.SetDestinationData(newchoice, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "ConseptToJS")
                {
                    // As ConseptToJ, for a job specification.
                    cond_choose = new cJTPickList();
                    DataTable oldchoice = GetConseptForEquip("Source");
                    DataTable newchoice = GetConseptForJS();
                    cond_choose.SetSourceData(oldchoice, "Navn", "Kode");
                    cond_choose.SetDestinationData(newchoice, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "CondOtherEquip")
                {
                    // The job table takes precedence; the JS table is only read when the DataSet
                    // has no t161tilstander_verdi_t table. The collected ids are passed to cLOV as
                    // parentCodes.
                    List<int> parentCodes = new List<int>();
                    // Som hovedregel skal ingen lastes opp fra før. Men for valgene på jobben skal alle som 
                    // ligger på jobben utelates.
                    if (dbval_obj.DSObject.Tables.Contains("t161tilstander_verdi_t"))     //t161tilstander_verdi_t
                    {
                        foreach (DataRow dr in dbval_obj.DSObject.Tables["t161tilstander_verdi_t"].Rows)
                            parentCodes.Add(cFunctions.ObjectIdToInt(dr["tilst_objectid"]));
                    }
                    else if (dbval_obj.DSObject.Tables.Contains("t246js_tilstander_t"))     //t246js_tilstander_t
                    {
                        foreach (DataRow dr in dbval_obj.DSObject.Tables["t246js_tilstander_t"].Rows)
                            parentCodes.Add(cFunctions.ObjectIdToInt(dr["tilst_objectid"]));
                    }
                    // After the tree is confirmed, ShowPickList saves with b_usepicklist false, so
                    // conditions are only added, never removed.
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_COND", null, null, true, parentCodes, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "CheckListOtherEquip")
                {
                    // I denne cøasen er det bare sjekkpunkter som kan legges til.
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_SPKT", null, null, true, null, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "CounterJS")
                {
                    // I denne cøasen er det bare sjekkpunkter som kan legges til.
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_COUN", null, null, true, null, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "MeterJS")
                {
                    // I denne cøasen er det bare sjekkpunkter som kan legges til.
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_METE", null, null, true, null, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "CondToU")
                {
                    // Normaltilstand i he hele tatt
                    cond_choose = new cJTPickList();
                    // Equipment split: the source holds only new parameters and the destination
                    // only conditions already on the equipment. Each goes into its own pl_dataset
                    // table, so the second query does not overwrite the first.
                    DataTable oldchoice = GetCondForEquip(true, false, "Source");
                    DataTable newchoice = GetCondForEquip(false, true, "Destination");
                    cond_choose.SetSourceData(oldchoice, "Navn", "Kode");
                    cond_choose.SetDestinationData(newchoice, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "CheckToU" || s_param == "CheckListItemJS" || s_param == "CheckListItemJ")     // adhoc sjekkpunkt og legg til sjekkpunkt, automatikk på jobben.
                {
                    // NYCHECKJOB is the form with new, existing and other-equipment choices.
                    // CheckToU uses the plain NYCHECK form for equipment.
                    string a_param = "NYCHECKJOB";
                    if (s_param == "CheckToU")
                        a_param = "NYCHECK";
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", a_param, "New");
                    if (obj_form != null)
                    {
                        // Controls are looked up by name on the static form.
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        newcheck = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYCHECK");
                        if (a_param == "NYCHECKJOB")
                        {
                            // Handlers are attached, and chb_useexist is fetched, before chb_new
                            // is checked further down. Setting Checked raises
                            // chb_new_CheckedChanged, which reads chb_useexist.
                            chb_new = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEWTASK");
                            chb_new.CheckedChanged += new System.EventHandler(chb_new_CheckedChanged);
                            chb_useexist = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("EXISTTASK");
                            chb_useexist.CheckedChanged += new System.EventHandler(chb_useexist_CheckedChanged);
                            chb_otherequip = (cJTCheckEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OTHEREQUIP");
                            chb_otherequip.CheckedChanged += new System.EventHandler(chb_otherequip_CheckedChanged);
                            equip = (cJTCodeTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("EQUIP");
                            equip.EditValueChanged += new System.EventHandler(equip_EditValueChanged);
                            newcheckexists = (cJTLookUpEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYCHECKEXISTS");
                            // Starts hidden; ToggleNewCheckPointFields shows it when EXISTTASK is
                            // checked.
                            newcheckexists.Visible = false;
                            newcheckexistslabel = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYCHECKEXISTS");
                            newchecklabel = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYCHECK");
                            equiplabel = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_EQUIP");
                            // Raises chb_new_CheckedChanged, which sets EXISTTASK to the opposite
                            // value and applies the visibility for a new check point.
                            chb_new.Checked = true;
                            // The existing check point lookup is first loaded for the target's
                            // ParentID. OTHEREQUIP and EQUIP reload it later.
                            if (dataval_object != null && newcheckexists != null)
                                newcheckexists.UpdateData(dataval_object.ParentID.ToString(), "");
                        }
                        
                        if (okbutton != null)
                            // legg inn lagring av verdi ved lagring av nytt medlem.
                            okbutton.Click += new EventHandler(btn_Click);
                        if (cancelbutton != null)
                            // legg inn sett null verdi ved cancel lagring av nytt medlem.
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        // The form is modal. OK is only set by btn_Click, which validates just the
                        // mandatory fields it finds on the form.
                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            // hvis dette er et sjekkpunkt som skal legges til gjennom jobben må det kobles opp mot "Ja /Nei" valg

                            // bare ny kontroll er tilgjengelig for vanlig utstyr.
                            // legg inn ny tilstand med valgt tekst

                            string s_utstyr = "";
                            if (a_param == "NYCHECK")
                                s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                            else
                            {
                                if (equip.EditValue != null)
                                    s_utstyr = equip.EditValue.ToString();
                            }

                            cCondition cond = new cCondition(formactiveconn);
                            cond.DetailsUsed = false;
                            // An existing check point is reused only when EXISTTASK is checked and
                            // a value is chosen. Otherwise a new condition with paramnr "-3" is
                            // created and saved; for CheckToU, where chb_useexist is null, this is
                            // the only way.
                            if (chb_useexist != null && chb_useexist.Checked && newcheckexists != null && newcheckexists.EditValue != null && newcheckexists.EditValue.ToString().Length > 0)
                                cond.GetData(newcheckexists.EditValue.ToString());
                            else      // ny sjekkpunkt som skal brukes
                            {
                                cond.NewObject("-3", "", null);
                                // An empty equipment id leaves uts_objectid unset on the new
                                // condition.
                                if (s_utstyr.Length > 0)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcheck.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcheck.EditValue.ToString();
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);
                            }

                            // legg det inn som aktuell sjekk
                            if (a_param == "NYCHECK")
                            {
                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                // For CheckToU the saved condition is attached through
                                // cEquipment.GetNewCondParam, as in SaveCondValues.
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                            else
                            {
                                // legg inn sjekkverdien
                                if (cond.DSObject.Tables["t160tilstander"].Rows.Count > 0)
                                {
                                    // For jobs and job specifications a new attachment row is only
                                    // added to the target's DataSet. Nothing in this branch calls
                                    // dataval_object.Save.
                                    if (dataval_object != null && dataval_object.DSObject != null)
                                    {
                                        if (s_param == "CheckListItemJ")
                                        {
                                            if (dataval_object.DSObject.Tables["t161tilstander_verdi_s"] != null)       // fra jobb ad hoc sjekkpunkt
                                            {
                                                DataTable dt = dataval_object.DSObject.Tables["t161tilstander_verdi_s"];
                                                DataRow dr = dt.NewRow();
                                                dr["job_objectid"] = dataval_object.ObjectID;
                                                dr["paramnr"] = -3;     // ny sjekkpunkt som skal defineres
                                                if (s_utstyr.Length > 0)     // ad hoc skal ikke inn på utstyret.
                                                    dr["uts_objectid"] = s_utstyr;
                                                dt.Rows.Add(dr);
                                                // Takes the condition's objectid, whether the
                                                // condition was created above or loaded with
                                                // GetData.
                                                dr["tilst_objectid"] = cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"];
                                                dr["tilst_objectid_tekst"] = dr["tilst_objectid"];		// for å se det med en gang
                                                if (newcheck.EditValue != null)
                                                    dr["beskrivelse"] = newcheck.EditValue.ToString();
                                                dr.EndEdit();
                                            }
                                        }
                                        else if (s_param == "CheckListItemJS")
                                        {
                                            if (dataval_object.DSObject.Tables["t246js_tilstander_s"] != null)        // fra js ad hoc sjekkpunkt
                                            {
                                                DataTable dt = dataval_object.DSObject.Tables["t246js_tilstander_s"];
                                                // Same as the job branch, but keyed by js_objectid
                                                // and without beskrivelse or tilst_objectid_tekst.
                                                DataRow dr = dt.NewRow();
                                                dr["js_objectid"] = dataval_object.ObjectID;
                                                dr["paramnr"] = -3;     // ny sjekkpunkt som skal defineres
                                                if (s_utstyr.Length > 0)     // ad hoc skal ikke inn på utstyret.
                                                    dr["uts_objectid"] = s_utstyr;
                                                dt.Rows.Add(dr);
                                                dr["tilst_objectid"] = cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"];
                                                dr.EndEdit();
                                            }
                                        }
                                        else // ikke Ok request
                                        {
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                else if (s_param == "CounterToU")
                {
                    // Counter on equipment: the form's NYTELLER and NYTELLER2 values become kode
                    // and beskrivelse of a new condition created with NewObject("-1"). btn_Click
                    // does not require NYTELLER, so a null value just leaves kode unset.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYTELLER", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYTELLER");
                        cJTTextEdit newcont2 = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYTELLER2");       
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-1", "", null);
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["kode"] = newcont.EditValue.ToString();      // enten nav.iden
                                if (newcont2 != null && newcont2.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont2.EditValue.ToString();      // eller hva som skal måles
                                // Saving first gives the condition its objectid, which
                                // GetNewCondParam needs to attach it to the equipment.
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }
                else if (s_param == "MeterToU")
                {
                    // Meter on equipment: like CounterToU but with NewObject("-2"). It also stores
                    // NEDRE, OVRE and ENHET as nedre_verdi, ovre_verdi and hvamal, each only when
                    // the field exists and has a value.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYMALER", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYMALER");
                        cJTTextEdit newcont2 = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYMALER2");
                        cJTTextEdit min = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit max = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit unit = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ENHET");
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-2", "", null);
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["kode"] = newcont.EditValue.ToString();      // enten nav.iden
                                if (newcont2 != null && newcont2.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont2.EditValue.ToString();      // eller hva som skal måles
                                if (min != null && min.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = min.EditValue.ToString();
                                if (max != null && max.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = max.EditValue.ToString();
                                if (unit != null && unit.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = unit.EditValue.ToString();      // eller hva som skal måles
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }
                else if (s_param == "LekkasjeToDP")
                {
                    // This and the following branches share one pattern: a named form and a
                    // mandatory name field checked by btn_Click. Then a new condition with its own
                    // NewObject id, ObjectTableName set before Save, and GetNewCondParam on the
                    // equipment. They differ in form key, NewObject id and which extra fields are
                    // copied.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYLEKKASJE", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYLEKKASJE");
                        cJTTextEdit min = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit max = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit unit = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ENHET");
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-4", "", null);        // -4 Har csuttom side
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont.EditValue.ToString();      // eller hva som skal måles
                                if (min != null && min.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = min.EditValue.ToString();
                                if (max != null && max.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = max.EditValue.ToString();
                                if (unit != null && unit.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = unit.EditValue.ToString();      // eller hva som skal måles
                                // Set before Save in this and the following measuring-point
                                // branches, but not in the counter and meter branches.
                                cond.ObjectTableName = "t160tilstander";
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }                
                else if (s_param == "VannstandToDP")
                {
                    // Same pattern with form NYVANNST; btn_Click requires NYVANNST to have a
                    // value.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYVANNST", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYVANNST");
                        cJTTextEdit min = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit max = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit unit = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ENHET");
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-6", "", null);        // -6 Har csuttom side
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont.EditValue.ToString();      // eller hva som skal måles
                                if (min != null && min.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = min.EditValue.ToString();
                                if (max != null && max.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = max.EditValue.ToString();
                                if (unit != null && unit.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = unit.EditValue.ToString();      // eller hva som skal måles
                                cond.ObjectTableName = "t160tilstander";
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }
                else if (s_param == "PoreToDP")
                {
                    // Same pattern with form NYPORETR; btn_Click requires NYPORETR to have a
                    // value.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYPORETR", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYPORETR");
                        cJTTextEdit min = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit max = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit unit = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ENHET");
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-8", "", null);        // -8 Har csuttom side
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont.EditValue.ToString();      // eller hva som skal måles
                                if (min != null && min.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = min.EditValue.ToString();
                                if (max != null && max.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = max.EditValue.ToString();
                                if (unit != null && unit.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = unit.EditValue.ToString();      // eller hva som skal måles
                                cond.ObjectTableName = "t160tilstander";
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }
                else if (s_param == "NedborToDP")
                {
                    // Same pattern with form NYRAINFALL; btn_Click requires NYRAINFALL to have a
                    // value.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYRAINFALL", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYRAINFALL");
                        cJTTextEdit min = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit max = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit unit = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ENHET");
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-7", "", null);        // -7 Har csuttom side
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont.EditValue.ToString();      // eller hva som skal måles
                                if (min != null && min.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = min.EditValue.ToString();
                                if (max != null && max.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = max.EditValue.ToString();
                                if (unit != null && unit.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = unit.EditValue.ToString();      // eller hva som skal måles
                                cond.ObjectTableName = "t160tilstander";
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }
                else if (s_param == "BoltToDP")
                {
                    // Same pattern with form NYBOLT and a bolt type lookup. btn_Click requires
                    // both NYBOLT and NYBOLTTYPE, and the chosen type is stored in bolttype.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYBOLT", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbutton = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                        cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBOLT");
                        cJTLookUpEdit bolttype = (cJTLookUpEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBOLTTYPE");
                        cJTTextEdit min = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit max = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit unit = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ENHET");
                        if (okbutton != null)
                            okbutton.Click += new EventHandler(btn_Click);      // legg inn lagring av verdi ved lagring av nytt medlem.
                        if (cancelbutton != null)
                            cancelbutton.Click += new EventHandler(btn2_Click);

                        if (obj_form.ShowDialog() == DialogResult.OK)
                        {
                            if (newcont != null)
                            {
                                // legg inn ny kontroll
                                string s_utstyr = cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition cond = new cCondition(formactiveconn);
                                cond.DetailsUsed = false;
                                cond.NewObject("-5", "", null);        // -5 Har csuttom side
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utstyr;
                                if (newcont.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcont.EditValue.ToString();      // eller hva som skal måles
                                if (bolttype != null && bolttype.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["bolttype"] = bolttype.EditValue.ToString();
                                if (unit != null && unit.EditValue != null)
                                    cond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = unit.EditValue.ToString();      // eller hva som skal måles
                                cond.ObjectTableName = "t160tilstander";
                                s_ret = cond.Save();
                                if (s_ret != "OK")
                                    throw new cDBException(s_ret);

                                // legg position inn i arbeidsordren
                                string s_code = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                cEquipment equip = (cEquipment)dataval_object;
                                equip.GetNewCondParam(s_code);      // vedlegger param verdier automatisk
                            }
                        }
                    }
                }
                else // ikkne keycode fra før, usikker på hvorledes aktuelt
                {

                }
            }
            catch (cDBException e)
            {
                // Errors from any mode end here. The message is shown and construction completes,
                // so ShowPickList still works with whatever chooser was set.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        private void chb_otherequip_CheckedChanged(object sender, EventArgs e)
        {
            // Visibility is updated first. When OTHEREQUIP is checked, the lookup is reloaded for
            // EQUIP's value, or "0" if that is empty; when it is cleared, the lookup is reloaded
            // for the target's ParentID. Example: checking OTHEREQUIP before choosing any
            // equipment loads the list for "0".
            ToggleNewCheckPointFields();
            if (newcheckexists != null)
            {
                string id= "0";
                if (chb_otherequip.Checked)
                {
                    if (equip.EditValue != null)
                        id = equip.EditValue.ToString();
                    if (id.Length == 0)
                        id = "0";
                }
                else
                {
                    if (dataval_object != null)
                        id = dataval_object.ParentID.ToString();
                }
                newcheckexists.UpdateData(id, "");
            }
        }
        private void ToggleNewCheckPointFields()
        {
            // EXISTTASK chooses between the text box for a new check point and the lookup of
            // existing ones. Each control and its label is switched only if it was found on the
            // form.
            if (chb_useexist != null)
            {
                if (chb_useexist.Checked)
                {
                    if (newcheck != null)
                    {
                        newcheck.Visible = false;
                        if (newchecklabel != null)
                            newchecklabel.Visible = false;
                    }
                    if (newcheckexists != null)
                    {
                        newcheckexists.Visible = true;
                        if (newcheckexistslabel != null)
                            newcheckexistslabel.Visible = true;
                    }
                }
                else
                {
                    if (newcheck != null)
                    {
                        newcheck.Visible = true;
                        if (newchecklabel != null)
                            newchecklabel.Visible = true;
                    }
                    if (newcheckexists != null)
                    {
                        newcheckexists.Visible = false;
                        if (newcheckexistslabel != null)
                            newcheckexistslabel.Visible = false;
                    }
                }
            }
            if (chb_otherequip != null)
            {
                // OTHEREQUIP alone controls the EQUIP field and its label.
                if (chb_otherequip.Checked)
                {
                    if (equip != null)
                    {
                        equip.Visible = true;
                        if (equiplabel != null)
                            equiplabel.Visible = true;
                    }
                }
                else
                {
                    if (equip != null)
                    {
                        equip.Visible = false;
                        if (equiplabel != null)
                            equiplabel.Visible = false;
                    }
                }
            }
        }

        private void chb_useexist_CheckedChanged(object sender, EventArgs e)
        {
            // Together with chb_new_CheckedChanged, this sets each box to the opposite of the
            // other before the fields are updated. Example: checking EXISTTASK unchecks NEWTASK
            // and shows the lookup.
            chb_new.Checked = !chb_useexist.Checked;
            ToggleNewCheckPointFields();
        }

        private void chb_new_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of chb_useexist_CheckedChanged. It also runs once from the constructor when
            // NEWTASK is first checked.
            chb_useexist.Checked = !chb_new.Checked;
            ToggleNewCheckPointFields();
        }

        private void equip_EditValueChanged(object sender, EventArgs e)
        {
            BaseEdit edit = (BaseEdit)sender;
            // Only a non-empty equipment value reloads the existing check point lookup; clearing
            // EQUIP keeps the previous list.
            if (edit.EditValue != null && edit.EditValue.ToString().Length > 0)
            {
                if (newcheckexists != null)
                    newcheckexists.UpdateData(edit.EditValue.ToString(), "");
            }
        }
        
        /// <summary>
        /// Prosedyren legges inn hvis og hvis bare fasade "Ny kontroll" skal brukes.
        /// Denne metoden trigger prosedyren hva som skal skje ved lagring av dataene.
        /// </summary>
        /// <param name="sender">Hvem som har utsøkt hendelsen.</param>
        /// <param name="e">De aktuelle hendelsesvariable</param>
        private void btn_Click(object sender, EventArgs e)
        {
            // Validates every mandatory field that exists on the current form, since each mode's
            // form carries only its own. A missing name field, and for bolts a missing type, gets
            // the MISSINGVALUE error text. Only null counts as missing; an empty string passes. A
            // form with none of these fields is accepted at once.
            bool b_show = true;
            // obligatorisk felt
            cJTTextEdit newcont = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYLEKKASJE");
            if (newcont != null)
            {
                if (newcont.EditValue == null)
                {
                    newcont.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    b_show = false;
                }
            }
            cJTTextEdit newcontvedl = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYVANNST");
            if (newcontvedl != null)
            {
                if (newcontvedl.EditValue == null)
                {
                    newcontvedl.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    b_show = false;
                }
            }
            cJTTextEdit newporetr = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYPORETR");
            if (newporetr != null)
            {
                if (newporetr.EditValue == null)
                {
                    newporetr.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    b_show = false;
                }
            }
            cJTTextEdit newcontvedl2 = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYRAINFALL");
            if (newcontvedl2 != null)
            {
                if (newcontvedl2.EditValue == null)
                {
                    newcontvedl2.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    b_show = false;
                }
            }
            cJTTextEdit newbolt = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBOLT");
            if (newbolt != null)
            {
                if (newbolt.EditValue == null)
                {
                    newbolt.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    b_show = false;
                }
            }
            cJTLookUpEdit newbolttype = (cJTLookUpEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBOLTTYPE");
            if (newbolttype != null)
            {
                if (newbolttype.EditValue == null)
                {
                    newbolttype.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    b_show = false;
                }
            }
            // DialogResult is set only when all checks pass; otherwise it is left unchanged and
            // the error texts stay visible.
            if (b_show)
                obj_form.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Prosedyren legges inn hvis cancel skal brukes.
        /// </summary>
        /// <param name="sender">Hvem som har utsøkt hendelsen.</param>
        /// <param name="e">De aktuelle hendelsesvariable</param>
        private void btn2_Click(object sender, EventArgs e)
        {
            // Every constructor branch acts only on DialogResult.OK, so Cancel skips all saving
            // for this form.
            obj_form.DialogResult = DialogResult.Cancel;
        }
    }
}
