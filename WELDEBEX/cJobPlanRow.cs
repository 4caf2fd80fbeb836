/*
 * Builds the SQL text for reading job plan rows from t100jobbplan, defines a matching in-memory
 * DataTable schema, and loads one job plan row for a node code and counter pair. The class keeps
 * its state in the inherited activeconn and ds_object, and sets sobjectid. The constructor either
 * adopts a caller's DataSet or builds a fresh typed one through CreateDataSet, and
 * GetDataForJobSpes then fills that DataSet through activeconn. Database and runtime errors are
 * shown to the user through cUserMessage and then absorbed, so a failed lookup returns null
 * instead of throwing.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    //-------------------------------------------------------
    public class cJobPlanRow : cObject
    {
        /// <summary>
        /// Static initializer, so it runs once per process and fixes cStartData.LangSuffix at the
        /// value it has when the type first loads; a later language change does not alter this
        /// text. Each dsp_ column is a scalar subquery that picks the beskrivelse_ or ledetekst_
        /// column for that suffix. The system status lookup prefixes 'SYS' to jp.systemstatus with
        /// the || operator, so a systemstatus of 2 is matched against kode 'SYS2'. dsp_personell is
        /// null, not zero, when noofhoursjob has no rows for the job, because sum over no rows
        /// yields null. dsp_week joins the calendar year ('YYYY') and the ISO week ('IW'). In the
        /// first days of January a date can still fall in the previous year's last ISO week, so it
        /// then shows that week number with the new year.
        /// </summary>
        private static string s_jobplan_view = "select jp.*, " +
                "(select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, " +
                "(select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = 'SYS' || jp.systemstatus) as dsp_systemstatus, " +
                "(select ledetekst_" + cStartData.LangSuffix + " from jtprioritet where kategori = 'J' and kode = jp.prioritet) as dsp_prioritet, " +
                "isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, " +
                "(select beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, " +
                "(select beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, " +
                "(select beskrivelse_" + cStartData.LangSuffix + " from arbeidsgruppe where kode = jp.arbeidsgruppe) as dsp_arbeidsgruppe, " +
                "(select omstendig_k || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, " +
                "(select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, " +
                "(select arsak_k || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, " +
                "(select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " +
                "to_char(jp.forfdato,'YYYY') || '-' || to_char(jp.forfdato,'IW') as dsp_week " +
                "from t100jobbplan jp";


        //-------------------------------------------------------
        public static string JobPlanViewFields
        {
            // Returns the shared view text unchanged. It has no where clause, so callers append
            // their own filter after "from t100jobbplan jp" and can use the jp alias.
            get { return s_jobplan_view; }
        } //EndProp: JobPlanViewFields

        //-------------------------------------------------------
        public static string JobPlanFields
        {
            // Returns the plain column list used by JobPlanSelect and GetDataForJobSpes. Besides
            // the table columns, it adds searchdato and searchtype as copies of forfdato and
            // status_k, and a constant 'J' as searchkategori, so every row read with it carries
            // these three extra columns.
            get { return s_jobplanfieldlist; }
        } //EndProp: JobPlanFields

        //-------------------------------------------------------
        public static string JobPlanSelect
        {
            // Builds the text again on each call. It ends at the table name with no alias and no
            // where clause, so a caller adds its own filter and uses unqualified column names.
            get { return "select " + JobPlanFields + " from t100jobbplan"; }
        } //EndProp: JobPlanSelect

        //-------------------------------------------------------
        private const string s_jobplanfieldlist =
        "k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, objid, " +
        "utstyr_k, utstyr_n, driftsmerk, uts_kategori, objectid, jobbspes_k, jobbordre, overskrift, bestilling, ext_equip, jobb_unik_id, " + 
        "pro_code, proground_code, probld_code, probldfloor_code, probldzone_code, probldrom_code, proland_code, probldflat_code, pro_name, " +
        "proground_name, probld_name, probldfloor_name, probldzone_name, probldrom_name, proland_name, probldflat_name, parent_code, extequippath, " +
        "bim_id, tiltak_id, opprettet_av, opprettet_dato, endret_av, endret_dato, status_k, status_navn, styringstype, styring, tidant_forf, " +
        "hvatid_forf, tidant_varsel, tidant_varsel_enh, forfdato, varighet, arb_dager, prioritet, ansvarlig, jobbkat_k, ansv_utf, utf_avd, " +
        "ansv_utforelse, altjobb_k, prosjekt_k, arsak_k, omstendig_k1, systemstatus, uts_tid, uts_id, jp_enabled, jobbnavn, aktivitetstype, kontoansvarlig, konto, kostnadssted, " + 
        "egenskap1, egenskap2, egenskap3, egenskap4, js_objectid, js_teller, kategori, forfdato_n, ferdig_dato, slutt_dato, frist_ferdig_dato, restype, " + 
        "labelid, statusid, resourceid, reminderinfo, allday, aktivitetstype, kontoansvarlig, konto, kostnadssted, egenskap1, egenskap2, egenskap3, egenskap4, " +
        "ant_utf, ant_plan, neste_dato_spes, neste_dato_job, sist_utf_spes, sist_utf_job, forfdato as searchdato, status_k as searchtype, " +
        "'J' as searchkategori, sikkerhet_k ";


        //-------------------------------------------------------
        private static string QuoteLiteral(string s_value)
        {
            // Turns a value into an SQL string literal. A null value becomes an empty literal, and
            // each single quote is doubled so the text stays one literal. For example, ab'c
            // becomes 'ab''c'.
            return "'" + (s_value ?? string.Empty).Replace("'", "''") + "'";
        } //EndM: QuoteLiteral


        //-------------------------------------------------------
        public System.Data.DataRow GetDataForJobSpes(string s_nodecode, string s_counter)
        {
            // Stays null when no row matches or when any step fails, so null is the caller's only
            // sign of "not found or error".
            System.Data.DataRow rowc = null;
            // GetDataSet reports success with the exact text "OK" and failure with any other
            // message, and the check below relies on that.
            string s_Message = "OK";

            try
            {
                // Set before the query runs, so sobjectid holds the requested node code even if
                // the lookup then fails or finds nothing.
                sobjectid = s_nodecode;
                // Fills the table named "t100jobbplan" in ds_object. That name must match the one
                // read below, or the row lookup fails. Both arguments go through QuoteLiteral, so
                // each is compared as a quoted string literal.
                s_Message = activeconn.GetDataSet(
                    ref ds_object,
                    "t100jobbplan",
                    "select " + JobPlanFields +
                    " from t100jobbplan where js_objectid = " + QuoteLiteral(s_nodecode) +
                    " and js_teller = " + QuoteLiteral(s_counter));

                // Turns a failure message into a cDBException so that it reaches the handler that
                // shows JTMessage and not the generic one.
                if (s_Message != "OK")
                    throw new cDBException(s_Message);

                // If several rows share the same js_objectid and js_teller, only the first in the
                // order returned is used. The result is the row inside ds_object's table, not a
                // detached copy.
                if (ds_object.Tables["t100jobbplan"].Rows.Count > 0)
                {
                    rowc = ds_object.Tables["t100jobbplan"].Rows[0];
                }
            }
            catch (cDBException excDB)
            {
                // Shows the database message and falls through, so the method still returns
                // normally with rowc at null.
                cUserMessage.ShowMessage(excDB.JTMessage);
            }
            catch (Exception ex)
            {
                // Catches any other failure. For example, if ds_object has no "t100jobbplan"
                // table, the name indexer returns null and reading Rows throws here.
                cUserMessage.ShowMessage(ex.Message);
            }

            // Callers must test for null before reading columns.
            return rowc;

        } //EndM: GetDataForJobSpes


        //---------------------------------------------------------
        public static void JobPlanDataSet(ref System.Data.DataSet ds)
        {
            // The empty catch absorbs every failure. A null ds, or a ds that already holds a table
            // named "t100jobbplan" (Tables.Add then throws DuplicateNameException), leaves ds
            // without a new table and raises no error to the caller.
            try
            {
                //-----------------------------------------------------------
                // Dataset : t100jobbplan
                //-----------------------------------------------------------
                DataTable tableJobPlan = new DataTable("t100jobbplan");

                // Ten string key columns k1 to k10, followed by ten matching _n columns, each kept
                // as text.
                tableJobPlan.Columns.Add(new DataColumn("k1", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k2", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k3", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k4", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k5", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k6", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k7", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k8", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k9", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k10", typeof(string)));

                tableJobPlan.Columns.Add(new DataColumn("k1_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k2_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k3_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k4_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k5_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k6_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k7_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k8_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k9_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("k10_n", typeof(string)));

                // The column types here are fixed: values put into objid, objectid and jobbordre
                // must convert to Int32, or the DataTable rejects them.
                tableJobPlan.Columns.Add(new DataColumn("objid", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("utstyr_n", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("driftsmerk", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("uts_kategori", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("objectid", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("jobbspes_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("jobbordre", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("overskrift", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("bestilling", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("ext_equip", typeof(string)));
                // jobb_unik_id is the only Int64 column and the only column with that width, so
                // values above the Int32 range fit here.
                tableJobPlan.Columns.Add(new DataColumn("jobb_unik_id", typeof(Int64)));

                tableJobPlan.Columns.Add(new DataColumn("pro_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("proground_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probld_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldfloor_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldzone_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldrom_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("proland_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldflat_code", typeof(string)));

                tableJobPlan.Columns.Add(new DataColumn("pro_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("proground_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probld_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldfloor_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldzone_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldrom_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("proland_name", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("probldflat_name", typeof(string)));

                tableJobPlan.Columns.Add(new DataColumn("parent_code", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("extequippath", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("bim_id", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("tiltak_id", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                // DateTime columns accept database date values or DBNull. Text such as a formatted
                // date string must be convertible, or storing it fails.
                tableJobPlan.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("endret_av", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("status_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("status_navn", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("styringstype", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("styring", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("tidant_forf", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("hvatid_forf", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("tidant_varsel", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("tidant_varsel_enh", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("forfdato", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("varighet", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("arb_dager", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("prioritet", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("ansvarlig", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("ansv_utf", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("utf_avd", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("ansv_utforelse", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("altjobb_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("prosjekt_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("arsak_k", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("omstendig_k1", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("systemstatus", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("uts_id", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("uts_tid", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("jp_enabled", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("jobbnavn", typeof(string)));

                // js_objectid and js_teller are typed Int32 here, and they form the pair that
                // GetDataForJobSpes filters on.
                tableJobPlan.Columns.Add(new DataColumn("js_objectid", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("js_teller", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("kategori", typeof(string)));
                // forfdato_n is typed Int32 while forfdato above is DateTime, so the two hold the
                // due date in different forms.
                tableJobPlan.Columns.Add(new DataColumn("forfdato_n", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("ferdig_dato", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("slutt_dato", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("frist_ferdig_dato", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("restype", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("statusid", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("labelid", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("resourceid", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("reminderinfo", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("allday", typeof(string)));

                // sikkerhet_k matches the last name in the select field list. The search aliases
                // and the dsp_ view columns have no column here.
                tableJobPlan.Columns.Add(new DataColumn("sikkerhet_k", typeof(string)));              
                tableJobPlan.Columns.Add(new DataColumn("aktivitetstype", typeof(string)));              
                tableJobPlan.Columns.Add(new DataColumn("kontoansvarlig", typeof(string)));      
                tableJobPlan.Columns.Add(new DataColumn("konto", typeof(string)));    
                tableJobPlan.Columns.Add(new DataColumn("kostnadssted", typeof(string)));    
                tableJobPlan.Columns.Add(new DataColumn("egenskap1", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("egenskap2", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("egenskap3", typeof(string)));
                tableJobPlan.Columns.Add(new DataColumn("egenskap4", typeof(string)));
                
                tableJobPlan.Columns.Add(new DataColumn("ant_utf", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("ant_plan", typeof(Int32)));
                tableJobPlan.Columns.Add(new DataColumn("neste_dato_spes", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("neste_dato_job", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("sist_utf_spes", typeof(DateTime)));
                tableJobPlan.Columns.Add(new DataColumn("sist_utf_job", typeof(DateTime)));

                // The table is added only after every column is built. A failure partway through
                // therefore leaves ds without a half-built table instead of with one.
                ds.Tables.Add(tableJobPlan);
            }
            catch (Exception)
            {
            }
        } //EndM: JobPlanDataSet


        //-------------------------------------------------------
        protected override void CreateDataSet()
        {
            try
            {
                // Replaces any earlier DataSet held in ds_object with a new empty one before the
                // schema is added.
                ds_object = new DataSet();
                // JobPlanDataSet absorbs its own exceptions, so the catch below applies to
                // failures outside that call.
                JobPlanDataSet(ref ds_object);
            }
            catch (Exception)
            {
                // On failure ds_object is null. A later GetDataForJobSpes then relies on
                // GetDataSet to handle the null reference it is given.
                ds_object = null;
            }
        } //EndM: CreateDataSet


        private bool b_js = false;

        //-------------------------------------------------------
        public cJobPlanRow(cDBConn conn, DataSet ds)
        {
            // Adopts the caller's DataSet as is and does not call CreateDataSet, so the typed
            // t100jobbplan schema is added only if the caller already built it. The DataSet is
            // shared with the caller, so rows loaded here are visible through the caller's
            // reference.
            activeconn = conn;
            ds_object = ds;
        } //EndConstr

        //-------------------------------------------------------
        public cJobPlanRow(cDBConn conn)
        {
            // Builds a private DataSet with the typed t100jobbplan table, so later loads go into
            // these typed columns.
            activeconn = conn;
            CreateDataSet();
        } //EndConstr
     }//EndClass
}
